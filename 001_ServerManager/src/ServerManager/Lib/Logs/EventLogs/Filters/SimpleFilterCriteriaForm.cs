/*
 * Shows a modal dialog that either creates a new SimpleFilterCriteriaCfg or edits one handed to
 * the constructor, one field per criterion property. Load restores the Log combo box's saved
 * entries from a per-user XML file and, for a new criterion, picks default selections. Shown then
 * copies an existing criterion into the controls. OK checks that at least one level is ticked,
 * writes every control back into the criterion, saves the Log combo box entries to the same file
 * and closes the dialog. Help icons and F1 on individual fields show popup help text from
 * resources.
 */
using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;

namespace ServerManager.Lib.Logs.EventLogs.Filters {
	public class SimpleFilterCriteriaForm : Form {
		/// <summary>
		/// Null means the dialog is adding a new criterion. When an object is passed in,
		/// btnOK_Click writes into that same object, so the caller sees the edits through its own
		/// reference.
		/// </summary>
		public SimpleFilterCriteriaCfg  SimpleFilterCriteria;

        private Button btnOK;
        private Button btnCancel;
        private ServerManager.Lib.Forms.CBComboBox cbxLog;
        private Label lblLog;
        private ServerManager.Lib.Forms.CBTextBox txtHost;
        private Label lblHost;
        private ServerManager.Lib.Forms.CBTextBox txtMessage;
        private CheckBox chkMatchCase;
        private Label lblVisibility;
        private ServerManager.Lib.Forms.CBTextBox txtCategory;
        private Label lblEvent;
        private ServerManager.Lib.Forms.CBTextBox txtEvent;
        private Label lblUser;
        private ServerManager.Lib.Forms.CBTextBox txtUser;
        private Label lblCategory;
        private ServerManager.Lib.Forms.CBTextBox txtSource;
        private Label lblSource;
        private ComboBox cbxVisibility;
        private GroupBox grpTypes;
		private ServerManager.Lib.Forms.LineControl lineControl1;
		private CheckBox chkUseRegEx;
		private Label lblFlagged;
		private ComboBox cbxFlagged;
		private ToolTip toolTip;
		private PictureBox picEventId;
		private PictureBox picUser;
		private PictureBox picCategory;
		private PictureBox picSource;
		private PictureBox picLog;
		private PictureBox picHost;
		private GroupBox grpMessage;
		private PictureBox picFlagged;
		private Button btnClearMessage;
		private CheckBox chkAuditFailure;
		private CheckBox chkAuditSuccess;
		private CheckBox chkError;
		private CheckBox chkWarning;
		private CheckBox chkInfo;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Leaves SimpleFilterCriteria null, so the dialog runs in add mode and btnOK_Click creates
        /// the criterion.
        /// </summary>
        public SimpleFilterCriteriaForm() {
			InitializeComponent();
		}

