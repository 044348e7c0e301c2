/*
 * Shows the time range, entry count and storage sizes of one event log on a remote host as label
 * and value rows, loaded on a BackgroundWorker. Initialize stores the provider settings, host and
 * log and calls Execute, which hides the list, shows a waiting indicator and starts the worker.
 * DoWork fetches the summary over the IPC client, and ProgressChanged turns it into rows or shows
 * the error. Refresh repeats that cycle.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Logs.EventLogs
{
  public class EventLogSummaryCtrl : BaseNoFocusCtrl
  {
    private Dats                     dats;
    private DataProviderCfg          dpCfg;
    private string                   host;
    private string                   log;

    private BackgroundWorker         t;

    public EventLogSummaryCtrl()
    {
      InitializeComponent();
    }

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
      // A run already in progress makes this call do nothing, so only one query is outstanding at
      // a time.
      if(t != null && t.IsBusy == true)
        return;

      ctrl.Visible = false;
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
        // Success and failure are both reported through ReportProgress, with the summary object or
        // the caught exception as UserState.
        EventLogSummary ss = dats.IpcClient.GetEventLogSummary(dpCfg, host, log);
        t.ReportProgress(100, ss);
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
        EventLogSummary ss = e.UserState as EventLogSummary;
        if(ss != null)
        {
          // Row order is fixed, and Size[0] is shown as data size and Size[1] as index size.
          // NumberOfEntries uses the n0 format, so 1234567 reads 1,234,567 under a culture that
          // groups with commas.
          List<string[]> items = new List<string[]>();
          items.Add(new string[]{"Latest entry time:",    ss.LatestDT.ToString()});
          items.Add(new string[]{"Oldest entry time:",    ss.OldestDT.ToString()});
          items.Add(new string[]{"Number of entries:",    string.Format("{0:n0}", ss.NumberOfEntries)});
          items.Add(new string[]{"Data size:",            BinarySize.Format(ss.Size[0])});
          items.Add(new string[]{"Index size:",           BinarySize.Format(ss.Size[1])});

          ctrl.SetAttributeValues(items);

          ctrl.Visible = true;
          waitCtrl.Complete();
          return;
        }

        Exception ex = e.UserState as Exception;
        // Rethrowing sends the worker's exception into the catch below, which shows its message in
        // place of the list.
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
      this.ctrl = new ServerManager.Lib.Forms.AttributeValueListCtrl();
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
      // ctrl
      // 
      this.ctrl.AttributeStringAlignment = System.Drawing.StringAlignment.Far;
      this.ctrl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ctrl.Location = new System.Drawing.Point(0, 0);
      this.ctrl.Name = "ctrl";
      this.ctrl.Size = new System.Drawing.Size(640, 480);
      this.ctrl.TabIndex = 41;
      this.ctrl.Text = "";
      this.ctrl.Visible = false;
      // 
      // EventLogSummaryCtrl
      // 
      this.Controls.Add(this.waitCtrl);
      this.Controls.Add(this.ctrl);
      this.Name = "EventLogSummaryCtrl";
      this.Size = new System.Drawing.Size(640, 480);
      this.ResumeLayout(false);

    }

    System.ComponentModel.IContainer components;
    private WaitingCtrl waitCtrl;
    private AttributeValueListCtrl ctrl;

  }
}
