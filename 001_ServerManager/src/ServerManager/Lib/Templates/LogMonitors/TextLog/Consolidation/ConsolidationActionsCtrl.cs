/*
 * Edits one shared list of post-consolidation filter/action assignments across several MaskCfg
 * objects at once, shown in a SuperList grid with a check column and a wrapping description
 * column. Setting Values stores the masks and fills the grid with the distinct assignments found
 * across all of them. Each row's check state shows whether every mask, no mask, or only some masks
 * hold that assignment. Every button and every check-cell click applies the same operation to each
 * MaskCfg in turn, then refreshes the grid and raises ValueChanged. Initialize must supply the
 * Dats before Add or Properties is used, since both pass it to the assignment form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation
{
	public class ConsolidationActionsCtrl : CBCtrl
	{

		#region Event Declarations

		public event EventHandler ValueChanged;

		#endregion

		#region Fields

		/// <summary>
		/// The masks edited together. It stays null until Values is set to a non-null list.
		/// </summary>
		List<MaskCfg> cfgs;
		private Column checkClm;
		private Column descClm;
		private Dats dats;
		#endregion

		#region Construction/Disposition/Initialization

		public ConsolidationActionsCtrl()
		{
			this.InitializeComponent();

			// Set the section factory
			this.lst.SectionFactory = new MyListSectionFactory();

			// Create the columns
			this.checkClm = new Column("check", string.Empty, 20, delegate(object item) { return ((MyListItem)item).CheckState; });
			this.checkClm.IsFixedWidth = true;

			this.descClm = new Column("description", "Post Consolidation Filters and Actions", 100, delegate(object item) { return ((MyListItem)item).ToString(); });
			this.descClm.VerticalAlignment = VerticalAlignment.Top;
			// The description column takes the rest of the client width after the check column and
			// a scrollbar. For example, a 300-pixel client width with a 17-pixel scrollbar gives
			// 300 - 20 - 17 = 263.
			this.descClm.Width = this.lst.ClientSize.Width - this.checkClm.Width - SystemInformation.VerticalScrollBarWidth;
			this.descClm.WrapText = true;

			// Add the columns
			this.lst.Columns.AddRange(new Column[] { this.checkClm, this.descClm });
		}

		public void Initialize(Dats dats)
		{
			// Kept only to pass on to TextLogFilterActionAssignmentCfg and
			// FilterActionsAssignmentCfgForm.
			this.dats = dats;
		}
		#endregion

		#region Properties

		public List<MaskCfg> Values
		{
			get { return this.cfgs; }
			set
			{
				this.cfgs = value;
				// A null list is stored but leaves the grid as it was.
				if (this.cfgs == null)
					return;

				this.PopulateControls();
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Opens the assignment form on a fresh configuration. On OK, it passes the form's result
		/// to Set on every mask, then repopulates the grid. Cancel changes nothing and raises no
		/// event.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			try
			{
				TextLogFilterActionAssignmentCfg faaCfg = new TextLogFilterActionAssignmentCfg(this.dats);
				FilterActionsAssignmentCfgForm fActsForm = new FilterActionsAssignmentCfgForm(this.dats, faaCfg);

				if (DialogResult.OK == fActsForm.ShowDialog(this))
				{
					foreach (MaskCfg cfg in this.cfgs)
						cfg.Set(fActsForm.Value);

					this.PopulateControls();

					this.OnValueChanged();
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnProperties_Click(object sender, System.EventArgs e)
		{
			this.ViewProperties();
		}

		/// <summary>
		/// Each selected row's assignment is removed from every mask. The rows are gathered and
		/// removed from the grid in one call after the loop, so the selection being enumerated is
		/// not changed mid-loop.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Find out which items to delete among all the Masks
				List<MyListItem> itemsToDelete = new List<MyListItem>();
				foreach (RowIdentifier rowId in this.lst.SelectedItems)
				{
					MyListItem item = (MyListItem)rowId.Items[0];

					// Update the mask cfgs
					foreach (MaskCfg cfg in this.cfgs)
						cfg.Remove(item.FilterActionAssignmentCfg);

					itemsToDelete.Add(item);
				}
				// Remove the items from the grid
				this.lst.RemoveItems(itemsToDelete);

				// Make sure the grid has focus
				this.lst.Focus();

				// Clear stays enabled only while rows remain.
				this.btnClear.Enabled = this.lst.Items.Count > 0;

				this.OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Clears the assignments from every mask and empties the grid in one step, with no
		/// confirmation.
		/// </summary>
		private void btnClear_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Remove all of the FilterActionsAssignmentCfgs from the MaskCfgs
				foreach (MaskCfg cfg in this.cfgs)
					cfg.ClearFilterActionAssignementCfgs();

				// Clear the grid
				this.lst.ClearItems();

				this.btnClear.Enabled = false;

				this.OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// The four sort handlers share one pattern: they move the first selected row's assignment
		/// in every mask's collection and repopulate the grid. They then reselect the row by its
		/// assignment, because repopulating creates new MyListItem objects.
		/// </summary>
		private void btnSortTop_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.lst.SelectedItems.Count > 0)
				{
					MyListItem item = (MyListItem)this.lst.SelectedItems[0].Items[0];

					foreach (MaskCfg cfg in this.cfgs)
						cfg.FilterActionAssignmentCfgCollection.MoveToTop(item.FilterActionAssignmentCfg);

					this.OnValueChanged();

					this.PopulateControls();

					this.SelectFilterActionCfg(item.FilterActionAssignmentCfg);
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Same pattern as btnSortTop_Click, moving the assignment one place up.
		/// </summary>
		private void btnSortUp_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.lst.SelectedItems.Count > 0)
				{
					MyListItem item = (MyListItem)this.lst.SelectedItems[0].Items[0];

					foreach (MaskCfg cfg in this.cfgs)
						cfg.FilterActionAssignmentCfgCollection.MoveUp(item.FilterActionAssignmentCfg);

					this.OnValueChanged();

					this.PopulateControls();

					this.SelectFilterActionCfg(item.FilterActionAssignmentCfg);
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Same pattern as btnSortTop_Click, moving the assignment one place down.
		/// </summary>
		private void btnSortDown_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.lst.SelectedItems.Count > 0)
				{
					MyListItem item = (MyListItem)this.lst.SelectedItems[0].Items[0];

					foreach (MaskCfg cfg in this.cfgs)
						cfg.FilterActionAssignmentCfgCollection.MoveDown(item.FilterActionAssignmentCfg);

					this.OnValueChanged();

					this.PopulateControls();

					this.SelectFilterActionCfg(item.FilterActionAssignmentCfg);
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Same pattern as btnSortTop_Click, moving the assignment to the end.
		/// </summary>
		private void btnSortBottom_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.lst.SelectedItems.Count > 0)
				{
					MyListItem item = (MyListItem)this.lst.SelectedItems[0].Items[0];

					foreach (MaskCfg cfg in this.cfgs)
						cfg.FilterActionAssignmentCfgCollection.MoveBottom(item.FilterActionAssignmentCfg);

					this.OnValueChanged();

					this.PopulateControls();

					this.SelectFilterActionCfg(item.FilterActionAssignmentCfg);
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Selects the first row whose assignment compares equal to faaCfg with ==. If no row
		/// matches, it selects nothing.
		/// </summary>
		private void SelectFilterActionCfg(TextLogFilterActionAssignmentCfg faaCfg)
		{
			foreach (MyListItem listItem in this.lst.Items.ToArray())
			{
				if (listItem.FilterActionAssignmentCfg == faaCfg)
				{
					this.lst.SelectItem(listItem);
					break;
				}
			}
		}

		private void lst_MouseClickedCell(object sender, ListControl.CellEventArgs eventArgs)
		{
			try
			{
				// Only clicks on the check column toggle anything; clicks on description cells
				// fall through.
				if (eventArgs.Cell is CheckCellSection)
				{
					MyListItem item = (MyListItem)((CheckCellSection)eventArgs.Cell).Item;
					CheckState checkState = item.CheckState;

					// A checked row is removed from every mask. An unchecked or indeterminate row
					// is set on every mask, so Indeterminate always becomes Checked. Only the
					// item's state changes, so Invalidate is needed to repaint.
					if (checkState == CheckState.Checked)
					{
						foreach (MaskCfg cfg in this.cfgs)
							cfg.Remove(item.FilterActionAssignmentCfg);
						item.CheckState = CheckState.Unchecked;
					}
					else
					{
						foreach (MaskCfg cfg in this.cfgs)
							cfg.Set(item.FilterActionAssignmentCfg);
						item.CheckState = CheckState.Checked;
					}
					this.lst.Invalidate();

					this.OnValueChanged();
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

		private void lst_RowFocusChanged(
			object sender,
			ListControl.RowFocusChangedEventArgs eventArgs)
		{
			// Properties and Unassign need a focused row. The four sort buttons also need at least
			// two rows, since one row has nowhere to move.
			this.btnProperties.Enabled = this.btnDelete.Enabled = (eventArgs.NewFocus != null);
			this.btnSortBottom.Enabled = eventArgs.NewFocus != null && this.lst.Items.Count > 1;
			this.btnSortTop.Enabled = eventArgs.NewFocus != null && this.lst.Items.Count > 1;
			this.btnSortDown.Enabled = eventArgs.NewFocus != null && this.lst.Items.Count > 1;
			this.btnSortUp.Enabled = eventArgs.NewFocus != null && this.lst.Items.Count > 1;
		}

		private void lst_Resize(object sender, EventArgs e)
		{
			try
			{
				// Same width formula as in the constructor. Any exception during resize is
				// swallowed.
				this.descClm.Width = this.lst.ClientSize.Width - this.checkClm.Width - SystemInformation.VerticalScrollBarWidth;
			}
			catch (Exception) { }
		}

		private void OnValueChanged()
		{
			if (this.ValueChanged != null)
				this.ValueChanged(this, new EventArgs());
		}

		/// <summary>
		/// Duplicates are detected with Equals and kept in first-seen order, mask by mask. For
		/// example, if mask A holds [x, y] and mask B holds [y, z], the grid shows x, y, z.
		/// </summary>
		private void PopulateControls()
		{
			// Gather all the unique FilterActionsAssignmentCfgs
			List<TextLogFilterActionAssignmentCfg> faaCfgs = new List<TextLogFilterActionAssignmentCfg>();

			foreach (MaskCfg cfg in this.cfgs)
			{

				foreach (TextLogFilterActionAssignmentCfg faaCfg in cfg.FilterActionAssignmentCfgCollection.Items)
				{
					bool matchFound = false;

					// If this faaCfg is a duplicate, don't add it
					foreach (TextLogFilterActionAssignmentCfg existingCfg in faaCfgs)
						if (faaCfg.Equals(existingCfg))
						{
							matchFound = true;
							break;
						}

					if (matchFound == false)
						faaCfgs.Add(faaCfg);
				}
			}

			// Populate the items from the resulting unique cfgs
			List<MyListItem> items = new List<MyListItem>();
			foreach (TextLogFilterActionAssignmentCfg cfg in faaCfgs)
				items.Add(new MyListItem(cfg, this.GetCheckState(cfg)));

			// Add the items to the grid
			this.lst.AddItems(items, true);

			// Update the buttons
			this.btnClear.Enabled = this.lst.Items.Count > 0;
		}
		/// <summary>
		/// Walks the masks and stops as soon as it has seen both a mask that contains faaCfg and
		/// one that does not. For example, if A contains it, B does not, and C does, the result is
		/// Indeterminate after B. If all contain it, the result is Checked. An empty mask list
		/// gives Unchecked.
		/// </summary>
		private CheckState GetCheckState(TextLogFilterActionAssignmentCfg faaCfg)
		{
			bool unchecked_ = false;
			bool checked_ = false;

			CheckState sate = CheckState.Unchecked;

			foreach (MaskCfg cfg in this.cfgs)
			{
				if (cfg.Contains(faaCfg))
				{
					checked_ = true;
					sate = CheckState.Checked;
				}
				else
				{
					unchecked_ = true;
					sate = CheckState.Unchecked;
				}

				if (checked_ && unchecked_)
				{
					sate = CheckState.Indeterminate;
					break;
				}
			}

			return sate;
		}

		/// <summary>
		/// Opens the form on the first selected row's assignment. On OK, every mask replaces that
		/// old assignment with form.Value, and the grid is repopulated.
		/// </summary>
		private void ViewProperties()
		{
			try
			{
				if (this.lst.SelectedItems.Count > 0)
				{
					MyListItem item = (MyListItem)this.lst.SelectedItems[0].Items[0];
					FilterActionsAssignmentCfgForm form = new FilterActionsAssignmentCfgForm(this.dats, item.FilterActionAssignmentCfg);

					if (DialogResult.OK == form.ShowDialog(this))
					{
						foreach (MaskCfg cfg in this.cfgs)
							cfg.ReplaceFilterActionAssignmentCfg(form.Value, item.FilterActionAssignmentCfg);

						this.PopulateControls();

						this.OnValueChanged();
					}
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}
		#endregion

		#region MyListSectionFactory

		private class MyListSectionFactory : SectionFactory
		{
			public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
			{
				// Only the column named "check" gets check-box cells; all others get plain cell
				// sections.
				if (hcs.Column.Name == "check")
					return new CheckCellSection(host, hcs, item);

				return new CellSection(host, hcs, item);
			}
		}
		#endregion

		#region MyListItem

		/// <summary>
		/// Wraps one assignment with the check state computed by GetCheckState. Text and ToString
		/// both return the assignment's own text, which the description column displays.
		/// </summary>
		private class MyListItem : ICheckBoxItem, ITextBoxItem
		{

			#region Fields

			public TextLogFilterActionAssignmentCfg FilterActionAssignmentCfg;
			private CheckState checkState;
			#endregion

			#region Construction/Disposition/Initialization

			public MyListItem(TextLogFilterActionAssignmentCfg cfg, CheckState checkState)
			{
				this.FilterActionAssignmentCfg = cfg;

				this.checkState = checkState;
			}
			#endregion

			public string Text
			{
				get { return this.FilterActionAssignmentCfg.ToString(); }
			}

			public CheckState CheckState
			{
				get { return this.checkState; }
				set { this.checkState = value; }
			}

			public override string ToString()
			{
				return this.FilterActionAssignmentCfg.ToString();
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer's component container is disposed here; the base class handles the
			// child controls.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.btnClear = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnProperties = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.lst = new BinaryComponents.SuperList.ListControl();
			this.btnSortBottom = new System.Windows.Forms.Button();
			this.btnSortDown = new System.Windows.Forms.Button();
			this.btnSortUp = new System.Windows.Forms.Button();
			this.btnSortTop = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnClear
			// 
			this.btnClear.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnClear.Enabled = false;
			this.btnClear.Image = global::ServerManager.Lib.Properties.Resources.clear;
			this.btnClear.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnClear.Location = new System.Drawing.Point(312, 72);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(88, 24);
			this.btnClear.TabIndex = 3;
			this.btnClear.Text = "Clear";
			this.btnClear.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnClear.UseVisualStyleBackColor = true;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnDelete.Enabled = false;
			this.btnDelete.Image = Resources.unassign;
			this.btnDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnDelete.Location = new System.Drawing.Point(312, 48);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(88, 24);
			this.btnDelete.TabIndex = 2;
			this.btnDelete.Text = "Unassign";
			this.btnDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnProperties
			// 
			this.btnProperties.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnProperties.Enabled = false;
			this.btnProperties.Image = global::ServerManager.Lib.Properties.Resources.edit;
			this.btnProperties.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnProperties.Location = new System.Drawing.Point(312, 24);
			this.btnProperties.Name = "btnProperties";
			this.btnProperties.Size = new System.Drawing.Size(88, 24);
			this.btnProperties.TabIndex = 1;
			this.btnProperties.Text = "Properties...";
			this.btnProperties.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnProperties.UseVisualStyleBackColor = true;
			this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnAdd.Image = global::ServerManager.Lib.Properties.Resources.add;
			this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnAdd.Location = new System.Drawing.Point(312, 0);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(88, 24);
			this.btnAdd.TabIndex = 0;
			this.btnAdd.Text = "Add...";
			this.btnAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// lst
			// 
			this.lst.AllowSorting = false;
			this.lst.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.lst.BorderStyle = BorderStyle.Fixed3D;
			this.lst.IndentColor = System.Drawing.SystemColors.Window;
			this.lst.Location = new System.Drawing.Point(0, 0);
			this.lst.Name = "lst";
			this.lst.SeparatorColor = System.Drawing.Color.Silver;
			this.lst.ShowCustomizeSection = false;
			this.lst.Size = new System.Drawing.Size(304, 192);
			this.lst.TabIndex = 8;
			this.lst.RowFocusChanged += new ListControl.RowFocusChangedEventArgsHandler(this.lst_RowFocusChanged);
			this.lst.MouseClickedCell += new ListControl.CellMouseClickedEventArgsHandler(this.lst_MouseClickedCell);
			this.lst.MouseDoubleClick += new MouseEventHandler(this.lst_MouseDoubleClick);
			this.lst.Resize += new System.EventHandler(this.lst_Resize);
			// 
			// btnSortBottom
			// 
			this.btnSortBottom.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnSortBottom.Enabled = false;
			this.btnSortBottom.Image = global::ServerManager.Lib.Properties.Resources.sort_bottom;
			this.btnSortBottom.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSortBottom.Location = new System.Drawing.Point(312, 168);
			this.btnSortBottom.Name = "btnSortBottom";
			this.btnSortBottom.Size = new System.Drawing.Size(88, 24);
			this.btnSortBottom.TabIndex = 7;
			this.btnSortBottom.Text = "Bottom";
			this.btnSortBottom.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnSortBottom.UseVisualStyleBackColor = true;
			this.btnSortBottom.Click += new System.EventHandler(this.btnSortBottom_Click);
			// 
			// btnSortDown
			// 
			this.btnSortDown.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnSortDown.Enabled = false;
			this.btnSortDown.Image = global::ServerManager.Lib.Properties.Resources.sort_down;
			this.btnSortDown.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSortDown.Location = new System.Drawing.Point(312, 144);
			this.btnSortDown.Name = "btnSortDown";
			this.btnSortDown.Size = new System.Drawing.Size(88, 24);
			this.btnSortDown.TabIndex = 6;
			this.btnSortDown.Text = "Down";
			this.btnSortDown.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnSortDown.UseVisualStyleBackColor = true;
			this.btnSortDown.Click += new System.EventHandler(this.btnSortDown_Click);
			// 
			// btnSortUp
			// 
			this.btnSortUp.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnSortUp.Enabled = false;
			this.btnSortUp.Image = global::ServerManager.Lib.Properties.Resources.sort_up;
			this.btnSortUp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSortUp.Location = new System.Drawing.Point(312, 120);
			this.btnSortUp.Name = "btnSortUp";
			this.btnSortUp.Size = new System.Drawing.Size(88, 24);
			this.btnSortUp.TabIndex = 5;
			this.btnSortUp.Text = "Up";
			this.btnSortUp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnSortUp.UseVisualStyleBackColor = true;
			this.btnSortUp.Click += new System.EventHandler(this.btnSortUp_Click);
			// 
			// btnSortTop
			// 
			this.btnSortTop.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnSortTop.Enabled = false;
			this.btnSortTop.Image = global::ServerManager.Lib.Properties.Resources.sort_top;
			this.btnSortTop.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSortTop.Location = new System.Drawing.Point(312, 96);
			this.btnSortTop.Name = "btnSortTop";
			this.btnSortTop.Size = new System.Drawing.Size(88, 24);
			this.btnSortTop.TabIndex = 4;
			this.btnSortTop.Text = "Top";
			this.btnSortTop.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnSortTop.UseVisualStyleBackColor = true;
			this.btnSortTop.Click += new System.EventHandler(this.btnSortTop_Click);
			// 
			// ConsolidationActionsCtrl
			// 
			this.Controls.Add(this.btnSortBottom);
			this.Controls.Add(this.btnSortDown);
			this.Controls.Add(this.btnSortUp);
			this.Controls.Add(this.btnSortTop);
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnProperties);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.lst);
			this.Name = "ConsolidationActionsCtrl";
			this.Size = new System.Drawing.Size(400, 192);
			this.ResumeLayout(false);

		}
		#endregion

		private Button btnClear;
		private Button btnDelete;
		private Button btnProperties;
		private Button btnAdd;
		private ListControl lst;
		private Button btnSortBottom;
		private Button btnSortDown;
		private Button btnSortUp;
		private Button btnSortTop;
	}
}
