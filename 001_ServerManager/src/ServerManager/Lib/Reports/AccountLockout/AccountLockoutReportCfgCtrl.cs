using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.DirectoryServices;

namespace ServerManager.Lib.Reports.AccountLockout
{
    /// <summary>
    /// Settings of the account lockout (AD/WMI) report: general, what to scan (the directory
    /// through a directory service, the assigned computers), hiding hosts that could not be
    /// asked, actions and history.
    /// </summary>
    public class AccountLockoutReportCfgCtrl : BaseReportCfgCtrl
    {
        private readonly CheckBox chkScanActiveDirectory = new CheckBox();
        private readonly ComboBox cbxDirectoryService = new ComboBox();
        private readonly CheckBox chkScanHosts = new CheckBox();
        private readonly CheckBox chkHideErrorItems = new CheckBox();
        private List<AccountLockoutReportCfg> typeCfgs = new List<AccountLockoutReportCfg>();

        public AccountLockoutReportCfgCtrl()
        {
            AddGeneralTab();
            Panel options = new Panel { Size = new Size(600, 160) };
            this.chkScanActiveDirectory.Text = "Scan &Active Directory for locked domain accounts:";
            this.chkScanActiveDirectory.AutoSize = true;
            this.chkScanActiveDirectory.Location = new Point(0, 0);
            this.chkScanActiveDirectory.CheckStateChanged += new EventHandler(this.OnOptionChanged);
            this.cbxDirectoryService.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxDirectoryService.Location = new Point(24, 24);
            this.cbxDirectoryService.Size = new Size(360, 21);
            this.cbxDirectoryService.SelectedIndexChanged += new EventHandler(this.OnOptionChanged);
            this.chkScanHosts.Text = "Scan the assigned &computers for locked local accounts";
            this.chkScanHosts.AutoSize = true;
            this.chkScanHosts.Location = new Point(0, 56);
            this.chkScanHosts.CheckStateChanged += new EventHandler(this.OnOptionChanged);
            this.chkHideErrorItems.Text = "&Hide computers that could not be queried";
            this.chkHideErrorItems.AutoSize = true;
            this.chkHideErrorItems.Location = new Point(0, 80);
            this.chkHideErrorItems.CheckStateChanged += new EventHandler(this.OnOptionChanged);
            options.Controls.AddRange(new Control[] { this.chkScanActiveDirectory, this.cbxDirectoryService, this.chkScanHosts, this.chkHideErrorItems });
            AddTab("Options", options);
            AddActionsTab();
            AddHistoryTab();
        }

        public override void Initialize(Dats dats)
        {
            base.Initialize(dats);
            this.cbxDirectoryService.Items.Clear();
            this.cbxDirectoryService.Items.AddRange(dats.DirectoryServicesDat.Items.ToArray());
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<ReportCfg> Values
        {
            set
            {
                base.Values = value;
                this.typeCfgs = cfgs.Where(i => i.BaseCfg is AccountLockoutReportCfg).Select(i => (AccountLockoutReportCfg)i.BaseCfg).ToList();
                initialized = false;
                PopulateStandardTabs();
                SetCheckBox(this.chkScanActiveDirectory, this.typeCfgs.Select(i => i.ScanActiveDirectory));
                SetCheckBox(this.chkScanHosts, this.typeCfgs.Select(i => i.ScanHosts));
                SetCheckBox(this.chkHideErrorItems, this.typeCfgs.Select(i => i.HideErrorItems));
                // A directory service is shown only when every report uses the same one.
                List<uint> ids = this.typeCfgs.Select(i => i.DirectoryServiceId).Distinct().ToList();
                this.cbxDirectoryService.SelectedItem = ids.Count == 1
                    ? this.cbxDirectoryService.Items.Cast<DirectoryServiceCfg>().FirstOrDefault(i => i.Id == ids[0])
                    : null;
                initialized = true;
            }
        }

        public override void ValidateConfiguration()
        {
            base.ValidateConfiguration();
            foreach (AccountLockoutReportCfg cfg in this.typeCfgs)
            {
                cfg.ValidateConfiguration();
            }
            ValidateActions();
        }

        private void OnOptionChanged(object sender, EventArgs e)
        {
            this.cbxDirectoryService.Enabled = this.chkScanActiveDirectory.CheckState != CheckState.Unchecked;
            if (!initialized)
            {
                return;
            }
            foreach (AccountLockoutReportCfg cfg in this.typeCfgs)
            {
                if (sender == this.chkScanActiveDirectory && this.chkScanActiveDirectory.CheckState != CheckState.Indeterminate)
                    cfg.ScanActiveDirectory = this.chkScanActiveDirectory.Checked;
                else if (sender == this.chkScanHosts && this.chkScanHosts.CheckState != CheckState.Indeterminate)
                    cfg.ScanHosts = this.chkScanHosts.Checked;
                else if (sender == this.chkHideErrorItems && this.chkHideErrorItems.CheckState != CheckState.Indeterminate)
                    cfg.HideErrorItems = this.chkHideErrorItems.Checked;
                else if (sender == this.cbxDirectoryService && this.cbxDirectoryService.SelectedItem != null)
                    cfg.DirectoryServiceId = ((DirectoryServiceCfg)this.cbxDirectoryService.SelectedItem).Id;
            }
            OnValueChanged();
        }
    }
}
