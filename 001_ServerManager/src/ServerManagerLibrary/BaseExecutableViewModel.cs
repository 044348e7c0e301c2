/*
 * Serves as the view model for a tree node whose model is an executable object of type T. It shows
 * that model's name, enabled flag, opacity and tooltip. On first initialization it builds a child
 * view model for the model's execution-enabled settings. Renaming edits a copy, sends it to
 * MainViewModel.Instance.UpdateModel and copies the result back into Model. Reset-state, unassign
 * and export hand this object or its model to MainViewModel.Instance or Commands.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public abstract class BaseExecutableViewModel<T> : BaseGroupAssigmentViewModel<T>, IBaseExecutableViewModel where T : BaseExecutableModel
    {
        protected ResultState state = ResultState.OK;

        public ICommand ExecuteCommand { get; set; }

        public IExecutionEnabledViewModel ExecutionEnabledVM { get; protected set; }

        /// <summary>
        /// Each read of this property builds a new AsyncCommand that wraps ResetState.
        /// </summary>
        public ICommand ResetStateCommand => new AsyncCommand(ResetState);

        protected BaseExecutableViewModel(TreeNodeViewModel parent, bool isLastNode) : base(parent, isLastNode) { }

        /// <summary>
        /// Rename needs a separate copy so the live Model keeps its old values until the update
        /// call has finished.
        /// </summary>
        protected abstract T CopyModel();

        public override void Dispose()
        {
            // ExecutionEnabledVM is cleared here, before the base class disposes the rest.
            ExecutionEnabledVM = null;

            base.Dispose();
        }

        public override void InitializationComplete()
        {
            // The body runs only while Initialized is false. base.InitializationComplete runs
            // first, then the execution-enabled child is built from Model.ExecutionEnabledModel,
            // initialized and announced so bindings pick it up.
            if (!Initialized)
            {
                base.InitializationComplete();

                ExecutionEnabledVM = new ExecutionEnabledViewModel(Model.ExecutionEnabledModel);
                ExecutionEnabledVM.InitializationComplete();
                NotifyPropertyChanged("ExecutionEnabledVM");
            }
        }

        protected override async Task Rename(string value)
        {
            // Model is overwritten through Copy only after UpdateModel completes. If the await
            // throws, Model keeps its old name and Text is not refreshed.
            T newModel = CopyModel();
            newModel.Name = value;

            await MainViewModel.Instance.UpdateModel<T>(newModel);
            ((BaseModel)Model).Copy(newModel);
            // Text is rebuilt from Model.ToString, so the label follows the values just copied in.
            Text = Model.ToString();
        }

        public bool Enabled
        {
            get => Model.Enabled;
            set
            {
                // Assigning the current value writes nothing and raises no change notification.
                if (value != Model.Enabled)
                {
                    Model.Enabled = value;
                    OnPropertyChanged("Enabled");
                }
            }
        }

        public override string Tooltip
        {
            get
            {
                string tooltip;
                // When execution is disabled, the disabled message replaces the base tooltip.
                // Either text is trimmed, and null or whitespace becomes null; for example, "  "
                // returns null.
                if (!Model.ExecutionEnabledModel.Enabled)
                {
                    tooltip = Model.ExecutionEnabledModel.GetDisabledMessage();
                }
                else
                {
                    tooltip = base.Tooltip;
                }

                tooltip = tooltip?.Trim();
                if (string.IsNullOrEmpty(tooltip))
                {
                    return null;
                }

                return tooltip;
            }
        }

        public override double Opacity => Model.Opacity;

        public virtual void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged("Name");
            NotifyPropertyChanged("Text");
        }

        public override bool IsDirty
        {
            get
            {
                // Before initialization this reports not dirty, whatever the model's own IsDirty
                // says.
                if (!Initialized)
                {
                    return false;
                }

                return ((BaseModel)Model).IsDirty;
            }
        }

        public bool References(ActionModel model)
        {
            // The three References overloads forward to the model's matching References method.
            return Model.References(model);
        }

        public bool References(FilterModel model)
        {
            return Model.References(model);
        }

        public bool References(ScheduleModel model)
        {
            return Model.References(model);
        }

        Task ResetState()
        {
            return MainViewModel.Instance.ResetState(this);
        }

        public Task UnassignObjectFromGroup()
        {
            return MainViewModel.Instance.UnassignObjectFromGroup(this);
        }

        public void Export(object sender)
        {
            // The as cast passes null when Model is not a BasePkNameModel.
            Commands.Export(Model as BasePkNameModel);
        }
    }
}
