using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.DirectoryServices
{
    /// <summary>
    /// Picks the directory container an auto-configurator reads its computers from: the
    /// configured directory services, and below each its organizational units and other
    /// containers, listed when a node is expanded. OK needs a container to be selected.
    /// </summary>
    public class SelectActiveDirectoryEntryForm : CBForm
    {
        private readonly Dats dats;
        private readonly TreeView tvw = new TreeView { HideSelection = false };

        public SelectActiveDirectoryEntryForm(Dats dats)
        {
            this.dats = dats;

            Text = "Select Directory Container";
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 380);

            tvw.SetBounds(12, 12, 396, 320);
            tvw.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tvw.BeforeExpand += tvw_BeforeExpand;
            Button btnOK = new Button { Text = "OK", Size = new Size(75, 23), Location = new Point(252, 344), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Button btnCancel = new Button { Text = "Cancel", Size = new Size(75, 23), Location = new Point(333, 344), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { tvw, btnOK, btnCancel });
        }

        /// <summary>The directory service of the selected container, once the dialog returned OK.</summary>
        public DirectoryServiceCfg DirectoryServiceCfg { get; private set; }

        /// <summary>The selected container, once the dialog returned OK.</summary>
        public DirectoryEntry DirectoryEntry { get; private set; }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            try
            {
                List<DirectoryServiceCfg> directoryServices = dats.DirectoryServicesDat.Items;
                foreach (DirectoryServiceCfg cfg in directoryServices)
                {
                    DirectoryEntry de = cfg.Authenticate
                        ? new DirectoryEntry(cfg.ConnectionString, DirectoryServiceCfg.FormatUserName(cfg.User, cfg.Domain), cfg.Pswd)
                        : new DirectoryEntry(cfg.ConnectionString);
                    tvw.Nodes.Add(new DirectoryServiceTreeNode(cfg, de));
                }
                if (tvw.Nodes.Count == 0)
                    throw new Exception("No directory service is configured.");
                tvw.SelectedNode = tvw.Nodes[0];
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>Lists the containers under a node the first time it is expanded (computers and users are left out).</summary>
        private void tvw_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            DirectoryEntryTreeNode deNode = e.Node as DirectoryEntryTreeNode;
            if (deNode == null || deNode.Nodes.Count != 1 || !(deNode.Nodes[0] is EmptyTreeNode))
                return;
            try
            {
                Cursor = Cursors.WaitCursor;
                deNode.Nodes.Clear();
                foreach (DirectoryEntry entry in deNode.DirectoryEntry.Children)
                {
                    switch (entry.SchemaClassName)
                    {
                        case "organizationalUnit":
                            deNode.Nodes.Add(new OUEntryTreeNode(deNode.DirectoryServiceCfg, entry));
                            break;
                        case "computer":
                        case "user":
                            break;
                        default:
                            deNode.Nodes.Add(new UnknownEntryTreeNode(deNode.DirectoryServiceCfg, entry));
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DirectoryEntryTreeNode deNode = tvw.SelectedNode as DirectoryEntryTreeNode;
            if (deNode == null)
            {
                CBMessageBox.Show(new Exception("Please select a directory container."));
                return;
            }
            DirectoryServiceCfg = deNode.DirectoryServiceCfg;
            DirectoryEntry = deNode.DirectoryEntry;
            DialogResult = DialogResult.OK;
        }
    }
}
