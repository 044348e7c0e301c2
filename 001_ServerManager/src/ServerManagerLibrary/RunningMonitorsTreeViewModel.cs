/*
 * A leaf tree node for running monitors that opens its detail view through MainViewModel when it
 * is viewed, expanded or selected.
 */
namespace ServerManagerLibrary
{
    public class RunningMonitorsTreeViewModel
        : TreeNodeViewModel
    {
        public RunningMonitorsTreeViewModel()
            : base(
                null,
                true // isLeaf
            )
        {
            ImageStyle = "RunningMonitorsTreeNodeStyle";
            Text = Resources.NODE_RUNNING_MONITORS;
        }

        public override void ViewDetail()
        {
            MainViewModel.Instance.ViewDetail(this);
        }

        protected override void OnIsExpanded()
        {
            // Expansion and selection pass any failure to Commands.DisplayException instead of
            // letting it escape the handler; ViewDetail has no such catch.
            try
            {
                MainViewModel.Instance.ViewDetail(this);
            }
            catch (System.Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }

        protected override void OnIsSelected()
        {
            try
            {
                MainViewModel.Instance.ViewDetail(this);
            }
            catch (System.Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }
    }
}
