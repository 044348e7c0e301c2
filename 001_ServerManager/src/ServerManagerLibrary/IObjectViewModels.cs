/*
 * Declares tree maintenance for group and object view models: adding, removing and creating nodes,
 * name lookups, and model lookups by id, with an OnTreeUpdated event.
 */
namespace ServerManagerLibrary
{
    public interface IObjectViewModels
    {
        void AddGroupViewModel(GroupViewModel gvm);
        void RemoveGroupViewModel(GroupViewModel gvm);
        void AddObjectViewModel(IObjectViewModel vm);
        void RemoveObjectViewModel(IObjectViewModel vm);
        GroupViewModel CreateGroupViewModel(TreeNodeViewModel parent, GroupModel groupModel);
        TreeNodeViewModel CreateObjectViewModel(TreeNodeViewModel parent, BaseGroupAssignmentModel objectModel, bool isLastNode);
        bool Contains(string name);
        /// <summary>
        /// Contains answers a name check, and GetNextAvailableName takes a starting name and
        /// returns a string.
        /// </summary>
        string GetNextAvailableName(string name);

        event TreeUpdated OnTreeUpdated;
        /// <summary>
        /// GetGroupModel and GetBaseObjectModel accept a nullable id, while GetBaseObjectViewModel
        /// takes a plain id and a displayCheckBox flag.
        /// </summary>
        GroupModel GetGroupModel(uint? id);
        TreeNodeViewModel GetBaseObjectViewModel(uint id, bool displayCheckBox);
        BaseModel GetBaseObjectModel(uint? id);
    }
}
