using System;
using System.Linq;
using System.Windows.Forms;

namespace ServerManager.Lib.Actions.Email
{
    public class EmailCfgCtrl : BaseActionCfgCtrl
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblAddrs;
        private ListBox lstAddrs;
        private ComboBox cbxAddrs;
        private Button btnAdd;
        private Button btnDelete;
        private Button btnTextMessage;
        private Button btnErrorSubject;
        private Forms.CBTextBox txtTextMessage;
        private Forms.CBTextBox txtSubject;
        private Label lblErrorSubject;
        private Panel pnlHtmlMessage;
        private CheckBox chkOverrideDefaultHtmlTemplate;
        private Button btnClear;
        private Export.SelectHtmlTemplateCtrl selectHtmlTemplateCtrl;
        private Panel pnlAttachmentMessage;
        private Panel pnlEncoding;
        private RadioButton rdoUtf8;
        private RadioButton rdoAscii;
        private CheckBox chkCompress;
        private ComboBox cbxAttachmentType;
        private Label lblType;
        private ComboBox cbxEmailType;
        private Panel pnlTextMessage;
        private Label lblMessage;
        private Label lblEmailType;
        private ComboBox cbxOptions;
        private Label lblAddressOptions;
        private Panel pnlAddresses;

        public EmailCfgCtrl()
        {
            InitializeComponent();
            cbxEmailType.DataSource = Enum.GetValues(typeof(EmailTypes));
            cbxAttachmentType.Items.Add(Lib.IO.FileTypes.CSV);
            cbxAttachmentType.Items.Add(Lib.IO.FileTypes.PDF);
            cbxAttachmentType.Items.Add(Lib.IO.FileTypes.TXT);
        }
        #region Methods

        #region Public: Initialize(dats)

        public override void Initialize(Dat.Dats dats)
        {
            base.Initialize(dats);
            this.selectHtmlTemplateCtrl.Initialize(dats);
        }

        #endregion

        #region Protected: Dispose(disposing)

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Protected: PopulateControls()

        protected override void PopulateControls()
        {
            if (cfg == null)
            {
                return;
            }
            this.cbxOptions.SelectedIndex = (int)cfg.AddressOptions;
            this.lstAddrs.Items.Clear();
            this.lstAddrs.Items.AddRange(cfg.Addresses.ToArray());
            this.txtSubject.Text = cfg.Subject;
            this.cbxEmailType.SelectedItem = cfg.EmailType;
            this.selectHtmlTemplateCtrl.Value = cfg.HtmlTemplate;
            this.chkOverrideDefaultHtmlTemplate.Checked = !string.IsNullOrEmpty(
                cfg.HtmlTemplate);
            this.txtTextMessage.Text = cfg.TextMessage;
            this.cbxAttachmentType.SelectedItem = cfg.FileType;
            if (cfg.Unicode)
            {
                rdoUtf8.Checked = true;
            }
            else
            {
                rdoAscii.Checked = true;
            }
            this.chkCompress.Checked = cfg.Compress;
        }

        #endregion

        #region Private: LoadEmailAddresses()

        private void LoadEmailAddresses()
        {
            var addrsDic = new System.Collections.Generic.Dictionary<string, string>();
            foreach (var actionCfg in dats.ActionsDat.Items)
            {
                EmailCfg cfg = actionCfg.BaseCfg as EmailCfg;
                if (cfg != null)
                {
                    foreach (string addr in cfg.Addresses)
                    {
                        string lower = addr.ToLower();
                        if (!addrsDic.ContainsKey(lower))
                        {
                            addrsDic.Add(lower, addr);
                        }
                    }
                }
            }
            var addrs = from i in addrsDic.Values
                        orderby i
                        select i;
            this.cbxAddrs.Items.AddRange(addrs.ToArray());
        }

        #endregion

        #region Private: AddAddress()

