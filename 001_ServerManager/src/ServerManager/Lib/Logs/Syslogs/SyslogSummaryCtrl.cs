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

namespace ServerManager.Lib.Logs.Syslogs
{
  /// <summary>
  /// Shows the time range, entry count and storage sizes of the syslog of one host. The figures are fetched from the service on a background worker while the waiting
  /// control covers the view; "View.Refresh" fetches them again.
  /// </summary>
  public class SyslogSummaryCtrl : BaseNoFocusCtrl
  {
    private Dats dats;
    private DataProviderCfg dpCfg;
    private string host;

    private BackgroundWorker t;

    public SyslogSummaryCtrl()
    {
      InitializeComponent();
    }

    public void Initialize(RepositorySyslogId repLog)
    {
      this.dats = repLog.DataProviderCfg.Dats;
      this.dpCfg = repLog.DataProviderCfg;
      this.host = repLog.Host;

      Execute();
    }

    public bool CommandClick(BarCommandLinkEventArgs e)
    {
      if (e.Command.FullName == "View.Refresh")
        Execute();
      return false;
    }

    private void Execute()
    {
      // A refresh that arrives while a load is running is dropped.
      if (t != null && t.IsBusy)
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
        t.ReportProgress(100, dats.IpcClient.GetSyslogSummary(dpCfg, host));
      }
      catch (Exception ex)
      {
        t.ReportProgress(100, ex);
      }
    }

    private void ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      try
      {
        Exception ex = e.UserState as Exception;
        if (ex != null)
          throw ex;
        SyslogSummary ss = (SyslogSummary)e.UserState;
        List<string[]> items = new List<string[]>();
        items.Add(new string[] { "Latest entry time:", ss.LatestDT.ToString() });
        items.Add(new string[] { "Oldest entry time:", ss.OldestDT.ToString() });
        items.Add(new string[] { "Number of entries:", string.Format("{0:n0}", ss.NumberOfEntries) });
        items.Add(new string[] { "Data size:", BinarySize.Format(ss.Size[0]) });
        items.Add(new string[] { "Index size:", BinarySize.Format(ss.Size[1]) });
        ctrl.SetAttributeValues(items);
        ctrl.Visible = true;
        waitCtrl.Complete();
      }
      catch (Exception ex)
      {
        waitCtrl.Complete(ex.Message);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.waitCtrl = new ServerManager.Lib.Forms.WaitingCtrl();
      this.ctrl = new ServerManager.Lib.Forms.AttributeValueListCtrl();
      this.SuspendLayout();
      this.waitCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.waitCtrl.Name = "waitCtrl";
      this.waitCtrl.Size = new System.Drawing.Size(640, 480);
      this.waitCtrl.TabIndex = 5;
      this.ctrl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ctrl.Name = "ctrl";
      this.ctrl.Size = new System.Drawing.Size(640, 480);
      this.ctrl.TabIndex = 6;
      this.ctrl.AttributeStringAlignment = System.Drawing.StringAlignment.Far;
      this.ctrl.Text = "";
      this.ctrl.Visible = false;
      this.Controls.Add(this.waitCtrl);
      this.Controls.Add(this.ctrl);
      this.Name = "SyslogSummaryCtrl";
      this.Size = new System.Drawing.Size(640, 480);
      this.ResumeLayout(false);
    }

    System.ComponentModel.IContainer components;
    private WaitingCtrl waitCtrl;
    private AttributeValueListCtrl ctrl;
  }
}
