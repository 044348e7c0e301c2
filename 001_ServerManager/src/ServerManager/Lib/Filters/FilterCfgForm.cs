using System;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logs.EventLogs.Filters;
using ServerManager.Lib.Logs.EventLogs.Filters.AccountManagement.SecurityGroup;
using ServerManager.Lib.Logs.Filters;
using ServerManager.Lib.Logs.TextLogs.Filters;

namespace ServerManager.Lib.Filters
{
    /// <summary>
    /// The filter properties dialog: the name and description, and below them the editor of the
    /// filter's kind. Given a filter it edits a copy of it; otherwise it makes a new filter in the
    /// given group, of one of the given kinds (all kinds when none are given). OK stores the filter
    /// in the FiltersDat; Value is then the stored filter.
    /// </summary>
    public class FilterCfgForm : Form
    {
        private readonly Dats dats;
        private readonly uint groupId;
        private readonly bool isNew;
        private readonly ComboBox cbxType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox txtName = new TextBox();
        private readonly TextBox txtDescription = new TextBox();
        private readonly Panel pnl = new Panel();
        private BaseFilterCfgCtrl cfgCtrl;
        private FilterCfg cfg;

        public FilterCfgForm(Dats dats, FilterCfg filterCfg)
            : this(dats, filterCfg, null, 0)
        {
        }

        public FilterCfgForm(Dats dats, uint groupId)
            : this(dats, null, null, groupId)
        {
        }

        public FilterCfgForm(Dats dats, FilterTypes[] filterTypes, uint groupId)
            : this(dats, null, filterTypes, groupId)
        {
        }

        private FilterCfgForm(Dats dats, FilterCfg filterCfg, FilterTypes[] filterTypes, uint groupId)
        {
            this.dats = dats;
            this.groupId = groupId;
            this.isNew = filterCfg == null;

            Text = isNew ? "New Filter" : "Filter Properties";
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(560, 520);

            AddRow("&Type:", cbxType, 12);
            AddRow("&Name:", txtName, 40);
            AddRow("&Description:", txtDescription, 68);
            pnl.SetBounds(12, 100, 536, 376);
            pnl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Button btnOK = new Button { Text = "OK", Size = new Size(75, 23), Location = new Point(392, 486), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Button btnCancel = new Button { Text = "Cancel", Size = new Size(75, 23), Location = new Point(473, 486), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { pnl, btnOK, btnCancel });

            if (filterTypes == null || filterTypes.Length == 0)
                filterTypes = (FilterTypes[])Enum.GetValues(typeof(FilterTypes));
            foreach (FilterTypes type in filterTypes)
                cbxType.Items.Add(type);
            cbxType.Enabled = isNew && cbxType.Items.Count > 1;

            txtName.TextChanged += (s, e) => { if (cfg != null) cfg.Name = txtName.Text; };
            txtDescription.TextChanged += (s, e) => { if (cfg != null) cfg.Description = txtDescription.Text; };

            if (isNew)
            {
                cbxType.SelectedIndexChanged += cbxType_SelectedIndexChanged;
                cbxType.SelectedIndex = 0;
            }
            else
            {
                cfg = new FilterCfg(dats, filterCfg, false);
                cbxType.Items.Clear();
                cbxType.Items.Add(cfg.Type);
                cbxType.SelectedIndex = 0;
                ShowCfg();
            }
        }

        /// <summary>The stored filter once the dialog returned OK.</summary>
        public FilterCfg Value
        {
            get { return cfg; }
        }

        /// <summary>The editor of each kind of filter; a kind without one cannot be edited here.</summary>
        private static BaseFilterCfgCtrl CreateCfgCtrl(FilterTypes type)
        {
            switch (type)
            {
                case FilterTypes.ActiveDirectory:
                    return new DirectoryServices.Filters.FilterCfgCtrl();
                case FilterTypes.EventLogSimple:
                    return new SimpleFilterCfgCtrl();
                case FilterTypes.EventLogComplex:
                case FilterTypes.Syslog:
                    return new ComplexFilterCfgCtrl();
                case FilterTypes.EventLogSuccessLogon:
                    return new SuccessLogonFilterCfgCtrl();
                case FilterTypes.EventLogAccountManagementSecurityGroup:
                    return new AccountManagementSecurityGroupFilterCfgCtrl();
                case FilterTypes.TextLog:
                case FilterTypes.CSV:
                    return new TextLogComplexFilterCfgCtrl();
                default:
                    throw new NotSupportedException(String.Format("Filters of the type {0} have no editor.", type));
            }
        }

        private void cbxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                cfg = new FilterCfg(dats, (FilterTypes)cbxType.SelectedItem, groupId);
                cfg.BaseCfg.SetDefaultValues();
                ShowCfg();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void ShowCfg()
        {
            txtName.Text = cfg.Name;
            txtDescription.Text = cfg.Description;
            if (cfgCtrl != null)
            {
                pnl.Controls.Remove(cfgCtrl);
                cfgCtrl.Dispose();
                cfgCtrl = null;
            }
            cfgCtrl = CreateCfgCtrl(cfg.Type);
            cfgCtrl.Dock = DockStyle.Fill;
            pnl.Controls.Add(cfgCtrl);
            cfgCtrl.Value = cfg.BaseCfg;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (cfg == null)
                    throw new Exception("Please choose the type of the filter.");
                if (String.IsNullOrEmpty(cfg.Name))
                {
                    txtName.Focus();
                    throw new Exception("Please enter a name for the filter.");
                }
                // A new filter never takes the place of a stored one of the same name.
                if (isNew && dats.FiltersDat.Contains(cfg.Name))
                    throw new Exception(String.Format(Properties.Resources.STR_FILTER_NAME_INUSE_ERROR, cfg.Name));
                cfg.ValidateConfiguration();
                dats.FiltersDat.SetItem(cfg, true);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void AddRow(string label, Control ctrl, int y)
        {
            Controls.Add(new Label { Text = label, Location = new Point(12, y + 3), AutoSize = true });
            ctrl.SetBounds(100, y, 448, 21);
            ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(ctrl);
        }
    }
}
