/*
 * Shows and edits action suppression for one monitor. InitializationComplete, once, creates a
 * cancellation source and a status card. It then starts InitializeAsync, which fetches the
 * suppression model, builds the rules editor and the runtime table, and launches a loop. That loop
 * re-fetches every 3000 ms to refresh only the table until Close cancels it. SaveAsync sends the
 * current model and rebuilds the editor and table from the model the server returns. The busy flag
 * starts set and is cleared once the first load ends.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using XPlatformShared;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
	public class MonitorTriggerSuppressionTabViewModel : TabItemViewModel, IHelpTopic
	{
		private const int REFRESH_INTERVAL = 3000;
		private IMonitorViewModel vm;
		/// <summary>
		/// This model is the one ActionRulesVM edits and SaveAsync sends.
		/// </summary>
		private MonitorActionRulesModel m { get; set; }

		private CancellationTokenSource cts;
		public ActionRulesViewModel ActionRulesVM { get; private set; }
		public DataTableCardViewModel RuntimeVM { get; private set; }

		public IAsyncCommand SaveCommand => new AsyncCommand(SaveAsync);

		public MonitorTriggerSuppressionTabViewModel(IMonitorViewModel vm) : base(Resources.MONITOR_SUPPRESS_TRIGGERS_TITLE)
		{
			this.vm = vm;
			// Starting busy makes SaveAsync return early until the first load has finished.
			IsWaitingForResult = true;
		}

		~MonitorTriggerSuppressionTabViewModel()
		{
		}

		public string HelpTopic => "Monitor Action Suppression Properties";

		public override void InitializationComplete()
		{
			if (!Initialized)
			{
				base.InitializationComplete();

				// RefreshAsync and Close both rely on this source. Close uses a null check, so
				// closing before initialization does nothing here.
				cts = new CancellationTokenSource();
				RuntimeVM = new DataTableCardViewModel(Resources.STATUS, "InfoImageLabelStyle");
				NotifyPropertyChanged("RuntimeVM");

				InitializeAsync().FireAndForget();
			}
		}

		public override void Close()
		{
			cts?.Cancel();
			base.Close();
		}

		private async Task InitializeAsync()
		{
			try
			{
				// pull the suppression information now that we're initialized
				m = await MainViewModel.Instance.GetTriggerSuppression(vm);

				// This is built after the fetch because ActionRulesViewModel takes the fetched
				// model.
				InitializeActionRulesVM();
				SetDataTable(m);

				RefreshAsync().FireAndForget();
			}
			finally
			{
				// The busy flags are cleared even when the fetch throws, so the tab does not stay
				// in a waiting state.
				IsWaitingForResult = false;
				RuntimeVM.IsWaitingForResult = false;
			}
		}

		private void InitializeActionRulesVM()
		{
			ActionRulesVM = new ActionRulesViewModel(m)
			{
				DisplayOnlyFireWhenSiblingsAreOK = false
			};
			NotifyPropertyChanged("ActionRulesVM");
		}

		private async Task RefreshAsync()
		{
			try
			{
				while (!cts.IsCancellationRequested)
				{
					try
					{
						// The polled model is local and only feeds the table, so the field m and
						// pending edits in ActionRulesVM are left untouched.
						var m = await MainViewModel.Instance.GetTriggerSuppression(vm);
						SetDataTable(m);
					}
					catch (Exception) { /* we don't have a way to display this failure at this point, so just ignore it */ }
					finally
					{
						if (!cts.IsCancellationRequested)
						{
							// A cancel during this wait throws TaskCanceledException, which ends
							// the loop at the outer catch.
							await Task.Delay(REFRESH_INTERVAL, cts.Token);
						}
					}
				}
			}
			catch (TaskCanceledException)
			{ /* we don't want to throw this exception */ }
			finally
			{
				IsWaitingForResult = false;
				RuntimeVM.IsWaitingForResult = false;
			}
		}

		private async Task SaveAsync()
		{
			// This guard blocks a save while the first load or another save is still running.
			if (IsWaitingForResult)
			{
				return;
			}

			try
			{
				IsWaitingForResult = true;
				m = await MainViewModel.Instance.SetTriggerSuppression(vm, m);
				InitializeActionRulesVM();
				SetDataTable(m);
			}
			finally
			{
				IsWaitingForResult = false;
			}
		}

		private void SetDataTable(MonitorActionRulesModel m)
		{
			var dt = new DataTableEx();
			dt.AddColumn(Resources.ATTRIBUTE, DataTableDataTypes.String);
			dt.AddColumn(Resources.VALUE, DataTableDataTypes.String);
			// A null start time shows as Never, and a null remaining time shows as N/A.
			dt.AddRow(Resources.STATUS_STARTED_AT_TITLE, m.SinceDT?.ToString() ?? Resources.NEVER);
			dt.AddRow(Resources.ACTION_SUPRESSED_REMAINING_TIME, m.GetRemainingTime()?.ToDurationString() ?? Resources.NA);
			dt.AddRow(Resources.COUNT, m.Count);

			RuntimeVM.SetModel(dt);
		}
	}
}
