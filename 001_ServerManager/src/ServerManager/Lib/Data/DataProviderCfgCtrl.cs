/*
 * User control that edits one DataProviderCfg: name, description, provider type and role, plus a
 * panel hosting the type-specific editor from DataProviderFactory. Assigning Value fills the
 * controls while initialized is false, so the change handlers fired by filling do not write back,
 * and then builds the type editor without raising ValueChanged. After that, each edit updates the
 * config and raises ValueChanged, and a type change replaces the config's BaseCfg and its editor.
 * Initialize supplies the Dats that the role handler and the type editors rely on.
 */
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;
using EvriVio.Forms;
using System.ComponentModel;
using System.Drawing;

namespace ServerManager.Lib.Data
{
    public class DataProviderCfgCtrl : CBCtrl
    {
        #region Fields

        private DataProviderCfg cfg;
        private bool initialized;
        private Dats dats;
        /// <summary>
        /// Set while Value rebuilds the type editor, so that rebuild is not reported as a user
        /// change.
        /// </summary>
        private bool ignoreValueChanged;
        #endregion

        #region Construction

        public DataProviderCfgCtrl()
        {
            InitializeComponent();
            // The type list offers every DataProviderTypes value; the role list is filled in a
            // fixed order that cbxType_SelectedIndexChanged relies on when it reinserts
            // ActionOutput.
            cbxType.DataSource = System.Enum.GetValues(typeof(DataProviderTypes));
            cbxRole.Items.Add(DataProviderRoles.History);
            cbxRole.Items.Add(DataProviderRoles.LogRepository);
            cbxRole.Items.Add(DataProviderRoles.ArchiveLogRepository);
            cbxRole.Items.Add(DataProviderRoles.AuxilaryLogRepository);
            cbxRole.Items.Add(DataProviderRoles.ActionOutput);
            cbxRole.Items.Add(DataProviderRoles.Undefined);


            hlpRole.TitleText = "Database Roles";
            hlpRole.MessageText = Resources.STR_ROLE_HELP;
            
        }
        #endregion

        #region Methods
        public void Initialize(Dats dats)
        {
            this.dats = dats;
        }
        #endregion

        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataProviderCfg Value
        {
            get => cfg;
            // Order matters: initialized is false while PopulateControls sets texts and
            // selections, so handlers only adjust the role list. The type handler then runs with
            // initialized true to build the editor panel, with ignoreValueChanged keeping it from
            // listeners. A null value disables the whole control.
            set
            {
                cfg = value;
                this.Enabled = cfg != null;
                initialized = false;
                PopulateControls();
                initialized = true;

                ignoreValueChanged = true;
                this.cbxType_SelectedIndexChanged(this, new System.EventArgs());
                ignoreValueChanged = false;
            }
        }
        #endregion

        #region Events

        public event System.EventHandler ValueChanged;

