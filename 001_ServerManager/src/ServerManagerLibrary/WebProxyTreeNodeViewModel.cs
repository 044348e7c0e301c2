using System.Collections.ObjectModel;

namespace ServerManagerLibrary
{
    public class WebProxyTreeNodeViewModel : TreeNodeViewModel
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public WebProxyTreeNodeViewModel() : base(true)
        {
            ImageStyle = "WebProxyTreeNodeStyle";
            Text = Resources.WEB_PROXY_TITLE;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// View the model if the node is expanded.
        /// </summary>
        protected override void OnIsExpanded()
        {
            try
            {
                // Exceptions are shown to the user instead of being propagated into the tree
                // view's event handling.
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
            new ObservableCollection<MenuItemModel> { new MenuItemModel(Resources.MENU_ITEM_PROPERTIES, "VectorPencilMenuItemStyle", new Command(Properties))};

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
