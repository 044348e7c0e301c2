/*
 * Root tree node for monitor hierarchies, supplying the group lookup and the factories that the
 * group assignment base class uses to build group nodes and monitor nodes.
 */
using System;
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class MonitorHierarchysViewModel : BaseGroupAssigmentsViewModel<MonitorHierarchyModel, MonitorHierarchyViewModel, MonitorHierarchyGroupViewModel>
    {
        #region Fields

        Dictionary<ulong, MonitorHierarchyViewModel> vms = new Dictionary<ulong, MonitorHierarchyViewModel>();

        #endregion

        #region Constructor

        public MonitorHierarchysViewModel() : base(ExplorerObjectTypes.monitorHierarchy)
        {
            ImageStyle = "MonitorHierarchyTreeNodeStyle";
            Text = Resources.MONITORY_HIERARCHY;
        }

        #endregion


        #region Methods

        public override void Dispose()
        {
            vms.Clear();
            base.Dispose();
        }

        #endregion


        #region GroupAssignmentsViewModel override

        /// <summary>
        /// Group ids are resolved within the monitor hierarchy object type; a null id is passed
        /// through unchanged.
        /// </summary>
        public override GroupModel GetGroupModel(uint? id)
        {
            return GetGroupModel(id, ExplorerObjectTypes.monitorHierarchy);
        }

        public override GroupViewModel CreateGroupViewModel(TreeNodeViewModel parentVM, GroupModel model)
        {
            return new MonitorHierarchyGroupViewModel(parentVM, model);
        }

        /// <summary>
        /// An unknown host or template makes the MonitorHierarchyViewModel constructor throw. That
        /// exception and any other, including a failed cast of the model, becomes null here.
        /// </summary>
        public override TreeNodeViewModel CreateObjectViewModel(TreeNodeViewModel parentVM, BaseGroupAssignmentModel model, bool isLastNode)
        {
            try
            {
                return new MonitorHierarchyViewModel(parentVM, (MonitorHierarchyModel)model);
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion
    }
}
