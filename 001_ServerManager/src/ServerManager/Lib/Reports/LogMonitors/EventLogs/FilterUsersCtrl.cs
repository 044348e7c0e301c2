/*
 * Edits the include-user list, the exclude-user list and the Active Directory limit flag for one
 * or several security event log report configurations at once. Setting Values or Value keeps only
 * the configurations whose BaseCfg is a BaseSecurityEventLogReportCfg. It then fills the checkbox
 * and both lists from them while the initialized flag is held false. Each later UI edit is written
 * straight into every kept configuration and then raised as ValueChanged. When more than one
 * configuration is loaded, list rows show a three-state check: checked if every configuration
 * holds the user, unchecked if none does, and indeterminate if only some do.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using ServerManager.Lib.Forms;
using ServerManager.Lib.LogRepository;

#endregion

namespace ServerManager.Lib.Reports.LogMonitors.EventLogs
{
    public partial class FilterUsersCtrl : CBCtrl
    {
        /// <summary>
        /// Row object for one user name in either list. Text and ToString both return the name. The
        /// cell click handlers change CheckState in place and then repaint the list.
        /// </summary>
        private class MyUserListItem : ICheckBoxItem, ITextBoxItem
        {
            public string User;
            private CheckState checkState;

            public MyUserListItem(string user, CheckState checkState)
            {
                User = user;
                this.checkState = checkState;
            }

            public CheckState CheckState
            {
                get { return checkState; }
                set { checkState = value; }
            }

            public string Text
            {
                get { return User; }
            }

            public override string ToString()
            {
                return User;
            }
        }

        /// <summary>
        /// Raised after each UI edit has been written into the configurations, so the owner can
        /// react to the change.
        /// </summary>
        public event System.EventHandler ValueChanged;

        /// <summary>
        /// The configurations being edited. Every handler applies its change to each entry here, so
        /// with an empty list an edit only changes the UI.
        /// </summary>
        private List<BaseSecurityEventLogReportCfg> typeCfgs = new List<BaseSecurityEventLogReportCfg>();

        /// <summary>
        /// False while Values repopulates the controls, so the checkbox handler and the add
        /// handlers, if fired by that programmatic change, neither write into the configurations
        /// nor raise ValueChanged. It also starts false, so add actions do nothing until Values has
        /// been set once.
        /// </summary>
        private bool initialized;

        public FilterUsersCtrl()
        {
            InitializeComponent();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ReportCfg> Values
        {
            set
            {
                // The value must not be null; Value passes an empty list instead of null. Entries
                // whose BaseCfg is of another type are dropped here.
                var typeCfgs = value.Where(i => i.BaseCfg is BaseSecurityEventLogReportCfg).Select(i => i.BaseCfg as BaseSecurityEventLogReportCfg);
                this.typeCfgs = typeCfgs.ToList();

                // Edits are accepted only after PopulateControls has finished.
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportCfg Value
        {
            set
            {
                // A null configuration becomes an empty list, leaving typeCfgs empty.
                List<ReportCfg> list = new List<ReportCfg>();
                if (value != null)
                {
                    list.Add(value);
                }
                Values = list;
            }
        }

        /// <summary>
        /// Sends an empty EventArgs, and does nothing when no handler is attached.
        /// </summary>
        private void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, new EventArgs());
            }
        }

        private void chkOnlyShowADUsers_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                // Any state other than Checked, including Indeterminate, sets the flag to false on
                // every configuration.
                switch (chkOnlyShowADUsers.CheckState)
                {
                    case CheckState.Checked:
                        foreach (BaseSecurityEventLogReportCfg baseCfg in typeCfgs)
                        {
                            baseCfg.OnlyShowADUsers = true;
                        }
                        break;
                    default:
                        foreach (BaseSecurityEventLogReportCfg baseCfg in typeCfgs)
                        {
                            baseCfg.OnlyShowADUsers = false;
                        }
                        break;
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                // Errors from the configuration calls are shown in a message box instead of
                // escaping the event handler.
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Picking an entry from the dropdown adds it at once, without a click on the add button.
        /// </summary>
        private void cbxIncludeUsers_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            btnAddIncludeUser_Click(sender, e);
        }

        private void cbxIncludeUsers_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Pressing Enter in the combo box acts like the add button.
            if (e.KeyChar == '\r')
            {
                btnAddIncludeUser_Click(sender, e);
            }
        }

        private void btnAddIncludeUser_Click(object sender, System.EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                // Surrounding spaces are trimmed, and blank or whitespace-only text is ignored.
                // Otherwise the name is added to every configuration and listed as Checked, the
                // box is emptied and the clear button is enabled.
                string item = cbxIncludeUsers.Text.Trim();
                if (!string.IsNullOrEmpty(item))
                {
                    foreach (BaseSecurityEventLogReportCfg baseCfg in typeCfgs)
                    {
                        baseCfg.AddIncludeUser(item);
                    }

                    lstIncludeUsers.AddItem(new MyUserListItem(item, CheckState.Checked), false);
                    cbxIncludeUsers.SelectedItem = null;
                    cbxIncludeUsers.Text = string.Empty;
                    btnClearIncludeUsers.Enabled = true;
                    OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnRemoveIncludeUser_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Rows are gathered first and removed in one call after the loop, so the selection
                // being enumerated does not change mid-loop. Each row's first item is the
                // MyUserListItem this control created for it. The name is removed from every
                // configuration, whatever the row's check state.
                List<object> list = new List<object>();
                foreach (RowIdentifier selectedItem in lstIncludeUsers.SelectedItems)
                {
                    MyUserListItem user = (MyUserListItem)selectedItem.Items[0];

                    foreach (BaseSecurityEventLogReportCfg baseCfg in typeCfgs)
                    {
                        baseCfg.RemoveIncludeUser(user.User);
                    }

                    list.Add(user);
                }

                lstIncludeUsers.RemoveItems(list);
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnClearIncludeUsers_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Clears the include users of every configuration first, then the visible list.
                foreach (BaseSecurityEventLogReportCfg baseCfg in typeCfgs)
                {
                    baseCfg.ClearIncludeUsers();
                }

                lstIncludeUsers.ClearItems();
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Mirrors the include path: choosing an entry adds it to the exclude list at once.
        /// </summary>
        private void cbxExcludeUsers_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            btnAddExcludeUser_Click(sender, e);
        }

        private void cbxExcludeUsers_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                btnAddExcludeUser_Click(sender, e);
            }
        }

        private void btnAddExcludeUser_Click(object sender, System.EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                // Same rules as the include add: trimmed, blank text ignored, and the name written
                // to every configuration before it is listed as Checked.
                string item = cbxExcludeUsers.Text.Trim();
                if (!string.IsNullOrEmpty(item))
                {
                    foreach (BaseSecurityEventLogReportCfg baseCfg in typeCfgs)
                    {
                        baseCfg.AddExcludeUser(item);
                    }

                    lstExcludeUsers.AddItem(new MyUserListItem(item, CheckState.Checked), false);
                    cbxExcludeUsers.SelectedItem = null;
                    cbxExcludeUsers.Text = string.Empty;
                    btnClearExcludeUsers.Enabled = true;
                    OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnRemoveExcludeUser_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Same two-pass removal as the include list, calling RemoveExcludeUser on each
                // configuration.
                List<object> list = new List<object>();
                foreach (RowIdentifier selectedItem in lstExcludeUsers.SelectedItems)
                {
                    MyUserListItem user = (MyUserListItem)selectedItem.Items[0];

                    foreach (BaseSecurityEventLogReportCfg baseCfg in typeCfgs)
                    {
                        baseCfg.RemoveExcludeUser(user.User);
                    }

                    list.Add(user);
                }

                lstExcludeUsers.RemoveItems(list);
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnClearExcludeUsers_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Clears the exclude users of every configuration, then the visible list.
                foreach (BaseSecurityEventLogReportCfg baseCfg in typeCfgs)
                {
                    baseCfg.ClearExcludeUsers();
                }

                lstExcludeUsers.ClearItems();
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void lstIncludeUsers_MouseClickedCell(object sender, ListControl.CellEventArgs eventArgs)
        {
            try
            {
                // Only clicks on the check cell toggle; other cells are ignored here. A Checked
                // user is removed from every configuration. An Unchecked or Indeterminate user is
                // added to every one, so one click turns a partly shared user into one shared by
                // all.
                if (eventArgs.Cell is CheckCellSection)
                {
                    MyUserListItem user = (MyUserListItem)((CheckCellSection)eventArgs.Cell).Item;
                    switch (user.CheckState)
                    {
                        case CheckState.Checked:
                            foreach (BaseSecurityEventLogReportCfg baseCfg in typeCfgs)
                            {
                                baseCfg.RemoveIncludeUser(user.User);
                            }
                            user.CheckState = CheckState.Unchecked;
                            break;
                        default:
                            foreach (BaseSecurityEventLogReportCfg baseCfg in typeCfgs)
                            {
                                baseCfg.AddIncludeUser(user.User);
                            }
                            user.CheckState = CheckState.Checked;
                            break;
                    }

                    // The item's state was changed in place, so the list is repainted to show it.
                    lstIncludeUsers.Invalidate();
                    OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void lstIncludeUsers_RowFocusChanged(object sender, ListControl.RowFocusChangedEventArgs eventArgs)
        {
            // Remove is enabled only while some row has focus.
            btnRemoveIncludeUser.Enabled = (eventArgs.NewFocus != null);
        }

        private void lstExcludeUsers_MouseClickedCell(object sender, ListControl.CellEventArgs eventArgs)
        {
            try
            {
                // Same toggle rules as the include list, applied to the exclude users of each
                // configuration.
                if (eventArgs.Cell is CheckCellSection)
                {
                    MyUserListItem user = (MyUserListItem)((CheckCellSection)eventArgs.Cell).Item;
                    switch (user.CheckState)
                    {
                        case CheckState.Checked:
                            foreach (BaseSecurityEventLogReportCfg baseCfg in typeCfgs)
                            {
                                baseCfg.RemoveExcludeUser(user.User);
                            }
                            user.CheckState = CheckState.Unchecked;
                            break;
                        default:
                            foreach (BaseSecurityEventLogReportCfg baseCfg in typeCfgs)
                            {
                                baseCfg.AddExcludeUser(user.User);
                            }
                            user.CheckState = CheckState.Checked;
                            break;
                    }

                    lstExcludeUsers.Invalidate();
                    OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void lstExcludeUsers_RowFocusChanged(object sender, ListControl.RowFocusChangedEventArgs eventArgs)
        {
            btnRemoveExcludeUser.Enabled = (eventArgs.NewFocus != null);
        }

        private void cbxIncludeUsers_TextChanged(object sender, System.EventArgs e)
        {
            // Add is enabled only when the trimmed text is not empty; for example, "  " keeps it
            // disabled.
            btnAddIncludeUser.Enabled = (cbxIncludeUsers.Text.Trim().Length > 0);
        }

        private void cbxExcludeUsers_TextChanged(object sender, System.EventArgs e)
        {
            btnAddExcludeUser.Enabled = (cbxExcludeUsers.Text.Trim().Length > 0);
        }

        /// <summary>
        /// DropDown handler shared by both combo boxes. Both boxes are filled together, so checking
        /// only the include box's count is enough, and once it is filled no further query is made.
        /// If the user answers No, the boxes stay empty and the question comes back on the next
        /// dropdown.
        /// </summary>
        private void PopulateAvailableUsers(object sender, System.EventArgs e)
        {
            try
            {
                if (cbxIncludeUsers.Items.Count > 0) { return; }

                if (DialogResult.Yes == CBMessageBox.AskYesQuestion("Would you like to query the selected consolidated logs for a list of available users?"))
                {
                    List<string> users = new List<string>();

                    foreach (BaseSecurityEventLogReportCfg baseCfg in typeCfgs)
                    {
                        // A configuration that returns null adds nothing.
                        string[] users2 = baseCfg.GetUsers(this);
                        if (users2 != null)
                        {
                            users.AddRange(users2);
                        }
                    }

                    // Names are merged across configurations, sorted, then deduplicated; for
                    // example, {"bob","amy"} and {"amy"} give {"amy","bob"}. Default string
                    // equality is used, so names that differ only in case stay separate.
                    IEnumerable<string> usersIen = users.OrderBy(i => i).Distinct();

                    // An empty result is shown as a message by the catch below, and both boxes
                    // stay empty.
                    if (usersIen.Count() == 0)
                    {
                        throw new Exception("No users found that match the search criteria.");
                    }

                    cbxIncludeUsers.Items.AddRange(usersIen.ToArray());
                    cbxExcludeUsers.Items.AddRange(usersIen.ToArray());
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void PopulateControls()
        {
            // Passes one OnlyShowADUsers flag per configuration to the shared checkbox helper.
            CBControl.SetCheckBox(typeCfgs.Select(i => i.OnlyShowADUsers).ToList(), chkOnlyShowADUsers);

            // Check cells appear only when several configurations are edited. With one
            // configuration, every listed user belongs to it and would always be checked.
            lstIncludeUsers.ShowCheckBoxes = (typeCfgs.Count > 1);
            lstExcludeUsers.ShowCheckBoxes = (typeCfgs.Count > 1);

            lstIncludeUsers.AddItems(GetIncludeUserItems(), true);
            lstExcludeUsers.AddItems(GetExcludeUserItems(), true);

            // The clear buttons start enabled only when their list already holds users.
            btnClearIncludeUsers.Enabled = lstIncludeUsers.Items.Count > 0;
            btnClearExcludeUsers.Enabled = lstExcludeUsers.Items.Count > 0;
        }

        /// <summary>
        /// Three-state membership of a repository log across the configurations. For example, with
        /// two configurations, where the first holds the log and the second does not, the loop sets
        /// Checked and then sees both states, so the result is Indeterminate. With no
        /// configurations the result is Unchecked.
        /// </summary>
        private CheckState GetCheckState(RepositoryEventLogId repLog)
        {
            bool hasFalse = false;
            bool hasTrue = false;
            CheckState checkState = CheckState.Unchecked;

            foreach (BaseSecurityEventLogReportCfg typeCfg in typeCfgs)
            {
                if (typeCfg.ContainsRepLog(repLog))
                {
                    hasTrue = true;
                    checkState = CheckState.Checked;
                }
                else
                {
                    hasFalse = true;
                    checkState = CheckState.Unchecked;
                }

                if (hasTrue && hasFalse)
                {
                    checkState = CheckState.Indeterminate;
                    break;
                }
            }

            return checkState;
        }

        private List<MyUserListItem> GetIncludeUserItems()
        {
            // Flattens the include users of all configurations, drops repeated names, gives each
            // its three-state check, and sorts the rows by name. For example, A {"amy","bob"} and
            // B {"bob"} yield amy Indeterminate and bob Checked.
            var users = typeCfgs.SelectMany(i => i.IncludeUsers, (i, n) => n).Distinct();

            List<MyUserListItem> retCheckBoxItems = new List<MyUserListItem>();
            foreach (string user in users)
            {
                retCheckBoxItems.Add(new MyUserListItem(user, GetIncludeUserCheckState(user)));
            }

            return retCheckBoxItems.OrderBy(i => i.Text).ToList();
        }

        private List<MyUserListItem> GetExcludeUserItems()
        {
            // Same construction as the include rows, built from each configuration's ExcludeUsers.
            var users = typeCfgs.SelectMany(i => i.ExcludeUsers, (i, n) => n).Distinct();

            List<MyUserListItem> retCheckBoxItems = new List<MyUserListItem>();
            foreach (string user in users)
            {
                retCheckBoxItems.Add(new MyUserListItem(user, GetExcludeUserCheckState(user)));
            }

            return retCheckBoxItems.OrderBy(i => i.Text).ToList();
        }

        /// <summary>
        /// Walks the configurations in order and stops as soon as both a holder and a non-holder
        /// have been seen. If every configuration agrees, the state of the last one is returned,
        /// and with no configurations the result is Unchecked.
        /// </summary>
        private CheckState GetIncludeUserCheckState(string user)
        {
            bool hasFalse = false;
            bool hasTrue = false;
            CheckState checkState = CheckState.Unchecked;

            foreach (var typeCfg in typeCfgs)
            {
                if (typeCfg.IncludeUsers.Contains(user))
                {
                    hasTrue = true;
                    checkState = CheckState.Checked;
                }
                else
                {
                    hasFalse = true;
                    checkState = CheckState.Unchecked;
                }

                if (hasTrue && hasFalse)
                {
                    checkState = CheckState.Indeterminate;
                    break;
                }
            }

            return checkState;
        }

        /// <summary>
        /// Same rule as GetIncludeUserCheckState, checked against ExcludeUsers.
        /// </summary>
        private CheckState GetExcludeUserCheckState(string user)
        {
            bool hasFalse = false;
            bool hasTrue = false;
            CheckState checkState = CheckState.Unchecked;

            foreach (var typeCfg in typeCfgs)
            {
                if (typeCfg.ExcludeUsers.Contains(user))
                {
                    hasTrue = true;
                    checkState = CheckState.Checked;
                }
                else
                {
                    hasFalse = true;
                    checkState = CheckState.Unchecked;
                }

                if (hasTrue && hasFalse)
                {
                    checkState = CheckState.Indeterminate;
                    break;
                }
            }

            return checkState;
        }
    }
}
