/*
 * Chart of total syslog entry counts per host for one data provider. Initialize stores the dats
 * and provider and starts a load, and the View.Refresh command starts another. The counts are
 * fetched on a BackgroundWorker and handed back through a single progress report. BackgroundWorker
 * raises that report on the starting thread's synchronization context, so the chart and wait
 * control are updated there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;

namespace ServerManager.Lib.LogRepository
{
    public class SyslogTopHostsCtrl : ServerManager.Lib.Forms.BaseNoFocusCtrl
    {
        /// <summary>
        /// Replaced on every Execute. It is used to detect a run still in progress and to report
        /// from DoWork.
        /// </summary>
        private BackgroundWorker t;
        private Dats dats;
        private DataProviderCfg dpCfg;

        public SyslogTopHostsCtrl()
        {
            InitializeComponent();
        }
        public void Initialize(Dats dats, DataProviderCfg dpCfg)
        {
            this.dats = dats;
            this.dpCfg = dpCfg;
            Execute();
        }

        /// <summary>
        /// Only View.Refresh is acted on, and false is returned for every command.
        /// </summary>
        public bool CommandClick(ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
        {
            switch (e.Command.FullName)
            {
                case "View.Refresh":
                    Execute();
                    return false;
            }
            return false;
        }
        private void Execute()
        {
            // A refresh requested while a load is running is dropped rather than queued.
            if (t != null)
                if (t.IsBusy)
                    return;
            chartCtrl.Visible = false;
            waitCtrl.Wait(true);
            t = new BackgroundWorker();
            t.DoWork += new DoWorkEventHandler(DoWork);
            t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
            t.WorkerReportsProgress = true;
            t.RunWorkerAsync();
        }

        /// <summary>
        /// Runs off the UI thread, so it only reads fields and reports. The result list, or the
        /// caught exception, travels as UserState with a percentage of 100.
        /// </summary>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                List<KeyValuePair<string, int>> result = this.dats.IpcClient.GetSyslogsTotalEntryCount(this.dpCfg);
                t.ReportProgress(100, result);
            }
            catch (Exception err)
            {
                t.ReportProgress(100, err);
            }
        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                List<KeyValuePair<string, int>> result = e.UserState as List<KeyValuePair<string, int>>;
                // A list fills and shows the chart. An exception is rethrown so the catch hands
                // its message to the wait control, and the chart stays hidden. A null list matches
                // neither case and leaves the wait control waiting.
                if (result != null)
                {
                    this.chartCtrl.AddColumns(result);
                    this.chartCtrl.Visible = true;
                    waitCtrl.Complete();
                }
                else
                {
                    Exception err = e.UserState as Exception;
                    if (err != null)
                        throw err;
                }
            }
            catch (Exception err)
            {
                waitCtrl.Complete(err.Message);
            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private ServerManager.Lib.Forms.WaitingCtrl waitCtrl;
        private ServerManager.Lib.Forms.ColumnChartCtrl chartCtrl;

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
            // SyslogTopHostsCtrl
            // 
            this.Controls.Add(this.waitCtrl);
            this.Controls.Add(this.chartCtrl);
            this.Name = "SyslogHostSummaryCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
