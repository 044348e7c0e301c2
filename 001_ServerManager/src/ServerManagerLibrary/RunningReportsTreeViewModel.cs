/*
 * A leaf tree node for running reports that opens its detail view through MainViewModel when it is
 * viewed, expanded or selected.
 */
namespace ServerManagerLibrary
{
    public class RunningReportsTreeViewModel
        : TreeNodeViewModel
    {
        public RunningReportsTreeViewModel()
            : base(
                null,
                true // isLeaf
            )
        {
            ImageStyle = "RunningReportsTreeNodeStyle";
            Text = Resources.NODE_RUNNING_REPORTS;
        }

        public override void ViewDetail()
        {
            MainViewModel.Instance.ViewDetail(this);
        }

        protected override void OnIsExpanded()
        {
            // Expansion and selection hand any failure to Commands.DisplayException so it does not
            // escape the handler; ViewDetail lets exceptions propagate.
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
