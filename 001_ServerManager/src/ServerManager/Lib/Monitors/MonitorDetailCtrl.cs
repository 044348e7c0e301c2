/*
 * Shows one monitor, identified by a host and template pair, as a WinForms user control: a status
 * message, schedule and timing fields, and a history list of results. Initialize stores the
 * container and state, fills the fields and the history, then subscribes to three IpcClient
 * events. Close undoes those subscriptions. Each event handler ignores other host/template pairs
 * and re-posts itself to the UI thread with BeginInvoke. It then updates the stored state and
 * appends rows, trimming the list to the newest MAX_ROWS once it grows past 1.25 times that.
 * Buttons forward to IpcClient calls. The list's layout is read from an XML file in the
 * constructor and written back in Close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors
{
    /// <summary>
    /// Detail view for one monitor; it also implements IStatus by forwarding status messages to
    /// Logger.
    /// </summary>
    public class MonitorDetailCtrl : CBCtrl, IStatus
    {
        /// <summary>
        /// The three handler delegates are stored so Close can remove the same instances. A
        /// non-null onMonitorComplete also marks the control as subscribed, so a second Initialize
        /// call does not attach the handlers twice.
        /// </summary>
        private IpcClient.OnMonitorCompleteHandler onMonitorComplete;
        private IpcClient.OnServerMonitorCompleteHandler onServerMonitorComplete;
        private IpcClient.OnMonitorLogHandler onMonitorLog;
        /// <summary>
        /// Latest state snapshot for this monitor. It is replaced by RefreshState,
        /// SynchronizePointerObject and the completion events, and while it is null
        /// PopulateControls does nothing.
        /// </summary>
        private BaseMonitorStateDat state;

        #region Constants

        /// <summary>
        /// Cap on rows requested from history and on rows kept after truncation. Live appends may
        /// grow the list to 12500 rows before it is cut back.
        /// </summary>
        private const int MAX_ROWS = 10000;
        /// <summary>
        /// DateTime ticks are 100 ns, so 10,000,000 of them make one second.
        /// </summary>
        private const int TICKS_PER_SECOND = 10000000;

        #endregion

        #region History ListView Members

        /// <summary>
        /// Host and template shown by this control, set by Initialize and SynchronizePointerObject.
        /// The event handlers compare incoming Ids against it.
        /// </summary>
        protected HostTemplateContainer container = null;

        /// <summary>
        /// The "img" column's name is matched by HistorySectionFactory, which paints its cells as
        /// state icons instead of text.
        /// </summary>
        private Column imgColumn;
        private Column timeColumn;
        private Column durationColumn;
        private Column messageColumn;

        #endregion

        /// <summary>
        /// Taken from the container in Initialize; Close skips all teardown while it is null.
        /// </summary>
        protected Dats dats;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox chkHideInfoResults;
        private BinaryComponents.SuperList.ListControl lst;
        private System.Windows.Forms.Button btnExecuteV;
        private System.Windows.Forms.Button btnClearAlert;
        private System.Windows.Forms.Button btnClearHistory;
        private System.Windows.Forms.Button btnTemplateProperties;
        private System.Windows.Forms.Button btnExecute;
        private System.Windows.Forms.Label lblCurrentSchedule;
        private CBTextBox txtCurrentSchedule;
        private System.Windows.Forms.Label lblLastTime;
        private CBTextBox txtLastTime;
        private System.Windows.Forms.Label lblNextTime;
        private CBTextBox txtNextTime;
        private System.Windows.Forms.Label lblLastAction;
        private CBTextBox txtLastActionDT;
        private CBTextBox txtShortMessage;

        /// <summary>
        /// Every column accessor casts the row item to BaseResult, so only BaseResult instances may
        /// be added to lst.
        /// </summary>
        public MonitorDetailCtrl()
        {
            this.InitializeComponent();

            this.lst.ShowCustomizeSection = false;
            // Replaces the default section factory so that the "img" column uses
            // SuccessCellSection.
            this.lst.SectionFactory = new HistorySectionFactory();

            this.imgColumn = new Column(
                "img",
                string.Empty,
                20,
                delegate(object item)
                {
                    return ((BaseResult) item).MonitorState;
                });

            this.imgColumn.IsFixedWidth = true;

            this.timeColumn = new Column(
                "time",
                "Date and Time",
                150,
                delegate(object item)
                {
                    return ((BaseResult) item).StartTime;
                });

            this.durationColumn = new Column(
                "duration",
                "Duration",
                120,
                delegate(object item)
                {
                    return ((BaseResult) item).Duration;
                });

            this.durationColumn.Alignment = Alignment.Center;
            // Display text comes from Duration.ToDetailString, while the value accessor above
            // still returns the raw Duration.
            this.durationColumn.ColumnItemFormattedAccessor =
                delegate(object item)
                {
                    return ((BaseResult) item).Duration.ToDetailString();
                };

            this.messageColumn = new Column(
                "msg",
                "Message",
                300,
                delegate(object item)
                {
                    return ((BaseResult) item).ItemMessage;
                });

            // Long messages wrap and align to the top of the row rather than being cut off.
            this.messageColumn.WrapText = true;
            this.messageColumn.VerticalAlignment = VerticalAlignment.Top;

            // go back and calc size
            this.messageColumn.Width =
                lst.ClientSize.Width -
                (this.imgColumn.Width +
                this.timeColumn.Width +
                this.durationColumn.Width +
                SystemInformation.VerticalScrollBarWidth);

            // fix sorting
            this.imgColumn.SortOrder = SortOrder.None;
            // Only the time column carries a sort, newest first.
            this.timeColumn.SortOrder = SortOrder.Descending;
            this.durationColumn.SortOrder = SortOrder.None;
            this.messageColumn.SortOrder = SortOrder.None;

            // The order of these Add calls sets the left-to-right column order.
            lst.Columns.Add(this.imgColumn);
            lst.Columns.Add(this.timeColumn);
            lst.Columns.Add(this.durationColumn);
            lst.Columns.Add(this.messageColumn);

            // Runs after the columns exist, so the layout saved by Close is applied to these four
            // columns.
            lst.DeSerializeState(this.HistoryFileCtrlFileName);
        }

        /// <summary>
        /// The fields must be set before PopulateControls, which returns early if dats, container
        /// or state is null. A later call refreshes the fields and history but, because of the null
        /// check on onMonitorComplete, neither re-attaches handlers nor re-subscribes.
        /// </summary>
        public void Initialize(HostTemplateContainer container, BaseMonitorStateDat state)
        {
            this.dats = container.Dats;

            this.container = container;
            this.state = state;

            PopulateControls();
            PopulateHistory();

            if (this.onMonitorComplete == null)
            {
                this.onMonitorComplete = this.IpcClient_OnMonitorComplete;
                this.onServerMonitorComplete = this.IpcClient_OnServerMonitorComplete;
                this.onMonitorLog = this.IpcClient_OnMonitorLog;
                this.dats.IpcClient.OnMonitorComplete += this.onMonitorComplete;
                this.dats.IpcClient.OnServerMonitorComplete += this.onServerMonitorComplete;
                this.dats.IpcClient.OnMonitorLog += this.onMonitorLog;
                // Asks the IPC client to deliver completions for this host and template. The
                // handlers still filter by Id, since the events are shared.
                this.dats.IpcClient.SubscribeToMonitorComplete(container.HostCfg, container.TemplateCfg);
            }
        }

        /// <summary>
        /// Unsubscribes by Id, detaches the handlers and nulls them so Initialize could subscribe
        /// again, then saves the list layout. Nothing happens if Initialize never ran.
        /// </summary>
        public override void Close()
        {
            if (dats != null)
            {
                if (container != null)
                {
                    dats.IpcClient.UnSubscribeFromMonitorComplete(container.HostCfg.Id, container.TemplateCfg.Id);
                }

                if (this.onMonitorComplete != null)
                {
                    dats.IpcClient.OnMonitorComplete -= this.onMonitorComplete;
                    this.onMonitorComplete = null;
                    dats.IpcClient.OnServerMonitorComplete -= this.onServerMonitorComplete;
                    this.onServerMonitorComplete = null;
                    dats.IpcClient.OnMonitorLog -= this.onMonitorLog;
                    this.onMonitorLog = null;
                }

                // Writes to the same file the constructor reads, so the column layout is shared by
                // every instance for this user.
                lst.SerializeState(this.HistoryFileCtrlFileName);
            }
        }

        /// <summary>
        /// This function synchronizes the state of an already initialized monitor control.
        /// </summary>
        public void SynchronizePointerObject(HostTemplateContainer container)
        {
            // Fetches fresh state for the new container and refreshes the fields only. The history
            // list and the event subscriptions stay as they were, and dats must already be set by
            // Initialize.
            this.container = container;
            this.state = dats.IpcClient.GetMonitorStateDat(container.HostCfg, container.TemplateCfg);
            PopulateControls();
        }

        /// <summary>
        /// Stamps the message with the local current time, not a time carried in data.
        /// </summary>
        public void OnMonitorStateUpdated(MonitorStateUpdateData data)
        {
            SetMonitorState(DateTime.Now, data.MonitorState, data.Message);
        }

        /// <summary>
        /// The message box shows "time\r\nmessage". Clear Alert is enabled only for states whose
        /// enum value is greater than Clear.
        /// </summary>
        private void SetMonitorState(DateTime dt, MonitorStates monitorState, string message)
        {
            this.txtShortMessage.Text = string.Format("{0}\r\n{1}", dt, message);
            this.btnClearAlert.Enabled = monitorState > MonitorStates.Clear;
        }

        /// <summary>
        /// Same as SynchronizePointerObject but keeps the current container; requires Initialize to
        /// have run.
        /// </summary>
        public void RefreshState()
        {
            this.state = dats.IpcClient.GetMonitorStateDat(container.HostCfg, container.TemplateCfg);
            PopulateControls();
        }

        #region Button Click Handlers

        private void btnClearAlert_Click(object sender, EventArgs e)
        {
            try
            {
                ClearAlert();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// The information box is shown once the Execute call returns without throwing; a failure
        /// shows the exception instead.
        /// </summary>
        private void btnExecute_Click(object sender, EventArgs e)
        {
            try
            {
                dats.IpcClient.Execute(container);

                CBMessageBox.ShowInformation(
                    string.Format(Properties.Resources.STR_EXECUTED_MONITOR, container));

            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Runs the monitor through a MonitorBackgroundWorker shown in a modal FunctionObserverForm
        /// owned by the main form.
        /// </summary>
        private void btnExecuteV_Click(object sender, EventArgs e)
        {
            try
            {
                // Execute Monitor
                new FunctionObserverForm(
                    new MonitorBackgroundWorker(container.HostCfg, container.TemplateCfg))
                    .ShowDialog(MainFormHelper.IMainForm.ApplicationMainForm);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnTemplateProperties_Click(object sender, EventArgs e)
        {
            try
            {
                container.TemplateCfg.ViewProperties();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion

        /// <summary>
        /// The message column takes whatever width the other columns and the scroll bar leave. For
        /// example, a client width of 800 with 20 + 150 + 120 and a 17 px scroll bar gives 493. Any
        /// exception is ignored, leaving the previous width.
        /// </summary>
        private void lst_Resize(object sender, EventArgs e)
        {
            try
            {
                // go back and calc size
                this.messageColumn.Width =
                    this.lst.ClientSize.Width -
                    (this.imgColumn.Width +
                    this.timeColumn.Width +
                    this.durationColumn.Width +
                    SystemInformation.VerticalScrollBarWidth);
            }
            catch (Exception)
            {
            }
        }

        #region ListView Helper Functions

        /// <summary>
        /// Does not change the local state or the button; both change only when PopulateControls
        /// next runs with new state.
        /// </summary>
        private void ClearAlert()
        {
            dats.IpcClient.ClearAlert(container.HostCfg.Id, container.TemplateCfg.Id);
        }

        /// <summary>
        /// Clears the stored history through IPC; the caller empties lst itself.
        /// </summary>
        private void ClearHistory()
        {
            dats.IpcClient.ClearHistory(container.HostCfg, container.TemplateCfg);
        }

        /// <summary>
        /// The hide flag and row cap are passed to the IPC call, so filtering and limiting are done
        /// by IpcClient.GetHistory rather than here.
        /// </summary>
        private List<BaseResult> GetHistory(bool hideInfoResults, int maxRows)
        {
            return dats.IpcClient.GetHistory(container.HostCfg, container.TemplateCfg, hideInfoResults, maxRows);
        }

        #endregion

        /// <summary>
        /// Returns until Initialize has supplied dats, container and state. A disabled template
        /// overrides the monitor state and shows DisabledTime with the text "Disabled". A template
        /// with Scan off shows no schedule times.
        /// </summary>
        private void PopulateControls()
        {
            if (this.dats == null || container == null || this.state == null) return;

            // update state and message
            if (container.TemplateCfg.EnableDisableCfg.Enabled == false ||
                container.TemplateCfg.EnableDisableCfg.Disabled)
            {
                this.SetMonitorState(container.TemplateCfg.EnableDisableCfg.DisabledTime, MonitorStates.Disabled, MonitorStates.Disabled.ToString());
            }
            else
            {
                this.SetMonitorState(state.Result.StartTime, state.MonitorState, state.Message);
            }

            // sync with dat
            BaseTemplateTypeCfg btCfg = container.TemplateCfg.BaseCfg;

            if (btCfg.Scan == false)
            {
                this.txtCurrentSchedule.Text = "Requires Dedicated Thread";
                this.txtLastTime.Text = string.Empty;
                this.txtNextTime.Text = string.Empty;
            }
            else
            {
                SchedulesCfg schedules = btCfg.SchedulesCfg;

                ScheduleCfg schedule = null;

                // A monitor above OK, for example Warning, with failure frequency enabled shows
                // the failure schedule; OK or lower, or failure frequency disabled, shows the
                // normal schedule.
                if (schedules.FailureFrequencyEnabled && state.MonitorState > MonitorStates.OK)
                {
                    schedule = this.dats.SchedulesDat.GetItem(schedules.FailureScheduleId);
                }
                else
                {
                    schedule = this.dats.SchedulesDat.GetItem(schedules.ScheduleId);
                }

                if (schedule == null)
                {
                    this.txtCurrentSchedule.Text = Properties.Resources.STR_NO_SCHEDULE_ASSIGNED;
                }
                else
                {
                    this.txtCurrentSchedule.Text = schedule.ToString();
                }

                // A value of 0 means the monitor has not run, shown as "N/A".
                this.txtLastTime.Text = (state.LastTimeExecuted == 0) ? "N/A" : state.LastTimeExecutedDT.ToString();
                // NextTimeExecute holds raw DateTime ticks, converted here; 0 means nothing is
                // scheduled.
                this.txtNextTime.Text = (state.NextTimeExecute == 0) ? "N/A" : new DateTime(state.NextTimeExecute).ToString();
            }

            // Left blank when no actions have fired (value 0).
            this.txtLastActionDT.Text = (state.LastTimeActionsFired == 0) ? string.Empty : state.LastTimeActionsFiredDT.ToString();
        }

        /// <summary>
        /// Rebuilds lst from a fresh fetch of at most MAX_ROWS rows, filtered by the checkbox. It
        /// does not assume which end of the returned list is newest: it compares the first and last
        /// StartTime and selects the later item. For example, if history[0] is 10:05 and the last
        /// item is 09:00, history[0] is selected.
        /// </summary>
        private void PopulateHistory()
        {
            lst.ClearItems();

            List<BaseResult> history = this.GetHistory(chkHideInfoResults.Checked, MAX_ROWS);

            if (history != null && history.Count > 0)
            {
                lst.AddItems(history, true);

                // pickup the most recent item and make sure it is selected
                BaseResult lastItemA = history[history.Count - 1];
                BaseResult lastItemB = history[0];

                lst.SelectItem(lastItemA.StartTime > lastItemB.StartTime ? lastItemA : lastItemB);
            }
        }

        /// <summary>
        /// Reloads the whole history with the new filter; the same checkbox also filters rows added
        /// later by the event handlers. Refresh repaints before the blocking fetch so the wait
        /// cursor appears, and the cursor is reset after the catch so an error does not leave it
        /// set.
        /// </summary>
        private void chkHideInfoResults_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.Refresh();
                PopulateHistory();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// After confirmation, clears history through IPC first; lst is emptied only if that call
        /// did not throw.
        /// </summary>
        private void btnClearHistory_Click(object sender, EventArgs e)
        {
            try
            {
                if (DialogResult.Yes == CBMessageBox.AskQuestion(Properties.Resources.CONFIRM_CLEAR_HISTORY))
                {
                    this.Cursor = Cursors.WaitCursor;
                    this.Refresh();
                    ClearHistory();
                    lst.ClearItems();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            this.Cursor = Cursors.Default;
        }

        #region HistorySectionFactory and SuccessCellSection
        /// <summary>
        /// Creates custom cell views for the history list
        /// </summary>
        public class HistorySectionFactory : BinaryComponents.SuperList.Sections.SectionFactory
        {
            public override BinaryComponents.SuperList.Sections.CellSection CreateCellSection(
                BinaryComponents.SuperList.Sections.ISectionHost host,
                BinaryComponents.SuperList.Sections.HeaderColumnSection hcs, object item)
            {
                if (hcs.Column.Name == "img")
                {
                    return new SuccessCellSection(host, hcs, item);
                }

                return new BinaryComponents.SuperList.Sections.CellSection(host, hcs, item);
            }
        }

        /// <summary>
        /// Draws only an icon for the row's MonitorState, 2 px in from the cell's left edge at its
        /// top. States not listed in the switch draw nothing.
        /// </summary>
        public class SuccessCellSection : BinaryComponents.SuperList.Sections.CellSection
        {
            public SuccessCellSection(BinaryComponents.SuperList.Sections.ISectionHost host,
                BinaryComponents.SuperList.Sections.HeaderColumnSection hcs, object item)
                : base(host, hcs, item)
            {
            }

            public override void Paint(BinaryComponents.SuperList.Sections.Section.GraphicsSettings gs,
                Rectangle clipRect)
            {
                Icon icon = null;

                switch (((BaseResult) Item).MonitorState)
                {
                    case MonitorStates.Disabled:
                    case MonitorStates.Initialized:
                        icon = Properties.Resources.information;
                        break;

                    case MonitorStates.OK:
                        icon = Properties.Resources.ok;
                        break;

                    case MonitorStates.Clear:
                        icon = Properties.Resources.state_clear;
                        break;

                    case MonitorStates.Warning:
                        icon = Properties.Resources.warning;
                        break;

                    case MonitorStates.Critical:
                        icon = Properties.Resources.critical;
                        break;

                    case MonitorStates.Error:
                        icon = Properties.Resources.error;
                        break;
                }

                if (icon != null)
                    gs.Graphics.DrawIcon(icon, HostBasedRectangle.X + 2, HostBasedRectangle.Y);
            }
        }
        #endregion

        /// <summary>
        /// A fixed file name under the user's application data folder, so the layout is per user,
        /// not per monitor.
        /// </summary>
        private string HistoryFileCtrlFileName
        {
            get
            {
                return FileSystemHelper.UserApplicationDataPath +
                       @"\MonitorHistoryListViewCtrl.xml";
            }
        }

        /// <summary>
        /// May be raised on another thread. It filters by host and template Id first, then re-posts
        /// itself with BeginInvoke so the updates run on the UI thread. A collection result appends
        /// each item separately, skipping OK items when the checkbox is set; any other result
        /// appends state.Result as a single row.
        /// </summary>
        private void IpcClient_OnMonitorComplete(object sender, BaseMonitorStateDat updatedState)
        {
            // filter for the correct host/template
            if (updatedState.HostCfg.Id == container.HostCfg.Id &&
                updatedState.TemplateCfg.Id == container.TemplateCfg.Id)
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new IpcClient.OnMonitorCompleteHandler(IpcClient_OnMonitorComplete), new object[] { sender, updatedState });
                    return;
                }

                try
                {
                    state = updatedState;
                    PopulateControls();

                    // for NON server monitors, add the results to the result list
                    BaseCollectionMonitorResult baseCollectionMonitorResult = state.Result as BaseCollectionMonitorResult;

                    if(baseCollectionMonitorResult != null &&
                        baseCollectionMonitorResult.ResultItems != null &&
                        baseCollectionMonitorResult.ResultItems.Length > 0)
                    {
                        foreach (MonitorResult monitorResult in baseCollectionMonitorResult.ResultItems)
                        {
                            // With "Only show failures" checked, only items whose state is OK are
                            // skipped.
                            if (!(chkHideInfoResults.Checked && monitorResult.MonitorState == MonitorStates.OK))
                            {
                                lst.AddItem(monitorResult, true);

                                // The threshold is 1.25 × 10000 = 12500. Truncation cuts back to
                                // 10000, so it runs about once per 2500 added rows rather than on
                                // every add.
                                if (lst.Items.Count > (MAX_ROWS * 1.25))
                                {
                                    TruncateListViewItems(monitorResult);
                                }                                
                            }
                        }
                    }
                    else
                    {
                        if (chkHideInfoResults.Checked && state.Result.MonitorState == MonitorStates.OK)
                        {                            
                            return;
                        }

                        lst.AddItem(state.Result, true);

                        if (lst.Items.Count > (MAX_ROWS * 1.25))
                        {
                            TruncateListViewItems(state.Result);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CBMessageBox.Show(ex);
                }
            }
        }

        /// <summary>
        /// Same thread handling and filter as the handler above. The hide check tests
        /// state.Result.MonitorState, while the row appended is the separate result argument.
        /// </summary>
        private void IpcClient_OnServerMonitorComplete(object sender, BaseMonitorStateDat updatedState, MonitorResult result)
        {
            if (updatedState.HostCfg.Id == container.HostCfg.Id &&
                updatedState.TemplateCfg.Id == container.TemplateCfg.Id)
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new IpcClient.OnServerMonitorCompleteHandler(IpcClient_OnServerMonitorComplete), new object[] { sender, updatedState, result });
                    return;
                }

                try
                {
                    state = updatedState;
                    PopulateControls();

                    if (chkHideInfoResults.Checked && state.Result.MonitorState == MonitorStates.OK)
                    {
                        return;
                    }

                    lst.AddItem(result, true);

                    if (lst.Items.Count > (MAX_ROWS * 1.25))
                    {
                        TruncateListViewItems(result);
                    }
                }
                catch (Exception ex)
                {
                    CBMessageBox.Show(ex);
                }
            }
        }

        /// <summary>
        /// Turns a log message into a MonitorResult row; it does not change state or the fields at
        /// the top.
        /// </summary>
        private void IpcClient_OnMonitorLog(object sender, HostCfg hostCfg, TemplateCfg templateCfg, MonitorStates monitorState, string message)
        {
            if (hostCfg.Id == container.HostCfg.Id &&
                templateCfg.Id == container.TemplateCfg.Id)
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new IpcClient.OnMonitorLogHandler(IpcClient_OnMonitorLog), new object[] { sender, hostCfg, templateCfg, monitorState, message });
                    return;
                }

                try
                {
                    if (chkHideInfoResults.Checked && monitorState == MonitorStates.OK)
                    {
                        return;
                    }

                    MonitorResult monitorResult = new MonitorResult(monitorState, message);
                    lst.AddItem(monitorResult, true);

                    if (lst.Items.Count > (MAX_ROWS * 1.25))
                    {
                        TruncateListViewItems(monitorResult);
                    }
                }
                catch (Exception ex)
                {
                    CBMessageBox.Show(ex);
                }
            }
        }


        /// <summary>
        /// Copies the rows, sorts them by StartTime newest first and keeps the newest MAX_ROWS. It
        /// then rebuilds lst and selects the row that triggered the truncation.
        /// </summary>
        private void TruncateListViewItems(MonitorResult itemToSelect)
        {
            List<BaseResult> items = new List<BaseResult>();

            foreach (BaseResult br in lst.Items.ToArray())
            {
                items.Add(br);
            }

            items =
                items.OrderByDescending(i => i.StartTime).Take(MAX_ROWS).ToList();

            lst.ClearItems();
            lst.AddItems(items, true);
            lst.SelectItem(itemToSelect);
        }

        #region IStatus Members

        /// <summary>
        /// Prefixes the message with the control name before logging at the given priority.
        /// </summary>
        public void Status(Priority pri, string msg)
        {
            Logger.Log(pri, string.Format("MonitorDetailCtrl - {0}", msg));
        }

        #endregion

        /// <summary>
        /// Disposes designer components when disposing, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout: the action buttons stack down the right edge at x = 632, every 24 px, anchored
        /// top-right. The history list fills the area from y = 144 and stretches with the control.
        /// Clear Alert starts disabled until SetMonitorState enables it.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnExecuteV = new System.Windows.Forms.Button();
            this.btnClearAlert = new System.Windows.Forms.Button();
            this.btnClearHistory = new System.Windows.Forms.Button();
            this.btnTemplateProperties = new System.Windows.Forms.Button();
            this.chkHideInfoResults = new System.Windows.Forms.CheckBox();
            this.lst = new BinaryComponents.SuperList.ListControl();
            this.btnExecute = new System.Windows.Forms.Button();
            this.lblCurrentSchedule = new System.Windows.Forms.Label();
            this.txtCurrentSchedule = new CBTextBox();
            this.lblLastTime = new System.Windows.Forms.Label();
            this.txtLastTime = new CBTextBox();
            this.lblNextTime = new System.Windows.Forms.Label();
            this.txtNextTime = new CBTextBox();
            this.lblLastAction = new System.Windows.Forms.Label();
            this.txtLastActionDT = new CBTextBox();
            this.txtShortMessage = new CBTextBox();
            this.SuspendLayout();
            // 
            // btnExecuteV
            // 
            this.btnExecuteV.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnExecuteV.Image = Properties.Resources.execute_verbose;
            this.btnExecuteV.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExecuteV.Location = new System.Drawing.Point(632, 56);
            this.btnExecuteV.Name = "btnExecuteV";
            this.btnExecuteV.Size = new System.Drawing.Size(160, 24);
            this.btnExecuteV.TabIndex = 2;
            this.btnExecuteV.Text = "Execute Now (Verbose)";
            this.btnExecuteV.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExecuteV.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnExecuteV.UseVisualStyleBackColor = true;
            this.btnExecuteV.Click += new System.EventHandler(this.btnExecuteV_Click);
            // 
            // btnClearAlert
            // 
            this.btnClearAlert.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnClearAlert.Enabled = false;
            this.btnClearAlert.Image = Properties.Resources.clear_alert;
            this.btnClearAlert.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClearAlert.Location = new System.Drawing.Point(632, 80);
            this.btnClearAlert.Name = "btnClearAlert";
            this.btnClearAlert.Size = new System.Drawing.Size(160, 24);
            this.btnClearAlert.TabIndex = 3;
            this.btnClearAlert.Text = "Clear Alert";
            this.btnClearAlert.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClearAlert.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnClearAlert.UseVisualStyleBackColor = true;
            this.btnClearAlert.Click += new System.EventHandler(this.btnClearAlert_Click);
            // 
            // btnClearHistory
            // 
            this.btnClearHistory.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnClearHistory.Image = Properties.Resources.clear;
            this.btnClearHistory.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClearHistory.Location = new System.Drawing.Point(632, 104);
            this.btnClearHistory.Name = "btnClearHistory";
            this.btnClearHistory.Size = new System.Drawing.Size(160, 24);
            this.btnClearHistory.TabIndex = 4;
            this.btnClearHistory.Text = "Clear History";
            this.btnClearHistory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClearHistory.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnClearHistory.UseVisualStyleBackColor = true;
            this.btnClearHistory.Click += new System.EventHandler(this.btnClearHistory_Click);
            // 
            // btnTemplateProperties
            // 
            this.btnTemplateProperties.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnTemplateProperties.Image = Properties.Resources.template;
            this.btnTemplateProperties.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTemplateProperties.Location = new System.Drawing.Point(632, 8);
            this.btnTemplateProperties.Name = "btnTemplateProperties";
            this.btnTemplateProperties.Size = new System.Drawing.Size(160, 24);
            this.btnTemplateProperties.TabIndex = 0;
            this.btnTemplateProperties.Text = "Template Properties...";
            this.btnTemplateProperties.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTemplateProperties.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnTemplateProperties.UseVisualStyleBackColor = true;
            this.btnTemplateProperties.Click += new System.EventHandler(this.btnTemplateProperties_Click);
            // 
            // chkHideInfoResults
            // 
            this.chkHideInfoResults.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.chkHideInfoResults.AutoSize = true;
            this.chkHideInfoResults.Location = new System.Drawing.Point(456, 112);
            this.chkHideInfoResults.Name = "chkHideInfoResults";
            this.chkHideInfoResults.Size = new System.Drawing.Size(111, 17);
            this.chkHideInfoResults.TabIndex = 5;
            this.chkHideInfoResults.Text = "Only show failures";
            this.chkHideInfoResults.UseVisualStyleBackColor = true;
            this.chkHideInfoResults.CheckedChanged += new System.EventHandler(this.chkHideInfoResults_CheckedChanged);
            // 
            // lst
            // 
            this.lst.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lst.Location = new System.Drawing.Point(0, 144);
            this.lst.Name = "lst";
            this.lst.ShowCustomizeSection = false;
            this.lst.Size = new System.Drawing.Size(800, 456);
            this.lst.TabIndex = 6;
            this.lst.Resize += new System.EventHandler(this.lst_Resize);
            // 
            // btnExecute
            // 
            this.btnExecute.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnExecute.Image = Properties.Resources.execute;
            this.btnExecute.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExecute.Location = new System.Drawing.Point(632, 32);
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.Size = new System.Drawing.Size(160, 24);
            this.btnExecute.TabIndex = 1;
            this.btnExecute.Text = "Execute Now";
            this.btnExecute.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExecute.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnExecute.UseVisualStyleBackColor = true;
            this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
            // 
            // lblCurrentSchedule
            // 
            this.lblCurrentSchedule.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblCurrentSchedule.AutoSize = true;
            this.lblCurrentSchedule.Location = new System.Drawing.Point(355, 11);
            this.lblCurrentSchedule.Name = "lblCurrentSchedule";
            this.lblCurrentSchedule.Size = new System.Drawing.Size(92, 13);
            this.lblCurrentSchedule.TabIndex = 8;
            this.lblCurrentSchedule.Text = "Current Schedule:";
            // 
            // txtCurrentSchedule
            // 
            this.txtCurrentSchedule.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtCurrentSchedule.Location = new System.Drawing.Point(456, 8);
            this.txtCurrentSchedule.Name = "txtCurrentSchedule";
            this.txtCurrentSchedule.ReadOnly = true;
            this.txtCurrentSchedule.Size = new System.Drawing.Size(160, 20);
            this.txtCurrentSchedule.TabIndex = 9;
            // 
            // lblLastTime
            // 
            this.lblLastTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblLastTime.AutoSize = true;
            this.lblLastTime.Location = new System.Drawing.Point(367, 35);
            this.lblLastTime.Name = "lblLastTime";
            this.lblLastTime.Size = new System.Drawing.Size(80, 13);
            this.lblLastTime.TabIndex = 10;
            this.lblLastTime.Text = "Last Execution:";
            // 
            // txtLastTime
            // 
            this.txtLastTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtLastTime.Location = new System.Drawing.Point(456, 32);
            this.txtLastTime.Name = "txtLastTime";
            this.txtLastTime.ReadOnly = true;
            this.txtLastTime.Size = new System.Drawing.Size(160, 20);
            this.txtLastTime.TabIndex = 11;
            // 
            // lblNextTime
            // 
            this.lblNextTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblNextTime.AutoSize = true;
            this.lblNextTime.Location = new System.Drawing.Point(365, 59);
            this.lblNextTime.Name = "lblNextTime";
            this.lblNextTime.Size = new System.Drawing.Size(82, 13);
            this.lblNextTime.TabIndex = 12;
            this.lblNextTime.Text = "Next Execution:";
            // 
            // txtNextTime
            // 
            this.txtNextTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtNextTime.Location = new System.Drawing.Point(456, 56);
            this.txtNextTime.Name = "txtNextTime";
            this.txtNextTime.ReadOnly = true;
            this.txtNextTime.Size = new System.Drawing.Size(160, 20);
            this.txtNextTime.TabIndex = 13;
            // 
            // lblLastAction
            // 
            this.lblLastAction.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblLastAction.AutoSize = true;
            this.lblLastAction.Location = new System.Drawing.Point(381, 83);
            this.lblLastAction.Name = "lblLastAction";
            this.lblLastAction.Size = new System.Drawing.Size(66, 13);
            this.lblLastAction.TabIndex = 14;
            this.lblLastAction.Text = "Last Trigger:";
            // 
            // txtLastActionDT
            // 
            this.txtLastActionDT.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtLastActionDT.Location = new System.Drawing.Point(456, 80);
            this.txtLastActionDT.Name = "txtLastActionDT";
            this.txtLastActionDT.ReadOnly = true;
            this.txtLastActionDT.Size = new System.Drawing.Size(160, 20);
            this.txtLastActionDT.TabIndex = 15;
            // 
            // txtShortMessage
            // 
            this.txtShortMessage.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtShortMessage.Location = new System.Drawing.Point(8, 8);
            this.txtShortMessage.Multiline = true;
            this.txtShortMessage.Name = "txtShortMessage";
            this.txtShortMessage.ReadOnly = true;
            this.txtShortMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtShortMessage.Size = new System.Drawing.Size(336, 120);
            this.txtShortMessage.TabIndex = 7;
            // 
            // MonitorDetailCtrl
            // 
            this.Controls.Add(this.chkHideInfoResults);
            this.Controls.Add(this.txtShortMessage);
            this.Controls.Add(this.txtLastActionDT);
            this.Controls.Add(this.lblLastAction);
            this.Controls.Add(this.txtNextTime);
            this.Controls.Add(this.lblNextTime);
            this.Controls.Add(this.txtLastTime);
            this.Controls.Add(this.lblLastTime);
            this.Controls.Add(this.txtCurrentSchedule);
            this.Controls.Add(this.lblCurrentSchedule);
            this.Controls.Add(this.btnExecute);
            this.Controls.Add(this.lst);
            this.Controls.Add(this.btnExecuteV);
            this.Controls.Add(this.btnTemplateProperties);
            this.Controls.Add(this.btnClearAlert);
            this.Controls.Add(this.btnClearHistory);
            this.Name = "MonitorDetailCtrl";
            this.Size = new System.Drawing.Size(800, 600);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
