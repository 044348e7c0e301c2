using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// Edits the name, description, enabled state and auto-open option of one or more templates
    /// at once. Name and description are only written when a single template is shown.
    /// </summary>
    public class GeneralCtrl : CBCtrl
    {
        bool initialized;
        List<TemplateCfg> templateCfgs = new List<TemplateCfg>();
        Dats dats;

        private Label lblName;
        private TextBox txtName;
        private Label lblDescription;
        private TextBox txtDescription;
        private EnableDisableCfgCtrl enableDisableCtrl;
        private CheckBox chkAutoOpen;

        public event EventHandler ValueChanged;

        public GeneralCtrl()
        {
            InitializeComponent();
        }

        public void Initialize(Dats dats)
        {
            this.dats = dats;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<TemplateCfg> Values
        {
            set
            {
                templateCfgs = value ?? new List<TemplateCfg>();
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        /// <summary>
        /// Checked when every template is enabled, unchecked when none is, else indeterminate.
        /// </summary>
        [Browsable(false)]
        public CheckState EnabledCheckState
        {
            get { return enableDisableCtrl.EnabledCheckState; }
        }

        void PopulateControls()
        {
            bool single = templateCfgs.Count == 1;
            txtName.Enabled = single;
            txtDescription.Enabled = single;
            txtName.Text = single ? templateCfgs[0].Name : string.Empty;
            txtDescription.Text = single ? templateCfgs[0].Description : string.Empty;
            enableDisableCtrl.Values = templateCfgs.Select(i => i.EnableDisableCfg).ToList();
            CBControl.SetCheckBox(templateCfgs.Select(i => i.AutoOpen).ToList(), chkAutoOpen);
        }

        void OnValueChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;
            try
            {
                if (sender == txtName && templateCfgs.Count == 1)
                    templateCfgs[0].Name = txtName.Text;
                else if (sender == txtDescription && templateCfgs.Count == 1)
                    templateCfgs[0].Description = txtDescription.Text;
                else if (sender == chkAutoOpen && chkAutoOpen.CheckState != CheckState.Indeterminate)
                    foreach (TemplateCfg cfg in templateCfgs)
                        cfg.AutoOpen = chkAutoOpen.Checked;

                if (ValueChanged != null)
                    ValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.lblDescription = new Label();
            this.txtDescription = new TextBox();
            this.enableDisableCtrl = new EnableDisableCfgCtrl();
            this.chkAutoOpen = new CheckBox();
            this.SuspendLayout();
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(0, 3);
            this.lblName.Text = "&Name:";
            this.txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtName.Location = new System.Drawing.Point(112, 0);
            this.txtName.Size = new System.Drawing.Size(296, 20);
            this.txtName.TabIndex = 1;
            this.txtName.TextChanged += new EventHandler(this.OnValueChanged);
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(0, 35);
            this.lblDescription.Text = "&Description:";
            this.txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtDescription.Location = new System.Drawing.Point(112, 32);
            this.txtDescription.Multiline = true;
            this.txtDescription.Size = new System.Drawing.Size(296, 80);
            this.txtDescription.TabIndex = 3;
            this.txtDescription.TextChanged += new EventHandler(this.OnValueChanged);
            this.enableDisableCtrl.Location = new System.Drawing.Point(0, 120);
            this.enableDisableCtrl.Size = new System.Drawing.Size(408, 72);
            this.enableDisableCtrl.TabIndex = 4;
            this.enableDisableCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
            this.chkAutoOpen.AutoSize = true;
            this.chkAutoOpen.Location = new System.Drawing.Point(0, 200);
            this.chkAutoOpen.Text = "&Open the monitor view when the state changes";
            this.chkAutoOpen.TabIndex = 5;
            this.chkAutoOpen.CheckStateChanged += new EventHandler(this.OnValueChanged);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.enableDisableCtrl);
            this.Controls.Add(this.chkAutoOpen);
            this.Name = "GeneralCtrl";
            this.Size = new System.Drawing.Size(408, 224);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
