/*
 * Shows the most frequent event log entries for one repository log over a chosen date range, with
 * the query run on a background worker. Initialize stores the data access object and the log, then
 * runs Execute at once, and the Query button runs Execute again. Execute takes a snapshot of the
 * date criteria and count, shows the waiting control and starts a new BackgroundWorker whose
 * DoWork fetches the summary through the IPC client. DoWork sends either the result list or the
 * caught exception through ReportProgress, and ProgressChanged, raised on the UI thread, either
 * fills the list or shows the error text. The list's column layout is loaded from a per-user XML
 * file on the first successful result and written back by SaveSettings.
 */
#region Imports

using System.ComponentModel;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using ServerManager.Lib.DateTimeRange;
using ServerManager.Lib.Security;
using ServerManager.Lib.History;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Data;


#endregion

namespace ServerManager.Lib.Logs.EventLogs
{
    /// <summary>
    /// This control displays a summary of the most frequent event log entries.
    /// </summary>
    public class EventLogEntrySummaryCtrl : CBCtrl
    {
        /// <summary>
        /// Data access object whose IPC client DoWork uses to run the summary query; it is set by
        /// Initialize.
        /// </summary>
        ServerManager.Lib.Dat.Dats dats;

        /// <summary>
        /// The asynchronous worker thread.
        /// </summary>
        BackgroundWorker t;

        /// <summary>
        /// The date range criteria.
        /// </summary>
        DateCriteriaCfg dtCfg;

        /// <summary>
        /// The maximum number of items to return.
        /// </summary>
        int maxItems;

        /// <summary>
        /// The range as a string.
        /// </summary>
        string rangeString;

        /// <summary>
        /// The record to query.
        /// </summary>
        ServerManager.Lib.LogRepository.RepositoryEventLogId repLog;

        /// <summary>
        /// Flag to indicate if the controls have been initialized.
        /// </summary>
        bool initialized = false;

        #region Component Designer generated code
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlDetail;
        private System.Windows.Forms.Label lblTopEventsHelp;
        private System.Windows.Forms.Label lblCount2;
        private System.Windows.Forms.NumericUpDown numCount;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.Button btnQuery;
        private ServerManager.Lib.DateTimeRange.DateTimeRangeCtrl dtRangeCtrl;
        private ServerManager.Lib.Forms.WaitingCtrl waitCtrl;
        private EventLogTopEventsListCtrl lst;
        #endregion

        /// <summary>
        /// Construct this control.
        /// </summary>
        public EventLogEntrySummaryCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initialize this control
        /// </summary>
        /// <param name="dats">The data access object.</param>
        /// <param name="repLog">The event log to query.</param>
        public void Initialize(
            ServerManager.Lib.Dat.Dats dats,
            ServerManager.Lib.LogRepository.RepositoryEventLogId repLog)
        {
            this.dats = dats;
            this.repLog = repLog;
            // Both fields must be assigned before Execute, because DoWork reads dats and repLog on
            // the worker thread.
            this.Execute();
        }

        /// <summary>
        /// Save user settings.
        /// </summary>
        public void SaveSettings()
        {
            // Writes the list layout to the same file that ProgressChanged loads once, after the
            // first successful result.
            lst.SerializeState(this.ListViewFileName);
        }

        /// <summary>
        /// Return the list view serialization file name.
        /// </summary>
        private string ListViewFileName
        {
            // The result is the per-user application data folder followed by "\TopEventsCtrl.xml".
            get { return string.Format("{0}\\TopEventsCtrl.xml", IO.FileSystemHelper.UserApplicationDataPath); }
        }

