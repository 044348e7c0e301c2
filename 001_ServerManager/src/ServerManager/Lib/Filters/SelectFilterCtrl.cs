using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Filters
{
	/// <summary>
	/// Picks one filter: a drop-down tree of the filter groups and of the filters of FilterTypes,
	/// and an Unassign button that clears the choice. ValueChanged is raised when the user picks or
	/// clears a filter, not when Value is set.
	/// </summary>
	[DefaultEvent("ValueChanged")]
	public class SelectFilterCtrl : CBCtrl
	{
		public event EventHandler ValueChanged;

		private readonly FilterDropDown cbx = new FilterDropDown();
		private readonly Button btnUnassign = new Button();
		private bool showUnassign = true;

		public SelectFilterCtrl()
		{
			this.SuspendLayout();
			this.cbx.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cbx.Location = new Point(64, 0);
			this.cbx.Name = "cbx";
			this.cbx.Size = new Size(296, 24);
			this.cbx.TabIndex = 0;
			this.cbx.ValueType = typeof(FilterCfg);
			this.cbx.ValueChanged += new EventHandler(this.cbx_ValueChanged);
			this.btnUnassign.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnUnassign.Location = new Point(368, 0);
			this.btnUnassign.Name = "btnUnassign";
			this.btnUnassign.Size = new Size(72, 24);
			this.btnUnassign.TabIndex = 1;
			this.btnUnassign.Text = "&Unassign";
			this.btnUnassign.Enabled = false;
			this.btnUnassign.Click += new EventHandler(this.btnUnassign_Click);
			this.Controls.Add(this.cbx);
			this.Controls.Add(this.btnUnassign);
			this.Name = "SelectFilterCtrl";
			this.Size = new Size(440, 24);
			this.ResumeLayout(false);
		}

		public void Initialize(Dats dats)
		{
			cbx.Initialize(dats);
		}

		/// <summary>The types of filter the tree lists; empty lists none.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FilterTypes[] FilterTypes
		{
			get { return cbx.FilterTypes; }
			set { cbx.FilterTypes = value ?? new FilterTypes[0]; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FilterCfg Value
		{
			get { return cbx.Value as FilterCfg; }
			set
			{
				cbx.Value = value;
				btnUnassign.Enabled = value != null;
			}
		}

		/// <summary>
		/// Moving the left edge of the drop-down keeps its right edge where it is.
		/// </summary>
		[DefaultValue(64)]
		public int TextBoxLeft
		{
			get { return cbx.Left; }
			set
			{
				int offset = value - cbx.Left;
				cbx.Left = value;
				cbx.Width -= offset;
			}
		}

		[DefaultValue(true)]
		public bool ShowUnassign
		{
			get { return showUnassign; }
			set
			{
				showUnassign = value;
				btnUnassign.Visible = value;
			}
		}

		/// <summary>A picked group is no filter: the choice is cleared and nothing is raised.</summary>
		private void cbx_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				FilterCfg selectedCfg = cbx.Value as FilterCfg;
				if (selectedCfg == null)
				{
					Value = null;
					return;
				}
				btnUnassign.Enabled = true;
				if (ValueChanged != null)
					ValueChanged(this, e);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnUnassign_Click(object sender, EventArgs e)
		{
			try
			{
				Value = null;
				if (ValueChanged != null)
					ValueChanged(this, e);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// The drop-down tree: groups first, then the group's filters of the chosen types, each
		/// sorted by text (the order SelectFilterHdrCtrl shows).
		/// </summary>
		private class FilterDropDown : DropDownTreeViewCtrl
		{
			private Dats dats;
			public FilterTypes[] FilterTypes = new FilterTypes[0];

			public void Initialize(Dats dats)
			{
				this.dats = dats;
			}

			protected override void PopulateDropDown()
			{
				if (dats == null || MainFormHelper.IMainForm == null)
					return;
				if (tvw.ImageList == null)
					tvw.ImageList = MainFormHelper.IMainForm.TreeViewImageList;
				tvw.Nodes.Clear();
				FiltersTreeNode root = new FiltersTreeNode(dats, null);
				tvw.Nodes.Add(root);
				PopulateNodes(0u, root.Nodes);
			}

			private void PopulateNodes(uint parentId, TreeNodeCollection nodes)
			{
				List<BaseTreeNode> groups = new List<BaseTreeNode>();
				foreach (FilterGroupCfg cfg in dats.FilterGroupsDat.GetChildren(parentId))
					groups.Add(new FilterGroupTreeNode(null, cfg));
				nodes.AddRange(groups.OrderBy(i => i.Text).ToArray());
				foreach (BaseTreeNode node in groups)
				{
					FilterGroupTreeNode groupNode = node as FilterGroupTreeNode;
					if (groupNode != null)
						PopulateNodes(groupNode.GroupId, groupNode.Nodes);
				}

				FilterGroupCfg groupCfg = dats.FilterGroupsDat.GetItem(parentId) as FilterGroupCfg;
				if (groupCfg == null)
					return;
				List<BaseTreeNode> filters = new List<BaseTreeNode>();
				foreach (FilterCfg cfg in dats.FiltersDat.GetItems(groupCfg, FilterTypes))
					filters.Add(new FilterTreeNode(null, cfg));
				nodes.AddRange(filters.OrderBy(i => i.Text).ToArray());
			}
		}
	}
}
