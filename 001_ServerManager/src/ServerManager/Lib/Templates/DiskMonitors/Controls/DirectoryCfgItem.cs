using System.Windows.Forms;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.DiskMonitors.Controls
{
    /// <summary>
    /// A directory in the list of assigned directories, checked when every edited template has it.
    /// </summary>
    public class DirectoryCfgItem : ICheckBoxItem, ITextBoxItem
    {
        public string AccessPath;
        private CheckState checkState;

        public DirectoryCfgItem(string accessPath, CheckState checkState)
        {
            this.AccessPath = accessPath;
            this.checkState = checkState;
        }

        public string Text
        {
            get { return AccessPath; }
        }

        public CheckState CheckState
        {
            get { return checkState; }
            set { checkState = value; }
        }
    }
}
