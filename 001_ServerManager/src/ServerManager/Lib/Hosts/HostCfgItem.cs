namespace ServerManager.Lib.Hosts
{
    /// <summary>
    /// A host in a check list: the host and its check state.
    /// </summary>
    public class HostCfgItem : ServerManager.Lib.Forms.ICheckBoxItem, ServerManager.Lib.Forms.ITextBoxItem
    {
        public HostCfg HostCfg;

        private System.Windows.Forms.CheckState checkState;

        public HostCfgItem(HostCfg hostCfg, System.Windows.Forms.CheckState checkState)
        {
            HostCfg = hostCfg;
            this.checkState = checkState;
        }

        public string Text
        {
            get { return HostCfg.LongDisplay; }
        }

        public System.Windows.Forms.CheckState CheckState
        {
            get { return checkState; }
            set { checkState = value; }
        }

        public override string ToString()
        {
            return HostCfg.LongDisplay;
        }
    }
}
