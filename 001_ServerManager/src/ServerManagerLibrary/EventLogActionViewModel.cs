/*
 * Backs an editor for an action that writes an event log entry, exposing the wrapped
 * EventLogActionModel's fields as bindable properties. InitializationComplete fills a default list
 * of log names, builds a host selector, subscribes to it and preselects the host stored in the
 * model. When the selected host changes, the model's Host is updated and the log list is replaced
 * with names fetched for that host. Validate and the indexer report on the model's host, log,
 * source and message.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class EventLogActionViewModel : BaseActionViewModel<EventLogActionModel>
    {
        /// <summary>
        /// Builds a fresh five-element array on every read, pairing a Level byte with its display
        /// text.
        /// </summary>
        public PolymorphicType<Level>[] AvailableLevels => new PolymorphicType<Level>[5]
        {
            new PolymorphicType<Level>((byte) 2, Resources.EVENT_LOG_LEVEL_INFORMATION, null),
            new PolymorphicType<Level>((byte) 3, Resources.EVENT_LOG_LEVEL_WARNING, null),
            new PolymorphicType<Level>((byte) 5, Resources.EVENT_LOG_LEVEL_ERROR, null),
            new PolymorphicType<Level>((byte) Level.Audit_Success, Resources.EVENT_LOG_LEVEL_SUCCESS_AUDIT, null),
            new PolymorphicType<Level>((byte) Level.Audit_Failure, Resources.EVENT_LOG_LEVEL_FAILURE_AUDIT, null)
        };

        public SelectHostViewModel SelectHostVM { get; private set; }

        public ObservableCollection<ListItemViewModel> AvailableLogs { get; private set; } = new ObservableCollection<ListItemViewModel>();

        public override string HelpTopic => "Action Event Log Properties";

        public EventLogActionViewModel(ActionModel actionModel, EventLogActionModel model) : base(actionModel, model)
        {
        }

        ~EventLogActionViewModel()
        {
        }

        /// <summary>
        /// SelectHostVM stays null until InitializationComplete runs, hence the null-conditional
        /// dispose after the base cleanup.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            SelectHostVM?.Dispose();
        }

        /// <summary>
        /// Seeds the three standard log names so the list is populated before any host's logs are
        /// fetched; does nothing once Initialized is true.
        /// </summary>
        private void Initialize()
        {
            if (Initialized)
            {
                return;
            }

            AvailableLogs.Clear();
            AddEventLog(I18NResources.EVENT_LOG_APPLICATION);
            AddEventLog(I18NResources.EVENT_LOG_SYSTEM);
            AddEventLog(I18NResources.EVENT_LOG_SECURITY);
        }

        private void AddEventLog(string name)
        {
            AvailableLogs.Add(new ListItemViewModel(name));
        }

        public override void InitializationComplete()
        {
            if (Initialized)
            {
                return;
            }

            Initialize();

            // The handler is attached before SelectedId is assigned below, so if that assignment
            // raises PropertyChanged, the stored host's logs are fetched straight away.
            SelectHostVM = new SelectHostViewModel(0u);
            SelectHostVM.PropertyChanged += OnSelectHostVMPropertyChanged;
            SelectHostVM.InitializationComplete();
            NotifyPropertyChanged(nameof(SelectHostVM));

            // Looks up the host by the name saved in the model; an unknown or null name leaves the
            // selector empty.
            HostModel hostVM = MainViewModel.Instance.HostVMs.GetObjectModel(Model.Host);
            if (hostVM != null)
            {
                SelectHostVM.SelectedId = hostVM.Id;
            }

            base.InitializationComplete();
        }

        private void OnSelectHostVMPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            try
            {
                switch (args.PropertyName)
                {
                    case nameof(SelectHostVM.SelectedId):
                        // SelectedId is compared as a nullable uint, so both null and 0 fall to
                        // the else branch and clear the model's host.
                        if (SelectHostVM.SelectedId > 0u)
                        {
                            // The fetch is started without being awaited, so this handler returns
                            // before the log list is replaced.
                            GetEventLogs().FireAndForget(null);
                        }
                        else
                        {
                            Model.Host = null;
                        }
                        NotifyPropertyChanged(nameof(SelectHostVM));
                        break;
                }
            }
            catch (Exception exc)
            {
                Commands.DisplayException.Invoke(exc);
            }
        }

        /// <summary>
        /// Resolves the selected id to a host, stores its name in the model, then asks
        /// MainViewModel for that host's log names.
        /// </summary>
        private async Task GetEventLogs()
        {
            HostModel hostVM = MainViewModel.Instance.HostVMs.GetObjectModel(SelectHostVM.SelectedId);
            if (hostVM != null)
            {
                Model.Host = hostVM.Name;
                NotifyPropertyChanged(nameof(SelectHostVM));

                string[] logs = await MainViewModel.Instance.GetEventLogs(SelectHostVM.SelectedId.Value, false);
                // An empty result yields an empty list, which replaces the default names.
                ListItemViewModel[] listItemVMs = new ListItemViewModel[logs.Length];
                for (uint index = 0u; index < logs.Length; ++index)
                {
                    listItemVMs[index] = new ListItemViewModel(logs[index]);
                }
                // A new collection replaces the old one rather than being refilled, so the change
                // notification below is what makes bindings see it.
                AvailableLogs = new ObservableCollection<ListItemViewModel>(listItemVMs);
                NotifyPropertyChanged(nameof(AvailableLogs));
            }
            else
            {
                Model.Host = null;
            }
        }

        public string Log
        {
            get => Model.Log;
            set
            {
                if (Model.Log != value)
                {
                    Model.Log = value;
                    OnPropertyChanged(nameof(Log));
                }
            }
        }

        public string Source
        {
            get => Model.Source;
            set
            {
                if (Model.Source != value)
                {
                    Model.Source = value;
                    OnPropertyChanged(nameof(Source));
                }
            }
        }

        /// <summary>
        /// Unlike Log or Source, this setter raises no change notification, and neither do
        /// LevelTypeId or EventId.
        /// </summary>
        public UInt16 Category
        {
            get => Model.Category;
            set => Model.Category = value;
        }

        public bool SetLevel
        {
            get => Model.SetLevel;
            set
            {
                if (Model.SetLevel != value)
                {
                    Model.SetLevel = value;
                    OnPropertyChanged(nameof(SetLevel));
                }
            }
        }

        public Int32 LevelTypeId
        {
            get => (Int32)Model.Level;
            // The int is narrowed to a byte before the cast, so in an unchecked context 258
            // becomes 2 and maps to the same Level as 2.
            set => Model.Level = (Level)(Byte)value;
        }

        public Int32 EventId
        {
            get => Model.EventId;
            set => Model.EventId = value;
        }

        public string Message
        {
            get => Model.Message;
            set
            {
                if (Model.Message != value)
                {
                    Model.Message = value;
                    OnPropertyChanged(nameof(Message));
                }
            }
        }

        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    // Errors for the selector are looked up under the model's Host column, so host
                    // validation messages appear on the host picker.
                    case nameof(SelectHostVM):
                        columnName = "Host";
                        break;
                    default:
                        break;
                }
                return base[columnName];
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, starting with the base checks, then
        /// host, log, source and message.
        /// </summary>
        public override bool Validate()
        {
            if (!base.Validate())
            {
                return false;
            }

            if (!Model.IsHostValid())
            {
                return false;
            }

            if (!Model.IsLogValid())
            {
                return false;
            }

            if (!Model.IsSourceValid())
            {
                return false;
            }

            if (!Model.IsMessageValid())
            {
                return false;
            }

            return true;
        }

        #region TEST

        /// <summary>
        /// Each read builds a new one-item menu whose command runs Test asynchronously.
        /// </summary>
        public override ObservableCollection<MenuItemModel> MenuItemVMs => new ObservableCollection<MenuItemModel>
        {
            new MenuItemModel(Resources.MENU_ITEM_TEST_EVENT_LOG_WRITE,
                              "VectorRefreshMenuItemStyle",
                              new AsyncCommand(Test))
        };

        #endregion TEST
    }
}
