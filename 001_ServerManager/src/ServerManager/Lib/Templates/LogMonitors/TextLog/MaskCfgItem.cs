using System.Windows.Forms;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog
{
    /// <summary>
    /// A mask in the list of assigned files, checked when every edited template has it.
    /// </summary>
    public class MaskCfgItem : ICheckBoxItem, ITextBoxItem
    {
        public string Mask;
        private CheckState checkState;

        public MaskCfgItem(string mask, CheckState checkState)
        {
            this.Mask = mask;
            this.checkState = checkState;
        }

        public string Text
        {
            get { return Mask; }
        }

        public CheckState CheckState
        {
            get { return checkState; }
            set { checkState = value; }
        }
    }
}
