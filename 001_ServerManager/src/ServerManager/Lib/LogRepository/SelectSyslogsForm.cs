/*
 * Dialog that lets the user pick syslogs, and optionally host groups, from a tree of log
 * repositories. When first shown it rebuilds the tree by refreshing nodes recursively and
 * preselects a repository node. After a DialogResult of OK the caller reads the public Values and
 * GroupValues lists. OK takes the focused unchecked node if it is a syslog node (or a group node
 * when groups are enabled); otherwise it collects every checked node. Double-click and the search
 * dialog also close with OK, while errors are shown through CBMessageBox and leave the dialog
 * open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Properties;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.LogRepository
{
	public class SelectSyslogsForm : CBForm
	{
		/// <summary>
		/// Created in the Load handler and reused by every Search call, so it exists before the
		/// Search button or Ctrl+F can be used.
		/// </summary>
		private SearchSyslogCriteriaForm searchCriteriaForm;
		private Dats dats;

		/// <summary>
		/// Contains the initial dpcfg the user requested to open with.
		/// </summary>
		private DataProviderCfg initialDpCfg = null;
		/// <summary>
		/// When false, btnOK ignores a focused group node and only an empty Values list raises the
		/// error, but checked group nodes are still gathered into GroupValues by
		/// AddCheckedTreeNodesToList.
		/// </summary>
		private bool enableGroupSelection;

		/// <summary>
		/// Results read by the caller once the dialog returns OK. btnOK clears both lists first,
		/// while Search replaces Values with the search form's list and leaves GroupValues
		/// unchanged.
		/// </summary>
		public List<RepositorySyslogId> Values = new List<RepositorySyslogId>();
		public List<RepositoryGroupId> GroupValues = new List<RepositoryGroupId>();

		public SelectSyslogsForm(Dats dats, bool enableGroupSelection)
		{
			this.dats = dats;
			this.enableGroupSelection = enableGroupSelection;
			InitializeComponent();
			// Assigned after InitializeComponent because tvw is created there.
			tvw.ImageList = ServerManager.Lib.MainFormHelper.IMainForm.TreeViewImageList;
		}
		/// <summary>
		/// Same as the other constructor, except that LoadChildren then selects the repository node
		/// whose Cfg.Id matches dpCfg instead of a node with the LogRepository role.
		/// </summary>
		public SelectSyslogsForm(Dats dats,
								DataProviderCfg dpCfg,
								bool enableGroupSelection)
		{
			this.dats = dats;
			this.initialDpCfg = dpCfg;
			this.enableGroupSelection = enableGroupSelection;

			InitializeComponent();
			tvw.ImageList = ServerManager.Lib.MainFormHelper.IMainForm.TreeViewImageList;
		}

		private void SelectSyslogsForm_Load(object sender, EventArgs e)
		{
			searchCriteriaForm = new SearchSyslogCriteriaForm(dats);
		}
		private void SelectSyslogsForm_Shown(object sender, EventArgs e)
		{
			try
			{
				// The cursor is reset after the try block, so it returns to the default whether
				// loading succeeds or fails.
				SetWaitCursor();
				PopulateNodes();
				if (tvw.Nodes.Count > 0)
					tvw.Nodes[0].EnsureVisible();
			}
			catch (Exception err)
			{
				CBMessageBox.Show(err);
			}
			this.Cursor = Cursors.Default;
		}
		private void btnOK_Click(object sender, EventArgs e)
		{
            try
            {
			
				Values.Clear();
				GroupValues.Clear();

                // Precedence example: with unchecked syslog A focused and B and C checked, Values
                // becomes [A] only. If A itself is checked, this branch is skipped and A, B and C
                // are all collected from the check boxes.
                if (tvw.SelectedNode != null)
                {
                    // The selected node may not be a checked node.
                    if (tvw.SelectedNode.Checked == false)
                    {
                        SyslogTreeNode syslogTn = tvw.SelectedNode as SyslogTreeNode;
                        if (syslogTn != null)
                        {
                            if (!Values.Contains(syslogTn.RepositorySyslogId))
                                Values.Add(syslogTn.RepositorySyslogId);
                        }

						if (enableGroupSelection)
						{
							HostGroupTreeNode groupTn = tvw.SelectedNode as HostGroupTreeNode;
							if (groupTn != null)
							{
								if (!GroupValues.Contains(groupTn.RepositoryGroupId))
									GroupValues.Add(groupTn.RepositoryGroupId);
							}
						}
                    }
                }

			  // Checked nodes are collected only when the focused node added nothing. The
			  // exceptions below are caught and shown, and DialogResult stays unset so the dialog
			  // remains open.
			  if (enableGroupSelection)
			  {
				  if ((Values.Count == 0) && (GroupValues.Count == 0))
					  AddCheckedTreeNodesToList(tvw.Nodes);

				  if ((Values.Count == 0) && (GroupValues.Count == 0))
					  throw new Exception("Please select at least one Syslog or Host Group.");
			  }
			  else
			  {
				  if (Values.Count == 0)
					  AddCheckedTreeNodesToList(tvw.Nodes);

				  if (Values.Count == 0)
					  throw new Exception("Please select at least one Syslog.");
			  }

			    DialogResult = DialogResult.OK;
		    }
		    catch (Exception err)
		    {
			    CBMessageBox.Show(err);
		    }
		}
		private void btnSelect_Click(object sender, EventArgs e)
		{
			Search();
		}
		
        /// <summary>
        /// Appends the double-clicked syslog id and closes with OK, without clearing Values or
        /// looking at check boxes. Other node types do nothing here.
        /// </summary>
        private void tvw_DoubleClick(object sender, EventArgs e)
        {
            if (tvw.SelectedNode != null) 
            {
                SyslogTreeNode tn = tvw.SelectedNode as SyslogTreeNode;
                if (tn != null)
                {
                    if (!Values.Contains(tn.RepositorySyslogId))
                        Values.Add(tn.RepositorySyslogId);
                    DialogResult = DialogResult.OK;
                }
            }
        }

		private void tvw_KeyDown(object sender, KeyEventArgs e)
		{
			// Ctrl+A checks every node in the tree, including repository and group nodes; Ctrl+F
			// opens the same search as the Search button.
			if (e.KeyData == (Keys.Control | Keys.A))
				Check(tvw.Nodes);

			if (e.KeyData == (Keys.Control | Keys.F))
				Search();
		}

		private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show(HelpTopics.SELECT_MULTIPLE_LOGS);
		}

		/// <summary>
		/// Depth-first walk over the whole tree that descends into children whether or not the
		/// parent is checked, so a checked syslog under an unchecked group is still found. The
		/// Contains checks keep out duplicates.
		/// </summary>
		private void AddCheckedTreeNodesToList(TreeNodeCollection nodes)
		{
			foreach (TreeNode tn in nodes)
			{
				if (tn.Checked)
				{
                    SyslogTreeNode syslogTn = tn as SyslogTreeNode;
                    if (syslogTn != null)
                    {
                        RepositorySyslogId syslogId = syslogTn.RepositorySyslogId;
                        if (!Values.Contains(syslogId))
                            Values.Add(syslogId);
                    }

					HostGroupTreeNode groupTn = tn as HostGroupTreeNode;
					if (groupTn != null)
					{
						RepositoryGroupId groupId = groupTn.RepositoryGroupId;
						if (!GroupValues.Contains(groupId))
							GroupValues.Add(groupId);
					}
				}
				AddCheckedTreeNodesToList(tn.Nodes);
			}
		}
		private void Check(TreeNodeCollection nodes)
		{
			foreach (TreeNode tn in nodes)
			{
				tn.Checked = true;
				Check(tn.Nodes);
			}
		}
		/// <summary>
		/// Walks up Parent links until it reaches a LogRepositoryTreeNode, so the node passed in
		/// must have such an ancestor.
		/// </summary>
		private LogRepositoryTreeNode GetCurrentLogRepositoryTreeNode(TreeNode tn)
		{
			if (tn is LogRepositoryTreeNode)
			{
				return (LogRepositoryTreeNode)tn;
			}
			else
			{
				return GetCurrentLogRepositoryTreeNode(tn.Parent); 
			}
		}
		/// <summary>
		/// Refreshes every node's children recursively. Each recursive call has its own try, so a
		/// failure in one node is shown and its siblings are still loaded. When several repository
		/// nodes match, the last one visited stays selected.
		/// </summary>
		private void LoadChildren(BaseTreeNode tn)
		{
			try
			{
				tn.RefreshChildren();
				foreach (BaseTreeNode child in tn.Nodes)
				{
					LogRepositoryTreeNode logRepNode = child as LogRepositoryTreeNode;
					if (logRepNode != null)
					{
						if (initialDpCfg != null)
						{
							if (logRepNode.Cfg.Id == initialDpCfg.Id)
								tvw.SelectedNode = logRepNode;
						}
						else
						{
							if (logRepNode.Cfg.Role == DataProviderRoles.LogRepository)
								tvw.SelectedNode = logRepNode;
						}
					}
					LoadChildren(child);
				}
			}
			catch (Exception err)
			{
				CBMessageBox.Show(err);
			}
		}

		/// <summary>
		/// Rebuilds the tree from a single LogRepositoriesTreeNode root, then expands the root and
		/// the preselected repository so its children are visible.
		/// </summary>
		private void PopulateNodes()
		{
			tvw.Nodes.Clear();
			LogRepositoriesTreeNode node = new LogRepositoriesTreeNode(dats, null);
			tvw.Nodes.Add(node);
			LoadChildren(node);
			node.Expand();
			if (tvw.SelectedNode != null)
				tvw.SelectedNode.Expand();
		}
		private void Search()
		{
			try
			{
				if (tvw.SelectedNode == null)
				{
					if (tvw.Nodes.Count == 0)
						throw new Exception(Properties.Resources.STR_SELECT_LOG_ERROR_NO_NODES);
					tvw.SelectedNode = tvw.Nodes[0];
				}
				// A repository node is searched directly. A group node is searched through its
				// enclosing repository, with the group passed along. A node that is neither leaves
				// lrtn null and raises the no-selection error.
				LogRepositoryTreeNode lrtn = tvw.SelectedNode as LogRepositoryTreeNode;
				HostGroupTreeNode groupTn = tvw.SelectedNode as HostGroupTreeNode;

				// Selected node is a group, so crawl up the tree to find the log repo node
				if (groupTn != null)
					lrtn = GetCurrentLogRepositoryTreeNode(groupTn);
				
				if (lrtn == null)
					throw new Exception(Properties.Resources.STR_SELECT_LOG_ERROR_NO_SELECTION);

				searchCriteriaForm.SearchIn(lrtn, groupTn);

				if (DialogResult.OK == searchCriteriaForm.ShowDialog(this))
				{
					// An OK from the search form closes this dialog too, bypassing btnOK's
					// check-box collection.
					this.Values = searchCriteriaForm.SelectedRepLogs;

					DialogResult = DialogResult.OK;
				}
			}
			catch (Exception err)
			{
				CBMessageBox.Show(err);
			}
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;
		private ServerManager.Lib.Forms.CBTreeView tvw;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnSelect;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectSyslogsForm));
			this.tvw = new ServerManager.Lib.Forms.CBTreeView();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnSelect = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// tvw
			// 
			this.tvw.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tvw.CheckBoxes = true;
			this.tvw.HideSelection = false;
			this.tvw.Location = new System.Drawing.Point(0, 0);
			this.tvw.Name = "tvw";
			this.tvw.Size = new System.Drawing.Size(392, 436);
			this.tvw.TabIndex = 0;
			this.tvw.DoubleClick += new System.EventHandler(this.tvw_DoubleClick);
			this.tvw.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tvw_KeyDown);
			// 
			// btnCancel
			// 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(308, 444);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// btnOK
			// 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.Location = new System.Drawing.Point(220, 444);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnSelect
			// 
            this.btnSelect.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.btnSelect.Image = ServerManager.Lib.Properties.Resources.find;
			this.btnSelect.Location = new System.Drawing.Point(8, 444);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.Size = new System.Drawing.Size(80, 24);
			this.btnSelect.TabIndex = 3;
			this.btnSelect.Text = "&Search...";
			this.btnSelect.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnSelect.UseVisualStyleBackColor = true;
			this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
			// 
			// SelectSyslogsForm
			// 
			this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(392, 473);
			this.Controls.Add(this.btnSelect);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.tvw);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(340, 400);
			this.Name = "SelectSyslogsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Multiple Syslogs";
			this.Load += new System.EventHandler(this.SelectSyslogsForm_Load);
			this.Shown += new System.EventHandler(this.SelectSyslogsForm_Shown);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
