namespace ServerManager.Lib.Views.EventLogs
{
    using ActiproSoftware.UIStudio.Bar;
    using ActiproSoftware.UIStudio.Dock;
    using BinaryComponents.SuperList;
    using BinaryComponents.SuperList.Sections;
    using ServerManager.Lib.Dat;
    using ServerManager.Lib.Filters;
    using ServerManager.Lib.Forms;
    using ServerManager.Lib.Hosts;
    using ServerManager.Lib.IO;
    using ServerManager.Lib.Ipc.Client;
    using ServerManager.Lib.Logs.Entries;
    using ServerManager.Lib.Logs.EventLogs.Entries;
    using ServerManager.Lib.Properties;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using BinaryComponents.Utility.Collections;
    public class EventLogCtrl : BaseDocumentViewCtrl, IEventLogCtrl, IOnFiltersUpdated
    {
        public const string KEY = "EventLogCtrl";
        private const int MAX_ROWS = 2000;
        private const int TRUNCATE_COUNT = 200;
        private const int MAX_CACHE_ROWS = 10000;
        private bool initialized;
        private HostCfg hostCfg;
        private string logName;
        private bool messagePreview;
        private FilterCfg selectedFilterCfg;
        private bool showInfo;
        private bool showWarning;
        private bool showError;
        private bool showAuditSuccess;
        private bool showAuditFailure;
        private bool paused;
        private IpcClient.OnHostLogEntryReceivedHandler onHostLogEntryReceived;
        private IContainer components;
        private BinaryComponents.SuperList.ListControl lst;
        private BarManager ctrlBarManager;
        private ActiproSoftware.UIStudio.Bar.ToolBar toolBar;
        private DockManager dockManager;
        private ToolWindow twMessage;
        private CBTextBox txtMessage;
        private HexCtrl hexCtrl;
        private ToolWindow twData;
        private ToolWindowContainer toolWindowContainer1;
        private List<CBEventLogEntry> entryCache = new List<CBEventLogEntry>();
        private List<CBEventLogEntry> pausedEntries = new List<CBEventLogEntry>();
        public EventLogCtrl()
        {
            this.InitializeComponent();
            this.HelpTopic = 59;
            Column column = EventLogViewHelper.CreateLevelIconColumn();
            Column column2 = new Column("computer", "Computer", 100,
                item => ((MyListItem)item).Entry.Host);
            Column column3 = new Column("log", "Log", 100,
                item => ((MyListItem)item).Log)
                {
                    ColumnItemFontColorAccessor = item => ((MyListItem)item).ForeColor
                };
            Column column4 = new Column("dateTime", "Date and Time", 150,
                item => ((MyListItem)item).Entry.DateTime)
            {
                GroupItemAccessor = this.GroupByTime,
                MoveBehaviour = Column.MoveToGroupBehaviour.Never
            };
            Column column5 = new Column("source", "Source", 150,
                item => ((MyListItem)item).Entry.Source);
            Column column6 = new Column("category", "Category", 150,
                item => ((MyListItem)item).Entry.Category);
            Column column7 = new Column("event", "Event", 100,
                item => ((MyListItem)item).Entry.EventId)
                {
                    Alignment = Alignment.Right
                };
            Column column8 = new Column("user", "User", 150,
                item => ((MyListItem)item).Entry.User);
            Column column9 = new Column("mark", string.Empty, 20,
                item => ((MyListItem)item).Mark)
            {
                IsFixedWidth = true,
                ShowHeaderSortArrow = false,
                HeaderIcon = Resources.mark
            };
            this.lst.Columns.Add(column);
            this.lst.Columns.Add(column9);
            this.lst.Columns.Add(column2);
            this.lst.Columns.Add(column3);
            this.lst.Columns.Add(column4);
            this.lst.Columns.Add(column5);
            this.lst.Columns.Add(column6);
            this.lst.Columns.Add(column7);
            this.lst.Columns.Add(column8);
        }
        public void Initialize(Dats dats, bool showInfo, bool showWarning, bool showError, bool showAuditSuccess, bool showAuditFailure, FilterCfg filterCfg, DateTime initialDate)
        {
            this.dats = dats;
            try
            {
                FileInfo stateFile = new FileInfo(this.DockManagerStateFileName);
                if (stateFile.Exists && stateFile.Length > 0L)
                {
                    this.dockManager.LoadToolWindowLayoutFromFile(stateFile.FullName);
                }
                this.lst.DeSerializeState(this.CtrlFileName);
                Font font = UserPreferencesDat.EventLogFont;
                if (font != null)
                {
                    this.lst.Font = font;
                    this.txtMessage.Font = font;
                }
                this.hexCtrl.View = UserPreferencesDat.HexView;
            }
            catch (Exception)
            {
            }
            this.MessagePreview = UserPreferencesDat.MessagePreview;
            this.SetSectionFactory();
            BarButtonCommand messageCommand = (BarButtonCommand)this.ctrlBarManager.Commands["View.Message"];
            BarButtonCommand dataCommand = (BarButtonCommand)this.ctrlBarManager.Commands["View.Data"];
            messageCommand.Checked = this.twMessage.Active;
            dataCommand.Checked = this.twData.Active;
            EventLogViewHelper.PopulateToolbarComboBox(dats, this.ctrlBarManager);
            if (filterCfg != null)
            {
                this.SelectFilter(filterCfg.Name);
            }
            BarComboBoxCommand filterCommand = (BarComboBoxCommand)this.ctrlBarManager.Commands["Filter.SelectedFilter"];
            this.selectedFilterCfg = filterCommand.SelectedItem as FilterCfg;
            this.ShowInformation = showInfo;
            this.ShowWarning = showWarning;
            this.ShowError = showError;
            this.ShowSuccessAudit = showAuditSuccess;
            this.ShowFailureAudit = showAuditFailure;
            if (this.onHostLogEntryReceived == null)
            {
                this.onHostLogEntryReceived = new IpcClient.OnHostLogEntryReceivedHandler(this.IpcClient_OnHostLogEntryReceived);
                dats.IpcClient.OnHostLogEntryReceived += this.onHostLogEntryReceived;
            }
            this.initialized = true;
        }
        public void SetCfg(HostCfg hostCfg, string logName, bool isMsAppLog)
        {
            this.hostCfg = hostCfg;
            this.logName = logName;
            this.Title = string.Format("{0}\\{1} (Real-Time Event Log Viewer)", hostCfg, logName);
            this.UpdatePageInformation();
            BarButtonCommand resumeCommand = (BarButtonCommand)this.ctrlBarManager.Commands["RealTime.Resume"];
            BarButtonCommand pauseCommand = (BarButtonCommand)this.ctrlBarManager.Commands["RealTime.Pause"];
            resumeCommand.Checked = true;
            pauseCommand.Checked = false;
            this.paused = false;
            this.dats.IpcClient.SubscribeToEventLog(hostCfg, logName, isMsAppLog);
        }
        public override void Close(TabbedMdiWindowClosingEventArgs e)
        {
            try
            {
                if (this.hostCfg != null && this.logName != null)
                {
                    this.dats.IpcClient.UnSubscribeFromEventLog(this.hostCfg, this.logName);
                }
                if (this.onHostLogEntryReceived != null)
                {
                    this.dats.IpcClient.OnHostLogEntryReceived -= this.onHostLogEntryReceived;
                    this.onHostLogEntryReceived = null;
                }
                if (!this.isDisposing)
                {
                    this.dockManager.SaveToolWindowLayoutToFile(this.DockManagerStateFileName);
                }
                this.lst.SerializeState(this.CtrlFileName);
                UserPreferencesDat.HexView = this.hexCtrl.View;
                UserPreferencesDat.MessagePreview = this.messagePreview;
                if (this.selectedFilterCfg == null)
                {
                    UserPreferencesDat.SelectedEventLogFilterId = 0u;
                }
                else
                {
                    UserPreferencesDat.SelectedEventLogFilterId = this.selectedFilterCfg.Id;
                }
                UserPreferencesDat.ShowInformation = this.showInfo;
                UserPreferencesDat.ShowWarning = this.showWarning;
                UserPreferencesDat.ShowError = this.showError;
                UserPreferencesDat.ShowAuditSuccess = this.showAuditSuccess;
                UserPreferencesDat.ShowAuditFailure = this.showAuditFailure;
                UserPreferencesDat.Instance.Save();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            base.Close(e);
        }
        public BinaryComponents.SuperList.ListControl ListControl
        {
            get
            {
                return this.lst;
            }
        }
        public override bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
            if (base.MainBarManager_CommandClick(sender, e))
            {
                return true;
            }
            switch (e.Command.FullName)
            {
                case "Filter.FilterSelectedEvent":
                    this.FilterSelectedEntry();
                    return true;
                case "Edit.Find":
                    this.Find();
                    return true;
                case "Edit.FindNext":
                    this.FindNext();
                    return true;
                case "Edit.Copy":
                    this.Copy();
                    return true;
                default:
                    return false;
            }
        }
        private void ctrlBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
            try
            {
                this.SetWaitCursor();
                switch (e.Command.FullName)
                {
                    case "Filter.FilterSelectedEntry":
                        this.FilterSelectedEntry();
                        break;
                    case "Filter.SelectedFilter":
                        this.SelectedFilterChanged(false);
                        break;
                    case "Filter.ClearFilter":
                        this.ClearFilter();
                        break;
                    case "Filter.ConfigureFilters":
                        this.ConfigureFilters();
                        break;
                    case "Filter.Information":
                        this.ShowInformationChanged();
                        break;
                    case "Filter.Warning":
                        this.ShowWarningChanged();
                        break;
                    case "Filter.Error":
                        this.ShowErrorChanged();
                        break;
                    case "Filter.SuccessAudit":
                        this.ShowSuccessAuditChanged();
                        break;
                    case "Filter.FailureAudit":
                        this.ShowFailureAuditChanged();
                        break;
                    case "Edit.Find":
                        this.Find();
                        break;
                    case "Edit.FindNext":
                        this.FindNext();
                        break;
                    case "Edit.Copy":
                        this.Copy();
                        break;
                    case "Edit.ClearView":
                        this.ClearView();
                        break;
                    case "View.MessagePreview":
                        this.PreviewMessage();
                        break;
                    case "View.Message":
                        this.ViewMessage();
                        break;
                    case "View.Data":
                        this.ViewData();
                        break;
                    case "RealTime.Resume":
                        this.Resume();
                        break;
                    case "RealTime.Pause":
                        this.Pause();
                        break;
                    case "Flag.FollowUp":
                        this.FollowUp();
                        break;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            this.SetDefaultCursor();
        }
        protected override bool OnF1Pressed()
        {
            CBHelpNavigator.Show(59);
            return true;
        }
        private void lst_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    this.ctrlBarManager.PopupMenus["Real-Time Event Log Viewer Popup"].Show(this, Control.MousePosition, false);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        private void lst_RowFocusChanged(object sender, BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgs eventArgs)
        {
            try
            {
                if (eventArgs.NewFocus != null && eventArgs.NewFocus is ListSection.NonGroupRow && eventArgs.NewFocus.Items.Length != 0)
                {
                    MyListItem item = eventArgs.NewFocus.Items[0] as MyListItem;
                    this.txtMessage.Text = item.Entry.Message;
                    if (this.txtMessage.Visible)
                    {
                        this.txtMessage.Refresh();
                    }
                    this.hexCtrl.Value = item.Entry.Data;
                    if (this.hexCtrl.Visible)
                    {
                        this.hexCtrl.Refresh();
                    }
                    MainFormHelper.IMainForm.EventLogEntryForm.Update(item);
                    return;
                }
                this.txtMessage.Text = string.Empty;
                this.hexCtrl.Value = null;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        private void lst_RowDoubleClicked(object sender, EventArgs e)
        {
            try
            {
                RowSection rowSection = sender as RowSection;
                if (rowSection != null)
                {
                    MyListItem item = rowSection.Item as MyListItem;
                    if (item != null)
                    {
                        MainFormHelper.IMainForm.EventLogEntryForm.Show(item);
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        public void OnFiltersDatUpdated()
        {
            try
            {
                this.SetWaitCursor();
                EventLogViewHelper.PopulateToolbarComboBox(this.dats, this.ctrlBarManager);
                this.SelectedFilterChanged(false);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            this.SetDefaultCursor();
        }
        private void SelectFilter(string filterName)
        {
            BarComboBoxCommand filterCommand = (BarComboBoxCommand)this.ctrlBarManager.Commands["Filter.SelectedFilter"];
            if (string.IsNullOrEmpty(filterName))
            {
                filterCommand.SelectedIndex = 0;
                return;
            }
            for (int index = 0; index < filterCommand.Items.Count; index++)
            {
                if (filterCommand.Items[index].ToString() == filterName)
                {
                    filterCommand.SelectedIndex = index;
                    return;
                }
            }
        }
        private void SelectedFilterChanged(bool force)
        {
            FilterCfg filterCfg = ((BarComboBoxCommand)this.ctrlBarManager.Commands["Filter.SelectedFilter"]).SelectedItem as FilterCfg;
            if (filterCfg == null && this.selectedFilterCfg == null)
            {
                return;
            }
            if (filterCfg == null && this.selectedFilterCfg != null)
            {
                this.selectedFilterCfg = filterCfg;
                this.Populate();
                return;
            }
            if (force || !filterCfg.Equals(this.selectedFilterCfg))
            {
                this.selectedFilterCfg = filterCfg;
                this.Populate();
                return;
            }
            this.selectedFilterCfg = filterCfg;
        }
        private void ClearFilter()
        {
            ((BarComboBoxCommand)this.ctrlBarManager.Commands["Filter.SelectedFilter"]).SelectedIndex = 0;
            this.SelectedFilterChanged(false);
        }
        private void ConfigureFilters()
        {
            ConfigureFiltersForm form = new ConfigureFiltersForm(this.dats, FilterTypesHelper.EventLogFilterTypes, this.selectedFilterCfg);
            if (DialogResult.OK == form.ShowDialog(this))
            {
                EventLogViewHelper.PopulateToolbarComboBox(this.dats, this.ctrlBarManager);
                this.SelectFilter(form.Value.Name);
                this.SelectedFilterChanged(true);
            }
        }
        private void ShowInformationChanged()
        {
            this.ShowInformation = ((BarButtonCommand)this.ctrlBarManager.Commands["Filter.Information"]).Checked;
        }
        private bool ShowInformation
        {
            set
            {
                if (value != this.showInfo)
                {
                    this.showInfo = value;
                    if (this.initialized)
                    {
                        this.Populate();
                    }
                }
                ((BarButtonCommand)this.ctrlBarManager.Commands["Filter.Information"]).Checked = value;
            }
        }
        private void ShowWarningChanged()
        {
            this.ShowWarning = ((BarButtonCommand)this.ctrlBarManager.Commands["Filter.Warning"]).Checked;
        }
        private bool ShowWarning
        {
            set
            {
                if (value != this.showWarning)
                {
                    this.showWarning = value;
                    if (this.initialized)
                    {
                        this.Populate();
                    }
                }
                ((BarButtonCommand)this.ctrlBarManager.Commands["Filter.Warning"]).Checked = value;
            }
        }
        private void ShowErrorChanged()
        {
            this.ShowError = ((BarButtonCommand)this.ctrlBarManager.Commands["Filter.Error"]).Checked;
        }
        private bool ShowError
        {
            set
            {
                if (value != this.showError)
                {
                    this.showError = value;
                    if (this.initialized)
                    {
                        this.Populate();
                    }
                }
                ((BarButtonCommand)this.ctrlBarManager.Commands["Filter.Error"]).Checked = value;
            }
        }
        private void ShowSuccessAuditChanged()
        {
            this.ShowSuccessAudit = ((BarButtonCommand)this.ctrlBarManager.Commands["Filter.SuccessAudit"]).Checked;
        }
        private bool ShowSuccessAudit
        {
            set
            {
                if (value != this.showAuditSuccess)
                {
                    this.showAuditSuccess = value;
                    if (this.initialized)
                    {
                        this.Populate();
                    }
                }
                ((BarButtonCommand)this.ctrlBarManager.Commands["Filter.SuccessAudit"]).Checked = value;
            }
        }
        private void ShowFailureAuditChanged()
        {
            this.ShowFailureAudit = ((BarButtonCommand)this.ctrlBarManager.Commands["Filter.FailureAudit"]).Checked;
        }
        private bool ShowFailureAudit
        {
            set
            {
                if (value != this.showAuditFailure)
                {
                    this.showAuditFailure = value;
                    if (this.initialized)
                    {
                        this.Populate();
                    }
                }
                ((BarButtonCommand)this.ctrlBarManager.Commands["Filter.FailureAudit"]).Checked = value;
            }
        }
        private void PreviewMessage()
        {
            this.MessagePreview = ((BarButtonCommand)this.ctrlBarManager.Commands["View.MessagePreview"]).Checked;
        }
        public bool MessagePreview
        {
            set
            {
                if (value != this.messagePreview)
                {
                    this.messagePreview = value;
                    if (this.initialized)
                    {
                        this.SetSectionFactory();
                        this.Populate();
                    }
                }
                ((BarButtonCommand)this.ctrlBarManager.Commands["View.MessagePreview"]).Checked = value;
            }
        }
        private void SetSectionFactory()
        {
            if (this.messagePreview)
            {
                this.lst.SectionFactory = new MyPreviewSectionFactory();
            }
            else
            {
                this.lst.SectionFactory = new MySectionFactory();
            }
            if (this.initialized)
            {
                this.lst.Invalidate();
            }
        }
        private void twMessage_Closed(object sender, TabbedMdiWindowEventArgs e)
        {
            try
            {
                ((BarButtonCommand)this.ctrlBarManager.Commands["View.Message"]).Checked = false;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        private void ViewMessage()
        {
            if (((BarButtonCommand)this.ctrlBarManager.Commands["View.Message"]).Checked)
            {
                this.twMessage.Activate(true);
                return;
            }
            this.twMessage.Close();
        }
        private void twData_Closed(object sender, TabbedMdiWindowEventArgs e)
        {
            try
            {
                ((BarButtonCommand)this.ctrlBarManager.Commands["View.Data"]).Checked = false;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        private void ViewData()
        {
            if (((BarButtonCommand)this.ctrlBarManager.Commands["View.Data"]).Checked)
            {
                this.twData.Activate(true);
                return;
            }
            this.twData.Close();
        }
        private void Copy()
        {
            StringBuilder text = new StringBuilder();
            foreach (RowIdentifier row in this.lst.SelectedItems)
            {
                if (row.Items.Length != 0)
                {
                    text.AppendLine(row.Items[0].ToString());
                }
            }
            if (text.Length > 0)
            {
                Clipboard.SetDataObject(text.ToString());
            }
        }
        private string GroupByTime(object o)
        {
            long ticks = ((MyListItem)o).Entry.DateTime.Ticks;
            if (ticks == 0L)
            {
                return "Never";
            }
            DateTime now = DateTime.Now;
            DateTime today = new DateTime(now.Year, now.Month, now.Day);
            DateTime boundary = today;
            if (boundary.Ticks < ticks)
            {
                return "Today";
            }
            boundary = today.AddDays(-1d);
            if (boundary.Ticks < ticks)
            {
                return "Yesterday";
            }
            boundary = today.AddDays(-(int)today.DayOfWeek);
            if (boundary.Ticks < ticks)
            {
                return "This Week";
            }
            boundary = today.AddDays(-(int)today.DayOfWeek);
            boundary = boundary.AddDays(-7d);
            if (boundary.Ticks < ticks)
            {
                return "Last Week";
            }
            boundary = today.AddDays(-today.Day);
            if (boundary.Ticks < ticks)
            {
                return "This Month";
            }
            boundary = today.AddDays(-today.Day);
            boundary = boundary.AddMonths(-1);
            if (boundary.Ticks < ticks)
            {
                return "Last Month";
            }
            return "Older";
        }
        private void FilterSelectedEntry()
        {
            List<CBEventLogEntry> entries = new List<CBEventLogEntry>();
            foreach (RowIdentifier row in this.lst.SelectedItems)
            {
                if (row.Items.Length != 0)
                {
                    MyListItem item = row.Items[0] as MyListItem;
                    if (item != null)
                    {
                        entries.Add(item.Entry);
                    }
                }
            }
            if (entries.Count == 0)
            {
                throw new Exception("Please select an entry.");
            }
            FilterSelectedEntryForm form = new FilterSelectedEntryForm(this.dats, entries, this.selectedFilterCfg);
            if (DialogResult.OK == form.ShowDialog(this))
            {
                if (form.Apply)
                {
                    EventLogViewHelper.PopulateToolbarComboBox(this.dats, this.ctrlBarManager);
                    this.SelectFilter(form.Filter.Name);
                    this.SelectedFilterChanged(true);
                    return;
                }
                if (form.Review)
                {
                    FilterCfgForm filterCfgForm = new FilterCfgForm(this.dats, form.Filter);
                    if (DialogResult.OK == filterCfgForm.ShowDialog(this) && filterCfgForm.Value != null)
                    {
                        EventLogViewHelper.PopulateToolbarComboBox(this.dats, this.ctrlBarManager);
                        this.SelectFilter(filterCfgForm.Value.Name);
                        this.SelectedFilterChanged(true);
                    }
                }
            }
        }
        private void ClearView()
        {
            this.lst.ClearItems();
            this.entryCache.Clear();
            this.pausedEntries.Clear();
        }
        private string CtrlFileName
        {
            get
            {
                return string.Format("{0}\\{1}.xml", FileSystemHelper.UserApplicationDataPath, KEY);
            }
        }
        private void Populate()
        {
            if (!this.showInfo && !this.showWarning && !this.showError && !this.showAuditSuccess && !this.showAuditFailure)
            {
                throw new Exception(Resources.STR_VIEW_LEVEL_ERROR);
            }
            List<MyListItem> items = new List<MyListItem>();
            for (int index = this.entryCache.Count - 1; index >= 0; index--)
            {
                if (items.Count == MAX_ROWS)
                {
                    break;
                }
                CBEventLogEntry entry = this.entryCache[index];
                if (this.selectedFilterCfg == null || this.selectedFilterCfg.BaseCfg.IsMatch(entry))
                {
                    if (this.IsLevelShown(entry))
                    {
                        items.Add(new MyListItem(entry));
                    }
                }
            }
            this.lst.AddItems(items, true);
            this.UpdatePageInformation();
        }
        private bool IsLevelShown(CBEventLogEntry entry)
        {
            return (this.showInfo && entry.Level == EventLogEntryType.Information)
                || (this.showError && entry.Level == EventLogEntryType.Error)
                || (this.showWarning && entry.Level == EventLogEntryType.Warning)
                || (this.showAuditSuccess && entry.Level == EventLogEntryType.SuccessAudit)
                || (this.showAuditFailure && entry.Level == EventLogEntryType.FailureAudit);
        }
        private void FollowUp()
        {
            CBMessageBox.ShowInformation(Resources.STR_LVRT_FLAG_PROMPT);
        }
        private void TruncateListViewItems()
        {
            IOrderedEnumerable<object> orderedItems = this.lst.Items.ToArray().Cast<object>().OrderBy(n => ((MyListItem)n).Entry.Id);
            int count = 0;
            List<MyListItem> itemsToRemove = new List<MyListItem>();
            MyListItem lastItem = null;
            int lastIndex = MAX_ROWS - 1;
            foreach (MyListItem item in orderedItems)
            {
                if (count < TRUNCATE_COUNT)
                {
                    itemsToRemove.Add(item);
                }
                if (count == lastIndex)
                {
                    lastItem = item;
                }
                count++;
            }
            this.lst.RemoveItems(itemsToRemove);
            if (lastItem != null && this.lst.Items.IndexOf(lastItem) >= 0)
            {
                this.lst.SelectItem(lastItem);
            }
        }
        private void UpdatePageInformation()
        {
            this.Detail = "Entries: " + this.lst.Items.Count;
            if (this.lst.SelectedItems.Count > 1)
            {
                this.Detail = this.Detail + "  Selected: " + this.lst.SelectedItems.Count;
            }
        }
        private void Find()
        {
            MainFormHelper.IMainForm.FindEventLogEntryForm.Show();
            MainFormHelper.IMainForm.FindEventLogEntryForm.Focus();
        }
        private void FindNext()
        {
            MainFormHelper.IMainForm.FindEventLogEntryForm.FindNext();
        }
        public void Find(FindEventLogEntryForm findForm, bool searchUp, Filter filter)
        {
            this.ClearMarks();
            int startIndex = -1;
            if (this.lst.SelectedItems.Count > 0 && this.lst.SelectedItems[0].Items.Length != 0)
            {
                startIndex = this.lst.Items.IndexOf(this.lst.SelectedItems[0].Items[0]);
                if (!searchUp && !(this.lst.SelectedItems[0] is ListSection.NonGroupRow))
                {
                    startIndex--;
                }
            }
            if (!searchUp)
            {
                for (int index = startIndex + 1; index < this.lst.Items.Count; index++)
                {
                    MyListItem item = (MyListItem)this.lst.Items[index];
                    if (filter.IsMatch(item.Entry))
                    {
                        this.lst.SelectItem(item);
                        return;
                    }
                }
                CBMessageBox.ShowInformation("The end of the view reached.");
                return;
            }
            for (int index = startIndex - 1; index >= 0; index--)
            {
                MyListItem item = (MyListItem)this.lst.Items[index];
                if (filter.IsMatch(item.Entry))
                {
                    this.lst.SelectItem(item);
                    return;
                }
            }
            CBMessageBox.ShowInformation("The beginning of the view reached.");
        }
        public void FindAll(FindEventLogEntryForm findForm, bool searchUp, Filter filter)
        {
            this.ClearMarks();
            List<MyListItem> matches = new List<MyListItem>();
            foreach (MyListItem item in this.lst.Items.ToArray())
            {
                if (filter.IsMatch(item.Entry))
                {
                    matches.Add(item);
                }
            }
            if (matches.Count == 0)
            {
                CBMessageBox.ShowInformation("No matching events were found.");
                return;
            }
            foreach (MyListItem item in matches)
            {
                item.Mark = true;
            }
            this.lst.Invalidate();
        }
        public void ClearMarks()
        {
            foreach (object item in this.lst.Items.ToArray())
            {
                ((MyListItem)item).Mark = false;
            }
            this.lst.Invalidate();
        }
        private void Resume()
        {
            BarButtonCommand resumeCommand = (BarButtonCommand)this.ctrlBarManager.Commands["RealTime.Resume"];
            BarButtonCommand pauseCommand = (BarButtonCommand)this.ctrlBarManager.Commands["RealTime.Pause"];
            resumeCommand.Checked = true;
            pauseCommand.Checked = false;
            this.paused = false;
            foreach (CBEventLogEntry entry in this.pausedEntries)
            {
                this.AddEntry(entry);
            }
            this.pausedEntries.Clear();
        }
        private void Pause()
        {
            BarButtonCommand resumeCommand = (BarButtonCommand)this.ctrlBarManager.Commands["RealTime.Resume"];
            ((BarButtonCommand)this.ctrlBarManager.Commands["RealTime.Pause"]).Checked = true;
            resumeCommand.Checked = false;
            this.paused = true;
        }
        private void AddEntry(CBEventLogEntry entry)
        {
            if (this.paused)
            {
                this.pausedEntries.Add(entry);
                if (this.pausedEntries.Count > MAX_CACHE_ROWS)
                {
                    this.pausedEntries.RemoveAt(0);
                }
                return;
            }
            this.entryCache.Add(entry);
            if (this.entryCache.Count > MAX_CACHE_ROWS)
            {
                this.entryCache.RemoveAt(0);
            }
            if (this.selectedFilterCfg == null || this.selectedFilterCfg.BaseCfg.IsMatch(entry))
            {
                if (this.IsLevelShown(entry))
                {
                    this.lst.AddItem(new MyListItem(entry), true);
                    if (this.lst.Items.Count >= MAX_ROWS)
                    {
                        this.TruncateListViewItems();
                    }
                    this.UpdatePageInformation();
                }
            }
        }
        private void IpcClient_OnHostLogEntryReceived(object sender, HostLogEntry hostLogEntry)
        {
            if (hostLogEntry.HostCfg.Id != this.hostCfg.Id)
            {
                return;
            }
            CBEventLogEntry entry = hostLogEntry.BaseEntry as CBEventLogEntry;
            if (entry == null)
            {
                return;
            }
            if (entry.Log != this.logName)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new IpcClient.OnHostLogEntryReceivedHandler(this.IpcClient_OnHostLogEntryReceived), new object[] { sender, hostLogEntry });
                return;
            }
            if (!this.IsHandleCreated)
            {
                return;
            }
            try
            {
                this.AddEntry(entry);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        public static void Watch(Dats dats, HostCfg hostCfg, string log, IWin32Window owner)
        {
            string key = string.Format("LVRTEVT_{0}_{1}", hostCfg.Id, log);
            EventLogCtrl ctrl = MainFormHelper.IMainForm.GetDocumentView(key, true) as EventLogCtrl;
            if (ctrl == null)
            {
                if (UserPreferencesDat.PromptForFilter)
                {
                    SelectFiltersForm form = new SelectFiltersForm(dats, false);
                    if (DialogResult.OK != form.ShowDialog(owner))
                    {
                        return;
                    }
                    ctrl = new EventLogCtrl();
                    ctrl.Initialize(dats, form.ShowInfo, form.ShowWarning, form.ShowError, form.ShowAuditSuccess, form.ShowAuditFailure, form.FilterCfg, form.InitialDate);
                }
                else
                {
                    ctrl = new EventLogCtrl();
                    ctrl.Initialize(dats, UserPreferencesDat.ShowInformation, UserPreferencesDat.ShowWarning, UserPreferencesDat.ShowError, UserPreferencesDat.ShowAuditSuccess, UserPreferencesDat.ShowAuditFailure, null, DateTime.Now);
                }
                MainFormHelper.IMainForm.AddDocumentView(key, string.Format("{0}\\{1}", hostCfg.Host, log), Resources.log_realtime, ctrl);
                ctrl.SetCfg(hostCfg, log, true);
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "Information", "Information", ((int)(-1)));
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventLogCtrl));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand2 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "Warning", "Warning", ((int)(-1)));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand3 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "Error", "Error", ((int)(-1)));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand4 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "SuccessAudit", "SuccessAudit", ((int)(-1)));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand5 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "FailureAudit", "FailureAudit", ((int)(-1)));
            ActiproSoftware.UIStudio.Bar.BarLabelCommand barLabelCommand = new ActiproSoftware.UIStudio.Bar.BarLabelCommand("Filter", "Filter:", "Filter:", ((int)(-1)));
            ActiproSoftware.UIStudio.Bar.BarComboBoxCommand barComboBoxCommand = new ActiproSoftware.UIStudio.Bar.BarComboBoxCommand("Filter", "SelectedFilter", "Filter", ((int)(-1)));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand6 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "ConfigureFilters", "", ((int)(-1)));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand7 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "ClearFilter", "", ((int)(-1)));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand8 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "MessagePreview", "Preview Message", ((int)(-1)));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand9 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Copy", "Copy", ((int)(-1)));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand10 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Find", "Find", ((int)(-1)));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand11 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "FindNext", "Find Next", ((int)(-1)));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand12 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Message", "Message", ((int)(-1)));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand13 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Data", "Data", ((int)(-1)));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand14 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "ClearView", "ClearView", ((int)(-1)));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand15 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("RealTime", "Resume", "Resume", ((int)(-1)));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand16 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("RealTime", "Pause", "Pause", ((int)(-1)));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand17 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Flag", "FollowUp", "Follow Up", ((int)(-1)));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand18 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "PrintSelectedEntries", "Print Selected Entries", ((int)(-1)));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand19 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "FilterSelectedEntry", "Filter Selected Entries...", ((int)(-1)));
            ActiproSoftware.UIStudio.Bar.PopupMenu popupMenu = new ActiproSoftware.UIStudio.Bar.PopupMenu("Real-Time Event Log Viewer Popup");
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand19);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand9);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink3 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand8);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink4 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand12);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink5 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand13);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink6 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand10);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink7 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand11);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink8 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand9);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink9 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand15);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink10 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand16);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink11 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand14);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink12 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink13 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand2);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink14 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand3);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink15 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand4);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink16 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand5);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink17 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand6);
            ActiproSoftware.UIStudio.Bar.BarLabelLink barLabelLink = new ActiproSoftware.UIStudio.Bar.BarLabelLink(barLabelCommand);
            ActiproSoftware.UIStudio.Bar.BarComboBoxLink barComboBoxLink = new ActiproSoftware.UIStudio.Bar.BarComboBoxLink(barComboBoxCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink18 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand7);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink19 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand17);
            this.lst = new BinaryComponents.SuperList.ListControl();
            this.ctrlBarManager = new ActiproSoftware.UIStudio.Bar.BarManager(this.components);
            this.toolBar = new ActiproSoftware.UIStudio.Bar.ToolBar();
            this.dockManager = new ActiproSoftware.UIStudio.Dock.DockManager(this.components);
            this.txtMessage = new ServerManager.Lib.Forms.CBTextBox();
            this.twMessage = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.twData = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.hexCtrl = new ServerManager.Lib.Forms.HexCtrl();
            this.toolWindowContainer1 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlBarManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
            this.twMessage.SuspendLayout();
            this.twData.SuspendLayout();
            this.SuspendLayout();
            this.lst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lst.IndentColor = System.Drawing.Color.Transparent;
            this.lst.Location = new System.Drawing.Point(0, 89);
            this.lst.Name = "lst";
            this.lst.SeparatorColor = System.Drawing.Color.Silver;
            this.lst.Size = new System.Drawing.Size(800, 265);
            this.lst.TabIndex = 0;
            this.lst.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lst_RowFocusChanged);
            this.lst.RowDoubleClicked += new System.EventHandler(this.lst_RowDoubleClicked);
            this.lst.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lst_MouseUp);
            barButtonCommand.Checkable = true;
            barButtonCommand.Checked = true;
            barButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("filterInformationBarButtonCommand.Image")));
            barButtonCommand.Text = "Information";
            barButtonCommand2.Checkable = true;
            barButtonCommand2.Checked = true;
            barButtonCommand2.Image = ((System.Drawing.Image)(resources.GetObject("filterWarningBarButtonCommand.Image")));
            barButtonCommand2.Text = "Warning";
            barButtonCommand3.Checkable = true;
            barButtonCommand3.Checked = true;
            barButtonCommand3.Image = ((System.Drawing.Image)(resources.GetObject("filterErrorBarButtonCommand.Image")));
            barButtonCommand3.Text = "Error";
            barButtonCommand4.Checkable = true;
            barButtonCommand4.Checked = true;
            barButtonCommand4.Image = ((System.Drawing.Image)(resources.GetObject("filterSuccessAuditBarButtonCommand.Image")));
            barButtonCommand4.Text = "SuccessAudit";
            barButtonCommand5.Checkable = true;
            barButtonCommand5.Checked = true;
            barButtonCommand5.Image = ((System.Drawing.Image)(resources.GetObject("filterFailureAuditBarButtonCommand.Image")));
            barButtonCommand5.Text = "FailureAudit";
            barLabelCommand.Text = "Filter:";
            barComboBoxCommand.Style = ActiproSoftware.UIStudio.Bar.BarComboBoxCommandStyle.DropDown;
            barComboBoxCommand.Text = "Filter";
            barComboBoxCommand.Width = 300;
            barButtonCommand6.Image = ((System.Drawing.Image)(resources.GetObject("filterConfigureFiltersBarButtonCommand.Image")));
            barButtonCommand6.Text = "";
            barButtonCommand6.ToolTipText = "Add, modify, and remove filters";
            barButtonCommand7.Image = ((System.Drawing.Image)(resources.GetObject("filterClearFilterBarButtonCommand.Image")));
            barButtonCommand7.Text = "";
            barButtonCommand7.ToolTipText = "";
            barButtonCommand8.Checkable = true;
            barButtonCommand8.Checked = true;
            barButtonCommand8.Image = ((System.Drawing.Image)(resources.GetObject("viewMessagePreviewBarButtonCommand.Image")));
            barButtonCommand8.Text = "Preview Message";
            barButtonCommand8.ToolTipText = "Previews the message within the list";
            barButtonCommand9.Image = ((System.Drawing.Image)(resources.GetObject("editCopyBarButtonCommand.Image")));
            barButtonCommand9.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C))))});
            barButtonCommand9.Text = "Copy";
            barButtonCommand9.ToolTipText = "Copy the selected entries to the clipboard";
            barButtonCommand10.Image = ((System.Drawing.Image)(resources.GetObject("editFindBarButtonCommand.Image")));
            barButtonCommand10.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F))))});
            barButtonCommand10.Text = "Find";
            barButtonCommand10.ToolTipText = "Search the view for specific entries";
            barButtonCommand11.Image = ((System.Drawing.Image)(resources.GetObject("editFindNextBarButtonCommand.Image")));
            barButtonCommand11.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.F3)});
            barButtonCommand11.Text = "Find Next";
            barButtonCommand11.ToolTipText = "Find the next entry that matches the search criteria";
            barButtonCommand12.Checkable = true;
            barButtonCommand12.Checked = true;
            barButtonCommand12.Image = ((System.Drawing.Image)(resources.GetObject("viewMessageBarButtonCommand.Image")));
            barButtonCommand12.Text = "Message";
            barButtonCommand12.ToolTipText = "Displays the full message in a docking window";
            barButtonCommand13.Checkable = true;
            barButtonCommand13.Checked = true;
            barButtonCommand13.Image = ((System.Drawing.Image)(resources.GetObject("viewDataBarButtonCommand.Image")));
            barButtonCommand13.Text = "Data";
            barButtonCommand13.ToolTipText = "Displays Event Log entry data";
            barButtonCommand14.Image = ((System.Drawing.Image)(resources.GetObject("editClearViewBarButtonCommand.Image")));
            barButtonCommand14.Text = "ClearView";
            barButtonCommand14.ToolTipText = "Clears the view of all entries";
            barButtonCommand15.Checkable = true;
            barButtonCommand15.Image = ((System.Drawing.Image)(resources.GetObject("realTimeResumeBarButtonCommand.Image")));
            barButtonCommand15.Text = "Resume";
            barButtonCommand15.ToolTipText = "Resume the real-time viewer";
            barButtonCommand16.Checkable = true;
            barButtonCommand16.Image = ((System.Drawing.Image)(resources.GetObject("realTimePauseBarButtonCommand.Image")));
            barButtonCommand16.Text = "Pause";
            barButtonCommand16.ToolTipText = "Pause the real-time viewer";
            barButtonCommand17.Image = ((System.Drawing.Image)(resources.GetObject("flagFollowUpBarButtonCommand.Image")));
            barButtonCommand17.Text = "Follow Up";
            barButtonCommand17.ToolTipText = "Flag the selected entry for follow up";
            barButtonCommand18.Text = "Print Selected Entries";
            barButtonCommand19.Text = "Filter Selected Entries...";
            this.ctrlBarManager.Commands.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommand[] {
            barButtonCommand,
            barButtonCommand2,
            barButtonCommand3,
            barButtonCommand4,
            barButtonCommand5,
            barLabelCommand,
            barComboBoxCommand,
            barButtonCommand6,
            barButtonCommand7,
            barButtonCommand8,
            barButtonCommand9,
            barButtonCommand10,
            barButtonCommand11,
            barButtonCommand12,
            barButtonCommand13,
            barButtonCommand14,
            barButtonCommand15,
            barButtonCommand16,
            barButtonCommand17,
            barButtonCommand18,
            barButtonCommand19});
            popupMenu.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barButtonLink,
            barButtonLink2});
            this.ctrlBarManager.PopupMenus.Add(popupMenu);
            this.ctrlBarManager.CommandClick += new ActiproSoftware.UIStudio.Bar.BarCommandLinkEventHandler(this.ctrlBarManager_CommandClick);
            this.toolBar.BarManager = this.ctrlBarManager;
            barButtonLink9.BeginAGroup = true;
            barButtonLink12.BeginAGroup = true;
            barButtonLink17.BeginAGroup = true;
            barButtonLink19.BeginAGroup = true;
            this.toolBar.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barButtonLink3,
            barButtonLink4,
            barButtonLink5,
            barButtonLink6,
            barButtonLink7,
            barButtonLink8,
            barButtonLink9,
            barButtonLink10,
            barButtonLink11,
            barButtonLink12,
            barButtonLink13,
            barButtonLink14,
            barButtonLink15,
            barButtonLink16,
            barButtonLink17,
            barLabelLink,
            barComboBoxLink,
            barButtonLink18,
            barButtonLink19});
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolBar.Location = new System.Drawing.Point(0, 64);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(800, 25);
            this.toolBar.TabIndex = 3;
            this.toolBar.Text = "Toolbar";
            this.dockManager.HostContainerControl = this;
            this.txtMessage.BackColor = System.Drawing.SystemColors.Window;
            this.txtMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMessage.Location = new System.Drawing.Point(0, 0);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ReadOnly = true;
            this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMessage.Size = new System.Drawing.Size(800, 200);
            this.txtMessage.TabIndex = 2;
            this.twMessage.Controls.Add(this.txtMessage);
            this.twMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.twMessage.DockedSize = new System.Drawing.Size(200, 242);
            this.twMessage.DockManager = this.dockManager;
            this.twMessage.Image = global::ServerManager.Lib.Properties.Resources.message;
            this.twMessage.Key = "Message";
            this.twMessage.Location = new System.Drawing.Point(0, 0);
            this.twMessage.Name = "twMessage";
            this.twMessage.Size = new System.Drawing.Size(800, 200);
            this.twMessage.TabIndex = 1;
            this.twMessage.Text = "Message";
            this.twMessage.Closed += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.twMessage_Closed);
            this.twData.Controls.Add(this.hexCtrl);
            this.twData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.twData.DockedSize = new System.Drawing.Size(200, 242);
            this.twData.DockManager = this.dockManager;
            this.twData.Image = global::ServerManager.Lib.Properties.Resources.data;
            this.twData.Key = "Data";
            this.twData.Location = new System.Drawing.Point(0, 0);
            this.twData.Name = "twData";
            this.twData.Size = new System.Drawing.Size(800, 200);
            this.twData.TabIndex = 0;
            this.twData.Text = "Data";
            this.twData.Closed += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.twData_Closed);
            this.hexCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hexCtrl.Location = new System.Drawing.Point(0, 0);
            this.hexCtrl.Name = "hexCtrl";
            this.hexCtrl.Size = new System.Drawing.Size(800, 200);
            this.hexCtrl.TabIndex = 4;
            this.hexCtrl.Value = null;
            this.toolWindowContainer1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolWindowContainer1.DockManager = this.dockManager;
            this.toolWindowContainer1.Location = new System.Drawing.Point(0, 354);
            this.toolWindowContainer1.Name = "toolWindowContainer1";
            this.toolWindowContainer1.Size = new System.Drawing.Size(800, 246);
            this.toolWindowContainer1.TabIndex = 3;
            this.toolWindowContainer1.Controls.Add(this.twMessage);
            this.toolWindowContainer1.Controls.Add(this.twData);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lst);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.toolWindowContainer1);
            this.Image = global::ServerManager.Lib.Properties.Resources.log_realtime;
            this.Name = EventLogCtrl.KEY;
            this.Size = new System.Drawing.Size(800, 600);
            this.Title = "Real-Time Event Log Viewer";
            this.TitleCtrlAlignTexts = true;
            this.Controls.SetChildIndex(this.toolWindowContainer1, 0);
            this.Controls.SetChildIndex(this.toolBar, 0);
            this.Controls.SetChildIndex(this.lst, 0);
            ((System.ComponentModel.ISupportInitialize)(this.ctrlBarManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
            this.twMessage.ResumeLayout(false);
            this.twMessage.PerformLayout();
            this.twData.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
