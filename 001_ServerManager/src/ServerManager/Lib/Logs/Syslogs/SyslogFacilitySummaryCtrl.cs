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
  /// Shows the syslog entry counts of one host per facility as a column chart. The figures are fetched from the service on a background worker while the waiting
  /// control covers the view; "View.Refresh" fetches them again.
  /// </summary>
  public class SyslogFacilitySummaryCtrl : BaseNoFocusCtrl
  {
    private Dats dats;
    private DataProviderCfg dpCfg;
    private string host;

    private BackgroundWorker t;

    public SyslogFacilitySummaryCtrl()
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
        SyslogFacilitySummary s = dats.IpcClient.GetSyslogFacilitySummary(dpCfg, host);
        List<CBColumn> il = new List<CBColumn>();
        il.Add(new CBColumn("Kern", s.Kern, Color.SteelBlue));
        il.Add(new CBColumn("User", s.User, Color.SteelBlue));
        il.Add(new CBColumn("Mail", s.Mail, Color.SteelBlue));
        il.Add(new CBColumn("Daemon", s.Daemon, Color.SteelBlue));
        il.Add(new CBColumn("Auth", s.Auth, Color.SteelBlue));
        il.Add(new CBColumn("Syslog", s.Syslog, Color.SteelBlue));
        il.Add(new CBColumn("Lpr", s.Lpr, Color.SteelBlue));
        il.Add(new CBColumn("News", s.News, Color.SteelBlue));
        il.Add(new CBColumn("Uucp", s.Uucp, Color.SteelBlue));
        il.Add(new CBColumn("Clock", s.Clock, Color.SteelBlue));
        il.Add(new CBColumn("Auth10", s.Auth10, Color.SteelBlue));
        il.Add(new CBColumn("Ftp", s.Ftp, Color.SteelBlue));
        il.Add(new CBColumn("Ntp", s.Ntp, Color.SteelBlue));
        il.Add(new CBColumn("Auth13", s.Auth13, Color.SteelBlue));
        il.Add(new CBColumn("Auth14", s.Auth14, Color.SteelBlue));
        il.Add(new CBColumn("Clock15", s.Clock15, Color.SteelBlue));
        il.Add(new CBColumn("Local0", s.Local0, Color.SteelBlue));
        il.Add(new CBColumn("Local1", s.Local1, Color.SteelBlue));
        il.Add(new CBColumn("Local2", s.Local2, Color.SteelBlue));
        il.Add(new CBColumn("Local3", s.Local3, Color.SteelBlue));
        il.Add(new CBColumn("Local4", s.Local4, Color.SteelBlue));
        il.Add(new CBColumn("Local5", s.Local5, Color.SteelBlue));
        il.Add(new CBColumn("Local6", s.Local6, Color.SteelBlue));
        il.Add(new CBColumn("Local7", s.Local7, Color.SteelBlue));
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
      this.Name = "SyslogFacilitySummaryCtrl";
      this.Size = new System.Drawing.Size(640, 480);
      this.ResumeLayout(false);
    }

    System.ComponentModel.IContainer components;
    private WaitingCtrl waitCtrl;
    private ColumnChartCtrl chartCtrl;
  }
}
