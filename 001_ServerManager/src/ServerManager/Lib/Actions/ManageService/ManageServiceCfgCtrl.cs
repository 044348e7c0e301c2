using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Actions.ManageService
{
    /// <summary>
    /// Edits a manage-service action: the computer (a chosen one, or else the host of the alert),
    /// the Windows service, listed from that computer when the list is opened, and whether it is
    /// started, stopped or restarted.
    /// </summary>
    public class ManageServiceCfgCtrl : BaseActionCfgCtrl
    {
        private ManageServiceCfg cfg;
        private readonly CheckBox chkIsHostValid = new CheckBox { Text = "&Computer:", AutoSize = true };
        private readonly SelectHostCtrl2 selectHostCtrl = new SelectHostCtrl2();
        private readonly ComboBox cbxService = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox cbxFunction = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private List<string[]> services;

        public ManageServiceCfgCtrl()
        {
            chkIsHostValid.Location = new Point(0, 18);
            selectHostCtrl.SetBounds(90, 0, 300, 40);
            selectHostCtrl.Enabled = false;
            Controls.Add(new Label { Text = "&Service:", Location = new Point(0, 51), AutoSize = true });
            cbxService.SetBounds(90, 48, 300, 21);
            Controls.Add(new Label { Text = "&Function:", Location = new Point(0, 79), AutoSize = true });
            cbxFunction.SetBounds(90, 76, 120, 21);
            foreach (ServiceFunction f in Enum.GetValues(typeof(ServiceFunction)))
                cbxFunction.Items.Add(f);
            Controls.AddRange(new Control[] { chkIsHostValid, selectHostCtrl, cbxService, cbxFunction });
            Size = new Size(400, 106);

            chkIsHostValid.CheckedChanged += chkIsHostValid_CheckedChanged;
            selectHostCtrl.ValueChanged += selectHostCtrl_ValueChanged;
            cbxService.DropDown += cbxService_DropDown;
            cbxService.SelectedIndexChanged += cbxService_SelectedIndexChanged;
            cbxFunction.SelectedIndexChanged += cbxFunction_SelectedIndexChanged;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseActionCfg Value
        {
            get { return cfg; }
            set
            {
                base.Value = value;
                cfg = (ManageServiceCfg)value;
                initialized = false;
                selectHostCtrl.Initialize(cfg.ActionCfg.Dats);
                PopulateControls();
                initialized = true;
            }
        }

        protected override void PopulateControls()
        {
            if (cfg == null)
                return;
            chkIsHostValid.Checked = cfg.IsHostValid;
            selectHostCtrl.Enabled = cfg.IsHostValid;
            try
            {
                if (cfg.HostId > 0)
                    selectHostCtrl.Value = cfg.HostCfg;
            }
            catch (Exception) { }
            PopulateService();
            cbxFunction.SelectedItem = cfg.Function;
        }

        public override void ValidateConfiguration(ref Control errorCtrl)
        {
            if (String.IsNullOrEmpty(cfg.Key))
            {
                errorCtrl = cbxService;
                throw new Exception("Please select the service.");
            }
        }

        /// <summary>Until the list is opened it holds only the saved service.</summary>
        private void PopulateService()
        {
            services = null;
            cbxService.Items.Clear();
            if (!String.IsNullOrEmpty(cfg.Key))
            {
                cbxService.Items.Add(String.IsNullOrEmpty(cfg.Name) ? cfg.Key : cfg.Name);
                cbxService.SelectedIndex = 0;
            }
        }

        /// <summary>Fetches the services of the chosen computer (the local one when none is chosen) once per computer.</summary>
        private void cbxService_DropDown(object sender, EventArgs e)
        {
            if (services != null)
                return;
            try
            {
                SetWaitCursor();
                HostCfg hostCfg = cfg.IsHostValid ? selectHostCtrl.Value : null;
                if (hostCfg == null)
                    hostCfg = new HostCfg(dats, Environment.MachineName);
                services = dats.IpcClient.GetServiceList(hostCfg);
                services.Sort((a, b) => String.Compare(a[1], b[1], StringComparison.CurrentCultureIgnoreCase));
                bool wasInitialized = initialized;
                initialized = false;
                cbxService.Items.Clear();
                foreach (string[] service in services)
                    cbxService.Items.Add(service[1]);
                int index = services.FindIndex(s => String.Compare(s[0], cfg.Key, true) == 0);
                cbxService.SelectedIndex = index;
                initialized = wasInitialized;
                // Mono shows the list before it raises DropDown, sized for no items: show it again with the services.
                BeginInvoke((MethodInvoker)delegate { cbxService.DroppedDown = false; cbxService.DroppedDown = true; });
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

        private void cbxService_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initialized || services == null || cbxService.SelectedIndex < 0)
                return;
            try
            {
                string[] service = services[cbxService.SelectedIndex];
                cfg.Key = service[0];
                cfg.Name = service[1];
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void chkIsHostValid_CheckedChanged(object sender, EventArgs e)
        {
            selectHostCtrl.Enabled = chkIsHostValid.Checked;
            if (!initialized)
                return;
            try
            {
                cfg.IsHostValid = chkIsHostValid.Checked;
                services = null;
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
                cfg.HostId = hostCfg != null ? hostCfg.Id : 0;
                PopulateService();
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void cbxFunction_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initialized || cbxFunction.SelectedItem == null)
                return;
            try
            {
                cfg.Function = (ServiceFunction)cbxFunction.SelectedItem;
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
    }
}
