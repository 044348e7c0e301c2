/*
 * Tree node for a folder of schedules. The override makes nested folders created by the base
 * GroupViewModel come back as ScheduleGroupViewModel too.
 */
using System;

namespace ServerManagerLibrary
{
    public class ScheduleGroupViewModel : GroupViewModel
    {
        public ScheduleGroupViewModel(TreeNodeViewModel parent)
            : base(parent, ExplorerObjectTypes.schedules)
        {
        }

        public ScheduleGroupViewModel(TreeNodeViewModel parent, GroupModel model, Boolean displayObjectChildren = true)
            : base(parent, model, displayObjectChildren)
        {
        }

        public override GroupViewModel CreateGroupViewModel(TreeNodeViewModel parent, GroupModel model)
        {
            return new ScheduleGroupViewModel(parent, model);
        }
    }
}
