namespace ServerManager.Lib.Actions
{
    /// <summary>
    /// An action in a check list: a copy of the action and its check state.
    /// </summary>
    public class ActionCfgItem : ServerManager.Lib.Forms.ICheckBoxItem, ServerManager.Lib.Forms.ITextBoxItem
    {
        public ActionCfg ActionCfg;

        private System.Windows.Forms.CheckState checkState;

        public ActionCfgItem(ActionCfg actionCfg, System.Windows.Forms.CheckState checkState)
        {
            ActionCfg = new ActionCfg(actionCfg.Dats, actionCfg);
            this.checkState = checkState;
        }

        public string Text
        {
            get { return ActionCfg.Name; }
        }

        public System.Windows.Forms.CheckState CheckState
        {
            get { return checkState; }
            set { checkState = value; }
        }

        public override string ToString()
        {
            return ActionCfg.Name;
        }
    }
}
