/*
 * Wraps a monitor-hierarchy group node in the explorer tree and exposes its two drop flags, which
 * are stored in a separately attached group model. SetViewModel attaches that model; until then
 * both flags read false and writes to them are ignored. The dirty state combines the base Model
 * with the attached group model, and clearing it clears both.
 */
namespace ServerManagerLibrary
{
    public class MonitorHierarchyGroupViewModel : GroupViewModel
    {
        #region Construction

        public MonitorHierarchyGroupViewModel(TreeNodeViewModel parent) : base(parent, ExplorerObjectTypes.monitorHierarchy) { }

        public MonitorHierarchyGroupViewModel(TreeNodeViewModel parent, GroupModel model) : base(parent, model) { }

        //----------------------

        #endregion

        public MonitorHierarchyGroupModel GroupModel { get; private set; }

        /// <summary>
        /// Factory override, so child groups built from a GroupModel are created as this type; each
        /// new instance has no group model until SetViewModel is called.
        /// </summary>
        public override GroupViewModel CreateGroupViewModel(TreeNodeViewModel parent, GroupModel model)
        {
            return new MonitorHierarchyGroupViewModel(parent, model);
        }

        //-------------------------------------------------------

        #region Commands

        //-------------------------------------------------------

        public override void New(object sender)
        {
        }

        /// <summary>
        /// Attaches the group model behind both flags; the notifications let bindings that read
        /// false before the attach pick up the stored values.
        /// </summary>
        public void SetViewModel(MonitorHierarchyPropertiesDocViewModel docVM, MonitorHierarchyGroupModel groupModel)
        {
            GroupModel = groupModel;

            NotifyPropertyChanged(nameof(DropTriggerActions));
            NotifyPropertyChanged(nameof(DropRecoveryActions));
        }

        //-------------------------------------------------------

        #endregion

        //-------------------------------------------------------

        #region Properties
        public bool DropTriggerActions
        {
            get => GroupModel?.DropTriggerActions ?? false;
            set
            {
                // Without an attached group model the write is dropped silently.
                if (GroupModel == null)
                    return;

                // Only a real change writes the model and raises notifications, so repeated writes
                // of the same value stay silent.
                if (GroupModel.DropTriggerActions != value)
                {
                    GroupModel.DropTriggerActions = value;
                    // Both flag names are announced, so anything showing the other flag is
                    // refreshed too.
                    OnPropertyChanged(nameof(DropTriggerActions));
                    NotifyPropertyChanged(nameof(DropRecoveryActions));
                }
            }
        }

        public bool DropRecoveryActions
        {
            get => GroupModel?.DropRecoveryActions ?? false;
            set
            {
                if (GroupModel == null)
                    return;

                if (GroupModel.DropRecoveryActions != value)
                {
                    GroupModel.DropRecoveryActions = value;
                    OnPropertyChanged(nameof(DropRecoveryActions));
                    NotifyPropertyChanged(nameof(DropTriggerActions));
                }
            }
        }

        public override bool IsDirty
        {
            get
            {
                // Dirty if either model is dirty; a missing group model counts as clean.
                if (Model.IsDirty) return true;
                if (GroupModel?.IsDirty == true) return true;

                return false;
            }
            set
            {
                base.IsDirty = value;

                // Only clearing reaches the models: true updates just the base flag, while false
                // resets both models.
                if (!value)
                {
                    Model.IsDirty = false;
                    if (GroupModel != null)
                        GroupModel.IsDirty = false;
                }
            }
        }

        //-------------------------------------------------------

        #endregion
    }
}
