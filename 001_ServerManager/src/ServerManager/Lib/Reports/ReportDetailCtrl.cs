/*
 * Shows one report's status, schedule, run times and result history in a WinForms control, and
 * lets the user execute it, view it, clear its alert or clear its history through the IPC client.
 * Initialize must run first. It stores the config and gets the state from the server, or builds a
 * local state when the report is unsaved (Id 0 or less). It then fills the labels and the history
 * list and subscribes to completion events. Completion callbacks are re-posted to the UI thread
 * before they touch the state or the list, and the history list is trimmed back to the newest rows
 * once it grows too long. Close detaches the handler and saves the list layout to a per-user XML
 * file, which the constructor reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.Reports
{
	public class ReportDetailCtrl : CBCtrl, IStatus
	{
		#region Member Variables

        /// <summary>
        /// Kept in a field so Close can detach the same delegate. A non-null value also shows that
        /// Initialize already subscribed, so a second Initialize does not subscribe again.
        /// </summary>
        private IpcClient.OnReportCompleteHandler onReportComplete;

        /// <summary>
        /// Latest known state for the report, replaced as a whole by each completion callback.
        /// PopulateControls reads its timing fields, so it must be set before that method runs.
        /// </summary>
        private ReportStateDat state;
		/// <summary>
		/// Limits both the rows asked from the server and the rows kept after trimming.
		/// </summary>
		private const int MAX_ROWS = 1000;
		private const int TICKS_PER_SECOND = 10000000;
		private ReportCfg reportCfg;                 
		private Column imgColumn;
		private Column timeColumn;
		private Column messageColumn;
		private Dats dats;
		private System.ComponentModel.IContainer components;
		private CheckBox chkHideInfoResults;
		private BinaryComponents.SuperList.ListControl lst;
		private Label lblName;
		private Label lblState;
		private PictureBox picState;
		private Button btnClearAlert;
		private Button btnClearHistory;
		private Button btnExecuteReport;
		private Button btnViewReport;
		private CBTextBox txtShortMessage;
		private CBTextBox txtLastActionDT;
		private Label lblLastAction;
		private CBTextBox txtNextTime;
		private Label lblNextTime;
		private CBTextBox txtLastTime;
		private Label lblLastTime;
		private CBTextBox txtCurrentSchedule;
		private Label lblCurrentSchedule;
		#endregion

		public ReportDetailCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			this.InitializeComponent();

			this.lst.ShowCustomizeSection = false;
			this.lst.SectionFactory = new HistorySectionFactory();
			// Every column value is read by casting the list item to BaseResult, so only
			// BaseResult items may be added to lst. How the img column is drawn comes from
			// HistorySectionFactory, which matches on the name "img".
			this.imgColumn = new Column("img", String.Empty, 20, p => ((BaseResult)p).ReportState);
			this.imgColumn.IsFixedWidth = true;
			this.timeColumn = new Column("time", "Date and Time", 150, p => ((BaseResult)p).StartTime);
			this.messageColumn = new Column("msg", "Message", 310, p => ((BaseResult)p).Message);
			this.messageColumn.WrapText = true;
			this.messageColumn.VerticalAlignment = VerticalAlignment.Top;
			// The message column fills the rest of the width. For example, a client width of 796,
			// minus 20, minus 150, minus a 17-pixel scroll bar, gives 609.
			this.messageColumn.Width = lst.ClientSize.Width - imgColumn.Width -
				timeColumn.Width - SystemInformation.VerticalScrollBarWidth;
			this.imgColumn.SortOrder = SortOrder.None;
			this.timeColumn.SortOrder = SortOrder.None;
			this.messageColumn.SortOrder = SortOrder.None;
			this.lst.Columns.Add(this.imgColumn);
			this.lst.Columns.Add(this.timeColumn);
			this.lst.Columns.Add(this.messageColumn);
            
			// Restores the layout that Close saved under the same file name.
			lst.DeSerializeState(HistoryFileCtrlFileName);
		}

        public void Initialize(ReportCfg reportCfg)
		{
			this.dats = reportCfg.Dats;
			this.reportCfg = reportCfg;

            // Only reports with a positive Id exist on the server, so only those can be queried
            // for state.
            if (reportCfg.Id > 0)
            {
                this.state = this.dats.IpcClient.GetReportStateDat(reportCfg);
            }
            else
            {
                this.state = new ReportStateDat(reportCfg);
            }
            
            // The state must be assigned first, because PopulateControls reads it.
            this.PopulateControls();
			this.PopulateHistory();

			// don't subscribe if new since it doesn't exist in the server yet
			if (reportCfg.Id > 0 && onReportComplete == null)
			{
                onReportComplete = new IpcClient.OnReportCompleteHandler(IpcClient_OnReportComplete);
                this.dats.IpcClient.OnReportComplete += onReportComplete;
				this.dats.IpcClient.SubscribeToReportComplete(reportCfg.Id);
			}
		}

		public override void Close()
		{
			// if dats == null we know we never initialized
			if (dats != null) 
			{
				if (this.reportCfg != null)
				{
					this.dats.IpcClient.UnSubscribeFromReportComplete(reportCfg.Id);
				}

                if (onReportComplete != null)
                {
                    this.dats.IpcClient.OnReportComplete -= onReportComplete;
                    onReportComplete = null;
                }

				// Saved only after Initialize has run, because dats is null before that.
				lst.SerializeState(HistoryFileCtrlFileName);
			}
		}

		/// <summary>
		/// Takes a newer config object and refreshes the labels and buttons. The state and the
		/// history are not fetched again.
		/// </summary>
		public void SynchronizePointerObject(ReportCfg reportCfg)
		{
			this.reportCfg = reportCfg;
			this.PopulateControls();
		}

		public void OnReportStateUpdated(ReportStateUpdateData data)
		{
			// The local clock is used for the timestamp, not a server time.
			this.SetReportState(DateTime.Now, data.ReportState, data.Message);
		}

		private void SetReportState(DateTime dt, ReportStates reportState, string message)
		{
			this.PopulateImage(reportState);
			lblState.Text = "Status: " + reportState;
			txtShortMessage.Text = String.Format("{0}\r\n{1}", dt, message);
			// Depends on the declaration order of ReportStates: only states that sort after Idle
			// enable Clear Alert.
			btnClearAlert.Enabled = reportState > ReportStates.Idle;
		}

		private void btnClearAlert_Click(object sender, EventArgs e)
		{
			try
			{
				this.ClearAlert();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnExecute_Click(object sender, EventArgs e)
		{
			try
			{
                // Unsaved edits stop execution. The thrown exception is caught below and shown as
                // a message box.
                if (reportCfg.IsDirty)
                {
                    throw new Exception("Please save your changes prior to testing.");
                }

				this.dats.IpcClient.Execute(this.reportCfg);
				// The wording depends on whether the name ends in "report", compared in lower
				// case. For example, "Daily Report" picks STR_EXECUTED_REPORT2.
				if (!this.reportCfg.Name.ToLower().EndsWith("report"))
				{
					CBMessageBox.ShowInformation(String.Format(
						Resources.STR_EXECUTED_REPORT, this.reportCfg.Name));
				}
				else
				{
					CBMessageBox.ShowInformation(String.Format(
						Resources.STR_EXECUTED_REPORT2, this.reportCfg.Name));
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnViewReport_Click(object sender, EventArgs e)
		{
			try
			{
				ReportFactory.ViewReport(this.reportCfg);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void lst_Resize(object sender, EventArgs e)
		{
			try
			{
				// Recomputes the fill width of the message column each time the list is resized,
				// using the same formula as the constructor.
				messageColumn.Width = lst.ClientSize.Width - imgColumn.Width -
					timeColumn.Width - SystemInformation.VerticalScrollBarWidth;
			}
			catch (Exception)
			{
				// do nothing...this could throw an exception if columns aren't set up yet
			}
		}

		private void ClearAlert()
		{
			this.dats.IpcClient.ClearAlert(this.reportCfg);
		}

		private void ClearHistory()
		{
			// Unsaved reports have no history on the server, so nothing is sent.
			if (reportCfg.Id > 0)
			{
				this.dats.IpcClient.ClearHistory(this.reportCfg);
			}
		}

		private List<BaseResult> GetHistory(bool hideInfoResults, int maxRows)
		{
			if (reportCfg.Id > 0)
			{
				return this.dats.IpcClient.GetHistory(this.reportCfg, hideInfoResults, maxRows);
			}
			// Returns null, not an empty list, for unsaved reports. PopulateHistory checks for
			// this.
			return null;
		}

		#region Callbacks

		protected void PopulateControls()
		{
			// it's possible that things aren't initialized yet.  if this is
			// the case we will get called back again later.
			if (dats == null || reportCfg == null)
			{
				return;
			}

            lblName.Text = reportCfg.Name;

            // The report counts as disabled when it is not enabled or when the disabled flag is
            // set. In that case the disabled time and text are shown instead of the server state.
            if (!reportCfg.EnableDisableCfg.Enabled || reportCfg.EnableDisableCfg.Disabled)
            {
                SetReportState(reportCfg.EnableDisableCfg.DisabledTime,
                    ReportStates.Disabled, reportCfg.EnableDisableCfg.EnabledStateString);
            }
            else
            {
                SetReportState(state.Result.StartTime, state.ReportState, state.Message);
            }

			var schedule = dats.SchedulesDat.GetItem(reportCfg.ScheduleId);
			// A missing schedule shows a fixed message instead of a blank field.
			if (schedule == null)
			{
				txtCurrentSchedule.Text = Resources.STR_NO_SCHEDULE_ASSIGNED;
			}
			else
			{
				txtCurrentSchedule.Text = schedule.ToString();
			}

			// A value of 0 means the report never ran, so "N/A" is shown. The next time is stored
			// as raw ticks and converted with new DateTime(ticks).
			txtLastTime.Text = 
                ( state.LastTimeExecuted == 0 ? "N/A" :
				state.LastTimeExecutedDT.ToString() );
			txtNextTime.Text =
                (state.NextTimeExecute == 0 ? "N/A" :
                new DateTime(state.NextTimeExecute).ToString() );
			// When actions never fired, this field is left empty rather than showing "N/A".
			txtLastActionDT.Text = 
                (state.LastTimeActionsFired == 0 ? String.Empty :
				state.LastTimeActionsFiredDT.ToString() );

			// These three buttons need a saved report (Id not 0).
			this.btnExecuteReport.Enabled = reportCfg.Id != 0;
			this.btnViewReport.Enabled = reportCfg.Id != 0;
			this.btnClearHistory.Enabled = reportCfg.Id != 0;
		}

		private void PopulateImage(ReportStates state)
		{
			// Any state not listed here keeps the image that was shown before.
			switch (state)
			{
				case ReportStates.Disabled:
					picState.Image = Resources.disabled_48;
					break;
				case ReportStates.Initialized:
					picState.Image = Resources.initialized_48;
					break;
				case ReportStates.Idle:
					picState.Image = Resources.idle_48;
					break;
				case ReportStates.Running:
					picState.Image = Resources.running_48;
					break;
				case ReportStates.Clear:
					picState.Image = Resources.state_clear_48;
					break;
                case ReportStates.Error:
					picState.Image = Resources.error_48;
					break;
				default:
					// do nothing
					break;
			}
		}

		private void PopulateHistory()
		{
			// Rebuilds the list from scratch, asking the server for at most MAX_ROWS results and
			// passing the "Only show failures" choice along.
			lst.ClearItems();

			var infoItems = this.GetHistory(chkHideInfoResults.Checked, MAX_ROWS);
			if (infoItems != null && infoItems.Count > 0)
			{
				this.lst.AddItems(infoItems, true);

				var latestDT = infoItems[infoItems.Count - 1];
				var firstDT = infoItems[0];

				// Selects whichever end of the list is newer, so the server's sort order does not
				// matter. For example, first 09:00 and last 10:00 selects the last item.
				lst.SelectItem(latestDT.StartTime > firstDT.StartTime ? 
					latestDT : firstDT);
			}
		}

		private void chkHideInfoResults_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				this.SetWaitCursor();
				this.PopulateHistory();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			// Placed after the catch, so the cursor is reset even when an error was shown.
			this.SetDefaultCursor();
		}

		private void btnClearHistory_Click(object sender, EventArgs e)
		{
			try
			{
				if (DialogResult.Yes ==
					CBMessageBox.AskQuestion(Resources.CONFIRM_CLEAR_HISTORY))
				{
					this.SetWaitCursor();

					// The server history is cleared before the local list. If the server call
					// throws, the list stays as it was.
					this.ClearHistory();
					lst.ClearItems();
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			this.SetDefaultCursor();
		}

		#endregion

		#region Private Properties

		private string HistoryFileCtrlFileName
		{
			get { return FileSystemHelper.UserApplicationDataPath + @"\ReportHistoryListViewCtrl.xml"; }
		}

		#endregion

		/// <summary>
		/// The client event is shared across reports, so results for other report Ids are ignored.
		/// </summary>
		void IpcClient_OnReportComplete(object sender, ReportStateDat updatedState)
		{
			if (updatedState.ReportCfg.Id == reportCfg.Id)
			{
				if (InvokeRequired)
				{
					// Re-posts the call to the UI thread with the same arguments, and the Id
					// filter runs again there.
					BeginInvoke(new IpcClient.OnReportCompleteHandler(
						this.IpcClient_OnReportComplete), sender, updatedState);
				}
				else
				{
					try
					{
						state = updatedState;
						PopulateControls();

                        // With "Only show failures" checked, Idle results still update the panel
                        // above but are not added to the list.
                        if (chkHideInfoResults.Checked && state.Result.ReportState == ReportStates.Idle)
                        {
                            return;
                        }

						// populate matrix
						lst.AddItem(state.Result, true);

						// Trimming starts only after 1250 rows: the list grows to 1251 and is then
						// cut back to the newest 1000, so trimming does not happen on every add.
						if (lst.Items.Count > MAX_ROWS * 1.25)
						{
                            TruncateListViewItems(state.Result);
                        }
					}
					catch (Exception ex)
					{
						CBMessageBox.Show(ex);
					}
				}
			}
		}

		void IpcClient_OnReportLog(object sender, ReportCfg reportCfg, ReportStates reportState, string message)
		{
			// Same filter, thread hand-off and trimming as the completion callback. Here the log
			// message is wrapped in a new ReportResult before it is added.
			if (this.reportCfg.Id == reportCfg.Id)
			{
				if (InvokeRequired)
				{
					BeginInvoke(new IpcClient.OnReportLogHandler(
						this.IpcClient_OnReportLog), sender,
						reportCfg, reportState, message);
				}
				else
				{
                    try
                    {
                        if (chkHideInfoResults.Checked && reportState == ReportStates.Idle) { return; }

                        var reportResult = new ReportResult(reportState, message);

                        // populate matrix
                        lst.AddItem(reportResult, true);

                        if (lst.Items.Count > MAX_ROWS * 1.25)
                        {
                            TruncateListViewItems(reportResult);
                        }
                    }
                    catch (Exception ex)
                    {
                        CBMessageBox.Show(ex);
                    }
				}
			}
		}

        private void TruncateListViewItems(ReportResult itemToSelect)
        {
            // Copies the current items, empties the list, keeps the newest MAX_ROWS by StartTime
            // and re-adds them, then selects the given item.
            var dList = new List<BaseResult>();

			// grab all the history items and clear the display grid
            foreach (BaseResult osr in lst.Items.ToArray())
            {
				dList.Add(osr);
			}
            lst.ClearItems();

            // The rows are re-added newest first, whatever order they had before.
            dList = dList.OrderByDescending(i => i.StartTime).Take(MAX_ROWS).ToList();

			lst.AddItems(dList, true);
            lst.SelectItem(itemToSelect);
		}

		#region IStatus Members

		public void Status(Priority pri, string msg)
		{
			// Prefixes each message with the control name so log lines can be told apart.
			Logger.Log(pri, String.Format("ReportDetailCtrl - {0}", msg));
		}

		#endregion

		#region Disposal Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblName = new System.Windows.Forms.Label();
			this.lblState = new System.Windows.Forms.Label();
			this.picState = new System.Windows.Forms.PictureBox();
			this.btnClearAlert = new System.Windows.Forms.Button();
			this.btnClearHistory = new System.Windows.Forms.Button();
			this.chkHideInfoResults = new System.Windows.Forms.CheckBox();
			this.lst = new BinaryComponents.SuperList.ListControl();
			this.btnExecuteReport = new System.Windows.Forms.Button();
			this.btnViewReport = new System.Windows.Forms.Button();
			this.txtShortMessage = new ServerManager.Lib.Forms.CBTextBox();
			this.txtLastActionDT = new ServerManager.Lib.Forms.CBTextBox();
			this.lblLastAction = new System.Windows.Forms.Label();
			this.txtNextTime = new ServerManager.Lib.Forms.CBTextBox();
			this.lblNextTime = new System.Windows.Forms.Label();
			this.txtLastTime = new ServerManager.Lib.Forms.CBTextBox();
			this.lblLastTime = new System.Windows.Forms.Label();
			this.txtCurrentSchedule = new ServerManager.Lib.Forms.CBTextBox();
			this.lblCurrentSchedule = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.picState)).BeginInit();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblName.AutoEllipsis = true;
			this.lblName.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.lblName.Location = new System.Drawing.Point(64, 16);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(560, 16);
			this.lblName.TabIndex = 20;
			// 
			// lblState
			// 
			this.lblState.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblState.AutoEllipsis = true;
			this.lblState.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.lblState.Location = new System.Drawing.Point(64, 40);
			this.lblState.Name = "lblState";
			this.lblState.Size = new System.Drawing.Size(280, 16);
			this.lblState.TabIndex = 21;
			// 
			// picState
			// 
			this.picState.Location = new System.Drawing.Point(16, 16);
			this.picState.Name = "picState";
			this.picState.Size = new System.Drawing.Size(48, 48);
			this.picState.TabIndex = 21;
			this.picState.TabStop = false;
			// 
			// btnClearAlert
			// 
			this.btnClearAlert.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnClearAlert.Enabled = false;
			this.btnClearAlert.Image = global::ServerManager.Lib.Properties.Resources.clear_alert;
			this.btnClearAlert.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnClearAlert.Location = new System.Drawing.Point(632, 80);
			this.btnClearAlert.Name = "btnClearAlert";
			this.btnClearAlert.Size = new System.Drawing.Size(160, 24);
			this.btnClearAlert.TabIndex = 2;
			this.btnClearAlert.Text = "Clear Alert";
			this.btnClearAlert.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnClearAlert.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnClearAlert.UseVisualStyleBackColor = true;
			this.btnClearAlert.Click += new System.EventHandler(this.btnClearAlert_Click);
			// 
			// btnClearHistory
			// 
			this.btnClearHistory.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnClearHistory.Image = global::ServerManager.Lib.Properties.Resources.clear;
			this.btnClearHistory.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnClearHistory.Location = new System.Drawing.Point(632, 104);
			this.btnClearHistory.Name = "btnClearHistory";
			this.btnClearHistory.Size = new System.Drawing.Size(160, 24);
			this.btnClearHistory.TabIndex = 3;
			this.btnClearHistory.Text = "Clear History";
			this.btnClearHistory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnClearHistory.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnClearHistory.UseVisualStyleBackColor = true;
			this.btnClearHistory.Click += new System.EventHandler(this.btnClearHistory_Click);
			// 
			// chkHideInfoResults
			// 
			this.chkHideInfoResults.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.chkHideInfoResults.AutoSize = true;
			this.chkHideInfoResults.Location = new System.Drawing.Point(656, 136);
			this.chkHideInfoResults.Name = "chkHideInfoResults";
			this.chkHideInfoResults.Size = new System.Drawing.Size(111, 17);
			this.chkHideInfoResults.TabIndex = 4;
			this.chkHideInfoResults.Text = "Only show failures";
			this.chkHideInfoResults.UseVisualStyleBackColor = true;
			this.chkHideInfoResults.CheckedChanged += new System.EventHandler(this.chkHideInfoResults_CheckedChanged);
			// 
			// lst
			// 
			this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lst.Location = new System.Drawing.Point(0, 160);
			this.lst.Name = "lst";
			this.lst.ShowCustomizeSection = false;
			this.lst.Size = new System.Drawing.Size(800, 440);
			this.lst.TabIndex = 6;
			this.lst.Resize += new System.EventHandler(this.lst_Resize);
			// 
			// btnExecuteReport
			// 
			this.btnExecuteReport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnExecuteReport.Image = global::ServerManager.Lib.Properties.Resources.execute;
			this.btnExecuteReport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnExecuteReport.Location = new System.Drawing.Point(632, 32);
			this.btnExecuteReport.Name = "btnExecuteReport";
			this.btnExecuteReport.Size = new System.Drawing.Size(160, 24);
			this.btnExecuteReport.TabIndex = 0;
			this.btnExecuteReport.Text = "Execute Now";
			this.btnExecuteReport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnExecuteReport.UseVisualStyleBackColor = true;
			this.btnExecuteReport.Click += new System.EventHandler(this.btnExecute_Click);
			// 
			// btnViewReport
			// 
			this.btnViewReport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnViewReport.Image = global::ServerManager.Lib.Properties.Resources.view_report;
			this.btnViewReport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnViewReport.Location = new System.Drawing.Point(632, 56);
			this.btnViewReport.Name = "btnViewReport";
			this.btnViewReport.Size = new System.Drawing.Size(160, 24);
			this.btnViewReport.TabIndex = 1;
			this.btnViewReport.Text = "View Report";
			this.btnViewReport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnViewReport.UseVisualStyleBackColor = true;
			this.btnViewReport.Click += new System.EventHandler(this.btnViewReport_Click);
			// 
			// txtShortMessage
			// 
			this.txtShortMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtShortMessage.Location = new System.Drawing.Point(16, 72);
			this.txtShortMessage.Multiline = true;
			this.txtShortMessage.Name = "txtShortMessage";
			this.txtShortMessage.ReadOnly = true;
			this.txtShortMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtShortMessage.Size = new System.Drawing.Size(328, 80);
			this.txtShortMessage.TabIndex = 7;
			// 
			// txtLastActionDT
			// 
			this.txtLastActionDT.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.txtLastActionDT.Location = new System.Drawing.Point(456, 120);
			this.txtLastActionDT.Name = "txtLastActionDT";
			this.txtLastActionDT.ReadOnly = true;
			this.txtLastActionDT.Size = new System.Drawing.Size(160, 20);
			this.txtLastActionDT.TabIndex = 15;
			// 
			// lblLastAction
			// 
			this.lblLastAction.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lblLastAction.AutoSize = true;
			this.lblLastAction.Location = new System.Drawing.Point(392, 123);
			this.lblLastAction.Name = "lblLastAction";
			this.lblLastAction.Size = new System.Drawing.Size(55, 13);
			this.lblLastAction.TabIndex = 14;
			this.lblLastAction.Text = "Last Error:";
			// 
			// txtNextTime
			// 
			this.txtNextTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.txtNextTime.Location = new System.Drawing.Point(456, 96);
			this.txtNextTime.Name = "txtNextTime";
			this.txtNextTime.ReadOnly = true;
			this.txtNextTime.Size = new System.Drawing.Size(160, 20);
			this.txtNextTime.TabIndex = 13;
			// 
			// lblNextTime
			// 
			this.lblNextTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lblNextTime.AutoSize = true;
			this.lblNextTime.Location = new System.Drawing.Point(365, 99);
			this.lblNextTime.Name = "lblNextTime";
			this.lblNextTime.Size = new System.Drawing.Size(82, 13);
			this.lblNextTime.TabIndex = 12;
			this.lblNextTime.Text = "Next Execution:";
			// 
			// txtLastTime
			// 
			this.txtLastTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.txtLastTime.Location = new System.Drawing.Point(456, 72);
			this.txtLastTime.Name = "txtLastTime";
			this.txtLastTime.ReadOnly = true;
			this.txtLastTime.Size = new System.Drawing.Size(160, 20);
			this.txtLastTime.TabIndex = 11;
			// 
			// lblLastTime
			// 
			this.lblLastTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lblLastTime.AutoSize = true;
			this.lblLastTime.Location = new System.Drawing.Point(367, 75);
			this.lblLastTime.Name = "lblLastTime";
			this.lblLastTime.Size = new System.Drawing.Size(80, 13);
			this.lblLastTime.TabIndex = 10;
			this.lblLastTime.Text = "Last Execution:";
			// 
			// txtCurrentSchedule
			// 
			this.txtCurrentSchedule.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.txtCurrentSchedule.Location = new System.Drawing.Point(456, 48);
			this.txtCurrentSchedule.Name = "txtCurrentSchedule";
			this.txtCurrentSchedule.ReadOnly = true;
			this.txtCurrentSchedule.Size = new System.Drawing.Size(160, 20);
			this.txtCurrentSchedule.TabIndex = 9;
			// 
			// lblCurrentSchedule
			// 
			this.lblCurrentSchedule.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lblCurrentSchedule.AutoSize = true;
			this.lblCurrentSchedule.Location = new System.Drawing.Point(355, 51);
			this.lblCurrentSchedule.Name = "lblCurrentSchedule";
			this.lblCurrentSchedule.Size = new System.Drawing.Size(92, 13);
			this.lblCurrentSchedule.TabIndex = 8;
			this.lblCurrentSchedule.Text = "Current Schedule:";
			// 
			// ReportDetailCtrl
			// 
			this.Controls.Add(this.txtLastActionDT);
			this.Controls.Add(this.lblLastAction);
			this.Controls.Add(this.txtNextTime);
			this.Controls.Add(this.lblNextTime);
			this.Controls.Add(this.txtLastTime);
			this.Controls.Add(this.lblLastTime);
			this.Controls.Add(this.txtCurrentSchedule);
			this.Controls.Add(this.lblCurrentSchedule);
			this.Controls.Add(this.txtShortMessage);
			this.Controls.Add(this.btnViewReport);
			this.Controls.Add(this.btnExecuteReport);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.picState);
			this.Controls.Add(this.lblState);
			this.Controls.Add(this.lst);
			this.Controls.Add(this.chkHideInfoResults);
			this.Controls.Add(this.btnClearAlert);
			this.Controls.Add(this.btnClearHistory);
			this.Name = "ReportDetailCtrl";
			this.Size = new System.Drawing.Size(800, 600);
			((System.ComponentModel.ISupportInitialize)(this.picState)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Custom Drawing

		/// <summary>
		/// Overrides the section factory to create the image cell section for the
		/// image column
		/// </summary>
		private class HistorySectionFactory : SectionFactory
		{
			public override CellSection CreateCellSection(ISectionHost host,
				HeaderColumnSection hcs, object item)
			{
				// The name "img" must match the name given to imgColumn in the constructor. Every
				// other column gets the default text cell.
				if (hcs.Column.Name == "img")
				{
					return new ImageCellSection(host, hcs, item);
				}
				return new CellSection(host, hcs, item);
			}
		}

		/// <summary>
		/// Paints an icon on the left hand side of the list.
		/// </summary>
		private class ImageCellSection : CellSection
		{
			public ImageCellSection(ISectionHost host, HeaderColumnSection hcs,
				object item) : base(host, hcs, item) {}

			public override void Paint(GraphicsSettings gs, Rectangle clipRect)
			{
				Icon iconToDraw = null;
				// Maps the row's state to a small icon. Disabled, Initialized, Idle and Running
				// all share the information icon.
				switch (((BaseResult)Item).ReportState)
				{
					case ReportStates.Disabled:
					case ReportStates.Initialized:
					case ReportStates.Idle:
						iconToDraw = Resources.information;
						break;
					case ReportStates.Running:
						iconToDraw = Resources.information;
						break;
					case ReportStates.Clear:
						iconToDraw = Resources.state_clear;
						break;
					case ReportStates.Error:
						iconToDraw = Resources.error;
						break;
				}

				// Draws the icon 2 pixels in from the left edge of the cell, at the cell's top.
				gs.Graphics.DrawIcon(iconToDraw, 
					this.HostBasedRectangle.X + 2,
					this.HostBasedRectangle.Y);
			}
		}
		#endregion
	}
}
