/*
 * Edits one merged list of filter/action assignments across several log configurations at once,
 * shown as a checked list with add, edit, unassign, clear and reorder buttons. Setting Values
 * fills the list with the union of every configuration's assignments and gives each row a
 * three-state check. Each button or check click applies the same change to every configuration in
 * cfgs, refreshes the list and raises ValueChanged. Initialize supplies the Dats that the add and
 * edit dialogs are built with. If Values was never set, the handlers' loops over cfgs throw, and
 * CBMessageBox shows the error.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using System.Diagnostics;

namespace ServerManager.Lib.Templates.LogMonitors.EventLog.Monitor {
    public partial class MonitorActionsCtrl : CBCtrl {
        /// <summary>
        /// Configurations edited together; null until Values is set to a list.
        /// </summary>
        List<LogCfg> cfgs;
        Column checkClm;
        Column descClm;
        /// <summary>
        /// Passed to every FilterActionsAssignmentCfgForm and to new assignments.
        /// </summary>
        Dats dats;

        public MonitorActionsCtrl() {
            InitializeComponent();
            // The factory turns cells of the column named "check" into check cells, so that column
            // name must stay in step with MyListSectionFactory.
            lst.SectionFactory = new MyListSectionFactory();

            checkClm = new Column("check", String.Empty, 20, delegate (Object item) {
                MyListItem myItem = (MyListItem)item;
                return myItem.CheckState;
            });
            checkClm.IsFixedWidth = true;
            descClm = new Column("description", "Filters and Actions", 100, delegate (Object item) {
                MyListItem myItem = (MyListItem)item;
                return myItem.ToString();
            });
            descClm.VerticalAlignment = VerticalAlignment.Top;
            // Gives the description column the remaining width, always leaving room for a
            // scrollbar: a client width of 300, a check column of 20 and a scrollbar of 17 leave
            // 263.
            descClm.Width = lst.ClientSize.Width - checkClm.Width - SystemInformation.VerticalScrollBarWidth;
            // Long assignment descriptions wrap onto more lines instead of being cut off.
            descClm.WrapText = true;

            lst.Columns.AddRange(new Column[] { checkClm, descClm });
        }

        public void Initialize(Dats dats) {
            this.dats = dats;
        }

        /// <summary>
        /// The getter returns the same list object that was set, so changes made by the handlers
        /// show through it; setting null stores null and leaves the rows as they are.
        /// </summary>
        public List<LogCfg> Values {
            set {
                cfgs = value;
                if (cfgs == null) {
                    return;
                }
                PopulateControls();
            }
            get {
                return cfgs;
            }
        }

        public event EventHandler ValueChanged;

        /// <summary>
        /// Builds a new assignment, edits it in the dialog, and on OK sets the dialog's result into
        /// every configuration; on cancel nothing changes.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e) {
            try {
                EventLogFilterActionAssignmentCfg faaCfg = new EventLogFilterActionAssignmentCfg(dats);
                FilterActionsAssignmentCfgForm faaForm = new FilterActionsAssignmentCfgForm(dats, faaCfg);
                if (DialogResult.OK == faaForm.ShowDialog(this)) {
                    foreach (LogCfg cfg in cfgs) {
                        cfg.Set(faaForm.Value);
                    }
                    PopulateControls();
                    OnValueChanged();
                }
            } catch(Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        private void btnProperties_Click(object sender, EventArgs e) {
            ViewProperties();
        }

        /// <summary>
        /// Removes each selected row's assignment from every configuration. The rows are collected
        /// and removed from the list only after the loop, so lst.SelectedItems does not change
        /// while it is being enumerated.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e) {
            try {
                List<MyListItem> myItems = new List<MyListItem>();
                foreach (RowIdentifier rowId in lst.SelectedItems) {
                    //Get the object from the row entry.
                    MyListItem item = (MyListItem)rowId.Items[0];
                    foreach (LogCfg cfg in cfgs) {
                        cfg.Remove(item.FilterActionAssignmentCfg);
                    }
                    myItems.Add(item);
                }
                lst.RemoveItems(myItems);
                lst.Focus();
                // Clear stays usable only while rows remain.
                btnClear.Enabled = lst.Items.Count > 0;
                OnValueChanged();
            } catch(Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Empties the assignments of every configuration and the list, then disables Clear.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e) {
            try {
                foreach (LogCfg cfg in cfgs) {
                    cfg.ClearFilterActionAssignementCfgs();
                }
                lst.ClearItems();
                btnClear.Enabled = false;
                OnValueChanged();
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Moves only the first selected row. Each configuration reorders its own collection, the
        /// list is rebuilt from them, and the moved assignment is then selected again.
        /// </summary>
        private void btnSortTop_Click(object sender, EventArgs e) {
            try {
                if (lst.SelectedItems.Count > 0) {
                    MyListItem listItem = (MyListItem)lst.SelectedItems[0].Items[0];
                    foreach (LogCfg cfg in cfgs) {
                        cfg.FilterActionAssignmentCfgCollection.MoveToTop(listItem.FilterActionAssignmentCfg);
                    }
                    OnValueChanged();
                    PopulateControls();
                    SelectFilterActionCfg(listItem.FilterActionAssignmentCfg);
                }
            } catch(Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Same steps as the Top button, moving the assignment one place up in each configuration.
        /// </summary>
        private void btnSortUp_Click(object sender, EventArgs e) {
            try {
                if (lst.SelectedItems.Count > 0) {
                    MyListItem listItem = (MyListItem)lst.SelectedItems[0].Items[0];
                    foreach (LogCfg cfg in cfgs) {
                        cfg.FilterActionAssignmentCfgCollection.MoveUp(listItem.FilterActionAssignmentCfg);
                    }
                    OnValueChanged();
                    PopulateControls();
                    SelectFilterActionCfg(listItem.FilterActionAssignmentCfg);
                }
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Same steps as the Top button, moving the assignment one place down in each
        /// configuration.
        /// </summary>
        private void btnSortDown_Click(object sender, EventArgs e) {
            try {
                if (lst.SelectedItems.Count > 0) {
                    MyListItem listItem = (MyListItem)lst.SelectedItems[0].Items[0];
                    foreach (LogCfg cfg in cfgs) {
                        cfg.FilterActionAssignmentCfgCollection.MoveDown(listItem.FilterActionAssignmentCfg);
                    }
                    OnValueChanged();
                    PopulateControls();
                    SelectFilterActionCfg(listItem.FilterActionAssignmentCfg);
                }
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Same steps as the Top button, moving the assignment to the end of each configuration.
        /// </summary>
        private void btnSortBottom_Click(object sender, EventArgs e) {
            try {
                if (lst.SelectedItems.Count > 0) {
                    MyListItem listItem = (MyListItem)lst.SelectedItems[0].Items[0];
                    foreach (LogCfg cfg in cfgs) {
                        cfg.FilterActionAssignmentCfgCollection.MoveBottom(listItem.FilterActionAssignmentCfg);
                    }
                    OnValueChanged();
                    PopulateControls();
                    SelectFilterActionCfg(listItem.FilterActionAssignmentCfg);
                }
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Selects the first row whose assignment matches faaCfg by ==; if none matches, nothing is
        /// selected.
        /// </summary>
        void SelectFilterActionCfg(EventLogFilterActionAssignmentCfg faaCfg) {
            foreach(MyListItem myListItem in lst.Items.ToArray()) {
                if(myListItem.FilterActionAssignmentCfg == faaCfg) {
                    lst.SelectItem(myListItem);
                    break;
                }
            }
        }

        /// <summary>
        /// Acts only on cells of the check column. A checked row is removed from every
        /// configuration and becomes unchecked. An unchecked or indeterminate row is set in every
        /// configuration and becomes checked, so a click on an indeterminate row checks it.
        /// </summary>
        private void lst_MouseClickedCell(object sender, ListControl.CellEventArgs eventArgs) {
            try {
                CheckCellSection section = eventArgs.Cell as CheckCellSection;
                if (section != null) {
                    MyListItem item = (MyListItem)section.Item;
                    CheckState state = item.CheckState;
                    if(state == CheckState.Checked) {
                        foreach (LogCfg cfg in cfgs) {
                            cfg.Remove(item.FilterActionAssignmentCfg);
                        }
                        item.CheckState = CheckState.Unchecked;
                    } else {
                        foreach(LogCfg cfg in cfgs) {
                            cfg.Set(item.FilterActionAssignmentCfg);
                        }
                        item.CheckState = CheckState.Checked;
                    }
                    // The row's state was changed in place and the list was not rebuilt, so it
                    // must be repainted.
                    lst.Invalidate();
                    OnValueChanged();
                }
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        private void lst_MouseDoubleClick(object sender, MouseEventArgs e) {
            ViewProperties();
        }

        /// <summary>
        /// Properties and Unassign need a focused row, while reordering also needs at least two
        /// rows: with one focused row, the first two are enabled and all four sort buttons are
        /// disabled.
        /// </summary>
        private void lst_RowFocusChanged(object sender, ListControl.RowFocusChangedEventArgs eventArgs) {
            btnProperties.Enabled = btnDelete.Enabled = eventArgs.NewFocus != null;
            btnSortBottom.Enabled = eventArgs.NewFocus != null && lst.Items.Count > 1;
            btnSortTop.Enabled = eventArgs.NewFocus != null && lst.Items.Count > 1;
            btnSortDown.Enabled = eventArgs.NewFocus != null && lst.Items.Count > 1;
            btnSortUp.Enabled = eventArgs.NewFocus != null && lst.Items.Count > 1;
        }

        /// <summary>
        /// Repeats the constructor's width formula; any error during a resize is ignored.
        /// </summary>
        private void lst_Resize(object sender, EventArgs e) {
            try {
                descClm.Width = lst.ClientSize.Width - checkClm.Width - SystemInformation.VerticalScrollBarWidth;
            } catch (Exception) {

            }
        }

        void OnValueChanged() {
            if(ValueChanged != null) {
                ValueChanged.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Collects the assignments of all configurations in the order they first appear, skipping
        /// any that Equals one already taken. For example, configurations holding [x, y] and [y, z]
        /// give rows x, y, z, where y is checked and x and z are indeterminate.
        /// </summary>
        void PopulateControls() {
            List<EventLogFilterActionAssignmentCfg> faaCollection = new List<EventLogFilterActionAssignmentCfg>();
            foreach (LogCfg cfg in cfgs) {
                foreach (EventLogFilterActionAssignmentCfg faaCfg in cfg.FilterActionAssignmentCfgCollection.Items) {
                    bool exists = false;
                    foreach(EventLogFilterActionAssignmentCfg existingFaaCfg in faaCollection) {
                        if(faaCfg.Equals(existingFaaCfg)) {
                            exists = true;
                            break;
                        }
                    }
                    if (!exists) {
                        faaCollection.Add(faaCfg);
                    }
                }
            }

            List<MyListItem> myListItems = new List<MyListItem>();
            foreach (EventLogFilterActionAssignmentCfg faaCfg in faaCollection) {
                myListItems.Add(new MyListItem(faaCfg, GetCheckState(faaCfg)));
            }
            lst.AddItems(myListItems, true);
            // Clear is enabled only while the list has rows.
            btnClear.Enabled = lst.Items.Count > 0;
        }

        /// <summary>
        /// Returns Checked when every configuration contains faaCfg and Unchecked when none does.
        /// It returns Indeterminate as soon as one of each has been seen, without checking the
        /// rest. With no configurations at all the result is Unchecked.
        /// </summary>
        CheckState GetCheckState(EventLogFilterActionAssignmentCfg faaCfg) {
            bool checkExists = false;
            bool uncheckExists = false;
            CheckState checkState = CheckState.Unchecked;
            foreach(LogCfg cfg in cfgs) {
                if(cfg.Contains(faaCfg)) {
                    checkExists = true;
                    checkState = CheckState.Checked;
                } else {
                    uncheckExists = true;
                    checkState = CheckState.Unchecked;
                }
                if(checkExists && uncheckExists) {
                    checkState = CheckState.Indeterminate;
                    break;
                }
            }
            return checkState;
        }

        /// <summary>
        /// Edits the first selected row's assignment in the dialog. On OK, every configuration
        /// replaces the old assignment with the dialog's result, and the list is rebuilt.
        /// </summary>
        private void ViewProperties() {
            try {
                if (lst.SelectedItems.Count > 0) {
                    //Get the object from the row entry.
                    MyListItem item = (MyListItem)lst.SelectedItems[0].Items[0];
                    FilterActionsAssignmentCfgForm faaForm = new FilterActionsAssignmentCfgForm(dats, item.FilterActionAssignmentCfg);
                    if (DialogResult.OK == faaForm.ShowDialog(this)) {
                        foreach (LogCfg cfg in cfgs) {
                            cfg.ReplaceFilterActionAssignmentCfg(faaForm.Value, item.FilterActionAssignmentCfg);
                        }
                        PopulateControls();
                        OnValueChanged();
                    }
                }
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Makes check cells for the column named "check" and plain cells for every other column.
        /// </summary>
        class MyListSectionFactory : SectionFactory {
            public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item) {
                if (hcs.Column.Name == "check") {
                    return new CheckCellSection(host, hcs, item);
                }
                return new CellSection(host, hcs, item);
            }
        }

        /// <summary>
        /// Pairs an assignment with the check state shown for it. The state is set when the row is
        /// built and is then changed only by check clicks; it is worked out from the configurations
        /// again only when PopulateControls builds new rows.
        /// </summary>
        class MyListItem : ICheckBoxItem, ITextBoxItem {
            public EventLogFilterActionAssignmentCfg FilterActionAssignmentCfg;
            private CheckState checkState;

            public MyListItem(EventLogFilterActionAssignmentCfg cfg, CheckState checkState) {
                this.FilterActionAssignmentCfg = cfg;
                this.checkState = checkState;
            }

            public string Text {
                get {
                    return FilterActionAssignmentCfg.ToString();
                }
            }

            public CheckState CheckState {
                get {
                    return checkState;
                }
                set {
                    this.checkState = value;
                }
            }

            /// <summary>
            /// The description column displays this text.
            /// </summary>
            public override string ToString() {
                return FilterActionAssignmentCfg.ToString();
            }
        }
    }
}
