/*
 * Explorer tree group for auto-configs. Its child groups are created as the same class, and New
 * asks MainViewModel to create an auto-config in this group, showing any exception instead of
 * passing it on.
 */
using System;

namespace ServerManagerLibrary
{
    #region AutoConfigGroupViewModel
    public class AutoConfigGroupViewModel : GroupViewModel
    {
        public AutoConfigGroupViewModel(TreeNodeViewModel parent) : base(parent, ExplorerObjectTypes.autoConfigs)
        {
        }
        public AutoConfigGroupViewModel(TreeNodeViewModel parent, GroupModel model) : base(parent, model)
        {
        }
        public override GroupViewModel CreateGroupViewModel(TreeNodeViewModel parent, GroupModel model)
        {
            return new AutoConfigGroupViewModel(parent, model);
        }

        public override void New(object sender)
        {
            try
            {
                MainViewModel.Instance.CreateAutoConfig(this);
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }
    }
    #endregion AutoConfigGroupViewModel
}
