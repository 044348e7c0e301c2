/*
 * Tab that connects a monitor's host and template to an interactive SSH shell through
 * MainViewModel. Once initialized, it subscribes asynchronously and keeps the returned
 * subscription id, which WriteLineAsync uses to send input and Dispose uses to unsubscribe. Shell
 * events are posted to the UI context before their text is passed to WriteOutput.
 */
using System;
using System.Threading.Tasks;
using XPlatformShared;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary {
    public class SshShellTabViewModel : TabItemViewModel, IHelpTopic {
        #region Variables
        private IMonitorViewModel MonitorVM;
        /// <summary>
        /// Zero means there is no active subscription, and Dispose relies on that to skip
        /// unsubscribing.
        /// </summary>
        private uint subscriptionId;
        #endregion Variables

        #region Properties
        public string HelpTopic { get { return "SSH Shell"; } }

        /// <summary>
        /// Set by the view to receive shell text; it is cleared in Dispose so events arriving later
        /// write nowhere.
        /// </summary>
        public Action<string> WriteOutput { get; set; }
        #endregion Properties

        #region Constructors and Destructors
        public SshShellTabViewModel(IMonitorViewModel vm) : base(Resources.SSH_SHELL_TITLE, vm) {
            MonitorVM = vm;
        }

        #endregion Constructors and Destructors

        #region Methods
        public override void InitializationComplete() {
            base.InitializationComplete();
            // Not awaited, so initialization returns before the subscription exists, and until
            // then subscriptionId stays 0.
            TaskExtensions.FireAndForget(InitializeAsync());
        }
        private async Task InitializeAsync() {
            if (IsWaitingForResult)
                return;
            IsWaitingForResult = true;
            try {
                subscriptionId = await MainViewModel.Instance.SubscribeToSshShell(MonitorVM.Host, MonitorVM.Template, OnEventTriggered);
            }
            finally {
                IsWaitingForResult = false;
            }
        }
        public override void Dispose() {
            WriteOutput = null;
            // Unsubscribing is fire-and-forget; the id is zeroed at once so a second Dispose does
            // not unsubscribe again.
            if (subscriptionId > 0) {
                TaskExtensions.FireAndForget(MainViewModel.Instance.UnsubscribeFromSshShell(subscriptionId));
                subscriptionId = 0;
            }
            base.Dispose();
        }
        protected void OnEventTriggered(ObjectInterfaceDefinition oid, Event e, object[] parameters) {
            // Posting to the UI synchronization context means WriteOutput is invoked there rather
            // than on the thread that raised the event.
            MainViewModel.Instance.Context.Post(new System.Threading.SendOrPostCallback(delegate (object x) {
                OnEventTriggeredUIThread(oid, e, parameters);
            }), null);
        }
        private void OnEventTriggeredUIThread(ObjectInterfaceDefinition oid, Event e, object[] parameters) {
            try {
                // The text is taken from the second event parameter and non-string values are
                // skipped; an array that is too short throws, and that exception is logged.
                var output = parameters[1] as string;
                if (output != null)
                    WriteOutput?.Invoke(output);
            }
            catch (Exception ex) {
                Logger.Instance.Log(ex);
            }
        }
        public Task WriteLineAsync(string line) {
            // Uses the stored id, so a call made before the subscription completes passes 0.
            return MainViewModel.Instance.SshShellWriteLine(subscriptionId, line);
        }
        #endregion Methods
    }
}
