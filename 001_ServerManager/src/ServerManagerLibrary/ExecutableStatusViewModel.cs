/*
 * View model for the status of one executable item, such as a monitor, template, host, report tab
 * or auto-config tab. It turns each status snapshot into a list of result rows plus the style
 * names and tooltips the view binds to. Once initialization completes, it fetches the current
 * status through MainViewModel.Instance and passes it to OnStateUpdatedEvent, which also takes
 * later pushed updates and ignores any snapshot with a lower Id. The execute and clear-alert
 * commands forward the key parameters to MainViewModel. Dispose clears both dependencies, and
 * OnStateUpdatedEvent checks for this so it drops updates that arrive afterwards.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json.Linq;

#endregion

// ReSharper disable AssignNullToNotNullAttribute
// ReSharper disable PossibleInvalidOperationException

namespace ServerManagerLibrary
{
    public class ExecutableStatusViewModel : BaseCollectionViewModel<ResultViewModel>
    {
        /// <summary>
        /// Backing fields for the write-only LastTime and NextTime setters; they are read only
        /// through the AsString properties.
        /// </summary>
        private DateTime? lastTime;
        private DateTime? nextTime;

        /// <summary>
        /// Holds the IsWaitingForResult flag, which OnStateUpdatedEvent reads to detect that a run
        /// has just ended and then overwrites with the new running state.
        /// </summary>
        private IIsWaitingForResultViewModel IsWaitingForResultVM { get; set; }
        private IKeyParameters VM { get; set; }
        public MonitorStatusModel StatusModel { get; private set; }

        /// <summary>
        /// Each read of these properties builds a new AsyncCommand instance.
        /// </summary>
        public ICommand ExecuteCommand => new AsyncCommand(Execute);
        public ICommand ClearAlertCommand => new AsyncCommand(ClearAlert);

        public ExecutableStatusViewModel(IIsWaitingForResultViewModel isWaitingForResultVM, IKeyParameters vm)
        {
            IsWaitingForResultVM = isWaitingForResultVM;
            VM = vm;
        }

        ~ExecutableStatusViewModel()
        {
        }

        public override void Dispose()
        {
            // OnStateUpdatedEvent tests for these nulls, so status updates arriving after disposal
            // return false and are not applied.
            IsWaitingForResultVM = null;
            VM = null;
            base.Dispose();
        }

        public override void InitializationComplete()
        {
            // Connect starts only while Initialized is false, and it is not awaited, so this
            // method returns before the status arrives.
            if (!Initialized)
            {
                base.InitializationComplete();
                Connect().FireAndForget();
            }
        }

        /// <summary>
        /// Used only to name the item in the cancel warning.
        /// </summary>
        protected string Name => IsWaitingForResultVM.ToString();

        public async Task Connect()
        {
            StatusModel = await MainViewModel.Instance.GetStatus(VM);
            // displayStatus is false, so the initial load never pops up a result message.
            OnStateUpdatedEvent(StatusModel, false);
        }

        private async Task Execute()
        {
            // Acts as a toggle based on the last accepted StatusModel: if a run is in progress it
            // cancels and warns, otherwise it asks for execution.
            if (StatusModel != null && StatusModel.IsRunning)
            {
                await MainViewModel.Instance.Cancel(VM);

                var data = new Dictionary<string, object>
                {
                    {Resources.NAME, Name}
                };
                Commands.DisplayWarning($"{Resources.EXECUTABLE_CANCELED}  {data.ToLine()}");
            }
            else
            {
                await MainViewModel.Instance.Execute(VM);
            }
        }

        private async Task ClearAlert()
        {
            await MainViewModel.Instance.ClearAlert(VM);
        }

        /// <summary>
        /// Relies on the declared order of ResultState: Warning and every state declared after it
        /// count as an alert that can be cleared.
        /// </summary>
        public bool DisplayClearAlert => StatusModel != null && StatusModel.SResultModel.State >= ResultState.Warning;

        public string ClearAlertImageStyle
        {
            get
            {
                if (StatusModel == null)
                    return "LevelDebugStyle";
                // Idle shares the critical style, and any state not listed, such as OK, falls
                // through to the debug style.
                switch (StatusModel.SResultModel.State)
                {
                    case ResultState.Warning:
                        return "LevelNoticeStyle";
                    case ResultState.Critical:
                    case ResultState.Idle:
                        return "LevelCriticalStyle";
                    case ResultState.Error:
                        return "LevelErrorStyle";
                }

                return "LevelDebugStyle";
            }
        }

        public string ClearAlertTooltip
        {
            get
            {
                if (StatusModel == null)
                    return null;
                return string.Format(Resources.MENU_ITEM_CLEAR_ALERT, StatusModel.SResultModel.State);
            }
        }

        /// <summary>
        /// Raised after every accepted update, because these getters derive from StatusModel and
        /// have no setters of their own to raise change notifications.
        /// </summary>
        private void NotifyStatusPropertiesUpdated()
        {
            NotifyPropertyChanged(nameof(ImageLargeStyle));
            NotifyPropertyChanged(nameof(VectorExecuteStyle));
            NotifyPropertyChanged(nameof(ExecuteTooltip));
            NotifyPropertyChanged(nameof(DisplayClearAlert));
            NotifyPropertyChanged(nameof(ClearAlertImageStyle));
            NotifyPropertyChanged(nameof(ClearAlertTooltip));
            NotifyPropertyChanged(nameof(TriggerTimeAsString));
        }

        public ResultModel GetResultModel()
        {
            if (StatusModel != null && StatusModel.SResultModel != null)
                return StatusModel.SResultModel.ResultModel;
            return null;
        }

        public string VectorExecuteStyle
        {
            get
            {
                if (StatusModel != null && StatusModel.IsRunning)
                {
                    return "VectorCancelStyle";
                }
                return "VectorRefreshStyle";
            }
        }

        public string ExecuteTooltip
        {
            get
            {
                if (StatusModel != null && StatusModel.IsRunning)
                {
                    return Resources.CANCEL_TOOLTIP;
                }
                return Resources.EXECUTE_TOOLTIP;
            }
        }

        /// <summary>
        /// Returns false for a null status, for one whose Id is lower than the current Id (an equal
        /// Id is accepted), or after disposal. Returns true only when a result was awaited and the
        /// new status is not running. For example, if IsWaitingForResult is true and
        /// newStatus.IsRunning is false, the result is true, and with displayStatus set the message
        /// is shown at a level chosen by State.
        /// </summary>
        public bool OnStateUpdatedEvent(MonitorStatusModel newStatus, bool displayStatus)
        {
            if (newStatus == null)
                return false;
            if (StatusModel != null && newStatus.Id < StatusModel.Id)
                return false;
            if (IsWaitingForResultVM == null || VM == null)
                return false; // this VM has been disposed
            var isFirstUpdate = false;
            try
            {
                if (IsWaitingForResultVM.IsWaitingForResult && !newStatus.IsRunning)
                {
                    isFirstUpdate = true;
                }

                if (displayStatus && isFirstUpdate)
                {
                    // OK, Warning, Critical and Error pick the popup kind; any other state shows
                    // nothing.
                    var message = $"{VM}\r\n{newStatus.Message}";
                    switch (newStatus.State)
                    {
                        case ResultState.OK:
                            Commands.DisplayInformation(message);
                            break;
                        case ResultState.Warning:
                            Commands.DisplayWarning(message);
                            break;
                        case ResultState.Critical:
                        case ResultState.Error:
                            Commands.DisplayException(message);
                            break;
                    }

                    // Checked again because the display calls run code outside this class, and
                    // Dispose may have cleared the dependencies meanwhile.
                    if (IsWaitingForResultVM == null || VM == null)
                        return false; // this VM has been disposed
                }

                // Storing IsRunning here means only the first non-running update after a running
                // one reports true; a second identical update returns false.
                IsWaitingForResultVM.IsWaitingForResult = newStatus.IsRunning;

                StatusModel = newStatus;
                var vms = new List<ResultViewModel>();
                if (StatusModel != null)
                {
                    // LastTime keeps its old value when the snapshot has none, while NextTime is
                    // cleared when it is missing or has zero ticks.
                    if (StatusModel.LastTime != null)
                        LastTime = StatusModel.LastTime.Value;
                    if (StatusModel.NextTime != null && StatusModel.NextTime.Value.Ticks > 0)
                        NextTime = StatusModel.NextTime.Value;
                    else
                        NextTime = null;

                    if (newStatus.IsRunning)
                    {
                        // While running, a single OK row with the running text replaces any
                        // earlier results.
                        vms.Add(new ResultViewModel(ResultState.OK, Resources.RUNNING));
                    }
                    else
                    {
                        var showDisplayValue = false;
                        // Display values are shown only for monitor view models whose template has
                        // error-rate tracking enabled.
                        if (VM is IMonitorViewModel monitorTemplateVM)
                            showDisplayValue = monitorTemplateVM.Template.ErrorRateModel.Enabled;
                        // A result collection yields one row per item, each paired with its first
                        // and last triggered results matched by Key and FileName. An empty
                        // collection, or a result that is not a collection, yields one row for the
                        // whole status.
                        if (StatusModel.SResultModel.ResultModel is IResultModelCollection resultModelCollection)
                        {
                            if (resultModelCollection.ResultItems.Length > 0)
                            {
                                foreach (var sResultModel in resultModelCollection.ResultItems)
                                {
                                    var firstValue = newStatus.GetFirstTriggeredResultModel(
                                        sResultModel.ResultModel.Key, sResultModel.ResultModel.FileName);
                                    var lastValue = newStatus.GetLastTriggeredResultModel(sResultModel.ResultModel.Key,
                                        sResultModel.ResultModel.FileName);
                                    vms.Add(new ResultViewModel(sResultModel.ResultModel, firstValue?.ResultModel,
                                        lastValue?.ResultModel, showDisplayValue));
                                }
                            }
                            else
                            {
                                vms.Add(new ResultViewModel(StatusModel, showDisplayValue));
                            }
                        }
                        else
                        {
                            vms.Add(new ResultViewModel(StatusModel, showDisplayValue));
                        }
                    }
                }

                // The rows are replaced in a single call rather than added one by one.
                ItemVMs.ReplaceRange(vms);

                NotifyStatusPropertiesUpdated();
            }
            catch (Exception ex)
            {
                // Errors are shown to the user rather than rethrown, and isFirstUpdate is still
                // returned even if the update stopped partway.
                Commands.DisplayException(ex);
            }

            return isFirstUpdate;
        }

        /// <summary>
        /// State-based images take precedence for Disabled, Warning, Critical/Idle and Error.
        /// Disabled returns null for unmatched view model types instead of falling back. OK, other
        /// states, or no status at all use the default image for the view model type.
        /// </summary>
        public string ImageLargeStyle
        {
            get
            {
                if (StatusModel != null)
                {
                    switch (StatusModel.State)
                    {
                        case ResultState.Disabled:
                            if (VM is TemplateViewModel || VM is HostViewModel)
                                return "TemplateDisabledLargeStyle";
                            if (VM is ReportStatusTabViewModel)
                                return "ReportDisabledLargeStyle";
                            if (VM is AutoConfigStatusTabViewModel)
                                return "AutoConfigDisabledLargeStyle";
                            return null;
                        case ResultState.Warning:
                            return "LargeNoticeImageStyle";
                        case ResultState.Critical:
                        case ResultState.Idle:
                            return "LargeCriticalImageStyle";
                        case ResultState.Error:
                            return "LargeErrorImageStyle";
                    }
                }

                if (VM is TemplateViewModel || VM is HostViewModel)
                    return "LargeTemplateImageStyle";
                if (VM is ReportStatusTabViewModel)
                    return "LargeReportImageStyle";
                if (VM is AutoConfigStatusTabViewModel)
                    return "LargeAutoConfigImageStyle";
                return null;
            }
        }

        /// <summary>
        /// Notifies only on a real change: the HasValue test covers null to value and value to
        /// null, and the second test compares two values. For example, null to null or 10:00 to
        /// 10:00 raises nothing.
        /// </summary>
        public DateTime? LastTime
        {
            set
            {
                if (lastTime.HasValue != value.HasValue ||
                    (lastTime.HasValue && lastTime.Value != value.Value))
                {
                    lastTime = value;
                    NotifyPropertyChanged(nameof(LastTimeAsString));
                }
            }
        }

        public DateTime? NextTime
        {
            set
            {
                if (nextTime.HasValue != value.HasValue ||
                    (nextTime.HasValue && nextTime.Value != value.Value))
                {
                    nextTime = value;
                    NotifyPropertyChanged(nameof(NextTimeAsString));
                }
            }
        }

        public string LastTimeAsString => lastTime?.ToShortDisplayString();

        /// <summary>
        /// The end time of the last triggered result; its string form is refreshed through
        /// NotifyStatusPropertiesUpdated, not by any setter here.
        /// </summary>
        public DateTime? TriggerTime => StatusModel?.LastTriggeredResultModel?.EndTime;

        public string TriggerTimeAsString => TriggerTime?.ToShortDisplayString();

        public string NextTimeAsString => nextTime?.ToShortDisplayString();
    }
}
