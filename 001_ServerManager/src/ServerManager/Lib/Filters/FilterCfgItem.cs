using ServerManager.Lib;

namespace ServerManager.Lib.Filters
{
    /// <summary>
    /// Represents a filter configuration item.
    /// </summary>
    public class FilterCfgItem : ServerManager.Lib.Forms.ICheckBoxItem, ServerManager.Lib.Forms.ITextBoxItem
    {
        /// <summary>
        /// The filter configuration.
        /// </summary>
        public FilterCfg FilterCfg;

        /// <summary>
        /// The check state lives on this item, not on the wrapped FilterCfg.
        /// </summary>
        private System.Windows.Forms.CheckState checkState;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filterCfg"></param>
        /// <param name="checkState"></param>
        public FilterCfgItem(FilterCfg filterCfg, System.Windows.Forms.CheckState checkState)
        {
            // Holds a new FilterCfg built from the given one rather than the caller's instance. A
            // null argument throws NullReferenceException.
            FilterCfg = new FilterCfg(filterCfg.Dats, filterCfg);
            this.checkState = checkState;
        }

        #region ICheckedItem Implementation.

        /// <summary>
        /// Gets the filter name.
        /// </summary>
        public string Text
        {
            get
            {
                return FilterCfg.Name;
            }
        }

        /// <summary>
        /// Gets the check state.
        /// </summary>
        public System.Windows.Forms.CheckState CheckState
        {
            get
            {
                return checkState;
            }
            set
            {
                checkState = value;
            }
        }

        #endregion

        /// <summary>
        /// ToString Implementation.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return FilterCfg.Name;
        }
        
    }
}