        /// <summary>
        /// Edit mode: the field is only read later, in Load and Shown, so setting it before
        /// InitializeComponent has no effect on control creation.
        /// </summary>
        public SimpleFilterCriteriaForm(SimpleFilterCriteriaCfg simpleFilterCriteria)
        {
            SimpleFilterCriteria = simpleFilterCriteria;
            InitializeComponent();
        }


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if(components != null) {
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleFilterCriteriaForm));
			this.picEventId = new System.Windows.Forms.PictureBox();
			this.cbxLog = new ServerManager.Lib.Forms.CBComboBox();
			this.lblLog = new System.Windows.Forms.Label();
			this.txtHost = new ServerManager.Lib.Forms.CBTextBox();
			this.lblHost = new System.Windows.Forms.Label();
			this.txtCategory = new ServerManager.Lib.Forms.CBTextBox();
			this.lblEvent = new System.Windows.Forms.Label();
			this.txtEvent = new ServerManager.Lib.Forms.CBTextBox();
			this.lblUser = new System.Windows.Forms.Label();
			this.txtUser = new ServerManager.Lib.Forms.CBTextBox();
			this.lblCategory = new System.Windows.Forms.Label();
			this.txtSource = new ServerManager.Lib.Forms.CBTextBox();
			this.lblSource = new System.Windows.Forms.Label();
			this.cbxVisibility = new System.Windows.Forms.ComboBox();
			this.lblVisibility = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.txtMessage = new ServerManager.Lib.Forms.CBTextBox();
			this.chkMatchCase = new System.Windows.Forms.CheckBox();
			this.grpTypes = new System.Windows.Forms.GroupBox();
			this.chkAuditFailure = new System.Windows.Forms.CheckBox();
			this.chkAuditSuccess = new System.Windows.Forms.CheckBox();
			this.chkError = new System.Windows.Forms.CheckBox();
			this.chkWarning = new System.Windows.Forms.CheckBox();
			this.chkInfo = new System.Windows.Forms.CheckBox();
			this.chkUseRegEx = new System.Windows.Forms.CheckBox();
			this.lineControl1 = new ServerManager.Lib.Forms.LineControl();
			this.lblFlagged = new System.Windows.Forms.Label();
			this.cbxFlagged = new System.Windows.Forms.ComboBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.picHost = new System.Windows.Forms.PictureBox();
			this.picLog = new System.Windows.Forms.PictureBox();
			this.picSource = new System.Windows.Forms.PictureBox();
			this.picCategory = new System.Windows.Forms.PictureBox();
			this.picUser = new System.Windows.Forms.PictureBox();
			this.grpMessage = new System.Windows.Forms.GroupBox();
			this.btnClearMessage = new System.Windows.Forms.Button();
			this.picFlagged = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.picEventId)).BeginInit();
			this.grpTypes.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picHost)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picLog)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picCategory)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picUser)).BeginInit();
			this.grpMessage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picFlagged)).BeginInit();
			this.SuspendLayout();
			// 
			// picEventId
			// 
			this.picEventId.BackColor = System.Drawing.Color.Transparent;
			this.picEventId.Image = global::ServerManager.Lib.Properties.Resources.help;
			this.picEventId.Location = new System.Drawing.Point(560, 114);
			this.picEventId.Name = "picEventId";
			this.picEventId.Size = new System.Drawing.Size(16, 16);
			this.picEventId.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picEventId.TabIndex = 71;
			this.picEventId.TabStop = false;
			this.picEventId.Click += new System.EventHandler(this.picEventId_Click);
			// 
			// cbxLog
			// 
			this.cbxLog.Items.AddRange(new object[] {
            "Application",
            "Directory Service",
            "DNS Server",
            "File Replication Service",
            "Security",
            "System"});
			this.cbxLog.Location = new System.Drawing.Point(368, 192);
			this.cbxLog.Name = "cbxLog";
			this.cbxLog.Size = new System.Drawing.Size(184, 21);
			this.cbxLog.TabIndex = 15;
			this.cbxLog.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.cbxLog_HelpRequested);
			// 
			// lblLog
			// 
			this.lblLog.AutoSize = true;
			this.lblLog.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblLog.Location = new System.Drawing.Point(312, 195);
			this.lblLog.Name = "lblLog";
			this.lblLog.Size = new System.Drawing.Size(28, 13);
			this.lblLog.TabIndex = 14;
			this.lblLog.Text = "Log:";
			// 
			// txtHost
			// 
			this.txtHost.Location = new System.Drawing.Point(368, 168);
			this.txtHost.Name = "txtHost";
			this.txtHost.Size = new System.Drawing.Size(184, 20);
			this.txtHost.TabIndex = 13;
			this.txtHost.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.txtHost_HelpRequested);
			// 
			// lblHost
			// 
			this.lblHost.AutoSize = true;
			this.lblHost.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblHost.Location = new System.Drawing.Point(312, 171);
			this.lblHost.Name = "lblHost";
			this.lblHost.Size = new System.Drawing.Size(32, 13);
			this.lblHost.TabIndex = 12;
			this.lblHost.Text = "Host:";
			// 
			// txtCategory
			// 
			this.txtCategory.Location = new System.Drawing.Point(368, 88);
			this.txtCategory.Name = "txtCategory";
			this.txtCategory.Size = new System.Drawing.Size(184, 20);
			this.txtCategory.TabIndex = 7;
			this.txtCategory.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ValueHelpRequested);
			// 
			// lblEvent
			// 
			this.lblEvent.AutoSize = true;
			this.lblEvent.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblEvent.Location = new System.Drawing.Point(312, 115);
			this.lblEvent.Name = "lblEvent";
			this.lblEvent.Size = new System.Drawing.Size(38, 13);
			this.lblEvent.TabIndex = 8;
			this.lblEvent.Text = "Event:";
			// 
			// txtEvent
			// 
			this.txtEvent.Location = new System.Drawing.Point(368, 112);
			this.txtEvent.Name = "txtEvent";
			this.txtEvent.Size = new System.Drawing.Size(184, 20);
			this.txtEvent.TabIndex = 9;
			this.txtEvent.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.txtEvent_HelpRequested);
			// 
			// lblUser
			// 
			this.lblUser.AutoSize = true;
			this.lblUser.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblUser.Location = new System.Drawing.Point(312, 139);
			this.lblUser.Name = "lblUser";
			this.lblUser.Size = new System.Drawing.Size(32, 13);
			this.lblUser.TabIndex = 10;
			this.lblUser.Text = "User:";
			// 
			// txtUser
			// 
			this.txtUser.Location = new System.Drawing.Point(368, 136);
			this.txtUser.Name = "txtUser";
			this.txtUser.Size = new System.Drawing.Size(184, 20);
			this.txtUser.TabIndex = 11;
			this.txtUser.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ValueHelpRequested);
			// 
			// lblCategory
			// 
			this.lblCategory.AutoSize = true;
			this.lblCategory.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblCategory.Location = new System.Drawing.Point(312, 91);
			this.lblCategory.Name = "lblCategory";
			this.lblCategory.Size = new System.Drawing.Size(52, 13);
			this.lblCategory.TabIndex = 6;
			this.lblCategory.Text = "Category:";
			// 
			// txtSource
			// 
			this.txtSource.Location = new System.Drawing.Point(368, 64);
			this.txtSource.Name = "txtSource";
			this.txtSource.Size = new System.Drawing.Size(184, 20);
			this.txtSource.TabIndex = 5;
			this.txtSource.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ValueHelpRequested);
			// 
			// lblSource
			// 
			this.lblSource.AutoSize = true;
			this.lblSource.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblSource.Location = new System.Drawing.Point(312, 67);
			this.lblSource.Name = "lblSource";
			this.lblSource.Size = new System.Drawing.Size(44, 13);
			this.lblSource.TabIndex = 4;
			this.lblSource.Text = "Source:";
			// 
			// cbxVisibility
			// 
			this.cbxVisibility.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxVisibility.Items.AddRange(new object[] {
            "Include",
            "Exclude"});
			this.cbxVisibility.Location = new System.Drawing.Point(64, 16);
			this.cbxVisibility.Name = "cbxVisibility";
			this.cbxVisibility.Size = new System.Drawing.Size(96, 21);
			this.cbxVisibility.TabIndex = 1;
			// 
			// lblVisibility
			// 
			this.lblVisibility.AutoSize = true;
			this.lblVisibility.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblVisibility.Location = new System.Drawing.Point(16, 19);
			this.lblVisibility.Name = "lblVisibility";
			this.lblVisibility.Size = new System.Drawing.Size(46, 13);
			this.lblVisibility.TabIndex = 0;
			this.lblVisibility.Text = "Visibility:";
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(416, 344);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 18;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(504, 344);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 19;
			this.btnCancel.Text = "Cancel";
			// 
			// txtMessage
			// 
			this.txtMessage.Location = new System.Drawing.Point(8, 16);
			this.txtMessage.Multiline = true;
			this.txtMessage.Name = "txtMessage";
			this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtMessage.Size = new System.Drawing.Size(272, 120);
			this.txtMessage.TabIndex = 0;
			// 
			// chkMatchCase
			// 
			this.chkMatchCase.AutoSize = true;
			this.chkMatchCase.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkMatchCase.Location = new System.Drawing.Point(8, 141);
			this.chkMatchCase.Name = "chkMatchCase";
			this.chkMatchCase.Size = new System.Drawing.Size(88, 18);
			this.chkMatchCase.TabIndex = 1;
			this.chkMatchCase.Text = "Match case";
			// 
			// grpTypes
			// 
			this.grpTypes.Controls.Add(this.chkAuditFailure);
			this.grpTypes.Controls.Add(this.chkAuditSuccess);
			this.grpTypes.Controls.Add(this.chkError);
			this.grpTypes.Controls.Add(this.chkWarning);
			this.grpTypes.Controls.Add(this.chkInfo);
			this.grpTypes.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grpTypes.Location = new System.Drawing.Point(8, 224);
			this.grpTypes.Name = "grpTypes";
			this.grpTypes.Size = new System.Drawing.Size(288, 96);
			this.grpTypes.TabIndex = 3;
			this.grpTypes.TabStop = false;
			this.grpTypes.Text = "Level";
			// 
			// chkAuditFailure
			// 
			this.chkAuditFailure.Checked = true;
			this.chkAuditFailure.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkAuditFailure.Image = global::ServerManager.Lib.Properties.Resources.audit_failure;
			this.chkAuditFailure.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.chkAuditFailure.Location = new System.Drawing.Point(138, 39);
			this.chkAuditFailure.Name = "chkAuditFailure";
			this.chkAuditFailure.Size = new System.Drawing.Size(114, 26);
			this.chkAuditFailure.TabIndex = 4;
			this.chkAuditFailure.Text = "Audit &Failure";
			this.chkAuditFailure.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			// 
			// chkAuditSuccess
			// 
			this.chkAuditSuccess.Checked = true;
			this.chkAuditSuccess.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkAuditSuccess.Image = global::ServerManager.Lib.Properties.Resources.audit_success;
			this.chkAuditSuccess.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.chkAuditSuccess.Location = new System.Drawing.Point(138, 15);
			this.chkAuditSuccess.Name = "chkAuditSuccess";
			this.chkAuditSuccess.Size = new System.Drawing.Size(114, 26);
			this.chkAuditSuccess.TabIndex = 3;
			this.chkAuditSuccess.Text = "Audit &Success";
			this.chkAuditSuccess.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			// 
			// chkError
			// 
			this.chkError.Checked = true;
			this.chkError.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkError.Image = global::ServerManager.Lib.Properties.Resources.critical_alpha;
			this.chkError.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.chkError.Location = new System.Drawing.Point(20, 63);
			this.chkError.Name = "chkError";
			this.chkError.Size = new System.Drawing.Size(104, 26);
			this.chkError.TabIndex = 2;
			this.chkError.Text = "&Error";
			this.chkError.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			// 
			// chkWarning
			// 
			this.chkWarning.Checked = true;
			this.chkWarning.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkWarning.Image = global::ServerManager.Lib.Properties.Resources.warning_alpha;
			this.chkWarning.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.chkWarning.Location = new System.Drawing.Point(20, 39);
			this.chkWarning.Name = "chkWarning";
			this.chkWarning.Size = new System.Drawing.Size(104, 26);
			this.chkWarning.TabIndex = 1;
			this.chkWarning.Text = "&Warning";
			this.chkWarning.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			// 
			// chkInfo
			// 
			this.chkInfo.Checked = true;
			this.chkInfo.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkInfo.Image = global::ServerManager.Lib.Properties.Resources.information_alpha;
			this.chkInfo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.chkInfo.Location = new System.Drawing.Point(20, 15);
			this.chkInfo.Name = "chkInfo";
			this.chkInfo.Size = new System.Drawing.Size(104, 26);
			this.chkInfo.TabIndex = 0;
			this.chkInfo.Text = "&Information";
			this.chkInfo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			// 
			// chkUseRegEx
			// 
			this.chkUseRegEx.AutoSize = true;
			this.chkUseRegEx.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkUseRegEx.Location = new System.Drawing.Point(104, 141);
			this.chkUseRegEx.Name = "chkUseRegEx";
			this.chkUseRegEx.Size = new System.Drawing.Size(144, 18);
			this.chkUseRegEx.TabIndex = 2;
			this.chkUseRegEx.Text = "Use regular expressions";
			// 
			// lineControl1
			// 
			this.lineControl1.Location = new System.Drawing.Point(0, 336);
			this.lineControl1.Name = "lineControl1";
			this.lineControl1.Size = new System.Drawing.Size(592, 2);
			this.lineControl1.TabIndex = 7;
			// 
			// lblFlagged
			// 
			this.lblFlagged.AutoSize = true;
			this.lblFlagged.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblFlagged.Location = new System.Drawing.Point(312, 227);
			this.lblFlagged.Name = "lblFlagged";
			this.lblFlagged.Size = new System.Drawing.Size(48, 13);
			this.lblFlagged.TabIndex = 16;
			this.lblFlagged.Text = "Flagged:";
			// 
			// cbxFlagged
			// 
			this.cbxFlagged.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxFlagged.Items.AddRange(new object[] {
            "Ignore",
            "Flagged",
            "Flag Complete",
            "Not Flagged"});
			this.cbxFlagged.Location = new System.Drawing.Point(368, 224);
			this.cbxFlagged.Name = "cbxFlagged";
			this.cbxFlagged.Size = new System.Drawing.Size(184, 21);
			this.cbxFlagged.TabIndex = 17;
			this.cbxFlagged.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.cbxFlagged_HelpRequested);
			// 
			// toolTip
			// 
			this.toolTip.IsBalloon = true;
			// 
			// picHost
			// 
			this.picHost.BackColor = System.Drawing.Color.Transparent;
			this.picHost.Image = global::ServerManager.Lib.Properties.Resources.help;
			this.picHost.Location = new System.Drawing.Point(560, 170);
			this.picHost.Name = "picHost";
			this.picHost.Size = new System.Drawing.Size(16, 16);
			this.picHost.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picHost.TabIndex = 72;
			this.picHost.TabStop = false;
			this.picHost.Click += new System.EventHandler(this.picHost_Click);
			// 
			// picLog
			// 
			this.picLog.BackColor = System.Drawing.Color.Transparent;
			this.picLog.Image = global::ServerManager.Lib.Properties.Resources.help;
			this.picLog.Location = new System.Drawing.Point(560, 194);
			this.picLog.Name = "picLog";
			this.picLog.Size = new System.Drawing.Size(16, 16);
			this.picLog.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picLog.TabIndex = 73;
			this.picLog.TabStop = false;
			this.picLog.Click += new System.EventHandler(this.picLog_Click);
			// 
			// picSource
			// 
			this.picSource.BackColor = System.Drawing.Color.Transparent;
			this.picSource.Image = global::ServerManager.Lib.Properties.Resources.help;
			this.picSource.Location = new System.Drawing.Point(560, 66);
			this.picSource.Name = "picSource";
			this.picSource.Size = new System.Drawing.Size(16, 16);
			this.picSource.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picSource.TabIndex = 74;
			this.picSource.TabStop = false;
			this.picSource.Click += new System.EventHandler(this.ValueHelpClick);
			// 
			// picCategory
			// 
			this.picCategory.BackColor = System.Drawing.Color.Transparent;
			this.picCategory.Image = global::ServerManager.Lib.Properties.Resources.help;
			this.picCategory.Location = new System.Drawing.Point(560, 90);
			this.picCategory.Name = "picCategory";
			this.picCategory.Size = new System.Drawing.Size(16, 16);
			this.picCategory.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picCategory.TabIndex = 75;
			this.picCategory.TabStop = false;
			this.picCategory.Click += new System.EventHandler(this.ValueHelpClick);
			// 
			// picUser
			// 
			this.picUser.BackColor = System.Drawing.Color.Transparent;
			this.picUser.Image = global::ServerManager.Lib.Properties.Resources.help;
			this.picUser.Location = new System.Drawing.Point(560, 138);
			this.picUser.Name = "picUser";
			this.picUser.Size = new System.Drawing.Size(16, 16);
			this.picUser.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picUser.TabIndex = 76;
			this.picUser.TabStop = false;
			this.picUser.Click += new System.EventHandler(this.ValueHelpClick);
			// 
			// grpMessage
			// 
			this.grpMessage.Controls.Add(this.btnClearMessage);
			this.grpMessage.Controls.Add(this.chkUseRegEx);
			this.grpMessage.Controls.Add(this.txtMessage);
			this.grpMessage.Controls.Add(this.chkMatchCase);
			this.grpMessage.Location = new System.Drawing.Point(8, 48);
			this.grpMessage.Name = "grpMessage";
			this.grpMessage.Size = new System.Drawing.Size(288, 168);
			this.grpMessage.TabIndex = 2;
			this.grpMessage.TabStop = false;
			this.grpMessage.Text = "Message";
			// 
			// btnClearMessage
			// 
			this.btnClearMessage.Image = global::ServerManager.Lib.Properties.Resources.clear;
			this.btnClearMessage.Location = new System.Drawing.Point(256, 136);
			this.btnClearMessage.Name = "btnClearMessage";
			this.btnClearMessage.Size = new System.Drawing.Size(24, 24);
			this.btnClearMessage.TabIndex = 3;
			this.btnClearMessage.UseVisualStyleBackColor = true;
			this.btnClearMessage.Click += new System.EventHandler(this.btnClearMessage_Click);
			// 
			// picFlagged
			// 
			this.picFlagged.BackColor = System.Drawing.Color.Transparent;
			this.picFlagged.Image = global::ServerManager.Lib.Properties.Resources.help;
			this.picFlagged.Location = new System.Drawing.Point(560, 226);
			this.picFlagged.Name = "picFlagged";
			this.picFlagged.Size = new System.Drawing.Size(16, 16);
			this.picFlagged.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picFlagged.TabIndex = 77;
			this.picFlagged.TabStop = false;
			this.picFlagged.Click += new System.EventHandler(this.picFlagged_Click);
			// 
			// SimpleFilterCriteriaForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(594, 375);
			this.Controls.Add(this.picFlagged);
			this.Controls.Add(this.picUser);
			this.Controls.Add(this.grpMessage);
			this.Controls.Add(this.picCategory);
			this.Controls.Add(this.lblFlagged);
			this.Controls.Add(this.picSource);
			this.Controls.Add(this.cbxFlagged);
			this.Controls.Add(this.picLog);
			this.Controls.Add(this.lineControl1);
			this.Controls.Add(this.picHost);
			this.Controls.Add(this.grpTypes);
			this.Controls.Add(this.picEventId);
			this.Controls.Add(this.lblVisibility);
			this.Controls.Add(this.cbxLog);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lblLog);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.txtHost);
			this.Controls.Add(this.cbxVisibility);
			this.Controls.Add(this.lblHost);
			this.Controls.Add(this.txtCategory);
			this.Controls.Add(this.lblSource);
			this.Controls.Add(this.lblEvent);
			this.Controls.Add(this.txtSource);
			this.Controls.Add(this.txtEvent);
			this.Controls.Add(this.lblCategory);
			this.Controls.Add(this.lblUser);
			this.Controls.Add(this.txtUser);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SimpleFilterCriteriaForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Simple Filter Criteria";
			this.Load += new System.EventHandler(this.SimpleFilterCriteriaForm_Load);
			this.Shown += new System.EventHandler(this.SimpleFilterCriteriaForm_Shown);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
			((System.ComponentModel.ISupportInitialize)(this.picEventId)).EndInit();
			this.grpTypes.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picHost)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picLog)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picCategory)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picUser)).EndInit();
			this.grpMessage.ResumeLayout(false);
			this.grpMessage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picFlagged)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        #endregion

        /// <summary>
        /// Restores the Log entries before anything else so saved log names can be picked. Both
        /// selection lists are DropDownList, so a new criterion needs explicit indexes here. An
        /// empty cbxVisibility.Text would make the Enum.Parse in btnOK_Click throw.
        /// </summary>
        private void SimpleFilterCriteriaForm_Load(object sender, EventArgs e) {
			try {
				cbxLog.LoadState(this.EventLogsComboBoxFileName);
				if (SimpleFilterCriteria == null) {
					cbxVisibility.SelectedIndex = 0;
			        cbxFlagged.SelectedIndex = 0;
				} else {
					// For an existing criterion only the title changes here; the values are filled
					// in Shown.
					this.Text = "Simple Filter Criteria Properties";
				}

			} catch (Exception ex) {
				Forms.CBMessageBox.Show(ex);
			}
		}

        private void SimpleFilterCriteriaForm_Shown(object sender, EventArgs e)
        {
            try
            {
                // The wait cursor and Refresh make the cursor visible before the fields are
                // filled. The reset after the catch runs even when an error is shown.
                this.Cursor = Cursors.WaitCursor;
                this.Refresh();

                if (SimpleFilterCriteria != null)
                {
					txtCategory.Text = SimpleFilterCriteria.Category;
					txtEvent.Text = SimpleFilterCriteria.Event;
					txtHost.Text = SimpleFilterCriteria.Host;
					cbxLog.Text = SimpleFilterCriteria.Log;
					chkMatchCase.Checked = SimpleFilterCriteria.MatchCase;
					txtMessage.Text = SimpleFilterCriteria.Message;
					txtSource.Text = SimpleFilterCriteria.Source;
					// This only selects an item when the enum name equals one of the list entries.
					// btnOK_Click parses the same text back into the enum.
					cbxVisibility.Text = SimpleFilterCriteria.Visibility.ToString();
					txtUser.Text = SimpleFilterCriteria.User;
					chkInfo.Checked = SimpleFilterCriteria.Information;
					chkWarning.Checked = SimpleFilterCriteria.Warning;
					chkError.Checked = SimpleFilterCriteria.Error;
					chkAuditSuccess.Checked = SimpleFilterCriteria.SuccessAudit;
					chkAuditFailure.Checked = SimpleFilterCriteria.FailureAudit;
                    chkUseRegEx.Checked = SimpleFilterCriteria.UseRegEx;
			        // The indexes follow the order of the cbxFlagged items. A Flag outside these
			        // four cases leaves the list with no selection, because Load set no index in
			        // edit mode.
			        switch (SimpleFilterCriteria.Flag)
			        {
			        	case Logs.Filters.CriteriaFlag.Ignore:
			        		cbxFlagged.SelectedIndex = 0;
			        		break;
			        	case Logs.Filters.CriteriaFlag.Flagged:
			        		cbxFlagged.SelectedIndex = 1;
			        		break;
			        	case Logs.Filters.CriteriaFlag.FlagComplete:
			        		cbxFlagged.SelectedIndex = 2;
			        		break;
			        	case Logs.Filters.CriteriaFlag.NotFlagged:
			        		cbxFlagged.SelectedIndex = 3;
			        		break;
			        }
                }
            }
            catch (Exception ex)
            {
                Forms.CBMessageBox.Show(ex);
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// btnOK has no DialogResult of its own, so the dialog stays open on any exception,
        /// including the level check, and closes only when the last step sets DialogResult.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) {
			try {
				this.Cursor = Cursors.WaitCursor;
				this.Refresh();
                
				// Rejects a criterion with every level unticked; the catch below shows this
				// message to the user.
				if (!chkInfo.Checked && !chkWarning.Checked && !chkError.Checked && !chkAuditSuccess.Checked && !chkAuditFailure.Checked) { 
					throw new Exception("Please check at least one level.");
				}
				// In add mode the criterion is created only after validation passes.
				if (SimpleFilterCriteria == null) {
					SimpleFilterCriteria = new SimpleFilterCriteriaCfg();
				}
				
				SimpleFilterCriteria.Visibility = (Logs.Filters.CriteriaVisibility)Enum.Parse(typeof(Logs.Filters.CriteriaVisibility), cbxVisibility.Text);
				SimpleFilterCriteria.Information = chkInfo.Checked;
				SimpleFilterCriteria.Warning = chkWarning.Checked;
				SimpleFilterCriteria.Error = chkError.Checked;
				SimpleFilterCriteria.SuccessAudit = chkAuditSuccess.Checked;
				SimpleFilterCriteria.FailureAudit = chkAuditFailure.Checked;
				SimpleFilterCriteria.Message = txtMessage.Text;
				SimpleFilterCriteria.MatchCase = chkMatchCase.Checked;
				SimpleFilterCriteria.UseRegEx = chkUseRegEx.Checked;
				SimpleFilterCriteria.Host = txtHost.Text;
				SimpleFilterCriteria.Log = cbxLog.Text;
				SimpleFilterCriteria.Source = txtSource.Text;
				SimpleFilterCriteria.Category = txtCategory.Text;
				SimpleFilterCriteria.Event = txtEvent.Text;
				SimpleFilterCriteria.User = txtUser.Text;
				
				// Mirrors the mapping in Shown. With no selection, index -1 matches no case and
				// Flag keeps its previous value.
				switch (cbxFlagged.SelectedIndex)
				{
					case 0:
						SimpleFilterCriteria.Flag = Logs.Filters.CriteriaFlag.Ignore;
						break;
					case 1:
						SimpleFilterCriteria.Flag = Logs.Filters.CriteriaFlag.Flagged;
						break;
					case 2:
						SimpleFilterCriteria.Flag = Logs.Filters.CriteriaFlag.FlagComplete;
						break;
					case 3:
						SimpleFilterCriteria.Flag = Logs.Filters.CriteriaFlag.NotFlagged;
						break;
				}

				// Runs only after every field has been assigned without error, so the Log entries
				// are saved only for an accepted dialog and reloaded next time from the same file.
				cbxLog.SaveState(this.EventLogsComboBoxFileName);

				// Setting DialogResult on a modal form closes it and returns OK to the caller.
				this.DialogResult = DialogResult.OK;

			} catch (Exception ex) {
				Forms.CBMessageBox.Show(ex);
			}
            this.Cursor = Cursors.Default;
		}

        /// <summary>
        /// F1 anywhere on the form opens a fixed help topic through CBHelpNavigator; fields with
        /// their own HelpRequested handlers show popups instead.
        /// </summary>
        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Forms.CBHelpNavigator.Show(67);
        }

        /// <summary>
        /// Shared by Load and btnOK_Click so the Log combo box reads and writes the same file in
        /// the user's application data folder.
        /// </summary>
        private string EventLogsComboBoxFileName {
			get {
				return ((IO.FileSystemHelper.UserApplicationDataPath) + @"\" + @"EventLogs.xml");
			}
		}

        /// <summary>
        /// Source, Category and User all use this popup, and ValueHelpClick shows the same text for
        /// their icons, at the mouse position.
        /// </summary>
        private void ValueHelpRequested(object sender, HelpEventArgs hlpevent) {
            System.Windows.Forms.Help.ShowPopup(this, Properties.Resources.STR_EVENT_LOG_SIMPLE_FILTER_HELP, Cursor.Position);
        }

        private void ValueHelpClick(object sender, EventArgs e) {
            System.Windows.Forms.Help.ShowPopup(this, Properties.Resources.STR_EVENT_LOG_SIMPLE_FILTER_HELP, Cursor.Position);
        }

        /// <summary>
        /// The event field and its icon share one help string, shown both on F1 and on click.
        /// </summary>
        private void txtEvent_HelpRequested(object sender, HelpEventArgs hlpevent) {
            System.Windows.Forms.Help.ShowPopup(this, Properties.Resources.STR_EVENT_LOG_SIMPLE_FILTER_EVENTID_HELP, Cursor.Position);
        }

        private void picEventId_Click(object sender, EventArgs e) {
            System.Windows.Forms.Help.ShowPopup(this, Properties.Resources.STR_EVENT_LOG_SIMPLE_FILTER_EVENTID_HELP, Cursor.Position);
        }

        private void txtHost_HelpRequested(object sender, HelpEventArgs hlpevent) {
            System.Windows.Forms.Help.ShowPopup(this, Properties.Resources.STR_EVENT_LOG_SIMPLE_FILTER_HOST_HELP, Cursor.Position);
        }

        private void picHost_Click(object sender, EventArgs e) {
            System.Windows.Forms.Help.ShowPopup(this, Properties.Resources.STR_EVENT_LOG_SIMPLE_FILTER_HOST_HELP, Cursor.Position);
        }

        private void cbxLog_HelpRequested(object sender, HelpEventArgs hlpevent) {
            System.Windows.Forms.Help.ShowPopup(this, Properties.Resources.STR_EVENT_LOG_SIMPLE_FILTER_LOG_HELP, Cursor.Position);
        }

        private void picLog_Click(object sender, EventArgs e) {
            System.Windows.Forms.Help.ShowPopup(this, Properties.Resources.STR_EVENT_LOG_SIMPLE_FILTER_LOG_HELP, Cursor.Position);
        }

        private void cbxFlagged_HelpRequested(object sender, HelpEventArgs hlpevent) {
            System.Windows.Forms.Help.ShowPopup(this, Properties.Resources.STR_EVENT_LOG_SIMPLE_FILTER_FLAG_HELP, Cursor.Position);
        }

        private void picFlagged_Click(object sender, EventArgs e) {
            System.Windows.Forms.Help.ShowPopup(this, Properties.Resources.STR_EVENT_LOG_SIMPLE_FILTER_FLAG_HELP, Cursor.Position);
        }

		/// <summary>
		/// Empties only the message text; the Match case and regular expression boxes keep their
		/// state.
		/// </summary>
		private void btnClearMessage_Click(object sender, EventArgs e)
		{
			txtMessage.Clear();
		}
	}
}
