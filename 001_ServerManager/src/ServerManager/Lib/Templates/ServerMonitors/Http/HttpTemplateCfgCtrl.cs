/*
 * Lets the user edit one or more HTTP monitor template configurations at once through a WinForms
 * panel. Setting Values or Value stores the template list in the inherited cfgs. It keeps the
 * entries whose BaseCfg is an HttpTemplateCfg in typeCfgs, then fills every control from them
 * while the inherited initialized flag is cleared. After that, each control's change handler
 * copies its value into every entry of typeCfgs and calls OnValueChanged. The read-only URL box is
 * rebuilt from each template and the host chosen in selectHostCtrl. The host selector's Test
 * button runs an HttpMonitor for the single selected template against that host.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Http;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Web;

namespace ServerManager.Lib.Templates.ServerMonitors.Http
{
    public class HttpTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl, IStatus
    {
        /// <summary>
        /// The HTTP-specific views of the templates in cfgs, rebuilt by both value setters; every
        /// edit handler writes to all of them, so one change applies to the whole selection.
        /// </summary>
        private List<HttpTemplateCfg> typeCfgs = new List<HttpTemplateCfg>();

        #region Constructors

        public HttpTemplateCfgCtrl()
        {
            // Designer setup has to run first, because the lines below use selectHostCtrl and
            // cbxProtocol, which it creates.
            InitializeComponent();

            // These subscribe inherited handlers; InitializeComponent has already added
            // selectHostCtrl_ValueChanged to the same ValueChanged event, so both run on a host
            // change.
            selectHostCtrl.AssignClicked += new SelectHostCtrl2.AssignClickedDelegate(AssignClicked);
            selectHostCtrl.ValueChanged += new SelectHostCtrl2.ValueChangedDelegate(SelectedHostChanged);

            // Binding the enum values fills the drop-down in enum order and may raise
            // SelectedIndexChanged; that handler only updates the SSL check box unless initialized
            // is true.
            cbxProtocol.DataSource = Enum.GetValues(typeof(HttpProtocols));
        }

        #endregion

        #region Initialize

        public 
            override 
            void Initialize(Dats dats)
        {
            // The host selector needs the same dats as the base control before it can offer hosts,
            // so call Initialize before using the host list.
            base.Initialize(dats);

            selectHostCtrl.Initialize(dats);
        }

        #endregion

        #region Value

        /// <summary>
        /// Hidden from the designer so the list is only set at run time and never serialized into
        /// form code.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public
            override 
            List<TemplateCfg> Values
        {
            get
            {
                return cfgs;
            }
            set
            {
                // A null list becomes an empty one, so Value, PopulateControls and the handlers
                // never see a null cfgs.
                if (value == null)
                {
                    cfgs = new List<TemplateCfg>();
                }
                else
                {
                    cfgs = value;
                }

                // Templates whose BaseCfg is not an HttpTemplateCfg stay in cfgs (and reach
                // selectHostCtrl.SetValue) but no edit handler touches them.
                IEnumerable<HttpTemplateCfg> e = cfgs.Where(i => i.BaseCfg is HttpTemplateCfg).Select(i => i.BaseCfg as HttpTemplateCfg);

                typeCfgs = e.ToList();

                // With initialized false, the TextChanged and CheckStateChanged events fired while
                // filling the controls return at once. Filling therefore does not write values
                // back into the templates or raise OnValueChanged.
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public
            override 
            TemplateCfg Value
        {
            get
            {
                // Returns only the first template when several are loaded, or null when there are
                // none.
                if (cfgs != null && cfgs.Count > 0)
                {
                    return cfgs[0];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // A fresh single-entry list replaces any multi-selection; a null value leaves the
                // list empty and the controls are filled from no templates.
                cfgs = new List<TemplateCfg>();

                if (value != null)
                {
                    cfgs.Add(value);
                }

                IEnumerable<HttpTemplateCfg> e = cfgs.Where(i => i.BaseCfg is HttpTemplateCfg).Select(i => i.BaseCfg as HttpTemplateCfg);

                typeCfgs = e.ToList();

                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        #endregion

        #region Events

        #region Me

        private void TemplateCfgCtrl_Enter(object sender, System.EventArgs e)
        {
            // Switches off the main form's copy shortcut; the Leave handler below turns it back
            // on.
            MainFormHelper.IMainForm.EnableCopyKeyboardShortCut(false);
        }
        private void TemplateCfgCtrl_Leave(object sender, System.EventArgs e)
        {
            MainFormHelper.IMainForm.EnableCopyKeyboardShortCut(true);
        }

        #endregion
        #region cbxProtocol

        private void cbxProtocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs before the initialized check, so the SSL check box is enabled only while the
            // second HttpProtocols entry is selected, even during population.
            chkValidateSslCertificate.Enabled = cbxProtocol.SelectedIndex == 1;

            if (initialized == false)
            {
                return;
            }

            try
            {
                HttpProtocols value = (HttpProtocols)cbxProtocol.SelectedItem;

                foreach (HttpTemplateCfg cfg in typeCfgs)
                {
                    cfg.Protocol = value;
                }

                // The protocol is part of each template's URL, so the preview is rebuilt after the
                // new value is stored.
                PopulateURL();

                OnValueChanged(this, e);

            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion

        #region selectHostCtrl

        private void selectHostCtrl_ValueChanged(object sender, HostCfg hostCfg)
        {
            try
            {
                // Only the URL preview depends on the host, so nothing is written into the
                // templates here and the initialized flag is not checked.
                PopulateURL();
            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void selectHostCtrl_TestClicked(object sender, HostCfg hostCfg)
        {
            try
            {
                // A test needs a single template. With two or more HTTP templates selected, the
                // thrown message is shown by the catch block below.
                if (typeCfgs.Count > 1)
                {
                    throw new Exception(Resources.STR_SELECT_SINGLE_TEMPLATE);
                }

                SetWaitCursor();

                // Uses the first entry of cfgs; with an empty list this indexer throws, and the
                // catch block shows that error.
                TemplateCfg cfg = cfgs[0];

                // Runs one check against the host passed in by the selector, stamped with the
                // current time.
                MonitorResult result = new HttpMonitor(hostCfg, cfg, DateTime.Now, null).Execute(false, false, false);

                // A successful result goes to OnTestComplete; any other state is reported through
                // Status at Alert priority, without a message box.
                if (result.MonitorState == MonitorStates.OK)
                {
                    OnTestComplete(result, cfg, hostCfg);
                }
                else
                {
                    Status(Priority.Alert, result.Message);
                }
            }
            catch(Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            // Placed after the try/catch so the cursor is restored whether the test succeeded,
            // failed or threw.
            SetDefaultCursor();
        }

        #endregion

        #region txtPort

        private void txtPort_TextChanged(object sender, System.EventArgs e)
        {
            if (initialized == false)
            {
                return;
            }

            try
            {
                UInt16 iPort = 0;
                // Unparsable or out-of-range text leaves iPort at 0: "8080" gives 8080, while
                // "abc", "" and "70000" (above UInt16's 65535) all give 0.
                UInt16.TryParse(txtPort.Text, out iPort);

                // Port 0 is treated as no input, so the templates keep their previous port and no
                // change event is raised.
                if (iPort == 0) return;

                foreach (HttpTemplateCfg cfg in typeCfgs)
                {
                    cfg.Port = iPort;
                }

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion
        #region txtDocument

        private void txtDocument_TextChanged(object sender, EventArgs e)
        {
            if (initialized == false)
            {
                return;
            }

            try
            {
                // Only the stored value is normalised; the text box keeps what was typed. For
                // example, " index.html " is stored as "/index.html" and an empty box as "/".
                string s = txtDocument.Text.Trim();

                if (s.StartsWith("/") == false) s = "/" + s;

                foreach (HttpTemplateCfg cfg in typeCfgs)
                {
                    cfg.Document = s;
                }

                PopulateURL();

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion
        #region txtUser

        private void txtUser_TextChanged(object sender, EventArgs e)
        {
            if (initialized == false)
            {
                return;
            }

            try
            {
                // User name and password are stored exactly as typed, without trimming.
                foreach (HttpTemplateCfg cfg in typeCfgs)
                {
                    cfg.UserName = txtUser.Text;
                }

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        #endregion
        #region txtPswd

        private void txtPswd_TextChanged(object sender, EventArgs e)
        {
            if (initialized == false)
            {
                return;
            }

            try
            {
                foreach (HttpTemplateCfg cfg in typeCfgs)
                {
                    cfg.Password = txtPswd.Text;
                }

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion

        #region txtContains

        private void txtContains_TextChanged(object sender, System.EventArgs e)
        {
            if (initialized == false)
            {
                return;
            }

            try
            {
                foreach (HttpTemplateCfg cfg in typeCfgs)
                {
                    cfg.Contains = txtContains.Text;
                }

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion
        #region txtDoesNotContain

        private void txtDoesNotContain_TextChanged(object sender, System.EventArgs e)
        {
            if (initialized == false)
            {
                return;
            }

            try
            {
                foreach (HttpTemplateCfg cfg in typeCfgs)
                {
                    cfg.DoesNotContain = txtDoesNotContain.Text;
                }

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion

        #region chkMatchCase

        private void chkMatchCase_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (initialized == false)
            {
                return;
            }

            try
            {
                foreach (HttpTemplateCfg cfg in typeCfgs)
                {
                    // Only Checked and Unchecked are handled; Indeterminate matches neither case,
                    // so each template keeps its own MatchCase value.
                    switch (chkMatchCase.CheckState)
                    {
                        case CheckState.Unchecked:
                            cfg.MatchCase = false;
                            break;
                        case CheckState.Checked:
                            cfg.MatchCase = true;
                            break;
                    }
                }

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion
        #region chkUseRegEx

        private void chkUseRegEx_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (initialized == false)
            {
                return;
            }

            try
            {
                foreach (HttpTemplateCfg cfg in typeCfgs)
                {
                    // As with Match case, an Indeterminate state leaves every template's UseRegEx
                    // unchanged.
                    switch (chkUseRegEx.CheckState)
                    {
                        case CheckState.Unchecked:
                            cfg.UseRegEx = false;
                            break;
                        case CheckState.Checked:
                            cfg.UseRegEx = true;
                            break;
                    }
                }

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion

        #region chkIgnoreHttpResponseCode

        private void chkIgnoreHttpResponseCode_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (initialized == false)
            {
                return;
            }

            try
            {
                foreach (HttpTemplateCfg cfg in typeCfgs)
                {
                    // An Indeterminate state leaves IgnoreHttpResponseCode as it was in each
                    // template.
                    switch (chkIgnoreHttpResponseCode.CheckState)
                    {
                        case CheckState.Unchecked:
                            cfg.IgnoreHttpResponseCode = false;
                            break;
                        case CheckState.Checked:
                            cfg.IgnoreHttpResponseCode = true;
                            break;
                    }
                }

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion
        #region numTO

        private void numTO_TextChanged(object sender, EventArgs e)
        {
            if (initialized == false)
            {
                return;
            }

            try
            {
                int to;

                // Text that is not a whole number (for example "1.5" or empty) is ignored:
                // timeouts stay unchanged and no change event fires. Negative numbers are accepted
                // as typed.
                if (int.TryParse(numTO.Text, out to))
                {
                    foreach (HttpTemplateCfg cfg in typeCfgs)
                    {
                        cfg.Timeout = to;
                    }

                    OnValueChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        #endregion
        #region chkValidateSslCertificate

        private void chkValidateSslCertificate_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (initialized == false)
            {
                return;
            }

            try
            {
                foreach (HttpTemplateCfg cfg in typeCfgs)
                {
                    // An Indeterminate state leaves ValidateSslCertificate as it was in each
                    // template.
                    switch (chkValidateSslCertificate.CheckState)
                    {
                        case CheckState.Unchecked:
                            cfg.ValidateSslCertificate = false;
                            break;
                        case CheckState.Checked:
                            cfg.ValidateSslCertificate = true;
                            break;
                    }
                }

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion
        #region btnWebProxy

        private void btnWebProxy_Click(object sender, EventArgs e)
        {
            try
            {
                // The proxy dialog is shown modally, owned by this control, and receives the dats
                // passed to Initialize.
                WebProxyForm frm = new WebProxyForm(dats);
                frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion
        #endregion

        #region Helper Methods

        #region PopulateControls

        /// <summary>
        /// Each CBControl setter receives one value per HTTP template, in typeCfgs order, and
        /// decides how to show them in its control.
        /// </summary>
        private void PopulateControls()
        {
            CBControl.SetComboBox(typeCfgs.Select(i=> i.Protocol.ToString()).ToList(),cbxProtocol);

            CBControl.SetTextBox(typeCfgs.Select(i=> i.Port.ToString()).ToList(),txtPort);
            
            CBControl.SetTextBox(typeCfgs.Select(i=> i.Document).ToList(),txtDocument);

            CBControl.SetTextBox(typeCfgs.Select(i=> i.Timeout.ToString()).ToList(),numTO);

            CBControl.SetTextBox(typeCfgs.Select(i=> i.UserName).ToList(),txtUser);
            CBControl.SetTextBox(typeCfgs.Select(i=> i.Password).ToList(),txtPswd);
            
            CBControl.SetTextBox(typeCfgs.Select(i=> i.Contains).ToList(),txtContains);
            CBControl.SetTextBox(typeCfgs.Select(i=> i.DoesNotContain).ToList(),txtDoesNotContain);

            CBControl.SetCheckBox(typeCfgs.Select(i=> i.MatchCase).ToList(),chkMatchCase);
            CBControl.SetCheckBox(typeCfgs.Select(i=> i.UseRegEx).ToList(),chkUseRegEx);
            CBControl.SetCheckBox(typeCfgs.Select(i=> i.IgnoreHttpResponseCode).ToList(),chkIgnoreHttpResponseCode);
            CBControl.SetCheckBox(typeCfgs.Select(i=> i.ValidateSslCertificate).ToList(),chkValidateSslCertificate);

            // The URL is rebuilt after the other controls because it is computed from the
            // templates, not read from the controls.
            PopulateURL();

            // The host selector gets the full cfgs list, not only the HTTP templates.
            selectHostCtrl.SetValue(this.cfgs);
        }

        #endregion

        #region PopulateURL

        private void PopulateURL()
        {
            string hostName;

            try
            {
                // Any exception while reading the selected host, such as when no host is chosen,
                // falls through to the placeholder name below.
                hostName = selectHostCtrl.Value.Host;
            }
            catch
            {
                hostName = "SERVERNAME";
            }

            List<string> urls = new List<string>();

            // One URL per template, each built by the template itself from the host name; the text
            // box then shows the list through CBControl.SetTextBox.
            foreach (HttpTemplateCfg cfg in typeCfgs)
            {
                urls.Add(cfg.GetUrl(hostName));
            }

            CBControl.SetTextBox(urls, txtUrl);
        }

        #endregion

        #endregion

        #region Dispose

        protected override void Dispose( bool disposing ) 
        {
            // Disposes designer components only for explicit disposal, not for finalizer-driven
            // calls; the base class handles the child controls.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Designer generated code

        private System.ComponentModel.IContainer components;

        private ServerManager.Lib.Forms.CBTextBox txtDocument;
        private ServerManager.Lib.Forms.CBTextBox txtDoesNotContain;
        private ServerManager.Lib.Forms.CBTextBox txtContains;
        private System.Windows.Forms.Label lblPswd;
        private ServerManager.Lib.Forms.CBTextBox txtPswd;
        private System.Windows.Forms.Label lblUser;
        private ServerManager.Lib.Forms.CBTextBox txtUser;
        private System.Windows.Forms.Label lblContains;
        private System.Windows.Forms.Label lblDoesNotContain;
        private System.Windows.Forms.Label lblInfo2;
        private System.Windows.Forms.Label lblInfo3;
        private System.Windows.Forms.Label lblProtocol;
        private System.Windows.Forms.CheckBox chkUseRegEx;
        private System.Windows.Forms.CheckBox chkMatchCase;
        private System.Windows.Forms.Label lblTO2;
        private System.Windows.Forms.Label lblTO;
        private ServerManager.Lib.Forms.CBTextBox numTO;
        private System.Windows.Forms.ComboBox cbxProtocol;
        private System.Windows.Forms.Label lblDocument;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblColonSlashSlash;
        private ServerManager.Lib.Hosts.SelectHostCtrl2 selectHostCtrl;
        private System.Windows.Forms.Label lblUrl;
        /// <summary>
        /// Read-only preview that only PopulateURL writes to; it has no change handler.
        /// </summary>
        private ServerManager.Lib.Forms.CBTextBox txtUrl;
        private System.Windows.Forms.CheckBox chkIgnoreHttpResponseCode;
        private System.Windows.Forms.CheckBox chkValidateSslCertificate;
        private System.Windows.Forms.Button btnWebProxy;
        private System.Windows.Forms.Label lblPort;
        private ServerManager.Lib.Forms.CBTextBox txtPort;

        /// <summary>
        /// Creates and places the child controls and wires their change handlers. Because the
        /// handlers are wired here, they are in place before the constructor binds the protocol
        /// list or any value is set.
        /// </summary>
        private void InitializeComponent() 
        {
            this.txtDocument = new ServerManager.Lib.Forms.CBTextBox();
            this.txtDoesNotContain = new ServerManager.Lib.Forms.CBTextBox();
            this.txtContains = new ServerManager.Lib.Forms.CBTextBox();
            this.lblPswd = new System.Windows.Forms.Label();
            this.txtPswd = new ServerManager.Lib.Forms.CBTextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.txtUser = new ServerManager.Lib.Forms.CBTextBox();
            this.lblContains = new System.Windows.Forms.Label();
            this.lblDoesNotContain = new System.Windows.Forms.Label();
            this.lblInfo2 = new System.Windows.Forms.Label();
            this.lblInfo3 = new System.Windows.Forms.Label();
            this.lblProtocol = new System.Windows.Forms.Label();
            this.chkUseRegEx = new System.Windows.Forms.CheckBox();
            this.chkMatchCase = new System.Windows.Forms.CheckBox();
            this.lblTO2 = new System.Windows.Forms.Label();
            this.lblTO = new System.Windows.Forms.Label();
            this.numTO = new ServerManager.Lib.Forms.CBTextBox();
            this.cbxProtocol = new System.Windows.Forms.ComboBox();
            this.lblDocument = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblColonSlashSlash = new System.Windows.Forms.Label();
            this.selectHostCtrl = new ServerManager.Lib.Hosts.SelectHostCtrl2();
            this.lblUrl = new System.Windows.Forms.Label();
            this.txtUrl = new ServerManager.Lib.Forms.CBTextBox();
            this.chkIgnoreHttpResponseCode = new System.Windows.Forms.CheckBox();
            this.chkValidateSslCertificate = new System.Windows.Forms.CheckBox();
            this.btnWebProxy = new System.Windows.Forms.Button();
            this.lblPort = new System.Windows.Forms.Label();
            this.txtPort = new ServerManager.Lib.Forms.CBTextBox();
            this.SuspendLayout();
            // 
            // txtDocument
            // 
            this.txtDocument.Location = new System.Drawing.Point(104, 88);
            this.txtDocument.Name = "txtDocument";
            this.txtDocument.Size = new System.Drawing.Size(448, 20);
            this.txtDocument.TabIndex = 7;
            this.txtDocument.TextChanged += new System.EventHandler(this.txtDocument_TextChanged);
            // 
            // txtDoesNotContain
            // 
            this.txtDoesNotContain.Location = new System.Drawing.Point(264, 224);
            this.txtDoesNotContain.Name = "txtDoesNotContain";
            this.txtDoesNotContain.Size = new System.Drawing.Size(264, 20);
            this.txtDoesNotContain.TabIndex = 23;
            this.txtDoesNotContain.TextChanged += new System.EventHandler(this.txtDoesNotContain_TextChanged);
            // 
            // txtContains
            // 
            this.txtContains.Location = new System.Drawing.Point(264, 184);
            this.txtContains.Name = "txtContains";
            this.txtContains.Size = new System.Drawing.Size(264, 20);
            this.txtContains.TabIndex = 21;
            this.txtContains.TextChanged += new System.EventHandler(this.txtContains_TextChanged);
            // 
            // lblPswd
            // 
            this.lblPswd.AutoSize = true;
            this.lblPswd.Location = new System.Drawing.Point(21, 187);
            this.lblPswd.Name = "lblPswd";
            this.lblPswd.Size = new System.Drawing.Size(56, 13);
            this.lblPswd.TabIndex = 13;
            this.lblPswd.Text = "&Password:";
            // 
            // txtPswd
            // 
            this.txtPswd.Location = new System.Drawing.Point(80, 184);
            this.txtPswd.Name = "txtPswd";
            this.txtPswd.PasswordChar = '*';
            this.txtPswd.Size = new System.Drawing.Size(152, 20);
            this.txtPswd.TabIndex = 14;
            this.txtPswd.TextChanged += new System.EventHandler(this.txtPswd_TextChanged);
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(19, 163);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(58, 13);
            this.lblUser.TabIndex = 11;
            this.lblUser.Text = "&Username:";
            // 
            // txtUser
            // 
            this.txtUser.Location = new System.Drawing.Point(80, 160);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(152, 20);
            this.txtUser.TabIndex = 12;
            this.txtUser.TextChanged += new System.EventHandler(this.txtUser_TextChanged);
            // 
            // lblContains
            // 
            this.lblContains.AutoSize = true;
            this.lblContains.Location = new System.Drawing.Point(264, 168);
            this.lblContains.Name = "lblContains";
            this.lblContains.Size = new System.Drawing.Size(206, 13);
            this.lblContains.TabIndex = 20;
            this.lblContains.Text = "Verify the page &contains the following text:";
            // 
            // lblDoesNotContain
            // 
            this.lblDoesNotContain.AutoSize = true;
            this.lblDoesNotContain.Location = new System.Drawing.Point(264, 208);
            this.lblDoesNotContain.Name = "lblDoesNotContain";
            this.lblDoesNotContain.Size = new System.Drawing.Size(245, 13);
            this.lblDoesNotContain.TabIndex = 22;
            this.lblDoesNotContain.Text = "Verify the page &does not contain the following text:";
            // 
            // lblInfo2
            // 
            this.lblInfo2.AutoSize = true;
            this.lblInfo2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfo2.Location = new System.Drawing.Point(8, 144);
            this.lblInfo2.Name = "lblInfo2";
            this.lblInfo2.Size = new System.Drawing.Size(105, 14);
            this.lblInfo2.TabIndex = 10;
            this.lblInfo2.Text = "Login Information";
            // 
            // lblInfo3
            // 
            this.lblInfo3.AutoSize = true;
            this.lblInfo3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfo3.Location = new System.Drawing.Point(256, 144);
            this.lblInfo3.Name = "lblInfo3";
            this.lblInfo3.Size = new System.Drawing.Size(90, 14);
            this.lblInfo3.TabIndex = 19;
            this.lblInfo3.Text = "Page Validation";
            // 
            // lblProtocol
            // 
            this.lblProtocol.AutoSize = true;
            this.lblProtocol.Location = new System.Drawing.Point(8, 8);
            this.lblProtocol.Name = "lblProtocol";
            this.lblProtocol.Size = new System.Drawing.Size(46, 13);
            this.lblProtocol.TabIndex = 0;
            this.lblProtocol.Text = "&Protocol";
            // 
            // chkUseRegEx
            // 
            this.chkUseRegEx.AutoSize = true;
            this.chkUseRegEx.BackColor = System.Drawing.SystemColors.Control;
            this.chkUseRegEx.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkUseRegEx.Location = new System.Drawing.Point(360, 248);
            this.chkUseRegEx.Name = "chkUseRegEx";
            this.chkUseRegEx.Size = new System.Drawing.Size(144, 18);
            this.chkUseRegEx.TabIndex = 25;
            this.chkUseRegEx.Text = "Use &regular expressions";
            this.chkUseRegEx.UseVisualStyleBackColor = false;
            this.chkUseRegEx.CheckStateChanged += new System.EventHandler(this.chkUseRegEx_CheckStateChanged);
            // 
            // chkMatchCase
            // 
            this.chkMatchCase.AutoSize = true;
            this.chkMatchCase.BackColor = System.Drawing.SystemColors.Control;
            this.chkMatchCase.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkMatchCase.Location = new System.Drawing.Point(264, 248);
            this.chkMatchCase.Name = "chkMatchCase";
            this.chkMatchCase.Size = new System.Drawing.Size(88, 18);
            this.chkMatchCase.TabIndex = 24;
            this.chkMatchCase.Text = "&Match case";
            this.chkMatchCase.UseVisualStyleBackColor = false;
            this.chkMatchCase.CheckStateChanged += new System.EventHandler(this.chkMatchCase_CheckStateChanged);
            // 
            // lblTO2
            // 
            this.lblTO2.AutoSize = true;
            this.lblTO2.Location = new System.Drawing.Point(160, 235);
            this.lblTO2.Name = "lblTO2";
            this.lblTO2.Size = new System.Drawing.Size(63, 13);
            this.lblTO2.TabIndex = 18;
            this.lblTO2.Text = "milliseconds";
            // 
            // lblTO
            // 
            this.lblTO.AutoSize = true;
            this.lblTO.Location = new System.Drawing.Point(29, 235);
            this.lblTO.Name = "lblTO";
            this.lblTO.Size = new System.Drawing.Size(48, 13);
            this.lblTO.TabIndex = 16;
            this.lblTO.Text = "&Timeout:";
            // 
            // numTO
            // 
            this.numTO.Location = new System.Drawing.Point(80, 232);
            this.numTO.Name = "numTO";
            this.numTO.Size = new System.Drawing.Size(72, 20);
            this.numTO.TabIndex = 17;
            this.numTO.TextChanged += new System.EventHandler(this.numTO_TextChanged);
            // 
            // cbxProtocol
            // 
            this.cbxProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxProtocol.FormattingEnabled = true;
            this.cbxProtocol.Location = new System.Drawing.Point(8, 27);
            this.cbxProtocol.Name = "cbxProtocol";
            this.cbxProtocol.Size = new System.Drawing.Size(72, 21);
            this.cbxProtocol.TabIndex = 1;
            this.cbxProtocol.SelectedIndexChanged += new System.EventHandler(this.cbxProtocol_SelectedIndexChanged);
            // 
            // lblDocument
            // 
            this.lblDocument.AutoSize = true;
            this.lblDocument.Location = new System.Drawing.Point(42, 91);
            this.lblDocument.Name = "lblDocument";
            this.lblDocument.Size = new System.Drawing.Size(59, 13);
            this.lblDocument.TabIndex = 6;
            this.lblDocument.Text = "&Document:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(8, 216);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(33, 14);
            this.label1.TabIndex = 15;
            this.label1.Text = "Misc";
            // 
            // lblColonSlashSlash
            // 
            this.lblColonSlashSlash.AutoSize = true;
            this.lblColonSlashSlash.Location = new System.Drawing.Point(80, 32);
            this.lblColonSlashSlash.Name = "lblColonSlashSlash";
            this.lblColonSlashSlash.Size = new System.Drawing.Size(20, 13);
            this.lblColonSlashSlash.TabIndex = 2;
            this.lblColonSlashSlash.Text = "://";
            // 
            // selectHostCtrl
            // 
            this.selectHostCtrl.Location = new System.Drawing.Point(104, 8);
            this.selectHostCtrl.Name = "selectHostCtrl";
            this.selectHostCtrl.Size = new System.Drawing.Size(448, 40);
            this.selectHostCtrl.TabIndex = 3;
            this.selectHostCtrl.Text = "&Domain (e.g. www.yourdomain.com):";
            this.selectHostCtrl.ValueChanged += new ServerManager.Lib.Hosts.SelectHostCtrl2.ValueChangedDelegate(this.selectHostCtrl_ValueChanged);
            this.selectHostCtrl.TestClicked += new ServerManager.Lib.Hosts.SelectHostCtrl2.TestClickedDelegate(this.selectHostCtrl_TestClicked);
            // 
            // lblUrl
            // 
            this.lblUrl.AutoSize = true;
            this.lblUrl.Location = new System.Drawing.Point(69, 115);
            this.lblUrl.Name = "lblUrl";
            this.lblUrl.Size = new System.Drawing.Size(32, 13);
            this.lblUrl.TabIndex = 8;
            this.lblUrl.Text = "&URL:";
            // 
            // txtUrl
            // 
            this.txtUrl.Location = new System.Drawing.Point(104, 112);
            this.txtUrl.Name = "txtUrl";
            this.txtUrl.ReadOnly = true;
            this.txtUrl.Size = new System.Drawing.Size(448, 20);
            this.txtUrl.TabIndex = 9;
            // 
            // chkIgnoreHttpResponseCode
            // 
            this.chkIgnoreHttpResponseCode.AutoSize = true;
            this.chkIgnoreHttpResponseCode.BackColor = System.Drawing.SystemColors.Control;
            this.chkIgnoreHttpResponseCode.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkIgnoreHttpResponseCode.Location = new System.Drawing.Point(264, 272);
            this.chkIgnoreHttpResponseCode.Name = "chkIgnoreHttpResponseCode";
            this.chkIgnoreHttpResponseCode.Size = new System.Drawing.Size(259, 18);
            this.chkIgnoreHttpResponseCode.TabIndex = 26;
            this.chkIgnoreHttpResponseCode.Text = "Ignore &HTTP response code (e.g. Bad Request)";
            this.chkIgnoreHttpResponseCode.UseVisualStyleBackColor = false;
            this.chkIgnoreHttpResponseCode.CheckStateChanged += new System.EventHandler(this.chkIgnoreHttpResponseCode_CheckStateChanged);
            // 
            // chkValidateSslCertificate
            // 
            this.chkValidateSslCertificate.AutoSize = true;
            this.chkValidateSslCertificate.BackColor = System.Drawing.SystemColors.Control;
            this.chkValidateSslCertificate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkValidateSslCertificate.Location = new System.Drawing.Point(264, 296);
            this.chkValidateSslCertificate.Name = "chkValidateSslCertificate";
            this.chkValidateSslCertificate.Size = new System.Drawing.Size(143, 18);
            this.chkValidateSslCertificate.TabIndex = 27;
            this.chkValidateSslCertificate.Text = "Validate &SSL Certificate";
            this.chkValidateSslCertificate.UseVisualStyleBackColor = false;
            this.chkValidateSslCertificate.CheckStateChanged += new System.EventHandler(this.chkValidateSslCertificate_CheckStateChanged);
            // 
            // btnWebProxy
            // 
            this.btnWebProxy.Image = ServerManager.Lib.Properties.Resources.web_proxy;
            this.btnWebProxy.Location = new System.Drawing.Point(16, 280);
            this.btnWebProxy.Name = "btnWebProxy";
            this.btnWebProxy.Size = new System.Drawing.Size(144, 24);
            this.btnWebProxy.TabIndex = 28;
            this.btnWebProxy.Text = "Configure &Web Proxy...";
            this.btnWebProxy.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnWebProxy.UseVisualStyleBackColor = true;
            this.btnWebProxy.Click += new System.EventHandler(this.btnWebProxy_Click);
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(72, 67);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(29, 13);
            this.lblPort.TabIndex = 4;
            this.lblPort.Text = "&Port:";
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(104, 64);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(40, 20);
            this.txtPort.TabIndex = 5;
            this.txtPort.TextChanged += new System.EventHandler(this.txtPort_TextChanged);
            // 
            // HttpTemplateCfgCtrl
            // 
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.txtPort);
            this.Controls.Add(this.btnWebProxy);
            this.Controls.Add(this.chkValidateSslCertificate);
            this.Controls.Add(this.chkIgnoreHttpResponseCode);
            this.Controls.Add(this.txtUrl);
            this.Controls.Add(this.lblUrl);
            this.Controls.Add(this.selectHostCtrl);
            this.Controls.Add(this.lblColonSlashSlash);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblDocument);
            this.Controls.Add(this.cbxProtocol);
            this.Controls.Add(this.numTO);
            this.Controls.Add(this.lblTO2);
            this.Controls.Add(this.lblTO);
            this.Controls.Add(this.chkUseRegEx);
            this.Controls.Add(this.chkMatchCase);
            this.Controls.Add(this.lblProtocol);
            this.Controls.Add(this.lblInfo3);
            this.Controls.Add(this.lblInfo2);
            this.Controls.Add(this.lblDoesNotContain);
            this.Controls.Add(this.lblContains);
            this.Controls.Add(this.lblPswd);
            this.Controls.Add(this.txtPswd);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.txtUser);
            this.Controls.Add(this.txtContains);
            this.Controls.Add(this.txtDoesNotContain);
            this.Controls.Add(this.txtDocument);
            this.Name = "HttpTemplateCfgCtrl";
            this.Size = new System.Drawing.Size(552, 379);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
