namespace ServerManager.Lib.Templates.DigitalSignatureExpiration
{
    partial class TemplateCfgCtrl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tabCtrl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.generalCtrl = new ServerManager.Lib.Templates.GeneralScanCtrl();
            this.tpFiles = new System.Windows.Forms.TabPage();
            this.filesCfgCtrl = new ServerManager.Lib.Templates.LogMonitors.TextLog.AssignMasksCtrl();
            this.tpFunction = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.txtDays = new ServerManager.Lib.Forms.CBTextBox();
            this.lblDays = new System.Windows.Forms.Label();
            this.tpActions = new System.Windows.Forms.TabPage();
            this.chkOnlyFireWhenSiblingsAreOK = new System.Windows.Forms.CheckBox();
            this.criticalActionsCtrl = new ServerManager.Lib.Actions.ActionsCfgCtrl();
            this.warningActionsCtrl = new ServerManager.Lib.Actions.ActionsCfgCtrl();
            this.label4 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.picError = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.errorActionsCtrl = new ServerManager.Lib.Actions.ActionsCfgCtrl();
            this.recoveryActionIdsCtrl = new ServerManager.Lib.Templates.RecoveryActionIdsCtrl();
            this.tpAdvanced = new System.Windows.Forms.TabPage();
            this.advancedCtrl = new ServerManager.Lib.Templates.AdvancedCtrl();
            this.tabCtrl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpFiles.SuspendLayout();
            this.tpFunction.SuspendLayout();
            this.tpActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picError)).BeginInit();
            this.tpAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabCtrl
            // 
            this.tabCtrl.Controls.Add(this.tpGeneral);
            this.tabCtrl.Controls.Add(this.tpFiles);
            this.tabCtrl.Controls.Add(this.tpFunction);
            this.tabCtrl.Controls.Add(this.tpActions);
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
            this.generalCtrl.Size = new System.Drawing.Size(600, 368);
            this.generalCtrl.TabIndex = 0;
            this.generalCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tpFiles
            // 
            this.tpFiles.Controls.Add(this.filesCfgCtrl);
            this.tpFiles.Location = new System.Drawing.Point(4, 22);
            this.tpFiles.Name = "tpFiles";
            this.tpFiles.Padding = new System.Windows.Forms.Padding(3);
            this.tpFiles.Size = new System.Drawing.Size(632, 454);
            this.tpFiles.TabIndex = 10;
            this.tpFiles.Text = "Files";
            this.tpFiles.UseVisualStyleBackColor = true;
            // 
            // filesCfgCtrl
            // 
            this.filesCfgCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.filesCfgCtrl.Location = new System.Drawing.Point(16, 16);
            this.filesCfgCtrl.Name = "filesCfgCtrl";
            this.filesCfgCtrl.Size = new System.Drawing.Size(600, 417);
            this.filesCfgCtrl.TabIndex = 0;
            this.filesCfgCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            this.filesCfgCtrl.AssignHostClicked += new ServerManager.Lib.Hosts.SelectHostCtrl2.AssignClickedDelegate(this.filesCfgCtrl_AssignHostClicked);
            // 
            // tpFunction
            // 
            this.tpFunction.Controls.Add(this.label2);
            this.tpFunction.Controls.Add(this.txtDays);
            this.tpFunction.Controls.Add(this.lblDays);
            this.tpFunction.Location = new System.Drawing.Point(4, 22);
            this.tpFunction.Name = "tpFunction";
            this.tpFunction.Padding = new System.Windows.Forms.Padding(3);
            this.tpFunction.Size = new System.Drawing.Size(632, 454);
            this.tpFunction.TabIndex = 5;
            this.tpFunction.Text = "Monitor";
            this.tpFunction.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(320, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "days";
            // 
            // txtDays
            // 
            this.txtDays.Location = new System.Drawing.Point(264, 29);
            this.txtDays.Name = "txtDays";
            this.txtDays.Size = new System.Drawing.Size(48, 20);
            this.txtDays.TabIndex = 1;
            this.txtDays.TextChanged += new System.EventHandler(this.txtDays_TextChanged);
            // 
            // lblDays
            // 
            this.lblDays.AutoSize = true;
            this.lblDays.Location = new System.Drawing.Point(16, 32);
            this.lblDays.Name = "lblDays";
            this.lblDays.Size = new System.Drawing.Size(242, 13);
            this.lblDays.TabIndex = 1;
            this.lblDays.Text = "Fire actions when any of the files will expire within:";
            // 
            // tpActions
            // 
            this.tpActions.Controls.Add(this.chkOnlyFireWhenSiblingsAreOK);
            this.tpActions.Controls.Add(this.criticalActionsCtrl);
            this.tpActions.Controls.Add(this.warningActionsCtrl);
            this.tpActions.Controls.Add(this.label4);
            this.tpActions.Controls.Add(this.pictureBox2);
            this.tpActions.Controls.Add(this.label3);
            this.tpActions.Controls.Add(this.pictureBox1);
            this.tpActions.Controls.Add(this.picError);
            this.tpActions.Controls.Add(this.label1);
            this.tpActions.Controls.Add(this.errorActionsCtrl);
            this.tpActions.Controls.Add(this.recoveryActionIdsCtrl);
            this.tpActions.Location = new System.Drawing.Point(4, 22);
            this.tpActions.Name = "tpActions";
            this.tpActions.Padding = new System.Windows.Forms.Padding(3);
            this.tpActions.Size = new System.Drawing.Size(632, 454);
            this.tpActions.TabIndex = 7;
            this.tpActions.Text = "Actions";
            this.tpActions.UseVisualStyleBackColor = true;
            // 
            // chkOnlyFireWhenSiblingsAreOK
            // 
            this.chkOnlyFireWhenSiblingsAreOK.AutoSize = true;
            this.chkOnlyFireWhenSiblingsAreOK.Location = new System.Drawing.Point(296, 384);
            this.chkOnlyFireWhenSiblingsAreOK.Name = "chkOnlyFireWhenSiblingsAreOK";
            this.chkOnlyFireWhenSiblingsAreOK.Size = new System.Drawing.Size(264, 17);
            this.chkOnlyFireWhenSiblingsAreOK.TabIndex = 7;
            this.chkOnlyFireWhenSiblingsAreOK.Text = "&Only fire error actions when sibling monitors are OK";
            this.chkOnlyFireWhenSiblingsAreOK.UseVisualStyleBackColor = true;
            this.chkOnlyFireWhenSiblingsAreOK.CheckStateChanged += new System.EventHandler(this.chkOnlyFireWhenSiblingsAreOK_CheckStateChanged);
            // 
            // criticalActionsCtrl
            // 
            this.criticalActionsCtrl.Location = new System.Drawing.Point(16, 232);
            this.criticalActionsCtrl.Name = "criticalActionsCtrl";
            this.criticalActionsCtrl.Size = new System.Drawing.Size(264, 152);
            this.criticalActionsCtrl.TabIndex = 3;
            this.criticalActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // warningActionsCtrl
            // 
            this.warningActionsCtrl.Location = new System.Drawing.Point(16, 40);
            this.warningActionsCtrl.Name = "warningActionsCtrl";
            this.warningActionsCtrl.Size = new System.Drawing.Size(264, 152);
            this.warningActionsCtrl.TabIndex = 1;
            this.warningActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(40, 211);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(78, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Critical actions:";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::ServerManager.Lib.Properties.Resources.critical_alpha;
            this.pictureBox2.Location = new System.Drawing.Point(16, 208);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(16, 16);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 34;
            this.pictureBox2.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(40, 19);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(87, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Warning actions:";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::ServerManager.Lib.Properties.Resources.warning_alpha;
            this.pictureBox1.Location = new System.Drawing.Point(16, 16);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 31;
            this.pictureBox1.TabStop = false;
            // 
            // picError
            // 
            this.picError.Image = global::ServerManager.Lib.Properties.Resources.error_alpha;
            this.picError.Location = new System.Drawing.Point(296, 200);
            this.picError.Name = "picError";
            this.picError.Size = new System.Drawing.Size(16, 16);
            this.picError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picError.TabIndex = 30;
            this.picError.TabStop = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(320, 200);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(240, 32);
            this.label1.TabIndex = 5;
            this.label1.Text = "Fire a error alert when the service is unable to scan the files or save the results:";
            // 
            // errorActionsCtrl
            // 
            this.errorActionsCtrl.Location = new System.Drawing.Point(296, 232);
            this.errorActionsCtrl.Name = "errorActionsCtrl";
            this.errorActionsCtrl.Size = new System.Drawing.Size(264, 152);
            this.errorActionsCtrl.TabIndex = 6;
            this.errorActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // recoveryActionIdsCtrl
            // 
            this.recoveryActionIdsCtrl.Location = new System.Drawing.Point(296, 16);
            this.recoveryActionIdsCtrl.Name = "recoveryActionIdsCtrl";
            this.recoveryActionIdsCtrl.Size = new System.Drawing.Size(256, 120);
            this.recoveryActionIdsCtrl.TabIndex = 4;
            this.recoveryActionIdsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tpAdvanced
            // 
            this.tpAdvanced.Controls.Add(this.advancedCtrl);
            this.tpAdvanced.Location = new System.Drawing.Point(4, 22);
            this.tpAdvanced.Name = "tpAdvanced";
            this.tpAdvanced.Padding = new System.Windows.Forms.Padding(3);
            this.tpAdvanced.Size = new System.Drawing.Size(632, 454);
            this.tpAdvanced.TabIndex = 9;
            this.tpAdvanced.Text = "Advanced";
            this.tpAdvanced.UseVisualStyleBackColor = true;
            // 
            // advancedCtrl
            // 
            this.advancedCtrl.Location = new System.Drawing.Point(16, 16);
            this.advancedCtrl.Name = "advancedCtrl";
            this.advancedCtrl.Size = new System.Drawing.Size(592, 208);
            this.advancedCtrl.TabIndex = 0;
            this.advancedCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // TemplateCfgCtrl
            // 
            this.Controls.Add(this.tabCtrl);
            this.Name = "TemplateCfgCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.tabCtrl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpFiles.ResumeLayout(false);
            this.tpFunction.ResumeLayout(false);
            this.tpFunction.PerformLayout();
            this.tpActions.ResumeLayout(false);
            this.tpActions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picError)).EndInit();
            this.tpAdvanced.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TabControl tabCtrl;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TabPage tpFunction;
        private ServerManager.Lib.Templates.GeneralScanCtrl generalCtrl;
        private System.Windows.Forms.TabPage tpActions;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox picError;
        private System.Windows.Forms.Label label1;
        private ServerManager.Lib.Actions.ActionsCfgCtrl errorActionsCtrl;
        private ServerManager.Lib.Templates.RecoveryActionIdsCtrl recoveryActionIdsCtrl;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.CheckBox chkOnlyFireWhenSiblingsAreOK;
        private ServerManager.Lib.Actions.ActionsCfgCtrl criticalActionsCtrl;
        private ServerManager.Lib.Actions.ActionsCfgCtrl warningActionsCtrl;
        private System.Windows.Forms.TabPage tpAdvanced;
        private ServerManager.Lib.Templates.AdvancedCtrl advancedCtrl;
        private System.Windows.Forms.Label label2;
        private ServerManager.Lib.Forms.CBTextBox txtDays;
        private System.Windows.Forms.Label lblDays;
        private System.Windows.Forms.TabPage tpFiles;
        private ServerManager.Lib.Templates.LogMonitors.TextLog.AssignMasksCtrl filesCfgCtrl;
    }
}
