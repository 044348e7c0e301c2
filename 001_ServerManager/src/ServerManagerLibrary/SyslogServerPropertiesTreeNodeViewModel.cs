using System.Collections.ObjectModel;

namespace ServerManagerLibrary
{
    public class SyslogServerPropertiesTreeNodeViewModel : TreeNodeViewModel
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public SyslogServerPropertiesTreeNodeViewModel() : base(true)
        {
            ImageStyle = "SyslogServerTreeNodeStyle";
            Text = Resources.SYSLOG_SERVER_PROPERTIES;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent"></param>
        public SyslogServerPropertiesTreeNodeViewModel(SyslogServerTreeNodeViewModel parent) : base(true)
        {
            // The overload that takes a parent uses a different image style, and the parent
            // argument itself is not stored.
            ImageStyle = "OptionsTreeNodeStyle";
            Text = Resources.SYSLOG_SERVER_PROPERTIES;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// View the model if the node is expanded.
        /// </summary>
        protected override void OnIsExpanded()
        {
            // Exceptions are shown to the user rather than thrown back into the tree view's event
            // handling.
            try
            {
                MainViewModel.Instance.ViewDetail(this);
            }
            catch (System.Exception e)
            {
                Commands.DisplayException(e);
            }
        }

        /// <summary>
        /// View the model if the node is selected.
        /// </summary>
        protected override void OnIsSelected()
        {
            try
            {
                MainViewModel.Instance.ViewDetail(this);
            }
            catch (System.Exception e)
            {
                Commands.DisplayException(e);
            }
        }

        #endregion Public Methods

        #region Public Properties

        /// <summary>
        /// Whether the context menu is visible.
        /// </summary>
        public override bool MenuItemVisibility => true;

        /// <summary>
        /// The opaque list object models for the context menu.
        /// </summary>
        public override ObservableCollection<MenuItemModel> MenuItemVMs =>
            new ObservableCollection<MenuItemModel> { new MenuItemModel(Resources.MENU_ITEM_PROPERTIES, "VectorPencilMenuItemStyle", new Command(Properties)) };

        /// <summary>
        /// View the details if the properties menu item is selected.
        /// </summary>
        /// <param name="sender"></param>
        public void Properties(object sender)
        {
            MainViewModel.Instance.ViewDetail(this);
        }

        #endregion Public Properties
    }
}
