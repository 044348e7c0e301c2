namespace ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy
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
            this.generalCtrl = new ServerManager.Lib.Templates.GeneralFunctionCtrl();
            this.tpFunction = new System.Windows.Forms.TabPage();
            this.pnlFilter = new System.Windows.Forms.Panel();
            this.lblRetentionFilter = new System.Windows.Forms.Label();
            this.selectFilterCtrl = new ServerManager.Lib.Filters.SelectFilterCtrl();
            this.cbxRetentionOption = new System.Windows.Forms.ComboBox();
            this.txtMaxDays = new ServerManager.Lib.Forms.CBTextBox();
            this.lblTruncate1 = new System.Windows.Forms.Label();
            this.pnlArchive = new System.Windows.Forms.Panel();
            this.txtMaxArchiveDays = new ServerManager.Lib.Forms.CBTextBox();
            this.chkTruncateArchive = new System.Windows.Forms.CheckBox();
            this.lblTrucateArchive2 = new System.Windows.Forms.Label();
            this.cbxTruncateOption = new System.Windows.Forms.ComboBox();
            this.lblTruncate2 = new System.Windows.Forms.Label();
            this.tpActions = new System.Windows.Forms.TabPage();
            this.completeActionIdsCtrl = new ServerManager.Lib.Actions.CompleteActionIdsCtrl();
            this.chkOnlyFireWhenSiblingsAreOK = new System.Windows.Forms.CheckBox();
            this.picError = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.errorActionsCtrl = new ServerManager.Lib.Actions.ActionsCfgCtrl();
            this.tpAdvanced = new System.Windows.Forms.TabPage();
            this.advancedCtrl = new ServerManager.Lib.Templates.AdvancedCtrl();
            this.tabCtrl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpFunction.SuspendLayout();
            this.pnlFilter.SuspendLayout();
            this.pnlArchive.SuspendLayout();
            this.tpActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picError)).BeginInit();
            this.tpAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabCtrl
            // 
            this.tabCtrl.Controls.Add(this.tpGeneral);
            this.tabCtrl.Controls.Add(this.tpFunction);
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
            this.generalCtrl.Size = new System.Drawing.Size(600, 312);
            this.generalCtrl.TabIndex = 1;
            this.generalCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tpFunction
            // 
            this.tpFunction.Controls.Add(this.pnlFilter);
            this.tpFunction.Controls.Add(this.cbxRetentionOption);
            this.tpFunction.Controls.Add(this.txtMaxDays);
            this.tpFunction.Controls.Add(this.lblTruncate1);
            this.tpFunction.Controls.Add(this.pnlArchive);
            this.tpFunction.Controls.Add(this.cbxTruncateOption);
            this.tpFunction.Controls.Add(this.lblTruncate2);
            this.tpFunction.Location = new System.Drawing.Point(4, 22);
            this.tpFunction.Name = "tpFunction";
            this.tpFunction.Padding = new System.Windows.Forms.Padding(3);
            this.tpFunction.Size = new System.Drawing.Size(632, 454);
            this.tpFunction.TabIndex = 5;
            this.tpFunction.Text = "Retention Policy";
            this.tpFunction.UseVisualStyleBackColor = true;
            // 
            // pnlFilter
            // 
            this.pnlFilter.Controls.Add(this.lblRetentionFilter);
            this.pnlFilter.Controls.Add(this.selectFilterCtrl);
            this.pnlFilter.Enabled = false;
            this.pnlFilter.Location = new System.Drawing.Point(24, 40);
            this.pnlFilter.Name = "pnlFilter";
            this.pnlFilter.Size = new System.Drawing.Size(432, 40);
            this.pnlFilter.TabIndex = 6;
            // 
            // lblRetentionFilter
            // 
            this.lblRetentionFilter.AutoSize = true;
            this.lblRetentionFilter.BackColor = System.Drawing.Color.Transparent;
            this.lblRetentionFilter.Location = new System.Drawing.Point(0, 3);
            this.lblRetentionFilter.Name = "lblRetentionFilter";
            this.lblRetentionFilter.Size = new System.Drawing.Size(78, 13);
            this.lblRetentionFilter.TabIndex = 0;
            this.lblRetentionFilter.Text = "Retention filter:";
            // 
            // selectFilterCtrl
            // 
            this.selectFilterCtrl.BackColor = System.Drawing.Color.Transparent;
            this.selectFilterCtrl.Location = new System.Drawing.Point(0, 16);
            this.selectFilterCtrl.Name = "selectFilterCtrl";
            this.selectFilterCtrl.Size = new System.Drawing.Size(432, 24);
            this.selectFilterCtrl.TabIndex = 1;
            this.selectFilterCtrl.TextBoxLeft = 0;
            this.selectFilterCtrl.ValueChanged += new System.EventHandler(this.selectFilterCtrl_ValueChanged);
            // 
            // cbxRetentionOption
            // 
            this.cbxRetentionOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxRetentionOption.Items.AddRange(new object[] {
            "Remove/Archive all entries",
            "Remove/Archive all entries that pass the retention filter (e.g. All Info messages" +
                "):"});
            this.cbxRetentionOption.Location = new System.Drawing.Point(24, 16);
            this.cbxRetentionOption.Name = "cbxRetentionOption";
            this.cbxRetentionOption.Size = new System.Drawing.Size(432, 21);
            this.cbxRetentionOption.TabIndex = 5;
            this.cbxRetentionOption.SelectedIndexChanged += new System.EventHandler(this.cbxRetentionOption_SelectedIndexChanged);
            // 
            // txtMaxDays
            // 
            this.txtMaxDays.Location = new System.Drawing.Point(208, 96);
            this.txtMaxDays.Name = "txtMaxDays";
            this.txtMaxDays.Size = new System.Drawing.Size(56, 20);
            this.txtMaxDays.TabIndex = 2;
            this.txtMaxDays.TextChanged += new System.EventHandler(this.txtMaxDays_TextChanged);
            // 
            // lblTruncate1
            // 
            this.lblTruncate1.AutoSize = true;
            this.lblTruncate1.Location = new System.Drawing.Point(112, 100);
            this.lblTruncate1.Name = "lblTruncate1";
            this.lblTruncate1.Size = new System.Drawing.Size(91, 13);
            this.lblTruncate1.TabIndex = 1;
            this.lblTruncate1.Text = "&entries older than:";
            // 
            // pnlArchive
            // 
            this.pnlArchive.Controls.Add(this.txtMaxArchiveDays);
            this.pnlArchive.Controls.Add(this.chkTruncateArchive);
            this.pnlArchive.Controls.Add(this.lblTrucateArchive2);
            this.pnlArchive.Location = new System.Drawing.Point(48, 120);
            this.pnlArchive.Name = "pnlArchive";
            this.pnlArchive.Size = new System.Drawing.Size(272, 24);
            this.pnlArchive.TabIndex = 4;
            // 
            // txtMaxArchiveDays
            // 
            this.txtMaxArchiveDays.Location = new System.Drawing.Point(160, 0);
            this.txtMaxArchiveDays.Name = "txtMaxArchiveDays";
            this.txtMaxArchiveDays.Size = new System.Drawing.Size(56, 20);
            this.txtMaxArchiveDays.TabIndex = 1;
            this.txtMaxArchiveDays.TextChanged += new System.EventHandler(this.txtMaxArchiveDays_TextChanged);
            // 
            // chkTruncateArchive
            // 
            this.chkTruncateArchive.AutoSize = true;
            this.chkTruncateArchive.Location = new System.Drawing.Point(0, 1);
            this.chkTruncateArchive.Name = "chkTruncateArchive";
            this.chkTruncateArchive.Size = new System.Drawing.Size(153, 17);
            this.chkTruncateArchive.TabIndex = 0;
            this.chkTruncateArchive.Text = "&Retain archived entries for:";
            this.chkTruncateArchive.CheckStateChanged += new System.EventHandler(this.chkTruncateArchive_CheckStateChanged);
            // 
            // lblTrucateArchive2
            // 
            this.lblTrucateArchive2.AutoSize = true;
            this.lblTrucateArchive2.Location = new System.Drawing.Point(224, 3);
            this.lblTrucateArchive2.Name = "lblTrucateArchive2";
            this.lblTrucateArchive2.Size = new System.Drawing.Size(29, 13);
            this.lblTrucateArchive2.TabIndex = 2;
            this.lblTrucateArchive2.Text = "days";
            // 
            // cbxTruncateOption
            // 
            this.cbxTruncateOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTruncateOption.FormattingEnabled = true;
            this.cbxTruncateOption.Items.AddRange(new object[] {
            "Remove",
            "Archive"});
            this.cbxTruncateOption.Location = new System.Drawing.Point(24, 96);
            this.cbxTruncateOption.Name = "cbxTruncateOption";
            this.cbxTruncateOption.Size = new System.Drawing.Size(80, 21);
            this.cbxTruncateOption.TabIndex = 0;
            this.cbxTruncateOption.SelectedIndexChanged += new System.EventHandler(this.cbxTruncateOption_SelectedIndexChanged);
            // 
            // lblTruncate2
            // 
            this.lblTruncate2.AutoSize = true;
            this.lblTruncate2.Location = new System.Drawing.Point(272, 100);
            this.lblTruncate2.Name = "lblTruncate2";
            this.lblTruncate2.Size = new System.Drawing.Size(29, 13);
            this.lblTruncate2.TabIndex = 3;
            this.lblTruncate2.Text = "days";
            // 
            // tpActions
            // 
            this.tpActions.Controls.Add(this.completeActionIdsCtrl);
            this.tpActions.Controls.Add(this.chkOnlyFireWhenSiblingsAreOK);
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
            // completeActionIdsCtrl
            // 
            this.completeActionIdsCtrl.Location = new System.Drawing.Point(16, 16);
            this.completeActionIdsCtrl.Name = "completeActionIdsCtrl";
            this.completeActionIdsCtrl.Size = new System.Drawing.Size(400, 120);
            this.completeActionIdsCtrl.TabIndex = 0;
            this.completeActionIdsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // chkOnlyFireWhenSiblingsAreOK
            // 
            this.chkOnlyFireWhenSiblingsAreOK.AutoSize = true;
            this.chkOnlyFireWhenSiblingsAreOK.Location = new System.Drawing.Point(16, 336);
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
            this.picError.Location = new System.Drawing.Point(16, 152);
            this.picError.Name = "picError";
            this.picError.Size = new System.Drawing.Size(16, 16);
            this.picError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picError.TabIndex = 30;
            this.picError.TabStop = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(40, 152);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(240, 32);
            this.label1.TabIndex = 1;
            this.label1.Text = "Fire a error alert when the service is unable to truncate or archive entries:";
            // 
            // errorActionsCtrl
            // 
            this.errorActionsCtrl.Location = new System.Drawing.Point(16, 184);
            this.errorActionsCtrl.Name = "errorActionsCtrl";
            this.errorActionsCtrl.Size = new System.Drawing.Size(400, 152);
            this.errorActionsCtrl.TabIndex = 2;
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
            this.advancedCtrl.Size = new System.Drawing.Size(600, 208);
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
            this.tpFunction.ResumeLayout(false);
            this.tpFunction.PerformLayout();
            this.pnlFilter.ResumeLayout(false);
            this.pnlFilter.PerformLayout();
            this.pnlArchive.ResumeLayout(false);
            this.pnlArchive.PerformLayout();
            this.tpActions.ResumeLayout(false);
            this.tpActions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picError)).EndInit();
            this.tpAdvanced.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabCtrl;
        private System.Windows.Forms.TabPage tpGeneral;
        private GeneralFunctionCtrl generalCtrl;
        private System.Windows.Forms.TabPage tpActions;
        private System.Windows.Forms.PictureBox picError;
        private System.Windows.Forms.Label label1;
        private ServerManager.Lib.Actions.ActionsCfgCtrl errorActionsCtrl;
        private System.Windows.Forms.CheckBox chkOnlyFireWhenSiblingsAreOK;
        private ServerManager.Lib.Actions.CompleteActionIdsCtrl completeActionIdsCtrl;
        private System.Windows.Forms.TabPage tpAdvanced;
        private AdvancedCtrl advancedCtrl;
        private System.Windows.Forms.TabPage tpFunction;
        private ServerManager.Lib.Forms.CBTextBox txtMaxDays;
        private System.Windows.Forms.Label lblTruncate1;
        private System.Windows.Forms.Panel pnlArchive;
        private ServerManager.Lib.Forms.CBTextBox txtMaxArchiveDays;
        private System.Windows.Forms.CheckBox chkTruncateArchive;
        private System.Windows.Forms.Label lblTrucateArchive2;
        private System.Windows.Forms.ComboBox cbxTruncateOption;
        private System.Windows.Forms.Label lblTruncate2;
        private System.Windows.Forms.Panel pnlFilter;
        private System.Windows.Forms.Label lblRetentionFilter;
        private ServerManager.Lib.Filters.SelectFilterCtrl selectFilterCtrl;
        private System.Windows.Forms.ComboBox cbxRetentionOption;
    }
}
