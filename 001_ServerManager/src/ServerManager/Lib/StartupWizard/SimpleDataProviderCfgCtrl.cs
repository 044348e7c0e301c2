using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.StartupWizard
{
    #region  SimpleDataProviderCfgCtrl

    /// <summary>
    /// The startup wizard's editor for one repository: the page fixes the role and the name, so
    /// only the provider type, the type's own settings and a connection test are shown. Edits go
    /// straight into Value, whose IsDirty the page checks before it stores it.
    /// </summary>
    public class SimpleDataProviderCfgCtrl : CBCtrl
    {
        private DataProviderCfg cfg;
        private Dats dats;
        private bool initialized;

        private Label lblType;
        private ComboBox cbxType;
        private Panel pnl;
        private Button btnTest;

        public SimpleDataProviderCfgCtrl()
        {
            this.InitializeComponent();
            this.cbxType.DataSource = Enum.GetValues(typeof(DataProviderTypes));
        }

        public void Initialize(Dats dats)
        {
            this.dats = dats;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataProviderCfg Value
        {
            get { return this.cfg; }
            set
            {
                this.cfg = value;
                // A null config disables the whole control.
                this.Enabled = this.cfg != null;
                this.initialized = false;
                if (this.cfg != null) this.cbxType.SelectedItem = this.cfg.Type;
                this.initialized = true;
                this.ShowTypeCtrl();
            }
        }

        private void cbxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.initialized || this.cfg == null) return;
            try
            {
                DataProviderTypes type = (DataProviderTypes)this.cbxType.SelectedItem;
                // The provider settings are replaced only when the type really changes.
                if (this.cfg.Type != type) this.cfg.BaseCfg = DataProviderFactory.CreateCfg(this.cfg, type);
                this.ShowTypeCtrl();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void ShowTypeCtrl()
        {
            this.pnl.Controls.Clear();
            if (this.cfg == null) return;
            BaseDataProviderCfgCtrl ctrl = DataProviderFactory.CreateCfgCtrl(this.cfg.Type);
            ctrl.Initialize(this.dats);
            ctrl.AutoScroll = true;
            ctrl.Dock = DockStyle.Fill;
            ctrl.Value = this.cfg.BaseCfg;
            this.pnl.Controls.Add(ctrl);
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.cfg == null) return;
                this.SetWaitCursor();
                this.cfg.ValidateConfiguration();
                this.cfg.Test();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            this.SetDefaultCursor();
        }

        private void InitializeComponent()
        {
            this.lblType = new Label();
            this.cbxType = new ComboBox();
            this.pnl = new Panel();
            this.btnTest = new Button();
            this.SuspendLayout();
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new Point(0, 4);
            this.lblType.Name = "lblType";
            this.lblType.Text = "Type:";
            // 
            // cbxType
            // 
            this.cbxType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxType.Location = new Point(80, 0);
            this.cbxType.Name = "cbxType";
            this.cbxType.Size = new Size(200, 21);
            this.cbxType.TabIndex = 0;
            this.cbxType.SelectedIndexChanged += new EventHandler(this.cbxType_SelectedIndexChanged);
            // 
            // pnl
            // 
            this.pnl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnl.Location = new Point(0, 32);
            this.pnl.Name = "pnl";
            this.pnl.Size = new Size(552, 332);
            this.pnl.TabIndex = 1;
            // 
            // btnTest
            // 
            this.btnTest.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnTest.Location = new Point(472, 372);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new Size(80, 24);
            this.btnTest.TabIndex = 2;
            this.btnTest.Text = "&Test";
            this.btnTest.Click += new EventHandler(this.btnTest_Click);
            // 
            // SimpleDataProviderCfgCtrl
            // 
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.cbxType);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.btnTest);
            this.Name = "SimpleDataProviderCfgCtrl";
            this.Size = new Size(552, 400);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    #endregion
}
