namespace ServerManager.Lib.Views.EventLogs
{
	partial class AskEvtLogTypeForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AskEvtLogTypeForm));
			this.lbl = new System.Windows.Forms.Label();
			this.line = new ServerManager.Lib.Forms.LineControl();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.cbx = new System.Windows.Forms.ComboBox();
			this.lblFileName = new System.Windows.Forms.Label();
			this.txtFilename = new ServerManager.Lib.Forms.CBTextBox();
			this.lblFilter = new System.Windows.Forms.Label();
			this.grpTypes = new System.Windows.Forms.GroupBox();
			this.chkAuditFailure = new System.Windows.Forms.CheckBox();
			this.chkAuditSuccess = new System.Windows.Forms.CheckBox();
			this.chkError = new System.Windows.Forms.CheckBox();
			this.chkWarning = new System.Windows.Forms.CheckBox();
			this.chkInfo = new System.Windows.Forms.CheckBox();
			this.panelDT = new System.Windows.Forms.Panel();
			this.lblDate = new System.Windows.Forms.Label();
			this.dtPicker = new System.Windows.Forms.DateTimePicker();
			this.selectFilterCtrl = new ServerManager.Lib.Filters.SelectFilterCtrl();
			this.grpTypes.SuspendLayout();
			this.panelDT.SuspendLayout();
			this.SuspendLayout();
			// 
			// lbl
			// 
			this.lbl.AutoSize = true;
			this.lbl.Location = new System.Drawing.Point(16, 64);
			this.lbl.Name = "lbl";
			this.lbl.Size = new System.Drawing.Size(55, 13);
			this.lbl.TabIndex = 0;
			this.lbl.Text = "&Log Type:";
			// 
			// line
			// 
			this.line.Location = new System.Drawing.Point(9, 344);
			this.line.Name = "line";
			this.line.Size = new System.Drawing.Size(448, 2);
			this.line.TabIndex = 23;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(237, 352);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(149, 352);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// cbx
			// 
			this.cbx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbx.FormattingEnabled = true;
			this.cbx.Location = new System.Drawing.Point(16, 80);
			this.cbx.Name = "cbx";
			this.cbx.Size = new System.Drawing.Size(296, 21);
			this.cbx.TabIndex = 1;
			// 
			// lblFileName
			// 
			this.lblFileName.AutoSize = true;
			this.lblFileName.Location = new System.Drawing.Point(16, 16);
			this.lblFileName.Name = "lblFileName";
			this.lblFileName.Size = new System.Drawing.Size(52, 13);
			this.lblFileName.TabIndex = 8;
			this.lblFileName.Text = "&Filename:";
			// 
			// txtFilename
			// 
			this.txtFilename.BackColor = System.Drawing.SystemColors.Control;
			this.txtFilename.Location = new System.Drawing.Point(16, 32);
			this.txtFilename.Name = "txtFilename";
			this.txtFilename.Size = new System.Drawing.Size(432, 20);
			this.txtFilename.TabIndex = 9;
			// 
			// lblFilter
			// 
			this.lblFilter.AutoSize = true;
			this.lblFilter.Location = new System.Drawing.Point(16, 240);
			this.lblFilter.Name = "lblFilter";
			this.lblFilter.Size = new System.Drawing.Size(32, 13);
			this.lblFilter.TabIndex = 3;
			this.lblFilter.Text = "&Filter:";
			// 
			// grpTypes
			// 
			this.grpTypes.Controls.Add(this.chkAuditFailure);
			this.grpTypes.Controls.Add(this.chkAuditSuccess);
			this.grpTypes.Controls.Add(this.chkError);
			this.grpTypes.Controls.Add(this.chkWarning);
			this.grpTypes.Controls.Add(this.chkInfo);
			this.grpTypes.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grpTypes.Location = new System.Drawing.Point(16, 120);
			this.grpTypes.Name = "grpTypes";
			this.grpTypes.Size = new System.Drawing.Size(296, 104);
			this.grpTypes.TabIndex = 2;
			this.grpTypes.TabStop = false;
			this.grpTypes.Text = "Levels";
			// 
			// chkAuditFailure
			// 
			this.chkAuditFailure.Checked = true;
			this.chkAuditFailure.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkAuditFailure.Image = ServerManager.Lib.Properties.Resources.audit_failure;
			this.chkAuditFailure.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.chkAuditFailure.Location = new System.Drawing.Point(158, 48);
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
			this.chkAuditSuccess.Image = ServerManager.Lib.Properties.Resources.audit_success;
			this.chkAuditSuccess.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.chkAuditSuccess.Location = new System.Drawing.Point(158, 24);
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
			this.chkError.Image = ServerManager.Lib.Properties.Resources.critical_alpha;
			this.chkError.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.chkError.Location = new System.Drawing.Point(40, 72);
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
			this.chkWarning.Image = ServerManager.Lib.Properties.Resources.warning_alpha;
			this.chkWarning.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.chkWarning.Location = new System.Drawing.Point(40, 48);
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
			this.chkInfo.Image = ServerManager.Lib.Properties.Resources.information_alpha;
			this.chkInfo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.chkInfo.Location = new System.Drawing.Point(40, 24);
			this.chkInfo.Name = "chkInfo";
			this.chkInfo.Size = new System.Drawing.Size(104, 26);
			this.chkInfo.TabIndex = 0;
			this.chkInfo.Text = "&Information";
			this.chkInfo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			// 
			// panelDT
			// 
			this.panelDT.Controls.Add(this.lblDate);
			this.panelDT.Controls.Add(this.dtPicker);
			this.panelDT.Location = new System.Drawing.Point(16, 288);
			this.panelDT.Name = "panelDT";
			this.panelDT.Size = new System.Drawing.Size(296, 40);
			this.panelDT.TabIndex = 5;
			this.panelDT.Visible = false;
			// 
			// lblDate
			// 
			this.lblDate.AutoSize = true;
			this.lblDate.Location = new System.Drawing.Point(0, 0);
			this.lblDate.Name = "lblDate";
			this.lblDate.Size = new System.Drawing.Size(33, 13);
			this.lblDate.TabIndex = 0;
			this.lblDate.Text = "Date:";
			// 
			// dtPicker
			// 
			this.dtPicker.Location = new System.Drawing.Point(0, 16);
			this.dtPicker.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.dtPicker.Name = "dtPicker";
			this.dtPicker.Size = new System.Drawing.Size(296, 20);
			this.dtPicker.TabIndex = 1;
			// 
			// selectFilterCtrl
			// 
			this.selectFilterCtrl.BackColor = System.Drawing.Color.Transparent;
			this.selectFilterCtrl.Location = new System.Drawing.Point(16, 256);
			this.selectFilterCtrl.Name = "selectFilterCtrl";
			this.selectFilterCtrl.Size = new System.Drawing.Size(432, 24);
			this.selectFilterCtrl.TabIndex = 4;
			this.selectFilterCtrl.TextBoxLeft = 0;
			// 
			// AskEvtLogTypeForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(466, 383);
			this.Controls.Add(this.selectFilterCtrl);
			this.Controls.Add(this.panelDT);
			this.Controls.Add(this.lblFilter);
			this.Controls.Add(this.grpTypes);
			this.Controls.Add(this.txtFilename);
			this.Controls.Add(this.lblFileName);
			this.Controls.Add(this.cbx);
			this.Controls.Add(this.line);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lbl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AskEvtLogTypeForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Specify Log Type and Display Filters";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
			this.grpTypes.ResumeLayout(false);
			this.panelDT.ResumeLayout(false);
			this.panelDT.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label lbl;
		private ServerManager.Lib.Forms.LineControl line;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.ComboBox cbx;
		private System.Windows.Forms.Label lblFileName;
		private ServerManager.Lib.Forms.CBTextBox txtFilename;
		private System.Windows.Forms.Label lblFilter;
		private System.Windows.Forms.GroupBox grpTypes;
		private System.Windows.Forms.CheckBox chkAuditFailure;
		private System.Windows.Forms.CheckBox chkAuditSuccess;
		private System.Windows.Forms.CheckBox chkError;
		private System.Windows.Forms.CheckBox chkWarning;
		private System.Windows.Forms.CheckBox chkInfo;
		private System.Windows.Forms.Panel panelDT;
		private System.Windows.Forms.Label lblDate;
		private System.Windows.Forms.DateTimePicker dtPicker;
		private ServerManager.Lib.Filters.SelectFilterCtrl selectFilterCtrl;
	}
}
