using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
	/// <summary>
	/// View model for either the BRA or Monitor status tab
	/// </summary>
	public abstract class BaseExecutableStatusTabViewModel : TabItemViewModel, IKeyParameters
	{
		/// <summary>
		/// The parent model
		/// </summary>
		IExecutablePropertiesTabViewModel ParentVM;

		/// <summary>
		/// The view model associated with the status tab's state machine and status
		/// </summary>
		public ExecutableStatusViewModel StatusVM { get; private set; }

		/// <summary>
		/// The view model associated with the status tab's history panel
		/// </summary>
		public HistoryViewModel HistoryVM { get; private set; }

		/// <summary>
		/// The view model associated with the status tab's verbose section
		/// </summary>
		public ExecutableVerboseViewModel VerboseVM { get; private set; }

		/// <summary>
		/// The tool item view models
		/// </summary>
		public ObservableCollection<ToolItemViewModel> ToolViewModels { get; private set; } = new ObservableCollection<ToolItemViewModel>();

		/// <summary>
		/// False; no key parameters associated with this view
		/// </summary>
		public bool DisplayKey => false;
		
		/// <summary>
		/// Null; no key parameters associated with this view
		/// </summary>
		public string ObjectKey => null;

		/// <summary>
		/// False; no object properties command is needed
		/// </summary>
		public bool DisplayProperties => false;

		/// <summary>
		/// Null; no object properties command is needed
		/// </summary>
		public ICommand ObjectPropertiesCommand => null;

		/// <summary>
		/// The execute command
		/// </summary>
		public ICommand ExecuteCommand => new AsyncCommand(Execute);

		/// <summary>
		/// The reset state command
		/// </summary>
		public ICommand ResetStateCommand => new AsyncCommand(ResetState);

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parentVM">The parent view model</param>
		public BaseExecutableStatusTabViewModel(IExecutablePropertiesTabViewModel parentVM) : base(Resources.STATUS)
		{
			ParentVM = parentVM;

			// The status view model gets both the parent and this tab; the history and verbose
			// view models get only this tab.
			StatusVM = new ExecutableStatusViewModel(parentVM, this);
			HistoryVM = new HistoryViewModel(this, false, null);
			VerboseVM = new ExecutableVerboseViewModel(this);
			// The tool items wrap the verbose and history view models, so those must be created
			// first.
			ToolViewModels.Add(new VerboseWindowViewModel(VerboseVM));
			ToolViewModels.Add(new HistoryToolItemViewModel(HistoryVM));
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~BaseExecutableStatusTabViewModel()
		{
		}

		/// <summary>
		/// Dispose of this object's resources
		/// </summary>
		public override void Dispose()
		{
			// After this, OnStateUpdatedEvent, GetKeyParameters and ToString all read ParentVM and
			// must not be called.
			ParentVM = null;

			// The null checks here and on ToolViewModels mean a second Dispose call does not
			// dispose the children again.
			StatusVM?.Dispose();
			StatusVM = null;

			HistoryVM?.Dispose();
			HistoryVM = null;

			VerboseVM?.Dispose();
			VerboseVM = null;

			if (ToolViewModels != null)
			{
				foreach (var toolVM in ToolViewModels)
					toolVM.Dispose();

				// Nulling the collection after disposing its items lets a repeat Dispose skip the
				// loop.
				ToolViewModels = null;
			}

			// The base class is disposed last, after the child view models.
			base.Dispose();
		}

		/// <summary>
		/// Finishing touches after initialization is complete
		/// </summary>
		public override void InitializationComplete()
		{
			// Once Initialized is true, a repeat call returns here, so the service connect runs
			// only on the first call.
			if (Initialized)
				return;

			// Call the base class
			base.InitializationComplete();

			// Tell the service the client has connected, and update the current status from the service
			Connect().FireAndForget();
		}

		/// <summary>
		/// Tells the service the client has connected, and updates the current status from the service
		/// </summary>
		async Task Connect()
		{
			// Verbose output connects only after the status connect completes. If the status
			// connect throws, the verbose connect never starts. The verbose task is not awaited,
			// so this method finishes without waiting for it.
			await StatusVM.Connect();
			VerboseVM.Connect().FireAndForget();
		}

		/// <summary>
		/// Called when this client has reconnected to the service
		/// </summary>
		public override void OnReconnected()
		{
			// Tell the service the client has connected, and update the current status from the service
			Connect().FireAndForget();
		}

		/// <summary>
		/// Called when the status of a monitor has changed
		/// </summary>
		/// <param name="keyIds">This view model's key</param>
		/// <param name="status">The change</param>
		public void OnStateUpdatedEvent(uint[] keyIds, MonitorStatusModel status)
		{
			// Is this model affected?
			if (keyIds != null && keyIds.Length == 1 && keyIds[0] == ParentVM.Id)
				// Yes; update it to reflect what just happened
				StatusVM.OnStateUpdatedEvent(status, true);
		}

		/// <summary>
		/// Starts or resumes monitoring
		/// </summary>
		/// <returns>The task needed by the binding engine, not really used in this case</returns>
		Task Execute() => MainViewModel.Instance.Execute(this);

		/// <summary>
		/// Resets the monitor's state
		/// </summary>
		/// <returns>The task needed by the binding engine, not really used in this case</returns>
		Task ResetState() => MainViewModel.Instance.ResetState(this);

		/// <summary>
		/// Gets the key parameters associated with this view model
		/// </summary>
		/// <returns>The key parameters</returns>
		public uint[] GetKeyParameters() => new uint[] { ParentVM.Id };

		/// <summary>
		/// Converts the view model to a displayable string
		/// </summary>
		/// <returns>The string representation of this view model</returns>
		public override string ToString() => ParentVM.ToString();
	}
}
