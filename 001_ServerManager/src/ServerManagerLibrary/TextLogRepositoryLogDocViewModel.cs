/*
 * Properties document for text, W3C and CSV repository logs that offers a download and a watch
 * with an empty entry pattern.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class TextLogRepositoryLogDocViewModel : BaseLogRepositoryPropertiesViewModel
    {        
        public new ICommand DownloadCommand { get { return new AsyncCommand(Download); } }
        
        public string DetailTitle
        {
            get
            {
                return Resources.TEXT_PROPERTIES_SUBTITLE;
            }
        }
        /// <summary>
        /// Replaces VM with the node from GetDisplayViewModel, so a consolidated item is shown
        /// under its logical file name. If that call throws, the node passed in is kept, and the
        /// caption is built afterwards from whichever node is in VM.
        /// </summary>
        public TextLogRepositoryLogDocViewModel(LogRepositoryLogViewModel vm) : base(vm)
        {
            try
            {
                var nvm = vm.GetDisplayViewModel();
                VM = nvm;
                var fileName = new FileInfo(XPlatformShared.Share.GetCaptionFromUnc(nvm.Path ?? nvm.Key)).Name;
            }
            catch (Exception)
            {
                var file = VM.Model.Log;
            }

            Text = string.Format("{0} - {1}", VM, Resources.TEXT_PROPERTIES_SUBTITLE);
        }

        /// <summary>
        /// Queues the download through MainViewModel, then tells the user the log's host and key.
        /// </summary>
        async Task Download()
        {
            await MainViewModel.Instance.DownloadLog(VM, null);
            Commands.DisplaySuccess(string.Format(Resources.LOG_DOWNLOAD_QUEUED, VM.HostModel, VM.Key));
        }

        protected override void Watch(object sender)
        {
            MainViewModel.Instance.WatchTextLog(VM, new EntryPatternModel(), true, true);
        }
    }
}
