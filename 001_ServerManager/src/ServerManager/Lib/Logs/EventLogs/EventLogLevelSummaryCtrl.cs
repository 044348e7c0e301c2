/*
 * Shows a column chart of how many entries one event log on a remote host holds at each entry
 * level. The chart is loaded on a BackgroundWorker so the UI stays usable. Either Initialize
 * overload stores the provider settings, host and log, then calls Execute, which hides the chart,
 * shows a waiting indicator and starts the worker. DoWork fetches the level summary over the IPC
 * client, and ProgressChanged either fills the chart or shows the error. A Refresh command repeats
 * that cycle with the stored settings.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Logs.EventLogs
{
  public class EventLogLevelSummaryCtrl : BaseNoFocusCtrl
  {
    private Dats                     dats;
    private DataProviderCfg          dpCfg;
    private string                   host;
    private string                   log;

    /// <summary>
    /// Worker for the latest load. Execute replaces it on each run, and both the busy check and
    /// DoWork's ReportProgress calls go through this field.
    /// </summary>
    private BackgroundWorker         t;

    public EventLogLevelSummaryCtrl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Takes the provider settings, host and log from the repository entry and starts loading at
    /// once.
    /// </summary>
    public void Initialize(RepositoryEventLogId repLog)
    {
      this.dats   = repLog.DataProviderCfg.Dats;
      this.dpCfg  = repLog.DataProviderCfg;
      this.host   = repLog.Host;
      this.log    = repLog.Log;

      Execute();
    }

    public void Initialize(Dats dats, DataProviderCfg dpCfg, string host, string log)
    {
      this.dats  = dats;
      this.dpCfg = dpCfg;
      this.host  = host;
      this.log   = log;

      Execute();
    }

    /// <summary>
    /// Refresh reloads with the settings stored by Initialize. False is returned for every command,
    /// the handled one included.
    /// </summary>
    public bool CommandClick(BarCommandLinkEventArgs e)
    {
      switch(e.Command.FullName)
      {
        case "View.Refresh":
          Execute();
          return false;
      }

      return false;
    }

    private void Execute()
    {
      // While a load is still running the request is dropped, so repeated refreshes never start
      // overlapping queries.
      if(t != null && t.IsBusy == true)
        return;

      chartCtrl.Visible = false;
      waitCtrl.Wait(true);

      t = new BackgroundWorker();
      t.DoWork += new DoWorkEventHandler(DoWork);
      t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
      t.WorkerReportsProgress = true;
      t.RunWorkerAsync();
    }

    private void DoWork(object sender, DoWorkEventArgs e)
    {
      try
      {
        // Runs on the worker thread. The five counts become chart columns in a fixed order with
        // one color per level, so Error is always red. Any failure is caught and passed on as the
        // report's state, so it is not lost on the worker thread.
        EventLogLevelSummary els = dats.IpcClient.GetEventLogLevelSummary(dpCfg, host, log);
        Dictionary<EventLogEntryType, int> dict = new Dictionary<EventLogEntryType, int>();
        dict.Add(EventLogEntryType.Information,  els.Info);
        dict.Add(EventLogEntryType.Warning,      els.Warning);
        dict.Add(EventLogEntryType.Error,        els.Error);
        dict.Add(EventLogEntryType.SuccessAudit, els.AuditSuccess);
        dict.Add(EventLogEntryType.FailureAudit, els.AuditFailure);

        List<CBColumn> il = new List<CBColumn>();
        il.Add(new CBColumn(EventLogEntryType.Information.ToString(),  els.Info,          Color.Blue));
        il.Add(new CBColumn(EventLogEntryType.Warning.ToString(),      els.Warning,       Color.Yellow));
        il.Add(new CBColumn(EventLogEntryType.Error.ToString(),        els.Error,         Color.Red));
        il.Add(new CBColumn(EventLogEntryType.SuccessAudit.ToString(), els.AuditSuccess,  Color.Green));
        il.Add(new CBColumn(EventLogEntryType.FailureAudit.ToString(), els.AuditFailure,  Color.Purple));

        // Results travel through ReportProgress, not a completion event. ProgressChanged reads
        // only UserState, so the 100 is never used.
        t.ReportProgress(100, il);
      }
      catch(Exception ex)
      {
        t.ReportProgress(100, ex);
      }
    }

    private void ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      try
      {
        // The report's state is either the column list or an exception. A list fills and reveals
        // the chart and ends the wait. An exception is rethrown into the catch below, so its
        // message appears in the waiting control.
        List<CBColumn> il = e.UserState as List<CBColumn>;
        if(il != null)
        {
          chartCtrl.AddColumns(il);
          chartCtrl.Visible = true;
          waitCtrl.Complete();
          return;
        }

        Exception ex = e.UserState as Exception;
        if(ex != null)
          throw ex;
      }
      catch(Exception ex)
      {
        waitCtrl.Complete(ex.Message);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if(disposing && (components != null))
      {
          components.Dispose();
      }
      base.Dispose(disposing);
    }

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
      // EventLogLevelSummaryCtrl
      // 
      this.Controls.Add(this.waitCtrl);
      this.Controls.Add(this.chartCtrl);
      this.Name = "EventLogLevelSummaryCtrl";
      this.Size = new System.Drawing.Size(640, 480);
      this.ResumeLayout(false);

    }

    System.ComponentModel.IContainer components;
    private WaitingCtrl waitCtrl;
    private ColumnChartCtrl chartCtrl;

  }
}
