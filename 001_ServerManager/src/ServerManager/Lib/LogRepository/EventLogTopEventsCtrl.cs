/*
 * Loads a summary of event log sources from the current data provider on a background worker and
 * shows it in a list, with a waiting control filling the area while the request runs. Initialize
 * stores Dats and the provider config and starts the first load, and the View.Refresh command
 * starts another. Execute hides the list and launches a new worker. Its DoWork calls the IPC
 * client and passes either the result list or the caught exception to ProgressChanged, which fills
 * the list or shows the error text in the waiting control.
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
using ServerManager.Lib.History;
using ServerManager.Lib.Logs.EventLogs;

namespace ServerManager.Lib.LogRepository
{
    public class EventLogTopEventsCtrl : BaseNoFocusCtrl
    {
        private Dats dats;
        private DataProviderCfg dpCfg;
        /// <summary>
        /// Worker for the current load. Execute checks it so overlapping refreshes are dropped, and
        /// DoWork reports back through it.
        /// </summary>
        private BackgroundWorker t;

        #region Controls

        private System.ComponentModel.IContainer components = null;
        private WaitingCtrl waitCtrl;
        private ServerManager.Lib.Logs.EventLogs.EventLogTopEventsListCtrl lst;

        #endregion Controls

        #region Constructor

        public EventLogTopEventsCtrl()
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
        /// The list gets first chance at every command, and only its true result is passed on as
        /// true. View.Refresh reloads but still returns false, as does any command nobody handles.
        /// </summary>
        public bool CommandClick(BarCommandLinkEventArgs e)
        {
            if (this.lst.CommandClick(e))
            {
                return (true);
            }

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
            // A refresh that arrives while a load is still running is ignored, not queued.
            if (this.t != null && this.t.IsBusy)
            {
                return;
            }
            // The list and the waiting control are both docked to fill the same area, so the list
            // is hidden to leave only the waiting display.
            this.lst.Visible = false;
            this.waitCtrl.Wait(true);

            this.t = new BackgroundWorker();
            this.t.DoWork += new DoWorkEventHandler(this.DoWork);
            this.t.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChanged);
            // ReportProgress throws InvalidOperationException unless this is true, and it is the
            // only way DoWork hands data back.
            this.t.WorkerReportsProgress = true;
            this.t.RunWorkerAsync();
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                DateCriteriaCfg dateRange = new DateCriteriaCfg();

                List<SourceIdentifier> sourceIdentifiers = this.dats.IpcClient.GetEventLogEventSummary(
                    this.dpCfg,
                    null,
                    null,
                    dateRange.After,
                    dateRange.Before,
                    20);

                // The result travels as UserState. The percentage 100 is never read by
                // ProgressChanged.
                this.t.ReportProgress(100, sourceIdentifiers);
            }
            catch (Exception x)
            {
                // Failures do not escape the worker thread. The exception becomes UserState so the
                // UI side can report it.
                this.t.ReportProgress(100, x);
            }
        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                List<SourceIdentifier> sourceIdentifiers = e.UserState as List<SourceIdentifier>;
                if (sourceIdentifiers != null)
                {
                    List<SourceIdentifierItem> items = new List<SourceIdentifierItem>();
                    // Two passes are needed because every item is built with the final total and
                    // maximum. For example, counts 5, 3 and 2 give each item a total of 10 and a
                    // maximum of 5. An empty result gives 0 and 0, an empty list and a completed
                    // wait.
                    int total = 0;
                    int maxValue = 0;
                    foreach (SourceIdentifier sourceIdentifier in sourceIdentifiers)
                    {
                        total += sourceIdentifier.Count;
                        maxValue = Math.Max(maxValue, sourceIdentifier.Count);
                    }
                    foreach (SourceIdentifier sourceIdentifier in sourceIdentifiers)
                    {
                        items.Add(new SourceIdentifierItem(sourceIdentifier, total, maxValue));
                    }
                    
                    this.lst.Visible = true;
                    this.lst.AddItems(items);

                    this.waitCtrl.Complete();
                }
                else
                {
                    Exception x = e.UserState as Exception;
                    // The rethrow only routes the worker's exception into the catch below, so both
                    // failure paths end in Complete with a message. A UserState of any other type
                    // leaves the waiting control running.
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
            this.lst = new ServerManager.Lib.Logs.EventLogs.EventLogTopEventsListCtrl();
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
            // lst
            // 
            this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lst.Location = new System.Drawing.Point(0, 0);
            this.lst.Name = "lst";
            this.lst.ShowCustomizeSection = false;
            this.lst.Size = new System.Drawing.Size(640, 480);
            this.lst.TabIndex = 18;
            // 
            // EventLogTopEventsCtrl
            // 
            this.Controls.Add(this.waitCtrl);
            this.Controls.Add(this.lst);
            this.Name = "EventLogTopEventsCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion Component Designer generated code
    }
}
