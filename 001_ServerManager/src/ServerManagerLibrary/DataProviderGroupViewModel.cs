using System;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Engine Data Provider Group View Model class.
    /// </summary>
    public class DataProviderGroupViewModel : GroupViewModel
    {
        /// <summary>
        /// The constructor sets the default values in the view/model.
        /// </summary>
        /// <param name="parent">The Parent tree item.</param>
        public DataProviderGroupViewModel(TreeNodeViewModel parent)
            : base(parent, ExplorerObjectTypes.dataProviders)
        {
        }

        /// <summary>
        /// The constructor sets the default values in the view/model.
        /// </summary>
        /// <param name="parent">The Parent tree item.</param>
        /// <param name="model">The associated model.</param>
        /// <param name="displayObjectChildren">Sets whether the children should be displayed.</param>
        public DataProviderGroupViewModel(TreeNodeViewModel parent, GroupModel model, bool displayObjectChildren = true)
            : base(parent, model, displayObjectChildren)
        {
            SetRoot();
        }

        /// <summary>
        /// Sets this VM as the root container for group series.
        /// </summary>
        private void SetRoot()
        {
            // A model Id of zero marks the root group, which takes its type, image and text from
            // the data provider collection.
            if (Model.Id == 0)  //  root
            {
                Model.Type = ExplorerObjectTypes.dataProviders;
                ImageStyle = MainViewModel.Instance.DataProviderVMs.ImageStyle;
                Text = MainViewModel.Instance.DataProviderVMs.Text;
            }
        }

        /// <summary>
        /// Creates a new group view model.
        /// </summary>
        /// <param name="parent">The parent group view model.</param>
        /// <param name="model">The newly created model.</param>
        /// <returns>The newly initialized GroupViewModel.</returns>
        public override GroupViewModel CreateGroupViewModel(TreeNodeViewModel parent, GroupModel model)
        {
            // Child groups are created as the same type so they also run the root check.
            return new DataProviderGroupViewModel(parent, model);
        }

        public override void New(object sender)
        {
            try
            {
                // The new data provider is created in this group; errors are shown rather than
                // thrown.
                MainViewModel.Instance.CreateDataProvider(this);
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }
    }
}
