/*
 * Keeps a list of group ids. MoveGroup collapses the list to the single given id and returns
 * false, leaving the list untouched, only when the list already holds exactly that id alone. For
 * example, [3,5] moved to 3 becomes [3] and returns true.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class GroupAssignmentsModel : FkIdsModel
    {
        #region Constructors

        public GroupAssignmentsModel() : base()
        {

        }

        public GroupAssignmentsModel(GroupAssignmentsModel model) : base(model)
        {

        }

        public GroupAssignmentsModel(BinaryReader br) : base(br) { }

        public bool MoveGroup(uint newGroupId)
        {
            if (ids.Count == 1 && ids[0] == newGroupId)
            {
                return false;
            }

            ids.Clear();
            AddId(newGroupId);

            return true;
        }

        #endregion
    }
}