        /// <summary>
        /// Event called when the query button is clicked.
        /// </summary>
        /// <param name="sender">The sending object.</param>
        /// <param name="e">Empty event arguments.</param>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                this.Execute();
            }
            catch (Exception ex)
            {
                // This only catches errors raised while the query is being started. Errors from
                // the query itself reach the waiting control through ProgressChanged.
                ServerManager.Lib.Forms.CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Execute the report.
        /// </summary>
        public void Execute()
        {
            // Only one query runs at a time. A click while the worker is busy is dropped, not
            // queued.
            if (this.t != null && this.t.IsBusy)
            {
                return;
            }

            this.waitCtrl.Wait(true);

            // The criteria are read here on the UI thread and kept in fields, so the worker uses
            // the values from the moment Query was pressed.
            dtCfg = this.dtRangeCtrl.CalculateDateCriteriaCfg();
            rangeString = dtCfg.ToString();
            maxItems = (int)this.numCount.Value;

            // A new worker is created for each run, so handlers are never attached twice to the
            // same instance.
            this.t = new BackgroundWorker();
            t.DoWork += new DoWorkEventHandler(DoWork);
            t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
            // This is required because both the result and any error are returned through
            // ReportProgress, not through RunWorkerCompleted.
            t.WorkerReportsProgress = true;
            t.RunWorkerAsync();
        }

        /// <summary>
        /// Event called when the thread does some work.
        /// </summary>
        /// <param name="sender">Sending object.</param>
        /// <param name="e">Empty event arguments.</param>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                /* Compile the event summary */
                ServerManager.Lib.Data.DataProviderCfg dpCfg = this.repLog.DataProviderCfg;

                // numCount has a minimum of 1 and the default NumericUpDown maximum of 100, so the
                // cast to UInt16 cannot overflow.
                List<SourceIdentifier> l = dats.IpcClient.GetEventLogEventSummary(
                    dpCfg,
                    this.repLog.Host,
                    this.repLog.Log,
                    this.dtCfg.After,
                    this.dtCfg.Before,
                    (UInt16)this.numCount.Value);

                /* Nothing returned? */
                if (l == null || l.Count == 0)
                {
                    if (l.Count == 0)
                    {
                        // An empty result is raised as an exception so that the catch below turns
                        // it into a message in the waiting control.
                        throw new Exception(string.Format(
                            "No entries found between {0}.", this.dtCfg));
                    }
                }

                /* Send the data back to the process thread. */
                t.ReportProgress(100, l);
            }
            catch (Exception ex)
            {
                /* Send the exception back to the process thread. */
                t.ReportProgress(100, ex);
            }
        }

        /// <summary>
        /// Event called when the thread reports its result.
        /// </summary>
        /// <param name="sender">Sending object.</param>
        /// <param name="e">Progress event arguments.</param>
        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // UserState holds either the result list or an Exception, so the result is tested
                // first and the exception second.
                List<SourceIdentifier> l = e.UserState as List<SourceIdentifier>;

                if (l != null)
                {
                    // For example, counts of 5, 3 and 2 give total 10 and max 5, and every item
                    // receives these two values along with its own count.
                    int total = 0;
                    int max = 0;

                    foreach (SourceIdentifier sId in l)
                    {
                        total += sId.Count;
                        max = System.Math.Max(max, sId.Count);
                    }

                    List<SourceIdentifierItem> items = new List<SourceIdentifierItem>();

                    foreach (SourceIdentifier sId in l)
                    {
                        items.Add(new SourceIdentifierItem(sId, total, max));
                    }

                    /* Deserialize the state of any views that have been stored. */
                    if (!this.initialized)
                    {
                        // The flag is set before loading, so the saved layout is read only once
                        // for the life of the control, even if the load fails.
                        this.initialized = true;
                        lst.DeSerializeState(this.ListViewFileName);
                    }

                    // The detail panel starts hidden and appears only after a successful result.
                    this.pnlDetail.Visible = true;
                    this.waitCtrl.Complete();

                    lst.AddItems(items, true);
                    lst.SizeColumnsToFit();
                }
                else
                {
                    Exception ex = e.UserState as Exception;

                    if (ex != null)
                    {
                        // Rethrowing sends the worker's error to the catch below, which shows its
                        // message.
                        throw ex;
                    }
                }
            }
            catch (Exception ex)
            {
                // The error message is shown in the waiting control, and the detail panel stays as
                // it was.
                this.waitCtrl.Complete(ex.Message);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlDetail = new System.Windows.Forms.Panel();
            this.lst = new EventLogTopEventsListCtrl();
            this.dtRangeCtrl = new ServerManager.Lib.DateTimeRange.DateTimeRangeCtrl();
            this.lblTopEventsHelp = new System.Windows.Forms.Label();
            this.lblCount2 = new System.Windows.Forms.Label();
            this.numCount = new System.Windows.Forms.NumericUpDown();
            this.lblCount = new System.Windows.Forms.Label();
            this.btnQuery = new System.Windows.Forms.Button();
            this.waitCtrl = new ServerManager.Lib.Forms.WaitingCtrl();
            this.pnlDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCount)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlDetail
            // 
            this.pnlDetail.Controls.Add(this.lst);
            this.pnlDetail.Controls.Add(this.dtRangeCtrl);
            this.pnlDetail.Controls.Add(this.lblTopEventsHelp);
            this.pnlDetail.Controls.Add(this.lblCount2);
            this.pnlDetail.Controls.Add(this.numCount);
            this.pnlDetail.Controls.Add(this.lblCount);
            this.pnlDetail.Controls.Add(this.btnQuery);
            this.pnlDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDetail.Location = new System.Drawing.Point(0, 0);
            this.pnlDetail.Name = "pnlDetail";
            this.pnlDetail.Size = new System.Drawing.Size(640, 480);
            this.pnlDetail.TabIndex = 8;
            this.pnlDetail.Visible = false;
            // 
            // lst
            // 
            this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lst.Location = new System.Drawing.Point(16, 128);
            this.lst.Name = "lst";
            this.lst.ShowCustomizeSection = false;
            this.lst.Size = new System.Drawing.Size(608, 336);
            this.lst.TabIndex = 17;
            // 
            // dtRangeCtrl
            // 
            this.dtRangeCtrl.After = new System.DateTime(2010, 4, 9, 0, 0, 0, 0);
            this.dtRangeCtrl.Before = new System.DateTime(2010, 4, 17, 0, 0, 0, 0);
            this.dtRangeCtrl.LastXHours = 12;
            this.dtRangeCtrl.Location = new System.Drawing.Point(24, 48);
            this.dtRangeCtrl.MaximumSize = new System.Drawing.Size(280, 72);
            this.dtRangeCtrl.MinimumSize = new System.Drawing.Size(280, 72);
            this.dtRangeCtrl.Name = "dtRangeCtrl";
            this.dtRangeCtrl.Size = new System.Drawing.Size(280, 72);
            this.dtRangeCtrl.TabIndex = 16;
            this.dtRangeCtrl.Value = ServerManager.Lib.DateTimeRange.DateTimeRanges.LAST_90_DAYS;
            // 
            // lblTopEventsHelp
            // 
            this.lblTopEventsHelp.AutoSize = true;
            this.lblTopEventsHelp.Location = new System.Drawing.Point(16, 16);
            this.lblTopEventsHelp.Name = "lblTopEventsHelp";
            this.lblTopEventsHelp.Size = new System.Drawing.Size(391, 13);
            this.lblTopEventsHelp.TabIndex = 8;
            this.lblTopEventsHelp.Text = "Select the date range and maximum number of events to display then click Query.";
            // 
            // lblCount2
            // 
            this.lblCount2.AutoSize = true;
            this.lblCount2.Location = new System.Drawing.Point(440, 52);
            this.lblCount2.Name = "lblCount2";
            this.lblCount2.Size = new System.Drawing.Size(39, 13);
            this.lblCount2.TabIndex = 13;
            this.lblCount2.Text = "events";
            // 
            // numCount
            // 
            this.numCount.Location = new System.Drawing.Point(392, 48);
            this.numCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numCount.Name = "numCount";
            this.numCount.Size = new System.Drawing.Size(40, 20);
            this.numCount.TabIndex = 12;
            this.numCount.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // lblCount
            // 
            this.lblCount.AutoSize = true;
            this.lblCount.Location = new System.Drawing.Point(320, 52);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(62, 13);
            this.lblCount.TabIndex = 11;
            this.lblCount.Text = "Display &top:";
            // 
            // btnQuery
            // 
            this.btnQuery.Location = new System.Drawing.Point(504, 47);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(72, 24);
            this.btnQuery.TabIndex = 14;
            this.btnQuery.Text = "&Query";
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // waitCtrl
            // 
            this.waitCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.waitCtrl.Location = new System.Drawing.Point(0, 0);
            this.waitCtrl.Name = "waitCtrl";
            this.waitCtrl.Size = new System.Drawing.Size(640, 480);
            this.waitCtrl.TabIndex = 9;
            // 
            // EventLogEntrySummaryCtrl
            // 
            this.Controls.Add(this.pnlDetail);
            this.Controls.Add(this.waitCtrl);
            this.Name = "EventLogEntrySummaryCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.pnlDetail.ResumeLayout(false);
            this.pnlDetail.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCount)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
