/*
 * Properties document for editing a single action. The constructor settles which model instance is
 * edited, then builds the type-specific editor through ActionFactory and sets the title. Test runs
 * the action through MainViewModel.Test after validating it. Progress messages come back through
 * OnProgress, which marshals them to the main context and either appends them to a verbose log or
 * shows them in a dialog. IsWaitingForResult keeps tests from overlapping.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary {
    public class ActionPropertiesDocViewModel : BaseObjectPropertiesDocumentViewModel<ActionModel> {
        public override string HelpTopic {
            get {
                return "Actions";
            }
        }
        /// <summary>
        /// A new array is built on every read; the UNKNOWN entry carries the "select type" text and
        /// acts as the placeholder choice.
        /// </summary>
        public PolymorphicType<ActionTypes>[] AvailableTypes {
            get {
                return new PolymorphicType<ActionTypes>[]{
                    new PolymorphicType<ActionTypes>(ActionTypes.UNKNOWN, Resources.SELECT_TYPE),
                    new PolymorphicType<ActionTypes>(ActionTypes.EMAIL, Resources.EMAIL),
                    new PolymorphicType<ActionTypes>(ActionTypes.TEAMS, Resources.ACTION_TYPE_MICROSOFT_TEAMS),
                    new PolymorphicType<ActionTypes>(ActionTypes.SMS, Resources.ACTION_TYPE_SMS),
                    new PolymorphicType<ActionTypes>(ActionTypes.DESKTOP, Resources.ACTION_TYPE_DESKTOP),
                    new PolymorphicType<ActionTypes>(ActionTypes.EVENTLOG, Resources.EVENT_LOG),
                    new PolymorphicType<ActionTypes>(ActionTypes.SYSLOG, Resources.SYSLOG),
                    new PolymorphicType<ActionTypes>(ActionTypes.FILE, Resources.ACTION_TYPE_FILE),
                    new PolymorphicType<ActionTypes>(ActionTypes.SCRIPT, Resources.ACTION_TYPE_SCRIPT),
                    new PolymorphicType<ActionTypes>(ActionTypes.SERVICE, Resources.ACTION_TYPE_SERVICE),
                    new PolymorphicType<ActionTypes>(ActionTypes.SNMPTRAP, Resources.SNMP_TRAP),
                };
            }
        }
        public override bool DisplayTest {
            get {
                return true;
            }
        }
        /// <summary>
        /// Each read wraps Test in a fresh AsyncCommand.
        /// </summary>
        public override ICommand TestCommand {
            get {
                return new AsyncCommand(Test);
            }
        }

        public string ImageLargeStyle {
            get {
                return "ActionDocumentStyle";
            }
        }

        public ActionPropertiesDocViewModel(ActionModel model)
            : base(model) {
            // An existing action is replaced by a new ActionModel built from it, so the document
            // works on a separate instance from the one passed in; a new action is edited
            // directly.
            if(!Model.IsNew) {
                Model = new ActionModel(model);
            }
            // Runs after Model is settled because CreateTypeViewModel reads Model.IsNew and writes
            // Model.Name.
            TypeVM = CreateTypeViewModel();
            Title = Model.ToString();
        }

        public override string DetailTitle {
            get {
                return ActionFactory.DetailTitle(Model);
            }
        }

        public override string DetailSubTitle {
            get {
                return ActionFactory.DetailSubTitle(Model.Type);
            }
        }

        /// <summary>
        /// For a new action whose name the user has not typed, the name is generated from the
        /// current values and then passed through GetNextAvailableName against the models of all
        /// existing actions. The Name notification is raised for every new action, even when the
        /// user's own name was kept.
        /// </summary>
        protected override BaseViewModel CreateTypeViewModel() {
            var vm = ActionFactory.CreateTypeViewModel(this);
            if(Model.IsNew) {
                if(AutoGenerateNameVM == null || !AutoGenerateNameVM.IsValueSetByUser) {
                    Model.Name = Model.GenerateNameFromValues();
                    Model.Name = Model.GetNextAvailableName(MainViewModel.Instance.ActionVMs.GetObjectModels());
                }
                AutoGenerateNameVM?.NotifyPropertyChanged("Name");
            }
            return vm;
        }

        /// <summary>
        /// Deletion goes through a temporary ActionViewModel with no parent that wraps this
        /// document's model.
        /// </summary>
        public override async Task DeletePrompt() {
            await MainViewModel.Instance.DeletePrompt(new ActionViewModel(null, Model));
        }

        /// <summary>
        /// Returns at once while a test is running. The finally block clears the flag even when
        /// validation throws, and that exception propagates to the AsyncCommand.
        /// </summary>
        async Task Test() {
            if(IsWaitingForResult) {
                return;
            }
            try {
                IsWaitingForResult = true;

                // The verbose log is prepared before validation and the run so that OnProgress can
                // write into it instead of raising dialogs.
                if(Model.TypeModel.DisplayTestVerboseVM) {
                    InitializeVerboseVM();
                }

                if(!Validate()) {
                    throw new Exception(Resources.VALIDATION_ERRORS);
                }

                await MainViewModel.Instance.Test(Model, OnProgress);
            } finally {
                IsWaitingForResult = false;
            }
        }

        /// <summary>
        /// Posts to MainViewModel's context, so callers on other threads do not touch the UI
        /// directly. Without a verbose log, error-level messages open an exception dialog and all
        /// other levels open an information dialog. commandId and progress are ignored.
        /// </summary>
        public void OnProgress(int commandId, Level level, string message, int progress) {
            MainViewModel.Instance.Context.Post(new SendOrPostCallback(x => {
                if(VerboseVM == null) {
                    if(level == Level.error) {
                        Commands.DisplayException(message);
                        return;
                    }
                    Commands.DisplayInformation(message);
                    return;
                }
                VerboseVM.Add(new ServerLogEntryViewModel(level, message));
            }), null);
        }
    }
}
