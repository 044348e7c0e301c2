/*
 * A user control that lists the filters assigned to some owner, with a drop-down header for
 * assigning existing filters or groups and buttons to create, edit, unassign or clear them. Every
 * change of assignment goes through the IFiltersCfgImpl given to Initialize, as AddFilter or
 * RemoveFilter calls with this control as sender. After a change, PopulateFilters reloads the list
 * from GetFilterCfgItems. Initialize must run before the user interacts, since the handlers use
 * both the data set and that implementation. Selection changes in the list are reported back
 * through OnSelectedFilteredChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Properties;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Filters
{
	public class SelectFiltersCtrl : CBCtrl
	{
		private IFiltersCfgImpl filtersCfgImpl;
		private Dats dats;
		private IContainer components;
		private CBListBoxCtrl lst;
		private Button btnAdd;
		private Button btnProperties;
		private Button btnUnAssign;
		private Button btnClear;
		private ToolTip toolTip;
		private SelectFilterHdrCtrl selectFilterCtrl;

		public SelectFiltersCtrl()
		{
			this.InitializeComponent();
			// This subscription has to follow InitializeComponent, which creates the list.
			this.lst.SelectedItems.DataChanged += new SelectedItemsCollection.DataChangedHandler(this.SelectedItems_DataChanged);
		}

		public void Initialize(Dats dats, IFiltersCfgImpl filtersCfgImpl)
		{
			this.dats = dats;
			this.selectFilterCtrl.Initialize(dats);
			this.filtersCfgImpl = filtersCfgImpl;
		}

		[DefaultValue(true)]
		public bool ShowCheckBoxes
		{
			get
			{
				return this.lst.ShowCheckBoxes;
			}
			set
			{
				this.lst.ShowCheckBoxes = value;
			}
		}

		public List<FilterCfgItem> Values
		{
			set
			{
				// A null value empties the list; otherwise the items are added. In both cases the
				// Clear button follows the resulting item count.
				if (value == null)
				{
					this.lst.ClearItems();
				}
				else
				{
					this.lst.AddItems(value, true);
				}
				this.btnClear.Enabled = (this.lst.Items.Count > 0);
			}
		}

		[DefaultValue(typeof(FilterTypes), "FilterTypes.EventLogSimple")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FilterTypes[] FilterTypes
		{
			get
			{
				return this.selectFilterCtrl.FilterTypes;
			}
			set
			{
				this.selectFilterCtrl.FilterTypes = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<FilterCfgItem> SelectedItems
		{
			// Returns a new list on each call, built from the first item of every selected row.
			get
			{
				List<FilterCfgItem> list = new List<FilterCfgItem>();
				foreach (RowIdentifier item in this.lst.SelectedItems)
				{
					list.Add((FilterCfgItem)item.Items[0]);
				}
				return list;
			}
		}

		public void SelectFirstItem()
		{
			// Does nothing on an empty list.
			if (0 >= this.lst.Items.Count)
			{
				return;
			}
			this.lst.SelectItem(this.lst.Items[0]);
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			try
			{
				// The dialog is built with the header's filter types. Only on OK is the new filter
				// assigned and the list reloaded with that filter selected.
				FilterCfgForm filterCfgForm = new FilterCfgForm(this.dats, this.selectFilterCtrl.FilterTypes, 0u);
				if (DialogResult.OK == filterCfgForm.ShowDialog(this))
				{
					this.filtersCfgImpl.AddFilter(this, filterCfgForm.Value.Id);
					this.PopulateFilters(filterCfgForm.Value);
				}
				this.lst.Focus();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnClear_Click(object sender, EventArgs e)
		{
			try
			{
				// The items are copied to an array before removal. If a RemoveFilter call throws,
				// the error is shown and the list is left uncleared, although earlier removals
				// have already been made.
				foreach (FilterCfgItem filterCfgItem in this.lst.Items.ToArray())
				{
					this.filtersCfgImpl.RemoveFilter(this, filterCfgItem.FilterCfg.Id);
				}
				this.lst.ClearItems();
				this.btnClear.Enabled = false;
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnProperties_Click(object sender, EventArgs e)
		{
			this.ViewProperties();
		}

		private void btnUnAssign_Click(object sender, EventArgs e)
		{
			try
			{
				List<FilterCfgItem> list = new List<FilterCfgItem>();
				// Each selected filter is unassigned first, and the rows are then removed in one
				// call after the loop.
				foreach (RowIdentifier item in this.lst.SelectedItems)
				{
					FilterCfgItem filterCfgItem = item.Items[0] as FilterCfgItem;
					this.filtersCfgImpl.RemoveFilter(this, filterCfgItem.FilterCfg.Id);
					list.Add(filterCfgItem);
				}
				this.lst.RemoveItems(list);
				this.lst.Focus();
				this.btnClear.Enabled = (this.lst.Items.Count > 0);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void lst_MouseClickedCell(object sender, ListControl.CellEventArgs eventArgs)
		{
			try
			{
				// Only clicks on the check cell toggle an assignment. A checked item is removed
				// and unchecked, any other is added and checked, and Invalidate repaints the list.
				CheckCellSection checkCellSection = eventArgs.Cell as CheckCellSection;
				if (checkCellSection != null)
				{
					FilterCfgItem filterCfgItem = (FilterCfgItem)checkCellSection.Item;
					FilterCfg filterCfg = filterCfgItem.FilterCfg;
					if (CheckState.Checked == filterCfgItem.CheckState)
					{
						this.filtersCfgImpl.RemoveFilter(this, filterCfg.Id);
						filterCfgItem.CheckState = CheckState.Unchecked;
					}
					else
					{
						this.filtersCfgImpl.AddFilter(this, filterCfg.Id);
						filterCfgItem.CheckState = CheckState.Checked;
					}
					this.lst.Invalidate();
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void lst_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			this.ViewProperties();
		}

		private void lst_RowFocusChanged(object sender, ListControl.RowFocusChangedEventArgs eventArgs)
		{
			// Properties and Unassign are both enabled only while some row has focus.
			this.btnProperties.Enabled = (this.btnUnAssign.Enabled = (null != eventArgs.NewFocus));
		}

		private void selectFilterCtrl_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				FilterCfg filterCfg = null;
				// Picking a group assigns every filter in its assigned tree and remembers the
				// first one for selection; any other value is treated as a single FilterCfg.
				FilterGroupCfg filterGroupCfg = this.selectFilterCtrl.Value as FilterGroupCfg;
				if (filterGroupCfg != null)
				{
					foreach (FilterCfg current in filterGroupCfg.GetAssignedFilterTree())
					{
						if (null == filterCfg)
						{
							filterCfg = current;
						}
						this.filtersCfgImpl.AddFilter(this, current.Id);
					}
				}
				else
				{
					FilterCfg filterCfg2 = this.selectFilterCtrl.Value as FilterCfg;
					filterCfg = filterCfg2;
					this.filtersCfgImpl.AddFilter(this, filterCfg2.Id);
				}
				// The header selection is reset before the list is reloaded.
				this.selectFilterCtrl.Value = null;
				this.PopulateFilters(filterCfg);
				this.lst.Focus();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void SelectedItems_DataChanged(object sender, SelectedItemsChangedEventArgs e)
		{
			try
			{
				this.filtersCfgImpl.OnSelectedFilteredChanged(this, this.SelectedItems);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void PopulateFilters(FilterCfg selectFilterCfg)
		{
			// After a reload the row whose FilterCfg.Id matches is selected. For example, after
			// adding filter 7, the first row with Id 7 gets the selection.
			this.lst.AddItems(this.filtersCfgImpl.GetFilterCfgItems(this), true);
			this.btnClear.Enabled = (this.lst.Items.Count > 0);
			if (null != selectFilterCfg)
			{
				foreach (FilterCfgItem filterCfgItem in this.lst.Items.ToArray())
				{
					if (filterCfgItem.FilterCfg.Id == selectFilterCfg.Id)
					{
						this.lst.SelectItem(filterCfgItem);
						break;
					}
				}
			}
		}

		private void ViewProperties()
		{
			try
			{
				// Only the first selected row is edited. The dialog receives a fresh FilterCfg
				// looked up by id, and on OK the list is reloaded with that filter reselected.
				if (0 < this.lst.SelectedItems.Count && 0 < this.lst.SelectedItems[0].Items.Length)
				{
					FilterCfgItem filterCfgItem = this.lst.SelectedItems[0].Items[0] as FilterCfgItem;
					if (filterCfgItem != null)
					{
						FilterCfgForm filterCfgForm = new FilterCfgForm(this.dats, this.dats.FiltersDat.GetItem(filterCfgItem.FilterCfg.Id));
						if (DialogResult.OK == filterCfgForm.ShowDialog(this))
						{
							this.PopulateFilters(filterCfgItem.FilterCfg);
						}
						this.lst.Focus();
					}
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Disposing components also disposes the tooltip, which was created with that container.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the header at the top with the list below it, and stacks the four 32×24 buttons
		/// at x=208, 24 px apart. Properties, Unassign and Clear start disabled until the list has
		/// items or a focused row.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.btnAdd = new Button();
			this.btnProperties = new Button();
			this.btnUnAssign = new Button();
			this.btnClear = new Button();
			this.toolTip = new ToolTip(this.components);
			this.selectFilterCtrl = new SelectFilterHdrCtrl();
			this.lst = new CBListBoxCtrl();
			base.SuspendLayout();
			this.btnAdd.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.btnAdd.Image = Resources.add_filter;
			this.btnAdd.Location = new Point(208, 0);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new Size(32, 24);
			this.btnAdd.TabIndex = 2;
			this.btnAdd.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.toolTip.SetToolTip(this.btnAdd, "Add a new action");
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
			this.btnProperties.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.btnProperties.Enabled = false;
			this.btnProperties.Image = Resources.edit;
			this.btnProperties.Location = new Point(208, 24);
			this.btnProperties.Name = "btnProperties";
			this.btnProperties.Size = new Size(32, 24);
			this.btnProperties.TabIndex = 3;
			this.btnProperties.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.toolTip.SetToolTip(this.btnProperties, "View and edit the selected action's properties");
			this.btnProperties.UseVisualStyleBackColor = true;
			this.btnProperties.Click += new EventHandler(this.btnProperties_Click);
			this.btnUnAssign.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.btnUnAssign.Enabled = false;
			this.btnUnAssign.Image = Resources.unassign;
			this.btnUnAssign.Location = new Point(208, 48);
			this.btnUnAssign.Name = "btnUnAssign";
			this.btnUnAssign.Size = new Size(32, 24);
			this.btnUnAssign.TabIndex = 4;
			this.btnUnAssign.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.toolTip.SetToolTip(this.btnUnAssign, "Unassign the selected actions");
			this.btnUnAssign.UseVisualStyleBackColor = true;
			this.btnUnAssign.Click += new EventHandler(this.btnUnAssign_Click);
			this.btnClear.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.btnClear.Enabled = false;
			this.btnClear.Image = Resources.clear;
			this.btnClear.Location = new Point(208, 72);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new Size(32, 24);
			this.btnClear.TabIndex = 5;
			this.btnClear.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.toolTip.SetToolTip(this.btnClear, "Unassign all actions");
			this.btnClear.UseVisualStyleBackColor = true;
			this.btnClear.Click += new EventHandler(this.btnClear_Click);
			this.toolTip.UseFading = false;
			this.selectFilterCtrl.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.selectFilterCtrl.DisplaySelection = false;
			this.selectFilterCtrl.Location = new Point(0, 0);
			this.selectFilterCtrl.Name = "selectFilterCtrl";
			this.selectFilterCtrl.Size = new Size(200, 24);
			this.selectFilterCtrl.TabIndex = 0;
			this.selectFilterCtrl.Text = "Filters";
			this.selectFilterCtrl.ValueChanged += new EventHandler(this.selectFilterCtrl_ValueChanged);
			this.lst.AllowSorting = false;
			this.lst.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.lst.BorderStyle = BorderStyle.Fixed3D;
			this.lst.Location = new Point(0, 24);
			this.lst.Name = "lst";
			this.lst.ShowCustomizeSection = false;
			this.lst.ShowHeaderSection = false;
			this.lst.Size = new Size(200, 176);
			this.lst.TabIndex = 1;
			this.lst.MouseDoubleClick += new MouseEventHandler(this.lst_MouseDoubleClick);
			this.lst.MouseClickedCell += new ListControl.CellMouseClickedEventArgsHandler(this.lst_MouseClickedCell);
			this.lst.RowFocusChanged += new ListControl.RowFocusChangedEventArgsHandler(this.lst_RowFocusChanged);
			base.Controls.Add(this.selectFilterCtrl);
			base.Controls.Add(this.lst);
			base.Controls.Add(this.btnClear);
			base.Controls.Add(this.btnUnAssign);
			base.Controls.Add(this.btnProperties);
			base.Controls.Add(this.btnAdd);
			base.Name = "SelectFiltersCtrl";
			base.Size = new Size(240, 200);
			base.ResumeLayout(false);
		}
	}
}
