/*
 * Shows one memory monitor's current state beside a chart of its history. Initialize stores the
 * item and its result, fills the state panel and starts Execute, which fetches history on a
 * BackgroundWorker and hands the results or the exception back through ReportProgress, where the
 * chart or an error message is shown. A right-click menu offers commands that come back through
 * CommandClick; clearing an alert and visible execution reload the result and refresh only the
 * state panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using ZedGraph;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Memory;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Memory;
using ServerManager.Lib.History;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Reports.Summary
{
  public class MemoryHistoryCtrl : CBCtrl, ICommandClick, IOnMouseUp
  {
    private const int MAX_DAYS = 7300; // 20 years

    private Dats dats;
    private SummaryReportCfg cfg;
    private DateCriteriaCfg dcCfg;
    /// <summary>
    /// Worker for the current history fetch; Execute ignores new requests while it is busy.
    /// </summary>
    private BackgroundWorker t;

    private SummaryReportItem srItem;
    private MemoryResult result;

    private System.ComponentModel.IContainer components = null;
    private ZedGraph.ZedGraphControl zed;
    private System.Windows.Forms.PictureBox pic;
    private AttributeValueListCtrl stateCtrl;
    private WaitingCtrl waitingCtrl;


    public MemoryHistoryCtrl()
    {
      InitializeComponent();
    }

    public void Initialize(SummaryReportCfg cfg, SummaryReportItem srItem)
    {
      this.dats = cfg.ReportCfg.Dats;
      this.cfg = cfg;
      this.srItem = srItem;
      this.result = (MemoryResult)srItem.Result;
      PopulateStateCtrl();
      Execute();
    }

    /// <summary>
    /// Returns true only for the commands handled here; Edit.Properties and Edit.TemplateProperties
    /// both open the template's properties.
    /// </summary>
    public bool CommandClick(BarCommandLinkEventArgs e)
    {
      switch (e.Command.FullName)
      {
        case "Edit.HostProperties":
          ViewHostProperties();
          return true;
        case "Edit.Properties":
        case "Edit.TemplateProperties":
          ViewProperties();
          return true;
        case "View.MonitorDetail":
          ViewMonitorDetail();
          return true;
        case "Edit.ClearAlert":
          ClearAlert();
          return true;
        case "Tools.Execute":
          ExecuteMonitor();
          return true;
        case "Tools.ExecuteV":
          ExecuteMonitorV();
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Lets outside code route a mouse-up through this control's OnMouseUp override.
    /// </summary>
    public void CBOnMouseUp(MouseEventArgs e)
    {
      OnMouseUp(e);
    }
    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      try
      {
        if (e.Button == MouseButtons.Right)
        {
          List<BarCommandLink> links = new List<BarCommandLink>();

          links.Add(MainFormHelper.IMainForm.GetBarButtonLink("View.MonitorDetail"));
          // Clear Alert is offered only when the state is ordered above Warning.
          if (ShowClearAlert())
            links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Edit.ClearAlert"));
          links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Edit.HostProperties"));
          links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Edit.TemplateProperties"));
          links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Tools.Execute"));
          links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Tools.ExecuteV"));

          PopupMenu popup = new PopupMenu("Popup");
          popup.CommandLinks.AddRange(links.ToArray());
          // The popup is registered with the bar manager just while it is shown and removed once
          // Show returns.
          MainFormHelper.IMainForm.BarManager.PopupMenus.Add(popup);
          popup.Show(this, Control.MousePosition, false);
          MainFormHelper.IMainForm.BarManager.PopupMenus.Remove(popup);
        }
      }
      catch (Exception ex)
      {
        // Any failure building or showing the menu is reported in a message box instead of
        // propagating.
        CBMessageBox.Show(ex);
      }
    }

    /// <summary>
    /// Asks the server over IPC to clear the alert for this host and template, then reloads the
    /// result so the state panel shows the new state.
    /// </summary>
    private void ClearAlert()
    {
      dats.IpcClient.ClearAlert(srItem.HostCfg.Id, srItem.TemplateCfg.Id);
      srItem.LoadResult();
      result = (MemoryResult)srItem.Result;
      PopulateStateCtrl();
      this.Invalidate();
    }

    private bool ShowClearAlert()
    {
      return (result.MonitorState > MonitorStates.Warning);
    }

    private void ViewMonitorDetail()
    {
      ServerManager.Lib.Templates.TemplateFactory.ViewMonitorDetail(srItem.Container);
    }

    private void ViewHostProperties()
    {
      HostsCfgForm frm = new HostsCfgForm(srItem.HostCfg.Dats, srItem.HostCfg);
      frm.ShowDialog(this);
    }

    private void ViewProperties()
    {
      srItem.TemplateCfg.ViewProperties();
    }

    /// <summary>
    /// Only requests execution over IPC; the display is not refreshed afterwards.
    /// </summary>
    private void ExecuteMonitor()
    {
      List<HostTemplateContainer> containers = new List<HostTemplateContainer>();
      containers.Add(srItem.Container);

      dats.IpcClient.ExecuteMonitors(containers);
    }

    /// <summary>
    /// Runs the monitor in a modal observer form, then reloads the result; the chart is not
    /// re-queried.
    /// </summary>
    private void ExecuteMonitorV()
    {
      List<HostTemplateContainer> containers = new List<HostTemplateContainer>();
      containers.Add(srItem.Container);

      FunctionObserverForm frm = new FunctionObserverForm(new MonitorBackgroundWorker(dats, containers));
      frm.ShowDialog(MainFormHelper.IMainForm.ApplicationMainForm);

      srItem.LoadResult();
      result = (MemoryResult)srItem.Result;

      PopulateStateCtrl();
      this.Invalidate();
    }

    private void PopulateStateCtrl()
    {
      pic.Image = TreeNodes.ImageIndexHelper.GetMonitorImage(result.MonitorState);
      List<string[]> attrs = new List<string[]>();
      attrs.Add(new string[] { "State", result.MonitorState.ToString() });
      attrs.Add(new string[] { "Host", srItem.HostCfg.ToString() });
      // Load appears only for valid data, and Message only for a non-empty trigger message.
      if (result.IsDataValid)
        attrs.Add(new string[] { "Load", result.LoadString });
      attrs.Add(new string[] { "Time", result.StartTimeString });

      string triggerMessage = result.TriggerMessage;
      if (!String.IsNullOrEmpty(triggerMessage))
        attrs.Add(new string[] { "Message", triggerMessage });

      stateCtrl.SetAttributeValues(attrs);
    }

    private void Execute()
    {
      // Returns at once while an earlier fetch is running, so a second fetch is not started on top
      // of it.
      if ((t != null) && t.IsBusy)
        return;

      zed.Visible = false;
      waitingCtrl.Wait(true);


      MemorySummaryReportTemplateOptionsCfg optionsCfg = cfg.GetTemplateOptionsCfg(TemplateTypes.Memory) as MemorySummaryReportTemplateOptionsCfg;
      // Without memory options for this report a default date criteria is used; UpdateTimes
      // receives the current time before the worker reads dcCfg.
      dcCfg = optionsCfg != null ? optionsCfg.DateCriteriaCfg : new DateCriteriaCfg();
      dcCfg.UpdateTimes(DateTime.Now);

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
        List<BaseResult> results = dats.IpcClient.GetHistory(srItem.HostCfg, srItem.TemplateCfg, dcCfg);
        results = ZedGraphHelper.RemoveInformationalRecords(results);
        // With fewer than two records left after dropping informational ones, the history is
        // fetched again without date criteria, and if that also has fewer than two, a
        // not-enough-data exception is raised; one record in range therefore triggers the
        // unrestricted retry.
        if ((results == null) || (results.Count < 2))
        {
          results = dats.IpcClient.GetHistory(srItem.HostCfg, srItem.TemplateCfg);
          results = ZedGraphHelper.RemoveInformationalRecords(results);
          if ((results == null) || (results.Count < 2))
            throw new Exception(Properties.Resources.STR_NOT_ENOUGH_DATA);
        }
        // Both the result list and any exception travel through ReportProgress, which raises
        // ProgressChanged on the thread that started the worker; the handler tells them apart by
        // type.
        t.ReportProgress(100, results);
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
        // A result list is charted and the waiting control completed; an exception is rethrown so
        // the catch below shows its message in the waiting control.
        List<BaseResult> results = e.UserState as List<BaseResult>;
        if (results != null)
        {
          ZedGraphHelper.PopulateMemoryChart(new HostTemplateContainer(srItem.HostCfg, srItem.TemplateCfg), results, zed);
          waitingCtrl.Complete();
        }
        else
        {
          Exception ex = e.UserState as Exception;
          if (ex != null)
            throw ex;
        }
      }
      catch (Exception ex)
      {
        waitingCtrl.Complete(ex.Message);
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
      this.components = new System.ComponentModel.Container();
      this.zed = new ZedGraph.ZedGraphControl();
      this.pic = new System.Windows.Forms.PictureBox();
      this.stateCtrl = new AttributeValueListCtrl();
      this.waitingCtrl = new WaitingCtrl();
      ((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
      this.SuspendLayout();
      // 
      // zed
      // 
      this.zed.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.zed.Location = new System.Drawing.Point(248, 8);
      this.zed.Name = "zed";
      this.zed.ScrollGrace = 0D;
      this.zed.ScrollMaxX = 0D;
      this.zed.ScrollMaxY = 0D;
      this.zed.ScrollMaxY2 = 0D;
      this.zed.ScrollMinX = 0D;
      this.zed.ScrollMinY = 0D;
      this.zed.ScrollMinY2 = 0D;
      this.zed.Size = new System.Drawing.Size(224, 304);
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
      // stateCtrl
      // 
      this.stateCtrl.AttributeStringAlignment = System.Drawing.StringAlignment.Far;
      this.stateCtrl.Location = new System.Drawing.Point(32, 8);
      this.stateCtrl.Name = "stateCtrl";
      this.stateCtrl.Size = new System.Drawing.Size(208, 304);
      this.stateCtrl.Text = "";
      this.stateCtrl.ValueStringAlignment = System.Drawing.StringAlignment.Near;
      // 
      // waitingCtrl
      // 
      this.waitingCtrl.Location = new System.Drawing.Point(248, 8);
      this.waitingCtrl.Name = "waitingCtrl";
      this.waitingCtrl.Size = new System.Drawing.Size(224, 304);
      this.waitingCtrl.TabIndex = 0;
      // 
      // MemoryHistoryCtrl
      // 
      this.Controls.Add(this.pic);
      this.Controls.Add(this.stateCtrl);
      this.Controls.Add(this.waitingCtrl);
      this.Controls.Add(this.zed);
      this.Name = "MemoryHistoryCtrl";
      this.Size = new System.Drawing.Size(480, 320);
      ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