        private void txtName_TextChanged(object sender, System.EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                if (cfg == null)
                {
                    return;
                }
                cfg.Name = txtName.Text;
                this.OnValueChanged();
            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtDescription_TextChanged(object sender, System.EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                if (cfg == null)
                {
                    return;
                }
                cfg.Description = txtDescription.Text;
                this.OnValueChanged();
            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void cbxType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // ActionOutput is not offered for the file system. This part runs before the initialized
            // check, so the role list always matches the selected type.
            if ((DataProviderTypes)cbxType.SelectedItem == DataProviderTypes.FileSystem)
            {
                if (cbxRole.Items.Contains(DataProviderRoles.ActionOutput))
                    cbxRole.Items.Remove(DataProviderRoles.ActionOutput);

            }
            else
            {
                // Index 4 returns ActionOutput to the place the constructor gave it, after
                // AuxilaryLogRepository and before Undefined.
                if (!cbxRole.Items.Contains(DataProviderRoles.ActionOutput))
                    cbxRole.Items.Insert(4, DataProviderRoles.ActionOutput);
            }

            if (!initialized)
            {
                return;
            }

            try
            {
                // The old editor is removed even when cfg is null, which leaves the panel empty.
                pnl.Controls.Clear();
                if (cfg == null)
                {
                    return;
                }

                DataProviderTypes type = (DataProviderTypes)cbxType.SelectedItem;
                // Switching type discards the old type-specific settings and starts from a new
                // factory config; reselecting the same type keeps them.
                if (cfg.Type != type)
                {
                    cfg.BaseCfg = DataProviderFactory.CreateCfg(cfg, type);
                }

                BaseDataProviderCfgCtrl ctrl = DataProviderFactory.CreateCfgCtrl(cfg.Type);
                ctrl.Initialize(this.dats);
                ctrl.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
                ctrl.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
                ctrl.AutoScroll = true;
                ctrl.Dock = System.Windows.Forms.DockStyle.Fill;
                // Edits inside the type editor are passed on as this control's ValueChanged.
                ctrl.ValueChanged += new System.EventHandler(this.ctrl_ValueChanged);
                ctrl.Value = cfg.BaseCfg;
                pnl.Controls.Add(ctrl);
                
                if (!ignoreValueChanged)
                {
                    this.OnValueChanged();
                }
            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void cbxRole_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                if (cfg == null)
                {
                    return;
                }
                cfg.Role = (DataProviderRoles)cbxRole.SelectedItem;
                // Only new entries get a generated name and description, and setting these texts
                // fires the text handlers that write them into cfg. E.g. choosing History gives a
                // name from GetNextAvailableName("History").
                if (cfg.IsNew)
                {
                    this.txtName.Text = dats.DataProvidersDat.GetNextAvailableName(cfg.BaseCfg.DefaultName);
                    this.txtDescription.Text = DataProviderRoleDescription.ToString(cfg.Role);
                }
                cfg.BaseCfg.OnRoleUpdated();

                // The type handler adds only one editor to the panel, so index 0 is that editor.
                if (this.pnl.Controls.Count > 0)
                {
                    BaseDataProviderCfgCtrl ctrl = this.pnl.Controls[0] as BaseDataProviderCfgCtrl;
                    if (ctrl != null)
                    {
                        ctrl.OnRoleChanged();
                    }
                }
                this.OnValueChanged();
            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void ctrl_ValueChanged(object sender, System.EventArgs e)
        {
            this.OnValueChanged();
        }

        private void btnInitialize_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (cfg == null)
                {
                    return;
                }

                // Validates here and again inside cfg.Initialize; a failure shows a message box
                // and no dialog opens.
                cfg.ValidateConfiguration();
                cfg.Initialize();

            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            this.SetDefaultCursor();
        }

        private void btnTest_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (cfg == null)
                {
                    return;
                }

                cfg.ValidateConfiguration();
                cfg.Test();

            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            this.SetDefaultCursor();
        }
        #endregion

        #region Methods
        private void OnValueChanged()
        {
            if(ValueChanged != null)
            {
                ValueChanged(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Setting cbxType and then calling its handler directly brings the role list in line with
        /// the type before the role is selected, so a saved ActionOutput role is present when it is
        /// looked up. Existing entries with the Undefined, auxiliary or archive role get a locked
        /// role combo, while new entries can always change role.
        /// </summary>
        private void PopulateControls()
        {
            if(cfg == null)
            {
                txtName.Text = null;
                txtDescription.Text = null;
                cbxType_SelectedIndexChanged(this, new System.EventArgs());
                cbxRole.SelectedItem = null;
                return;
            }

            txtName.Text = cfg.Name;
            txtDescription.Text = cfg.Description;
            cbxType.SelectedItem = cfg.Type;
            cbxType_SelectedIndexChanged(this, new System.EventArgs());
            cbxRole.SelectedItem = cfg.Role;
            if(cfg.IsNew)
            {
                cbxRole.Enabled = true;
                return;
            }

            switch(cfg.Role)
            {
                case DataProviderRoles.Undefined:
                case DataProviderRoles.AuxilaryLogRepository:
                case DataProviderRoles.ArchiveLogRepository:
                    cbxRole.Enabled = false;
                    break;
                default:
                    cbxRole.Enabled = true;
                    break;
            }
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox cbxType;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.ColumnHeader clmDBStatus;
        private System.Windows.Forms.Panel pnl;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Button btnInitialize;
        private System.Windows.Forms.Label lblRole;
        private System.Windows.Forms.ComboBox cbxRole;
        private ServerManager.Lib.Forms.CBTextBox txtDescription;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblName;
        private ServerManager.Lib.Forms.CBTextBox txtName;
        private EvriVio.Forms.CBPopupHelpCtrl hlpRole;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls and wires the text, combo and button handlers that drive the edit
        /// flow above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataProviderCfgCtrl));
            this.cbxType = new System.Windows.Forms.ComboBox();
            this.lblType = new System.Windows.Forms.Label();
            this.clmDBStatus = new System.Windows.Forms.ColumnHeader();
            this.pnl = new System.Windows.Forms.Panel();
            this.btnTest = new System.Windows.Forms.Button();
            this.btnInitialize = new System.Windows.Forms.Button();
            this.lblRole = new System.Windows.Forms.Label();
            this.cbxRole = new System.Windows.Forms.ComboBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.hlpRole = new EvriVio.Forms.CBPopupHelpCtrl();
            this.txtDescription = new ServerManager.Lib.Forms.CBTextBox();
            this.txtName = new ServerManager.Lib.Forms.CBTextBox();
            this.SuspendLayout();
            // 
            // cbxType
            // 
            this.cbxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxType.FormattingEnabled = true;
            this.cbxType.Location = new System.Drawing.Point(80, 91);
            this.cbxType.Name = "cbxType";
            this.cbxType.Size = new System.Drawing.Size(150, 21);
            this.cbxType.TabIndex = 7;
            this.cbxType.SelectedIndexChanged += new System.EventHandler(this.cbxType_SelectedIndexChanged);
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(21, 94);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(49, 13);
            this.lblType.TabIndex = 6;
            this.lblType.Text = "Provider:";
            // 
            // clmDBStatus
            // 
            this.clmDBStatus.Text = "Status";
            this.clmDBStatus.Width = 564;
            // 
            // pnl
            // 
            this.pnl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnl.Location = new System.Drawing.Point(0, 120);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(512, 168);
            this.pnl.TabIndex = 8;
            // 
            // btnTest
            // 
            this.btnTest.Image = Resources.test;
            this.btnTest.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTest.Location = new System.Drawing.Point(96, 296);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(112, 24);
            this.btnTest.TabIndex = 10;
            this.btnTest.Text = "Test Connection";
            this.btnTest.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // btnInitialize
            // 
            this.btnInitialize.Image = Resources.database_initialize;
            this.btnInitialize.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnInitialize.Location = new System.Drawing.Point(8, 296);
            this.btnInitialize.Name = "btnInitialize";
            this.btnInitialize.Size = new System.Drawing.Size(80, 24);
            this.btnInitialize.TabIndex = 9;
            this.btnInitialize.Text = "Initialize";
            this.btnInitialize.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnInitialize.Click += new System.EventHandler(this.btnInitialize_Click);
            // 
            // lblRole
            // 
            this.lblRole.AutoSize = true;
            this.lblRole.Location = new System.Drawing.Point(38, 3);
            this.lblRole.Name = "lblRole";
            this.lblRole.Size = new System.Drawing.Size(32, 13);
            this.lblRole.TabIndex = 0;
            this.lblRole.Text = "Role:";
            // 
            // cbxRole
            // 
            this.cbxRole.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxRole.FormattingEnabled = true;
            this.cbxRole.Location = new System.Drawing.Point(80, 0);
            this.cbxRole.Name = "cbxRole";
            this.cbxRole.Size = new System.Drawing.Size(208, 21);
            this.cbxRole.TabIndex = 1;
            this.cbxRole.SelectedIndexChanged += new System.EventHandler(this.cbxRole_SelectedIndexChanged);
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(7, 51);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(63, 13);
            this.lblDescription.TabIndex = 4;
            this.lblDescription.Text = "Description:";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.BackColor = System.Drawing.Color.Transparent;
            this.lblName.Location = new System.Drawing.Point(32, 27);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 2;
            this.lblName.Text = "Name:";
            // 
            // hlpRole
            // 
            this.hlpRole.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("hlpRole.BackgroundImage")));
            this.hlpRole.Location = new System.Drawing.Point(296, 2);
            this.hlpRole.Name = "hlpRole";
            this.hlpRole.Size = new System.Drawing.Size(16, 16);
            this.hlpRole.TabIndex = 13;
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(80, 48);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(432, 40);
            this.txtDescription.TabIndex = 5;
            this.txtDescription.TextChanged += new System.EventHandler(this.txtDescription_TextChanged);
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(80, 24);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(432, 20);
            this.txtName.TabIndex = 3;
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // DataProviderCfgCtrl
            // 
            this.Controls.Add(this.hlpRole);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblRole);
            this.Controls.Add(this.cbxRole);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.btnInitialize);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.cbxType);
            this.Controls.Add(this.lblType);
            this.Name = "DataProviderCfgCtrl";
            this.Size = new System.Drawing.Size(512, 328);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }
}
