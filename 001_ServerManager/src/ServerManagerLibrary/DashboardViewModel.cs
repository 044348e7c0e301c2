using System;

namespace ServerManagerLibrary
{
    /// <summary>
    /// The Dashboard View Model class.
    /// </summary>
    public class DashboardViewModel : TreeNodeViewModel
    {
        /// <summary>
        /// Ctor sets the data.
        /// </summary>
        public DashboardViewModel()
            : base(null, true)
        {
            ImageStyle = "DashboardTreeNodeStyle";
            Text = Resources.NODE_DASHBOARD;
        }

        /// <summary>
        /// Called when the tree node has been expanded.
        /// </summary>
        protected override void OnIsExpanded()
        {
            try
            {
                // Expanding and selecting both open the same detail; exceptions are shown to the
                // user rather than thrown into the tree control.
                MainViewModel.Instance.ViewDetail(this, false);
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }

        /// <summary>
        /// Called when the tree node has been selected.
        /// </summary>
        protected override void OnIsSelected()
        {
            try
            {
                MainViewModel.Instance.ViewDetail(this, false);
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }

        public override void ViewDetail()
        {
            MainViewModel.Instance.ViewDetail(this, false);
        }
    }
}
