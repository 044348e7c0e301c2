/*
 * Lets the user choose, edit, add, delete, test and save connection configurations, and returns
 * the one picked with Connect through Value. The constructors load the stored configs from
 * IpcServersDat. CreateLocalCfgs rebuilds them as new IpcServerCfg instances, and
 * PopulateIpcServers fills the name combo and selects an entry. Each selection change rebuilds
 * selectedCfgs, holding either one config or every config for the "(All)" entry, and
 * PopulateControls copies their values into the fields. The field handlers write edits back into
 * every entry of selectedCfgs; the initialized flag keeps programmatic filling from counting as an
 * edit, and Save validates the dirty configs and writes selectedCfgs back to IpcServersDat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Ipc.Client
{
    #region IpcServerConnectForm

    /// <summary>
    /// Summary description for IpcServerConnectForm.
    /// </summary>
    public class IpcServerConnectForm : Form
    {

        #region Fields

        /// <summary>
        /// Gate for the TextChanged and CheckStateChanged handlers. While false, changes made to
        /// the controls by code are not written into the configs. PopulateControls and
        /// PopulateIpcServers clear it, and the selection handler sets it again.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// The config chosen with Connect and exposed through Value. It stays null unless
        /// btnConnect_Click gets past validation.
        /// </summary>
        private IpcServerCfg selectedCfg = null;
        /// <summary>
        /// Config to reselect the next time PopulateIpcServers runs. Because CreateLocalCfgs
        /// replaces the instances, the match is made by Id, not by reference.
        /// </summary>
        private IpcServerCfg cfgToSelect = null;
        /// <summary>
        /// Working list of every config shown in the name combo. Deleting and adding change this
        /// list; Save writes nothing unless a config is dirty.
        /// </summary>
        private List<IpcServerCfg> cfgs = new List<IpcServerCfg>();
        /// <summary>
        /// The configs that the fields currently edit. It holds zero or one entry for a normal
        /// selection, or all of cfgs when "(All)" is chosen.
        /// </summary>
        private List<IpcServerCfg> selectedCfgs = new List<IpcServerCfg>();
        /// <summary>
        /// Combo entry that selects every config at once. PopulateIpcServers adds it only when
        /// there is more than one config.
        /// </summary>
        private const string ALL = "(All)";

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes the components, the help texts and the domain history.
        /// </summary>
        private IpcServerConnectForm()
        {
            // Designer setup must run first so the help controls and the domain combo exist before
            // they are used.
            InitializeComponent();
            // Help
            helpCtrlServerName.MessageText = Resources.STR_IPC_SERVER_CONNECT_SERVERNAME;
            helpCtrlUserName.MessageText = Resources.STR_IPC_SERVER_CONNECT_USERNAME;
            // Restores the saved domain history from the per-user file named by
            // SerializationFileName; FormClosing saves it again.
            cbxDomain.LoadState(SerializationFileName);
        }

        /// <summary>
        /// Opens the dialog on a given config. When cfg is null and no configs are stored, a blank
        /// config is added so the combo is never empty. A config with IsNew set is appended so it
        /// can be edited before it is saved. cfgToSelect makes PopulateIpcServers select cfg by Id.
        /// </summary>
        public IpcServerConnectForm(IpcServerCfg cfg) : this()
        {
            // Local
            cfgToSelect = cfg;
            // IpcServerCfg selected?
            cfgs = IpcServersDat.Items;
            if (cfg == null) { 
                if (cfgs.Count == 0)
                    cfgs.Add(new IpcServerCfg());
            }
            else if (cfg.IsNew)
                cfgs.Add(cfg);
            // Must run before PopulateIpcServers, because the combo is filled with the rebuilt
            // instances from cfgs.
            CreateLocalCfgs();
            PopulateIpcServers();
        }

        /// <summary>
        /// Same as the single-argument constructor, but also shows the exception's message in the
        /// red error label above the fields.
        /// </summary>
        public IpcServerConnectForm(IpcServerCfg cfg, Exception ex) : this(cfg)
        {
            // Show message
            lblError.Text = ex.Message;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Result of the dialog after Connect returned DialogResult.OK. After Cancel it is still
        /// null.
        /// </summary>
        public IpcServerCfg Value
        {
            get
            {
                return selectedCfg;
            }
        }

        #endregion Properties

        #region Methods

        #region Event Handlers

        /// <summary>
        /// Saves the domain history on every close. Any failure writing the file is swallowed, so
        /// closing is never blocked.
        /// </summary>
        private void IpcServerConnectForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                cbxDomain.SaveState(SerializationFileName);
            }
            catch (Exception)
            {
            }
        }

        #region Event Handlers

        /// <summary>
        /// Handles the Click event of the btnAdd control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Adds at most one unsaved config at a time. If one with IsNew already exists, it is
            // reset and selected instead of adding a second.
            try
            {
                IEnumerable<IpcServerCfg> cfgs = this.cfgs.Where(i => i.IsNew);
                // Default config?
                if(cfgs.Count() == 0)
                {
                    // No unsaved config exists yet: create one, mark it for reselection, and
                    // rebuild the list so it appears in the combo and gets selected.
                    IpcServerCfg cfg     = new IpcServerCfg();
                    cfg.Name             = "New Connection";
                    this.cfgs.Add(cfg);
                    // Select new
                    this.cfgToSelect    = cfg;
                    CreateLocalCfgs();
                    PopulateIpcServers();
                }
                else // Select new config
                {   
                    // Reuses the existing unsaved config. Its values are reset to defaults before
                    // the fields are refilled.
                    IpcServerCfg cfg        = cfgs.First();
                    cfg.SetDefaultValues();
                    cbxIpcServers.SelectedItem  = cfg;
                    // Calling the handler directly refreshes the fields even when the chosen item
                    // was already selected and no index change event fires.
                    cbxIpcServers_SelectedIndexChanged(sender, e);
                }
                // The new or reset config has not been saved, so Apply is enabled in both
                // branches.
                btnApply.Enabled        = true;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Handles the Click event of the btnDelete control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Deletion works only on a single selection; choosing "(All)" with several configs
                // ends in the NotSupportedException message.
                if (selectedCfgs.Count == 1) // Single
                {
                    // The config is removed from the local list and the combo rebuilt only when
                    // the helper returns true.
                    if (DeleteObjectHelper.DeleteIpcServer(null, selectedCfgs[0]) == true)
                    {
                        cfgs.Remove(selectedCfgs[0]);
                        CreateLocalCfgs();
                        PopulateIpcServers();
                    }
                }
                else // Multiple
                    throw new NotSupportedException();
                // Cbx
                cbxIpcServers_SelectedIndexChanged(null, null);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the cbxIpcServers control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cbxIpcServers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both combo events go through one handler, so selecting by code and picking in the UI
            // rebuild selectedCfgs the same way.
            cbxIpcServers_SelectionChangeCommitted(sender, e);
        }

        /// <summary>
        /// Handles the SelectionChangeCommitted event of the cbxIpcServers control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cbxIpcServers_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                string text     = cbxIpcServers.Text;
                selectedCfgs.Clear();
                // "(All)" switches the combo to DropDownList so its text cannot be typed over.
                // That keeps TextChanged from renaming configs while several are selected.
                if (text == ALL)
                {
                    cbxIpcServers.DropDownStyle     = ComboBoxStyle.DropDownList;
                    selectedCfgs.AddRange(cfgs);
                }
                else // Cbx
                {
                    // A single config uses DropDown so its name can be typed;
                    // cbxIpcServers_TextChanged then writes the typed text into the config's Name.
                    cbxIpcServers.DropDownStyle     = ComboBoxStyle.DropDown;
                    IpcServerCfg cfg            = cbxIpcServers.SelectedItem as IpcServerCfg;
                    if (cfg != null)
                        selectedCfgs.Add(cfg);
                }
                PopulateControls();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }        
            // Set even after an error, so later field edits are recorded.
            initialized = true;
        }

        /// <summary>
        /// Handles the TextChanged event of the cbxIpcServers control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cbxIpcServers_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                // Single, while it is the selected item or its name is typed (no item selected).
                // Picking another item sets that item's text before SelectedIndexChanged runs.
                if(selectedCfgs.Count == 1 && (cbxIpcServers.SelectedItem == null || cbxIpcServers.SelectedItem == selectedCfgs[0]))
                {
                    // Leading and trailing spaces are trimmed, so "  srv1 " is stored as "srv1".
                    // Unlike the other fields, Apply is enabled only if the rename actually left
                    // the config dirty.
                    selectedCfgs[0].Name    = cbxIpcServers.Text.Trim();
                    if (selectedCfgs[0].IsDirty)
                        btnApply.Enabled    = true;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }  
        }

        /// <summary>
        /// Handles the TextChanged event of the txtHost control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void txtHost_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                // Host, user name and domain are trimmed before they are stored, but the password
                // and key are stored exactly as typed, spaces included.
                foreach (var cfg in selectedCfgs)
                    cfg.Host    = txtHost.Text.Trim();

                btnApply.Enabled    = true;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the txtPort control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void txtPort_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                ushort port;
                // Only text that parses as 0 to 65535 is stored. "8080" sets Port to 8080, while
                // "70000", "-1" or an empty box leave every port unchanged and do not enable
                // Apply.
                if(ushort.TryParse(txtPort.Text, out port))
                {
                    foreach (var cfg in selectedCfgs)
                        cfg.Port            = port;

                    btnApply.Enabled        = true;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the txtUserName control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void txtUserName_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                foreach (var cfg in selectedCfgs)
                    cfg.User    = txtUserName.Text.Trim();

                btnApply.Enabled        = true;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the txtPassword control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                foreach (var cfg in selectedCfgs)
                    cfg.Pswd                = txtPassword.Text;

                btnApply.Enabled            = true;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the cbxDomain control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cbxDomain_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                foreach (var cfg in selectedCfgs)
                    cfg.Domain  = cbxDomain.Text.Trim();

                btnApply.Enabled        = true;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Pressing F1 opens the fixed help topic through CBHelpNavigator.
        /// </summary>
        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show(126);
        }

        /// <summary>
        /// Handles the CheckStateChanged event of the chkEncrypt control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void chkEncrypt_CheckStateChanged(object sender, EventArgs e)
        {
            // Runs before the initialized check so the key panel follows the check box even while
            // the fields are being filled. It is enabled for both Checked and Indeterminate.
            pnlEncrypt.Enabled  = chkEncrypt.CheckState != CheckState.Unchecked;
            if (!initialized)
                return;
            
            try
            {
                // An Indeterminate state matches neither case, so each config keeps its own
                // Encrypt value.
                foreach (var cfg in selectedCfgs)                    
                    switch (chkEncrypt.CheckState)
                    {
                        case CheckState.Unchecked:
                            {
                                cfg.Encrypt = false;
                                break;
                            }
                        case CheckState.Checked:
                            {
                                cfg.Encrypt = true;
                                break;
                            }
                    }

                btnApply.Enabled        = true;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtEncryptKey_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                foreach (var cfg in selectedCfgs)
                    cfg.EncryptKey  = txtEncryptKey.Text;

                btnApply.Enabled    = true;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Handles the Click event of the btnDefault control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            // Resets every selected config, then refills the fields. PopulateControls recomputes
            // Apply from IsDirty, so Apply is enabled only if the reset changed something.
            try
            {
                foreach (var cfg in selectedCfgs)
                    cfg.SetDefaultValues();

                PopulateControls();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            try
            {
                // Test needs exactly one config; the button is enabled only when selectedCfgs
                // holds one entry.
                if(selectedCfgs.Count > 1)
                    throw new Exception("Please select a single Service Connection.");

                // Refresh repaints at once so the wait cursor shows before the blocking validation
                // and test call.
                Cursor      = Cursors.WaitCursor;
                Refresh();
                // Validate
                selectedCfgs[0].ValidateConfiguration();

                // Tests the config as currently edited, without saving it first. The returned
                // message appears in a box, while any failure goes to the error label instead.
                IpcClient client        = new IpcClient(selectedCfgs[0], true);
                string message          = client.Test();
                // Remove errors
                lblError.Text       = null;
                CBMessageBox.ShowInformation(message);
            }
            catch (Exception ex)
            {
                lblError.Text       = ex.Message;
            }
            Cursor      = Cursors.Default;
        }

        /// <summary>
        /// Handles the Click event of the btnApply control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor      = Cursors.WaitCursor;
                Refresh();
                // Save(false) rebuilds and repopulates the list afterward, so the fields show the
                // saved instances.
                Save(false);
                btnApply.Enabled    = false;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            Cursor      = Cursors.Default;
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            try
            {   
                // Connect needs a single config, checked the same way as in btnTest_Click.
                if (selectedCfgs.Count > 1)
                    throw new Exception("Please select a single Service Connection.");
   
                Cursor      = Cursors.WaitCursor;
                Refresh();    
                // Validate
                selectedCfgs[0].ValidateConfiguration();
                // Connection RESULT
                selectedCfg = selectedCfgs[0];
                // Save
                Save(true);
                // Closes the dialog; the caller reads the chosen config from Value.
                DialogResult    = DialogResult.OK;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            Cursor      = Cursors.Default;
        }

        private void btnDefaultName_Click(object sender, EventArgs e)
        {
            try
            {
                // Each selected config's name is replaced by its ConfigurationString. With "(All)"
                // this renames every config.
                foreach(var cfg in selectedCfgs)
                    cfg.Name            = cfg.ConfigurationString;
                // Set to unsaved cfg
                cfgToSelect             = cbxIpcServers.SelectedItem as IpcServerCfg;
                // Repopulates so the combo shows the new names. When "(All)" is selected,
                // SelectedItem is a string, cfgToSelect becomes null, and the first unsaved config
                // or the first entry is selected instead.
                PopulateIpcServers();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion Event Handlers

        #endregion Event Handlers

        #region Utility

        #region Properties

        /// <summary>
        /// True when at least one selected config has unsaved changes. An empty selection gives
        /// false.
        /// </summary>
        private bool IsDirty
        {
            get
            {
                foreach (var cfg in selectedCfgs)
					if (cfg.IsDirty == true)
						return true;
                return false;
            }
        }

        /// <summary>
        /// Per-user file holding the domain combo's history, loaded in the constructor and saved on
        /// close.
        /// </summary>
        private string SerializationFileName
        {
            get
            {
                return FileSystemHelper.UserApplicationDataPath + "\\Domains.xml";
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Replaces each entry of cfgs with a new IpcServerCfg built from it and empties
        /// selectedCfgs. Anything that held a reference to an old instance must look the config up
        /// again, as PopulateIpcServers does by Id.
        /// </summary>
        private void CreateLocalCfgs()
        {
            // Set Cfgs to local
            List<IpcServerCfg> localCfgs    = cfgs.ToList();
            // cfgs is cleared and refilled in place rather than reassigned.
            cfgs.Clear();
            selectedCfgs.Clear();
            foreach (var cfg in localCfgs)
                cfgs.Add(new IpcServerCfg(cfg));
        }

        /// <summary>
        /// Populates the controls.
        /// </summary>
        private void PopulateControls()
        {
            // Turned off so filling the fields below does not mark the configs as edited through
            // the TextChanged handlers.
            initialized         = false;
            // Buttons
            btnApply.Enabled    = IsDirty;
            // Test and Connect need exactly one config, so they are disabled for an empty
            // selection and for "(All)".
            btnTest.Enabled = btnConnect.Enabled   = selectedCfgs.Count == 1;
            // Host
            CBControl.SetTextBox(selectedCfgs.Select(i => i.Host).ToList(), txtHost);
            CBControl.SetTextBox(selectedCfgs.Select(i => i.Port.ToString()).ToList(), txtPort);
            CBControl.SetTextBox(selectedCfgs.Select(i => i.User).ToList(), txtUserName);
            CBControl.SetTextBox(selectedCfgs.Select(i => i.Pswd).ToList(), txtPassword);
            CBControl.SetComboBox(selectedCfgs.Select(i => i.Domain).ToList(), cbxDomain);
            CBControl.SetCheckBox(selectedCfgs.Select(i => i.Encrypt).ToList(), chkEncrypt);
            CBControl.SetTextBox(selectedCfgs.Select(i => i.EncryptKey).ToList(), txtEncryptKey);
            // State
            initialized         = true;
            // Assume non dirty
            bool dirty          = false;
            // Apply follows whether any selected config is dirty once the fields are filled.
            foreach (var cfg in selectedCfgs)
                if (cfg.IsDirty)
                {
                    dirty       = true;
                    break;
                }
            btnApply.Enabled    = dirty;
        }

        /// <summary>
        /// Rebuilds the name combo from cfgs and picks the selection. Example: with three saved
        /// configs, none new and cfgToSelect null, the items are "(All)" plus the three configs, no
        /// match is found, and index 0 selects "(All)". With one config there is no "(All)" entry
        /// and index 0 is that config.
        /// </summary>
        private void PopulateIpcServers()
        {
            initialized                     = false;
            // Fill the combo box fresh each time
            cbxIpcServers.Items.Clear();
            // Reset Text - from HandleCreated triggering SelectedIndexChanged event
            cbxIpcServers.Text              = string.Empty;
            // Add the All item if we have more than 1
            if (cfgs.Count > 1)
                cbxIpcServers.Items.Add(ALL);
            // Populate the list
            cbxIpcServers.Items.AddRange(cfgs.ToArray());
            // With an empty list there is nothing to delete.
            btnDelete.Enabled               = cfgs.Count > 0;
            // Select Local New Cfg
            if (cfgToSelect == null)
            {
                // No requested config: prefer the first unsaved one so a freshly added connection
                // is shown.
                foreach (var item in cbxIpcServers.Items)
                {
                    IpcServerCfg cfg    = item as IpcServerCfg;
                    if (cfg != null && cfg.IsNew == true)
                    {
                        // Turned back on before assigning SelectedItem, so the selection events it
                        // raises can fill the fields.
                        initialized = true;
                        cbxIpcServers.SelectedItem  = cfg;
                        break;
                    }
                }
            }
            else // select selected cfg
            {
                foreach (var item in cbxIpcServers.Items)
                {
                    IpcServerCfg cfg    = item as IpcServerCfg;
                    // Matched by Id because CreateLocalCfgs has replaced the instance cfgToSelect
                    // points to.
                    if (cfg != null && cfg.Id == cfgToSelect.Id)
                    {
                        initialized = true;
                        cbxIpcServers.SelectedItem  = cfg;
                        break;
                    }
                }
            }
            // Fallback when no match is found; if "(All)" is present, index 0 selects every
            // config.
            if (cbxIpcServers.SelectedItem == null && cbxIpcServers.Items.Count > 0)
                cbxIpcServers.SelectedIndex         = 0;
        }

        /// <summary>
        /// Validates and stores the selected configs. It returns true on success, and on failure
        /// shows the error and returns false. isClosing skips rebuilding the list, since the dialog
        /// is about to close.
        /// </summary>
        private bool Save(bool isClosing)
        {
            IpcServerCfg invalidCfg     = null;
            bool remapped               = false;
            try
            {   
                // Determine if we need to save
                bool save               = false;
                // A config whose name equals the combo text becomes the one reselected after the
                // reload.
                foreach (var cfg in selectedCfgs)
                {
                    // Set connection to selected cfg
                    if (String.Compare(cfg.Name, cbxIpcServers.Text) == 0)
                        cfgToSelect     = cfg;
                    if (cfg.IsDirty)
                    {
                        save            = true;
                        invalidCfg      = cfg;
                        // Validate config
                        try 
                        { 
                            // Only dirty configs are validated. The first one that fails stops the
                            // save, and its name is appended to the error message.
                            cfg.ValidateConfiguration(); 
                        }
                        catch (Exception ex)
                        {
                            remapped    = !selectedCfgs.Contains(cfg);
                            throw new Exception(string.Format("{0}\r\n\r\nService Connection: {1}", ex.Message, cfg.Name));
                        }
                    }
                }
                // Save by replacing all cfgs with selected
                if (save)
                    IpcServersDat.Instance.SetItems(selectedCfgs, true);
                // Reload Cfgs
                if (!isClosing)
                {
                    // The reload runs only after a successful save; on failure the current
                    // instances and their edits are kept.
                    CreateLocalCfgs();
                    PopulateIpcServers();
                }
                return true;
            }
            catch (Exception ex)
            {
                // Reset to selected cfg
                if (invalidCfg != null && remapped == true)
                    cbxIpcServers.SelectedItem  = invalidCfg;
                // Show exception
                CBMessageBox.Show(ex);
                return false;
            }
        }

        #endregion Methods

        #endregion Utility

        #endregion Methods

        #region Disposable

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container and the components it holds, such as the tool tip,
            // before the base form releases the controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion Disposable

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IpcServerConnectForm));
            this.lblHost = new System.Windows.Forms.Label();
            this.lblPort = new System.Windows.Forms.Label();
            this.lblPswd = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblError = new System.Windows.Forms.Label();
            this.btnDefault = new System.Windows.Forms.Button();
            this.btnConnect = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblDomain = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.pnl = new System.Windows.Forms.Panel();
            this.btnDefaultName = new System.Windows.Forms.Button();
            this.pnlEncrypt = new System.Windows.Forms.Panel();
            this.txtEncryptKey = new ServerManager.Lib.Forms.CBTextBox();
            this.lblEncryptKey = new System.Windows.Forms.Label();
            this.chkEncrypt = new System.Windows.Forms.CheckBox();
            this.helpCtrlUserName = new EvriVio.Forms.CBPopupHelpCtrl();
            this.helpCtrlServerName = new EvriVio.Forms.CBPopupHelpCtrl();
            this.btnTest = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.cbxIpcServers = new System.Windows.Forms.ComboBox();
            this.cbxDomain = new ServerManager.Lib.Forms.CBComboBox();
            this.line = new ServerManager.Lib.Forms.LineControl();
            this.txtHost = new ServerManager.Lib.Forms.CBTextBox();
            this.txtPort = new ServerManager.Lib.Forms.CBTextBox();
            this.txtPassword = new ServerManager.Lib.Forms.CBTextBox();
            this.txtUserName = new ServerManager.Lib.Forms.CBTextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.hdrCtrl = new ServerManager.Lib.Forms.FormHeaderCtrl();
            this.pnl.SuspendLayout();
            this.pnlEncrypt.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblHost
            // 
            this.lblHost.AutoSize = true;
            this.lblHost.Location = new System.Drawing.Point(68, 35);
            this.lblHost.Name = "lblHost";
            this.lblHost.Size = new System.Drawing.Size(70, 13);
            this.lblHost.TabIndex = 4;
            this.lblHost.Text = "&Server name:";
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(85, 59);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(52, 13);
            this.lblPort.TabIndex = 6;
            this.lblPort.Text = "TCP &port:";
            // 
            // lblPswd
            // 
            this.lblPswd.AutoSize = true;
            this.lblPswd.Location = new System.Drawing.Point(82, 107);
            this.lblPswd.Name = "lblPswd";
            this.lblPswd.Size = new System.Drawing.Size(56, 13);
            this.lblPswd.TabIndex = 11;
            this.lblPswd.Text = "&Password:";
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(80, 83);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(58, 13);
            this.lblUser.TabIndex = 9;
            this.lblUser.Text = "&Username:";
            // 
            // lblError
            // 
            this.lblError.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblError.AutoEllipsis = true;
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(0, 72);
            this.lblError.Name = "lblError";
            this.lblError.Padding = new System.Windows.Forms.Padding(16, 0, 16, 0);
            this.lblError.Size = new System.Drawing.Size(538, 56);
            this.lblError.TabIndex = 1;
            this.lblError.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDefault
            // 
            this.btnDefault.Location = new System.Drawing.Point(253, 54);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new System.Drawing.Size(64, 24);
            this.btnDefault.TabIndex = 8;
            this.btnDefault.Text = "&Default";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // btnConnect
            // 
            this.btnConnect.Enabled = false;
            this.btnConnect.Location = new System.Drawing.Point(360, 248);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(80, 24);
            this.btnConnect.TabIndex = 20;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(448, 248);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 21;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblDomain
            // 
            this.lblDomain.AutoSize = true;
            this.lblDomain.Location = new System.Drawing.Point(92, 131);
            this.lblDomain.Name = "lblDomain";
            this.lblDomain.Size = new System.Drawing.Size(46, 13);
            this.lblDomain.TabIndex = 13;
            this.lblDomain.Text = "&Domain:";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(45, 11);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(93, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "&Connection name:";
            // 
            // pnl
            // 
            this.pnl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnl.Controls.Add(this.btnDefaultName);
            this.pnl.Controls.Add(this.pnlEncrypt);
            this.pnl.Controls.Add(this.chkEncrypt);
            this.pnl.Controls.Add(this.helpCtrlUserName);
            this.pnl.Controls.Add(this.helpCtrlServerName);
            this.pnl.Controls.Add(this.btnTest);
            this.pnl.Controls.Add(this.btnApply);
            this.pnl.Controls.Add(this.btnDelete);
            this.pnl.Controls.Add(this.btnAdd);
            this.pnl.Controls.Add(this.cbxIpcServers);
            this.pnl.Controls.Add(this.lblName);
            this.pnl.Controls.Add(this.cbxDomain);
            this.pnl.Controls.Add(this.lblDomain);
            this.pnl.Controls.Add(this.btnCancel);
            this.pnl.Controls.Add(this.line);
            this.pnl.Controls.Add(this.btnConnect);
            this.pnl.Controls.Add(this.btnDefault);
            this.pnl.Controls.Add(this.txtHost);
            this.pnl.Controls.Add(this.txtPort);
            this.pnl.Controls.Add(this.lblPort);
            this.pnl.Controls.Add(this.lblPswd);
            this.pnl.Controls.Add(this.txtPassword);
            this.pnl.Controls.Add(this.lblUser);
            this.pnl.Controls.Add(this.txtUserName);
            this.pnl.Controls.Add(this.lblHost);
            this.pnl.Location = new System.Drawing.Point(0, 128);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(538, 277);
            this.pnl.TabIndex = 0;
            // 
            // btnDefaultName
            // 
            this.btnDefaultName.Image = global::ServerManager.Lib.Properties.Resources.rename;
            this.btnDefaultName.Location = new System.Drawing.Point(152, 248);
            this.btnDefaultName.Name = "btnDefaultName";
            this.btnDefaultName.Size = new System.Drawing.Size(112, 24);
            this.btnDefaultName.TabIndex = 18;
            this.btnDefaultName.Text = "&Generate Name";
            this.btnDefaultName.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip(this.btnDefaultName, "Rename");
            this.btnDefaultName.UseVisualStyleBackColor = true;
            this.btnDefaultName.Click += new System.EventHandler(this.btnDefaultName_Click);
            // 
            // pnlEncrypt
            // 
            this.pnlEncrypt.Controls.Add(this.txtEncryptKey);
            this.pnlEncrypt.Controls.Add(this.lblEncryptKey);
            this.pnlEncrypt.Enabled = false;
            this.pnlEncrypt.Location = new System.Drawing.Point(109, 176);
            this.pnlEncrypt.Name = "pnlEncrypt";
            this.pnlEncrypt.Size = new System.Drawing.Size(208, 24);
            this.pnlEncrypt.TabIndex = 16;
            // 
            // txtEncryptKey
            // 
            this.txtEncryptKey.Location = new System.Drawing.Point(40, 0);
            this.txtEncryptKey.Name = "txtEncryptKey";
            this.txtEncryptKey.Size = new System.Drawing.Size(168, 20);
            this.txtEncryptKey.TabIndex = 1;
            this.txtEncryptKey.TextChanged += new System.EventHandler(this.txtEncryptKey_TextChanged);
            // 
            // lblEncryptKey
            // 
            this.lblEncryptKey.AutoSize = true;
            this.lblEncryptKey.Location = new System.Drawing.Point(1, 3);
            this.lblEncryptKey.Name = "lblEncryptKey";
            this.lblEncryptKey.Size = new System.Drawing.Size(28, 13);
            this.lblEncryptKey.TabIndex = 0;
            this.lblEncryptKey.Text = "&Key:";
            // 
            // chkEncrypt
            // 
            this.chkEncrypt.AutoSize = true;
            this.chkEncrypt.Location = new System.Drawing.Point(149, 152);
            this.chkEncrypt.Name = "chkEncrypt";
            this.chkEncrypt.Size = new System.Drawing.Size(103, 17);
            this.chkEncrypt.TabIndex = 15;
            this.chkEncrypt.Text = "&Encrypt packets";
            this.chkEncrypt.UseVisualStyleBackColor = true;
            this.chkEncrypt.CheckStateChanged += new System.EventHandler(this.chkEncrypt_CheckStateChanged);
            // 
            // helpCtrlUserName
            // 
            this.helpCtrlUserName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("helpCtrlUserName.BackgroundImage")));
            this.helpCtrlUserName.F1HelpText = "";
            this.helpCtrlUserName.Location = new System.Drawing.Point(325, 82);
            this.helpCtrlUserName.Name = "helpCtrlUserName";
            this.helpCtrlUserName.Size = new System.Drawing.Size(16, 16);
            this.helpCtrlUserName.TabIndex = 27;
            this.helpCtrlUserName.TitleText = "Username, Password and Domain";
            // 
            // helpCtrlServerName
            // 
            this.helpCtrlServerName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("helpCtrlServerName.BackgroundImage")));
            this.helpCtrlServerName.F1HelpText = "";
            this.helpCtrlServerName.Location = new System.Drawing.Point(325, 34);
            this.helpCtrlServerName.Name = "helpCtrlServerName";
            this.helpCtrlServerName.Size = new System.Drawing.Size(16, 16);
            this.helpCtrlServerName.TitleText = "Server Name and Port";
            // 
            // btnTest
            // 
            this.btnTest.Enabled = false;
            this.btnTest.Image = global::ServerManager.Lib.Properties.Resources.test;
            this.btnTest.Location = new System.Drawing.Point(8, 248);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(80, 24);
            this.btnTest.TabIndex = 17;
            this.btnTest.Text = "&Test";
            this.btnTest.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // btnApply
            // 
            this.btnApply.Enabled = false;
            this.btnApply.Image = global::ServerManager.Lib.Properties.Resources.save;
            this.btnApply.Location = new System.Drawing.Point(272, 248);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(80, 24);
            this.btnApply.TabIndex = 19;
            this.btnApply.Text = "Apply";
            this.btnApply.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Image = global::ServerManager.Lib.Properties.Resources.delete;
            this.btnDelete.Location = new System.Drawing.Point(461, 6);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(32, 24);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip(this.btnDelete, "Remove the selected connection");
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Image = global::ServerManager.Lib.Properties.Resources.service_add_connection;
            this.btnAdd.Location = new System.Drawing.Point(429, 6);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(32, 24);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip(this.btnAdd, "Create a new connection");
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // cbxIpcServers
            // 
            this.cbxIpcServers.Location = new System.Drawing.Point(149, 8);
            this.cbxIpcServers.Name = "cbxIpcServers";
            this.cbxIpcServers.Size = new System.Drawing.Size(274, 21);
            this.cbxIpcServers.TabIndex = 1;
            this.cbxIpcServers.SelectedIndexChanged += new System.EventHandler(this.cbxIpcServers_SelectedIndexChanged);
            this.cbxIpcServers.SelectionChangeCommitted += new System.EventHandler(this.cbxIpcServers_SelectionChangeCommitted);
            this.cbxIpcServers.TextChanged += new System.EventHandler(this.cbxIpcServers_TextChanged);
            // 
            // cbxDomain
            // 
            this.cbxDomain.FormattingEnabled = true;
            this.cbxDomain.Location = new System.Drawing.Point(149, 128);
            this.cbxDomain.Name = "cbxDomain";
            this.cbxDomain.Size = new System.Drawing.Size(168, 21);
            this.cbxDomain.TabIndex = 14;
            this.cbxDomain.TextChanged += new System.EventHandler(this.cbxDomain_TextChanged);
            // 
            // line
            // 
            this.line.Location = new System.Drawing.Point(8, 240);
            this.line.Name = "line";
            this.line.Size = new System.Drawing.Size(520, 2);
            this.line.TabIndex = 26;
            // 
            // txtHost
            // 
            this.txtHost.Location = new System.Drawing.Point(149, 32);
            this.txtHost.Name = "txtHost";
            this.txtHost.Size = new System.Drawing.Size(168, 20);
            this.txtHost.TabIndex = 5;
            this.txtHost.TextChanged += new System.EventHandler(this.txtHost_TextChanged);
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(149, 56);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(96, 20);
            this.txtPort.TabIndex = 7;
            this.txtPort.TextChanged += new System.EventHandler(this.txtPort_TextChanged);
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(149, 104);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(168, 20);
            this.txtPassword.TabIndex = 12;
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(149, 80);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(168, 20);
            this.txtUserName.TabIndex = 10;
            this.txtUserName.TextChanged += new System.EventHandler(this.txtUserName_TextChanged);
            // 
            // hdrCtrl
            // 
            this.hdrCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hdrCtrl.BackColor = System.Drawing.Color.White;
            this.hdrCtrl.Detail = "Use the controls below to select and/or create the connection settings necessary " +
                "to connect to the EvriVio Server Manager Service.";
            this.hdrCtrl.Location = new System.Drawing.Point(0, 0);
            this.hdrCtrl.Name = "hdrCtrl";
            this.hdrCtrl.Size = new System.Drawing.Size(538, 72);
            this.hdrCtrl.TabStop = true;
            this.hdrCtrl.Text = "Specify the connection settings for the EvriVio Server Manager Service";
            // 
            // IpcServerConnectForm
            // 
            this.AcceptButton = this.btnConnect;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(538, 405);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.hdrCtrl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IpcServerConnectForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Connect to Service";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.IpcServerConnectForm_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
            this.pnl.ResumeLayout(false);
            this.pnl.PerformLayout();
            this.pnlEncrypt.ResumeLayout(false);
            this.pnlEncrypt.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion Windows Form Designer generated code

        #region Fields

        /// <summary>
        /// Container created in InitializeComponent for non-control components; Dispose releases
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label lblHost;
        private ServerManager.Lib.Forms.CBTextBox txtPort;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.Label lblPswd;
        private ServerManager.Lib.Forms.CBTextBox txtPassword;
        private System.Windows.Forms.Label lblUser;
        private ServerManager.Lib.Forms.CBTextBox txtUserName;
        private ServerManager.Lib.Forms.CBTextBox txtHost;
        /// <summary>
        /// Red label for the messages from the constructor and from Test failures.
        /// </summary>
        private System.Windows.Forms.Label lblError;
        private System.Windows.Forms.Button btnDefault;
        private System.Windows.Forms.Button btnConnect;
        private ServerManager.Lib.Forms.LineControl line;
        /// <summary>
        /// Its DialogResult is Cancel, so it closes the dialog and Value stays null.
        /// </summary>
        private System.Windows.Forms.Button btnCancel;
        private ServerManager.Lib.Forms.CBComboBox cbxDomain;
        private System.Windows.Forms.Label lblDomain;
        /// <summary>
        /// Name combo holding IpcServerCfg items and possibly the "(All)" string. Its text doubles
        /// as the editable name of a single selected config.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxIpcServers;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Panel pnl;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnAdd;
        /// <summary>
        /// Starts disabled; edits enable it, and PopulateControls sets it from the dirty state.
        /// </summary>
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnTest;
        private ServerManager.Lib.Forms.FormHeaderCtrl hdrCtrl;
        private EvriVio.Forms.CBPopupHelpCtrl helpCtrlServerName;
        private EvriVio.Forms.CBPopupHelpCtrl helpCtrlUserName;
        private System.Windows.Forms.Label lblEncryptKey;
        /// <summary>
        /// Its state is written into each selected config's Encrypt flag, and it also enables the
        /// key panel.
        /// </summary>
        private System.Windows.Forms.CheckBox chkEncrypt;
        /// <summary>
        /// Holds the key label and box, enabled only while encryption is not unchecked.
        /// </summary>
        private System.Windows.Forms.Panel pnlEncrypt;
        private ServerManager.Lib.Forms.CBTextBox txtEncryptKey;
        private System.Windows.Forms.Button btnDefaultName;
        private System.Windows.Forms.ToolTip toolTip;

        #endregion Fields
    }

    #endregion IpcServerConnectForm
}
