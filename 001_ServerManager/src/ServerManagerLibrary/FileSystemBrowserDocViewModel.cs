/*
 * Wraps a file system browser for one host as a document. The constructor builds the inner browser
 * over the host's model with selection mode All, and the document forwards initialization and
 * disposal to it. Its title and Id come from the host.
 */
using System;
using System.Linq;

namespace ServerManagerLibrary
{
    public class FileSystemBrowserDocViewModel : DocumentViewModel
    {
        private HostViewModel hostVM;

        public FileSystemBrowserViewModel VM { get; private set; }
        public override String HelpTopic { get { return "File Explorer"; } }

        public FileSystemBrowserDocViewModel(HostViewModel hostVM)
        {
            this.hostVM = hostVM;
            this.Text = DetailTitle;
            this.DisplaySpinner = false;
            this.VM = new FileSystemBrowserViewModel(hostVM.Model, FileSelectionModeTypes.All, null);
        }

        ~FileSystemBrowserDocViewModel() { }

        public override void Dispose()
        {
            VM.Dispose();
            base.Dispose();
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();
            VM.InitializationComplete();
        }

        public override UInt32 Id
        {
            // Id is read from the host every time, so the document shares its host's identity; a
            // value assigned here goes only to the base property and is not what this getter
            // returns.
            get { return hostVM.Id; }
            set { base.Id = value; }
        }

        public String DetailTitle { get { return Resources.FILE_SYSTEM_BROWSER_TITLE + " | " + hostVM.Name; } }
        public String DetailSubTitle { get { return Resources.FILE_SYSTEM_BROWSER_SUB_TITLE; } }
        public String ImageLargeStyle { get { return "FileSystemBrowserDocumentStyle"; } }
    }
}
