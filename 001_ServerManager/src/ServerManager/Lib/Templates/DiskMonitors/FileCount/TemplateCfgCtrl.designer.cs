namespace ServerManager.Lib.Templates.DiskMonitors.FileCount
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
            this.generalCtrl = new GeneralScanCtrl();
            this.tpDirectories = new System.Windows.Forms.TabPage();
            this.directoriesCfgCtrl = new ServerManager.Lib.Templates.DiskMonitors.Controls.AssignDirectoriesCtrl();
            this.tpExclusions = new System.Windows.Forms.TabPage();
            this.exclusionsCtrl = new ServerManager.Lib.Templates.DiskMonitors.Controls.ExclusionsCtrl();
            this.tpMonitor = new System.Windows.Forms.TabPage();
            this.criticalSizeCtrl = new CountCfgCtrl();
            this.picCritical = new System.Windows.Forms.PictureBox();
            this.lblCritical = new System.Windows.Forms.Label();
            this.picWarning = new System.Windows.Forms.PictureBox();
            this.lblWarning = new System.Windows.Forms.Label();
            this.warningSizeCtrl = new CountCfgCtrl();
            this.tpActions = new System.Windows.Forms.TabPage();
            this.recoveryActionIdsCtrl = new RecoveryActionIdsCtrl();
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
            this.tpAdvanced = new System.Windows.Forms.TabPage();
            this.advancedCtrl = new AdvancedCtrl();
            this.lblCalculateSizeOnDiskWarning = new System.Windows.Forms.Label();
            this.chkCalculateSizeOnDisk = new System.Windows.Forms.CheckBox();
            this.tabCtrl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpDirectories.SuspendLayout();
            this.tpExclusions.SuspendLayout();
            this.tpMonitor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCritical)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWarning)).BeginInit();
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
            this.tabCtrl.Controls.Add(this.tpDirectories);
            this.tabCtrl.Controls.Add(this.tpExclusions);
            this.tabCtrl.Controls.Add(this.tpMonitor);
            this.tabCtrl.Controls.Add(this.tpActions);
            this.tabCtrl.Controls.Add(this.tpAdvanced);
            this.tabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCtrl.Location = new System.Drawing.Point(0, 0);
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new System.Drawing.Size(640, 480);
            this.tabCtrl.TabIndex = 0;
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
            // tpDirectories
            // 
            this.tpDirectories.Controls.Add(this.directoriesCfgCtrl);
            this.tpDirectories.Location = new System.Drawing.Point(4, 22);
            this.tpDirectories.Name = "tpDirectories";
            this.tpDirectories.Padding = new System.Windows.Forms.Padding(3);
            this.tpDirectories.Size = new System.Drawing.Size(632, 454);
            this.tpDirectories.TabIndex = 6;
            this.tpDirectories.Text = "Directories";
            this.tpDirectories.UseVisualStyleBackColor = true;
            // 
            // directoriesCfgCtrl
            // 
            this.directoriesCfgCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.directoriesCfgCtrl.Location = new System.Drawing.Point(8, 8);
            this.directoriesCfgCtrl.Name = "directoriesCfgCtrl";
            this.directoriesCfgCtrl.Size = new System.Drawing.Size(616, 440);
            this.directoriesCfgCtrl.TabIndex = 0;
            this.directoriesCfgCtrl.View = ServerManager.Lib.Templates.DiskMonitors.Controls.Views.Template;
            this.directoriesCfgCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tpExclusions
            // 
            this.tpExclusions.Controls.Add(this.exclusionsCtrl);
            this.tpExclusions.Location = new System.Drawing.Point(4, 22);
            this.tpExclusions.Name = "tpExclusions";
            this.tpExclusions.Size = new System.Drawing.Size(632, 454);
            this.tpExclusions.TabIndex = 8;
            this.tpExclusions.Text = "Exclusions";
            this.tpExclusions.UseVisualStyleBackColor = true;
            // 
            // exclusionsCtrl
            // 
            this.exclusionsCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.exclusionsCtrl.Location = new System.Drawing.Point(8, 7);
            this.exclusionsCtrl.Name = "exclusionsCtrl";
            this.exclusionsCtrl.Size = new System.Drawing.Size(616, 440);
            this.exclusionsCtrl.TabIndex = 0;
            this.exclusionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tpMonitor
            // 
            this.tpMonitor.Controls.Add(this.lblCalculateSizeOnDiskWarning);
            this.tpMonitor.Controls.Add(this.chkCalculateSizeOnDisk);
            this.tpMonitor.Controls.Add(this.criticalSizeCtrl);
            this.tpMonitor.Controls.Add(this.picCritical);
            this.tpMonitor.Controls.Add(this.lblCritical);
            this.tpMonitor.Controls.Add(this.picWarning);
            this.tpMonitor.Controls.Add(this.lblWarning);
            this.tpMonitor.Controls.Add(this.warningSizeCtrl);
            this.tpMonitor.Location = new System.Drawing.Point(4, 22);
            this.tpMonitor.Name = "tpMonitor";
            this.tpMonitor.Padding = new System.Windows.Forms.Padding(3);
            this.tpMonitor.Size = new System.Drawing.Size(632, 454);
            this.tpMonitor.TabIndex = 5;
            this.tpMonitor.Text = "Monitor";
            this.tpMonitor.UseVisualStyleBackColor = true;
            // 
            // criticalSizeCtrl
            // 
            this.criticalSizeCtrl.Location = new System.Drawing.Point(40, 112);
            this.criticalSizeCtrl.Name = "criticalSizeCtrl";
            this.criticalSizeCtrl.Size = new System.Drawing.Size(256, 24);
            this.criticalSizeCtrl.TabIndex = 3;
            this.criticalSizeCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // picCritical
            // 
            this.picCritical.Image = global::ServerManager.Lib.Properties.Resources.critical_alpha;
            this.picCritical.Location = new System.Drawing.Point(16, 85);
            this.picCritical.Name = "picCritical";
            this.picCritical.Size = new System.Drawing.Size(16, 16);
            this.picCritical.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picCritical.TabIndex = 23;
            this.picCritical.TabStop = false;
            // 
            // lblCritical
            // 
            this.lblCritical.AutoSize = true;
            this.lblCritical.Location = new System.Drawing.Point(40, 88);
            this.lblCritical.Name = "lblCritical";
            this.lblCritical.Size = new System.Drawing.Size(173, 13);
            this.lblCritical.TabIndex = 2;
            this.lblCritical.Text = "Fire a critical alert when a directory:";
            // 
            // picWarning
            // 
            this.picWarning.Image = global::ServerManager.Lib.Properties.Resources.warning_alpha;
            this.picWarning.Location = new System.Drawing.Point(16, 13);
            this.picWarning.Name = "picWarning";
            this.picWarning.Size = new System.Drawing.Size(16, 16);
            this.picWarning.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picWarning.TabIndex = 22;
            this.picWarning.TabStop = false;
            // 
            // lblWarning
            // 
            this.lblWarning.AutoSize = true;
            this.lblWarning.Location = new System.Drawing.Point(40, 16);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new System.Drawing.Size(180, 13);
            this.lblWarning.TabIndex = 0;
            this.lblWarning.Text = "Fire a warning alert when a directory:";
            // 
            // warningSizeCtrl
            // 
            this.warningSizeCtrl.Location = new System.Drawing.Point(40, 40);
            this.warningSizeCtrl.Name = "warningSizeCtrl";
            this.warningSizeCtrl.Size = new System.Drawing.Size(256, 24);
            this.warningSizeCtrl.TabIndex = 1;
            this.warningSizeCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tpActions
            // 
            this.tpActions.Controls.Add(this.recoveryActionIdsCtrl);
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
            this.tpActions.Location = new System.Drawing.Point(4, 22);
            this.tpActions.Name = "tpActions";
            this.tpActions.Padding = new System.Windows.Forms.Padding(3);
            this.tpActions.Size = new System.Drawing.Size(632, 454);
            this.tpActions.TabIndex = 7;
            this.tpActions.Text = "Actions";
            this.tpActions.UseVisualStyleBackColor = true;
            // 
            // recoveryActionIdsCtrl
            // 
            this.recoveryActionIdsCtrl.Location = new System.Drawing.Point(296, 16);
            this.recoveryActionIdsCtrl.Name = "recoveryActionIdsCtrl";
            this.recoveryActionIdsCtrl.Size = new System.Drawing.Size(256, 120);
            this.recoveryActionIdsCtrl.TabIndex = 4;
            this.recoveryActionIdsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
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
            this.label1.Size = new System.Drawing.Size(208, 32);
            this.label1.TabIndex = 5;
            this.label1.Text = "Fire a error alert when service is unable to scan the directory(s) or save the re" +
                "sults:";
            // 
            // errorActionsCtrl
            // 
            this.errorActionsCtrl.Location = new System.Drawing.Point(296, 232);
            this.errorActionsCtrl.Name = "errorActionsCtrl";
            this.errorActionsCtrl.Size = new System.Drawing.Size(264, 152);
            this.errorActionsCtrl.TabIndex = 6;
            this.errorActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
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
            // lblCalculateSizeOnDiskWarning
            // 
            this.lblCalculateSizeOnDiskWarning.AutoSize = true;
            this.lblCalculateSizeOnDiskWarning.Location = new System.Drawing.Point(32, 176);
            this.lblCalculateSizeOnDiskWarning.Name = "lblCalculateSizeOnDiskWarning";
            this.lblCalculateSizeOnDiskWarning.Size = new System.Drawing.Size(154, 13);
            this.lblCalculateSizeOnDiskWarning.TabIndex = 5;
            this.lblCalculateSizeOnDiskWarning.Text = "* Approximately 10 times slower";
            // 
            // chkCalculateSizeOnDisk
            // 
            this.chkCalculateSizeOnDisk.AutoSize = true;
            this.chkCalculateSizeOnDisk.Location = new System.Drawing.Point(16, 152);
            this.chkCalculateSizeOnDisk.Name = "chkCalculateSizeOnDisk";
            this.chkCalculateSizeOnDisk.Size = new System.Drawing.Size(128, 17);
            this.chkCalculateSizeOnDisk.TabIndex = 4;
            this.chkCalculateSizeOnDisk.Text = "Calculate size on disk";
            this.chkCalculateSizeOnDisk.UseVisualStyleBackColor = true;
            this.chkCalculateSizeOnDisk.CheckStateChanged += new System.EventHandler(this.chkCalculateSizeOnDisk_CheckStateChanged);
            // 
            // TemplateCfgCtrl
            // 
            this.Controls.Add(this.tabCtrl);
            this.Name = "TemplateCfgCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.tabCtrl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpDirectories.ResumeLayout(false);
            this.tpExclusions.ResumeLayout(false);
            this.tpMonitor.ResumeLayout(false);
            this.tpMonitor.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCritical)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWarning)).EndInit();
            this.tpActions.ResumeLayout(false);
            this.tpActions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picError)).EndInit();
            this.tpAdvanced.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabCtrl;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TabPage tpMonitor;
        private GeneralScanCtrl generalCtrl;
        private System.Windows.Forms.TabPage tpDirectories;
        private System.Windows.Forms.PictureBox picCritical;
        private System.Windows.Forms.Label lblCritical;
        private System.Windows.Forms.PictureBox picWarning;
        private System.Windows.Forms.Label lblWarning;
        private System.Windows.Forms.TabPage tpActions;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox picError;
        private System.Windows.Forms.Label label1;
        private Actions.ActionsCfgCtrl errorActionsCtrl;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.CheckBox chkOnlyFireWhenSiblingsAreOK;
        private Actions.ActionsCfgCtrl criticalActionsCtrl;
        private Actions.ActionsCfgCtrl warningActionsCtrl;
        private CountCfgCtrl criticalSizeCtrl;
        private CountCfgCtrl warningSizeCtrl;
        private ServerManager.Lib.Templates.DiskMonitors.Controls.AssignDirectoriesCtrl directoriesCfgCtrl;
        private RecoveryActionIdsCtrl recoveryActionIdsCtrl;
        private System.Windows.Forms.TabPage tpExclusions;
        private ServerManager.Lib.Templates.DiskMonitors.Controls.ExclusionsCtrl exclusionsCtrl;
        private System.Windows.Forms.TabPage tpAdvanced;
        private AdvancedCtrl advancedCtrl;
        private System.Windows.Forms.Label lblCalculateSizeOnDiskWarning;
        private System.Windows.Forms.CheckBox chkCalculateSizeOnDisk;
    }
}
