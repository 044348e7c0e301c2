/*
 * Edits email monitor settings for one or more templates at once: SMTP sending, POP3 or IMAP
 * receiving, a test address and a timeout. Setting Values or Value stores the template list, keeps
 * the entries whose BaseCfg is an EmailTemplateCfg in typeCfgs, and fills the controls while the
 * initialized flag is off. After that, each control's change handler writes its value into every
 * entry of typeCfgs and raises OnValueChanged. Picking a security type or receive type also
 * rewrites the matching port box, which then fires that box's own handler. The host selector's
 * Test button opens an observer form for the first template.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Email;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Templates.ServerMonitors.Email
{
    public partial class EmailTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
    {
        /// <summary>
        /// Email configs taken from cfgs by the Values and Value setters. Every handler writes to
        /// all of them, so one edit changes every selected template. The list starts empty, so a
        /// handler that fires before a setter has run changes nothing.
        /// </summary>
        List<EmailTemplateCfg> typeCfgs = new List<EmailTemplateCfg> ();

        public EmailTemplateCfgCtrl ()
        {
            // InitializeComponent must run first because it creates selectHostCtrl before the
            // events below are hooked to it. The TestClicked event is wired inside
            // InitializeComponent instead of here.
            InitializeComponent();            

            //hook up events
            selectHostCtrl.AssignClicked += AssignClicked;
            selectHostCtrl.ValueChanged += SelectedHostChanged;
        }    
    
        //----------------------------------------
        // Initialize
        //----------------------------------------
        public override void Initialize (Dats dats)
        {
            // The base class is initialized first, then the host selector is filled from the same
            // Dats.
            base.Initialize (dats);

            //fill selections
            selectHostCtrl.Initialize(dats);
        }

        //----------------------------------------
        // Values
        //----------------------------------------        
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        [Browsable (false)]
        public override List<TemplateCfg> Values
        {
            // Returns the stored list itself. Because EmailTemplateCfg is a reference type, the
            // handlers' edits already show in its entries' BaseCfg objects.
            get { return cfgs; }
            set
            {
                // A null list is replaced by an empty one, so the LINQ query and PopulateControls
                // below can enumerate it without a null check.
                if (value == null)
                {
                    this.cfgs = new List<TemplateCfg>();
                }
                else
                {
                    this.cfgs = value;
                }

                // Entries whose BaseCfg has another type stay in cfgs but receive no edits from
                // this control. For example, with three templates of which one is not an email
                // config, typeCfgs holds two.
                var allCfgs = from i in this.cfgs
                              where i.BaseCfg is EmailTemplateCfg
                              select i.BaseCfg as EmailTemplateCfg;

                this.typeCfgs = allCfgs.ToList ();

                //re-populate
                this.initialized = false;
                // initialized is cleared around PopulateControls because filling the controls
                // fires their TextChanged, SelectedIndexChanged and CheckStateChanged events.
                // Without it, the handlers would write the shown text back into the configs and
                // raise OnValueChanged while loading.
                this.PopulateControls();
                this.initialized = true;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override TemplateCfg Value
        {
            get
            {
                //return first item
                if (cfgs != null && cfgs.Count > 0)
                    return cfgs[0];

                // With no templates stored, the single value is null.
                return null;
            }
            set
            {
                //set a list with one item
                this.cfgs = new List<TemplateCfg>();
                // A null value leaves cfgs and typeCfgs empty, so every handler's loop does
                // nothing.
                if (value != null)
                    cfgs.Add(value);

                var allCfgs = from i in this.cfgs
                              where i.BaseCfg is EmailTemplateCfg
                              select i.BaseCfg as EmailTemplateCfg;

                this.typeCfgs = allCfgs.ToList();

                //re-populate
                this.initialized = false;
                this.PopulateControls();
                this.initialized = true;
            }
        }

        //----------------------------------------
        // Events
        //----------------------------------------        
        #region Events

        private void selectHostCtrl_TestClicked(object sender, HostCfg hostCfg)
        {
            try
            {
                // Only one template can be tested. With more than one email config, the
                // exception's message is shown by the catch below. The form is built from cfgs[0],
                // the first template of any type, and an empty cfgs makes that index throw, which
                // the same catch reports.
                if (typeCfgs.Count > 1)
                    throw new Exception(Properties.Resources.STR_SELECT_SINGLE_TEMPLATE);

                UIMonitorObserverForm frm = new UIMonitorObserverForm(new HostTemplateContainer(hostCfg, cfgs[0]));
                // OnTestComplete runs only when the observer form closes with OK.
                if (DialogResult.OK == frm.ShowDialog(this))
                    OnTestComplete(cfgs[0], hostCfg);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            // Runs after both success and error, so the cursor is restored either way.
            this.SetDefaultCursor();
        }

        private void txtPort_TextChanged(object sender, EventArgs e)
        {
            if (!initialized) return;

            try
            {
                // TryParse sets port to 0 on failure. Empty, non-numeric, negative or above-65535
                // text, and a literal 0, are all ignored: the configs keep their old port and no
                // change is raised. For example, "587" sets 587 on every config, while "70000"
                // changes nothing.
                ushort port = 0;
                ushort.TryParse(txtPort.Text.Trim(), out port);
                if (port == 0) return;

                foreach (var cfg in typeCfgs)
                    cfg.Port = port;

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void cbxSecurityType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initialized) return;

            try
            {
                // The index is cast straight to the enum, so the combo's item order None, SSL/TLS,
                // STARTTLS must match the SecurityTypes values.
                SecurityTypes securityType = (SecurityTypes)(byte)cbxSecurityType.SelectedIndex;

                foreach (var cfg in typeCfgs)
                    cfg.SecurityType = securityType;

                // The change is raised before the port box is rewritten. When the new port differs
                // from the shown text, TextChanged fires and the port handler raises a second
                // change.
                OnValueChanged(this, e);

                // Setting txtPort.Text fires txtPort_TextChanged, which writes the new port into
                // every cfg. Picking a security type therefore overrides any per-template port:
                // None gives 25, SSL/TLS gives 465 and STARTTLS gives 587.
                switch (securityType)
                {
                    case SecurityTypes.None:
                        this.txtPort.Text = "25";
                        break;
                     
                    case SecurityTypes.SSL:
                        this.txtPort.Text = "465";
                        break;

                    case SecurityTypes.TLS:
                        this.txtPort.Text = "587";
                        break;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtUserName_TextChanged(object sender, EventArgs e)
        {
            if (!initialized) return;

            try
            {
                // Text is trimmed before it is stored, here and in the other text handlers. The
                // two password handlers are the exception and store their text as typed.
                foreach (var cfg in typeCfgs)
                    cfg.UserName = txtUserName.Text.Trim();

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            if (!initialized) return;

            try
            {
                // The password is not trimmed, so leading or trailing spaces become part of it.
                foreach (var cfg in typeCfgs)
                    cfg.Password = txtPassword.Text;

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtFromName_TextChanged(object sender, EventArgs e)
        {
            if (!initialized) return;

            try
            {
                foreach (var cfg in typeCfgs)
                    cfg.FromName = txtFromName.Text.Trim();

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtFromEmail_TextChanged(object sender, EventArgs e)
        {
            if (!initialized) return;

            try
            {
                foreach (var cfg in typeCfgs)
                    cfg.FromEmail = txtFromEmail.Text.Trim();

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }


        private void cbxRecvType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initialized) return;

            try
            {
                // This uses the same direct cast as the security type, so the POP3, IMAP item
                // order must match EmailRecvTypes.
                EmailRecvTypes recvType = (EmailRecvTypes)(byte)cbxRecvType.SelectedIndex;

                foreach (var cfg in typeCfgs)
                    cfg.RecvType= recvType;

                OnValueChanged(this, e);

                // The receive port depends on both the protocol and the SSL box: POP3 gives 110,
                // or 995 with SSL, and IMAP gives 143, or 993 with SSL. Writing txtRecvPort fires
                // txtRecvPort_TextChanged, which stores the port in every config. An Indeterminate
                // check state leaves the port as it is.
                switch (recvType)
                {
                    case EmailRecvTypes.POP3:
                        switch (chkRecvUseSsl.CheckState)
                        {
                            case CheckState.Unchecked:
                                this.txtRecvPort.Text = "110";
                                break;

                            case CheckState.Checked:
                                this.txtRecvPort.Text = "995";
                                break;
                        }
                        break;

                    case EmailRecvTypes.IMAP:
                        switch (chkRecvUseSsl.CheckState)
                        {
                            case CheckState.Unchecked:
                                this.txtRecvPort.Text = "143";
                                break;

                            case CheckState.Checked:
                                this.txtRecvPort.Text = "993";
                                break;
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
         }

        private void txtRecvServer_TextChanged(object sender, EventArgs e)
        {
            if (!initialized) return;

            try
            {
                foreach (var cfg in typeCfgs)
                    cfg.RecvServer = txtRecvServer.Text.Trim();

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void chkRecvUseSsl_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized) return;

            try
            {
                // Only Checked and Unchecked change RecvUseSsl. Indeterminate leaves each config's
                // flag alone, though OnValueChanged is still raised. Toggling this box does not
                // update the receive port; only changing the receive type does.
                foreach (var cfg in typeCfgs)
                {
                    switch (chkRecvUseSsl.CheckState)
                    {
                        case CheckState.Unchecked:
                            cfg.RecvUseSsl = false;
                            break;

                        case CheckState.Checked:
                            cfg.RecvUseSsl = true;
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

        private void txtRecvPort_TextChanged(object sender, EventArgs e)
        {
            if (!initialized) return;

            try
            {
                // Parsing works as for txtPort: a failed parse or a 0 leaves RecvPort unchanged
                // and raises nothing.
                ushort port = 0;
                ushort.TryParse(txtRecvPort.Text.Trim(), out port);
                if (port == 0) return;
                
                foreach (var cfg in typeCfgs)
                    cfg.RecvPort = port;

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtRecvUser_TextChanged(object sender, EventArgs e)
        {
            if (!initialized) return;

            try
            {
                foreach (var cfg in typeCfgs)
                    cfg.RecvUserName = txtRecvUser.Text.Trim();

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtRecvPswd_TextChanged(object sender, EventArgs e)
        {
            if (!initialized) return;

            try
            {
                foreach (var cfg in typeCfgs)
                    cfg.RecvPassword = txtRecvPswd.Text;

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtTestEmail_TextChanged(object sender, EventArgs e)
        {
            if (!initialized) return;

            try
            {
                foreach (var cfg in typeCfgs)
                    cfg.TestEmail = txtTestEmail.Text.Trim();

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtTimeout_TextChanged(object sender, EventArgs e)
        {
            if (!initialized) return;

            try
            {
                // The label gives the timeout in seconds. Unparsable, out-of-range or zero text is
                // ignored, so a timeout of 0 cannot be set from this box.
                ushort i = 0;
                ushort.TryParse(txtTimeout.Text.Trim(), out i);
                if (i == 0) return;

                foreach (var cfg in typeCfgs)
                    cfg.Timeout = i;

                OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Builds one list per setting, with one entry per email config in typeCfgs order, and
        /// hands each list to a CBControl helper that decides what the control shows. It is called
        /// only from the Values and Value setters while initialized is false, so the change events
        /// it triggers are ignored.
        /// </summary>
        private void PopulateControls ()
        {
            //get all distinct values
            var securityTypeCombo = typeCfgs.Select(i => (int)i.SecurityType).ToList();
            var portText = typeCfgs.Select (i=> i.Port.ToString ()).ToList ();
            var userText = typeCfgs.Select(i => i.UserName).ToList();
            var pswdText = typeCfgs.Select(i => i.Password).ToList();
            var frNameText = typeCfgs.Select(i => i.FromName).ToList();
            var frEmailText = typeCfgs.Select(i => i.FromEmail).ToList();
            var tstText = typeCfgs.Select(i => i.TestEmail).ToList();
            var recvTypeCombo = typeCfgs.Select(i => (int)i.RecvType).ToList();
            var recvServerText = typeCfgs.Select(i => i.RecvServer).ToList();
            var recvPortText = typeCfgs.Select(i => i.RecvPort.ToString()).ToList();
            var recvSsl = typeCfgs.Select(i => i.RecvUseSsl).ToList();
            var recvUserText = typeCfgs.Select(i => i.RecvUserName).ToList();
            var recvPswdText = typeCfgs.Select(i => i.RecvPassword).ToList();
            var tmText = typeCfgs.Select(i => i.Timeout.ToString()).ToList();

            //set controls
            CBControl.SetComboBox(securityTypeCombo, this.cbxSecurityType);
            CBControl.SetTextBox(portText, this.txtPort);
            CBControl.SetTextBox(userText, this.txtUserName);
            CBControl.SetTextBox(pswdText, this.txtPassword);
            CBControl.SetTextBox(frNameText, this.txtFromName);
            CBControl.SetTextBox(frEmailText, this.txtFromEmail);
            CBControl.SetTextBox(tstText, this.txtTestEmail);

            CBControl.SetComboBox(recvTypeCombo, this.cbxRecvType);
            CBControl.SetTextBox(recvServerText, this.txtRecvServer);
            CBControl.SetTextBox(recvPortText, this.txtRecvPort);
            CBControl.SetCheckBox(recvSsl, this.chkRecvUseSsl);
            CBControl.SetTextBox(recvUserText, this.txtRecvUser);
            CBControl.SetTextBox(recvPswdText, this.txtRecvPswd);
            
            // After the timeout box, the host selector receives the whole cfgs list, including
            // entries that are not email configs.
            CBControl.SetTextBox(tmText, this.txtTimeout);


            //populate selection ctrls
            this.selectHostCtrl.SetValue(cfgs);
        }
        #endregion
    }
}
