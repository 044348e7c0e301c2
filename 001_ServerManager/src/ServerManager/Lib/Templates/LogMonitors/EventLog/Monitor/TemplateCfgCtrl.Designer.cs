namespace ServerManager.Lib.Templates.LogMonitors.EventLog.Monitor
{
	partial class TemplateCfgCtrl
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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabCtrl = new System.Windows.Forms.TabControl();
			this.tpGeneral = new System.Windows.Forms.TabPage();
			this.generalCtrl = new GeneralRealTimeScanCtrl();
			this.tpLogs = new System.Windows.Forms.TabPage();
			this.logsCfgCtrl = new LogsCtrl();
			this.tpFunction = new System.Windows.Forms.TabPage();
			this.pnlLogDetail = new System.Windows.Forms.Panel();
			this.faaCfgCtrl = new MonitorActionsCtrl();
			this.cbxLogs = new System.Windows.Forms.ComboBox();
			this.lblLogs = new System.Windows.Forms.Label();
			this.tpAdvanced = new System.Windows.Forms.TabPage();
			this.chkOnlyFireWhenSiblingsAreOK = new System.Windows.Forms.CheckBox();
			this.picError = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.errorActionsCtrl = new ServerManager.Lib.Actions.ActionsCfgCtrl();
			this.advancedCtrl = new AdvancedCtrl();
			this.tabCtrl.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			this.tpLogs.SuspendLayout();
			this.tpFunction.SuspendLayout();
			this.pnlLogDetail.SuspendLayout();
			this.tpAdvanced.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picError)).BeginInit();
			this.SuspendLayout();
			// 
			// tabCtrl
			// 
			this.tabCtrl.Controls.Add(this.tpGeneral);
			this.tabCtrl.Controls.Add(this.tpLogs);
			this.tabCtrl.Controls.Add(this.tpFunction);
			this.tabCtrl.Controls.Add(this.tpAdvanced);
			this.tabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabCtrl.Location = new System.Drawing.Point(0, 0);
			this.tabCtrl.Name = "tabCtrl";
			this.tabCtrl.SelectedIndex = 0;
			this.tabCtrl.Size = new System.Drawing.Size(640, 480);
			this.tabCtrl.TabIndex = 0;
			this.tabCtrl.SelectedIndexChanged += new System.EventHandler(this.tabCtrl_SelectedIndexChanged);
			// 
			// tpGeneral
			// 
			this.tpGeneral.Controls.Add(this.generalCtrl);
			this.tpGeneral.Location = new System.Drawing.Point(4, 22);
			this.tpGeneral.Name = "tpGeneral";
			this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
			this.tpGeneral.Size = new System.Drawing.Size(632, 454);
			this.tpGeneral.TabIndex = 0;
			this.tpGeneral.Text = "General";
			this.tpGeneral.UseVisualStyleBackColor = true;
			// 
			// generalCtrl
			// 
			this.generalCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.generalCtrl.Location = new System.Drawing.Point(16, 16);
			this.generalCtrl.Name = "generalCtrl";
			this.generalCtrl.Size = new System.Drawing.Size(600, 424);
			this.generalCtrl.TabIndex = 1;
			this.generalCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// tpLogs
			// 
			this.tpLogs.Controls.Add(this.logsCfgCtrl);
			this.tpLogs.Location = new System.Drawing.Point(4, 22);
			this.tpLogs.Name = "tpLogs";
			this.tpLogs.Padding = new System.Windows.Forms.Padding(3);
			this.tpLogs.Size = new System.Drawing.Size(632, 454);
			this.tpLogs.TabIndex = 6;
			this.tpLogs.Text = "Logs";
			this.tpLogs.UseVisualStyleBackColor = true;
			// 
			// logsCfgCtrl
			// 
			this.logsCfgCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.logsCfgCtrl.Location = new System.Drawing.Point(8, 8);
			this.logsCfgCtrl.Name = "logsCfgCtrl";
			this.logsCfgCtrl.Size = new System.Drawing.Size(616, 440);
			this.logsCfgCtrl.TabIndex = 3;
			this.logsCfgCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// tpFunction
			// 
			this.tpFunction.Controls.Add(this.pnlLogDetail);
			this.tpFunction.Controls.Add(this.cbxLogs);
			this.tpFunction.Controls.Add(this.lblLogs);
			this.tpFunction.Location = new System.Drawing.Point(4, 22);
			this.tpFunction.Name = "tpFunction";
			this.tpFunction.Padding = new System.Windows.Forms.Padding(3);
			this.tpFunction.Size = new System.Drawing.Size(632, 454);
			this.tpFunction.TabIndex = 5;
			this.tpFunction.Text = "Monitoring";
			this.tpFunction.UseVisualStyleBackColor = true;
			// 
			// pnlLogDetail
			// 
			this.pnlLogDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlLogDetail.Controls.Add(this.faaCfgCtrl);
			this.pnlLogDetail.Enabled = false;
			this.pnlLogDetail.Location = new System.Drawing.Point(16, 48);
			this.pnlLogDetail.Name = "pnlLogDetail";
			this.pnlLogDetail.Size = new System.Drawing.Size(600, 392);
			this.pnlLogDetail.TabIndex = 0;
			// 
			// faaCfgCtrl
			// 
			this.faaCfgCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.faaCfgCtrl.Location = new System.Drawing.Point(0, 0);
			this.faaCfgCtrl.Name = "faaCfgCtrl";
			this.faaCfgCtrl.Size = new System.Drawing.Size(600, 392);
			this.faaCfgCtrl.TabIndex = 6;
			this.faaCfgCtrl.Values = null;
			this.faaCfgCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// cbxLogs
			// 
			this.cbxLogs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxLogs.FormattingEnabled = true;
			this.cbxLogs.Location = new System.Drawing.Point(56, 16);
			this.cbxLogs.Name = "cbxLogs";
			this.cbxLogs.Size = new System.Drawing.Size(392, 21);
			this.cbxLogs.TabIndex = 2;
			this.cbxLogs.SelectedIndexChanged += new System.EventHandler(this.cbxLogs_SelectedIndexChanged);
			// 
			// lblLogs
			// 
			this.lblLogs.AutoSize = true;
			this.lblLogs.BackColor = System.Drawing.Color.Transparent;
			this.lblLogs.Location = new System.Drawing.Point(19, 20);
			this.lblLogs.Name = "lblLogs";
			this.lblLogs.Size = new System.Drawing.Size(28, 13);
			this.lblLogs.TabIndex = 1;
			this.lblLogs.Text = "&Log:";
			// 
			// tpAdvanced
			// 
			this.tpAdvanced.Controls.Add(this.chkOnlyFireWhenSiblingsAreOK);
			this.tpAdvanced.Controls.Add(this.picError);
			this.tpAdvanced.Controls.Add(this.label1);
			this.tpAdvanced.Controls.Add(this.errorActionsCtrl);
			this.tpAdvanced.Controls.Add(this.advancedCtrl);
			this.tpAdvanced.Location = new System.Drawing.Point(4, 22);
			this.tpAdvanced.Name = "tpAdvanced";
			this.tpAdvanced.Padding = new System.Windows.Forms.Padding(3);
			this.tpAdvanced.Size = new System.Drawing.Size(632, 454);
			this.tpAdvanced.TabIndex = 9;
			this.tpAdvanced.Text = "Advanced";
			this.tpAdvanced.UseVisualStyleBackColor = true;
			// 
			// chkOnlyFireWhenSiblingsAreOK
			// 
			this.chkOnlyFireWhenSiblingsAreOK.AutoSize = true;
			this.chkOnlyFireWhenSiblingsAreOK.Location = new System.Drawing.Point(16, 200);
			this.chkOnlyFireWhenSiblingsAreOK.Name = "chkOnlyFireWhenSiblingsAreOK";
			this.chkOnlyFireWhenSiblingsAreOK.Size = new System.Drawing.Size(264, 17);
			this.chkOnlyFireWhenSiblingsAreOK.TabIndex = 3;
			this.chkOnlyFireWhenSiblingsAreOK.Text = "&Only fire error actions when sibling monitors are OK";
			this.chkOnlyFireWhenSiblingsAreOK.UseVisualStyleBackColor = true;
			this.chkOnlyFireWhenSiblingsAreOK.CheckStateChanged += new System.EventHandler(this.chkOnlyFireWhenSiblingsAreOK_CheckStateChanged);
			// 
			// picError
			// 
			this.picError.Image = ServerManager.Lib.Properties.Resources.error_alpha;
			this.picError.Location = new System.Drawing.Point(16, 16);
			this.picError.Name = "picError";
			this.picError.Size = new System.Drawing.Size(16, 16);
			this.picError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picError.TabIndex = 30;
			this.picError.TabStop = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(40, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(240, 32);
			this.label1.TabIndex = 1;
			this.label1.Text = "Fire a error alert when the service is unable to monitor the Event Log(s):";
			// 
			// errorActionsCtrl
			// 
			this.errorActionsCtrl.Location = new System.Drawing.Point(16, 48);
			this.errorActionsCtrl.Name = "errorActionsCtrl";
			this.errorActionsCtrl.Size = new System.Drawing.Size(400, 152);
			this.errorActionsCtrl.TabIndex = 2;
			this.errorActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// advancedCtrl
			// 
			this.advancedCtrl.Location = new System.Drawing.Point(16, 224);
			this.advancedCtrl.Name = "advancedCtrl";
			this.advancedCtrl.Size = new System.Drawing.Size(600, 48);
			this.advancedCtrl.TabIndex = 4;
			this.advancedCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// TemplateCfgCtrl
			// 
			this.Controls.Add(this.tabCtrl);
			this.Name = "TemplateCfgCtrl";
			this.Size = new System.Drawing.Size(640, 480);
			this.tabCtrl.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tpLogs.ResumeLayout(false);
			this.tpFunction.ResumeLayout(false);
			this.tpFunction.PerformLayout();
			this.pnlLogDetail.ResumeLayout(false);
			this.tpAdvanced.ResumeLayout(false);
			this.tpAdvanced.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picError)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TabControl tabCtrl;

        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TabPage tpFunction;
        private GeneralRealTimeScanCtrl generalCtrl;
        private System.Windows.Forms.TabPage tpLogs;
        private System.Windows.Forms.PictureBox picError;
        private System.Windows.Forms.Label label1;
		private ServerManager.Lib.Actions.ActionsCfgCtrl errorActionsCtrl;
        private System.Windows.Forms.CheckBox chkOnlyFireWhenSiblingsAreOK;
		private LogsCtrl logsCfgCtrl;
		private System.Windows.Forms.TabPage tpAdvanced;
		private AdvancedCtrl advancedCtrl;
		private MonitorActionsCtrl faaCfgCtrl;
		private System.Windows.Forms.ComboBox cbxLogs;
		private System.Windows.Forms.Label lblLogs;
		private System.Windows.Forms.Panel pnlLogDetail;
	}
}
