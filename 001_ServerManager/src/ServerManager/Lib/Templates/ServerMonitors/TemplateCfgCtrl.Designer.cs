namespace ServerManager.Lib.Templates.ServerMonitors
{
    partial class TemplateCfgCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        System.ComponentModel.IContainer components = null;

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
        void InitializeComponent()
        {
            this.tabCtrl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.generalCtrl = new ServerManager.Lib.Templates.ServerMonitors.GeneralCtrl();
            this.tpMonitor = new System.Windows.Forms.TabPage();
            this.tpActions = new System.Windows.Forms.TabPage();
            this.failureRecoveryActionsCtrl = new ServerManager.Lib.Templates.ServerMonitors.ErrorRecoveryActionsCtrl();
            this.tpAdvanced = new System.Windows.Forms.TabPage();
            this.advancedCtrl = new ServerManager.Lib.Templates.AdvancedCtrl();
            this.tabCtrl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpActions.SuspendLayout();
            this.tpAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabCtrl
            // 
            this.tabCtrl.Controls.Add(this.tpGeneral);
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
            this.generalCtrl.Size = new System.Drawing.Size(600, 424);
            this.generalCtrl.TabIndex = 0;
            this.generalCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tpMonitor
            // 
            this.tpMonitor.Location = new System.Drawing.Point(4, 22);
            this.tpMonitor.Name = "tpMonitor";
            this.tpMonitor.Padding = new System.Windows.Forms.Padding(3);
            this.tpMonitor.Size = new System.Drawing.Size(632, 454);
            this.tpMonitor.TabIndex = 5;
            this.tpMonitor.Text = "Monitor";
            this.tpMonitor.UseVisualStyleBackColor = true;
            // 
            // tpActions
            // 
            this.tpActions.Controls.Add(this.failureRecoveryActionsCtrl);
            this.tpActions.Location = new System.Drawing.Point(4, 22);
            this.tpActions.Name = "tpActions";
            this.tpActions.Padding = new System.Windows.Forms.Padding(3);
            this.tpActions.Size = new System.Drawing.Size(632, 454);
            this.tpActions.TabIndex = 2;
            this.tpActions.Text = "Actions";
            this.tpActions.UseVisualStyleBackColor = true;
            // 
            // failureRecoveryActionsCtrl
            // 
            this.failureRecoveryActionsCtrl.Location = new System.Drawing.Point(16, 16);
            this.failureRecoveryActionsCtrl.Name = "failureRecoveryActionsCtrl";
            this.failureRecoveryActionsCtrl.Size = new System.Drawing.Size(400, 344);
            this.failureRecoveryActionsCtrl.TabIndex = 0;
            this.failureRecoveryActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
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
            this.tpActions.ResumeLayout(false);
            this.tpAdvanced.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        System.Windows.Forms.TabControl tabCtrl;
        System.Windows.Forms.TabPage tpGeneral;
        System.Windows.Forms.TabPage tpActions;
        GeneralCtrl generalCtrl;
        ErrorRecoveryActionsCtrl failureRecoveryActionsCtrl;
        System.Windows.Forms.TabPage tpMonitor;
        System.Windows.Forms.TabPage tpAdvanced;
        AdvancedCtrl advancedCtrl;
    }
}
