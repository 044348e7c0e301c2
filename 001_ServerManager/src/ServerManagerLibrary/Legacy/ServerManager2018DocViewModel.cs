/*
 * Drives the legacy-upgrade document. The four option flags and a progress callback go to
 * MainViewModel.Instance.UpgradeServerManager2018, and Cancel signals the shared token source. The
 * close button text changes once an upgrade completes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ServerManagerLibrary;
using ServerManagerLibrary;
using ServerManagerLibrary;
using ServerManagerLibrary;
using ServerManagerLibrary;
using XPlatformShared;

namespace ServerManagerLibrary.Legacy
{
    public class ServerManager2018DocViewModel : DocumentViewModel
    {
        public string ImageLargeStyle => "ImportLegacyDocStyle";

        public string DetailTitle => Resources.LEGACY_DOC_TITLE;

        public string DetailSubTitle => Resources.LEGACY_DOC_SUB_TITLE;

        /// <summary>
        /// A new command wrapping UpgradeNow is built on every read.
        /// </summary>
        public ICommand UpgradeNowCommand => new AsyncCommand(UpgradeNow);

        public BaseVerboseViewModel VerboseVM { get; protected set; }

        public bool ImportLicense { get; set; } = true;
        public bool ImportConfigs { get; set; } = true;
        public bool Uninstall { get; set; } = true;
        public bool DontAskAgain { get; set; } = true;

        /// <summary>
        /// Shared by UpgradeNow and Cancel; once cancelled, it stays cancelled for the life of the
        /// view model.
        /// </summary>
        private readonly CancellationTokenSource cts = new CancellationTokenSource();

        public string CloseButtonText { get; private set; } = Resources.BUTTON_NO_THANKS;

        public ServerManager2018DocViewModel()
        {
            Text = Resources.LEGACY_DOC_TITLE;
            VerboseVM = new BaseVerboseViewModel();
        }

        public override void Dispose()
        {
            VerboseVM?.Dispose();

            base.Dispose();
        }

        public async Task UpgradeNow()
        {
            // Ignores a second request while an upgrade is still running.
            if (IsWaitingForResult)
            {
                return;
            }
            IsWaitingForResult = true;
            try
            {
                // Clears earlier progress output before the new run reports through
                // VerboseVM.OnProgress.
                VerboseVM.Clear(this);

                await MainViewModel.Instance.UpgradeServerManager2018(ImportLicense, ImportConfigs, Uninstall, VerboseVM.OnProgress, cts);

                // Skipped when the upgrade throws; the finally block still clears the busy flag,
                // and the exception propagates to the caller.
                CloseButtonText = Resources.BUTTON_CLOSE;
                NotifyPropertyChanged("CloseButtonText");
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }

        public override void Cancel(object sender)
        {
            cts.Cancel();

            base.Cancel(sender);
        }
    }
}
