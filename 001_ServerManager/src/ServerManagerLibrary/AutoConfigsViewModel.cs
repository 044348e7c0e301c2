/*
 * Forms the explorer root node for auto configs. It creates the group and item view models of the
 * grouped tree and passes running-state updates on to the item nodes.
 */
namespace ServerManagerLibrary
{
    public class AutoConfigsViewModel : BaseGroupAssigmentsViewModel<AutoConfigModel, AutoConfigViewModel, AutoConfigGroupViewModel>
    {
        public AutoConfigsViewModel() : base(ExplorerObjectTypes.autoConfigs)
        {
            Text = Resources.NODE_AUTO_CONFIG_NAME_EX;
            ImageStyle = "AutoConfigTreeNodeStyle";
        }

        public override void New(object sender)
        {
            try
            {
                MainViewModel.Instance.CreateAutoConfig(this);
            }
            catch (System.Exception ex)
            {
                // A failure to create is shown to the user instead of propagating out of the menu
                // action.
                Commands.DisplayException((object)ex);
            }
        }

        public override GroupModel GetGroupModel(uint? id)
        {
            return GetGroupModel(id, ExplorerObjectTypes.autoConfigs);
        }

        public override GroupViewModel CreateGroupViewModel(TreeNodeViewModel parentVM, GroupModel model)
        {
            return new AutoConfigGroupViewModel(parentVM, model);
        }

        public override TreeNodeViewModel CreateObjectViewModel(TreeNodeViewModel parentVM, BaseGroupAssignmentModel model, bool isLastNode)
        {
            var vm = new AutoConfigViewModel(parentVM, (AutoConfigModel)model, isLastNode);
            // Only the extended model carries a status, so a node built from it starts with the
            // last known state, tooltip and running flag.
            if (model is AutoConfigModelEx m)
            {
                vm.State = m.Status.State;
                vm.Tooltip = m.Status.Message;
                vm.IsRunning = m.Status.IsRunning;
            }
            return vm;
        }

        public void OnRunningStateUpdated(uint autoConfigId, MonitorStatusModel status)
        {
            // Every view model registered under the id receives the update; an unknown id is
            // ignored.
            if (objectVMs.ContainsKey(autoConfigId))
            {
                foreach (var vm in objectVMs[autoConfigId])
                {
                    vm.OnReportRunningStateUpdated(autoConfigId, status);
                }
            }
        }
    }//End of class
}
