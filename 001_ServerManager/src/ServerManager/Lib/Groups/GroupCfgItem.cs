namespace ServerManager.Lib.Groups
{
    /// <summary>
    /// A group in a check list: the group and its check state.
    /// </summary>
    public class GroupCfgItem : ServerManager.Lib.Forms.ICheckBoxItem, ServerManager.Lib.Forms.ITextBoxItem
    {
        public BaseGroupCfg GroupCfg;

        private System.Windows.Forms.CheckState checkState;

        public GroupCfgItem(BaseGroupCfg groupCfg, System.Windows.Forms.CheckState checkState)
        {
            GroupCfg = groupCfg;
            this.checkState = checkState;
        }

        public string Text
        {
            get { return GroupCfg.Name; }
        }

        public System.Windows.Forms.CheckState CheckState
        {
            get { return checkState; }
            set { checkState = value; }
        }

        public override string ToString()
        {
            return GroupCfg.Name;
        }
    }
}
