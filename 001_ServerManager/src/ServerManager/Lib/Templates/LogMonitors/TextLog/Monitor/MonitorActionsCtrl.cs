/*
 * A WinForms user control that edits the filter-action assignments of several mask configs at
 * once. Values supplies the configs, and PopulateControls lists every distinct assignment found in
 * them, each with a tri-state box showing whether all, none or only some of the configs hold it.
 * Each button, box click and dialog applies its edit to every config in the list, then rebuilds or
 * redraws the list and raises ValueChanged. The handlers loop over the config list with no null
 * check, so Values needs a non-null list before the user acts, and the Dats from Initialize is
 * handed to every dialog and new assignment.
 */
using System;
using System.Collections.Generic;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using BinaryComponents.Utility.Collections;
using ServerManager.Lib;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor
{
    /// <summary>
    /// Summary description for MonitorActionsCtrl.
    /// </summary>
    public class MonitorActionsCtrl : ServerManager.Lib.Forms.CBCtrl
    {
        /// <summary>
        /// Raised through OnValueChanged after each edit that changes the configs, so a host can
        /// mark its data dirty or refresh.
        /// </summary>
        public event System.EventHandler ValueChanged;

        /// <summary>
        /// The configs edited together. The getter returns this same list object, and the edits
        /// change its MaskCfg items in place.
        /// </summary>
        private System.Collections.Generic.List<MaskCfg> cfgs = null;
        private BinaryComponents.SuperList.Column checkClm;
        private BinaryComponents.SuperList.Column descClm;
        /// <summary>
        /// Set by Initialize and passed on to each FilterActionsAssignmentCfgForm and to each new
        /// TextLogFilterActionAssignmentCfg.
        /// </summary>
        private ServerManager.Lib.Dat.Dats dats;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnProperties;
        private System.Windows.Forms.Button btnAdd;
        private BinaryComponents.SuperList.ListControl lst;
        private System.Windows.Forms.Button btnSortTop;
        private System.Windows.Forms.Button btnSortUp;
        private System.Windows.Forms.Button btnSortDown;
        private System.Windows.Forms.Button btnSortBottom;

        public MonitorActionsCtrl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The factory picks the cell section for each cell by column name, so the name "check"
            // given below is what gives this column a checkbox.
            this.lst.SectionFactory = new MyListSectionFactory();

            // The value shown in this cell is the item's cached CheckState. That state is set when
            // the rows are built and is changed only by lst_MouseClickedCell.
            this.checkClm = new BinaryComponents.SuperList.Column("check", string.Empty, 20, new ColumnItemValueAccessor(delegate(object item) { return ((MyListItem) item).CheckState; }));
            this.checkClm.IsFixedWidth = true;

            this.descClm = new BinaryComponents.SuperList.Column("description", "Filters and Actions", 100,
                new BinaryComponents.SuperList.ColumnItemValueAccessor(delegate(object item) { return ((MyListItem) item).ToString();}));
            this.descClm.VerticalAlignment = BinaryComponents.SuperList.VerticalAlignment.Top;

            // The text column takes the width left after the check column and a scroll bar. For
            // example, a client width of 300, a check column of 20 and a scroll bar of 17 give
            // 263. lst_Resize repeats this sum.
            this.descClm.Width = this.lst.ClientSize.Width - this.checkClm.Width - System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
            this.descClm.WrapText = true;

            this.lst.Columns.AddRange(new BinaryComponents.SuperList.Column[] {
                this.checkClm,
                this.descClm});
        }

        // ***************************************************************************************************
        public void Initialize(ServerManager.Lib.Dat.Dats dats)
        {
            // Only stores the reference. Nothing is loaded here, and the list fills only when
            // Values is set.
            this.dats = dats;
        }

        // ***************************************************************************************************
        public System.Collections.Generic.List<MaskCfg> Values
        {
            get
            {
                return this.cfgs;
            }
            set
            {
                // A null value is stored but returns before PopulateControls, so rows already
                // shown stay on screen.
                this.cfgs = value;
                if (null == this.cfgs)
                {
                    return;
                }
                this.PopulateControls();
            }
        }

        // ***************************************************************************************************
        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The new assignment starts empty, is filled in by the dialog, and is stored only
                // if the user confirms with OK.
                TextLogFilterActionAssignmentCfg cfg = new TextLogFilterActionAssignmentCfg(this.dats);
                FilterActionsAssignmentCfgForm frm = new FilterActionsAssignmentCfgForm(this.dats, cfg);
                if (System.Windows.Forms.DialogResult.OK == frm.ShowDialog(this))
                {
                    // The dialog result is set on every config, so a new assignment shows as
                    // Checked after the rebuild.
                    foreach (MaskCfg item in this.cfgs)
                    {
                        item.Set(frm.Value);
                    }
                    this.PopulateControls();
                    this.OnValueChanged();
                }
            }
            catch (System.Exception ex)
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
                // Rows are gathered here and removed in one call after the loop, so the selection
                // being enumerated is not changed during the loop.
                System.Collections.Generic.List<MyListItem> itemsRemove = new System.Collections.Generic.List<MyListItem>();
                foreach (RowIdentifier selItem in this.lst.SelectedItems)
                {
                    // Items[0] holds the MyListItem that was added for this row.
                    MyListItem item = (MyListItem)selItem.Items[0];
                    foreach (MaskCfg cfg in this.cfgs)
                    {
                        // The assignment is taken out of every config, whatever its check state,
                        // so it leaves the list.
                        cfg.Remove(item.FilterActionAssignmentCfg);
                    }
                    itemsRemove.Add(item);
                }
                this.lst.RemoveItems(itemsRemove);
                this.lst.Focus();
                // Clear is enabled only while rows remain.
                this.btnClear.Enabled = this.lst.Items.Count > 0;
                this.OnValueChanged();
            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        // ***************************************************************************************************
        private void btnClear_Click(object sender, System.EventArgs e)
        {
            try
            {
                foreach (MaskCfg cfg in this.cfgs)
                {
                    // Every config loses all its assignments, not just the ones that are shown or
                    // selected.
                    cfg.ClearFilterActionAssignementCfgs();
                }
                this.lst.ClearItems();
                this.btnClear.Enabled = false;
                this.OnValueChanged();
            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        // ***************************************************************************************************
        private void btnSortTop_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.lst.SelectedItems.Count > 0)
                {
                    // Only the first selected row is moved, and the other move handlers below work
                    // the same way.
                    MyListItem item = (MyListItem)this.lst.SelectedItems[0].Items[0];
                    // Before we are moving to the top we have to set sortvalue to 0. Otherwise when we load
                    // the list the item is moved back to its original spot because its sortvalue is not zero.
                    if (item.FilterActionAssignmentCfg.SortValue > 0)
                    {
                        item.FilterActionAssignmentCfg.SortValue = 0;
                    }
                    // Each config reorders its own collection. Configs that lack the assignment
                    // are passed to MoveToTop as well.
                    foreach (MaskCfg cfg in this.cfgs)
                    {
                        cfg.FilterActionAssignmentCfgCollection.MoveToTop(item.FilterActionAssignmentCfg);
                    }
                    this.OnValueChanged();
                    // The rebuilt order follows the first config in the list, as explained at
                    // PopulateControls.
                    this.PopulateControls();
                    // Selects the moved assignment again so the user can go on moving it.
                    this.SelectFilterActionCfg(item.FilterActionAssignmentCfg);
                }
            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        // ***************************************************************************************************
        private void btnSortUp_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.lst.SelectedItems.Count > 0)
                {
                    MyListItem item = (MyListItem)this.lst.SelectedItems[0].Items[0];
                    foreach (MaskCfg cfg in this.cfgs)
                    {
                        // Each config moves the assignment up one place in its own collection. The
                        // shown order then comes from the rebuild.
                        cfg.FilterActionAssignmentCfgCollection.MoveUp(item.FilterActionAssignmentCfg);
                    }
                    this.OnValueChanged();
                    this.PopulateControls();
                    this.SelectFilterActionCfg(item.FilterActionAssignmentCfg);
                }
            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        // ***************************************************************************************************
        private void btnSortDown_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.lst.SelectedItems.Count > 0)
                {
                    MyListItem item = (MyListItem)this.lst.SelectedItems[0].Items[0];
                    foreach (MaskCfg cfg in this.cfgs)
                    {
                        // Each config moves the assignment down one place in its own collection,
                        // and the same rebuild and reselect follow.
                        cfg.FilterActionAssignmentCfgCollection.MoveDown(item.FilterActionAssignmentCfg);
                    }
                    this.OnValueChanged();
                    this.PopulateControls();
                    this.SelectFilterActionCfg(item.FilterActionAssignmentCfg);
                }
            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        // ***************************************************************************************************
        private void btnSortBottom_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.lst.SelectedItems.Count > 0)
                {
                    MyListItem item = (MyListItem)this.lst.SelectedItems[0].Items[0];
                    foreach (MaskCfg cfg in this.cfgs)
                    {
                        // Each config moves the assignment to the end of its own collection.
                        cfg.FilterActionAssignmentCfgCollection.MoveBottom(item.FilterActionAssignmentCfg);
                    }
                    this.OnValueChanged();
                    this.PopulateControls();
                    this.SelectFilterActionCfg(item.FilterActionAssignmentCfg);
                }
            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        // ***************************************************************************************************
        private void SelectFilterActionCfg(TextLogFilterActionAssignmentCfg faaCfg)
        {
            // Rows are matched by reference, not by Equals. If no row holds this same object,
            // nothing is selected. ToArray works on a snapshot of the items.
            foreach (MyListItem item in this.lst.Items.ToArray())
            {
                if (item.FilterActionAssignmentCfg == faaCfg)
                {
                    this.lst.SelectItem(item);
                    break;
                }
            }
        }

        // ***************************************************************************************************
        private void lst_MouseClickedCell(object sender, BinaryComponents.SuperList.ListControl.CellEventArgs eventArgs)
        {
            try
            {
                // Only cells in the check column are CheckCellSection, so clicks on the text
                // column do nothing here.
                CheckCellSection cell = eventArgs.Cell as CheckCellSection;
                if (null != cell)
                {
                    MyListItem matchTypeItem = (MyListItem)cell.Item;
                    System.Windows.Forms.CheckState cs = matchTypeItem.CheckState;
                    // A Checked box clears the assignment from every config. Unchecked and
                    // Indeterminate both set it on every config, so a mixed state becomes fully
                    // Checked.
                    if (cs ==  System.Windows.Forms.CheckState.Checked)
                    {
                        foreach (MaskCfg cfg in this.cfgs)
                        {
                            cfg.Remove(matchTypeItem.FilterActionAssignmentCfg);
                        }
                        matchTypeItem.CheckState = System.Windows.Forms.CheckState.Unchecked;
                    }
                    else
                    {
                        foreach (MaskCfg cfg in this.cfgs)
                        {
                            cfg.Set(matchTypeItem.FilterActionAssignmentCfg);
                        }
                        matchTypeItem.CheckState = System.Windows.Forms.CheckState.Checked;
                    }
                    // The list is only redrawn, not rebuilt, because the item's cached CheckState
                    // was changed directly.
                    this.lst.Invalidate();
                    this.OnValueChanged();
                }
            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void lst_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.ViewProperties();
        }

        private void lst_RowFocusChanged(object sender, BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgs eventArgs)
        {
            // Properties and Unassign need a focused row. Moving also needs at least two rows,
            // since one row has nowhere to move.
            this.btnProperties.Enabled = this.btnDelete.Enabled = eventArgs.NewFocus != null;
            this.btnSortBottom.Enabled = this.btnSortTop.Enabled = this.btnSortDown.Enabled = this.btnSortUp.Enabled = eventArgs.NewFocus != null
                && this.lst.Items.Count > 1;
        }

        // ***************************************************************************************************
        private void lst_Resize(object sender, System.EventArgs e)
        {
            try
            {
                // Same width sum as in the constructor. Any exception is swallowed, so a failed
                // resize leaves the column width as it was.
                this.descClm.Width = this.lst.ClientSize.Width - this.checkClm.Width - System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
            }
            catch(System.Exception)
            { }
        }

        // ***************************************************************************************************
        private void OnValueChanged()
        {
            // Raised only when there are subscribers.
            if (null != this.ValueChanged)
            {
                this.ValueChanged(this, new System.EventArgs());
            }
        }

        // ***************************************************************************************************
        private void PopulateControls()
        {
            // Builds the union of all configs' assignments with duplicates removed by Equals, in
            // the order they are first met. For example, if config A holds x and y and config B
            // holds y and z, the list is x, y, z, so A's order comes first.
            System.Collections.Generic.List<TextLogFilterActionAssignmentCfg> cfgList = new System.Collections.Generic.List<TextLogFilterActionAssignmentCfg>();
            foreach (MaskCfg maskCfg in this.cfgs)
            {
                foreach (TextLogFilterActionAssignmentCfg cfg in maskCfg.FilterActionAssignmentCfgCollection.Items)
                {
                    bool ok = false;
                    foreach (TextLogFilterActionAssignmentCfg infoCfg in cfgList)
                    {
                        if (cfg.Equals(infoCfg))
                        {
                            ok = true;
                            break;
                        }
                    }
                    if (!ok)
                    {
                        cfgList.Add(cfg);
                    }
                }
            }
            System.Collections.Generic.List<MyListItem> itemList = new System.Collections.Generic.List<MyListItem>();
            foreach (TextLogFilterActionAssignmentCfg item in cfgList)
            {
                // Each row's check state comes from GetCheckState. In the example above, y is
                // Checked while x and z are Indeterminate, because each is held by only one
                // config.
                itemList.Add(new MyListItem(item, GetCheckState(item)));
            }
            // The rows are handed to the list in one call, and Clear is enabled only when rows
            // exist.
            this.lst.AddItems(itemList, true);
            this.btnClear.Enabled = this.lst.Items.Count > 0;
        }

        // ***************************************************************************************************
        private System.Windows.Forms.CheckState GetCheckState(TextLogFilterActionAssignmentCfg faaCfg)
        {
            // The two flags record whether any config held the assignment and whether any lacked
            // it. An empty config list returns Unchecked.
            bool unchecked_ = false;
            bool checked_ = false;
            System.Windows.Forms.CheckState curCheckState = System.Windows.Forms.CheckState.Unchecked;
            foreach (MaskCfg maskCfg in this.cfgs)
            {
                if(maskCfg.Contains(faaCfg))
                {
                    checked_ = true;
                    curCheckState = System.Windows.Forms.CheckState.Checked;
                }
                else
                {
                    unchecked_ = true;
                    curCheckState = System.Windows.Forms.CheckState.Unchecked;
                }
                // Once both a holder and a non-holder have been seen the answer is Indeterminate,
                // so the rest of the configs are skipped. Otherwise the state follows the last
                // config checked, which matches every config when all of them agree.
                if (checked_ && unchecked_)
                {
                    curCheckState = System.Windows.Forms.CheckState.Indeterminate;
                    break;
                }
            }
            return curCheckState;
        }

        // ***************************************************************************************************
        private void ViewProperties()
        {
            try
            {
                if (this.lst.SelectedItems.Count > 0)
                {
                    MyListItem item = (MyListItem)this.lst.SelectedItems[0].Items[0];
                    // The dialog opens on the row's current assignment, and Cancel leaves the
                    // configs as they were.
                    FilterActionsAssignmentCfgForm frm = new FilterActionsAssignmentCfgForm(this.dats, item.FilterActionAssignmentCfg);
                    if (System.Windows.Forms.DialogResult.OK == frm.ShowDialog(this))
                    {
                        foreach (MaskCfg cfg in this.cfgs)
                        {
                            // Each config is given the dialog's value together with the row's
                            // current assignment, so that configs holding the old assignment get
                            // the new one.
                            cfg.ReplaceFilterActionAssignmentCfg(frm.Value, item.FilterActionAssignmentCfg);
                        }
                        this.PopulateControls();
                        this.OnValueChanged();
                    }
                }
            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components is disposed only on an explicit Dispose, not from a finalizer.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        // ***************************************************************************************************
        private class MyListSectionFactory : SectionFactory
        {
            /// <summary>
            /// Cells in the "check" column get a CheckCellSection, which draws a checkbox. Every
            /// other column gets a plain CellSection.
            /// </summary>
            public override BinaryComponents.SuperList.Sections.CellSection CreateCellSection(BinaryComponents.SuperList.Sections.ISectionHost host, BinaryComponents.SuperList.Sections.HeaderColumnSection hcs, object item)
            {
                if(hcs.Column.Name == "check")
                {
                    return new ServerManager.Lib.Forms.CheckCellSection(host, hcs, item);
                }
                else
                {
                    return new BinaryComponents.SuperList.Sections.CellSection(host, hcs, item);
                }
            }
        }

        // ***************************************************************************************************
        private class MyListItem : ServerManager.Lib.Forms.ICheckBoxItem, ServerManager.Lib.Forms.ITextBoxItem
        {
            /// <summary>
            /// The assignment this row stands for. It is one of the objects found in the configs,
            /// which is what SelectFilterActionCfg matches by reference.
            /// </summary>
            public TextLogFilterActionAssignmentCfg FilterActionAssignmentCfg = null;

            /// <summary>
            /// A cached check state for all configs together. It is not worked out again when
            /// configs change unless the list is rebuilt.
            /// </summary>
            private System.Windows.Forms.CheckState checkState;
            public MyListItem(TextLogFilterActionAssignmentCfg cfg, System.Windows.Forms.CheckState checkState)
            {
                this.FilterActionAssignmentCfg = cfg;
                this.checkState = checkState;
            }

            /// <summary>
            /// Same text as ToString, which the description column shows.
            /// </summary>
            public string Text
            {
                get
                {
                    return this.FilterActionAssignmentCfg.ToString();
                }
            }

            public System.Windows.Forms.CheckState CheckState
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
        #endregion Component Designer generated code
        /// <summary>
        /// Designer layout: a list on the left, with eight buttons stacked 24 pixels apart at x 312
        /// on the right. Only Add starts enabled, and the others wait for a row to get focus or for
        /// rows to exist.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnClear = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnProperties = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lst = new BinaryComponents.SuperList.ListControl();
            this.btnSortTop = new System.Windows.Forms.Button();
            this.btnSortUp = new System.Windows.Forms.Button();
            this.btnSortDown = new System.Windows.Forms.Button();
            this.btnSortBottom = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnClear
            // 
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            // 
            // btnProperties
            // 
            this.btnProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            // btnSortTop
            // 
            this.btnSortTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            // btnSortUp
            // 
            this.btnSortUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            // btnSortDown
            // 
            this.btnSortDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            // btnSortBottom
            // 
            this.btnSortBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            // MonitorActionsCtrl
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
            this.Name = "MonitorActionsCtrl";
            this.Size = new System.Drawing.Size(400, 192);
            this.ResumeLayout(false);

        }
    }
}
