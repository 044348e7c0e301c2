namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// A template in a list of assigned templates; the check state says whether all, some or none
    /// of the edited configurations have it.
    /// </summary>
    public class TemplateCfgItem : ServerManager.Lib.Forms.ICheckBoxItem, ServerManager.Lib.Forms.ITextBoxItem
    {
        public TemplateCfg TemplateCfg;

        private System.Windows.Forms.CheckState checkState;

        public TemplateCfgItem(TemplateCfg templateCfg, System.Windows.Forms.CheckState checkState)
        {
            TemplateCfg = templateCfg;
            this.checkState = checkState;
        }

        public string Text
        {
            get { return TemplateCfg.Name; }
        }

        public System.Windows.Forms.CheckState CheckState
        {
            get { return checkState; }
            set { checkState = value; }
        }

        public override string ToString()
        {
            return TemplateCfg.Name;
        }
    }
}
