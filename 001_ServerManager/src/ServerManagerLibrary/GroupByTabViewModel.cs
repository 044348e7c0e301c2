/*
 * Holds the group-by toolbar state for tab items: an enabled flag, a title, and a DisplayGroupBy
 * switch that defaults to true. The constructor passes the tab caption to TabItemViewModel. The
 * setters notify only on a real change.
 */
namespace ServerManagerLibrary
{
    public abstract class GroupByTabViewModel : TabItemViewModel
    {
        private string groupByTitle;

        public bool DisplayGroupBy { get; set; } = true;
        public GroupByTabViewModel(string tabCaption) : base(tabCaption) { }

        private bool isGroupByToolbarEnabled;
        public bool IsGroupByToolbarEnabled
        {
            get => isGroupByToolbarEnabled;
            set
            {
                if (isGroupByToolbarEnabled != value)
                {
                    isGroupByToolbarEnabled = value;
                    OnPropertyChanged("IsGroupByToolbarEnabled");
                }
            }
        }

        public string GroupByTitle
        {
            get => groupByTitle;
            set
            {
                if (groupByTitle != value)
                {
                    groupByTitle = value;
                    NotifyPropertyChanged("GroupByTitle");
                }
            }
        }

        /// <summary>
        /// This hook does nothing unless a derived tab overrides it.
        /// </summary>
        public virtual void OnGroupByChanged(string display) { }
    }
}
