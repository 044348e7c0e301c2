using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.AutoConfigs
{
    /// <summary>
    /// The general settings of the edited auto configurators: name and description (one at a
    /// time), enabled state, schedule, the directory service and path searched for hosts, and the
    /// history kept. A check box shared by several shows indeterminate when they differ.
    /// </summary>
    public class GeneralCtrl : CBCtrl
    {
        private bool initialized;
        private List<AutoConfigCfg> cfgs = new List<AutoConfigCfg>();
        private Dats dats;

        private readonly TextBox txtName = new TextBox();
        private readonly TextBox txtDescription = new TextBox { Multiline = true };
        private readonly EnableDisableCfgCtrl enableDisableCtrl = new EnableDisableCfgCtrl();
        private readonly SelectScheduleCtrl scheduleCtrl = new SelectScheduleCtrl();
        private readonly ComboBox cbxDirectoryService = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "ConnectionString" };
        private readonly TextBox txtPath = new TextBox();
        private readonly CheckBox chkRecurse = new CheckBox { Text = "&Search sub-containers", AutoSize = true };
        private readonly CheckBox chkRemoveHostsNotFound = new CheckBox { Text = "R&emove hosts no longer found", AutoSize = true };
        private readonly CheckBox chkAppendDomainName = new CheckBox { Text = "&Append domain name:", AutoSize = true };
        private readonly TextBox txtDomainName = new TextBox();
        private readonly CheckBox chkRetainHistory = new CheckBox { Text = "Retain &history (days):", AutoSize = true };
        private readonly TextBox txtRetainHistoryDays = new TextBox();

        public event EventHandler ValueChanged;

        public GeneralCtrl()
        {
            // The rows' right anchors are taken against this width, so the fields end 8 pixels
            // short of the right edge at any size.
            Width = 464;
            int y = 0;
            AddRow("&Name:", txtName, ref y, 20);
            AddRow("&Description:", txtDescription, ref y, 48);
            enableDisableCtrl.Location = new Point(0, y);
            enableDisableCtrl.Size = new Size(408, 72);
            Controls.Add(enableDisableCtrl);
            y += 80;
            AddRow("S&chedule:", scheduleCtrl, ref y, 24);
            AddRow("Directory se&rvice:", cbxDirectoryService, ref y, 21);
            AddRow("&Path:", txtPath, ref y, 20);
            foreach (CheckBox chk in new[] { chkRecurse, chkRemoveHostsNotFound })
            {
                chk.Location = new Point(0, y);
                Controls.Add(chk);
                y += 24;
            }
            AddRow(chkAppendDomainName, txtDomainName, ref y);
            AddRow(chkRetainHistory, txtRetainHistoryDays, ref y);

            foreach (Control c in new Control[] { txtName, txtDescription, cbxDirectoryService, txtPath, txtDomainName, txtRetainHistoryDays })
            {
                c.TextChanged += OnValueChanged;
            }
            cbxDirectoryService.SelectedIndexChanged += OnValueChanged;
            foreach (CheckBox chk in new[] { chkRecurse, chkRemoveHostsNotFound, chkAppendDomainName, chkRetainHistory })
            {
                chk.CheckStateChanged += OnValueChanged;
            }
            enableDisableCtrl.ValueChanged += OnValueChanged;
            scheduleCtrl.ValueChanged += OnValueChanged;
            Name = "GeneralCtrl";
            Size = new Size(600, y);
        }

        private void AddRow(string label, Control ctrl, ref int y, int height)
        {
            Controls.Add(new Label { Text = label, AutoSize = true, Location = new Point(0, y + 3) });
            AddAt(ctrl, y, height);
            y += height + 8;
        }

        private void AddRow(CheckBox chk, Control ctrl, ref int y)
        {
            chk.Location = new Point(0, y);
            Controls.Add(chk);
            AddAt(ctrl, y, 20);
            y += 28;
        }

        private void AddAt(Control ctrl, int y, int height)
        {
            ctrl.Location = new Point(160, y);
            ctrl.Size = new Size(296, height);
            ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(ctrl);
        }

        public void Initialize(Dats dats)
        {
            this.dats = dats;
            scheduleCtrl.Initialize(dats);
            cbxDirectoryService.Items.Clear();
            cbxDirectoryService.Items.AddRange(dats.DirectoryServicesDat.Items.Cast<object>().ToArray());
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<AutoConfigCfg> Values
        {
            set
            {
                cfgs = value ?? new List<AutoConfigCfg>();
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        private void PopulateControls()
        {
            bool single = cfgs.Count == 1;
            AutoConfigCfg first = single ? cfgs[0] : null;
            txtName.Enabled = txtDescription.Enabled = cbxDirectoryService.Enabled = txtPath.Enabled = single;
            txtName.Text = single ? first.Name : string.Empty;
            txtDescription.Text = single ? first.Description : string.Empty;
            cbxDirectoryService.SelectedItem = single ? dats.DirectoryServicesDat.GetItem(first.DirectoryServiceId) : null;
            txtPath.Text = single ? first.Path : string.Empty;
            enableDisableCtrl.Values = cfgs.Select(i => i.EnableDisableCfg).ToList();
            // The schedule shows when all share one.
            List<uint> scheduleIds = cfgs.Select(i => i.ScheduleId).Distinct().ToList();
            scheduleCtrl.Value = scheduleIds.Count == 1 ? dats.SchedulesDat.GetItem(scheduleIds[0]) : null;
            CBControl.SetCheckBox(cfgs.Select(i => i.Recurse).ToList(), chkRecurse);
            CBControl.SetCheckBox(cfgs.Select(i => i.RemoveHostsNotFound).ToList(), chkRemoveHostsNotFound);
            CBControl.SetCheckBox(cfgs.Select(i => i.AppendDomainName).ToList(), chkAppendDomainName);
            CBControl.SetTextBox(cfgs.Select(i => i.DomainName).ToList(), txtDomainName);
            CBControl.SetCheckBox(cfgs.Select(i => i.RetainHistory).ToList(), chkRetainHistory);
            CBControl.SetTextBox(cfgs.Select(i => i.RetainHistoryDays.ToString()).ToList(), txtRetainHistoryDays);
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;
            try
            {
                if (sender == txtName && cfgs.Count == 1)
                    cfgs[0].Name = txtName.Text;
                else if (sender == txtDescription && cfgs.Count == 1)
                    cfgs[0].Description = txtDescription.Text;
                else if (sender == cbxDirectoryService && cfgs.Count == 1 && cbxDirectoryService.SelectedItem != null)
                    cfgs[0].DirectoryServiceId = ((DirectoryServiceCfg)cbxDirectoryService.SelectedItem).Id;
                else if (sender == txtPath && cfgs.Count == 1)
                    cfgs[0].Path = txtPath.Text;
                else if (sender == scheduleCtrl && scheduleCtrl.Value != null)
                    cfgs.ForEach(i => i.ScheduleId = scheduleCtrl.Value.Id);
                else if (sender == chkRecurse && chkRecurse.CheckState != CheckState.Indeterminate)
                    cfgs.ForEach(i => i.Recurse = chkRecurse.Checked);
                else if (sender == chkRemoveHostsNotFound && chkRemoveHostsNotFound.CheckState != CheckState.Indeterminate)
                    cfgs.ForEach(i => i.RemoveHostsNotFound = chkRemoveHostsNotFound.Checked);
                else if (sender == chkAppendDomainName && chkAppendDomainName.CheckState != CheckState.Indeterminate)
                    cfgs.ForEach(i => i.AppendDomainName = chkAppendDomainName.Checked);
                else if (sender == txtDomainName)
                    cfgs.ForEach(i => i.DomainName = txtDomainName.Text);
                else if (sender == chkRetainHistory && chkRetainHistory.CheckState != CheckState.Indeterminate)
                    cfgs.ForEach(i => i.RetainHistory = chkRetainHistory.Checked);
                else if (sender == txtRetainHistoryDays)
                {
                    ushort days;
                    if (!ushort.TryParse(txtRetainHistoryDays.Text, out days) || days == 0)
                        throw new Exception(Properties.Resources.STR_USHORT_1_FF_ERROR);
                    cfgs.ForEach(i => i.RetainHistoryDays = days);
                }

                if (ValueChanged != null)
                    ValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
    }
}
