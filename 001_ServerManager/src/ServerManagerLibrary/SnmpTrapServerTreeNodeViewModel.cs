/*
 * View models for the SNMP trap server branch of the tree and its statistics panel.
 * SnmpTrapServerTreeNodeViewModel adds two children on first load, a real-time viewer node and a
 * properties node, and its ViewDetail shows the viewer node. SnmpTrapServerStatsViewModel receives
 * a SnmpTrapServerStatsModel through SetModel, turns it into MetaData rows, then raises change
 * notifications and clears the waiting flag. Its edit command opens a new properties node in the
 * detail view.
 */
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class SnmpTrapServerRealTimeViewTreeNode : TreeNodeViewModel
    {
        public SnmpTrapServerRealTimeViewTreeNode()
            : base(false)
        {
            ImageStyle = "SnmpTrapServerTreeNodeStyle";
            Text = Resources.SNMP_TRAP_SERVER_REAL_TIME_VIEWER;
        }

        /// <summary>
        /// The getter always returns SNMP_TRAP_VIEWER; a value assigned through the setter goes to
        /// the base but is not what this getter reports.
        /// </summary>
        public override uint Id
        {
            get
            {
                return ViewIds.SNMP_TRAP_VIEWER;
            }
            set
            {
                base.Id = value;
            }
        }

        protected override void OnIsExpanded()
        {
            // Navigation failures are shown through DisplayException instead of escaping the
            // expand handler.
            try
            {
                MainViewModel.Instance.ViewDetail(this);
            }
            catch (System.Exception ex)
            {
                Commands.DisplayException.Invoke(ex);
            }
        }

        protected override void OnIsSelected()
        {
            try
            {
                MainViewModel.Instance.ViewDetail(this);
            }
            catch (System.Exception ex)
            {
                Commands.DisplayException.Invoke(ex);
            }
        }

        public override bool MenuItemVisibility
        {
            get
            {
                return true;
            }
        }

        public override System.Collections.ObjectModel.ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                // A new collection holding the single Watch item is built on every read.
                return new System.Collections.ObjectModel.ObservableCollection<MenuItemModel>(new System.Collections.Generic.List<MenuItemModel>
                {
                    new MenuItemModel(Resources.MENU_ITEM_WATCH, "VectorBinocularsMenuItemStyle", new Command(Watch))
                });
            }
        }

        public void Watch(object sender)
        {
            MainViewModel.Instance.ViewDetail(this);
        }
    }

    public class SnmpTrapServerStatsViewModel : BaseViewModel
    {
        /// <summary>
        /// Last model passed to SetModel; null before the first call and after Dispose.
        /// </summary>
        private SnmpTrapServerStatsModel model;
        public MyObservableCollection<MetaDataRow> MetaData { get; private set; } = new MyObservableCollection<MetaDataRow>();

        public ICommand EditCommand
        {
            get
            {
                return new Command(Update);
            }
        }

        public string Title
        {
            get
            {
                return Resources.SNMP_TRAP_SERVER;
            }
        }

        public string ImageStyle
        {
            get
            {
                return "SnmpTrapServerLabelStyle";
            }
        }

        public bool IsEnabled { get; private set; } = true;

        public SnmpTrapServerStatsViewModel()
        {
            // Starts in the waiting state; only SetModel turns it off.
            IsWaitingForResult = true;
        }

        public override void Dispose()
        {
            model = null;
            Exception = null;
            // ProcessModel returns early on a null MetaData, so no rows are added once this has
            // run.
            MetaData?.Clear();
            MetaData = null;
            base.Dispose();
        }

        public void SetModel(SnmpTrapServerStatsModel model)
        {
            this.model = model;
            // Rows are rebuilt before the notifications so bound views read current values;
            // IsWaitingForResult is cleared only after all of them.
            ProcessModel();

            IsEnabled = model.IsEnabled;
            NotifyPropertyChanged("IsEnabled");
            NotifyPropertyChanged("Title");

            NotifyPropertyChanged("Error");
            NotifyPropertyChanged("DisplayError");
            NotifyPropertyChanged("Display");

            IsWaitingForResult = false;
        }

        private void ProcessModel()
        {
            // A null or disabled model leaves the existing rows untouched.
            if (model == null || !model.IsEnabled)
            {
                return;
            }
            if (MetaData == null)
            {
                return;
            }

            if (model.IsRunning)
            {
                // The collection starts empty and the stopped branch leaves one error row, so a
                // count of 0 or 1 means the four statistic rows must be created; e.g. after a
                // single error row, the next running update replaces it with four rows.
                if (MetaData.Count <= 1)
                {
                    // first time
                    MetaData.ReplaceRange(new MetaDataRow[]
                    {
                        new MetaDataRow(Resources.SNMP_TRAP_SERVER_ACTIVE_CLIENT_COUNT, model.ActiveClientCount),
                        new MetaDataRow(Resources.SNMP_TRAP_SERVER_CUMMULATIVE_CLIENT_COUNT, model.CummulativeConnectionCount),
                        new MetaDataRow(Resources.SNMP_TRAP_SERVER_TRAPS_RECEIVED_COUNT, model.TrapReceiveCount),
                        new MetaDataRow(Resources.SNMP_TRAP_SERVER_LAST_TRAP_TIME, model.LastTrapDT.HasValue ? model.LastTrapDT.Value.ToShortDisplayString() : string.Empty),
                    });
                }
                else
                {
                    // Updates in place, relying on the row order set above: active clients,
                    // cumulative connections, traps received, last trap time.
                    int index = 0;
                    MetaData[index++].SetValue(model.ActiveClientCount);
                    MetaData[index++].SetValue(model.CummulativeConnectionCount);
                    MetaData[index++].SetValue(model.TrapReceiveCount);
                    MetaData[index++].SetValue(model.LastTrapDT.HasValue ? model.LastTrapDT.Value.ToShortDisplayString() : string.Empty);
                }
                return;
            }

            // SNMP trap server is not running
            MetaData?.ReplaceRange(new MetaDataRow[]
            {
                new MetaDataRow(Resources.SYSLOG_SERVER_ERROR, model.LastErrorMessage),
            });
            Exception = new System.Exception(model.LastErrorMessage);
        }

        public void Update(object sender)
        {
            // Opens a new properties node each time rather than the one held by the tree node.
            MainViewModel.Instance.ViewDetail(new SnmpTrapServerPropertiesTreeNodeViewModel());
        }
    }

    public class SnmpTrapServerTreeNodeViewModel : TreeNodeViewModel
    {
        public SnmpTrapServerRealTimeViewTreeNode SnmpTrapServerRealTimeVM { get; private set; }

        public SnmpTrapServerPropertiesTreeNodeViewModel SnmpTrapServerPropertiesTreeNodeVM { get; private set; }

        public SnmpTrapServerTreeNodeViewModel() : base(false)
        {
            ImageStyle = "SnmpTrapServerTreeNodeStyle";
            Text = Resources.SNMP_TRAP_SERVER_TITLE;
        }

        public override void ViewDetail()
        {
            // SnmpTrapServerRealTimeVM is set only in LoadChildren, so before children are loaded
            // this passes null.
            MainViewModel.Instance.ViewDetail(SnmpTrapServerRealTimeVM);
        }

        protected override System.Threading.Tasks.Task LoadChildren()
        {
            RemoveLoadingViewModel();
            // Children are created only when none exist, so repeated loads keep the same two
            // nodes.
            if (Children.Count == 0)
            {
                SnmpTrapServerRealTimeVM = new SnmpTrapServerRealTimeViewTreeNode();
                AddChild(SnmpTrapServerRealTimeVM, false);

                SnmpTrapServerPropertiesTreeNodeVM = new SnmpTrapServerPropertiesTreeNodeViewModel(this);
                AddChild(SnmpTrapServerPropertiesTreeNodeVM, false);
            }
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
