namespace ServerManager.Lib.Logs.EventLogs
{
	partial class EventLogProperties2008Ctrl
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
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.btnBackup = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.lblRecordCountVal = new System.Windows.Forms.Label();
            this.grpLogSize = new System.Windows.Forms.GroupBox();
            this.rdoDoNotOverwrite = new System.Windows.Forms.RadioButton();
            this.rdoArchive = new System.Windows.Forms.RadioButton();
            this.rdoOverwrite = new System.Windows.Forms.RadioButton();
            this.lblMaxLogSize2 = new System.Windows.Forms.Label();
            this.lblMaxSizeKB = new System.Windows.Forms.Label();
            this.numMaxLogSize = new System.Windows.Forms.NumericUpDown();
            this.lblMaxLogSize = new System.Windows.Forms.Label();
            this.txtFileName = new ServerManager.Lib.Forms.CBTextBox();
            this.lblFileName = new System.Windows.Forms.Label();
            this.lblRecordCount = new System.Windows.Forms.Label();
            this.lblAccessedVal = new System.Windows.Forms.Label();
            this.lblModifiedVal = new System.Windows.Forms.Label();
            this.lblCreatedVal = new System.Windows.Forms.Label();
            this.lblSizeVal = new System.Windows.Forms.Label();
            this.lblAccessed = new System.Windows.Forms.Label();
            this.lblModified = new System.Windows.Forms.Label();
            this.lblCreated = new System.Windows.Forms.Label();
            this.lblSize = new System.Windows.Forms.Label();
            this.txtName = new ServerManager.Lib.Forms.CBTextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.btnApply = new System.Windows.Forms.Button();
            this.grpLogSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxLogSize)).BeginInit();
            this.SuspendLayout();
            // 
            // btnBackup
            // 
            this.btnBackup.Location = new System.Drawing.Point(184, 336);
            this.btnBackup.Name = "btnBackup";
            this.btnBackup.Size = new System.Drawing.Size(80, 24);
            this.btnBackup.TabIndex = 16;
            this.btnBackup.Text = "&Backup Log";
            this.btnBackup.UseVisualStyleBackColor = true;
            this.btnBackup.Click += new System.EventHandler(this.btnBackup_Click);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(96, 336);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(80, 24);
            this.btnClear.TabIndex = 15;
            this.btnClear.Text = "&Clear Log";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // lblRecordCountVal
            // 
            this.lblRecordCountVal.AutoEllipsis = true;
            this.lblRecordCountVal.Location = new System.Drawing.Point(96, 59);
            this.lblRecordCountVal.Name = "lblRecordCountVal";
            this.lblRecordCountVal.Size = new System.Drawing.Size(256, 13);
            this.lblRecordCountVal.TabIndex = 5;
            // 
            // grpLogSize
            // 
            this.grpLogSize.Controls.Add(this.rdoDoNotOverwrite);
            this.grpLogSize.Controls.Add(this.rdoArchive);
            this.grpLogSize.Controls.Add(this.rdoOverwrite);
            this.grpLogSize.Controls.Add(this.lblMaxLogSize2);
            this.grpLogSize.Controls.Add(this.lblMaxSizeKB);
            this.grpLogSize.Controls.Add(this.numMaxLogSize);
            this.grpLogSize.Controls.Add(this.lblMaxLogSize);
            this.grpLogSize.Location = new System.Drawing.Point(8, 176);
            this.grpLogSize.Name = "grpLogSize";
            this.grpLogSize.Size = new System.Drawing.Size(344, 152);
            this.grpLogSize.TabIndex = 14;
            this.grpLogSize.TabStop = false;
            this.grpLogSize.Text = "Log Size";
            // 
            // rdoDoNotOverwrite
            // 
            this.rdoDoNotOverwrite.AutoSize = true;
            this.rdoDoNotOverwrite.Location = new System.Drawing.Point(21, 128);
            this.rdoDoNotOverwrite.Name = "rdoDoNotOverwrite";
            this.rdoDoNotOverwrite.Size = new System.Drawing.Size(231, 17);
            this.rdoDoNotOverwrite.TabIndex = 6;
            this.rdoDoNotOverwrite.TabStop = true;
            this.rdoDoNotOverwrite.Text = "Do &not overwrite events (clear log manually)";
            this.rdoDoNotOverwrite.UseVisualStyleBackColor = true;
            this.rdoDoNotOverwrite.CheckedChanged += new System.EventHandler(this.OverwriteActionChanged);
            // 
            // rdoArchive
            // 
            this.rdoArchive.AutoSize = true;
            this.rdoArchive.Location = new System.Drawing.Point(21, 104);
            this.rdoArchive.Name = "rdoArchive";
            this.rdoArchive.Size = new System.Drawing.Size(258, 17);
            this.rdoArchive.TabIndex = 5;
            this.rdoArchive.TabStop = true;
            this.rdoArchive.Text = "&Archive the log when full, do not overwrite events";
            this.rdoArchive.UseVisualStyleBackColor = true;
            this.rdoArchive.CheckedChanged += new System.EventHandler(this.OverwriteActionChanged);
            // 
            // rdoOverwrite
            // 
            this.rdoOverwrite.AutoSize = true;
            this.rdoOverwrite.Location = new System.Drawing.Point(21, 80);
            this.rdoOverwrite.Name = "rdoOverwrite";
            this.rdoOverwrite.Size = new System.Drawing.Size(249, 17);
            this.rdoOverwrite.TabIndex = 4;
            this.rdoOverwrite.TabStop = true;
            this.rdoOverwrite.Text = "Over&write events as needed (oldest events first)";
            this.rdoOverwrite.UseVisualStyleBackColor = true;
            this.rdoOverwrite.CheckedChanged += new System.EventHandler(this.OverwriteActionChanged);
            // 
            // lblMaxLogSize2
            // 
            this.lblMaxLogSize2.AutoSize = true;
            this.lblMaxLogSize2.Location = new System.Drawing.Point(16, 56);
            this.lblMaxLogSize2.Name = "lblMaxLogSize2";
            this.lblMaxLogSize2.Size = new System.Drawing.Size(205, 13);
            this.lblMaxLogSize2.TabIndex = 3;
            this.lblMaxLogSize2.Text = "When maximum event log size is reached:";
            // 
            // lblMaxSizeKB
            // 
            this.lblMaxSizeKB.AutoSize = true;
            this.lblMaxSizeKB.Location = new System.Drawing.Point(200, 27);
            this.lblMaxSizeKB.Name = "lblMaxSizeKB";
            this.lblMaxSizeKB.Size = new System.Drawing.Size(21, 13);
            this.lblMaxSizeKB.TabIndex = 2;
            this.lblMaxSizeKB.Text = "KB";
            // 
            // numMaxLogSize
            // 
            this.numMaxLogSize.Increment = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.numMaxLogSize.Location = new System.Drawing.Point(120, 23);
            this.numMaxLogSize.Maximum = new decimal(new int[] {
            4194240,
            0,
            0,
            0});
            this.numMaxLogSize.Minimum = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.numMaxLogSize.Name = "numMaxLogSize";
            this.numMaxLogSize.Size = new System.Drawing.Size(72, 20);
            this.numMaxLogSize.TabIndex = 1;
            this.numMaxLogSize.Value = new decimal(new int[] {
            512,
            0,
            0,
            0});
            this.numMaxLogSize.ValueChanged += new System.EventHandler(this.numMaxLogSize_ValueChanged);
            this.numMaxLogSize.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numMaxLogSize_KeyPress);
            // 
            // lblMaxLogSize
            // 
            this.lblMaxLogSize.AutoSize = true;
            this.lblMaxLogSize.Location = new System.Drawing.Point(16, 27);
            this.lblMaxLogSize.Name = "lblMaxLogSize";
            this.lblMaxLogSize.Size = new System.Drawing.Size(92, 13);
            this.lblMaxLogSize.TabIndex = 0;
            this.lblMaxLogSize.Text = "Maximum log size:";
            // 
            // txtFileName
            // 
            this.txtFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFileName.BackColor = System.Drawing.SystemColors.Window;
            this.txtFileName.Location = new System.Drawing.Point(96, 32);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.ReadOnly = true;
            this.txtFileName.Size = new System.Drawing.Size(256, 20);
            this.txtFileName.TabIndex = 3;
            // 
            // lblFileName
            // 
            this.lblFileName.AutoSize = true;
            this.lblFileName.Location = new System.Drawing.Point(8, 35);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(32, 13);
            this.lblFileName.TabIndex = 2;
            this.lblFileName.Text = "Path:";
            // 
            // lblRecordCount
            // 
            this.lblRecordCount.AutoSize = true;
            this.lblRecordCount.Location = new System.Drawing.Point(8, 59);
            this.lblRecordCount.Name = "lblRecordCount";
            this.lblRecordCount.Size = new System.Drawing.Size(64, 13);
            this.lblRecordCount.TabIndex = 4;
            this.lblRecordCount.Text = "Entry count:";
            // 
            // lblAccessedVal
            // 
            this.lblAccessedVal.AutoEllipsis = true;
            this.lblAccessedVal.Location = new System.Drawing.Point(96, 155);
            this.lblAccessedVal.Name = "lblAccessedVal";
            this.lblAccessedVal.Size = new System.Drawing.Size(256, 13);
            this.lblAccessedVal.TabIndex = 13;
            // 
            // lblModifiedVal
            // 
            this.lblModifiedVal.AutoEllipsis = true;
            this.lblModifiedVal.Location = new System.Drawing.Point(96, 131);
            this.lblModifiedVal.Name = "lblModifiedVal";
            this.lblModifiedVal.Size = new System.Drawing.Size(256, 13);
            this.lblModifiedVal.TabIndex = 11;
            // 
            // lblCreatedVal
            // 
            this.lblCreatedVal.AutoEllipsis = true;
            this.lblCreatedVal.Location = new System.Drawing.Point(96, 107);
            this.lblCreatedVal.Name = "lblCreatedVal";
            this.lblCreatedVal.Size = new System.Drawing.Size(256, 13);
            this.lblCreatedVal.TabIndex = 9;
            // 
            // lblSizeVal
            // 
            this.lblSizeVal.AutoEllipsis = true;
            this.lblSizeVal.Location = new System.Drawing.Point(96, 83);
            this.lblSizeVal.Name = "lblSizeVal";
            this.lblSizeVal.Size = new System.Drawing.Size(256, 13);
            this.lblSizeVal.TabIndex = 7;
            // 
            // lblAccessed
            // 
            this.lblAccessed.AutoSize = true;
            this.lblAccessed.Location = new System.Drawing.Point(8, 155);
            this.lblAccessed.Name = "lblAccessed";
            this.lblAccessed.Size = new System.Drawing.Size(57, 13);
            this.lblAccessed.TabIndex = 12;
            this.lblAccessed.Text = "Accessed:";
            // 
            // lblModified
            // 
            this.lblModified.AutoSize = true;
            this.lblModified.Location = new System.Drawing.Point(8, 131);
            this.lblModified.Name = "lblModified";
            this.lblModified.Size = new System.Drawing.Size(50, 13);
            this.lblModified.TabIndex = 10;
            this.lblModified.Text = "Modified:";
            // 
            // lblCreated
            // 
            this.lblCreated.AutoSize = true;
            this.lblCreated.Location = new System.Drawing.Point(8, 107);
            this.lblCreated.Name = "lblCreated";
            this.lblCreated.Size = new System.Drawing.Size(47, 13);
            this.lblCreated.TabIndex = 8;
            this.lblCreated.Text = "Created:";
            // 
            // lblSize
            // 
            this.lblSize.AutoSize = true;
            this.lblSize.Location = new System.Drawing.Point(8, 83);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(30, 13);
            this.lblSize.TabIndex = 6;
            this.lblSize.Text = "Size:";
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.BackColor = System.Drawing.SystemColors.Window;
            this.txtName.Location = new System.Drawing.Point(96, 8);
            this.txtName.Name = "txtName";
            this.txtName.ReadOnly = true;
            this.txtName.Size = new System.Drawing.Size(256, 20);
            this.txtName.TabIndex = 1;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(8, 11);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name:";
            // 
            // btnApply
            // 
            this.btnApply.Enabled = false;
            this.btnApply.Image = global::ServerManager.Lib.Properties.Resources.save;
            this.btnApply.Location = new System.Drawing.Point(272, 336);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(80, 24);
            this.btnApply.TabIndex = 17;
            this.btnApply.Text = "&Apply";
            this.btnApply.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // EventLogProperties2008Ctrl
            // 
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnBackup);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.lblRecordCountVal);
            this.Controls.Add(this.grpLogSize);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.lblFileName);
            this.Controls.Add(this.lblRecordCount);
            this.Controls.Add(this.lblAccessedVal);
            this.Controls.Add(this.lblModifiedVal);
            this.Controls.Add(this.lblCreatedVal);
            this.Controls.Add(this.lblSizeVal);
            this.Controls.Add(this.lblAccessed);
            this.Controls.Add(this.lblModified);
            this.Controls.Add(this.lblCreated);
            this.Controls.Add(this.lblSize);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "EventLogProperties2008Ctrl";
            this.Size = new System.Drawing.Size(360, 368);
            this.grpLogSize.ResumeLayout(false);
            this.grpLogSize.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxLogSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private System.Windows.Forms.Button btnBackup;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Label lblRecordCountVal;
		private System.Windows.Forms.GroupBox grpLogSize;
		private System.Windows.Forms.RadioButton rdoDoNotOverwrite;
		private System.Windows.Forms.RadioButton rdoArchive;
		private System.Windows.Forms.RadioButton rdoOverwrite;
		private System.Windows.Forms.Label lblMaxLogSize2;
		private System.Windows.Forms.Label lblMaxSizeKB;
		private System.Windows.Forms.NumericUpDown numMaxLogSize;
		private System.Windows.Forms.Label lblMaxLogSize;
		private Lib.Forms.CBTextBox txtFileName;
		private System.Windows.Forms.Label lblFileName;
		private System.Windows.Forms.Label lblRecordCount;
		private System.Windows.Forms.Label lblAccessedVal;
		private System.Windows.Forms.Label lblModifiedVal;
		private System.Windows.Forms.Label lblCreatedVal;
		private System.Windows.Forms.Label lblSizeVal;
		private System.Windows.Forms.Label lblAccessed;
		private System.Windows.Forms.Label lblModified;
		private System.Windows.Forms.Label lblCreated;
		private System.Windows.Forms.Label lblSize;
		private Lib.Forms.CBTextBox txtName;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Button btnApply;
	}
}
