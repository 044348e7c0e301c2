/*
 * Tree group view model for key-value objects: the parent-only constructor fixes the object type
 * to keyvalues, and CreateGroupViewModel builds child groups of the same kind, so nested groups
 * stay key-value groups.
 */
using ServerManagerTypes;

namespace ServerManagerLibrary
{
    public class KeyValueGroupViewModel : GroupViewModel
    {
        public KeyValueGroupViewModel(TreeNodeViewModel parent) : base(parent, ExplorerObjectTypes.keyvalues) { }
        public KeyValueGroupViewModel(TreeNodeViewModel parent, GroupModel model, bool displayObjectChildren = true) : base(parent, model, displayObjectChildren) { }
        public override GroupViewModel CreateGroupViewModel(TreeNodeViewModel parent, GroupModel model)
        {
            return new KeyValueGroupViewModel(parent, model);
        }
    }
}
