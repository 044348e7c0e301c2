/*
 * Status node of the tree whose three children, the running monitors, running reports and error
 * report nodes, are created once in the constructor and attached when the node loads its children.
 */
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class StatusTreeNodeViewModel
        : TreeNodeViewModel
    {
        public ErrorReportViewModel ErrorReportVM
        {
            get;
            private set;
        }

        public RunningMonitorsTreeViewModel RunningMonitorsVM
        {
            get;
            private set;
        }

        public RunningReportsTreeViewModel RunningReportsVM
        {
            get;
            private set;
        }

        public StatusTreeNodeViewModel()
            : base(false) // isLeaf
        {
            ImageStyle = "StatusImageStyle";
            Text = Resources.STATUS;

            ErrorReportVM = new ErrorReportViewModel();
            RunningMonitorsVM = new RunningMonitorsTreeViewModel();
            RunningReportsVM = new RunningReportsTreeViewModel();
        }

        protected override Task LoadChildren()
        {
            // The loading placeholder is removed first; children are added only when none remain,
            // so a repeated load does not add them twice, and they appear in monitors, reports,
            // errors order.
            RemoveLoadingViewModel();

            if (Children.Count == 0)
            {
                AddChild(RunningMonitorsVM, false);
                AddChild(RunningReportsVM, false);
                AddChild(ErrorReportVM, false);
            }

            return Task.CompletedTask;
        }
    }
}
