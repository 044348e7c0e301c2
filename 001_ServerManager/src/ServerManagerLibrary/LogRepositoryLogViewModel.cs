/*
 * Represents one log of the log repository as a tree node, tied to a host, a data provider and
 * optionally a monitor template, and turns user actions on it into calls on
 * MainViewModel.Instance. The four constructors cover a node under a host or template node, a node
 * built from a template alone, the service's own log file, and a node rebuilt from a stored
 * LogRepositoryLogModel. The Model property turns the node back into a LogRepositoryLogModel,
 * which several of these calls use. The context menu is rebuilt on each read from the node's
 * state, log type, template and parent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class LogRepositoryLogViewModel : MonitorItemViewModel, IHostViewModel, IDeletableEx
    {        
        const string IMAGE_STYLE = "LogTreeNodeStyle";

        /// <summary>
        /// Identifier of the log within its host. Key returns it, and for text, W3C and CSV logs
        /// without a Path it also stands in as the file path in Model.
        /// </summary>
        private readonly string key;

        public HostModel HostModel { get; private set; }
        public TemplateModel TemplateModel { get; private set; }
        public DataProviderModel DataProviderModel { get; private set; }

        public string Path { get; private set; }
        public LogTypes LogType { get; private set; }
        public bool IsServiceLogFile { get; private set; }

        /// <summary>
        /// The data provider comes from the parent when that parent is a
        /// LogRepositoryHostViewModel; otherwise the application-wide log repository provider is
        /// used.
        /// </summary>
        public LogRepositoryLogViewModel(TreeNodeViewModel parentVM, LogTypes logType, HostModel hostModel, string key, string path = null, BaseKeyResultModel resultItem = null, TemplateModel templateModel = null)
            : base(parentVM, IMAGE_STYLE, resultItem)
        {
            HostModel = hostModel;
           
            var lrh = parentVM as LogRepositoryHostViewModel;
            DataProviderModel = lrh != null ? lrh.DataProviderVM.Model : MainViewModel.Instance.LogRepositoryDataProviderModel;

            LogType = logType;
            this.key = key;
            // File-based logs take their caption from the path when one is given, else from the
            // key. Other log types show Key itself, which is why the key field is assigned before
            // Text is set.
            if (logType == LogTypes.TextLog || logType == LogTypes.W3C || logType == LogTypes.CSV)
            {
                Path = path;
                Text = path != null ? XPlatformShared.Share.GetCaptionFromUnc(path) : XPlatformShared.Share.GetCaptionFromUnc(key);
            }
            else
            {
                Text = Key;
            }

            TemplateModel = templateModel;
        }

        /// <summary>
        /// The template name becomes both key and caption; no Path and no result item are set.
        /// </summary>
        public LogRepositoryLogViewModel(TreeNodeViewModel parentVM, LogTypes logType, HostModel hostModel, TemplateModel templateModel)
            : base(parentVM, IMAGE_STYLE, null)
        {
            HostModel = hostModel;
            
            var lrh = parentVM as LogRepositoryHostViewModel;
            DataProviderModel = lrh != null ? lrh.DataProviderVM.Model : MainViewModel.Instance.LogRepositoryDataProviderModel;

            LogType = logType;
            key = templateModel.Name;
            Text = templateModel.Name;
            TemplateModel = templateModel;
        }

        /// <summary>
        /// Builds the node for the service's own log file on the host named by IpcHostName,
        /// creating a new HostModel when no host view model of that name exists. Key and Path are
        /// both the service log file name.
        /// </summary>
        public LogRepositoryLogViewModel(bool isServiceLogFile) : base(null, "ServiceLogTreeNodeStyle", null)
        {
            IsServiceLogFile = isServiceLogFile;

            HostModel = MainViewModel.Instance.GetHostViewModel(MainViewModel.Instance.IpcHostName)?.Model;
            if (HostModel == null)
            {
                HostModel = new HostModel(MainViewModel.Instance.IpcHostName);
            }
            DataProviderModel = MainViewModel.Instance.LogRepositoryDataProviderModel;

            LogType = LogTypes.TextLog;
            key = MainViewModel.Instance.CD.ServiceLogFileName;
            Path = MainViewModel.Instance.CD.ServiceLogFileName;
            Text = Resources.NODE_SERVICE_LOG_FILE;
        }

        /// <summary>
        /// Rebuilds a node from a stored model, with no parent. Host and data provider are looked
        /// up by name and by id, falling back to a new HostModel and to the default log repository
        /// provider; no Path or template is set.
        /// </summary>
        public LogRepositoryLogViewModel(LogRepositoryLogModel model) : base(null, IMAGE_STYLE, null)
        {
            HostModel = MainViewModel.Instance.GetHostViewModel(model.Host)?.Model;
            if (HostModel == null)
            {
                HostModel = new HostModel(model.Host);
            }
            DataProviderModel = MainViewModel.Instance.GetDataProviderViewModel(model.DataProviderId)?.Model;
            if(DataProviderModel == null)
            {
                DataProviderModel = MainViewModel.Instance.LogRepositoryDataProviderModel;
            }

            this.LogType = model.LogType;
            this.key = model.Log;
            this.Text = model.Log;
        }

        public override string Key { get { return key; } }
        
        /// <summary>
        /// Builds a new model on each read, with provider id 0 when no provider is set. For text,
        /// W3C and CSV logs the log field is Path, or Key when Path is null; other types use the
        /// key.
        /// </summary>
        public LogRepositoryLogModel Model
        {
            get
            {
                uint dataProviderId = DataProviderModel != null ? DataProviderModel.Id : 0;
                if(LogType == LogTypes.TextLog || LogType == LogTypes.W3C || LogType == LogTypes.CSV)
                {
                    return new LogRepositoryLogModel(dataProviderId, LogType, HostModel.Name, Path ?? Key);
                }                
                return new LogRepositoryLogModel(dataProviderId, LogType, HostModel.Name, key);
            }
        }

        /// <summary>
        /// Same text as ToString: provider name, host short display and caption joined by " | ",
        /// without the provider part when none is set.
        /// </summary>
        public string FullPath
        {
            get
            {
                return ToString();
            }
        }

        /// <summary>
        /// Host and caption pairs joined into one line by ToLine.
        /// </summary>
        public string DetailTitle => new Dictionary<string, Object>()
        {
            { Resources.HOST, HostModel},
            { Resources.LOG, Text}
        }.ToLine();

        /// <summary>
        /// When the parent is a template whose text log consolidation has an item named like Key
        /// with a non-empty logical file name, returns a new node keyed by that logical file name,
        /// built from this node's provider, log type and host; that node has no parent or template.
        /// In every other case the node itself is returned.
        /// </summary>
        public LogRepositoryLogViewModel GetDisplayViewModel()
        {
            var vm = Parent as TemplateViewModel;
            if (vm != null)
            {
                var model = vm.Template.TypeModel as LogConsolidationModel;
                if (model != null)
                {
                    var m = model.TypeModel as TextLogConsolidationModel;
                    if (m != null)
                    {
                        foreach (var item in m.ItemModels)
                        {
                            if (item.Name == Key && !String.IsNullOrEmpty(item.LogicalFileName))
                            {
                                return new LogRepositoryLogViewModel(new LogRepositoryLogModel(Model.DataProviderId, Model.LogType, Model.Host, item.LogicalFileName));
                            }
                        }
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// The service log file opens a watch; any other log opens its data table.
        /// </summary>
        public override void ViewDetail()
        {
            if (IsServiceLogFile)
            {
                Watch(null);
            }
            else
            {
                ViewDataTable(this);
            }
        }

        /// <summary>
        /// Selecting the service log file node starts watching it at once; an exception is shown to
        /// the user instead of leaving the selection handler.
        /// </summary>
        protected override void OnIsSelected()
        {
            try
            {
                if (IsServiceLogFile)
                {
                    Watch(null);
                }
            }
            catch (Exception e)
            {
                Commands.DisplayException(e);
            }

        }

        public override string ToString()
        {
            if(DataProviderModel != null)
            {
                return DataProviderModel.Name + " | " + HostModel.ShortDisplay + " | " + Text;
            }
            return HostModel.ShortDisplay + " | " + Text;
        }

        /// <summary>
        /// False only for the service log file node.
        /// </summary>
        public override bool MenuItemVisibility
        {
            get
            {
                return !IsServiceLogFile;
            }
        }

        /// <summary>
        /// Error, Warning and Alert states put Clear alert first. The service log file gets nothing
        /// more. A node whose template is not log consolidation, SNMP trap consolidation or
        /// PowerShell gets watch, history, template and execute items. A node with no template or
        /// one of those types also gets View, Data properties and Delete. Null entries are placed
        /// between groups.
        /// </summary>
        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                var a = new List<MenuItemModel>();
                switch (State)
                {
                    case ResultState.Error:
                    case ResultState.Warning:
                    case ResultState.Alert:
                        a.Add(new MenuItemModel(Resources.MENU_ITEM_CLEAR_ALERT, "VectorCheckBoxOutlineMenuItemStyle", new AsyncCommand(ClearAlert)));
                        a.Add(null);
                        break;
                }

                if (!IsServiceLogFile)
                {
                    if (this.TemplateModel != null && TemplateModel.Type != TemplateTypes.LogConsolidation && TemplateModel.Type != TemplateTypes.SnmpTrapConsolidation && TemplateModel.Type != TemplateTypes.PowerShell)
                    {
                        AddWatchMenuItem(a);
                        if (LogType == LogTypes.EventLog)
                        {
                            a.Add(new MenuItemModel(Resources.MENU_ITEM_EVTX_PROPERTIES, null, new Command(EVTXProperties)));
                        }
                        a.Add(null);
                        a.Add(new MenuItemModel(Resources.MENU_ITEM_HISTORY, "VectorExploreMenuItemStyle", new AsyncCommand(ViewHistory)));
                        a.Add(new MenuItemModel(Resources.TEMPLATE_PROPERTIES_TITLE, "VectorPencilMenuItemStyle", new AsyncCommand(ViewTemplate)));
                        AddExecutableMenuItemsList(a);
                    }
                    else
                    {
                        a.Add(new MenuItemModel(Resources.MENU_ITEM_VIEW, "VectorFileDocumentOutlineMenuItemStyle", new Command(ViewDataTable)));
                        AddWatchMenuItem(a);
                        a.Add(new MenuItemModel(Resources.MENU_ITEM_DATA_PROPERTIES, "VectorTableMenuItemStyle", new Command(DataProperties)));
                        if (LogType == LogTypes.EventLog)
                        {
                            a.Add(new MenuItemModel(Resources.MENU_ITEM_EVTX_PROPERTIES, null, new Command(EVTXProperties)));
                        }
                        a.Add(null);
                        a.Add(new MenuItemModel(Resources.MENU_ITEM_HISTORY, "VectorExploreMenuItemStyle", new AsyncCommand(ViewHistory)));
                        a.Add(new MenuItemModel(Resources.TEMPLATE_PROPERTIES_TITLE, "VectorPencilMenuItemStyle", new AsyncCommand(ViewTemplate)));
                        AddExecutableMenuItemsList(a);
                        a.Add(null);
                        a.Add(new MenuItemModel(Resources.MENU_ITEM_DELETE, "VectorDeleteMenuItemStyle", new AsyncCommand(DeletePrompt)));
                    }
                }                
                return new ObservableCollection<MenuItemModel>(a);
            }
        }

        /// <summary>
        /// Adds Watch for event logs, syslog and SNMP traps, and for text, W3C and CSV logs only
        /// when the host is not Unix; directory service, Graph audit and unlisted log types get
        /// none.
        /// </summary>
        private void AddWatchMenuItem(List<MenuItemModel> menu)
        {
            switch (LogType)
            {
                case LogTypes.EventLog:
                    menu.Add(new MenuItemModel(Resources.MENU_ITEM_WATCH, "VectorBinocularsMenuItemStyle", new Command(Watch)));
                    break;
                case LogTypes.Syslog:
                    menu.Add(new MenuItemModel(Resources.MENU_ITEM_WATCH, "VectorBinocularsMenuItemStyle", new Command(Watch)));
                    break;
                case LogTypes.TextLog:
                case LogTypes.W3C:
                case LogTypes.CSV:
                    if (!HostModel.IsUnix)
                    {
                        menu.Add(new MenuItemModel(Resources.MENU_ITEM_WATCH, "VectorBinocularsMenuItemStyle", new Command(Watch)));
                    }
                    break;
                case LogTypes.SnmpTrap:
                    menu.Add(new MenuItemModel(Resources.MENU_ITEM_WATCH, "VectorBinocularsMenuItemStyle", new Command(Watch)));
                    break;
                case LogTypes.DirectoryService:
                case LogTypes.GraphAuditLog:
                    break;
            }
        }

        /// <summary>
        /// Execute items are added only under a monitor view model whose template supports
        /// scanning, and never under a LogRepositoryHostViewModel.
        /// </summary>
        private void AddExecutableMenuItemsList(List<MenuItemModel> menu)
        {
            if (Parent is LogRepositoryHostViewModel)
            {
                return;
            }
            var m = Parent as IMonitorViewModel;
            if (m != null && m.Template.SupportsScan)
            {
                menu.Add(null);
                menu.Add(new MenuItemModel(Resources.MENU_ITEM_EXECUTE, "VectorRefreshMenuItemStyle", new AsyncCommand(Execute)));
                menu.Add(new MenuItemModel(Resources.MENU_ITEM_EXECUTE_VERBOSE, "VectorRefreshMenuItemStyle", new AsyncCommand(ExecuteVerbose)));
            }
        }

        void ViewDataTable(Object sender)
        {
            MainViewModel.Instance.ViewDataTable(this);
        }

        /// <summary>
        /// Starts the watch that fits the log type; log types not listed here do nothing.
        /// </summary>
        public void Watch(Object sender)
        {
            switch (LogType)
            {
                case LogTypes.EventLog:
                    MainViewModel.Instance.WatchEventLog(this);
                    break;
                case LogTypes.Syslog:
                    MainViewModel.Instance.WatchSyslog(this, true);
                    break;
                case LogTypes.TextLog:
                case LogTypes.W3C:
                case LogTypes.CSV:
                    WatchTextLog();
                    break;
                case LogTypes.SnmpTrap:
                    MainViewModel.Instance.WatchSnmpTrap(this, true);
                    break;
            }
        }

        /// <summary>
        /// Looks up this log by key among the items of the template's text log consolidation or
        /// text log monitor and watches it with that item's entry pattern. Without a template or a
        /// matching item it falls back to an empty EntryPatternModel, with the third argument false
        /// only for the service log file.
        /// </summary>
        void WatchTextLog()
        {            
            if(TemplateModel != null)
            {
                var consolidationModel = TemplateModel.TypeModel as LogConsolidationModel;
                if (consolidationModel != null)
                {
                    var m = consolidationModel.TypeModel as TextLogConsolidationModel;
                    if (m != null)
                    {
                        foreach (var item in m.ItemModels)
                        {
                            if (item.Name == key)
                            {
                                MainViewModel.Instance.WatchTextLog(this, item.EntryPatternModel, true, true);
                                return;
                            }
                        }
                    }
                }
                else
                {
                    var monitorModel = TemplateModel.TypeModel as LogMonitorModel;
                    if (monitorModel != null)
                    {
                        var m = monitorModel.TypeModel as TextLogMonitorModel;
                        if (m != null)
                        {
                            foreach (var item in m.ItemModels)
                            {
                                if (item.Name == key)
                                {
                                    MainViewModel.Instance.WatchTextLog(this, item.EntryPatternModel, true, true);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            MainViewModel.Instance.WatchTextLog(this, new EntryPatternModel(), !IsServiceLogFile, true);
        }

        async Task ViewHistory()
        {
            await MainViewModel.Instance.ViewHistory(this);
        }

        async private Task ViewTemplate()
        {
            await MainViewModel.Instance.ViewTemplate(this);
        }

        public async Task DeletePrompt()
        {
            await MainViewModel.Instance.DeletePrompt(this);
        }

        /// <summary>
        /// Acts only when asked to delete this very node and a data provider is set; otherwise it
        /// returns without doing anything.
        /// </summary>
        public async Task Delete(BaseViewModel vm)
        {
            if(vm != this)
            {
                return;
            }
            if (DataProviderModel == null)
            {
                return;
            }
            await MainViewModel.Instance.DeleteLog(this);
        }

        /// <summary>
        /// Returns false without deleting when no data provider is set, and true once the delete
        /// call has completed.
        /// </summary>
        public async Task<bool> DeleteEx()
        {
            if (DataProviderModel == null)
            {
                return false;
            }
            await MainViewModel.Instance.DeleteLog(this);
            return true;
        }

        /// <summary>
        /// Clears the alert on the parent monitor. A file result item supplies its own key and file
        /// name; otherwise this node's key is passed with no file name.
        /// </summary>
        async Task ClearAlert()
        {
            var vm = Parent as IMonitorViewModel;
            if (ResultItem == null)
            {
                await MainViewModel.Instance.ClearItemAlert(vm, key, null);
            }
            else
            {
                var file = ResultItem as BaseFileResultModel;
                if (file != null)
                {
                    await MainViewModel.Instance.ClearItemAlert(vm, file.Key, file.FileName);
                }
                else
                {
                    await MainViewModel.Instance.ClearItemAlert(vm, key, null);
                }
            }           
        }

        void DataProperties(Object sender)
        {
            MainViewModel.Instance.ViewDetail(this);
        }

        void EVTXProperties(Object sender)
        {
            MainViewModel.Instance.ViewDetail(new EvtxPropertiesDocViewModel(this));
        }

        /// <summary>
        /// Runs the parent monitor; nothing happens when the parent is not a monitor view model.
        /// </summary>
        async Task Execute()
        {
            var vm = Parent as IMonitorViewModel;
            if (vm != null)
            {
                await MainViewModel.Instance.Execute(vm);
            }
        }

        /// <summary>
        /// Opens the parent monitor's history view, without awaiting that call, before running the
        /// monitor.
        /// </summary>
        public async Task ExecuteVerbose()
        {
            var vm = Parent as IMonitorViewModel;
            if (vm != null)
            {
                MainViewModel.Instance.ViewHistory(vm);
                await Execute();
            }
        }

    }
}
