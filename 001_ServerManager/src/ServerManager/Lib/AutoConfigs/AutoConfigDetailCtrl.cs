/*
 * Shows the status and run history of one auto config in a WinForms control, with all data coming
 * through the IPC client held by the config's Dats. Initialize must run first. It fetches the
 * state over IPC, or builds a blank local state when Id is not positive. It then fills the labels
 * and the history grid and subscribes to completion events for that Id. Completion events may
 * arrive on another thread, so they are re-posted to the UI thread, replace the state field,
 * refresh the labels and append a history row. The list is trimmed to the newest MAX_ROWS once it
 * passes 1250. Close undoes the subscription and saves the grid layout to a per-user XML file,
 * which the constructor reloads.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Security;

#endregion

namespace ServerManager.Lib.AutoConfigs
{
    /// <summary>
    /// Implements IStatus so status messages go to the logger prefixed with the control's name.
    /// </summary>
    public class AutoConfigDetailCtrl : CBCtrl, IStatus
    {
        #region Members

        /// <summary>
        /// Keeps the exact delegate that Initialize attached so Close can detach it. While it is
        /// null, no subscription exists, which stops a repeated Initialize from subscribing twice.
        /// </summary>
        private IpcClient.OnAutoConfigCompleteHandler onAutoConfigComplete;
        /// <summary>
        /// Latest state snapshot, replaced whole by completion events and read by PopulateControls.
        /// It is null until Initialize runs.
        /// </summary>
        private AutoConfigStateDat state;
        /// <summary>
        /// Used both as the row limit requested from the server and as the row count kept after
        /// truncation.
        /// </summary>
        private const int MAX_ROWS = 1000;
        private const int TICKS_PER_SECOND = 10000000; // ticks/second

        #endregion Members

        #region Fields
        private AutoConfigCfg autoConfigCfg;
        private Column imgColumn;
        private Column timeColumn;
        private Column messageColumn;
        /// <summary>
        /// Assigned only in Initialize. A non-null value is what Initialized and Close test.
        /// </summary>
        private Dats dats;
        #endregion Fields

        #region Controls

        private IContainer components = null;
        private CheckBox chkHideInfoResults;
        private ListControl lst;
        private Label lblName;
        private Label lblState;
        private PictureBox picState;
        private Button btnClearAlert;
        private Button btnClearHistory;
        private Button btnExecute;
        private Button btnExecuteLocal;
        private CBTextBox txtLastActionDT;
        private Label lblLastAction;
        private CBTextBox txtNextTime;
        private Label lblNextTime;
        private CBTextBox txtLastTime;
        private Label lblLastTime;
        private CBTextBox txtCurrentSchedule;
        private Label lblCurrentSchedule;
        private CBTextBox txtShortMessage;

        #endregion Controls

        public AutoConfigDetailCtrl()
        {
            InitializeComponent();
            lst.ShowCustomizeSection = false;
            lst.SectionFactory = new HistorySectionFactory();

            #region Add columns

            // The cell value is the row state cast to AutoConfigStates. ImageCellSection paints an
            // icon for it instead of text.
            imgColumn = new Column("img", string.Empty, 20, item => (AutoConfigStates)((BaseResult)item).State)
            {
                IsFixedWidth = true
            };
            timeColumn = new Column("time", "Date and Time", 150, item => ((BaseResult)item).StartTime);
            // The message column takes the width left over, using the same formula as lst_Resize.
            // For example, a client width of 800 minus 20, minus 150, minus a 17-pixel scroll bar
            // gives 613.
            messageColumn = new Column("msg", "Message", 310, item => ((BaseResult)item).Message)
            {
                WrapText = true,
                VerticalAlignment = VerticalAlignment.Top,
                Width = lst.ClientSize.Width - imgColumn.Width - timeColumn.Width - SystemInformation.VerticalScrollBarWidth
            };
            // Sorting is off on every column, so rows stay in the order they were added.
            imgColumn.SortOrder = SortOrder.None;
            timeColumn.SortOrder = SortOrder.None;
            messageColumn.SortOrder = SortOrder.None;

            lst.Columns.Add(imgColumn);
            lst.Columns.Add(timeColumn);
            lst.Columns.Add(messageColumn);

            #endregion

            // Restores the saved grid layout only after the columns exist. Close writes the same
            // file.
            lst.DeSerializeState(HistoryFileCtrlFileName);
        }

        /// <summary>
        /// An Id above zero marks a config the server knows. Otherwise the state is built locally,
        /// no history is fetched and no subscription is made.
        /// </summary>
        public void Initialize(AutoConfigCfg autoConfigCfg)
        {
            dats = autoConfigCfg.Dats;
            this.autoConfigCfg = autoConfigCfg;
            if (autoConfigCfg.Id > 0)
                state = dats.IpcClient.GetAutoConfigStateDat(autoConfigCfg);
            else
                state = new AutoConfigStateDat(autoConfigCfg);
            PopulateControls();
            PopulateHistory();

            if (autoConfigCfg.Id > 0 && onAutoConfigComplete == null)
            {
                onAutoConfigComplete = IpcClient_OnAutoConfigComplete;
                dats.IpcClient.OnAutoConfigComplete += onAutoConfigComplete;
                dats.IpcClient.SubscribeToAutoConfigComplete(autoConfigCfg.Id);
            }
        }

        public bool Initialized
        {
            get { return dats != null; }
        }

        /// <summary>
        /// Does nothing when Initialize never ran, because dats would still be null.
        /// </summary>
        public override void Close()
        {
            if (dats != null) // if unitialized object bail...
            {
                if (autoConfigCfg != null)
                {
                    dats.IpcClient.UnSubscribeFromAutoConfigComplete(autoConfigCfg.Id);
                }
                if (onAutoConfigComplete != null)
                {
                    dats.IpcClient.OnAutoConfigComplete -= onAutoConfigComplete;
                    onAutoConfigComplete = null;
                }
                lst.SerializeState(HistoryFileCtrlFileName);
            }
        }

        /// <summary>
        /// Swaps in a new config object and redraws the labels. It refetches neither state nor
        /// history and leaves the subscription as it is.
        /// </summary>
        public void SynchronizePointerObject(AutoConfigCfg autoConfigCfg)
        {
            this.autoConfigCfg = autoConfigCfg;
            PopulateControls();
        }

        /// <summary>
        /// Stamps the update with the local clock rather than with a time carried in data.
        /// </summary>
        public void OnAutoConfigStateUpdated(AutoConfigStateUpdateData data)
        {
            this.SetAutoConfigState(DateTime.Now, data.AutoConfigState, data.Message);
        }

        /// <summary>
        /// Clear Alert is enabled only for states outside the five listed, such as Error.
        /// </summary>
        private void SetAutoConfigState(DateTime dt, AutoConfigStates autoConfigState, string message)
        {
            PopulateImage(autoConfigState);
            lblState.Text = "Status: " + autoConfigState;
            txtShortMessage.Text = string.Format("{0}\r\n{1}", dt, message);
            btnClearAlert.Enabled = autoConfigState != AutoConfigStates.Disabled &&
                                     autoConfigState != AutoConfigStates.Initialized &&
                                     autoConfigState != AutoConfigStates.Idle &&
                                     autoConfigState != AutoConfigStates.Running &&
                                     autoConfigState != AutoConfigStates.Clear;
        }

        private void btnClearAlert_Click(object sender, EventArgs e)
        {
            try
            {
                ClearAlert();
            }
            catch (Exception x)
            {
                CBMessageBox.Show(x);
            }
        }

        /// <summary>
        /// Refuses to run unsaved edits, because the execute request sends the config as saved.
        /// </summary>
        private void btnExecute_Click(object sender, EventArgs e)
        {
            try
            {
                if (autoConfigCfg.IsDirty)
                    throw new Exception("Please save your changes prior to testing.");
                dats.IpcClient.Execute(autoConfigCfg);
                CBMessageBox.ShowInformation(string.Format(Resources.STR_EXECUTED_AUTO_CONFIG, autoConfigCfg));
            }
            catch (Exception x)
            {
                CBMessageBox.Show(x);
            }
        }

        /// <summary>
        /// Runs the config in a modal dialog through a local background worker, not through the IPC
        /// client.
        /// </summary>
        private void btnExecuteV_Click(object sender, EventArgs e)
        {
            try
            {
                new AutoConfigBackgroundStatusForm(new AutoConfigBackgroundWorker(autoConfigCfg)).ShowDialog();
            }
            catch (Exception x)
            {
                CBMessageBox.Show(x);
            }
        }

        /// <summary>
        /// This can fire while InitializeComponent lays out the control, before the constructor has
        /// created messageColumn. The catch absorbs that case.
        /// </summary>
        private void lst_Resize(object sender, EventArgs e)
        {
            try
            {
                messageColumn.Width = lst.ClientSize.Width - imgColumn.Width - timeColumn.Width - SystemInformation.VerticalScrollBarWidth;
            }
            catch (Exception)
            {
                // ignored
            }
        }

        #region Methods

        private void ClearAlert()
        {
            dats.IpcClient.ClearAlert(autoConfigCfg);
        }

        private void ClearHistory()
        {
            // A new config has no records on the server to delete.
            if (autoConfigCfg.IsNew)
                throw new Exception("Unable to delete history records for new autoConfigs.");

            dats.IpcClient.ClearHistory(autoConfigCfg);
        }

        private List<BaseResult> GetHistory(bool hideInfoResults, int maxRows)
        {
            // Returns null for a new config. PopulateHistory treats null like an empty list.
            return autoConfigCfg.IsNew ? null : dats.IpcClient.GetHistory(autoConfigCfg, hideInfoResults, maxRows);
        }

        /// <summary>
        /// A disabled config takes priority over the server state and shows its DisabledTime. The
        /// else branch needs state to be set, so this must follow Initialize.
        /// </summary>
        protected void PopulateControls()
        {
            if (autoConfigCfg == null) return;
            lblName.Text = autoConfigCfg.Name;
            if (!autoConfigCfg.EnableDisableCfg.Enabled || autoConfigCfg.EnableDisableCfg.Disabled)
                SetAutoConfigState(autoConfigCfg.EnableDisableCfg.DisabledTime, AutoConfigStates.Disabled,
                                   autoConfigCfg.EnableDisableCfg.EnabledStateString);
            else
                SetAutoConfigState(state.Result.StartTime, state.AutoConfigState,
                                   state.Message);

            ScheduleCfg cfg = dats.SchedulesDat.GetItem(autoConfigCfg.ScheduleId);
            txtCurrentSchedule.Text = cfg == null ? Resources.STR_NO_SCHEDULE_ASSIGNED : cfg.ToString();

            // A tick count of zero means the event never happened. Last and next execution then
            // show "N/A", and the last action shows blank.
            txtLastTime.Text = state.LastTimeExecuted == 0 ? "N/A" : state.LastTimeExecutedDT.ToString();
            txtNextTime.Text = state.NextTimeExecute == 0 ? "N/A" : new DateTime(state.NextTimeExecute).ToString();
            txtLastActionDT.Text = state.LastTimeActionsFired == 0 ? string.Empty : state.LastTimeActionsFiredDT.ToString();

            // Id 0 marks an unsaved config, so the server-side actions are turned off.
            btnExecute.Enabled = autoConfigCfg.Id != 0;
            btnExecuteLocal.Enabled = autoConfigCfg.Id != 0;
            btnClearHistory.Enabled = autoConfigCfg.Id != 0;
        }

        /// <summary>
        /// A state without a case leaves the previous image in place.
        /// </summary>
        private void PopulateImage(AutoConfigStates state)
        {
            switch (state)
            {
                case AutoConfigStates.Disabled:
                    picState.Image = Resources.disabled_48;
                    break;

                case AutoConfigStates.Initialized:
                    picState.Image = Resources.initialized_48;
                    break;

                case AutoConfigStates.Idle:
                    picState.Image = Resources.idle_48;
                    break;

                case AutoConfigStates.Running:
                    picState.Image = Resources.running_48;
                    break;

                case AutoConfigStates.Clear:
                    picState.Image = Resources.state_clear_48;
                    break;

                case AutoConfigStates.Error:
                    picState.Image = Resources.error_48;
                    break;
            }
        }

        /// <summary>
        /// Selects whichever end of the list is newer, so it works whatever order the server
        /// returns. For example, if the first row is 10:00 and the last is 09:00, the first row is
        /// selected.
        /// </summary>
        private void PopulateHistory()
        {
            lst.ClearItems();
            List<BaseResult> results = GetHistory(chkHideInfoResults.Checked, MAX_ROWS);
            if (results != null && results.Count > 0)
            {
                lst.AddItems(results);
                BaseResult lastItem = results[results.Count - 1];
                BaseResult firstItem = results[0];
                
                lst.SelectItem(lastItem.StartTime > firstItem.StartTime ? lastItem : firstItem);
            }
        }

        #endregion
        #region Eventing

        private void chkHideInfoResults_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Refresh repaints so the wait cursor appears before the blocking IPC call. The
                // cursor is reset after the catch in both outcomes.
                Cursor = Cursors.WaitCursor;
                Refresh();
                PopulateHistory();
            }
            catch (Exception x)
            {
                CBMessageBox.Show(x);
            }
            Cursor = Cursors.Default;
        }

        private void btnClearHistory_Click(object sender, EventArgs e)
        {
            try
            {
                // The local list is cleared only after the server call succeeds. If the call
                // throws, the existing rows stay.
                if (DialogResult.Yes == CBMessageBox.AskQuestion(Resources.CONFIRM_CLEAR_HISTORY))
                {
                    Cursor = Cursors.WaitCursor;
                    Refresh();
                    ClearHistory();
                    lst.ClearItems();
                }

            }
            catch (Exception x)
            {
                CBMessageBox.Show(x);
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// One file per user, shared by every instance of this control.
        /// </summary>
        private string HistoryFileCtrlFileName
        {
            get
            {
                return FileSystemHelper.UserApplicationDataPath + @"\AutoConfigHistoryListViewCtrl.xml";
            }
        }


        #region IpcClient - OnAutoConfigComplete

        private void IpcClient_OnAutoConfigComplete(object sender, AutoConfigStateDat updatedState)
        {
			// Ignores events for other configs. When called off the UI thread, it re-posts itself
			// with the same arguments, and the else branch runs on the UI thread.
			if(updatedState.AutoConfigCfg.Id == autoConfigCfg.Id)
			{
				if (InvokeRequired)
				{
					BeginInvoke(new IpcClient.OnAutoConfigCompleteHandler(IpcClient_OnAutoConfigComplete),
						new[] { sender, updatedState });
				}
				else
				{
					try
					{
						state = updatedState;
						PopulateControls();

                        // By this point the state and labels are already updated. Only the history
                        // row is skipped for Idle results when failures-only is checked.
                        if (chkHideInfoResults.Checked && state.Result.AutoConfigState == AutoConfigStates.Idle)
                            return; // no need to update the history..

						lst.AddItem(state.Result);
						// The 250-row slack means trimming happens rarely, not on every add. For
						// example, at 1251 rows the list is cut back to the 1000 newest.
						if(lst.Items.Count > 1250 )
						{
							TruncateListViewItems(state.Result);
						}
					}
					catch (Exception x)
					{
						CBMessageBox.Show(x);
					}
				}
			}
        }

        #endregion

        #region IpcClient - OnAutoConfigLog

        /// <summary>
        /// Follows the same filter-and-marshal pattern as the completion handler, but builds a new
        /// result row from the state and message.
        /// </summary>
        private void IpcClient_OnAutoConfigLog(object sender,
                                            AutoConfigCfg autoConfigCfg, AutoConfigStates autoConfigState, string message)
        {
            if (this.autoConfigCfg.Id == autoConfigCfg.Id)
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new IpcClient.OnAutoConfigLogHandler(IpcClient_OnAutoConfigLog),
                                new[] { sender, autoConfigCfg, autoConfigState, message });
                }
                else
                {
                    try
                    {
                        // if we're only showing failure results and this is a success..dont' add to the history
                        if (chkHideInfoResults.Checked && autoConfigState == AutoConfigStates.Idle)
                            return;
                        AutoConfigResult result = new AutoConfigResult(autoConfigState, message);
                        lst.AddItem(result);

                        if (lst.Items.Count > 1250)
                        {
                            TruncateListViewItems(result);
                        }
                    }
                    catch (Exception x)
                    {
                        CBMessageBox.Show(x);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Copies the rows, orders them by StartTime with the newest first and keeps MAX_ROWS of
        /// them. The rebuilt list is therefore newest-first whatever order it had before.
        /// </summary>
        private void TruncateListViewItems(AutoConfigResult itemToSelect)
        {
            List<BaseResult> list = new List<BaseResult>();
            foreach (BaseResult item in lst.Items.ToArray())
            {
                list.Add(item);
            }
            list = list.OrderByDescending(i => i.StartTime).Take(AutoConfigDetailCtrl.MAX_ROWS).ToList();
            lst.ClearItems();
            lst.AddItems(list);
            lst.SelectItem(itemToSelect);
        }

        #endregion
        /// <summary>
        /// Builds an ImageCellSection only for the column named "img". Every other column gets the
        /// plain text cell.
        /// </summary>
        private class HistorySectionFactory : SectionFactory
        {
            public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            {
                return hcs.Column.Name == "img" ? new ImageCellSection(host, hcs, item) : 
                                                  new CellSection(host, hcs, item);
            }
        }

        private class ImageCellSection : CellSection
        {
            public ImageCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
                : base(host, hcs, item)
            {
            }

            /// <summary>
            /// Disabled, Initialized, Idle and Running all share the information icon. The icon is
            /// drawn 2 pixels in from the cell's left edge.
            /// </summary>
            public override void Paint(GraphicsSettings gs, Rectangle clipRect)
            {
                Icon icon = null;
                switch ((AutoConfigStates)((BaseResult)Item).State)
                {
                    case AutoConfigStates.Disabled:
                    case AutoConfigStates.Initialized:
                    case AutoConfigStates.Idle:
                        icon = Resources.information;
                        break;

                    case AutoConfigStates.Running:
                        icon = Resources.information;
                        break;

                    case AutoConfigStates.Clear:
                        icon = Resources.state_clear;
                        break;

                    case AutoConfigStates.Error:
                        icon = Resources.error;
                        break;
                }
                gs.Graphics.DrawIcon(icon, HostBasedRectangle.X + 2, HostBasedRectangle.Y);
            }
        }
        public void Status(Priority pri, string msg)
        {
            Logger.Log(pri, String.Format("AutoConfigDetailCtrl - {0}", msg));
        }

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer container, then defers to the base control.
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
        /// Designer layout. btnClearAlert starts disabled until SetAutoConfigState enables it.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.lblState = new Label();
            this.picState = new PictureBox();
            this.btnClearAlert = new Button();
            this.btnClearHistory = new Button();
            this.chkHideInfoResults = new CheckBox();
            this.lst = new ListControl();
            this.btnExecute = new Button();
            this.btnExecuteLocal = new Button();
            this.txtLastActionDT = new CBTextBox();
            this.lblLastAction = new Label();
            this.txtNextTime = new CBTextBox();
            this.lblNextTime = new Label();
            this.txtLastTime = new CBTextBox();
            this.lblLastTime = new Label();
            this.txtCurrentSchedule = new CBTextBox();
            this.lblCurrentSchedule = new Label();
            this.txtShortMessage = new CBTextBox();
            ((ISupportInitialize)(this.picState)).BeginInit();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblName.AutoEllipsis = true;
            this.lblName.Font = new Font("Arial", 10F, FontStyle.Bold);
            this.lblName.Location = new Point(64, 16);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(560, 16);
            this.lblName.TabIndex = 0;
            // 
            // lblState
            // 
            this.lblState.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblState.AutoEllipsis = true;
            this.lblState.Font = new Font("Arial", 10F, FontStyle.Bold);
            this.lblState.Location = new Point(64, 40);
            this.lblState.Name = "lblState";
            this.lblState.Size = new Size(280, 16);
            this.lblState.TabIndex = 1;
            // 
            // picState
            // 
            this.picState.Location = new Point(16, 16);
            this.picState.Name = "picState";
            this.picState.Size = new Size(48, 48);
            this.picState.TabIndex = 21;
            this.picState.TabStop = false;
            // 
            // btnClearAlert
            // 
            this.btnClearAlert.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnClearAlert.Enabled = false;
            this.btnClearAlert.Image = Resources.clear_alert;
            this.btnClearAlert.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnClearAlert.Location = new Point(632, 80);
            this.btnClearAlert.Name = "btnClearAlert";
            this.btnClearAlert.Size = new Size(160, 24);
            this.btnClearAlert.TabIndex = 2;
            this.btnClearAlert.Text = "Clear Alert";
            this.btnClearAlert.TextAlign = ContentAlignment.MiddleLeft;
            this.btnClearAlert.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnClearAlert.UseVisualStyleBackColor = true;
            this.btnClearAlert.Click += new EventHandler(this.btnClearAlert_Click);
            // 
            // btnClearHistory
            // 
            this.btnClearHistory.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnClearHistory.Image = Resources.clear;
            this.btnClearHistory.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnClearHistory.Location = new Point(632, 104);
            this.btnClearHistory.Name = "btnClearHistory";
            this.btnClearHistory.Size = new Size(160, 24);
            this.btnClearHistory.TabIndex = 3;
            this.btnClearHistory.Text = "Clear History";
            this.btnClearHistory.TextAlign = ContentAlignment.MiddleLeft;
            this.btnClearHistory.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnClearHistory.UseVisualStyleBackColor = true;
            this.btnClearHistory.Click += new EventHandler(this.btnClearHistory_Click);
            // 
            // chkHideInfoResults
            // 
            this.chkHideInfoResults.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.chkHideInfoResults.AutoSize = true;
            this.chkHideInfoResults.Location = new Point(656, 136);
            this.chkHideInfoResults.Name = "chkHideInfoResults";
            this.chkHideInfoResults.Size = new Size(111, 17);
            this.chkHideInfoResults.TabIndex = 4;
            this.chkHideInfoResults.Text = "Only show failures";
            this.chkHideInfoResults.UseVisualStyleBackColor = true;
            this.chkHideInfoResults.CheckedChanged += new EventHandler(this.chkHideInfoResults_CheckedChanged);
            // 
            // lst
            // 
            this.lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lst.BorderStyle = BorderStyle.Fixed3D;
            this.lst.Location = new Point(0, 160);
            this.lst.Name = "lst";
            this.lst.ShowCustomizeSection = false;
            this.lst.Size = new Size(800, 448);
            this.lst.TabIndex = 6;
            this.lst.Resize += new EventHandler(this.lst_Resize);
            // 
            // btnExecute
            // 
            this.btnExecute.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnExecute.Image = Resources.execute;
            this.btnExecute.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnExecute.Location = new Point(632, 32);
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.Size = new Size(160, 24);
            this.btnExecute.TabIndex = 0;
            this.btnExecute.Text = "Execute Now";
            this.btnExecute.TextAlign = ContentAlignment.MiddleLeft;
            this.btnExecute.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnExecute.UseVisualStyleBackColor = true;
            this.btnExecute.Click += new EventHandler(this.btnExecute_Click);
            // 
            // btnExecuteLocal
            // 
            this.btnExecuteLocal.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnExecuteLocal.Image = Resources.execute_verbose;
            this.btnExecuteLocal.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnExecuteLocal.Location = new Point(632, 56);
            this.btnExecuteLocal.Name = "btnExecuteLocal";
            this.btnExecuteLocal.Size = new Size(160, 24);
            this.btnExecuteLocal.TabIndex = 1;
            this.btnExecuteLocal.Text = "Execute Now (Verbose)";
            this.btnExecuteLocal.TextAlign = ContentAlignment.MiddleLeft;
            this.btnExecuteLocal.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnExecuteLocal.UseVisualStyleBackColor = true;
            this.btnExecuteLocal.Click += new EventHandler(this.btnExecuteV_Click);
            // 
            // txtLastActionDT
            // 
            this.txtLastActionDT.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtLastActionDT.Location = new Point(456, 120);
            this.txtLastActionDT.Name = "txtLastActionDT";
            this.txtLastActionDT.ReadOnly = true;
            this.txtLastActionDT.Size = new Size(160, 20);
            this.txtLastActionDT.TabIndex = 15;
            // 
            // lblLastAction
            // 
            this.lblLastAction.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblLastAction.AutoSize = true;
            this.lblLastAction.Location = new Point(392, 123);
            this.lblLastAction.Name = "lblLastAction";
            this.lblLastAction.Size = new Size(55, 13);
            this.lblLastAction.TabIndex = 14;
            this.lblLastAction.Text = "Last Error:";
            // 
            // txtNextTime
            // 
            this.txtNextTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtNextTime.Location = new Point(456, 96);
            this.txtNextTime.Name = "txtNextTime";
            this.txtNextTime.ReadOnly = true;
            this.txtNextTime.Size = new Size(160, 20);
            this.txtNextTime.TabIndex = 13;
            // 
            // lblNextTime
            // 
            this.lblNextTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblNextTime.AutoSize = true;
            this.lblNextTime.Location = new Point(365, 99);
            this.lblNextTime.Name = "lblNextTime";
            this.lblNextTime.Size = new Size(82, 13);
            this.lblNextTime.TabIndex = 12;
            this.lblNextTime.Text = "Next Execution:";
            // 
            // txtLastTime
            // 
            this.txtLastTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtLastTime.Location = new Point(456, 72);
            this.txtLastTime.Name = "txtLastTime";
            this.txtLastTime.ReadOnly = true;
            this.txtLastTime.Size = new Size(160, 20);
            this.txtLastTime.TabIndex = 11;
            // 
            // lblLastTime
            // 
            this.lblLastTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblLastTime.AutoSize = true;
            this.lblLastTime.Location = new Point(367, 75);
            this.lblLastTime.Name = "lblLastTime";
            this.lblLastTime.Size = new Size(80, 13);
            this.lblLastTime.TabIndex = 10;
            this.lblLastTime.Text = "Last Execution:";
            // 
            // txtCurrentSchedule
            // 
            this.txtCurrentSchedule.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtCurrentSchedule.Location = new Point(456, 48);
            this.txtCurrentSchedule.Name = "txtCurrentSchedule";
            this.txtCurrentSchedule.ReadOnly = true;
            this.txtCurrentSchedule.Size = new Size(160, 20);
            this.txtCurrentSchedule.TabIndex = 9;
            // 
            // lblCurrentSchedule
            // 
            this.lblCurrentSchedule.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblCurrentSchedule.AutoSize = true;
            this.lblCurrentSchedule.Location = new Point(355, 51);
            this.lblCurrentSchedule.Name = "lblCurrentSchedule";
            this.lblCurrentSchedule.Size = new Size(92, 13);
            this.lblCurrentSchedule.TabIndex = 8;
            this.lblCurrentSchedule.Text = "Current Schedule:";
            // 
            // txtShortMessage
            // 
            this.txtShortMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtShortMessage.Location = new Point(16, 72);
            this.txtShortMessage.Multiline = true;
            this.txtShortMessage.Name = "txtShortMessage";
            this.txtShortMessage.ReadOnly = true;
            this.txtShortMessage.ScrollBars = ScrollBars.Vertical;
            this.txtShortMessage.Size = new Size(328, 80);
            this.txtShortMessage.TabIndex = 7;
            // 
            // AutoConfigDetailCtrl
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
            this.Controls.Add(this.btnExecute);
            this.Controls.Add(this.btnExecuteLocal);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.picState);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.lst);
            this.Controls.Add(this.chkHideInfoResults);
            this.Controls.Add(this.btnClearAlert);
            this.Controls.Add(this.btnClearHistory);
            this.Name = "AutoConfigDetailCtrl";
            this.Size = new Size(800, 600);
            ((ISupportInitialize)(this.picState)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
