using System;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Forms;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Ipc
{
    /// <summary>
    /// The dashboard of a connected service: the state of the connection and of each data provider
    /// (available or not, with the provider's message), read from the service again whenever it
    /// reconnects or its data providers change.
    /// </summary>
    public class DashboardDocumentViewCtrl : BaseDocumentViewCtrl
    {
        private readonly Label lblState = new Label();
        private readonly DataProvidersSummaryListCtrl lstDataProviders = new DataProvidersSummaryListCtrl();
        private IpcServerTreeNode ipcServerTreeNode;

        public DashboardDocumentViewCtrl()
        {
            Title = "Dashboard";
            Detail = "The state of the service and its data providers.";
            Image = Properties.Resources.dashboard;

            lblState.AutoSize = true;
            lblState.Location = new System.Drawing.Point(16, 72);
            lstDataProviders.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lstDataProviders.Location = new System.Drawing.Point(16, 96);
            lstDataProviders.Size = new System.Drawing.Size(Width - 32, Height - 112);
            Controls.Add(lblState);
            Controls.Add(lstDataProviders);
            Controls.SetChildIndex(lblState, 0);
            Controls.SetChildIndex(lstDataProviders, 0);
        }

        public void Initialize(Dats dats, IpcServerTreeNode ipcServerTreeNode)
        {
            this.dats = dats;
            this.ipcServerTreeNode = ipcServerTreeNode;
            lstDataProviders.Initialize(ipcServerTreeNode);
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
            return lstDataProviders.CommandClick(e);
        }

        public override void Close(TabbedMdiWindowClosingEventArgs e)
        {
            lstDataProviders.Close();
            base.Close(e);
        }
    }
}
