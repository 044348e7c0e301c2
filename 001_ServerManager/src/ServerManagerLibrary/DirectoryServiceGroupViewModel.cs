/*
 * Group view model for directory services. The parent-only constructor tags the group with
 * ExplorerObjectTypes.directoryServices, and the model-based constructor forwards to
 * GroupViewModel.
 */
namespace ServerManagerLibrary {

    public class DirectoryServiceGroupViewModel : GroupViewModel {

        #region Constructors
        public DirectoryServiceGroupViewModel(TreeNodeViewModel parent) : base(parent, ExplorerObjectTypes.directoryServices) {
        }

        public DirectoryServiceGroupViewModel(TreeNodeViewModel parent, GroupModel model, bool displayObjectChildren = true) : base(parent, model, displayObjectChildren) {
        }
        #endregion

        #region IGroupViewModel Implementation
        /// <summary>
        /// Child groups are created as the same type, with displayObjectChildren left at its
        /// default of true.
        /// </summary>
        public override GroupViewModel CreateGroupViewModel(TreeNodeViewModel parent, GroupModel model) => new DirectoryServiceGroupViewModel(parent, model);
        #endregion
    }

}
