/*
 * Edits a list of log-monitor configs as one: the user picks a host in selectHostCtrl, the control
 * asks dats.IpcClient for that host's logs and shows them in two checkable lists, one for standard
 * event logs and one for application logs. The cfgs list is the shared model; each row's check
 * state is worked out from every config, and each check, uncheck or add is written back into every
 * config. Values replaces the model and rebuilds both lists and the check box, while a host change
 * or SetTemplateValues rediscovers the logs. Initialize should run before any discovery, since
 * discovery reads dats.IpcClient. ValueChanged is raised after each user edit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Templates.LogMonitors.EventLog
{
    public class LogsCtrl : CBCtrl {
        /// <summary>
        /// The configs being edited. The Values getter hands back this same list instance, and
        /// every edit in the handlers below loops over all of its entries.
        /// </summary>
        List<ILogsCfg> cfgs = new List<ILogsCfg>();
        /// <summary>
        /// Set by Initialize; PopulateLogs and PopulateMsAppLogs call its IpcClient to list a
        /// host's logs.
        /// </summary>
        Dats dats;
        /// <summary>
        /// Stays false until Values is first assigned. This keeps
        /// chkIgnoreLogNotFoundErrors_CheckStateChanged from changing the configs during designer
        /// setup or any population.
        /// </summary>
        private bool initialized=false;

        private IContainer components = null;
        private Label lblLog;
        private Button btnAdd;
        private CBTextBox txtLog;
        private Button btnDeSelectAll;
        private Button btnSelectAll;
        private CBListBoxCtrl lstMsApp;
        private Button btnMSAppSelectAll;
        private Button btnMSAppDeSelectAll;
        private Button btnMSAppAdd;
        private CBTextBox txtMSAppLog;
        private Label lblMSAppLog;
        private TabControl tabCtrl;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private CBListBoxCtrl lst;
        private CheckBox chkIgnoreLogNotFoundErrors;
        private SelectHostCtrl2 selectHostCtrl;

        /// <summary>
        /// Builds only the child controls; Initialize must be called afterwards to supply dats.
        /// </summary>
        public LogsCtrl() {
            InitializeComponent();
        }

        /// <summary>
        /// Stores dats for later discovery and passes it on to the host picker so it can fill its
        /// host choices.
        /// </summary>
        public void Initialize(Dats dats) {
            this.dats = dats;
            selectHostCtrl.Initialize(dats);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ILogsCfg> Values {
            get {
                return cfgs;
            }
            set {
                if (value == null) {
                    cfgs = new List<ILogsCfg>();
                } else {
                    cfgs = value;
                }
                // Populating runs with initialized cleared. Each time the check box is set from
                // the configs, its handler returns early and does not write the value back.
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        [Browsable(false)]
        public HostCfg SelectedHostCfg {
            get {
                return selectHostCtrl.Value;
            }
        }

        /// <summary>
        /// Selects a host from the templates, but only asks the host for its logs when the picker
        /// ends up with a host. With no host the current rows are left as they are.
        /// </summary>
        public void SetTemplateValues(List<TemplateCfg> templateCfgs) {
            selectHostCtrl.SetValue(templateCfgs);
            if (selectHostCtrl.GetSelectedHostCfg() != null) {
                DiscoverLogs();
            }
        }

        /// <summary>
        /// Sends this control as the sender with empty args, and does nothing when no handler is
        /// attached.
        /// </summary>
        void OnValueChanged() {
            if (ValueChanged != null) {
                ValueChanged(this, new EventArgs());
            }
        }

        public event EventHandler ValueChanged;
        /// <summary>
        /// Raised again with this control as the sender, both when Assign is clicked in the host
        /// picker and after every non-null host selection.
        /// </summary>
        public event SelectHostCtrl2.AssignClickedDelegate AssignHostClicked;
        
        /// <summary>
        /// One row in either list. A row built with the short constructor starts Unchecked and
        /// valid. IsValid is false only for logs that the configs name but the host does not
        /// report.
        /// </summary>
        private class MyListItem : IExtendedCheckBoxItem {
            public string Log;
            CheckState checkState;
            bool isValid=true;
            public MyListItem(string log) {
                Log = log;
            }
            public MyListItem(string log, CheckState checkState, bool isValid) {
                Log = log;
                this.checkState = checkState;
                this.isValid = isValid;
            }
            public CheckState CheckState {
                get {
                    return checkState;
                }
                set {
                    this.checkState = value;
                }
            }

            public string Text {
                get {
                    return Log;
                }
            }

            public override string ToString() {
                return Log;
            }

            public bool IsValid {
                get {
                    return isValid;
                }
                set {
                    isValid = value;
                }
            }
        }

        #region Control Event Handlers

        /// <summary>
        /// Any exception thrown by a subscriber is shown in a message box and does not reach the
        /// host picker.
        /// </summary>
        private void selectHostCtrl_AssignClicked(object sender, HostCfg hostCfg) {
            try {
                if (AssignHostClicked != null) {
                    AssignHostClicked(this, hostCfg);
                }
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// A new host first triggers rediscovery of both lists. A non-null host is then treated
        /// like an Assign click, so AssignHostClicked fires on each selection.
        /// </summary>
        private void selectHostCtrl_ValueChanged(object sender, HostCfg hostCfg) {
            try {
                DiscoverLogs();
                if (hostCfg != null) {
                    selectHostCtrl_AssignClicked(this, hostCfg);
                }
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        #region EventLog

        /// <summary>
        /// Clicks outside the check cell are ignored. Any state other than Checked, including a
        /// mixed state, becomes Checked, so one click on a mixed row adds the log to every config.
        /// </summary>
        private void lst_MouseClickedCell(object sender, BinaryComponents.SuperList.ListControl.CellEventArgs e) {
            try {
                if (e.Cell is CheckCellSection) {
                    MyListItem itm = (MyListItem)e.Cell.Item;
                    CheckState checkState = itm.CheckState;
                    if (checkState == CheckState.Checked) {
                        itm.CheckState = CheckState.Unchecked;
                    } else {
                        itm.CheckState = CheckState.Checked;
                    }
                    lst.Invalidate();
                    // The new state is written to each config before listeners are told, so
                    // ValueChanged handlers see the updated configs.
                    SynchronizeWithEventLogCfg(itm);
                    OnValueChanged();
                }
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        private void btnSelectAll_Click(object sender, EventArgs e) {
            try {
                // ToArray takes a snapshot of the rows, and each row is synced to every config as
                // soon as it is set.
                foreach (MyListItem itm in lst.Items.ToArray()) {
                    itm.CheckState = CheckState.Checked;
                    SynchronizeWithEventLogCfg(itm);
                }
                lst.Invalidate();
                OnValueChanged();
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        private void btnDeSelectAll_Click(object sender, EventArgs e) {
            try {
                // Mirrors Select All: every row is unchecked, which removes its log from every
                // config.
                foreach (MyListItem itm in lst.Items.ToArray()) {
                    itm.CheckState = CheckState.Unchecked;
                    SynchronizeWithEventLogCfg(itm);
                }
                lst.Invalidate();
                OnValueChanged();
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        private void txtLog_TextChanged(object sender, EventArgs e) {
            // Keeps the Add button disabled while the box is empty. The Enter key path in
            // txtLog_KeyPress calls the click handler directly and does not read this flag.
            btnAdd.Enabled = !string.IsNullOrEmpty(txtLog.Text);
        }

        private void btnAdd_Click(object sender, EventArgs e) {
            try {
                // The lowered copy is used only for the extension test, so "APP.EVTX" is rejected
                // while the text that was typed is what gets added.
                string s = txtLog.Text.ToLower();
                if (s.EndsWith(".evt") || s.EndsWith(".evtx")) {
                    throw new Exception("File names are not supported.  If you would like to import an archived Event Log, select File | Import | Event Log.  Otherwise specify your log name (e.g. Application, System, Security).");
                }
                foreach (ILogsCfg cfgs in this.cfgs) {
                    cfgs.AddLog(txtLog.Text);
                }
                // Adds a row for the new name if none exists yet (compared without case) and
                // recomputes every row's check state from the configs.
                UpdateListForAll();
                txtLog.Text = string.Empty;
                OnValueChanged();
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        private void txtLog_KeyPress(object sender, KeyPressEventArgs e) {
            // Enter arrives as a carriage return and is handled as an Add click.
            if (e.KeyChar == '\r') {
                btnAdd_Click(sender, e);
            }
        }

        private void chkIgnoreLogNotFoundErrors_CheckStateChanged(object sender, EventArgs e) {
            // Without this guard, setting the box from the configs in PopulateControls would write
            // that value straight back into every config.
            if (!initialized) {
                return;
            }

            try {
                // An Indeterminate state changes no config, yet ValueChanged is still raised
                // below.
                switch (chkIgnoreLogNotFoundErrors.CheckState) {
                    case CheckState.Checked:
                        foreach (ILogsCfg logs in cfgs) {
                            logs.IgnoreLogNotFoundErrors = true;
                        }
                        break;
                    case CheckState.Unchecked:
                        foreach (ILogsCfg logs in cfgs) {
                            logs.IgnoreLogNotFoundErrors = false;
                        }
                        break;
                }
                OnValueChanged();
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }
        #endregion

        #region Microsoft Applications

        /// <summary>
        /// Same toggle rules as the event log list, but the sync goes through
        /// SynchronizeWithMSAppLogCfg.
        /// </summary>
        private void lstMSApp_MouseClickedCell(object sender, BinaryComponents.SuperList.ListControl.CellEventArgs e) {
            try {
                if (e.Cell is CheckCellSection) {
                    MyListItem itm = (MyListItem)e.Cell.Item;
                    CheckState checkState = itm.CheckState;
                    if (checkState == CheckState.Checked) {
                        itm.CheckState = CheckState.Unchecked;
                    } else {
                        itm.CheckState = CheckState.Checked;
                    }
                    lstMsApp.Invalidate();
                    SynchronizeWithMSAppLogCfg(itm);
                    OnValueChanged();
                }
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Checks every application-log row and adds each one to every config as an application
        /// log.
        /// </summary>
        private void btnMSAppSelectAll_Click(object sender, EventArgs e) {
            try {
                foreach (MyListItem itm in lstMsApp.Items.ToArray()) {
                    itm.CheckState = CheckState.Checked;
                    SynchronizeWithMSAppLogCfg(itm);
                }
                lstMsApp.Invalidate();
                OnValueChanged();
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Unchecks every application-log row, removing each log from every config.
        /// </summary>
        private void btnMSAppDeSelectAll_Click(object sender, EventArgs e) {
            try {
                foreach (MyListItem itm in lstMsApp.Items.ToArray()) {
                    itm.CheckState = CheckState.Unchecked;
                    SynchronizeWithMSAppLogCfg(itm);
                }
                lstMsApp.Invalidate();
                OnValueChanged();
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Same enable rule as the event log Add button.
        /// </summary>
        private void txtMSAppLog_TextChanged(object sender, EventArgs e) {
            btnMSAppAdd.Enabled = !string.IsNullOrEmpty(txtMSAppLog.Text);
        }

        /// <summary>
        /// Unlike btnAdd_Click, this path does no file-name check. The text is added as an
        /// application log to every config.
        /// </summary>
        private void btnMSAppAdd_Click(object sender, EventArgs e) {
            try {
                foreach (ILogsCfg cfgs in this.cfgs) {
                    cfgs.AddMsAppLog(txtMSAppLog.Text);
                }
                UpdateListForAllMsAppLogs();
                txtMSAppLog.Text = string.Empty;
                OnValueChanged();
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Enter in the application-log box runs the same code as the Add button.
        /// </summary>
        private void txtMSAppLog_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar == '\r') {
                btnMSAppAdd_Click(sender, e);
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// The application logs are only fetched from the host if the event log listing worked. The
        /// finally block puts the cursor back even when discovery throws.
        /// </summary>
        private void DiscoverLogs() {
            try {
                SetWaitCursor();
                bool discover = PopulateLogs();
                PopulateMsAppLogs(discover);
            } finally {
                SetDefaultCursor();
            }
        }

        /// <summary>
        /// Rebuilds both lists without a wait cursor, then sets the check box from one flag per
        /// config.
        /// </summary>
        private void PopulateControls() {
            bool discover = PopulateLogs();
            PopulateMsAppLogs(discover);
            CBControl.SetCheckBox(this.cfgs.Select(i => i.IgnoreLogNotFoundErrors).ToList(), chkIgnoreLogNotFoundErrors);
        }

        #region Event Logs

        /// <summary>
        /// Returns true only when the host's event log list came back. On any other path it falls
        /// back to the default names plus the configured logs, and returns false.
        /// </summary>
        private bool PopulateLogs() {
            lst.ClearItems();
            HostCfg selectedHostCfg = selectHostCtrl.GetSelectedHostCfg();
            if (selectedHostCfg != null) {
                try {
                    List<MyListItem> itemsToAdd = new List<MyListItem>();
                    List<string> logs = dats.IpcClient.GetEventLogList(selectedHostCfg, false);
                    foreach (string log in logs) {
                        itemsToAdd.Add(new MyListItem(log));
                    }

                    // Names are matched without case. For example, a config holding "Foo" that the
                    // host does not list gives an invalid "Foo" row, and UpdateListForAll below
                    // then gives that row its check state from the configs.
                    List<string> nonExistantConfiguredLogs = new List<string>();
                    foreach (ILogsCfg cfgs in this.cfgs) {
                        foreach (ILogCfg log in cfgs.ILogCfgs) {
                            if (!log.IsMsAppLog) {
                                bool found = false;
                                foreach (string s in logs) {
                                    if (string.Compare(s, log.Name, true) == 0) {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found) {
                                    nonExistantConfiguredLogs.Add(log.Name);
                                }
                            }
                        }
                    }
                    foreach (string s in nonExistantConfiguredLogs) {
                        itemsToAdd.Add(new MyListItem(s, CheckState.Unchecked, false));
                    }

                    lst.AddItems(itemsToAdd, true);
                    UpdateListForAll();
                    return true;
                } catch (Exception ex) {
                    // The host config chooses the outcome. OK retries the whole listing
                    // recursively, No shows the error, and any other result falls through to the
                    // defaults without a message.
                    DialogResult result = selectedHostCfg.HandleSecurityException(ex);
                    switch (result) {
                        case DialogResult.OK:
                            SetWaitCursor();
                            return PopulateLogs();
                        case DialogResult.No:
                            CBMessageBox.Show(ex);
                            break;
                    }
                }
            }
            // Reached when no host is selected or the listing failed and was not retried.
            AddDefaultLogsToList();
            UpdateListForAll();
            return false;
        }

        /// <summary>
        /// A fixed set of six common log names offered when the host cannot be asked.
        /// </summary>
        private void AddDefaultLogsToList() {
            lst.AddItems(new MyListItem[] {
                new MyListItem("Application"), 
                new MyListItem("System"), 
                new MyListItem("Security"), 
                new MyListItem("Directory Service"),
                new MyListItem("DNS Server"), 
                new MyListItem("File Replication Service")
            }, true);
        }


        /// <summary>
        /// The first pass adds rows for non-application logs in the configs that are not listed
        /// yet. The second pass gives each row one bool per config, in cfgs order, and lets
        /// GetCheckState turn them into a single state.
        /// </summary>
        void UpdateListForAll() {
            List<MyListItem> itemsToAdd = new List<MyListItem>();
            foreach (ILogsCfg cfgs in this.cfgs) {
                foreach (ILogCfg log in cfgs.ILogCfgs) {
                    if (!log.IsMsAppLog && !ListBoxContainsLog(log.Name, itemsToAdd)) {
                        itemsToAdd.Add(new MyListItem(log.Name));
                    }
                }
            }
            lst.AddItems(itemsToAdd, false);
            foreach (MyListItem itm in lst.Items.ToArray()) {
                List<bool> values = new List<bool>();
                foreach (ILogsCfg cfgs in this.cfgs) {
                    // ContainsLog is asked by name alone, without the application-log flag.
                    values.Add(cfgs.ContainsLog(itm.Log));
                }
                itm.CheckState = CBControl.GetCheckState(values);
            }
            lst.Invalidate();
        }

        /// <summary>
        /// Looks at both the current rows and the rows waiting to be added, so a log named in
        /// several configs, even with different case, gets only one row.
        /// </summary>
        private bool ListBoxContainsLog(string log, List<MyListItem> itemsToAdd) {
            foreach (MyListItem itm in lst.Items.ToArray()) {
                if (string.Compare(itm.Log, log, true) == 0) {
                    return true;
                }
            }
            foreach (MyListItem itm in itemsToAdd) {
                if (string.Compare(itm.Log, log, true) == 0) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checked adds the log to each config and Unchecked removes it. Any other state leaves the
        /// configs unchanged.
        /// </summary>
        private void SynchronizeWithEventLogCfg(MyListItem itm) {
            foreach (ILogsCfg cfgs in this.cfgs) {
                switch (itm.CheckState) {
                    case CheckState.Checked:
                        cfgs.AddLog(itm.Log);
                        break;
                    case CheckState.Unchecked:
                        cfgs.RemoveLog(itm.Log);
                        break;
                }
            }
        }
        #endregion

        #region Microsoft Applications

        /// <summary>
        /// The second argument to GetEventLogList asks for application logs. A failure here is
        /// shown directly, with no security-retry step, and the configured application logs are
        /// still listed.
        /// </summary>
        private void PopulateMsAppLogs(bool discover) {
            lstMsApp.ClearItems();
            HostCfg selectedHostCfg = selectHostCtrl.GetSelectedHostCfg();
            if (selectedHostCfg != null && discover) {
                try {
                    List<MyListItem> itemsToAdd = new List<MyListItem>();
                    List<string> logs = dats.IpcClient.GetEventLogList(selectedHostCfg, true);
                    foreach (string log in logs) {
                        itemsToAdd.Add(new MyListItem(log));
                    }

                    List<string> nonExistantConfiguredLogs = new List<string>();
                    foreach (ILogsCfg cfgs in this.cfgs) {
                        foreach (ILogCfg log in cfgs.ILogCfgs) {
                            if (log.IsMsAppLog) {
                                bool found = false;
                                foreach (string s in logs) {
                                    if (string.Compare(s, log.Name, true) == 0) {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found) {
                                    nonExistantConfiguredLogs.Add(log.Name);
                                }
                            }
                        }
                    }
                    foreach (string s in nonExistantConfiguredLogs) {
                        itemsToAdd.Add(new MyListItem(s, CheckState.Unchecked, false));
                    }

                    lstMsApp.AddItems(itemsToAdd, true);
                    UpdateListForAllMsAppLogs();
                } catch (Exception ex) {
                    CBMessageBox.Show(ex);
                    UpdateListForAllMsAppLogs();
                }
            } else {
                // Runs when no host is selected or the event log listing failed, so only the
                // configured application logs appear.
                UpdateListForAllMsAppLogs();
            }
        }

        /// <summary>
        /// Works like UpdateListForAll, but only for configs entries flagged as application logs,
        /// and applies the result to lstMsApp.
        /// </summary>
        void UpdateListForAllMsAppLogs() {
            List<MyListItem> itemsToAdd = new List<MyListItem>();
            foreach (ILogsCfg cfgs in this.cfgs) {
                foreach (ILogCfg log in cfgs.ILogCfgs) {
                    if (log.IsMsAppLog && !ListBoxContainsMsAppLog(log.Name, itemsToAdd)) {
                        itemsToAdd.Add(new MyListItem(log.Name));
                    }
                }
            }
            lstMsApp.AddItems(itemsToAdd, false);

            foreach (MyListItem itm in lstMsApp.Items.ToArray()) {
                List<bool> values = new List<bool>();
                foreach (ILogsCfg cfgs in this.cfgs) {
                    values.Add(cfgs.ContainsLog(itm.Log));
                }
                itm.CheckState = CBControl.GetCheckState(values);
            }
            lstMsApp.Invalidate();
        }

        /// <summary>
        /// Same duplicate check as ListBoxContainsLog, but over the application-log rows.
        /// </summary>
        private bool ListBoxContainsMsAppLog(string log, List<MyListItem> itemsToAdd) {
            foreach (MyListItem itm in lstMsApp.Items.ToArray()) {
                if (string.Compare(itm.Log, log, true) == 0) {
                    return true;
                }
            }
            foreach (MyListItem itm in itemsToAdd) {
                if (string.Compare(itm.Log, log, true) == 0) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adding uses AddMsAppLog so the entry is flagged as an application log. Removing uses the
        /// same RemoveLog call as the event log list.
        /// </summary>
        private void SynchronizeWithMSAppLogCfg(MyListItem itm) {
            foreach (ILogsCfg cfgs in this.cfgs) {
                switch (itm.CheckState) {
                    case CheckState.Checked:
                        cfgs.AddMsAppLog(itm.Log);
                        break;
                    case CheckState.Unchecked:
                        cfgs.RemoveLog(itm.Log);
                        break;
                }
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer container when there is one, then lets the base class release the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out two tab pages with matching controls (a list, Select All, De-Select All and an
        /// Add row) under the host picker, with the ignore check box below them. Both Add buttons
        /// start disabled until their text box has text.
        /// </summary>
        private void InitializeComponent() {
            this.lblLog = new Label();
            this.btnAdd = new Button();
            this.txtLog = new CBTextBox();
            this.btnDeSelectAll = new Button();
            this.btnSelectAll = new Button();
            this.lstMsApp = new CBListBoxCtrl();
            this.btnMSAppSelectAll = new Button();
            this.btnMSAppDeSelectAll = new Button();
            this.btnMSAppAdd = new Button();
            this.txtMSAppLog = new CBTextBox();
            this.lblMSAppLog = new Label();
            this.tabCtrl = new TabControl();
            this.tabPage1 = new TabPage();
            this.lst = new CBListBoxCtrl();
            this.tabPage2 = new TabPage();
            this.chkIgnoreLogNotFoundErrors = new CheckBox();
            this.selectHostCtrl = new SelectHostCtrl2();
            this.tabCtrl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblLog
            // 
            this.lblLog.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblLog.AutoSize = true;
            this.lblLog.BackColor = Color.Transparent;
            this.lblLog.Location = new Point(8, 269);
            this.lblLog.Name = "lblLog";
            this.lblLog.Size = new Size(46, 13);
            this.lblLog.TabIndex = 3;
            this.lblLog.Text = "&Add log:";
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnAdd.Enabled = false;
            this.btnAdd.Image = Resources.add;
            this.btnAdd.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnAdd.Location = new Point(288, 264);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(64, 24);
            this.btnAdd.TabIndex = 5;
            this.btnAdd.Text = "&Add";
            this.btnAdd.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // txtLog
            // 
            this.txtLog.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtLog.Location = new Point(64, 266);
            this.txtLog.Name = "txtLog";
            this.txtLog.Size = new Size(216, 20);
            this.txtLog.TabIndex = 4;
            this.txtLog.TextChanged += new EventHandler(this.txtLog_TextChanged);
            this.txtLog.KeyPress += new KeyPressEventHandler(this.txtLog_KeyPress);
            // 
            // btnDeSelectAll
            // 
            this.btnDeSelectAll.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnDeSelectAll.Image = Resources.check_box;
            this.btnDeSelectAll.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnDeSelectAll.Location = new Point(288, 32);
            this.btnDeSelectAll.Name = "btnDeSelectAll";
            this.btnDeSelectAll.Size = new Size(96, 24);
            this.btnDeSelectAll.TabIndex = 2;
            this.btnDeSelectAll.Text = "&De-Select All";
            this.btnDeSelectAll.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnDeSelectAll.Click += new EventHandler(this.btnDeSelectAll_Click);
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSelectAll.Image = Resources.check_box_checked;
            this.btnSelectAll.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnSelectAll.Location = new Point(288, 8);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new Size(96, 24);
            this.btnSelectAll.TabIndex = 1;
            this.btnSelectAll.Text = "&Select All";
            this.btnSelectAll.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnSelectAll.Click += new EventHandler(this.btnSelectAll_Click);
            // 
            // lstMsApp
            // 
            this.lstMsApp.AllowSorting = false;
            this.lstMsApp.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstMsApp.BorderStyle = BorderStyle.Fixed3D;
            this.lstMsApp.Location = new Point(8, 8);
            this.lstMsApp.Name = "lstMsApp";
            this.lstMsApp.SeparatorColor = Color.Silver;
            this.lstMsApp.ShowCustomizeSection = false;
            this.lstMsApp.Size = new Size(272, 280);
            this.lstMsApp.TabIndex = 0;
            this.lstMsApp.MouseClickedCell += new BinaryComponents.SuperList.ListControl.CellMouseClickedEventArgsHandler(this.lstMSApp_MouseClickedCell);
            // 
            // btnMSAppSelectAll
            // 
            this.btnMSAppSelectAll.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnMSAppSelectAll.Image = Resources.check_box_checked;
            this.btnMSAppSelectAll.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnMSAppSelectAll.Location = new Point(288, 8);
            this.btnMSAppSelectAll.Name = "btnMSAppSelectAll";
            this.btnMSAppSelectAll.Size = new Size(96, 24);
            this.btnMSAppSelectAll.TabIndex = 1;
            this.btnMSAppSelectAll.Text = "&Select All";
            this.btnMSAppSelectAll.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnMSAppSelectAll.Click += new EventHandler(this.btnMSAppSelectAll_Click);
            // 
            // btnMSAppDeSelectAll
            // 
            this.btnMSAppDeSelectAll.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnMSAppDeSelectAll.Image = Resources.check_box;
            this.btnMSAppDeSelectAll.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnMSAppDeSelectAll.Location = new Point(288, 32);
            this.btnMSAppDeSelectAll.Name = "btnMSAppDeSelectAll";
            this.btnMSAppDeSelectAll.Size = new Size(96, 24);
            this.btnMSAppDeSelectAll.TabIndex = 2;
            this.btnMSAppDeSelectAll.Text = "&De-Select All";
            this.btnMSAppDeSelectAll.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnMSAppDeSelectAll.Click += new EventHandler(this.btnMSAppDeSelectAll_Click);
            // 
            // btnMSAppAdd
            // 
            this.btnMSAppAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnMSAppAdd.Enabled = false;
            this.btnMSAppAdd.Image = Resources.add;
            this.btnMSAppAdd.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnMSAppAdd.Location = new Point(288, 296);
            this.btnMSAppAdd.Name = "btnMSAppAdd";
            this.btnMSAppAdd.Size = new Size(64, 24);
            this.btnMSAppAdd.TabIndex = 5;
            this.btnMSAppAdd.Text = "&Add";
            this.btnMSAppAdd.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnMSAppAdd.Click += new EventHandler(this.btnMSAppAdd_Click);
            // 
            // txtMSAppLog
            // 
            this.txtMSAppLog.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtMSAppLog.Location = new Point(64, 298);
            this.txtMSAppLog.Name = "txtMSAppLog";
            this.txtMSAppLog.Size = new Size(216, 20);
            this.txtMSAppLog.TabIndex = 4;
            this.txtMSAppLog.TextChanged += new EventHandler(this.txtMSAppLog_TextChanged);
            this.txtMSAppLog.KeyPress += new KeyPressEventHandler(this.txtMSAppLog_KeyPress);
            // 
            // lblMSAppLog
            // 
            this.lblMSAppLog.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblMSAppLog.AutoSize = true;
            this.lblMSAppLog.BackColor = Color.Transparent;
            this.lblMSAppLog.Location = new Point(8, 301);
            this.lblMSAppLog.Name = "lblMSAppLog";
            this.lblMSAppLog.Size = new Size(46, 13);
            this.lblMSAppLog.TabIndex = 3;
            this.lblMSAppLog.Text = "&Add log:";
            // 
            // tabCtrl
            // 
            this.tabCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabCtrl.Controls.Add(this.tabPage1);
            this.tabCtrl.Controls.Add(this.tabPage2);
            this.tabCtrl.Location = new Point(0, 48);
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new Size(400, 320);
            this.tabCtrl.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.lst);
            this.tabPage1.Controls.Add(this.btnSelectAll);
            this.tabPage1.Controls.Add(this.btnAdd);
            this.tabPage1.Controls.Add(this.lblLog);
            this.tabPage1.Controls.Add(this.txtLog);
            this.tabPage1.Controls.Add(this.btnDeSelectAll);
            this.tabPage1.Location = new Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(392, 294);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Event Logs";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // lst
            // 
            this.lst.AllowSorting = false;
            this.lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lst.BorderStyle = BorderStyle.Fixed3D;
            this.lst.Location = new Point(8, 8);
            this.lst.Name = "lst";
            this.lst.SeparatorColor = Color.Silver;
            this.lst.ShowCustomizeSection = false;
            this.lst.Size = new Size(272, 248);
            this.lst.TabIndex = 0;
            this.lst.MouseClickedCell += new BinaryComponents.SuperList.ListControl.CellMouseClickedEventArgsHandler(this.lst_MouseClickedCell);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.lstMsApp);
            this.tabPage2.Controls.Add(this.btnMSAppSelectAll);
            this.tabPage2.Controls.Add(this.btnMSAppAdd);
            this.tabPage2.Controls.Add(this.lblMSAppLog);
            this.tabPage2.Controls.Add(this.txtMSAppLog);
            this.tabPage2.Controls.Add(this.btnMSAppDeSelectAll);
            this.tabPage2.Location = new Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new Size(392, 294);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Microsoft Application Logs";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // chkIgnoreLogNotFoundErrors
            // 
            this.chkIgnoreLogNotFoundErrors.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.chkIgnoreLogNotFoundErrors.AutoSize = true;
            this.chkIgnoreLogNotFoundErrors.Location = new Point(12, 374);
            this.chkIgnoreLogNotFoundErrors.Name = "chkIgnoreLogNotFoundErrors";
            this.chkIgnoreLogNotFoundErrors.Size = new Size(150, 17);
            this.chkIgnoreLogNotFoundErrors.TabIndex = 1;
            this.chkIgnoreLogNotFoundErrors.Text = "Ignore &log not found errors";
            this.chkIgnoreLogNotFoundErrors.UseVisualStyleBackColor = true;
            this.chkIgnoreLogNotFoundErrors.CheckStateChanged += new EventHandler(this.chkIgnoreLogNotFoundErrors_CheckStateChanged);
            // 
            // selectHostCtrl
            // 
            this.selectHostCtrl.Location = new Point(0, 0);
            this.selectHostCtrl.Name = "selectHostCtrl";
            this.selectHostCtrl.ShowTest = false;
            this.selectHostCtrl.Size = new Size(400, 40);
            this.selectHostCtrl.TabIndex = 2;
            this.selectHostCtrl.Text = "&Servers/Workstations:";
            this.selectHostCtrl.ValueChanged += new SelectHostCtrl2.ValueChangedDelegate(this.selectHostCtrl_ValueChanged);
            this.selectHostCtrl.AssignClicked += new SelectHostCtrl2.AssignClickedDelegate(this.selectHostCtrl_AssignClicked);
            // 
            // LogsCtrl
            // 
            this.Controls.Add(this.selectHostCtrl);
            this.Controls.Add(this.chkIgnoreLogNotFoundErrors);
            this.Controls.Add(this.tabCtrl);
            this.Name = "LogsCtrl";
            this.Size = new Size(400, 400);
            this.tabCtrl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
