/*
 * Shows and edits the properties of one monitor hierarchy group as a document. The constructor
 * wraps the chosen group in a MonitorHierarchyGroupViewModel. Once InitializationComplete runs,
 * the full hierarchy group model is fetched in the background and handed to that wrapped view
 * model. Save validates, persists through MainViewModel and refreshes the title.
 * IsWaitingForResult keeps a load and a save from running over each other.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class MonitorHierarchyPropertiesDocViewModel : PropertiesDocViewModel, IHelpTopic
    {
        #region IHelpTopic Members

        public override string HelpTopic
        {
            get
            {
                return "Monitor Hierarchy";
            }
        }

        #endregion

        #region Properties

        public MonitorHierarchyGroupViewModel VM { get; set; }

        #region Buttons

        /// <summary>
        /// A new command object is created on each read of either property, wrapping Save or
        /// DeletePrompt below.
        /// </summary>
        public override ICommand SaveCommand { get { return new AsyncCommand(Save); } }

        public override ICommand DeleteCommand { get { return new AsyncCommand(DeletePrompt); } }

        #endregion

        public string ImageLargeStyle { get { return "MonitorHierarchyDocumentStyle"; } }

        /// <summary>
        /// Built from VM.Name, so after a rename the shown value stays old until Save raises the
        /// change notification for it.
        /// </summary>
        public string DetailTitle { get { return VM.Name + " - " + Resources.MONITOR_HIERARCHY_GROUP_DETAIL_TITLE; } }

        public string DetailSubTitle { get { return Resources.MONITOR_HIERARCHY_GROUP_DETAIL_SUB_TITLE; } }

        public override bool DisplayDelete { get { return true; } }

        #endregion

        #region Constructor

        public MonitorHierarchyPropertiesDocViewModel(GroupViewModel vm)
        {
            // The document works on a GroupModel built from the tree node's model and wrapped with
            // no parent view model; the initial title comes from the node's name.
            GroupModel model = new GroupModel(vm.Model, false);
            VM = new MonitorHierarchyGroupViewModel(null, model);
            Title = vm.Name;
        }

        #endregion


        public override void InitializationComplete()
        {
            base.InitializationComplete();
            // Runs after the base has completed; the load is not awaited, so the document can
            // appear before its data arrives.
            Initialize().FireAndForget();
        }
        private async Task Initialize()
        {
            // Skips the load while another request holds the flag. On success or failure the flag
            // is cleared, and a failure is shown through DisplayException rather than thrown to
            // the caller.
            if (IsWaitingForResult)
                return;

            IsWaitingForResult = true;
            try
            {
                MonitorHierarchyGroupModel model = await MainViewModel.Instance.GetMonitorHierarchyGroupModel(VM.Model);

                // The fetched model is attached before VM.InitializationComplete is called, so
                // initialization sees the loaded data.
                VM.SetViewModel(this, model);
                VM.InitializationComplete();

                IsWaitingForResult = false;
            }
            catch (Exception exc)
            {
                IsWaitingForResult = false;

                Commands.DisplayException.Invoke(exc);
            }
        }


        #region PropertiesDocViewModel override


        public override uint Id { get { return VM.Id; } }

        public override bool IsDirty { get { return VM.IsDirty; } }

        public override async Task Save()
        {
            // check for any errors before proceeding
            if (!VM.Validate())
                throw new Exception(Resources.VALIDATION_ERRORS);

            // don't save anything if we are waiting for another request to complete
            if (IsWaitingForResult)
                return;

            // don't save anything if the model is null
            if (VM.Model == null)
                return;

            // The flag is set only after every early return, and only this call clears it, so an
            // early return leaves a running load's or save's flag alone.
            IsWaitingForResult = true;
            try
            {
                await MainViewModel.Instance.SetMonitorHierarchyGroupModel(VM);
                Title = VM.Name;

                // notify UI that properties have changed
                NotifyPropertiesChanged();
            }
            finally
            {
                // Cleared even when the save call fails; the exception still propagates to the
                // command that invoked Save.
                IsWaitingForResult = false;
            }
        }

        public async Task DeletePrompt()
        {
            // ask the user to confirm
            await MainViewModel.Instance.DeletePrompt(VM);
        }

        /// <summary>
        /// Only the detail title and subtitle are re-notified, since DetailTitle is the one shown
        /// value that depends on VM.Name.
        /// </summary>
        private void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged("DetailTitle");
            NotifyPropertyChanged("DetailSubTitle");
        }

        #endregion
    }
}
