using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Hosts
{
    /// <summary>
    /// Browses the network (the WinNT provider: domains and workgroups, then their computers) and
    /// returns the checked computers as hosts: the configured host where there is one, otherwise a
    /// new host. A domain's computers are read when it is expanded.
    /// </summary>
    public class BrowseComputersForm : CBForm
    {
        private readonly Dats dats;

        public BrowseComputersForm(Dats dats, ImageList imageList)
        {
            this.dats = dats;
            InitializeComponent();
            tvw.ImageList = imageList;
        }

        public List<HostCfg> Values { get; private set; } = new List<HostCfg>();

        private void BrowseComputersForm_Shown(object sender, EventArgs e)
        {
            try
            {
                SetWaitCursor();
                using (var network = new DirectoryEntry("WinNT:"))
                {
                    foreach (DirectoryEntry domain in network.Children)
                    {
                        var node = new TreeNode(domain.Name, (int)ImageIndexes.DOMAIN, (int)ImageIndexes.DOMAIN) { Tag = domain.Path };
                        node.Nodes.Add(new TreeNode());
                        tvw.Nodes.Add(node);
                        domain.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            SetDefaultCursor();
        }

        private void tvw_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            string path = e.Node.Tag as string;
            if (path == null || e.Node.Nodes.Count != 1 || e.Node.Nodes[0].Tag != null || e.Node.Nodes[0].Text.Length != 0)
            {
                return;
            }
            try
            {
                SetWaitCursor();
                e.Node.Nodes.Clear();
                using (var domain = new DirectoryEntry(path))
                {
                    var names = new List<string>();
                    foreach (DirectoryEntry child in domain.Children)
                    {
                        if (child.SchemaClassName == "Computer")
                        {
                            names.Add(child.Name);
                        }
                        child.Dispose();
                    }
                    foreach (string name in names.OrderBy(n => n))
                    {
                        e.Node.Nodes.Add(new TreeNode(name, (int)ImageIndexes.HOST_INITIALIZED, (int)ImageIndexes.HOST_INITIALIZED));
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            SetDefaultCursor();
        }

        private void tvw_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Action != TreeViewAction.Unknown && e.Node.Tag is string)
            {
                foreach (TreeNode child in e.Node.Nodes)
                {
                    child.Checked = e.Node.Checked;
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var values = new List<HostCfg>();
            foreach (TreeNode domain in tvw.Nodes)
            {
                foreach (TreeNode computer in domain.Nodes)
                {
                    if (computer.Checked && computer.Tag == null && computer.Text.Length > 0)
                    {
                        HostCfg existing = dats.HostsDat.GetItem(computer.Text);
                        values.Add(existing != null ? new HostCfg(dats, existing) : new HostCfg(dats, computer.Text));
                    }
                }
            }
            if (values.Count == 0)
            {
                CBMessageBox.ShowInformation("Please check at least one computer.");
                return;
            }
            Values = values;
            DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tvw = new System.Windows.Forms.TreeView();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tvw
            // 
            this.tvw.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tvw.CheckBoxes = true;
            this.tvw.HideSelection = false;
            this.tvw.Location = new System.Drawing.Point(8, 8);
            this.tvw.Name = "tvw";
            this.tvw.Size = new System.Drawing.Size(376, 424);
            this.tvw.TabIndex = 0;
            this.tvw.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvw_BeforeExpand);
            this.tvw.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvw_AfterCheck);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(216, 440);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(304, 440);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // BrowseComputersForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(392, 472);
            this.Controls.Add(this.tvw);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BrowseComputersForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Browse Network";
            this.Shown += new System.EventHandler(this.BrowseComputersForm_Shown);
            this.ResumeLayout(false);
        }

        private TreeView tvw;
        private Button btnOK;
        private Button btnCancel;

        #endregion
    }
}
