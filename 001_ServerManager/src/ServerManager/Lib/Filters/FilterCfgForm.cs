using System;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.DirectoryServices.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logs.EventLogs.Filters;
using ServerManager.Lib.Logs.EventLogs.Filters.AccountManagement.SecurityGroup;
using ServerManager.Lib.Logs.Filters;

namespace ServerManager.Lib.Filters
{
    /// <summary>
    /// Dialog that edits one filter: a new one (its type picked from the given types, in a group)
    /// or a copy of an existing one. The type's settings are edited by the type's own control.
    /// OK validates and stores the filter; Value is then the stored filter.
    /// </summary>
    public class FilterCfgForm : CBForm, IFilterCtrl
    {
        /// <summary>The types whose settings FilterCfg can hold.</summary>
        private static readonly FilterTypes[] SupportedTypes =
        {
            FilterTypes.ActiveDirectory,
            FilterTypes.EventLogSimple,
            FilterTypes.EventLogComplex,
            FilterTypes.EventLogSuccessLogon,
            FilterTypes.EventLogAccountManagementSecurityGroup,
            FilterTypes.Syslog,
            FilterTypes.TextLog,
            FilterTypes.CSV
        };

        private readonly Dats dats;
        private readonly uint groupId;
        private FilterCfg cfg;
        private BaseFilterCfgCtrl editor;

        public FilterCfgForm(Dats dats, uint groupId) : this(dats, SupportedTypes, groupId)
        {
        }

        public FilterCfgForm(Dats dats, FilterTypes[] filterTypes, uint groupId)
        {
            this.dats = dats;
            this.groupId = groupId;
            InitializeComponent();
            FilterTypes[] types = (filterTypes == null || filterTypes.Length == 0 ? SupportedTypes : filterTypes)
                .Where(t => SupportedTypes.Contains(t)).ToArray();
            cbxType.Items.AddRange(types.Cast<object>().ToArray());
            Text = "New Filter";
            if (cbxType.Items.Count > 0)
            {
                cbxType.SelectedIndex = 0;
            }
        }

        public FilterCfgForm(Dats dats, FilterCfg filterCfg)
        {
            this.dats = dats;
            InitializeComponent();
            cfg = filterCfg.IsNew ? filterCfg : new FilterCfg(dats, filterCfg, false);
            cbxType.Items.Add(cfg.Type);
            cbxType.SelectedIndex = 0;
            cbxType.Enabled = false;
            txtName.Text = cfg.Name;
            Text = cfg.IsNew ? "New Filter" : "Filter Properties - " + cfg.Name;
            ShowEditor();
        }

        /// <summary>The stored filter, once OK was pressed.</summary>
        public FilterCfg Value { get; private set; }

        /// <summary>The filter being edited; setting it shows the editor of its kind.</summary>
        FilterCfg IFilterCtrl.Value
        {
            get { return cfg; }
            set { cfg = value; ShowEditor(); }
        }

        private static BaseFilterCfgCtrl CreateEditor(FilterTypes type)
        {
            switch (type)
            {
                case FilterTypes.ActiveDirectory:
                    return new FilterCfgCtrl();
                case FilterTypes.EventLogSimple:
                    return new SimpleFilterCfgCtrl();
                case FilterTypes.EventLogComplex:
                case FilterTypes.Syslog:
                case FilterTypes.TextLog:
                    return new ComplexFilterCfgCtrl();
                case FilterTypes.CSV:
                    return new Logs.TextLogs.Filters.TextLogComplexFilterCfgCtrl();
                case FilterTypes.EventLogSuccessLogon:
                    return new SuccessLogonFilterCfgCtrl();
                case FilterTypes.EventLogAccountManagementSecurityGroup:
                    return new AccountManagementSecurityGroupFilterCfgCtrl();
                default:
                    return null;
            }
        }

        private void ShowEditor()
        {
            pnl.Controls.Clear();
            if (editor != null)
            {
                editor.Dispose();
            }
            editor = CreateEditor(cfg.Type);
            if (editor != null)
            {
                editor.Dock = DockStyle.Fill;
                pnl.Controls.Add(editor);
                editor.Value = cfg.BaseCfg;
            }
        }

        private void cbxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!cbxType.Enabled || cbxType.SelectedItem == null)
            {
                return;
            }
            try
            {
                cfg = new FilterCfg(dats, (FilterTypes)cbxType.SelectedItem, groupId);
                ShowEditor();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (cfg == null)
                {
                    throw new Exception("Please select the type of filter.");
                }
                SetWaitCursor();
                cfg.Name = txtName.Text.Trim();
                if (editor != null)
                {
                    editor.SaveSettings();
                }
                cfg.ValidateConfiguration();
                dats.FiltersDat.SetItem(cfg, true);
                Value = cfg;
                DialogResult = DialogResult.OK;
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblType = new System.Windows.Forms.Label();
            this.cbxType = new System.Windows.Forms.ComboBox();
            this.pnl = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(8, 12);
            this.lblName.Name = "lblName";
            this.lblName.Text = "Name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(64, 8);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(256, 20);
            this.txtName.TabIndex = 0;
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(336, 12);
            this.lblType.Name = "lblType";
            this.lblType.Text = "Type:";
            // 
            // cbxType
            // 
            this.cbxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxType.Location = new System.Drawing.Point(376, 8);
            this.cbxType.Name = "cbxType";
            this.cbxType.Size = new System.Drawing.Size(264, 21);
            this.cbxType.TabIndex = 1;
            this.cbxType.SelectedIndexChanged += new System.EventHandler(this.cbxType_SelectedIndexChanged);
            // 
            // pnl
            // 
            this.pnl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnl.Location = new System.Drawing.Point(8, 40);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(640, 448);
            this.pnl.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(480, 496);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(568, 496);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            // 
            // FilterCfgForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(656, 528);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.cbxType);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MinimizeBox = false;
            this.Name = "FilterCfgForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label lblName;
        private TextBox txtName;
        private Label lblType;
        private ComboBox cbxType;
        private Panel pnl;
        private Button btnOK;
        private Button btnCancel;

        #endregion
    }
}
