/*
 * Tree node base that takes its image style and tooltip from an optional result item. With no
 * result it shows the default style given to the constructor; with one, the result's state picks a
 * notice, critical or error style, and its display message becomes the tooltip. Setting ResultItem
 * re-runs this mapping, so the icon and tooltip follow each new result.
 */
using XPlatformShared.Validation;

namespace ServerManagerLibrary
{
    public abstract class MonitorItemViewModel : TreeNodeViewModel
    {
        private readonly string defaultImageStyle;

        private BaseKeyResultModel resultItem;

        public MonitorItemViewModel(TreeNodeViewModel parent, string defaultImageStyle, BaseKeyResultModel resultItem = null)
            : base(parent, true)
        {
            this.defaultImageStyle = defaultImageStyle;
            this.resultItem = resultItem;

            SetMonitorState();
        }

        public BaseKeyResultModel ResultItem
        {
            get { return resultItem; }
            set
            {
                resultItem = value;
                SetMonitorState();
            }
        }

        /// <summary>
        /// Disabled, Initialized, OK and Cancelled keep the default style, and Idle is drawn like
        /// Critical. A state outside these cases leaves ImageStyle unchanged. Tooltip is only
        /// assigned when a result exists, so clearing the result leaves the last tooltip in place.
        /// </summary>
        private void SetMonitorState()
        {
            if (resultItem == null)
            {
                ImageStyle = defaultImageStyle;
                NotifyPropertyChanged(nameof(ImageStyle));

                return;
            }

            switch (resultItem.State)
            {
                case ResultState.Disabled:
                    ImageStyle = defaultImageStyle;
                    break;
                case ResultState.Initialized:
                case ResultState.OK:
                case ResultState.Cancelled:
                    ImageStyle = defaultImageStyle;
                    break;
                case ResultState.Warning:
                    ImageStyle = "NoticeTreeNodeStyle";
                    break;
                case ResultState.Critical:
                case ResultState.Idle:
                    ImageStyle = "CriticalTreeNodeStyle";
                    break;
                case ResultState.Error:
                    ImageStyle = "ErrorTreeNodeStyle";
                    break;
            }

            NotifyPropertyChanged(nameof(ImageStyle));

            Tooltip = resultItem.DisplayMessage;
        }

        protected ResultState State
        {
            // With no result the state reads as OK, which matches the default image style used in
            // that case.
            get { return resultItem == null ? ResultState.OK : resultItem.State; }
        }
    }
}
