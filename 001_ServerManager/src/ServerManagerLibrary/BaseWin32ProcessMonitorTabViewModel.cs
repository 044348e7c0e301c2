/*
 * Base view model for a template tab that edits one or more Win32 process monitor models at once.
 * Each setter writes its value into every model in Models, so one edit applies to the whole
 * selection. InitializationComplete runs the base initialization once and selects the first listed
 * host. It also creates the warning and critical threshold view models over the same Models list
 * if they do not exist yet. Dispose releases those two before the base, and static arrays supply
 * the options for the action and trigger-level pickers.
 */
using System.Collections.Generic;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public abstract class BaseWin32ProcessMonitorTabViewModel<T> : BaseTemplateProperitesTabItemViewModel<T> where T : Win32ProcessMonitorModel
    {
        public Win32ProcessMonitorThresholdViewModel<T> WarningFilterVM { get; set; }
        public Win32ProcessMonitorThresholdViewModel<T> CriticalFilterVM { get; set; }

        /// <summary>
        /// Both constructors set UseSelectedHost; the single-model and list forms differ only in
        /// what they pass to the base.
        /// </summary>
        public BaseWin32ProcessMonitorTabViewModel(string tabCaption, ITemplateViewModel parentVM, TemplateModel templateModel, T model)
            : base(tabCaption, parentVM, templateModel, model)
        {
            UseSelectedHost = true;
        }

        public BaseWin32ProcessMonitorTabViewModel(string tabCaption, ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<T> models)
            : base(tabCaption, parentVM, templateModels, models)
        {
            UseSelectedHost = true;
        }

        /// <summary>
        /// Null-conditional calls because the threshold view models exist only after
        /// InitializationComplete has run.
        /// </summary>
        public override void Dispose()
        {
            WarningFilterVM?.Dispose();
            CriticalFilterVM?.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// A new array is built on every read, so no caller shares or alters another caller's copy.
        /// None, Start, Stop and Restart reuse the service monitor captions; only the two Verify
        /// entries have process-specific text.
        /// </summary>
        public static PolymorphicType<ExecutableActionTypes>[] AvailableActionTypes
        {
            get
            {
                return new PolymorphicType<ExecutableActionTypes>[]
                {
                    new PolymorphicType<ExecutableActionTypes>((byte)ExecutableActionTypes.None, Resources.TEMPLATE_SERVICE_MONITOR_ACTION_NONE),
                    new PolymorphicType<ExecutableActionTypes>((byte)ExecutableActionTypes.VerifyRunning, Resources.TEMPLATE_WIN32_PROCESS_MONITOR_VERIFY_RUNNING),
                    new PolymorphicType<ExecutableActionTypes>((byte)ExecutableActionTypes.Start, Resources.TEMPLATE_SERVICE_MONITOR_ACTION_START),
                    new PolymorphicType<ExecutableActionTypes>((byte)ExecutableActionTypes.VerifyStopped, Resources.TEMPLATE_WIN32_PROCESS_MONITOR_VERIFY_STOPPED),
                    new PolymorphicType<ExecutableActionTypes>((byte)ExecutableActionTypes.Stop, Resources.TEMPLATE_SERVICE_MONITOR_ACTION_STOP),
                    new PolymorphicType<ExecutableActionTypes>((byte)ExecutableActionTypes.Restart, Resources.TEMPLATE_SERVICE_MONITOR_ACTION_RESTART),
                };
            }
        }

        public static PolymorphicType<TriggerLevelTypes>[] AvailableTriggerLevelTypes
        {
            get
            {
                return new PolymorphicType<TriggerLevelTypes>[]
                {
                    new PolymorphicType<TriggerLevelTypes>((byte)TriggerLevelTypes.OK, Resources.OK),
                    new PolymorphicType<TriggerLevelTypes>((byte)TriggerLevelTypes.Warning, Resources.WARNING),
                    new PolymorphicType<TriggerLevelTypes>((byte)TriggerLevelTypes.Critical, Resources.CRITICAL),
                };
            }
        }

        public override bool DisplayHost { get { return false; } }

        public override void InitializationComplete()
        {
            // The base call and default host choice happen once. The threshold view models below
            // are checked separately and created on any later call where they are still null.
            if (!Initialized)
            {
                base.InitializationComplete();

                // With no hosts listed, SelectedId is left unchanged.
                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0)
                {
                    SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id;
                }
            }

            if (WarningFilterVM == null)
            {
                // false marks the warning threshold and true the critical one. Both receive the
                // tab's own Models list, so threshold edits land on the same models this tab
                // edits.
                WarningFilterVM = new Win32ProcessMonitorThresholdViewModel<T>(Models, false);
                WarningFilterVM.InitializationComplete();
                NotifyPropertyChanged("WarningFilterVM");
            }

            if (CriticalFilterVM == null)
            {
                CriticalFilterVM = new Win32ProcessMonitorThresholdViewModel<T>(Models, true);
                CriticalFilterVM.InitializationComplete();
                NotifyPropertyChanged("CriticalFilterVM");
            }
        }

        /// <summary>
        /// True if any model is set to Start or Restart. For example, models with Stop and Restart
        /// give true, and an empty Models gives false.
        /// </summary>
        public bool IsStarting
        {
            get
            {
                foreach (var model in Models)
                {
                    if (model.ActionType == ExecutableActionTypes.Start || model.ActionType == ExecutableActionTypes.Restart)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Write-only. The value is cast to byte before comparing and assigning, so only its low
        /// byte counts: in an unchecked context, 257 acts as 1. A null value changes no model but
        /// still raises both notifications. IsStarting is notified because it is derived from
        /// ActionType.
        /// </summary>
        public int? ServiceActionTypeId
        {
            set
            {
                foreach (var model in Models)
                {
                    if (value != null && (byte)value.Value != (byte)model.ActionType)
                    {
                        model.ActionType = (ExecutableActionTypes)(byte)value.Value;
                    }
                }

                OnPropertyChanged("ServiceActionTypeId");
                NotifyPropertyChanged("IsStarting");
            }
        }

        /// <summary>
        /// Unlike the other setters, null is not filtered out: a null value is written to every
        /// model whose Arguments differ.
        /// </summary>
        public string Arguments
        {
            set
            {
                {
                    foreach (var model in Models)
                    {
                        if (model.Arguments != value)
                        {
                            model.Arguments = value;
                        }
                    }
                }

                OnPropertyChanged("Arguments");
            }
        }

        /// <summary>
        /// A null value is ignored entirely and raises no notification, unlike ServiceActionTypeId.
        /// </summary>
        public bool? SetState
        {
            set
            {
                if (value != null)
                {
                    foreach (var model in Models)
                    {
                        if (model.SetState != value.Value)
                        {
                            model.SetState = value.Value;
                        }
                    }

                    OnPropertyChanged("SetState");
                }
            }
        }

        /// <summary>
        /// Uses the same byte cast and null handling as ServiceActionTypeId, but raises
        /// NotifyPropertyChanged instead of OnPropertyChanged.
        /// </summary>
        public int? TriggerLevelTypeId
        {
            set
            {
                foreach (var model in Models)
                {
                    if (value != null && (byte)value.Value != (byte)model.TriggerLevelType)
                    {
                        model.TriggerLevelType = (TriggerLevelTypes)(byte)value.Value;
                    }
                }

                NotifyPropertyChanged("TriggerLevelTypeId");
            }
        }
    }
}
