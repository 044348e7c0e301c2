/*
 * Windows Forms editor for a ManageProcessCfg: the Value setter stores the config, points the host
 * selector at its data and fills the controls from it. Each control's change handler writes its
 * value back into cfg and calls OnValueChanged, but only once initialized is true, so the filling
 * done while Value is set never comes back as a user edit. The filename box holds just the saved
 * name until it is dropped down; it then fetches the process list of the chosen host over the IPC
 * client, or of the local machine when no host can be read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Actions.ManageProcess
{
    public class ManageProcessCfgCtrl : BaseActionCfgCtrl
    {
        /// <summary>
        /// Typed view of the edited config, set only by the Value setter; while it is null,
        /// PopulateControls does nothing.
        /// </summary>
        ManageProcessCfg cfg;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label lblFile;
        private CBTextBox txtArgs;
        private System.Windows.Forms.Label lblArgs;
        private System.Windows.Forms.CheckBox chkIsHostValid;
        private System.Windows.Forms.Label lblFileNameHelp;
        private System.Windows.Forms.Button btnArgs;
        private System.Windows.Forms.ComboBox cbxFileName;
        private System.Windows.Forms.Label lblFunction;
        private System.Windows.Forms.ComboBox cbxFunctions;
        private System.Windows.Forms.Panel pnlArgs;
        private CBTextBox txtMax;
        private System.Windows.Forms.Label lblaMax;
        private System.Windows.Forms.CheckBox chkInteract;
        private System.Windows.Forms.Label lblTargetHelp;
        private SelectHostCtrl2 selectHostCtrl;

        public ManageProcessCfgCtrl()
            : base()
        {
            InitializeComponent();
            cbxFunctions.DataSource = Enum.GetValues(typeof(ProcessFunction));
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseActionCfg Value
        {
            get { return cfg; }
            set
            {
                base.Value = value;
                cfg = (ManageProcessCfg)value;
                // Cleared during population because setting the checkbox, combo and text values
                // below raises their change handlers.
                initialized = false;

                selectHostCtrl.Initialize(cfg.ActionCfg.Dats);
                PopulateControls();

                initialized = true;
            }
        }

        private void chkUseAffectedHost_CheckedChanged(object sender, EventArgs e)
        {
            // Runs before the initialized check, so the host selector's enabled state follows the
            // checkbox during population too.
            selectHostCtrl.Enabled = chkIsHostValid.Checked;

            if (!initialized)
                return;

            try
            {
                cfg.IsHostValid = chkIsHostValid.Checked;
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void selectHostCtrl_ValueChanged(object sender, HostCfg hostCfg)
        {
            if (!initialized)
                return;

            try
            {
                SetWaitCursor();
                // A cleared selection stores host id 0. PopulateProcess then cuts the list back to
                // the saved name, so the next drop-down reloads processes for the new host.
                cfg.HostId = (hostCfg != null) ? hostCfg.Id : 0;
                PopulateProcess();
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            SetDefaultCursor();
        }

        private void cbxFunctions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The argument panel is disabled only for the item at index 1, and this is also
            // updated before the initialized check.
            pnlArgs.Enabled = (cbxFunctions.SelectedIndex != 1);

            if (!initialized)
                return;

            try
            {
                if (cbxFunctions.SelectedIndex >= 0)
                {
                    // Casts the list position to the enum; this matches because the list is
                    // Enum.GetValues in value order, and it holds while the members are numbered
                    // 0, 1, 2 without gaps.
                    cfg.Function = (ProcessFunction)cbxFunctions.SelectedIndex;
                    OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void cbxFileName_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                // Skipping equal text avoids marking the config changed when the box is set to the
                // name it already holds.
                if (cfg.FileName != cbxFileName.Text)
                {
                    cfg.FileName = cbxFileName.Text;
                    OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void cbxFileName_DropDown(object sender, EventArgs e)
        {
            PopulateProcesses();
        }

        private void txtArgs_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                if (cfg.Args != txtArgs.Text)
                {
                    cfg.Args = txtArgs.Text;
                    OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // Assigning Text raises cbxFileName_TextChanged, which stores the chosen file in
                // cfg.
                cbxFileName.Text = CBFile.GetExecutableFileName(cbxFileName.Text);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnArgs_Click(object sender, EventArgs e)
        {
            InsertTag(txtArgs, replacementTag);
        }

        private void txtMax_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                // The 20 is overwritten by TryParse; text that is empty, non-numeric, negative or
                // over 65535 leaves cfg.Max unchanged.
                UInt16 val = 20;

                if (UInt16.TryParse(txtMax.Text, out val))
                {
                    if (cfg.Max != val)
                    {
                        cfg.Max = val;
                        OnValueChanged();
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void chkInteract_CheckedChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                cfg.Interact = chkInteract.Checked;
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #region Methods

        protected override void PopulateControls()
        {
            if (cfg == null)
                return;

            chkIsHostValid.Checked = cfg.IsHostValid;
            // A host that cannot be resolved is ignored and the selector stays as it was; host id
            // 0 skips the lookup entirely.
            try
            {
                if (cfg.HostId > 0)
                    selectHostCtrl.Value = cfg.HostCfg;
            }
            catch (Exception) { }

            // Can raise cbxFunctions_SelectedIndexChanged, which sets the argument panel's enabled
            // state without writing to cfg, since initialized is still false.
            cbxFunctions.SelectedIndex = (int)cfg.Function;
            PopulateProcess();
            txtArgs.Text = cfg.Args;
            txtMax.Text = cfg.Max.ToString();
            chkInteract.Checked = cfg.Interact;
        }

        private void PopulateProcess()
        {
            cbxFileName.Items.Clear();
            if (!String.IsNullOrEmpty(cfg.FileName))
            {
                cbxFileName.Items.Add(cfg.FileName);
                cbxFileName.SelectedIndex = 0;
            }
        }

        private void PopulateProcesses()
        {
            try
            {
                // Fetches only while the list holds at most the saved name, so the remote call
                // happens once per host selection.
                if (cbxFileName.Items.Count <= 1)
                {
                    SetWaitCursor();
                    HostCfg hostCfg;

                    try
                    {
                        hostCfg = selectHostCtrl.Value;
                    }
                    catch (Exception)
                    {
                        // If the selector has no usable host, the process list comes from this
                        // machine.
                        hostCfg = new HostCfg(dats, Environment.MachineName);
                    }

                    try
                    {
                        SetWaitCursor();
                        cbxFileName.Items.AddRange(dats.IpcClient.GetProcessList(hostCfg).ToArray());
                    }
                    catch (Exception ex)
                    {
                        // OK retries the whole fetch; No rethrows to the outer catch, which shows
                        // the error; any other answer gives up quietly. The finally block still
                        // restores the cursor.
                        DialogResult ret = hostCfg.HandleSecurityException(ex);
                        if (ret == DialogResult.OK)
                            PopulateProcesses();
                        else if (ret == DialogResult.No)
                            throw;

                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            finally
            {
                SetDefaultCursor();
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Releases designer components only on an explicit dispose, then lets the base class
            // clean up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer layout. The argument panel and host selector both start disabled, and the
        /// function and checkbox handlers enable them. The events wired here are why handlers fire
        /// while Value fills the controls.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageProcessCfgCtrl));
            this.btnBrowse = new System.Windows.Forms.Button();
            this.lblFile = new System.Windows.Forms.Label();
            this.txtArgs = new CBTextBox();
            this.lblArgs = new System.Windows.Forms.Label();
            this.chkIsHostValid = new System.Windows.Forms.CheckBox();
            this.lblFileNameHelp = new System.Windows.Forms.Label();
            this.btnArgs = new System.Windows.Forms.Button();
            this.cbxFileName = new System.Windows.Forms.ComboBox();
            this.lblFunction = new System.Windows.Forms.Label();
            this.cbxFunctions = new System.Windows.Forms.ComboBox();
            this.pnlArgs = new System.Windows.Forms.Panel();
            this.lblTargetHelp = new System.Windows.Forms.Label();
            this.chkInteract = new System.Windows.Forms.CheckBox();
            this.txtMax = new CBTextBox();
            this.lblaMax = new System.Windows.Forms.Label();
            this.selectHostCtrl = new SelectHostCtrl2();
            this.pnlArgs.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Image = global::ServerManager.Lib.Properties.Resources.browse_folder;
            this.btnBrowse.Location = new System.Drawing.Point(504, 142);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(24, 24);
            this.btnBrowse.TabIndex = 6;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lblFile
            // 
            this.lblFile.AutoEllipsis = true;
            this.lblFile.AutoSize = true;
            this.lblFile.BackColor = System.Drawing.Color.Transparent;
            this.lblFile.Location = new System.Drawing.Point(26, 147);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(52, 13);
            this.lblFile.TabIndex = 4;
            this.lblFile.Text = "&Filename:";
            // 
            // txtArgs
            // 
            this.txtArgs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtArgs.Location = new System.Drawing.Point(88, 8);
            this.txtArgs.Name = "txtArgs";
            this.txtArgs.Size = new System.Drawing.Size(384, 20);
            this.txtArgs.TabIndex = 1;
            this.txtArgs.TextChanged += new System.EventHandler(this.txtArgs_TextChanged);
            // 
            // lblArgs
            // 
            this.lblArgs.AutoEllipsis = true;
            this.lblArgs.AutoSize = true;
            this.lblArgs.BackColor = System.Drawing.Color.Transparent;
            this.lblArgs.Location = new System.Drawing.Point(18, 11);
            this.lblArgs.Name = "lblArgs";
            this.lblArgs.Size = new System.Drawing.Size(60, 13);
            this.lblArgs.TabIndex = 0;
            this.lblArgs.Text = "&Arguments:";
            // 
            // chkIsHostValid
            // 
            this.chkIsHostValid.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkIsHostValid.Location = new System.Drawing.Point(88, 0);
            this.chkIsHostValid.Name = "chkIsHostValid";
            this.chkIsHostValid.Size = new System.Drawing.Size(376, 48);
            this.chkIsHostValid.TabIndex = 0;
            this.chkIsHostValid.Text = resources.GetString("chkIsHostValid.Text");
            this.chkIsHostValid.UseVisualStyleBackColor = true;
            this.chkIsHostValid.CheckedChanged += new System.EventHandler(this.chkUseAffectedHost_CheckedChanged);
            // 
            // lblFileNameHelp
            // 
            this.lblFileNameHelp.AutoEllipsis = true;
            this.lblFileNameHelp.BackColor = System.Drawing.Color.Transparent;
            this.lblFileNameHelp.Location = new System.Drawing.Point(88, 168);
            this.lblFileNameHelp.Name = "lblFileNameHelp";
            this.lblFileNameHelp.Size = new System.Drawing.Size(288, 32);
            this.lblFileNameHelp.TabIndex = 7;
            this.lblFileNameHelp.Text = "When executing a file on a remote computer the filename specified must be accessible from the remote computer.";
            // 
            // btnArgs
            // 
            this.btnArgs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnArgs.Location = new System.Drawing.Point(480, 6);
            this.btnArgs.Name = "btnArgs";
            this.btnArgs.Size = new System.Drawing.Size(48, 24);
            this.btnArgs.TabIndex = 2;
            this.btnArgs.Text = "<Var>";
            this.btnArgs.UseVisualStyleBackColor = true;
            this.btnArgs.Click += new System.EventHandler(this.btnArgs_Click);
            // 
            // cbxFileName
            // 
            this.cbxFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxFileName.FormattingEnabled = true;
            this.cbxFileName.Location = new System.Drawing.Point(88, 144);
            this.cbxFileName.Name = "cbxFileName";
            this.cbxFileName.Size = new System.Drawing.Size(409, 21);
            this.cbxFileName.Sorted = true;
            this.cbxFileName.TabIndex = 5;
            this.cbxFileName.DropDown += new System.EventHandler(this.cbxFileName_DropDown);
            this.cbxFileName.TextChanged += new System.EventHandler(this.cbxFileName_TextChanged);
            // 
            // lblFunction
            // 
            this.lblFunction.AutoSize = true;
            this.lblFunction.Location = new System.Drawing.Point(27, 115);
            this.lblFunction.Name = "lblFunction";
            this.lblFunction.Size = new System.Drawing.Size(51, 13);
            this.lblFunction.TabIndex = 2;
            this.lblFunction.Text = "&Function:";
            // 
            // cbxFunctions
            // 
            this.cbxFunctions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFunctions.FormattingEnabled = true;
            this.cbxFunctions.Location = new System.Drawing.Point(88, 112);
            this.cbxFunctions.Name = "cbxFunctions";
            this.cbxFunctions.Size = new System.Drawing.Size(112, 21);
            this.cbxFunctions.TabIndex = 3;
            this.cbxFunctions.SelectedIndexChanged += new System.EventHandler(this.cbxFunctions_SelectedIndexChanged);
            // 
            // pnlArgs
            // 
            this.pnlArgs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlArgs.Controls.Add(this.lblTargetHelp);
            this.pnlArgs.Controls.Add(this.chkInteract);
            this.pnlArgs.Controls.Add(this.txtMax);
            this.pnlArgs.Controls.Add(this.lblaMax);
            this.pnlArgs.Controls.Add(this.btnArgs);
            this.pnlArgs.Controls.Add(this.txtArgs);
            this.pnlArgs.Controls.Add(this.lblArgs);
            this.pnlArgs.Enabled = false;
            this.pnlArgs.Location = new System.Drawing.Point(0, 200);
            this.pnlArgs.Name = "pnlArgs";
            this.pnlArgs.Size = new System.Drawing.Size(528, 96);
            this.pnlArgs.TabIndex = 8;
            // 
            // lblTargetHelp
            // 
            this.lblTargetHelp.AutoEllipsis = true;
            this.lblTargetHelp.AutoSize = true;
            this.lblTargetHelp.Location = new System.Drawing.Point(104, 52);
            this.lblTargetHelp.Name = "lblTargetHelp";
            this.lblTargetHelp.Size = new System.Drawing.Size(314, 13);
            this.lblTargetHelp.TabIndex = 4;
            this.lblTargetHelp.Text = "* Server Manager Tray Icon must be installed on each target host";
            // 
            // chkInteract
            // 
            this.chkInteract.AutoSize = true;
            this.chkInteract.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkInteract.Location = new System.Drawing.Point(88, 32);
            this.chkInteract.Name = "chkInteract";
            this.chkInteract.Size = new System.Drawing.Size(125, 17);
            this.chkInteract.TabIndex = 3;
            this.chkInteract.Text = "&Interact with desktop";
            this.chkInteract.UseVisualStyleBackColor = true;
            this.chkInteract.CheckedChanged += new System.EventHandler(this.chkInteract_CheckedChanged);
            // 
            // txtMax
            // 
            this.txtMax.Location = new System.Drawing.Point(328, 72);
            this.txtMax.Name = "txtMax";
            this.txtMax.Size = new System.Drawing.Size(64, 20);
            this.txtMax.TabIndex = 6;
            this.txtMax.TextChanged += new System.EventHandler(this.txtMax_TextChanged);
            // 
            // lblaMax
            // 
            this.lblaMax.AutoSize = true;
            this.lblaMax.Location = new System.Drawing.Point(88, 75);
            this.lblaMax.Name = "lblaMax";
            this.lblaMax.Size = new System.Drawing.Size(229, 13);
            this.lblaMax.TabIndex = 5;
            this.lblaMax.Text = "&Maximum number of process to start per trigger:";
            // 
            // selectHostCtrl
            // 
            this.selectHostCtrl.Enabled = false;
            this.selectHostCtrl.Location = new System.Drawing.Point(88, 56);
            this.selectHostCtrl.Name = "selectHostCtrl";
            this.selectHostCtrl.ShowAssign = false;
            this.selectHostCtrl.ShowTest = false;
            this.selectHostCtrl.Size = new System.Drawing.Size(400, 40);
            this.selectHostCtrl.TabIndex = 1;
            this.selectHostCtrl.Text = "&Server/Workstation:";
            this.selectHostCtrl.ValueChanged += new SelectHostCtrl2.ValueChangedDelegate(this.selectHostCtrl_ValueChanged);
            // 
            // ManageProcessCfgCtrl
            // 
            this.Controls.Add(this.selectHostCtrl);
            this.Controls.Add(this.pnlArgs);
            this.Controls.Add(this.lblFunction);
            this.Controls.Add(this.cbxFunctions);
            this.Controls.Add(this.cbxFileName);
            this.Controls.Add(this.lblFileNameHelp);
            this.Controls.Add(this.chkIsHostValid);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.lblFile);
            this.Name = "ManageProcessCfgCtrl";
            this.Size = new System.Drawing.Size(528, 296);
            this.pnlArgs.ResumeLayout(false);
            this.pnlArgs.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
