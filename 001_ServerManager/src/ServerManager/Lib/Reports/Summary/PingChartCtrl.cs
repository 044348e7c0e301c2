/*
 * Shows the details of a single ping result next to a chart of its history. Initialize fills an
 * icon and an attribute/value list straight away and then calls Execute. Execute hides the chart,
 * shows a waiting control and starts a BackgroundWorker. That worker loads history through the IPC
 * client and hands back either the results or an exception through ProgressChanged. Once the data
 * arrives, ProgressChanged draws the chart on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.History;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Ping;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Ping;
using ServerManager.Lib.TreeNodes;
using BinaryComponents.Utility;
using System.Windows.Forms.VisualStyles;

namespace ServerManager.Lib.Reports.Summary {
  public class PingChartCtrl : CBCtrl {
    private const int MAX_DAYS = 7300; // 20 years

    #region Private attributes
    private Dats dats = null;
    private SummaryReportCfg cfg = null;
    private DateCriteriaCfg dtCfg = null;
    private BackgroundWorker t = null;
    private SummaryReportItem srItem = null;
    private System.ComponentModel.IContainer components = null;
    private ZedGraph.ZedGraphControl zed;
    private System.Windows.Forms.PictureBox pic;
    private ServerManager.Lib.Forms.WaitingCtrl waitingCtrl;
    private ServerManager.Lib.Forms.AttributeValueListCtrl avListCtrl;
    #endregion


    #region Constructor
    public PingChartCtrl() {
      InitializeComponent();
    }
    #endregion


    #region Public methods
    /// <summary>
    /// srItem.Result must be a PingResult, or the cast below throws InvalidCastException.
    /// </summary>
    public void Initialize(SummaryReportCfg cfg, SummaryReportItem srItem) {
      this.dats = cfg.ReportCfg.Dats;
      this.cfg = cfg;
      this.srItem = srItem;

      PingResult pingResult = (PingResult)srItem.Result;
      pic.Image = ImageIndexHelper.GetMonitorImage(srItem.Result.MonitorState);

      List<string[]> pairs = new List<string[]>();      
      pairs.Add(new string[] { "Status", srItem.Result.MonitorState.ToString() });
      pairs.Add(new string[] { "Host", srItem.HostCfg.ToString() });
      // Duration is shown when the state is OK or the round-trip time is positive. For example, an
      // Error result with a round-trip time of 0 gets no Duration row.
      if(srItem.Result.MonitorState == MonitorStates.OK || pingResult.RoundTripTime > 0) {
        pairs.Add(new string[] { "Duration", pingResult.RoundTripTimeSpan.ToDetailString() });
      }
      if(pingResult.TriggerMessage != null) {
        pairs.Add(new string[] { "Message" , pingResult.TriggerMessage });
      }
      pairs.Add(new string[] { "Time", pingResult.StartTimeString });
      avListCtrl.SetAttributeValues(pairs);

      Execute();
    }
    #endregion


    #region Private methods
    private void Execute() {
      // While a worker is still busy, the call returns and no second load is started.
      if(t != null && t.IsBusy) return;
      
      zed.Visible = false;
      waitingCtrl.Wait(true);

      PingSummaryReportTemplateOptionsCfg template = cfg.GetTemplateOptionsCfg(TemplateTypes.Ping) as PingSummaryReportTemplateOptionsCfg;
      dtCfg = (template == null) ? new DateCriteriaCfg() : template.DateCriteriaCfg;
      // Resolves the date range against the current time. When no Ping template options exist, a
      // default DateCriteriaCfg is used.
      dtCfg.UpdateTimes(DateTime.Now);
      
      // A new worker is created for each load. The result comes back through ProgressChanged, so
      // WorkerReportsProgress must be true, or ReportProgress throws InvalidOperationException.
      t = new BackgroundWorker();
      t.DoWork += new DoWorkEventHandler(DoWork);
      t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
      t.WorkerReportsProgress = true;
      t.RunWorkerAsync();
    }

    /// <summary>
    /// Runs off the UI thread, so it only reads fields and never touches controls.
    /// </summary>
    private void DoWork(object sender, DoWorkEventArgs e) {
      try {
        List<BaseResult> results = dats.IpcClient.GetHistory(srItem.HostCfg, srItem.TemplateCfg, dtCfg);
        results = History.ZedGraphHelper.RemoveInformationalRecords(results);
        // If fewer than two records are left after filtering, the query is repeated without a date
        // range. For example, one record in range leads to a load of the full history.
        if(results == null || results.Count < 2) {
          results = dats.IpcClient.GetHistory(srItem.HostCfg, srItem.TemplateCfg);
          results = History.ZedGraphHelper.RemoveInformationalRecords(results);
          if(results == null || results.Count < 2) {
            throw new Exception("Sorry there has not been enough data collected to generate the chart or consumption rate.  Please try again after the software has scanned the disk several times.");
          }
        }
        t.ReportProgress(100, results);
      } catch(Exception ex) {
        // Errors are passed to the UI as the progress UserState, because nothing handles
        // RunWorkerCompleted.
        t.ReportProgress(100, ex);
      }

    }

    /// <summary>
    /// UserState is either the list of results or an exception, and is told apart by its type.
    /// </summary>
    private void ProgressChanged(object sender, ProgressChangedEventArgs e) {
      try {
        List<BaseResult> results = e.UserState as List<BaseResult>;
        if(results != null) {
          History.ZedGraphHelper.PopulatePingChart(new HostTemplateContainer(srItem.HostCfg, srItem.TemplateCfg), results, zed);
          zed.Visible = true;
          waitingCtrl.Complete();
        } else {
          Exception ex = e.UserState as Exception;
          if(ex != null) {
            // Rethrown so that it reaches the same catch block, which shows the message in
            // waitingCtrl.
            throw ex;
          }
        }
      } catch(Exception ex) {
        waitingCtrl.Complete(ex.Message);
      }
    }
    #endregion


    #region Protected overrides
    protected override void Dispose(bool disposing) {
      if(disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion


    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.zed = new ZedGraph.ZedGraphControl();
      this.pic = new System.Windows.Forms.PictureBox();
      this.avListCtrl = new ServerManager.Lib.Forms.AttributeValueListCtrl();
      this.waitingCtrl = new ServerManager.Lib.Forms.WaitingCtrl();
      ((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
      this.SuspendLayout();
      // 
      // zed
      // 
      this.zed.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.zed.Location = new System.Drawing.Point(264, 8);
      this.zed.Name = "zed";
      this.zed.ScrollGrace = 0D;
      this.zed.ScrollMaxX = 0D;
      this.zed.ScrollMaxY = 0D;
      this.zed.ScrollMaxY2 = 0D;
      this.zed.ScrollMinX = 0D;
      this.zed.ScrollMinY = 0D;
      this.zed.ScrollMinY2 = 0D;
      this.zed.Size = new System.Drawing.Size(208, 304);
      this.zed.TabIndex = 6;
      this.zed.Visible = false;
      // 
      // pic
      // 
      this.pic.Location = new System.Drawing.Point(8, 8);
      this.pic.Name = "pic";
      this.pic.Size = new System.Drawing.Size(16, 16);
      this.pic.TabIndex = 8;
      this.pic.TabStop = false;
      // 
      // avListCtrl
      // 
      this.avListCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.avListCtrl.AttributeStringAlignment = System.Drawing.StringAlignment.Far;
      this.avListCtrl.AutoSize = true;
      this.avListCtrl.Location = new System.Drawing.Point(32, 8);
      this.avListCtrl.Name = "avListCtrl";
      this.avListCtrl.Size = new System.Drawing.Size(224, 304);
      this.avListCtrl.TabIndex = 23;
      this.avListCtrl.Text = "";
      this.avListCtrl.ValueStringAlignment = System.Drawing.StringAlignment.Near;
      // 
      // waitingCtrl
      // 
      this.waitingCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.waitingCtrl.Location = new System.Drawing.Point(264, 8);
      this.waitingCtrl.Name = "waitingCtrl";
      this.waitingCtrl.Size = new System.Drawing.Size(208, 304);
      this.waitingCtrl.TabIndex = 21;
      // 
      // PingChartCtrl
      // 
      this.Controls.Add(this.avListCtrl);
      this.Controls.Add(this.pic);
      this.Controls.Add(this.waitingCtrl);
      this.Controls.Add(this.zed);
      this.Name = "PingChartCtrl";
      this.Size = new System.Drawing.Size(480, 320);
      ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
