using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.LogRepository;

namespace ServerManager.Lib.Logs.Syslogs
{
  /// <summary>
  /// Shows the syslog entry counts of one host per priority as a column chart. The figures are fetched from the service on a background worker while the waiting
  /// control covers the view; "View.Refresh" fetches them again.
  /// </summary>
  public class SyslogPrioritySummaryCtrl : BaseNoFocusCtrl
  {
    private Dats dats;
    private DataProviderCfg dpCfg;
    private string host;

    private BackgroundWorker t;

    public SyslogPrioritySummaryCtrl()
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
        SyslogPrioritySummary s = dats.IpcClient.GetSyslogPrioritySummary(dpCfg, host);
        List<CBColumn> il = new List<CBColumn>();
        il.Add(new CBColumn("Emergency", s.Emerg, Color.DarkRed));
        il.Add(new CBColumn("Alert", s.Alert, Color.Red));
        il.Add(new CBColumn("Critical", s.Crit, Color.OrangeRed));
        il.Add(new CBColumn("Error", s.Error, Color.Orange));
        il.Add(new CBColumn("Warning", s.Warning, Color.Yellow));
        il.Add(new CBColumn("Notice", s.Notice, Color.Green));
        il.Add(new CBColumn("Info", s.Info, Color.Blue));
        il.Add(new CBColumn("Debug", s.Debug, Color.Gray));
        t.ReportProgress(100, il);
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
        chartCtrl.AddColumns((List<CBColumn>)e.UserState);
        chartCtrl.Visible = true;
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
      this.chartCtrl = new ServerManager.Lib.Forms.ColumnChartCtrl();
      this.SuspendLayout();
      this.waitCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.waitCtrl.Name = "waitCtrl";
      this.waitCtrl.Size = new System.Drawing.Size(640, 480);
      this.waitCtrl.TabIndex = 5;
      this.chartCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.chartCtrl.Name = "chartCtrl";
      this.chartCtrl.Size = new System.Drawing.Size(640, 480);
      this.chartCtrl.TabIndex = 6;
      this.chartCtrl.Title = null;
      this.chartCtrl.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.chartCtrl.ToolTipText = "{0} messages";
      this.chartCtrl.Visible = false;
      this.Controls.Add(this.waitCtrl);
      this.Controls.Add(this.chartCtrl);
      this.Name = "SyslogPrioritySummaryCtrl";
      this.Size = new System.Drawing.Size(640, 480);
      this.ResumeLayout(false);
    }

    System.ComponentModel.IContainer components;
    private WaitingCtrl waitCtrl;
    private ColumnChartCtrl chartCtrl;
  }
}
