/*
 * Shows one CPU monitor of a summary report: a state icon, an attribute list of the latest result,
 * a chart of its history and a right-click menu of monitor commands. Initialize must run first; it
 * stores the report config, the report item and its CpuResult, fills the attribute list and starts
 * Execute. Execute loads the history on a BackgroundWorker. Its DoWork hands either the record
 * list or the caught exception to ProgressChanged, which fills the chart or shows the error in the
 * waiting control. Commands that change the monitor's state reload the item's result and
 * repopulate the attribute list, while the chart stays as it was first loaded.
 */
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Cpu;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;
using System.ComponentModel;
using ServerManager.Lib.History;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Templates.ServerMonitors.Cpu;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Forms;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Reports.Summary
{
    public class CpuHistoryCtrl : CBCtrl, ICommandClick, IOnMouseUp
    {
        private const int MAX_DAYS = 365 * 20;

        private Dats dats;
        private SummaryReportCfg cfg;
        /// <summary>
        /// Date criteria resolved by Execute on the UI thread and read by DoWork on the worker
        /// thread.
        /// </summary>
        private DateCriteriaCfg dcCfg;
        /// <summary>
        /// Worker of the last history load. Execute checks it so a second load is not started while
        /// one runs, and DoWork reports through it.
        /// </summary>
        private BackgroundWorker t;
        private SummaryReportItem srItem;
        /// <summary>
        /// Cached result of srItem, refreshed after ClearAlert and ExecuteMonitorV reload the item.
        /// </summary>
        private CpuResult result;

        private IContainer components;
        private ZedGraphControl zed;
        private PictureBox pic;
        private AttributeValueListCtrl stateCtrl;
        private WaitingCtrl waitingCtrl;

        public CpuHistoryCtrl()
        {
            this.InitializeComponent();
        }

        public void Initialize(SummaryReportCfg cfg, SummaryReportItem srItem)
        {
            this.dats = cfg.ReportCfg.Dats;
            this.cfg = cfg;
            this.srItem = srItem;
            this.result = (CpuResult)srItem.Result;

            this.PopulateStateCtrl();
            this.Execute();
        }

        /// <summary>
        /// Returns true when the command name is one this control handles and false for any other
        /// name. Edit.Properties and Edit.TemplateProperties both open the template properties.
        /// </summary>
        public bool CommandClick(BarCommandLinkEventArgs e)
        {
            switch (e.Command.FullName)
            {
                case "Edit.HostProperties":
                    this.ViewHostProperties();
                    return true;
                case "Edit.Properties":
                case "Edit.TemplateProperties":
                    this.ViewProperties();
                    return true;
                case "View.MonitorDetail":
                    this.ViewMonitorDetail();
                    return true;
                case "Edit.ClearAlert":
                    this.ClearAlert();
                    return true;
                case "Tools.Execute":
                    this.ExecuteMonitor();
                    return true;
                case "Tools.ExecuteV":
                    this.ExecuteMonitorV();
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Lets outside code run this control's right-click handling through IOnMouseUp.
        /// </summary>
        public void CBOnMouseUp(MouseEventArgs e)
        {
            this.OnMouseUp(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    // Clear Alert is listed only when the state ranks above OK in MonitorStates
                    // order; the other five links are always added.
                    List<BarCommandLink> links = new List<BarCommandLink>();
                    links.Add(MainFormHelper.IMainForm.GetBarButtonLink("View.MonitorDetail"));
                    if (this.ShowClearAlert())
                    {
                        links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Edit.ClearAlert"));
                    }
                    links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Edit.HostProperties"));
                    links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Edit.TemplateProperties"));
                    links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Tools.Execute"));
                    links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Tools.ExecuteV"));

                    PopupMenu popup = new PopupMenu("Popup");
                    popup.CommandLinks.AddRange(links.ToArray());
                    // The popup is registered with the main form's bar manager while it is shown
                    // and removed once Show returns, so repeated right-clicks do not pile up
                    // popups in that collection.
                    MainFormHelper.IMainForm.BarManager.PopupMenus.Add(popup);
                    popup.Show(this, Control.MousePosition, false);
                    MainFormHelper.IMainForm.BarManager.PopupMenus.Remove(popup);
                }
            }
            catch (Exception ex)
            {
                // Any failure while building or showing the menu goes to a message box instead of
                // leaving the mouse handler.
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Asks the service over IPC to clear the alert for this host and template. It then reloads
        /// the item's result so the icon and attributes match the cleared state.
        /// </summary>
        private void ClearAlert()
        {
            this.dats.IpcClient.ClearAlert(this.srItem.HostCfg.Id,
                    this.srItem.TemplateCfg.Id);
            this.srItem.LoadResult();
            this.result = (CpuResult)this.srItem.Result;
            this.PopulateStateCtrl();
            this.Invalidate();
        }

        private bool ShowClearAlert()
        {
            return this.result.MonitorState > MonitorStates.OK;
        }

        private void ViewMonitorDetail()
        {
            TemplateFactory.ViewMonitorDetail(this.srItem.Container);
        }

        private void ViewHostProperties()
        {
            HostsCfgForm frm = new HostsCfgForm(this.srItem.HostCfg.Dats, this.srItem.HostCfg);
            frm.ShowDialog(this);
        }

        private void ViewProperties()
        {
            this.srItem.TemplateCfg.ViewProperties();
        }

        /// <summary>
        /// Only asks the service to run the monitor; the displayed result is not reloaded here.
        /// </summary>
        private void ExecuteMonitor()
        {
            List<HostTemplateContainer> list = new List<HostTemplateContainer>();
            list.Add(this.srItem.Container);
            this.dats.IpcClient.ExecuteMonitors(list);
        }

        /// <summary>
        /// Runs the monitor under a modal progress dialog owned by the main form. After the dialog
        /// closes, the result is reloaded and shown.
        /// </summary>
        private void ExecuteMonitorV()
        {
            List<HostTemplateContainer> list = new List<HostTemplateContainer>();
            list.Add(this.srItem.Container);
            MonitorBackgroundWorker mbw = new MonitorBackgroundWorker(this.dats, list);
            new FunctionObserverForm(mbw).ShowDialog(MainFormHelper.IMainForm.ApplicationMainForm);
            this.srItem.LoadResult();
            this.result = (CpuResult)this.srItem.Result;
            this.PopulateStateCtrl();
            this.Invalidate();
        }

        /// <summary>
        /// Rows are built in display order: State and Host first, then the detail and load rows
        /// only when the result holds valid data, then Time, and last the trigger message when it
        /// is non-empty.
        /// </summary>
        private void PopulateStateCtrl()
        {
            this.pic.Image = ImageIndexHelper.GetMonitorImage(this.result.MonitorState);

            List<string[]> attrVals = new List<string[]>();
            attrVals.Add(new string[] { "State", this.result.MonitorState.ToString() });
            attrVals.Add(new string[] { "Host", this.srItem.HostCfg.ToString() });
            if (this.result.IsDataValid)
            {
                attrVals.Add(new string[] { "Name", this.result.Detail.Name });
                attrVals.Add(new string[] { "Architecture",
                        this.result.Detail.Architecture });
                attrVals.Add(new string[] { "Clock Speed", 
                    this.result.MaxClockSpeedString });
                attrVals.Add(new string[] { "Cores", this.result.NumberOfCoresString });
                attrVals.Add(new string[] { "Average", this.result.AverageLoadString });
                attrVals.Add(new string[] { "Maximum", this.result.MaxLoadString });
            }

            attrVals.Add(new string[] { "Time", this.result.StartTimeString });
            string msg = this.result.TriggerMessage;
            if (!String.IsNullOrEmpty(msg))
            {
                attrVals.Add(new string[] { "Message", msg });
            }
            this.stateCtrl.SetAttributeValues(attrVals);
        }

        /// <summary>
        /// A call while the worker is still busy is ignored, so a load in progress is never started
        /// twice.
        /// </summary>
        private void Execute()
        {
            if (this.t != null && this.t.IsBusy)
                return;

            // The chart stays hidden and the waiting control is shown until ProgressChanged
            // handles the outcome.
            this.zed.Visible = false;
            this.waitingCtrl.Wait(true);

            // If the report config has no CPU options, default date criteria are used. Either way
            // the criteria get the current time before the query.
            CpuSummaryReportTemplateOptionsCfg templateOptionsCfg =
                this.cfg.GetTemplateOptionsCfg(TemplateTypes.Cpu) as
                CpuSummaryReportTemplateOptionsCfg;
            this.dcCfg = templateOptionsCfg != null ?
                templateOptionsCfg.DateCriteriaCfg :
                new DateCriteriaCfg();
            this.dcCfg.UpdateTimes(DateTime.Now);

            // A new worker is made for each load. BackgroundWorker raises ProgressChanged through
            // the synchronization context of the thread that started it, so the chart is filled on
            // the UI thread.
            this.t = new BackgroundWorker();
            this.t.DoWork += new DoWorkEventHandler(DoWork);
            this.t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
            this.t.WorkerReportsProgress = true;
            this.t.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread. If the date window has fewer than two non-informational
        /// records, for example one, a second query fetches the full history without date criteria.
        /// If that also yields fewer than two, an exception with the not-enough-data text is
        /// raised.
        /// </summary>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                List<BaseResult> list = this.dats.IpcClient.GetHistory(
                    this.srItem.HostCfg,
                    this.srItem.TemplateCfg,
                    this.dcCfg);
                list = ZedGraphHelper.RemoveInformationalRecords(list);
                if (list == null || list.Count < 2)
                {
                    list = this.dats.IpcClient.GetHistory(
                        this.srItem.HostCfg,
                        this.srItem.TemplateCfg);
                    list = ZedGraphHelper.RemoveInformationalRecords(list);
                    if (list == null || list.Count < 2)
                    {
                        throw new Exception(
                            Lib.Properties.Resources.STR_NOT_ENOUGH_DATA);
                    }
                }
                this.t.ReportProgress(100, list);
            }
            catch (Exception ex)
            {
                // Exceptions are passed as progress state instead of escaping the worker, so
                // ProgressChanged can show them.
                this.t.ReportProgress(100, ex);
            }
        }

        /// <summary>
        /// Runs on the UI thread. A list fills the chart and ends the waiting state. An exception
        /// is rethrown into the local catch so its message is shown in the waiting control.
        /// </summary>
        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                List<BaseResult> list = e.UserState as List<BaseResult>;
                if (list != null)
                {
                    ZedGraphHelper.PopulateCpuChart(
                        new HostTemplateContainer(this.srItem.HostCfg, this.srItem.TemplateCfg),
                        list, this.zed);
                    this.waitingCtrl.Complete();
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
                this.waitingCtrl.Complete(ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The waiting control sits at the same place and size as the chart, so it fills the
        /// chart's area while the chart is hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.zed = new ZedGraph.ZedGraphControl();
            this.pic = new System.Windows.Forms.PictureBox();
            this.stateCtrl = new ServerManager.Lib.Forms.AttributeValueListCtrl();
            this.waitingCtrl = new ServerManager.Lib.Forms.WaitingCtrl();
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
            // CpuHistoryCtrl
            // 
            this.Controls.Add(this.pic);
            this.Controls.Add(this.stateCtrl);
            this.Controls.Add(this.waitingCtrl);
            this.Controls.Add(this.zed);
            this.Name = "CpuHistoryCtrl";
            this.Size = new System.Drawing.Size(480, 320);
            ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
