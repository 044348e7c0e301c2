/*
 * Builds the status tab for one monitor. The constructor creates status, history and verbose child
 * view models from the monitor and wraps the verbose and history ones as tool items.
 * InitializationComplete runs once: it subscribes to the application-wide monitor state event,
 * initializes the status and verbose children and starts the verbose connection. State updates
 * reach the status child only when their key pair matches this monitor. Commands hand execute,
 * reset and template actions to the shared main view model, and Dispose unsubscribes before
 * disposing the children.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;

using XPlatformShared;


namespace ServerManagerLibrary
{
	public class MonitorStatusTabViewModel : TabItemViewModel
	{
		public IMonitorViewModel VM { get; private set; }
		public ObservableCollection<ToolItemViewModel> ToolViewModels { get; private set; } = new ObservableCollection<ToolItemViewModel>();

		public ExecutableStatusViewModel StatusVM { get; private set; }
		public HistoryViewModel HistoryVM { get; private set; }
		public ExecutableVerboseViewModel VerboseVM { get; private set; }

		public bool DisplayProperties => true;

		/// <summary>
		/// Each read of this property returns a new command instance wrapping Execute.
		/// </summary>
		public ICommand ExecuteCommand
		{
			get
			{
				return new AsyncCommand(Execute);
			}
		}

		public ICommand ObjectPropertiesCommand
		{
			get
			{
				return new Command(TemplateProperties);
			}
		}

		public ICommand ResetStateCommand
		{
			get
			{
				return new AsyncCommand(ResetState);
			}
		}

		public MonitorStatusTabViewModel(MonitorDocViewModel parentVM, IMonitorViewModel vm)
			: base(Resources.STATUS)
		{
			VM = vm;
			StatusVM = new ExecutableStatusViewModel(parentVM, VM);
			// History receives the monitor's key flag and key along with the monitor itself.
			HistoryVM = new HistoryViewModel(VM, vm.IsMonitorWithKey, vm.MonitorKey);
			VerboseVM = new ExecutableVerboseViewModel(VM);

			ToolViewModels.Add(new VerboseWindowViewModel(VerboseVM));
			ToolViewModels.Add(new HistoryToolItemViewModel(HistoryVM));
		}

		~MonitorStatusTabViewModel()
		{
		}

		public override void Dispose()
		{
			// Unsubscribing comes before VM is nulled, because OnStateUpdatedEvent reads VM.Host
			// and would throw on a late event.
			MainViewModel.Instance.MonitorStateUpdatedEvent -= OnStateUpdatedEvent;
			VM = null;
			StatusVM?.Dispose();
			StatusVM = null;
			HistoryVM?.Dispose();
			HistoryVM = null;
			VerboseVM?.Dispose();
			VerboseVM = null;
			if (ToolViewModels != null)
			{
				foreach (var toolVM in ToolViewModels)
				{
					toolVM.Dispose();
				}

				ToolViewModels = null;
			}

			base.Dispose();
		}

		public override void InitializationComplete()
		{
			// Repeated calls return here, so the state event is never subscribed twice.
			if (Initialized)
			{
				return;
			}

			base.InitializationComplete();

			// listen for updates to the state
			MainViewModel.Instance.MonitorStateUpdatedEvent += OnStateUpdatedEvent;

			StatusVM.InitializationComplete();
			VerboseVM.InitializationComplete();

			// The connection is not awaited, so this method returns before the verbose view is
			// connected.
			VerboseVM.Connect().FireAndForget();
		}

		public void OnStateUpdatedEvent(uint[] keyIds, MonitorStatusModel status)
		{
			// The key array must hold exactly two ids, host then template. For example, {5, 12}
			// matches only when Host.Id is 5 and Template.Id is 12. A null array or any other
			// length is ignored.
			if (keyIds != null && keyIds.Length == 2 && keyIds[0] == VM.Host.Id && keyIds[1] == VM.Template.Id)
			{
				StatusVM.OnStateUpdatedEvent(status, true);
			}
		}

		private Task Execute()
		{
			return MainViewModel.Instance.Execute(VM);
		}

		private Task ResetState()
		{
			// The tab itself is passed here, not just the monitor.
			return MainViewModel.Instance.ResetState(this);
		}

		/// <summary>
		/// Opens the properties of the monitor's template.
		/// </summary>
		/// <param name="sender">Sender.</param>
		public void TemplateProperties(object sender)
		{
			// Failures are shown through DisplayException instead of escaping the command.
			try
			{
				MainViewModel.Instance.ViewDoc(VM.MonitorModel.Template);
			}
			catch (Exception ex)
			{
				Commands.DisplayException.Invoke(ex);
			}
		}

		public bool DisplayKey => VM.IsMonitorWithKey;

		public string ObjectKey => VM.MonitorKey;
	}
}
