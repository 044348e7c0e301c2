/*
 * Edits one shared set of post-consolidation filter/action assignments across several LogCfg
 * objects at once, with each assignment shown as one row in a SuperList. Setting Values stores the
 * caller's list and fills the rows. Every button or checkbox action applies the same change to
 * each LogCfg in that list, refreshes or edits the rows, and raises ValueChanged. The Dats passed
 * to Initialize is handed to every assignment and dialog created here, so Initialize should be
 * called before the user can act. A row's checkbox is Checked when every LogCfg holds the
 * assignment, Unchecked when none do, and Indeterminate when only some do.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;

namespace ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation
{
	public class ConsolidationActionsCtrl : CBCtrl
	{
		public event EventHandler ValueChanged;

		public ConsolidationActionsCtrl()
		{
			this.InitializeComponent();
			// Installing the custom factory makes the column named "check" render as checkbox
			// cells, which lst_MouseClickedCell depends on.
			this.lst.SectionFactory = new MyListSectionFactory();
			
            this.checkClm = new Column("check", String.Empty, 20,
                new ColumnItemValueAccessor
                (
                    item => ((MyListItem)item).CheckState
                ));
            this.checkClm.IsFixedWidth = true;

			this.descClm = new Column("description", "Post Consolidation Filters and Actions", 100, 
                new ColumnItemValueAccessor
                (
                    item => ((MyListItem)item).ToString()
                ));
			this.descClm.VerticalAlignment = VerticalAlignment.Centered;
            // The description column takes the rest of the width, with room kept for a vertical
            // scrollbar; lst_Resize repeats this calculation.
            this.descClm.Width = this.lst.ClientSize.Width - this.checkClm.Width - SystemInformation.VerticalScrollBarWidth;
            this.descClm.WrapText = true;

			this.lst.Columns.AddRange(new Column[] {
													   this.checkClm,													  
													   this.descClm
												   }
				);
		}

		public void Initialize(Dats dats)
		{
			this.dats = dats;
		}		
		
		public List<LogCfg> Values
		{
			get { return this.cfgs; }		
			
			set 
			{ 
				// The list is kept by reference, so later edits change the caller's LogCfg objects
				// directly; a null value is stored but leaves the rows as they were.
				this.cfgs = value;

				if (this.cfgs == null)
					return;

				this.PopulateControls();
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A new assignment is built with the shared Dats, edited in the dialog, and on OK
				// set on every LogCfg, so its row comes back Checked after repopulation.
				EventLogFilterActionAssignmentCfg faaCfg = new EventLogFilterActionAssignmentCfg(this.dats);
				FilterActionsAssignmentCfgForm fm = new FilterActionsAssignmentCfgForm(this.dats, faaCfg);
			
				if (DialogResult.OK == fm.ShowDialog(this))
				{
					foreach (LogCfg cfg in this.cfgs)
					{
						cfg.Set(fm.Value);
					}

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

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			try
            {
                // Each selected row's assignment is removed from every LogCfg, and those rows are
                // dropped directly instead of repopulating, so other rows keep their check state.
                List<MyListItem> removedItems = new List<MyListItem>();

                foreach (RowIdentifier row in this.lst.SelectedItems)
                {
                    MyListItem mypItem = (MyListItem)row.Items[0];

                    foreach (LogCfg cfg in this.cfgs)
                    {
                        cfg.Remove(mypItem.FilterActionAssignmentCfg);
                    }

                    removedItems.Add(mypItem);
                }

                this.lst.RemoveItems(removedItems);

                this.lst.Focus();
                this.btnClear.Enabled = this.lst.Items.Count > 0;

                this.OnValueChanged();
            }
			catch (Exception ex)
		    {
			    CBMessageBox.Show(ex);
		    }
		}

		private void btnClear_Click(object sender, System.EventArgs e)
		{
			try
			{
				foreach (LogCfg cfg in this.cfgs)
				{
					cfg.ClearFilterActionAssignementCfgs();
				}
		
				this.lst.ClearItems();
				this.btnClear.Enabled = false;

				this.OnValueChanged();

			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

        private void btnSortTop_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.lst.SelectedItems.Count > 0)
                {
                    // Only the first selected row is moved, and it is moved in each LogCfg's own
                    // collection; a LogCfg that lacks it may order differently.
                    MyListItem mypItem = (MyListItem)this.lst.SelectedItems[0].Items[0];

                    foreach (LogCfg cfg in this.cfgs)
                    {
                        cfg.FilterActionAssignmentCfgCollection.MoveToTop(mypItem.FilterActionAssignmentCfg);
                    }

                    this.OnValueChanged();
                    this.PopulateControls();
                    // The row is found again after the list is rebuilt so the user can keep
                    // pressing the button; see SelectFilterActionCfg for how the match is made.
                    this.SelectFilterActionCfg(mypItem.FilterActionAssignmentCfg);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnSortUp_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.lst.SelectedItems.Count > 0)
                {
                    MyListItem mypItem = (MyListItem)this.lst.SelectedItems[0].Items[0];

                    foreach (LogCfg cfg in this.cfgs)
                    {
                        cfg.FilterActionAssignmentCfgCollection.MoveUp(mypItem.FilterActionAssignmentCfg);
                    }

                    this.OnValueChanged();
                    this.PopulateControls();
                    this.SelectFilterActionCfg(mypItem.FilterActionAssignmentCfg);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnSortDown_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.lst.SelectedItems.Count > 0)
                {
                    MyListItem mypItem = (MyListItem)this.lst.SelectedItems[0].Items[0];

                    foreach (LogCfg cfg in this.cfgs)
                    {
                        cfg.FilterActionAssignmentCfgCollection.MoveDown(mypItem.FilterActionAssignmentCfg);
                    }

                    this.OnValueChanged();
                    this.PopulateControls();
                    this.SelectFilterActionCfg(mypItem.FilterActionAssignmentCfg);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnSortBottom_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.lst.SelectedItems.Count > 0)
                {
                    MyListItem mypItem = (MyListItem)this.lst.SelectedItems[0].Items[0];

                    foreach (LogCfg cfg in this.cfgs)
                    {
                        cfg.FilterActionAssignmentCfgCollection.MoveBottom(mypItem.FilterActionAssignmentCfg);
                    }

                    this.OnValueChanged();
                    this.PopulateControls();
                    this.SelectFilterActionCfg(mypItem.FilterActionAssignmentCfg);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void SelectFilterActionCfg(EventLogFilterActionAssignmentCfg faaCfg)
        {
            // The match uses reference equality (==), while PopulateControls removes duplicates
            // with Equals, so only the instance that survives deduplication is found; if none
            // matches, nothing is selected.
            foreach (MyListItem item in this.lst.Items.ToArray())
            {
                if (item.FilterActionAssignmentCfg == faaCfg)
                {
                    this.lst.SelectItem(item);
                    return;
                }
            }
        }

		private void lst_MouseClickedCell(object sender, ListControl.CellEventArgs eventArgs)
		{		
			try
			{
				CheckCellSection ccs = eventArgs.Cell as CheckCellSection;

				if (ccs == null)
					return;

				// Unchecked and Indeterminate both lead to Set on every LogCfg, so one click on a
				// mixed row makes it fully Checked; a second click removes it everywhere.
				MyListItem item = (MyListItem)ccs.Item;
				
				CheckState state = item.CheckState;

				if (state == CheckState.Checked)
				{
					foreach (LogCfg cfg in this.cfgs)
					{
						cfg.Remove(item.FilterActionAssignmentCfg);
					}

					// The row stays in the list while unchecked, so it can be checked again until
					// the list is next rebuilt.
					item.CheckState = CheckState.Unchecked;
				}
				else
				{
					foreach (LogCfg cfg in this.cfgs)
					{
						cfg.Set(item.FilterActionAssignmentCfg);
					}

					item.CheckState = CheckState.Checked;
				}

				// The check state was changed on the item itself, so the list must be redrawn to
				// show it.
				this.lst.Invalidate();

				this.OnValueChanged();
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
			this.btnProperties.Enabled = this.btnDelete.Enabled = (eventArgs.NewFocus != null);	
		
			// Moving a row only makes sense with a focused row and at least two rows, so the four
			// sort buttons share this condition.
			this.btnSortBottom.Enabled = (eventArgs.NewFocus != null && this.lst.Items.Count > 1);
            this.btnSortTop.Enabled = (eventArgs.NewFocus != null && this.lst.Items.Count > 1);
            this.btnSortDown.Enabled = (eventArgs.NewFocus != null && this.lst.Items.Count > 1);
			this.btnSortUp.Enabled = (eventArgs.NewFocus != null && this.lst.Items.Count > 1);
		}

        private void lst_Resize(object sender, System.EventArgs e)
        {
            try
            {
                // For example, a 300 pixel client width, the 20 pixel check column and a 17 pixel
                // scrollbar leave 263 pixels; any exception from the column during resizing is
                // swallowed.
                this.descClm.Width = this.lst.ClientSize.Width - this.checkClm.Width - SystemInformation.VerticalScrollBarWidth;
            }
            catch(Exception ){}
        }

		private void OnValueChanged()
		{			
			if (this.ValueChanged != null)
			{
				this.ValueChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Builds one row per distinct assignment, compared with Equals, in the order it is first
		/// met across the LogCfgs. For example, collections [X,Y] and [Y,Z] give rows X, Y, Z,
		/// where Y is Checked and X and Z are Indeterminate.
		/// </summary>
		private void PopulateControls()
		{
			//collect all unique filter action cfgs
            List<EventLogFilterActionAssignmentCfg> faaCfgs = new List<EventLogFilterActionAssignmentCfg>();

			foreach(LogCfg cfg in this.cfgs)
			{                
				foreach(EventLogFilterActionAssignmentCfg faaCfg in cfg.FilterActionAssignmentCfgCollection.Items)
				{
					bool found = false;

                    foreach (EventLogFilterActionAssignmentCfg item in faaCfgs)
					{
						if (faaCfg.Equals(item))
						{
							found = true;
							break;
						}
					}
				
					if (!found)
					{
						faaCfgs.Add(faaCfg);
					}
				}
			}			

			List<MyListItem> items = new List<MyListItem>();

            foreach (EventLogFilterActionAssignmentCfg faaCfg in faaCfgs)
			{		
				// The check state is computed across all LogCfgs for each distinct assignment, not
				// taken from the collection where it was found.
				items.Add(new MyListItem(faaCfg, this.GetCheckState(faaCfg)));
			}
			
			this.lst.AddItems(items, true);
							
			// Clear needs at least one row, while Delete and Properties are governed by row focus
			// in lst_RowFocusChanged.
			this.btnClear.Enabled = this.lst.Items.Count > 0;
		}

        /// <summary>
        /// Walks the LogCfgs and stops as soon as both a hit and a miss have been seen. For
        /// example, A contains it and B does not: after A the result is Checked, after B it becomes
        /// Indeterminate and the loop ends. With no LogCfgs the result is Unchecked.
        /// </summary>
        private CheckState GetCheckState(EventLogFilterActionAssignmentCfg faaCfg)
		{
			bool cfgNotFound = false;
			bool cfgFound = false;

			CheckState cs = CheckState.Unchecked;

			foreach (LogCfg cfg in this.cfgs)
			{
				if (cfg.Contains(faaCfg))
				{
					cfgFound = true;
					cs = CheckState.Checked;
				}
				else
				{
					cfgNotFound = true;
					cs = CheckState.Unchecked;
				}

				if (cfgFound && cfgNotFound)
				{
					cs = CheckState.Indeterminate;
					break;
				}
			}

			return cs;
		}

		private void ViewProperties()
		{
			try
			{
				if (this.lst.SelectedItems.Count > 0)
				{
                    MyListItem mypItem = (MyListItem)this.lst.SelectedItems[0].Items[0];

                    // The dialog edits the selected assignment, and on OK each LogCfg replaces
                    // that old assignment with the dialog's value before the rows are rebuilt.
                    FilterActionsAssignmentCfgForm fm = new FilterActionsAssignmentCfgForm(this.dats, mypItem.FilterActionAssignmentCfg);
			
					if (DialogResult.OK == fm.ShowDialog(this))
					{
						foreach (LogCfg cfg in this.cfgs)
						{
                            cfg.ReplaceFilterActionAssignmentCfg(fm.Value, mypItem.FilterActionAssignmentCfg);
						}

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
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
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
			this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClear.Enabled = false;
			this.btnClear.Image = ServerManager.Lib.Properties.Resources.clear;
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
			this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDelete.Enabled = false;
			this.btnDelete.Image = ServerManager.Lib.Properties.Resources.unassign;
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
			this.btnProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnProperties.Enabled = false;
			this.btnProperties.Image = ServerManager.Lib.Properties.Resources.edit;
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
			this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAdd.Image = ServerManager.Lib.Properties.Resources.add;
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
			this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
			// 
			// btnSortBottom
			// 
			this.btnSortBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSortBottom.Enabled = false;
			this.btnSortBottom.Image = ServerManager.Lib.Properties.Resources.sort_bottom;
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
			this.btnSortDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSortDown.Enabled = false;
			this.btnSortDown.Image = ServerManager.Lib.Properties.Resources.sort_down;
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
			this.btnSortUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSortUp.Enabled = false;
			this.btnSortUp.Image = ServerManager.Lib.Properties.Resources.sort_up;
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
			this.btnSortTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSortTop.Enabled = false;
			this.btnSortTop.Image = ServerManager.Lib.Properties.Resources.sort_top;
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

		/// <summary>
		/// The list given to Values; every edit loops over it, so it must be set before any button
		/// or cell is used.
		/// </summary>
		private List<LogCfg> cfgs;
		private Column checkClm;
		private Column descClm;
        
		private Dats dats;

        /// <summary>
        /// Adapts one assignment to the SuperList cell interfaces; its check state is a local copy
        /// that is computed at population time and changed only on clicks.
        /// </summary>
        private class MyListItem : ICheckBoxItem, ITextBoxItem
		{            
			public EventLogFilterActionAssignmentCfg FilterActionAssignmentCfg;
			
			public MyListItem(EventLogFilterActionAssignmentCfg cfg, CheckState checkState)
			{
				this.FilterActionAssignmentCfg = cfg;
                this.checkState = checkState;
			}

            public string Text
            {
				get
				{
                    // Text and ToString both return the assignment's own text, and ToString is
                    // what the description column's accessor reads.
                    return this.FilterActionAssignmentCfg.ToString();
				}
            }
	
			private CheckState checkState;

			public CheckState CheckState 
			{
				get
				{
					return this.checkState;
				}

				set
				{
					this.checkState = value;
				}
			}
			
			public override string ToString()
			{
                return this.FilterActionAssignmentCfg.ToString();
			}
		}

		private IContainer components;
		private Button btnClear;
		private Button btnDelete;
		private Button btnProperties;
		private Button btnAdd;
		private ListControl lst;
		private Button btnSortBottom;
		private Button btnSortDown;
		private Button btnSortUp;
		private Button btnSortTop;


		private class MyListSectionFactory : SectionFactory
		{
			public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
			{
				// The name must match the "check" name given to checkClm in the constructor; every
				// other column gets a plain cell section.
				switch (hcs.Column.Name)
				{
					case "check":
						return new CheckCellSection(host, hcs, item);
					default:
						return new CellSection(host, hcs, item);
				}
			}
		}
	}
}
