/*
 * Fetches entry counts per host from the current data provider on a background worker and draws
 * them as a column chart, showing a waiting control until the data arrives. Initialize stores Dats
 * and the provider config and loads at once, and View.Refresh reloads. Execute hides the chart and
 * starts a new worker. DoWork passes either the name/count pairs or the caught exception to
 * ProgressChanged as UserState, and ProgressChanged adds the columns or shows the error message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Logs.EventLogs;

namespace ServerManager.Lib.LogRepository
{
    public class EventLogTopHostsCtrl : BaseNoFocusCtrl
    {
        private Dats dats;
        private DataProviderCfg dpCfg;
        /// <summary>
        /// Current worker, kept so Execute can skip a refresh while one is still running.
        /// </summary>
        private BackgroundWorker t;

        #region Controls

        private System.ComponentModel.IContainer components = null;
        private WaitingCtrl waitCtrl;
        private ServerManager.Lib.Forms.ColumnChartCtrl chartCtrl;

        #endregion Controls

        #region Constructor

        public EventLogTopHostsCtrl()
        {
            InitializeComponent();
        }
        #endregion Constructor

        public void Initialize(Dats dats, DataProviderCfg dpCfg)
        {
            this.dats = dats;
            this.dpCfg = dpCfg;

            this.Execute();
        }

        /// <summary>
        /// Only View.Refresh is acted on, and every command returns false.
        /// </summary>
        public bool CommandClick(BarCommandLinkEventArgs e)
        {
            string cmd = e.Command.FullName;

            if (cmd == "View.Refresh")
            {
                this.Execute();
                return (false);
            }
            return (false);
        }

        #region Private Methods

        private void Execute()
        {
            if (this.t != null && this.t.IsBusy)
            {
                return;
            }
            // The chart and the waiting control overlap, both docked to fill, so the chart is
            // hidden while loading.
            this.chartCtrl.Visible = false;
            this.waitCtrl.Wait(true);

            this.t = new BackgroundWorker();
            this.t.DoWork += new DoWorkEventHandler(this.DoWork);
            this.t.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChanged);
            this.t.WorkerReportsProgress = true;
            this.t.RunWorkerAsync();
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The whole result goes to the UI in one ReportProgress call, and the handler
                // ignores the 100 percent value.
                List<KeyValuePair<string, int>> items = this.dats.IpcClient.GetEventLogsHostEntryCount(this.dpCfg);
                this.t.ReportProgress(100, items);
            }
            catch (Exception x)
            {
                // Exceptions are handed over as UserState instead of ending the worker with an
                // error.
                this.t.ReportProgress(100, x);
            }
        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                List<KeyValuePair<string, int>> items = e.UserState as List<KeyValuePair<string, int>>;
                if (items != null)
                {
                    // Columns are added before the chart is made visible and the wait is
                    // completed.
                    this.chartCtrl.AddColumns(items);

                    this.chartCtrl.Visible = true;
                    this.waitCtrl.Complete();
                }
                else
                {
                    Exception x = e.UserState as Exception;
                    // Rethrowing only sends the exception to the catch that shows its message. A
                    // UserState of neither type leaves the waiting control running.
                    if (x != null) throw x;
                }
            }
            catch (Exception x)
            {
                this.waitCtrl.Complete(x.Message);
            }
        }

        #endregion Private Methods

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.waitCtrl = new ServerManager.Lib.Forms.WaitingCtrl();
            this.chartCtrl = new ServerManager.Lib.Forms.ColumnChartCtrl();
            this.SuspendLayout();
            // 
            // waitCtrl
            // 
            this.waitCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.waitCtrl.Location = new System.Drawing.Point(0, 0);
            this.waitCtrl.Name = "waitCtrl";
            this.waitCtrl.Size = new System.Drawing.Size(640, 480);
            this.waitCtrl.TabIndex = 5;
            // 
            // chartCtrl
            // 
            this.chartCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartCtrl.Location = new System.Drawing.Point(0, 0);
            this.chartCtrl.Name = "chartCtrl";
            this.chartCtrl.Size = new System.Drawing.Size(640, 480);
            this.chartCtrl.TabIndex = 6;
            this.chartCtrl.Title = null;
            this.chartCtrl.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chartCtrl.ToolTipText = "{0} messages";
            // 
            // EventLogHostSummaryCtrl
            // 
            this.Controls.Add(this.waitCtrl);
            this.Controls.Add(this.chartCtrl);
            this.Name = "EventLogHostSummaryCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion Component Designer generated code
    }
}
