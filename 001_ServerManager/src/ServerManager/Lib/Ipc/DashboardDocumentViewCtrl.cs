using System;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Ipc
{
    /// <summary>
    /// The dashboard of a connected service: the state of the connection and of each data provider
    /// (available or not, with the provider's message), read from the service again whenever it
    /// reconnects or its data providers change, and the monitors and reports running now, which
    /// their lists' popups signal to stop.
    /// </summary>
    public class DashboardDocumentViewCtrl : BaseDocumentViewCtrl
    {
        private readonly Label lblState = new Label();
        private readonly DataProvidersSummaryListCtrl lstDataProviders = new DataProvidersSummaryListCtrl();
        private readonly RunningMonitorListCtrl lstRunningMonitors = new RunningMonitorListCtrl();
        private readonly RunningReportListCtrl lstRunningReports = new RunningReportListCtrl();
        private readonly TabControl tabs = new TabControl();
        private IpcServerTreeNode ipcServerTreeNode;

        public DashboardDocumentViewCtrl()
        {
            Title = "Dashboard";
            Detail = "The state of the service and its data providers.";
            Image = Properties.Resources.dashboard;

            lblState.AutoSize = true;
            lblState.Location = new System.Drawing.Point(16, 72);
            tabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tabs.Location = new System.Drawing.Point(16, 96);
            tabs.Size = new System.Drawing.Size(Width - 32, Height - 112);
            AddTab("Data Providers", lstDataProviders);
            AddTab("Running Monitors", lstRunningMonitors);
            AddTab("Running Reports", lstRunningReports);
            Controls.Add(lblState);
            Controls.Add(tabs);
            Controls.SetChildIndex(lblState, 0);
            Controls.SetChildIndex(tabs, 0);
        }

        private void AddTab(string text, Control list)
        {
            TabPage page = new TabPage(text);
            list.Dock = DockStyle.Fill;
            page.Controls.Add(list);
            tabs.TabPages.Add(page);
        }

        public void Initialize(Dats dats, IpcServerTreeNode ipcServerTreeNode)
        {
            this.dats = dats;
            this.ipcServerTreeNode = ipcServerTreeNode;
            lstDataProviders.Initialize(ipcServerTreeNode);
            lstRunningMonitors.Initialize(dats);
            lstRunningReports.Initialize(dats);
            OnServiceConnected();
        }

        public void OnServiceConnected()
        {
            lblState.Text = string.Format("Connected to {0}.", ipcServerTreeNode.Text);
            OnDataProvidersUpdated();
        }

        public void OnServiceConnectionLost()
        {
            lblState.Text = string.Format("The connection to {0} was lost.", ipcServerTreeNode.Text);
            lstDataProviders.Items.Clear();
        }

        public void OnDataProvidersUpdated()
        {
            try
            {
                lstDataProviders.Items.Clear();
                lstDataProviders.AddItems(dats.IpcClient.GetDataProviderStats());
            }
            catch (Exception ex)
            {
                lblState.Text = ex.Message;
            }
        }

        public override bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
            if (lstRunningMonitors.ContainsFocus) return lstRunningMonitors.CommandClick(e);
            if (lstRunningReports.ContainsFocus) return lstRunningReports.CommandClick(e);
            return lstDataProviders.CommandClick(e);
        }

        public override void Close(TabbedMdiWindowClosingEventArgs e)
        {
            lstDataProviders.Close();
            lstRunningMonitors.Close();
            lstRunningReports.Close();
            base.Close(e);
        }
    }
}
