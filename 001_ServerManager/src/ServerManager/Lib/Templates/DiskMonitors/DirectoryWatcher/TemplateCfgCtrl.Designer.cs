namespace ServerManager.Lib.Templates.DiskMonitors.DirectoryWatcher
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabCtrl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.generalCtrl = new ServerManager.Lib.Templates.GeneralRealTimeCtrl();
            this.tpDirectories = new System.Windows.Forms.TabPage();
            this.directoriesCfgCtrl = new ServerManager.Lib.Templates.DiskMonitors.Controls.AssignDirectoriesCtrl();
            this.tpExclusions = new System.Windows.Forms.TabPage();
            this.exclusionsCtrl = new ServerManager.Lib.Templates.DiskMonitors.Controls.ExclusionsCtrl();
            this.tpMonitor = new System.Windows.Forms.TabPage();
            this.chkRenamed = new System.Windows.Forms.CheckBox();
            this.chkDeleted = new System.Windows.Forms.CheckBox();
            this.chkCreated = new System.Windows.Forms.CheckBox();
            this.chkChanged = new System.Windows.Forms.CheckBox();
            this.chkIncludeSubDirs = new System.Windows.Forms.CheckBox();
            this.xMasksCtrl = new ServerManager.Lib.Templates.DiskMonitors.Controls.MasksCtrl();
            this.masksCtrl = new ServerManager.Lib.Templates.DiskMonitors.Controls.MasksCtrl();
            this.lblXMaskHdr = new System.Windows.Forms.Label();
            this.lblMaskHdr = new System.Windows.Forms.Label();
            this.tpActions = new System.Windows.Forms.TabPage();
            this.triggerActionsCtrl = new ServerManager.Lib.Actions.ActionsCfgCtrl();
            this.label4 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.picError = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.errorActionsCtrl = new ServerManager.Lib.Actions.ActionsCfgCtrl();
            this.chkOnlyFireWhenSiblingsAreOK = new System.Windows.Forms.CheckBox();
            this.tpAdvanced = new System.Windows.Forms.TabPage();
            this.advancedCtrl = new ServerManager.Lib.Templates.AdvancedCtrl();
            this.tabCtrl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpDirectories.SuspendLayout();
            this.tpExclusions.SuspendLayout();
            this.tpMonitor.SuspendLayout();
            this.tpActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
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
            this.generalCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.generalCtrl.Location = new System.Drawing.Point(16, 16);
            this.generalCtrl.Name = "generalCtrl";
            this.generalCtrl.Size = new System.Drawing.Size(600, 384);
            this.generalCtrl.TabIndex = 1;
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
            this.directoriesCfgCtrl.TabIndex = 3;
            this.directoriesCfgCtrl.View = ServerManager.Lib.Templates.DiskMonitors.Controls.Views.Template;
            this.directoriesCfgCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tpExclusions
            // 
            this.tpExclusions.Controls.Add(this.exclusionsCtrl);
            this.tpExclusions.Location = new System.Drawing.Point(4, 22);
            this.tpExclusions.Name = "tpExclusions";
            this.tpExclusions.Padding = new System.Windows.Forms.Padding(3);
            this.tpExclusions.Size = new System.Drawing.Size(632, 454);
            this.tpExclusions.TabIndex = 9;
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
            this.tpMonitor.Controls.Add(this.chkRenamed);
            this.tpMonitor.Controls.Add(this.chkDeleted);
            this.tpMonitor.Controls.Add(this.chkCreated);
            this.tpMonitor.Controls.Add(this.chkChanged);
            this.tpMonitor.Controls.Add(this.chkIncludeSubDirs);
            this.tpMonitor.Controls.Add(this.xMasksCtrl);
            this.tpMonitor.Controls.Add(this.masksCtrl);
            this.tpMonitor.Controls.Add(this.lblXMaskHdr);
            this.tpMonitor.Controls.Add(this.lblMaskHdr);
            this.tpMonitor.Location = new System.Drawing.Point(4, 22);
            this.tpMonitor.Name = "tpMonitor";
            this.tpMonitor.Padding = new System.Windows.Forms.Padding(3);
            this.tpMonitor.Size = new System.Drawing.Size(632, 454);
            this.tpMonitor.TabIndex = 5;
            this.tpMonitor.Text = "Detail";
            this.tpMonitor.UseVisualStyleBackColor = true;
            // 
            // chkRenamed
            // 
            this.chkRenamed.AutoSize = true;
            this.chkRenamed.BackColor = System.Drawing.Color.Transparent;
            this.chkRenamed.Location = new System.Drawing.Point(408, 16);
            this.chkRenamed.Name = "chkRenamed";
            this.chkRenamed.Size = new System.Drawing.Size(72, 17);
            this.chkRenamed.TabIndex = 4;
            this.chkRenamed.Text = "&Renamed";
            this.chkRenamed.UseVisualStyleBackColor = false;
            this.chkRenamed.CheckStateChanged += new System.EventHandler(this.chkRenamed_CheckStateChanged);
            // 
            // chkDeleted
            // 
            this.chkDeleted.AutoSize = true;
            this.chkDeleted.BackColor = System.Drawing.Color.Transparent;
            this.chkDeleted.Location = new System.Drawing.Point(328, 16);
            this.chkDeleted.Name = "chkDeleted";
            this.chkDeleted.Size = new System.Drawing.Size(63, 17);
            this.chkDeleted.TabIndex = 3;
            this.chkDeleted.Text = "&Deleted";
            this.chkDeleted.UseVisualStyleBackColor = false;
            this.chkDeleted.CheckStateChanged += new System.EventHandler(this.chkDeleted_CheckStateChanged);
            // 
            // chkCreated
            // 
            this.chkCreated.AutoSize = true;
            this.chkCreated.BackColor = System.Drawing.Color.Transparent;
            this.chkCreated.Location = new System.Drawing.Point(248, 16);
            this.chkCreated.Name = "chkCreated";
            this.chkCreated.Size = new System.Drawing.Size(63, 17);
            this.chkCreated.TabIndex = 2;
            this.chkCreated.Text = "C&reated";
            this.chkCreated.UseVisualStyleBackColor = false;
            this.chkCreated.CheckStateChanged += new System.EventHandler(this.chkCreated_CheckStateChanged);
            // 
            // chkChanged
            // 
            this.chkChanged.AutoSize = true;
            this.chkChanged.BackColor = System.Drawing.Color.Transparent;
            this.chkChanged.Location = new System.Drawing.Point(160, 16);
            this.chkChanged.Name = "chkChanged";
            this.chkChanged.Size = new System.Drawing.Size(69, 17);
            this.chkChanged.TabIndex = 1;
            this.chkChanged.Text = "&Changed";
            this.chkChanged.UseVisualStyleBackColor = false;
            this.chkChanged.CheckStateChanged += new System.EventHandler(this.chkChanged_CheckStateChanged);
            // 
            // chkIncludeSubDirs
            // 
            this.chkIncludeSubDirs.AutoSize = true;
            this.chkIncludeSubDirs.BackColor = System.Drawing.Color.Transparent;
            this.chkIncludeSubDirs.Location = new System.Drawing.Point(16, 16);
            this.chkIncludeSubDirs.Name = "chkIncludeSubDirs";
            this.chkIncludeSubDirs.Size = new System.Drawing.Size(132, 17);
            this.chkIncludeSubDirs.TabIndex = 0;
            this.chkIncludeSubDirs.Text = "Include &sub-directories";
            this.chkIncludeSubDirs.UseVisualStyleBackColor = false;
            this.chkIncludeSubDirs.CheckStateChanged += new System.EventHandler(this.chkIncludeSubDirs_CheckStateChanged);
            // 
            // xMasksCtrl
            // 
            this.xMasksCtrl.BackColor = System.Drawing.Color.Transparent;
            this.xMasksCtrl.IsExclusionView = true;
            this.xMasksCtrl.Location = new System.Drawing.Point(32, 208);
            this.xMasksCtrl.Name = "xMasksCtrl";
            this.xMasksCtrl.Size = new System.Drawing.Size(248, 96);
            this.xMasksCtrl.TabIndex = 8;
            this.xMasksCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // masksCtrl
            // 
            this.masksCtrl.BackColor = System.Drawing.Color.Transparent;
            this.masksCtrl.Location = new System.Drawing.Point(32, 72);
            this.masksCtrl.Name = "masksCtrl";
            this.masksCtrl.Size = new System.Drawing.Size(248, 96);
            this.masksCtrl.TabIndex = 6;
            this.masksCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // lblXMaskHdr
            // 
            this.lblXMaskHdr.AutoSize = true;
            this.lblXMaskHdr.BackColor = System.Drawing.Color.Transparent;
            this.lblXMaskHdr.Location = new System.Drawing.Point(16, 184);
            this.lblXMaskHdr.Name = "lblXMaskHdr";
            this.lblXMaskHdr.Size = new System.Drawing.Size(252, 13);
            this.lblXMaskHdr.TabIndex = 7;
            this.lblXMaskHdr.Text = "&Ignore files that match any of these exclusion masks";
            // 
            // lblMaskHdr
            // 
            this.lblMaskHdr.AutoSize = true;
            this.lblMaskHdr.BackColor = System.Drawing.Color.Transparent;
            this.lblMaskHdr.Location = new System.Drawing.Point(16, 48);
            this.lblMaskHdr.Name = "lblMaskHdr";
            this.lblMaskHdr.Size = new System.Drawing.Size(210, 13);
            this.lblMaskHdr.TabIndex = 5;
            this.lblMaskHdr.Text = "&Monitor files that match any of these masks";
            // 
            // tpActions
            // 
            this.tpActions.Controls.Add(this.triggerActionsCtrl);
            this.tpActions.Controls.Add(this.label4);
            this.tpActions.Controls.Add(this.pictureBox2);
            this.tpActions.Controls.Add(this.picError);
            this.tpActions.Controls.Add(this.label1);
            this.tpActions.Controls.Add(this.errorActionsCtrl);
            this.tpActions.Controls.Add(this.chkOnlyFireWhenSiblingsAreOK);
            this.tpActions.Location = new System.Drawing.Point(4, 22);
            this.tpActions.Name = "tpActions";
            this.tpActions.Padding = new System.Windows.Forms.Padding(3);
            this.tpActions.Size = new System.Drawing.Size(632, 454);
            this.tpActions.TabIndex = 7;
            this.tpActions.Text = "Actions";
            this.tpActions.UseVisualStyleBackColor = true;
            // 
            // triggerActionsCtrl
            // 
            this.triggerActionsCtrl.Location = new System.Drawing.Point(16, 40);
            this.triggerActionsCtrl.Name = "triggerActionsCtrl";
            this.triggerActionsCtrl.Size = new System.Drawing.Size(264, 152);
            this.triggerActionsCtrl.TabIndex = 1;
            this.triggerActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(40, 19);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(80, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Trigger actions:";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::ServerManager.Lib.Properties.Resources.critical_alpha;
            this.pictureBox2.Location = new System.Drawing.Point(16, 16);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(16, 16);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 42;
            this.pictureBox2.TabStop = false;
            // 
            // picError
            // 
            this.picError.Image = global::ServerManager.Lib.Properties.Resources.error_alpha;
            this.picError.Location = new System.Drawing.Point(16, 200);
            this.picError.Name = "picError";
            this.picError.Size = new System.Drawing.Size(16, 16);
            this.picError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picError.TabIndex = 41;
            this.picError.TabStop = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(40, 200);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(200, 32);
            this.label1.TabIndex = 3;
            this.label1.Text = "Fire an error alert when the service is unable to subscribe to directory updates:" +
                "";
            // 
            // errorActionsCtrl
            // 
            this.errorActionsCtrl.Location = new System.Drawing.Point(16, 232);
            this.errorActionsCtrl.Name = "errorActionsCtrl";
            this.errorActionsCtrl.Size = new System.Drawing.Size(264, 152);
            this.errorActionsCtrl.TabIndex = 4;
            this.errorActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // chkOnlyFireWhenSiblingsAreOK
            // 
            this.chkOnlyFireWhenSiblingsAreOK.AutoSize = true;
            this.chkOnlyFireWhenSiblingsAreOK.Location = new System.Drawing.Point(16, 384);
            this.chkOnlyFireWhenSiblingsAreOK.Name = "chkOnlyFireWhenSiblingsAreOK";
            this.chkOnlyFireWhenSiblingsAreOK.Size = new System.Drawing.Size(264, 17);
            this.chkOnlyFireWhenSiblingsAreOK.TabIndex = 5;
            this.chkOnlyFireWhenSiblingsAreOK.Text = "&Only fire error actions when sibling monitors are OK";
            this.chkOnlyFireWhenSiblingsAreOK.UseVisualStyleBackColor = true;
            this.chkOnlyFireWhenSiblingsAreOK.CheckStateChanged += new System.EventHandler(this.chkOnlyFireWhenSiblingsAreOK_CheckStateChanged);
            // 
            // tpAdvanced
            // 
            this.tpAdvanced.Controls.Add(this.advancedCtrl);
            this.tpAdvanced.Location = new System.Drawing.Point(4, 22);
            this.tpAdvanced.Name = "tpAdvanced";
            this.tpAdvanced.Padding = new System.Windows.Forms.Padding(3);
            this.tpAdvanced.Size = new System.Drawing.Size(632, 454);
            this.tpAdvanced.TabIndex = 10;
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
            this.tpDirectories.ResumeLayout(false);
            this.tpExclusions.ResumeLayout(false);
            this.tpMonitor.ResumeLayout(false);
            this.tpMonitor.PerformLayout();
            this.tpActions.ResumeLayout(false);
            this.tpActions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picError)).EndInit();
            this.tpAdvanced.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.TabControl tabCtrl;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TabPage tpMonitor;
        private GeneralRealTimeCtrl generalCtrl;
        private System.Windows.Forms.TabPage tpDirectories;
        private System.Windows.Forms.TabPage tpActions;
        private System.Windows.Forms.CheckBox chkOnlyFireWhenSiblingsAreOK;
        private ServerManager.Lib.Templates.DiskMonitors.Controls.AssignDirectoriesCtrl directoriesCfgCtrl;
        private System.Windows.Forms.Label lblXMaskHdr;
        private System.Windows.Forms.Label lblMaskHdr;
        private ServerManager.Lib.Templates.DiskMonitors.Controls.MasksCtrl xMasksCtrl;
        private ServerManager.Lib.Templates.DiskMonitors.Controls.MasksCtrl masksCtrl;
        private System.Windows.Forms.CheckBox chkRenamed;
        private System.Windows.Forms.CheckBox chkDeleted;
        private System.Windows.Forms.CheckBox chkCreated;
        private System.Windows.Forms.CheckBox chkChanged;
        private System.Windows.Forms.CheckBox chkIncludeSubDirs;
        private ServerManager.Lib.Actions.ActionsCfgCtrl triggerActionsCtrl;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox picError;
        private System.Windows.Forms.Label label1;
        private ServerManager.Lib.Actions.ActionsCfgCtrl errorActionsCtrl;
        private System.Windows.Forms.TabPage tpExclusions;
        private ServerManager.Lib.Templates.DiskMonitors.Controls.ExclusionsCtrl exclusionsCtrl;
        private System.Windows.Forms.TabPage tpAdvanced;
        private AdvancedCtrl advancedCtrl;
    }
}
