/*
 * Root tree node for the syslog server, with two children: a real-time viewer and a properties
 * page. Both are created the first time the node loads its children. Opening the node's detail
 * shows the real-time viewer child.
 */
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class SyslogServerTreeNodeViewModel : TreeNodeViewModel
    {
        #region Constructors

        public SyslogServerTreeNodeViewModel()
            : base(false)
        {
            ImageStyle = "SyslogServerTreeNodeStyle";
            Text = Resources.SYSLOG_SERVER_TITLE;
        }
        #endregion

        #region Popup Menu

        public override void ViewDetail()
        {
            // SyslogServerRealTimeVM is assigned in LoadChildren, so before that it is null.
            MainViewModel.Instance.ViewDetail(SyslogServerRealTimeVM);
        }
        #endregion

        #region  Child VMs

        public SyslogServerRealTimeViewTreeNode SyslogServerRealTimeVM
        {
            get;
            private set;
        }

        public SyslogServerPropertiesTreeNodeViewModel SyslogServerPropertiesTreeNodeVM
        {
            get;
            private set;
        }
        #endregion


        #region Load Content

        protected override Task LoadChildren()
        {
            RemoveLoadingViewModel();

            // Children are added only when none exist, so loading again does not add duplicates.
            if (Children.Count == 0)
            {
                SyslogServerRealTimeVM = new SyslogServerRealTimeViewTreeNode();
                AddChild(SyslogServerRealTimeVM, false);

                SyslogServerPropertiesTreeNodeVM = new SyslogServerPropertiesTreeNodeViewModel(this);
                AddChild(SyslogServerPropertiesTreeNodeVM, false);
            }

            return Task.CompletedTask;
        }
        #endregion
    }
}
