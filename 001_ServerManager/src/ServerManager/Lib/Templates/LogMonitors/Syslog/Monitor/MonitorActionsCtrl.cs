/*
 * A WinForms user control edits the syslog filter/action assignments of several monitor template
 * configurations at the same time. PopulateControls merges the assignments of every config into
 * one list with a row for each distinct assignment. Each row has a three-state check that shows
 * whether all, none or only some configs hold that assignment. The button and cell handlers apply
 * each edit to every config in cfgs, then rebuild or adjust the list and raise ValueChanged. Call
 * Initialize to supply dats before adding or editing, and set Values to a non-null list before any
 * editing handler runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using BinaryComponents.Utility.Collections;

namespace ServerManager.Lib.Templates.LogMonitors.Syslog.Monitor
{
	public class MonitorActionsCtrl : CBCtrl
	{
		/// <summary>
		/// Gives the column named "check" a CheckCellSection so it draws a checkbox, and gives
		/// every other column a plain cell. The name must match the one used for checkClm.
		/// </summary>
		private class MyListSectionFactory : SectionFactory
		{
			public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
			{
				if (hcs.Column.Name == "check")
				{
					return new CheckCellSection(host, hcs, item);
				}
				return new CellSection(host, hcs, item);
			}
		}

		/// <summary>
		/// Represents one list row: an assignment plus its check state. CheckState can be changed,
		/// so a check click updates the row in place without rebuilding the list.
		/// </summary>
		private class MyListItem : ICheckBoxItem, ITextBoxItem
		{
			public SyslogFilterActionAssignmentCfg FilterActionAssignmentCfg;

			private CheckState checkState;

			public string Text => FilterActionAssignmentCfg.ToString();

			public CheckState CheckState
			{
				get
				{
					return checkState;
				}
				set
				{
					checkState = value;
				}
			}

			public MyListItem(SyslogFilterActionAssignmentCfg cfg, CheckState checkState)
			{
				FilterActionAssignmentCfg = cfg;
				this.checkState = checkState;
			}

			public override string ToString()
			{
				return FilterActionAssignmentCfg.ToString();
			}
		}

		/// <summary>
		/// Holds the configurations edited together; every edit is repeated on each of them.
		/// </summary>
		private List<SyslogMonitorTemplateCfg> cfgs;

		private Column checkClm;

		private Column descClm;

		private Dats dats;

		private IContainer components;

		private Button btnClear;

		private Button btnDelete;

		private Button btnProperties;

		private Button btnAdd;

		private BinaryComponents.SuperList.ListControl lst;

		private Button btnSortBottom;

		private Button btnSortDown;

		private Button btnSortUp;

		private Button btnSortTop;

		public event EventHandler ValueChanged;

		public MonitorActionsCtrl()
		{
			InitializeComponent();
			lst.SectionFactory = new MyListSectionFactory();
			// The check column is a fixed 20 pixels wide, and its value getter returns the row's
			// CheckState for the checkbox cell to draw.
			checkClm = new Column("check", string.Empty, 20, (object item) => ((MyListItem)item).CheckState);
			checkClm.IsFixedWidth = true;
			descClm = new Column("description", "Filters and Actions", 100, (object item) => ((MyListItem)item).ToString());
			descClm.VerticalAlignment = VerticalAlignment.Top;
			// Gives the description column the rest of the width after the check column and a
			// scroll bar, e.g. client width 300 minus 20 minus 17 gives 263. lst_Resize repeats
			// this formula.
			descClm.Width = lst.ClientSize.Width - checkClm.Width - SystemInformation.VerticalScrollBarWidth;
			descClm.WrapText = true;
			lst.Columns.AddRange(new Column[2] { checkClm, descClm });
		}

		public void Initialize(Dats dats)
		{
			this.dats = dats;
		}

		public List<SyslogMonitorTemplateCfg> Values
		{
			get
			{
				return cfgs;
			}
			set
			{
				// A null value is stored, but the list is not repopulated, so the rows shown stay
				// as they were.
				cfgs = value;
				if (cfgs != null)
				{
					PopulateControls();
				}
			}
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			try
			{
				// Builds a new assignment from dats and edits it in the dialog. Only on OK is the
				// form's Value set on every config and the list rebuilt; Cancel changes nothing.
				SyslogFilterActionAssignmentCfg syslogFilterActionAssignmentCfg = new SyslogFilterActionAssignmentCfg(dats);
				FilterActionsAssignmentCfgForm filterActionsAssignmentCfgForm = new FilterActionsAssignmentCfgForm(dats, syslogFilterActionAssignmentCfg);
				if (DialogResult.OK == filterActionsAssignmentCfgForm.ShowDialog(this))
				{
					foreach (SyslogMonitorTemplateCfg cfg in cfgs)
					{
						cfg.Set(filterActionsAssignmentCfgForm.Value);
					}
					PopulateControls();
					OnValueChanged();
				}
			}
			catch (Exception e2)
			{
				CBMessageBox.Show(e2);
			}
		}

		private void btnProperties_Click(object sender, EventArgs e)
		{
			ViewProperties();
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			try
			{
				List<MyListItem> list = new List<MyListItem>();
				// Each selected row's Items[0] is its MyListItem. The assignment is removed from
				// every config, and the rows are removed directly instead of rebuilding the list.
				foreach (RowIdentifier selectedItem in lst.SelectedItems)
				{
					MyListItem myListItem = (MyListItem)selectedItem.Items[0];
					foreach (SyslogMonitorTemplateCfg cfg in cfgs)
					{
						cfg.Remove(myListItem.FilterActionAssignmentCfg);
					}
					list.Add(myListItem);
				}
				lst.RemoveItems(list);
				((Control)(object)lst).Focus();
				btnClear.Enabled = lst.Items.Count > 0;
				OnValueChanged();
			}
			catch (Exception e2)
			{
				CBMessageBox.Show(e2);
			}
		}

		private void btnClear_Click(object sender, EventArgs e)
		{
			try
			{
				// Empties the assignments of every config, then clears the rows to match.
				foreach (SyslogMonitorTemplateCfg cfg in cfgs)
				{
					cfg.ClearFilterActionAssignementCfgs();
				}
				lst.ClearItems();
				btnClear.Enabled = false;
				OnValueChanged();
			}
			catch (Exception e2)
			{
				CBMessageBox.Show(e2);
			}
		}

		private void btnSortTop_Click(object sender, EventArgs e)
		{
			try
			{
				if (lst.SelectedItems.Count > 0)
				{
					// Only the first selected row is moved, and each config's collection is
					// reordered separately. The rebuild creates new row objects, so the moved
					// assignment is selected again by its config object rather than by its old
					// row.
					MyListItem myListItem = (MyListItem)lst.SelectedItems[0].Items[0];
					foreach (SyslogMonitorTemplateCfg cfg in cfgs)
					{
						cfg.FilterActionAssignmentCfgCollection.MoveToTop(myListItem.FilterActionAssignmentCfg);
					}
					OnValueChanged();
					PopulateControls();
					SelectFilterActionCfg(myListItem.FilterActionAssignmentCfg);
				}
			}
			catch (Exception e2)
			{
				CBMessageBox.Show(e2);
			}
		}

		private void btnSortUp_Click(object sender, EventArgs e)
		{
			try
			{
				if (lst.SelectedItems.Count > 0)
				{
					// Same pattern as Top, moving one place up.
					MyListItem myListItem = (MyListItem)lst.SelectedItems[0].Items[0];
					foreach (SyslogMonitorTemplateCfg cfg in cfgs)
					{
						cfg.FilterActionAssignmentCfgCollection.MoveUp(myListItem.FilterActionAssignmentCfg);
					}
					OnValueChanged();
					PopulateControls();
					SelectFilterActionCfg(myListItem.FilterActionAssignmentCfg);
				}
			}
			catch (Exception e2)
			{
				CBMessageBox.Show(e2);
			}
		}

		private void btnSortDown_Click(object sender, EventArgs e)
		{
			try
			{
				if (lst.SelectedItems.Count > 0)
				{
					// Same pattern as Top, moving one place down.
					MyListItem myListItem = (MyListItem)lst.SelectedItems[0].Items[0];
					foreach (SyslogMonitorTemplateCfg cfg in cfgs)
					{
						cfg.FilterActionAssignmentCfgCollection.MoveDown(myListItem.FilterActionAssignmentCfg);
					}
					OnValueChanged();
					PopulateControls();
					SelectFilterActionCfg(myListItem.FilterActionAssignmentCfg);
				}
			}
			catch (Exception e2)
			{
				CBMessageBox.Show(e2);
			}
		}

		private void btnSortBottom_Click(object sender, EventArgs e)
		{
			try
			{
				if (lst.SelectedItems.Count > 0)
				{
					// Same pattern as Top, moving to the end.
					MyListItem myListItem = (MyListItem)lst.SelectedItems[0].Items[0];
					foreach (SyslogMonitorTemplateCfg cfg in cfgs)
					{
						cfg.FilterActionAssignmentCfgCollection.MoveBottom(myListItem.FilterActionAssignmentCfg);
					}
					OnValueChanged();
					PopulateControls();
					SelectFilterActionCfg(myListItem.FilterActionAssignmentCfg);
				}
			}
			catch (Exception e2)
			{
				CBMessageBox.Show(e2);
			}
		}

		private void SelectFilterActionCfg(SyslogFilterActionAssignmentCfg faaCfg)
		{
			// Compares the row's assignment with == and selects the first match only. It iterates
			// a ToArray snapshot of the items.
			foreach (MyListItem myListItem in lst.Items.ToArray())
			{
				if (myListItem.FilterActionAssignmentCfg == faaCfg)
				{
					lst.SelectItem(myListItem);
					break;
				}
			}
		}

		private void lst_MouseClickedCell(object sender, BinaryComponents.SuperList.ListControl.CellEventArgs eventArgs)
		{
			try
			{
				// Acts only on clicks in the checkbox cell. A Checked row is removed from every
				// config. An Unchecked or Indeterminate row is set on every config, so a mixed
				// state becomes checked for all. Invalidate repaints the changed row, since the
				// list is not rebuilt.
				if (eventArgs.Cell is CheckCellSection)
				{
					MyListItem myListItem = (MyListItem)eventArgs.Cell.Item;
					switch (myListItem.CheckState)
					{
					case CheckState.Checked:
						foreach (SyslogMonitorTemplateCfg cfg in cfgs)
						{
							cfg.Remove(myListItem.FilterActionAssignmentCfg);
						}
						myListItem.CheckState = CheckState.Unchecked;
						break;
					case CheckState.Indeterminate:
					case CheckState.Unchecked:
						foreach (SyslogMonitorTemplateCfg cfg in cfgs)
						{
							cfg.Set(myListItem.FilterActionAssignmentCfg);
						}
						myListItem.CheckState = CheckState.Checked;
						break;
					}
					lst.Invalidate();
					OnValueChanged();
				}
			}
			catch (Exception e)
			{
				CBMessageBox.Show(e);
			}
		}

		private void lst_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			ViewProperties();
		}

		private void lst_RowFocusChanged(object sender, BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgs eventArgs)
		{
			// Properties and Unassign need a focused row; the four move buttons also need at least
			// two rows.
			btnProperties.Enabled = (btnDelete.Enabled = eventArgs.NewFocus != null);
			btnSortBottom.Enabled = eventArgs.NewFocus != null && lst.Items.Count > 1;
			btnSortTop.Enabled = eventArgs.NewFocus != null && lst.Items.Count > 1;
			btnSortDown.Enabled = eventArgs.NewFocus != null && lst.Items.Count > 1;
			btnSortUp.Enabled = eventArgs.NewFocus != null && lst.Items.Count > 1;
		}

		private void lst_Resize(object sender, EventArgs e)
		{
			try
			{
				// Any exception is ignored here, so a failed update keeps the previous column
				// width.
				descClm.Width = lst.ClientSize.Width - checkClm.Width - SystemInformation.VerticalScrollBarWidth;
			}
			catch (Exception)
			{
			}
		}

		private void OnValueChanged()
		{
			if (this.ValueChanged != null)
			{
				this.ValueChanged(this, new EventArgs());
			}
		}

		private void PopulateControls()
		{
			// Collects distinct assignments in first-seen order, config by config, comparing with
			// Equals. Example: config A has X,Y and config B has Y,Z, which gives rows X,Y,Z. X is
			// Indeterminate, Y is Checked and Z is Indeterminate.
			List<SyslogFilterActionAssignmentCfg> assignments = new List<SyslogFilterActionAssignmentCfg>();
			foreach (SyslogMonitorTemplateCfg cfg in cfgs)
			{
				foreach (SyslogFilterActionAssignmentCfg item in cfg.FilterActionAssignmentCfgCollection.Items)
				{
					bool found = false;
					foreach (SyslogFilterActionAssignmentCfg listed in assignments)
					{
						if (item.Equals(listed))
						{
							found = true;
							break;
						}
					}
					if (!found)
					{
						assignments.Add(item);
					}
				}
			}
			List<MyListItem> listItems = new List<MyListItem>();
			foreach (SyslogFilterActionAssignmentCfg assignment in assignments)
			{
				listItems.Add(new MyListItem(assignment, GetCheckState(assignment)));
			}
			lst.AddItems(listItems, true);
			// Clear is enabled only when at least one row exists.
			btnClear.Enabled = lst.Items.Count > 0;
		}

		private CheckState GetCheckState(SyslogFilterActionAssignmentCfg faaCfg)
		{
			// Tracks whether any config holds the assignment and whether any lacks it; both
			// together mean Indeterminate. Example: contains, contains, lacks gives Indeterminate
			// at the third config. An empty cfgs gives Unchecked.
			bool anyWithout = false;
			bool anyWith = false;
			CheckState result = CheckState.Unchecked;
			foreach (SyslogMonitorTemplateCfg cfg in cfgs)
			{
				// Uses the config's Contains, which may match differently from the Equals used
				// when merging rows.
				if (cfg.Contains(faaCfg))
				{
					anyWith = true;
					result = CheckState.Checked;
				}
				else
				{
					anyWithout = true;
					result = CheckState.Unchecked;
				}
				if (anyWith && anyWithout)
				{
					result = CheckState.Indeterminate;
					break;
				}
			}
			return result;
		}

		private void ViewProperties()
		{
			try
			{
				if (lst.SelectedItems.Count > 0)
				{
					// Edits the first selected row's assignment. On OK, every config replaces the
					// old assignment with the form's Value, then the list is rebuilt and
					// ValueChanged is raised.
					MyListItem myListItem = (MyListItem)lst.SelectedItems[0].Items[0];
					FilterActionsAssignmentCfgForm filterActionsAssignmentCfgForm = new FilterActionsAssignmentCfgForm(dats, myListItem.FilterActionAssignmentCfg);
					if (DialogResult.OK == filterActionsAssignmentCfgForm.ShowDialog(this))
					{
						foreach (SyslogMonitorTemplateCfg cfg in cfgs)
						{
							cfg.ReplaceFilterActionAssignmentCfg(filterActionsAssignmentCfgForm.Value, myListItem.FilterActionAssignmentCfg);
						}
						PopulateControls();
						OnValueChanged();
					}
				}
			}
			catch (Exception e)
			{
				CBMessageBox.Show(e);
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container only when disposing, then lets the base control
			// release its own resources.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Places the list on the left and stacks the buttons in a right column, 24 pixels apart.
		/// Every button except Add starts disabled until rows exist or a row gets focus.
		/// </summary>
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
			this.btnClear.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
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
			this.btnDelete.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnDelete.Enabled = false;
			this.btnDelete.Image = global::ServerManager.Lib.Properties.Resources.unassign;
			this.btnDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnDelete.Location = new System.Drawing.Point(312, 48);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(88, 24);
			this.btnDelete.TabIndex = 2;
			this.btnDelete.Text = "Unassign";
			this.btnDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.btnProperties.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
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
			this.btnAdd.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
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
			this.lst.AllowSorting = false;
			this.lst.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
			this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lst.IndentColor = System.Drawing.SystemColors.Window;
			this.lst.Location = new System.Drawing.Point(0, 0);
			this.lst.Name = "lst";
			this.lst.SeparatorColor = System.Drawing.Color.Silver;
			this.lst.ShowCustomizeSection = false;
			this.lst.Size = new System.Drawing.Size(304, 192);
			this.lst.TabIndex = 8;
			this.lst.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lst_RowFocusChanged);
			this.lst.MouseClickedCell += new BinaryComponents.SuperList.ListControl.CellMouseClickedEventArgsHandler(this.lst_MouseClickedCell);
			this.lst.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lst_MouseDoubleClick);
			this.lst.Resize += new System.EventHandler(this.lst_Resize);
			this.btnSortBottom.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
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
			this.btnSortDown.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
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
			this.btnSortUp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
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
			this.btnSortTop.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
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
			base.Controls.Add(this.btnSortBottom);
			base.Controls.Add(this.btnSortDown);
			base.Controls.Add(this.btnSortUp);
			base.Controls.Add(this.btnSortTop);
			base.Controls.Add(this.btnClear);
			base.Controls.Add(this.btnDelete);
			base.Controls.Add(this.btnProperties);
			base.Controls.Add(this.btnAdd);
			base.Controls.Add(this.lst);
			base.Name = "MonitorActionsCtrl";
			base.Size = new System.Drawing.Size(400, 192);
			this.ResumeLayout(false);
		}
	}
}
