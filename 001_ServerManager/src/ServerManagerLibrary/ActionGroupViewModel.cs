/*
 * Explorer tree group node for actions that passes construction to GroupViewModel and creates
 * subgroups of its own type. Its New command hands this group to MainViewModel.CreateAction and
 * shows any exception in a dialog instead of letting it propagate.
 */
using System;

namespace ServerManagerLibrary {
    public class ActionGroupViewModel : GroupViewModel {

        public ActionGroupViewModel(TreeNodeViewModel parent)
            : base(parent, ExplorerObjectTypes.actions) {
        }

        public ActionGroupViewModel(TreeNodeViewModel parent, GroupModel model, bool displayObjectChildren = true)
            : base(parent, model, displayObjectChildren) {
        }

        /// <summary>
        /// Subgroups are always built with displayObjectChildren true, whatever this group was
        /// constructed with.
        /// </summary>
        public override GroupViewModel CreateGroupViewModel(TreeNodeViewModel parent, GroupModel model) {
            return new ActionGroupViewModel(parent, model, true);
        }

        public override void New(object sender) {
            try {
                MainViewModel.Instance.CreateAction(this);
            } catch(Exception ex) {
                Commands.DisplayException(ex);
            }
        }
    }
}
