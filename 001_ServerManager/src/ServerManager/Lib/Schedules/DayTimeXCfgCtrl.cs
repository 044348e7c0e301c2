/*
 * Edits exclusion periods shared by one or more DayTimeXCfg objects through a list with add, edit,
 * delete and clear buttons. The cfgs list is the model. PopulateControls flattens the periods of
 * every configuration into distinct rows. The button and check-box handlers route each change
 * through Add and Remove, which apply it to every configuration in cfgs. With several
 * configurations, each row's check box shows whether its period is in all, none or some of them,
 * and changes are reported through ValueChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Schedules
{
	public class DayTimeXCfgCtrl : CBCtrl
	{
		/// <summary>
		/// Row model for one period: Text is the period's ToString, and CheckState holds the state
		/// computed by GetCheckState and flipped by lst_MouseClickedCell.
		/// </summary>
		private class MyListItem : ICheckBoxItem, ITextBoxItem
		{
			private CheckState checkState;

			public DayTimeXItemCfg DayTimeXItemCfg;
			
			public MyListItem(DayTimeXItemCfg cfg)
			{
				this.DayTimeXItemCfg = cfg;
			}

			public MyListItem(DayTimeXItemCfg cfg, CheckState checkState)
			{
				this.DayTimeXItemCfg = cfg;
				this.checkState = checkState;
			}

			#region ICheckBoxItem Members

			public String Text
			{
				get
				{
					return this.DayTimeXItemCfg.ToString();
				}
			}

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

			#endregion
		}
		
		
		// private vars
		private List<DayTimeXCfg> cfgs = new List<DayTimeXCfg>();

		// members
		public event EventHandler ValueChanged;

		#region Constructors
		/// <summary>
		/// Starts with one empty configuration, so GetValue returns it and Add has a target before
		/// SetValue or SetValues is called.
		/// </summary>
		public DayTimeXCfgCtrl()
		{
			InitializeComponent();
			lst.ShowHeaderSection = true;
			lst.Columns[1].Caption = "Day of Week and Time of Day Exclusions";
			cfgs.Add(new DayTimeXCfg());
		}
		#endregion

		/// <summary>
		/// Returns only the first configuration, or null when the list is empty, as after
		/// SetValue(null).
		/// </summary>
		public DayTimeXCfg GetValue()
		{
			if (cfgs == null || cfgs.Count <= 0)
			{
				return null;
			}
			return cfgs[0];
		}

		/// <summary>
		/// Replaces the model with a single configuration; a null value leaves cfgs empty, so later
		/// adds reach nothing until a value is set again.
		/// </summary>
		public void SetValue(DayTimeXCfg value)
		{
			lst.ClearItems();
			cfgs = new List<DayTimeXCfg>();
			if (value == null)
			{
				return;
			}
			cfgs.Add(value);
			// Check boxes appear only for more than one configuration; with one, every listed
			// period is in it and every row would be Checked.
			lst.ShowCheckBoxes = (cfgs.Count > 1);
			PopulateControls();
		}

		public List<DayTimeXCfg> GetValues()
		{
			return cfgs;
		}

		public void SetValues(List<DayTimeXCfg> value)
		{
			lst.ClearItems();
			if (value == null)
			{
				cfgs = new List<DayTimeXCfg>();
				return;
			}
			// Keeps the caller's list itself, so later edits here change that list in place.
			cfgs = value;
			lst.ShowCheckBoxes = (cfgs.Count > 1);
			PopulateControls();
		}

		#region event handlers
		/// <summary>
		/// On OK, every period the dialog returns goes through Add, which writes to each
		/// configuration, and then the rows are rebuilt; the Add calls run once per entry of cfgs.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			try
			{
				DayTimeXItemCfgForm form = new DayTimeXItemCfgForm();
				if (DialogResult.OK == form.ShowDialog(this))
				{
					foreach (DayTimeXCfg cfg in cfgs)
					{
						foreach (DayTimeXItemCfg itemcfg in form.DayTimeXItemCfgs)
						{
							Add(itemcfg);
						}
					}
					PopulateControls();
					OnValueChanged();
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnProperties_Click(object sender, EventArgs e)
		{
			ViewProperties();
		}

		private void lst_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			ViewProperties();
		}

		private void lst_MouseClickedCell(object sender, BinaryComponents.SuperList.ListControl.CellEventArgs eventArgs)
		{
			try
			{
				CheckCellSection checkCellSection = eventArgs.Cell as CheckCellSection;
				if (checkCellSection != null)
				{
					MyListItem item = (MyListItem)checkCellSection.Item;
					CheckState cs = item.CheckState;
					// A Checked row is removed from all configurations, while an Unchecked or
					// Indeterminate row is added to all, so one click turns a mixed state into
					// Checked.
					if (cs == CheckState.Checked)
					{
						Remove(item.DayTimeXItemCfg);
						item.CheckState = CheckState.Unchecked;
					}
					else
					{
						Add(item.DayTimeXItemCfg);
						item.CheckState = CheckState.Checked;
					}
					// Repaints so the new check state shows; the rows themselves are not rebuilt.
					Invalidate();
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Edit and Delete act on a selected row, so they are enabled only while a row has focus.
		/// </summary>
		private void lst_RowFocusChanged(object sender, BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgs eventArgs)
		{
			this.btnProperties.Enabled = this.btnDelete.Enabled = (eventArgs.NewFocus != null);
		}

		/// <summary>
		/// Removes each selected period from every configuration, then drops its row, and disables
		/// Clear when no rows remain.
		/// </summary>
		private void btnDelete_Click(object sender, EventArgs e)
		{
			try
			{
				List<MyListItem> itemsToDelete = new List<MyListItem>();
				foreach (BinaryComponents.SuperList.RowIdentifier rowId in this.lst.SelectedItems)
				{
					if (rowId.Items.Length > 0)
					{
						MyListItem item = rowId.Items[0] as MyListItem;
						if (item != null)
						{
							Remove(item.DayTimeXItemCfg);
							itemsToDelete.Add(item);
						}
					}
				}
				lst.Items.RemoveRange(itemsToDelete);
				lst.Items.SynchroniseWithUINow();
				lst.Focus();
				this.btnClear.Enabled = lst.Items.Count > 0;
				OnValueChanged();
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
				foreach (MyListItem item in lst.Items.ToArray())
				{
					Remove(item.DayTimeXItemCfg);
				}
				lst.Items.Clear();
				this.btnClear.Enabled = false;
				OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void DayTimeXCfgCtrl_Resize(object sender, EventArgs e)
		{
			try
			{
				// Clear spans y 72 to 96, so it is hidden while the control is shorter than 96
				// pixels and shown again when it is taller.
				this.btnClear.Visible = this.btnClear.Bottom <= this.ClientSize.Height;
			}
			catch (Exception)
			{
			}
		}
		#endregion

		#region PopulateControls
		private void PopulateControls()
		{
			// Distinct relies on DayTimeXItemCfg's field-by-field Equals and GetHashCode, so a
			// period held by several configurations yields one row.
			var d = (from cfg in cfgs
					from itemCfg in cfg.Items
					select itemCfg).Distinct();
			List<MyListItem> items = new List<MyListItem>();
			foreach (DayTimeXItemCfg itemCfg in d)
			{
				items.Add(new MyListItem(itemCfg, GetCheckState(itemCfg)));
			}
			lst.AddItems(items, true);
			this.btnClear.Enabled = lst.Items.Count > 0;
		}

		/// <summary>
		/// Returns Checked when every configuration contains the period, Unchecked when none does,
		/// and Indeterminate once both have been seen. For example, if only the first and third of
		/// three configurations hold it, the second sets the unchecked flag and the loop stops.
		/// With no configurations it returns Unchecked.
		/// </summary>
		private CheckState GetCheckState(DayTimeXItemCfg item)
		{
			bool at_least_one_unchecked = false;
			bool at_least_one_checked = false;
			CheckState cs = CheckState.Unchecked;
			foreach (DayTimeXCfg iCfg in cfgs)
			{
				if (iCfg.Contains(item))
				{
					at_least_one_checked = true;
					cs = CheckState.Checked;
				}
				else
				{
					at_least_one_unchecked = true;
					cs = CheckState.Unchecked;
				}

				if (at_least_one_unchecked && at_least_one_checked)
				{
					cs = CheckState.Indeterminate;
					break;
				}
			}
			return cs;
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Adds the period to every configuration and raises ValueChanged with null arguments only
		/// if at least one configuration reports a change.
		/// </summary>
		private void Add(DayTimeXItemCfg x)
		{
			bool itemAdded = false;
			foreach (DayTimeXCfg cfg in cfgs)
			{
				if (cfg.Add(x, true))
				{
					itemAdded = true;
				}
			}
			if (itemAdded && ValueChanged != null)
			{
				ValueChanged(this, null);
			}
		}

		/// <summary>
		/// Mirror of Add: removes the period from every configuration, raising ValueChanged only if
		/// one reported a removal.
		/// </summary>
		private void Remove(DayTimeXItemCfg x)
		{
			bool itemRemoved = false;
			foreach (DayTimeXCfg cfg in cfgs)
			{
				if (cfg.Remove(x))
				{
					itemRemoved = true;
				}
			}
			if (itemRemoved && ValueChanged != null)
			{
				ValueChanged(this, null);
			}
		}
		#endregion

		#region View
		/// <summary>
		/// Edits the first selected row. On OK the old period is removed from every configuration,
		/// and the dialog's periods, possibly several, are added in its place before the rows are
		/// rebuilt.
		/// </summary>
		private void ViewProperties()
		{
			try
			{
				if (lst.SelectedItems.Count > 0 && lst.SelectedItems[0].Items.Length > 0)
				{
					MyListItem item = lst.SelectedItems[0].Items[0] as MyListItem;
					if (item != null)
					{
						DayTimeXItemCfgForm form = new DayTimeXItemCfgForm(item.DayTimeXItemCfg);
						if (DialogResult.OK == form.ShowDialog(this))
						{
							Remove(item.DayTimeXItemCfg);
							foreach (DayTimeXItemCfg itemcfg in form.DayTimeXItemCfgs)
							{
								Add(itemcfg);
							}
							PopulateControls();
							OnValueChanged();
						}
					}
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}
		#endregion

		#region utils
		/// <summary>
		/// Unlike Add and Remove, which pass null arguments, this passes a new EventArgs.
		/// </summary>
		void OnValueChanged()
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, new EventArgs());
			}
		}
		#endregion

		#region Component Designer generated code
		private System.ComponentModel.IContainer components;
		private CBListBoxCtrl lst;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnProperties;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.ToolTip toolTip;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The four 32 by 24 buttons stack at x 352, 24 pixels apart, beside the 344-pixel list, so
		/// Clear ends at the control's 96-pixel height.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnProperties = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.lst = new CBListBoxCtrl();
			this.SuspendLayout();
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAdd.Image = global::ServerManager.Lib.Properties.Resources.add;
			this.btnAdd.Location = new System.Drawing.Point(352, 0);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(32, 24);
			this.btnAdd.TabIndex = 1;
			this.btnAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolTip.SetToolTip(this.btnAdd, "Add exclusion period");
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnProperties
			// 
			this.btnProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnProperties.Enabled = false;
			this.btnProperties.Image = global::ServerManager.Lib.Properties.Resources.edit;
			this.btnProperties.Location = new System.Drawing.Point(352, 24);
			this.btnProperties.Name = "btnProperties";
			this.btnProperties.Size = new System.Drawing.Size(32, 24);
			this.btnProperties.TabIndex = 2;
			this.btnProperties.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolTip.SetToolTip(this.btnProperties, "Edit the selected exclusion period");
			this.btnProperties.UseVisualStyleBackColor = true;
			this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDelete.Enabled = false;
			this.btnDelete.Image = global::ServerManager.Lib.Properties.Resources.delete;
			this.btnDelete.Location = new System.Drawing.Point(352, 48);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(32, 24);
			this.btnDelete.TabIndex = 3;
			this.btnDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolTip.SetToolTip(this.btnDelete, "Remove the selected exclusion periods");
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnClear
			// 
			this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClear.Enabled = false;
			this.btnClear.Image = global::ServerManager.Lib.Properties.Resources.clear;
			this.btnClear.Location = new System.Drawing.Point(352, 72);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(32, 24);
			this.btnClear.TabIndex = 4;
			this.btnClear.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolTip.SetToolTip(this.btnClear, "Clear all exclusion periods");
			this.btnClear.UseVisualStyleBackColor = true;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// toolTip
			// 
			this.toolTip.UseFading = false;
			// 
			// lst
			// 
			this.lst.AllowSorting = false;
			this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lst.Location = new System.Drawing.Point(0, 0);
			this.lst.Name = "lst";
			this.lst.ShowCustomizeSection = false;
			this.lst.ShowHeaderSection = false;
			this.lst.Size = new System.Drawing.Size(344, 96);
			this.lst.TabIndex = 5;
			this.lst.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lst_MouseDoubleClick);
			this.lst.MouseClickedCell += new BinaryComponents.SuperList.ListControl.CellMouseClickedEventArgsHandler(this.lst_MouseClickedCell);
			this.lst.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lst_RowFocusChanged);
			// 
			// DayTimeXCfgCtrl
			// 
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.lst);
			this.Controls.Add(this.btnProperties);
			this.Controls.Add(this.btnDelete);
			this.Name = "DayTimeXCfgCtrl";
			this.Size = new System.Drawing.Size(384, 96);
			this.Resize += new System.EventHandler(this.DayTimeXCfgCtrl_Resize);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