        private void AddAddress()
        {
            try
            {
                var addr = this.cbxAddrs.Text.Trim();
                if (string.IsNullOrEmpty(addr))
                {
                    return;
                }
                if (!cfg.ContainsAddress(addr))
                {
                    Lib.Email.SmtpMail.ValidateEmailAddress(addr);
                    cfg.AddAddress(addr);
                    lstAddrs.Items.Add(addr);
                    OnValueChanged();
                }
                this.cbxAddrs.SelectedItem = null;
                this.cbxAddrs.Text = string.Empty;
                this.cbxAddrs.Focus();
            }
            catch (Exception x)
            {
                Forms.CBMessageBox.Show(x);
            }
        }

        #endregion

        #region Private Event Handlers

        #region cbxOptions_SelectedIndexChanged

        private void cbxOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                AddressOptions option
                    = (AddressOptions)(byte)cbxOptions.SelectedIndex;
                switch (option)
                {
                    case AddressOptions.UseAddresses:
                        pnlAddresses.Enabled = true;
                        break;
                    case AddressOptions.UseBoth:
                        pnlAddresses.Enabled = true;
                        break;
                    default:
                        pnlAddresses.Enabled = false;
                        break;
                }
                if (initialized)
                {
                    cfg.AddressOptions = option;
                    OnValueChanged();
                }
            }
            catch (Exception x)
            {
                Forms.CBMessageBox.Show(x);
            }
        }

        #endregion

        #region btnAdd_Click()

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddAddress();
        }

        #endregion

        #region btnClear_Click()

        private void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                if (cfg.Addresses.Count > 0)
                {
                    cfg.ClearAddresses();
                    lstAddrs.Items.Clear();
                    OnValueChanged();
                }
            }
            catch (Exception x)
            {
                Forms.CBMessageBox.Show(x);
            }
        }

        #endregion

        #region btnDelete_Click  

        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                int delIndex = -1;
                System.Collections.Generic.List<string> delItems = new System.Collections.Generic.List<string>();
                foreach (string selItem in lstAddrs.SelectedItems)
                {
                    if (delIndex == -1)
                    {
                        delIndex = lstAddrs.Items.IndexOf(selItem);
                    }
                    else
                    {
                        delIndex = Math.Min(delIndex, lstAddrs.Items.IndexOf(selItem));
                    }
                    cfg.RemoveAddress(selItem);
                    delItems.Add(selItem);
                }
                foreach (string delItem in delItems)
                {
                    lstAddrs.Items.Remove(delItem);
                }
                OnValueChanged();
                lstAddrs.Focus();
                if (lstAddrs.Items.Count > 0)
                {
                    if (lstAddrs.Items.Count > delIndex)
                    {
                        lstAddrs.SelectedIndex = delIndex;
                    }
                    else
                    {
                        lstAddrs.SelectedIndex = delIndex = delIndex - 1;
                    }
                }
            }
            catch (Exception x)
            {
                Forms.CBMessageBox.Show(x);
            }
        }

        #endregion

        #region cbxAddrs_KeyPress

        private void cbxAddrs_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                AddAddress();
            }
        }

        #endregion

        #region cbxAddrs_TextChanged()

        private void cbxAddrs_TextChanged(object sender, EventArgs e)
        {
            btnAdd.Enabled = cbxAddrs.Text.Length > 0;
        }

        #endregion

        #region cbxAddrs_SelectedIndexChanged()

        private void cbxAddrs_SelectedIndexChanged(object sender, EventArgs e)
        {
            AddAddress();
        }

        #endregion

        #region lstAddrs_SelectedValueChanged()

        private void lstAddrs_SelectedValueChanged(object sender, EventArgs e)
        {
            btnDelete.Enabled = lstAddrs.SelectedItem != null;
        }

        #endregion

        #region chkOverrideDefaultHtmlTemplate_CheckedChanged

        private void chkOverrideDefaultHtmlTemplate_CheckedChanged(object sender, EventArgs e)
        {
            this.selectHtmlTemplateCtrl.Enabled = this.chkOverrideDefaultHtmlTemplate.Checked;

            if (!initialized)
            {
                return;
            }
            try
            {
                if (cfg != null)
                {
                    if (!this.chkOverrideDefaultHtmlTemplate.Checked)
                    {
                        cfg.HtmlTemplate = string.Empty;
                    }
                    else
                    {
                        cfg.HtmlTemplate = this.selectHtmlTemplateCtrl.Value;
                    }
                    OnValueChanged();
                }
            }
            catch (Exception x)
            {
                Forms.CBMessageBox.Show(x);
            }
        }

        #endregion

        #region selectHtmlTemplateCtrl_ValueChanged()

        private void selectHtmlTemplateCtrl_ValueChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }
            try
            {
                if (cfg != null)
                {
                    cfg.HtmlTemplate = this.selectHtmlTemplateCtrl.Value;
                    OnValueChanged();
                }
            }
            catch (Exception x)
            {
                Forms.CBMessageBox.Show(x);
            }
        }

        #endregion

        #region txtSubject_TextChanged

        private void txtSubject_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }
            try
            {
                if (cfg != null)
                {
                    if (cfg.Subject != txtSubject.Text)
                    {
                        cfg.Subject = txtSubject.Text;
                        OnValueChanged();
                    }
                }
            }
            catch (Exception x)
            {
                Forms.CBMessageBox.Show(x);
            }
        }

        #endregion

        #region txtTextMessage_TextChanged

        private void txtTextMessage_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }
            try
            {
                if (cfg != null)
                {
                    if (cfg.TextMessage != txtTextMessage.Text)
                    {
                        cfg.TextMessage = txtTextMessage.Text;
                        OnValueChanged();
                    }
                }
            }
            catch (Exception x)
            {
                Forms.CBMessageBox.Show(x);
            }
        }

        #endregion

        #region btnSubject_Click

        private void btnSubject_Click(object sender, EventArgs e)
        {
            InsertTag(txtSubject, replacementTag);
        }

        #endregion

        #region btnTextMessage_Click

        private void btnTextMessage_Click(object sender, EventArgs e)
        {
            InsertTag(txtTextMessage, replacementTag);
        }

        #endregion
   
        #region cbxEmailType_SelectedIndexChanged

        private void cbxEmailType_SelectedIndexChanged(object sender, EventArgs e)
        {
            var v = (EmailTypes)cbxEmailType.SelectedItem;
            switch (v)
            {
                case EmailTypes.HTML:
                    pnlTextMessage.Visible = false;
                    pnlAttachmentMessage.Visible = false;
                    pnlHtmlMessage.Top = cbxEmailType.Bottom
                        + 8;
                    pnlHtmlMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    pnlHtmlMessage.Visible = true;
                    break;
                case EmailTypes.Text:
                    pnlHtmlMessage.Visible = false;
                    pnlAttachmentMessage.Visible = false;
                    pnlTextMessage.Visible = true;
                    if (initialized)
                    {
                        txtTextMessage.Text = EmailCfg.DEFAULT_MESSAGE;
                    }
                    break;
                case EmailTypes.Attachment:
                    pnlTextMessage.Visible = true;
                    pnlAttachmentMessage.Visible = true;
                    pnlHtmlMessage.Top = pnlAttachmentMessage.Bottom
                        + 8;
                    pnlHtmlMessage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
                    pnlHtmlMessage.Visible = true;
                    txtTextMessage.Text = EmailCfg.DEFAULT_ATTACHMENT_MESSAGE;
                    break;
            }
            if (!initialized)
            {
                return;
            }
            try
            {
                if (cfg != null)
                {
                    cfg.EmailType = v;
                    OnValueChanged();
                }
            }
            catch (Exception x)
            {
                Forms.CBMessageBox.Show(x);
            }
        }

        #endregion

        #region cbxAttachmentType_SelectedIndexChanged

        private void cbxAttachmentType_SelectedIndexChanged(object sender, EventArgs e)
        {
            IO.FileTypes fileType
                = (IO.FileTypes)cbxAttachmentType.SelectedItem;
            if (IO.FileTypes.CSV == fileType)
            {
                pnlEncoding.Enabled = true;
                rdoAscii.Checked = true;
            }
            else
            {
                pnlEncoding.Enabled = false;
                rdoUtf8.Checked = true;
            }
            if (!initialized)
            {
                return;
            }
            try
            {
                if (cfg != null)
                {
                    cfg.FileType = fileType;
                    OnValueChanged();
                }
            }
            catch (Exception x)
            {
                Forms.CBMessageBox.Show(x);
            }
        }

        #endregion

        #region Encoding_CheckedChanged

        private void Encoding_CheckedChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }
            try
            {
                if (cfg != null)
                {  
                    cfg.Unicode = rdoUtf8.Checked;
                    OnValueChanged(); 
                }
            }
            catch (Exception x)
            {
                Forms.CBMessageBox.Show(x);
            }
        }

        #endregion

        #region chkCompress_CheckedChanged

        private void chkCompress_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (cfg != null)
                {
                    cfg.Compress
                        = chkCompress.Checked;
                    OnValueChanged();
                }
            }
            catch (Exception x)
            {
                Forms.CBMessageBox.Show(x);
            }
        }

        #endregion

        #endregion

        #endregion

        #region Properties

        #region Public: Value

        private EmailCfg cfg;
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public override BaseActionCfg Value
        {
            get { return cfg; }
            set
            {
                base.Value = value;
                this.cfg = (EmailCfg)value;
                initialized = false;
                LoadEmailAddresses();
                PopulateControls();
                initialized = true;
            }
        }

        #endregion

        #endregion

        #region InitializeComponent()

        private void InitializeComponent()
        {
            this.lblAddrs = new System.Windows.Forms.Label();
            this.lstAddrs = new System.Windows.Forms.ListBox();
            this.cbxAddrs = new System.Windows.Forms.ComboBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnTextMessage = new System.Windows.Forms.Button();
            this.btnErrorSubject = new System.Windows.Forms.Button();
            this.txtTextMessage = new ServerManager.Lib.Forms.CBTextBox();
            this.txtSubject = new ServerManager.Lib.Forms.CBTextBox();
            this.lblErrorSubject = new System.Windows.Forms.Label();
            this.pnlHtmlMessage = new System.Windows.Forms.Panel();
            this.selectHtmlTemplateCtrl = new ServerManager.Lib.Export.SelectHtmlTemplateCtrl();
            this.chkOverrideDefaultHtmlTemplate = new System.Windows.Forms.CheckBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.pnlAttachmentMessage = new System.Windows.Forms.Panel();
            this.pnlEncoding = new System.Windows.Forms.Panel();
            this.rdoUtf8 = new System.Windows.Forms.RadioButton();
            this.rdoAscii = new System.Windows.Forms.RadioButton();
            this.chkCompress = new System.Windows.Forms.CheckBox();
            this.cbxAttachmentType = new System.Windows.Forms.ComboBox();
            this.lblType = new System.Windows.Forms.Label();
            this.cbxEmailType = new System.Windows.Forms.ComboBox();
            this.pnlTextMessage = new System.Windows.Forms.Panel();
            this.lblMessage = new System.Windows.Forms.Label();
            this.lblEmailType = new System.Windows.Forms.Label();
            this.cbxOptions = new System.Windows.Forms.ComboBox();
            this.lblAddressOptions = new System.Windows.Forms.Label();
            this.pnlAddresses = new System.Windows.Forms.Panel();
            this.pnlHtmlMessage.SuspendLayout();
            this.pnlAttachmentMessage.SuspendLayout();
            this.pnlEncoding.SuspendLayout();
            this.pnlTextMessage.SuspendLayout();
            this.pnlAddresses.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblAddrs
            // 
            this.lblAddrs.AutoSize = true;
            this.lblAddrs.Location = new System.Drawing.Point(19, 3);
            this.lblAddrs.Name = "lblAddrs";
            this.lblAddrs.Size = new System.Drawing.Size(59, 13);
            this.lblAddrs.TabIndex = 0;
            this.lblAddrs.Text = "Addresses:";
            // 
            // lstAddrs
            // 
            this.lstAddrs.FormattingEnabled = true;
            this.lstAddrs.Location = new System.Drawing.Point(88, 24);
            this.lstAddrs.Name = "lstAddrs";
            this.lstAddrs.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstAddrs.Size = new System.Drawing.Size(296, 56);
            this.lstAddrs.TabIndex = 2;
            this.lstAddrs.SelectedValueChanged += new System.EventHandler(this.lstAddrs_SelectedValueChanged);
            // 
            // cbxAddrs
            // 
            this.cbxAddrs.Location = new System.Drawing.Point(88, 0);
            this.cbxAddrs.Name = "cbxAddrs";
            this.cbxAddrs.Size = new System.Drawing.Size(296, 21);
            this.cbxAddrs.TabIndex = 1;
            this.cbxAddrs.SelectedIndexChanged += new System.EventHandler(this.cbxAddrs_SelectedIndexChanged);
            this.cbxAddrs.TextChanged += new System.EventHandler(this.cbxAddrs_TextChanged);
            this.cbxAddrs.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cbxAddrs_KeyPress);
            // 
            // btnAdd
            // 
            this.btnAdd.Enabled = false;
            this.btnAdd.Image = global::ServerManager.Lib.Properties.Resources.add;
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAdd.Location = new System.Drawing.Point(392, 0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(72, 24);
            this.btnAdd.TabIndex = 3;
            this.btnAdd.Text = "Add";
            this.btnAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Enabled = false;
            this.btnDelete.Image = global::ServerManager.Lib.Properties.Resources.unassign;
            this.btnDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDelete.Location = new System.Drawing.Point(392, 24);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(72, 24);
            this.btnDelete.TabIndex = 4;
            this.btnDelete.Text = "Remove";
            this.btnDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnTextMessage
            // 
            this.btnTextMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTextMessage.Location = new System.Drawing.Point(416, 0);
            this.btnTextMessage.Name = "btnTextMessage";
            this.btnTextMessage.Size = new System.Drawing.Size(72, 24);
            this.btnTextMessage.TabIndex = 2;
            this.btnTextMessage.Text = "<Var>";
            this.btnTextMessage.UseVisualStyleBackColor = true;
            this.btnTextMessage.Click += new System.EventHandler(this.btnTextMessage_Click);
            // 
            // btnErrorSubject
            // 
            this.btnErrorSubject.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnErrorSubject.Location = new System.Drawing.Point(440, 107);
            this.btnErrorSubject.Name = "btnErrorSubject";
            this.btnErrorSubject.Size = new System.Drawing.Size(72, 24);
            this.btnErrorSubject.TabIndex = 5;
            this.btnErrorSubject.Text = "<Var>";
            this.btnErrorSubject.UseVisualStyleBackColor = true;
            this.btnErrorSubject.Click += new System.EventHandler(this.btnSubject_Click);
            // 
            // txtTextMessage
            // 
            this.txtTextMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTextMessage.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTextMessage.Location = new System.Drawing.Point(64, 0);
            this.txtTextMessage.Multiline = true;
            this.txtTextMessage.Name = "txtTextMessage";
            this.txtTextMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtTextMessage.Size = new System.Drawing.Size(344, 96);
            this.txtTextMessage.TabIndex = 1;
            this.txtTextMessage.TextChanged += new System.EventHandler(this.txtTextMessage_TextChanged);
            // 
            // txtSubject
            // 
            this.txtSubject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSubject.Location = new System.Drawing.Point(88, 109);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Size = new System.Drawing.Size(344, 20);
            this.txtSubject.TabIndex = 4;
            this.txtSubject.TextChanged += new System.EventHandler(this.txtSubject_TextChanged);
            // 
            // lblErrorSubject
            // 
            this.lblErrorSubject.AutoSize = true;
            this.lblErrorSubject.Location = new System.Drawing.Point(32, 112);
            this.lblErrorSubject.Name = "lblErrorSubject";
            this.lblErrorSubject.Size = new System.Drawing.Size(46, 13);
            this.lblErrorSubject.TabIndex = 3;
            this.lblErrorSubject.Text = "Subject:";
            // 
            // pnlHtmlMessage
            // 
            this.pnlHtmlMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlHtmlMessage.Controls.Add(this.selectHtmlTemplateCtrl);
            this.pnlHtmlMessage.Controls.Add(this.chkOverrideDefaultHtmlTemplate);
            this.pnlHtmlMessage.Location = new System.Drawing.Point(88, 320);
            this.pnlHtmlMessage.Name = "pnlHtmlMessage";
            this.pnlHtmlMessage.Size = new System.Drawing.Size(424, 40);
            this.pnlHtmlMessage.TabIndex = 10;
            this.pnlHtmlMessage.Visible = false;
            // 
            // selectHtmlTemplateCtrl
            // 
            this.selectHtmlTemplateCtrl.Enabled = false;
            this.selectHtmlTemplateCtrl.Location = new System.Drawing.Point(16, 16);
            this.selectHtmlTemplateCtrl.Name = "selectHtmlTemplateCtrl";
            this.selectHtmlTemplateCtrl.Size = new System.Drawing.Size(408, 24);
            this.selectHtmlTemplateCtrl.TabIndex = 1;
            this.selectHtmlTemplateCtrl.ValueChanged += new System.EventHandler(this.selectHtmlTemplateCtrl_ValueChanged);
            // 
            // chkOverrideDefaultHtmlTemplate
            // 
            this.chkOverrideDefaultHtmlTemplate.AutoSize = true;
            this.chkOverrideDefaultHtmlTemplate.Location = new System.Drawing.Point(0, 0);
            this.chkOverrideDefaultHtmlTemplate.Name = "chkOverrideDefaultHtmlTemplate";
            this.chkOverrideDefaultHtmlTemplate.Size = new System.Drawing.Size(195, 17);
            this.chkOverrideDefaultHtmlTemplate.TabIndex = 0;
            this.chkOverrideDefaultHtmlTemplate.Text = "Override the &default HTML template";
            this.chkOverrideDefaultHtmlTemplate.UseVisualStyleBackColor = true;
            this.chkOverrideDefaultHtmlTemplate.CheckedChanged += new System.EventHandler(this.chkOverrideDefaultHtmlTemplate_CheckedChanged);
            // 
            // btnClear
            // 
            this.btnClear.Image = global::ServerManager.Lib.Properties.Resources.clear;
            this.btnClear.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClear.Location = new System.Drawing.Point(392, 48);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(72, 24);
            this.btnClear.TabIndex = 5;
            this.btnClear.Text = "Clear";
            this.btnClear.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // pnlAttachmentMessage
            // 
            this.pnlAttachmentMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlAttachmentMessage.Controls.Add(this.pnlEncoding);
            this.pnlAttachmentMessage.Controls.Add(this.chkCompress);
            this.pnlAttachmentMessage.Controls.Add(this.cbxAttachmentType);
            this.pnlAttachmentMessage.Controls.Add(this.lblType);
            this.pnlAttachmentMessage.Location = new System.Drawing.Point(24, 264);
            this.pnlAttachmentMessage.Name = "pnlAttachmentMessage";
            this.pnlAttachmentMessage.Size = new System.Drawing.Size(264, 48);
            this.pnlAttachmentMessage.TabIndex = 9;
            this.pnlAttachmentMessage.Visible = false;
            // 
            // pnlEncoding
            // 
            this.pnlEncoding.Controls.Add(this.rdoUtf8);
            this.pnlEncoding.Controls.Add(this.rdoAscii);
            this.pnlEncoding.Enabled = false;
            this.pnlEncoding.Location = new System.Drawing.Point(144, 3);
            this.pnlEncoding.Name = "pnlEncoding";
            this.pnlEncoding.Size = new System.Drawing.Size(112, 17);
            this.pnlEncoding.TabIndex = 2;
            // 
            // rdoUtf8
            // 
            this.rdoUtf8.AutoSize = true;
            this.rdoUtf8.Location = new System.Drawing.Point(56, 0);
            this.rdoUtf8.Name = "rdoUtf8";
            this.rdoUtf8.Size = new System.Drawing.Size(55, 17);
            this.rdoUtf8.TabIndex = 1;
            this.rdoUtf8.TabStop = true;
            this.rdoUtf8.Text = "UTF-8";
            this.rdoUtf8.UseVisualStyleBackColor = true;
            this.rdoUtf8.CheckedChanged += new System.EventHandler(this.Encoding_CheckedChanged);
            // 
            // rdoAscii
            // 
            this.rdoAscii.AutoSize = true;
            this.rdoAscii.Location = new System.Drawing.Point(0, 0);
            this.rdoAscii.Name = "rdoAscii";
            this.rdoAscii.Size = new System.Drawing.Size(52, 17);
            this.rdoAscii.TabIndex = 0;
            this.rdoAscii.TabStop = true;
            this.rdoAscii.Text = "ASCII";
            this.rdoAscii.UseVisualStyleBackColor = true;
            this.rdoAscii.CheckedChanged += new System.EventHandler(this.Encoding_CheckedChanged);
            // 
            // chkCompress
            // 
            this.chkCompress.AutoSize = true;
            this.chkCompress.Location = new System.Drawing.Point(64, 27);
            this.chkCompress.Name = "chkCompress";
            this.chkCompress.Size = new System.Drawing.Size(136, 17);
            this.chkCompress.TabIndex = 2;
            this.chkCompress.Text = "Compress to ZIP format";
            this.chkCompress.UseVisualStyleBackColor = true;
            this.chkCompress.CheckedChanged += new System.EventHandler(this.chkCompress_CheckedChanged);
            // 
            // cbxAttachmentType
            // 
            this.cbxAttachmentType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAttachmentType.FormattingEnabled = true;
            this.cbxAttachmentType.Location = new System.Drawing.Point(64, 0);
            this.cbxAttachmentType.Name = "cbxAttachmentType";
            this.cbxAttachmentType.Size = new System.Drawing.Size(64, 21);
            this.cbxAttachmentType.TabIndex = 1;
            this.cbxAttachmentType.SelectedIndexChanged += new System.EventHandler(this.cbxAttachmentType_SelectedIndexChanged);
            // 
            // lblType
            // 
            this.lblType.Location = new System.Drawing.Point(0, 3);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(56, 13);
            this.lblType.TabIndex = 0;
            this.lblType.Text = "File type:";
            this.lblType.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cbxEmailType
            // 
            this.cbxEmailType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxEmailType.FormattingEnabled = true;
            this.cbxEmailType.Location = new System.Drawing.Point(88, 133);
            this.cbxEmailType.Name = "cbxEmailType";
            this.cbxEmailType.Size = new System.Drawing.Size(128, 21);
            this.cbxEmailType.TabIndex = 7;
            this.cbxEmailType.SelectedIndexChanged += new System.EventHandler(this.cbxEmailType_SelectedIndexChanged);
            // 
            // pnlTextMessage
            // 
            this.pnlTextMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlTextMessage.Controls.Add(this.lblMessage);
            this.pnlTextMessage.Controls.Add(this.txtTextMessage);
            this.pnlTextMessage.Controls.Add(this.btnTextMessage);
            this.pnlTextMessage.Location = new System.Drawing.Point(24, 160);
            this.pnlTextMessage.Name = "pnlTextMessage";
            this.pnlTextMessage.Size = new System.Drawing.Size(488, 96);
            this.pnlTextMessage.TabIndex = 8;
            this.pnlTextMessage.Visible = false;
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(0, 0);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(56, 13);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "Message:";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblEmailType
            // 
            this.lblEmailType.AutoSize = true;
            this.lblEmailType.Location = new System.Drawing.Point(44, 136);
            this.lblEmailType.Name = "lblEmailType";
            this.lblEmailType.Size = new System.Drawing.Size(34, 13);
            this.lblEmailType.TabIndex = 6;
            this.lblEmailType.Text = "Type:";
            // 
            // cbxOptions
            // 
            this.cbxOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxOptions.Items.AddRange(new object[] {
            "Email to Addresses Below",
            "Only Email to Host Contact Addresses",
            "Email to Addresses Below and Host Contact Addresses"});
            this.cbxOptions.Location = new System.Drawing.Point(88, 0);
            this.cbxOptions.Name = "cbxOptions";
            this.cbxOptions.Size = new System.Drawing.Size(296, 21);
            this.cbxOptions.TabIndex = 1;
            this.cbxOptions.SelectedIndexChanged += new System.EventHandler(this.cbxOptions_SelectedIndexChanged);
            // 
            // lblAddressOptions
            // 
            this.lblAddressOptions.AutoSize = true;
            this.lblAddressOptions.Location = new System.Drawing.Point(32, 3);
            this.lblAddressOptions.Name = "lblAddressOptions";
            this.lblAddressOptions.Size = new System.Drawing.Size(46, 13);
            this.lblAddressOptions.TabIndex = 0;
            this.lblAddressOptions.Text = "Options:";
            // 
            // pnlAddresses
            // 
            this.pnlAddresses.Controls.Add(this.btnClear);
            this.pnlAddresses.Controls.Add(this.btnDelete);
            this.pnlAddresses.Controls.Add(this.btnAdd);
            this.pnlAddresses.Controls.Add(this.cbxAddrs);
            this.pnlAddresses.Controls.Add(this.lblAddrs);
            this.pnlAddresses.Controls.Add(this.lstAddrs);
            this.pnlAddresses.Enabled = false;
            this.pnlAddresses.Location = new System.Drawing.Point(0, 24);
            this.pnlAddresses.Name = "pnlAddresses";
            this.pnlAddresses.Size = new System.Drawing.Size(512, 80);
            this.pnlAddresses.TabIndex = 2;
            // 
            // EmailCfgCtrl
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.cbxOptions);
            this.Controls.Add(this.lblAddressOptions);
            this.Controls.Add(this.lblEmailType);
            this.Controls.Add(this.pnlAttachmentMessage);
            this.Controls.Add(this.cbxEmailType);
            this.Controls.Add(this.pnlHtmlMessage);
            this.Controls.Add(this.btnErrorSubject);
            this.Controls.Add(this.txtSubject);
            this.Controls.Add(this.lblErrorSubject);
            this.Controls.Add(this.pnlTextMessage);
            this.Controls.Add(this.pnlAddresses);
            this.Name = "EmailCfgCtrl";
            this.Size = new System.Drawing.Size(512, 360);
            this.pnlHtmlMessage.ResumeLayout(false);
            this.pnlHtmlMessage.PerformLayout();
            this.pnlAttachmentMessage.ResumeLayout(false);
            this.pnlAttachmentMessage.PerformLayout();
            this.pnlEncoding.ResumeLayout(false);
            this.pnlEncoding.PerformLayout();
            this.pnlTextMessage.ResumeLayout(false);
            this.pnlTextMessage.PerformLayout();
            this.pnlAddresses.ResumeLayout(false);
            this.pnlAddresses.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
