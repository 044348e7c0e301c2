namespace ServerManager.Lib.AutoConfigs
{
	partial class AutoConfigCfgCtrl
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

		private void InitializeComponent()
		{
			this.tabCtrl = new System.Windows.Forms.TabControl();
			this.tpGeneral = new System.Windows.Forms.TabPage();
			this.generalCtrl = new GeneralCtrl();
			this.tpFiltersandExclusions = new System.Windows.Forms.TabPage();
			this.lblFilter = new System.Windows.Forms.Label();
			this.xCtrl = new ExclusionCtrl();
			this.selectFilterCtrl = new ServerManager.Lib.Filters.SelectFilterCtrl();
			this.tpTemplates = new System.Windows.Forms.TabPage();
			this.lblTemplatesHelp = new System.Windows.Forms.Label();
			this.hostAssignmentCtrl = new ServerManager.Lib.Hosts.HostAssignmentCtrl();
			this.tpReports = new System.Windows.Forms.TabPage();
			this.label1 = new System.Windows.Forms.Label();
			this.reportAssignmentCtrl = new ReportAssignmentCtrl();
			this.tpActions = new System.Windows.Forms.TabPage();
			this.chkDropEmptyOnCompleteActions = new System.Windows.Forms.CheckBox();
			this.completeActionIdsCtrl = new ServerManager.Lib.Actions.CompleteActionIdsCtrl();
			this.picError = new System.Windows.Forms.PictureBox();
			this.lblError = new System.Windows.Forms.Label();
			this.errorActionsCtrl = new ServerManager.Lib.Actions.ActionsCfgCtrl();
			this.tpHistory = new System.Windows.Forms.TabPage();
			this.autoConfigDetailCtrl = new AutoConfigDetailCtrl();
			this.tabCtrl.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			this.tpFiltersandExclusions.SuspendLayout();
			this.tpTemplates.SuspendLayout();
			this.tpReports.SuspendLayout();
			this.tpActions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picError)).BeginInit();
			this.tpHistory.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabCtrl
			// 
			this.tabCtrl.Controls.Add(this.tpGeneral);
			this.tabCtrl.Controls.Add(this.tpFiltersandExclusions);
			this.tabCtrl.Controls.Add(this.tpTemplates);
			this.tabCtrl.Controls.Add(this.tpReports);
			this.tabCtrl.Controls.Add(this.tpActions);
			this.tabCtrl.Controls.Add(this.tpHistory);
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
			this.generalCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.generalCtrl.Location = new System.Drawing.Point(16, 16);
			this.generalCtrl.Name = "generalCtrl";
			this.generalCtrl.Size = new System.Drawing.Size(600, 424);
			this.generalCtrl.TabIndex = 0;
			this.generalCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// tpFiltersandExclusions
			// 
			this.tpFiltersandExclusions.Controls.Add(this.lblFilter);
			this.tpFiltersandExclusions.Controls.Add(this.xCtrl);
			this.tpFiltersandExclusions.Controls.Add(this.selectFilterCtrl);
			this.tpFiltersandExclusions.Location = new System.Drawing.Point(4, 22);
			this.tpFiltersandExclusions.Name = "tpFiltersandExclusions";
			this.tpFiltersandExclusions.Padding = new System.Windows.Forms.Padding(3);
			this.tpFiltersandExclusions.Size = new System.Drawing.Size(632, 454);
			this.tpFiltersandExclusions.TabIndex = 1;
			this.tpFiltersandExclusions.Text = "Filters and Exclusions";
			this.tpFiltersandExclusions.UseVisualStyleBackColor = true;
			// 
			// lblFilter
			// 
			this.lblFilter.AutoSize = true;
			this.lblFilter.BackColor = System.Drawing.Color.Transparent;
			this.lblFilter.Location = new System.Drawing.Point(16, 16);
			this.lblFilter.Name = "lblFilter";
			this.lblFilter.Size = new System.Drawing.Size(414, 13);
			this.lblFilter.TabIndex = 0;
			this.lblFilter.Text = "&Add all computers that pass the Active Directory computer property &filter (e.g. OS type):";
			// 
			// xCtrl
			// 
			this.xCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.xCtrl.Location = new System.Drawing.Point(16, 72);
			this.xCtrl.Name = "xCtrl";
			this.xCtrl.Size = new System.Drawing.Size(600, 368);
			this.xCtrl.TabIndex = 2;
			this.xCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// selectFilterCtrl
			// 
			this.selectFilterCtrl.BackColor = System.Drawing.Color.Transparent;
			this.selectFilterCtrl.Location = new System.Drawing.Point(16, 32);
			this.selectFilterCtrl.Name = "selectFilterCtrl";
			this.selectFilterCtrl.Size = new System.Drawing.Size(432, 24);
			this.selectFilterCtrl.TabIndex = 1;
			this.selectFilterCtrl.TextBoxLeft = 0;
			this.selectFilterCtrl.ValueChanged += new System.EventHandler(this.selectFilterCtrl_ValueChanged);
			// 
			// tpTemplates
			// 
			this.tpTemplates.Controls.Add(this.lblTemplatesHelp);
			this.tpTemplates.Controls.Add(this.hostAssignmentCtrl);
			this.tpTemplates.Location = new System.Drawing.Point(4, 22);
			this.tpTemplates.Name = "tpTemplates";
			this.tpTemplates.Padding = new System.Windows.Forms.Padding(3);
			this.tpTemplates.Size = new System.Drawing.Size(632, 454);
			this.tpTemplates.TabIndex = 3;
			this.tpTemplates.Text = "Templates";
			this.tpTemplates.UseVisualStyleBackColor = true;
			// 
			// lblTemplatesHelp
			// 
			this.lblTemplatesHelp.AutoSize = true;
			this.lblTemplatesHelp.Location = new System.Drawing.Point(24, 16);
			this.lblTemplatesHelp.Name = "lblTemplatesHelp";
			this.lblTemplatesHelp.Size = new System.Drawing.Size(326, 13);
			this.lblTemplatesHelp.TabIndex = 1;
			this.lblTemplatesHelp.Text = "Assign discovered computers to the following groups and templates:";
			// 
			// hostAssignmentCtrl
			// 
			this.hostAssignmentCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.hostAssignmentCtrl.Location = new System.Drawing.Point(16, 40);
			this.hostAssignmentCtrl.Name = "hostAssignmentCtrl";
			this.hostAssignmentCtrl.Size = new System.Drawing.Size(600, 400);
			this.hostAssignmentCtrl.TabIndex = 0;
			this.hostAssignmentCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// tpReports
			// 
			this.tpReports.Controls.Add(this.label1);
			this.tpReports.Controls.Add(this.reportAssignmentCtrl);
			this.tpReports.Location = new System.Drawing.Point(4, 22);
			this.tpReports.Name = "tpReports";
			this.tpReports.Size = new System.Drawing.Size(632, 454);
			this.tpReports.TabIndex = 4;
			this.tpReports.Text = "Reports";
			this.tpReports.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(24, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(313, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Assign discovered computers to the following groups and reports:";
			// 
			// reportAssignmentCtrl
			// 
			this.reportAssignmentCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.reportAssignmentCtrl.Location = new System.Drawing.Point(16, 40);
			this.reportAssignmentCtrl.Name = "reportAssignmentCtrl";
			this.reportAssignmentCtrl.Size = new System.Drawing.Size(600, 400);
			this.reportAssignmentCtrl.TabIndex = 0;
			this.reportAssignmentCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// tpActions
			// 
			this.tpActions.Controls.Add(this.chkDropEmptyOnCompleteActions);
			this.tpActions.Controls.Add(this.completeActionIdsCtrl);
			this.tpActions.Controls.Add(this.picError);
			this.tpActions.Controls.Add(this.lblError);
			this.tpActions.Controls.Add(this.errorActionsCtrl);
			this.tpActions.Location = new System.Drawing.Point(4, 22);
			this.tpActions.Name = "tpActions";
			this.tpActions.Padding = new System.Windows.Forms.Padding(3);
			this.tpActions.Size = new System.Drawing.Size(632, 454);
			this.tpActions.TabIndex = 2;
			this.tpActions.Text = "Actions";
			this.tpActions.UseVisualStyleBackColor = true;
			// 
			// chkDropEmptyOnCompleteActions
			// 
			this.chkDropEmptyOnCompleteActions.AutoSize = true;
			this.chkDropEmptyOnCompleteActions.Location = new System.Drawing.Point(16, 144);
			this.chkDropEmptyOnCompleteActions.Name = "chkDropNoUpdates";
			this.chkDropEmptyOnCompleteActions.Size = new System.Drawing.Size(218, 17);
			this.chkDropEmptyOnCompleteActions.TabIndex = 1;
			this.chkDropEmptyOnCompleteActions.Text = "&Drop actions when no updates are made";
			this.chkDropEmptyOnCompleteActions.UseVisualStyleBackColor = true;
			this.chkDropEmptyOnCompleteActions.CheckStateChanged += new System.EventHandler(this.chkDropEmptyOnCompleteActions_CheckStateChanged);
			// 
			// completeActionIdsCtrl
			// 
			this.completeActionIdsCtrl.Location = new System.Drawing.Point(16, 16);
			this.completeActionIdsCtrl.Name = "completeActionIdsCtrl";
			this.completeActionIdsCtrl.Size = new System.Drawing.Size(400, 120);
			this.completeActionIdsCtrl.TabIndex = 0;
			this.completeActionIdsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// picError
			// 
			this.picError.Image = global::ServerManager.Lib.Properties.Resources.error_alpha;
			this.picError.Location = new System.Drawing.Point(16, 176);
			this.picError.Name = "picError";
			this.picError.Size = new System.Drawing.Size(16, 16);
			this.picError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picError.TabIndex = 34;
			this.picError.TabStop = false;
			// 
			// lblError
			// 
			this.lblError.Location = new System.Drawing.Point(40, 176);
			this.lblError.Name = "lblError";
			this.lblError.Size = new System.Drawing.Size(240, 32);
			this.lblError.TabIndex = 2;
			this.lblError.Text = "Fire an error alert when the service is unable to execute this function or save the results:";
			// 
			// errorActionsCtrl
			// 
			this.errorActionsCtrl.Location = new System.Drawing.Point(16, 208);
			this.errorActionsCtrl.Name = "errorActionsCtrl";
			this.errorActionsCtrl.Size = new System.Drawing.Size(400, 152);
			this.errorActionsCtrl.TabIndex = 3;
			this.errorActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// tpHistory
			// 
			this.tpHistory.Controls.Add(this.autoConfigDetailCtrl);
			this.tpHistory.Location = new System.Drawing.Point(4, 22);
			this.tpHistory.Name = "tpHistory";
			this.tpHistory.Padding = new System.Windows.Forms.Padding(3);
			this.tpHistory.Size = new System.Drawing.Size(632, 454);
			this.tpHistory.TabIndex = 5;
			this.tpHistory.Text = "History";
			this.tpHistory.UseVisualStyleBackColor = true;
			// 
			// autoConfigDetailCtrl
			// 
			this.autoConfigDetailCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.autoConfigDetailCtrl.Location = new System.Drawing.Point(3, 3);
			this.autoConfigDetailCtrl.Name = "autoConfigDetailCtrl";
			this.autoConfigDetailCtrl.Size = new System.Drawing.Size(626, 448);
			this.autoConfigDetailCtrl.TabIndex = 0;
			// 
			// AutoConfigCfgCtrl
			// 
			this.Controls.Add(this.tabCtrl);
			this.Name = "AutoConfigCfgCtrl";
			this.Size = new System.Drawing.Size(640, 480);
			this.tabCtrl.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tpFiltersandExclusions.ResumeLayout(false);
			this.tpFiltersandExclusions.PerformLayout();
			this.tpTemplates.ResumeLayout(false);
			this.tpTemplates.PerformLayout();
			this.tpReports.ResumeLayout(false);
			this.tpReports.PerformLayout();
			this.tpActions.ResumeLayout(false);
			this.tpActions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picError)).EndInit();
			this.tpHistory.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.TabControl tabCtrl;
		private System.Windows.Forms.TabPage tpGeneral;
		private System.Windows.Forms.TabPage tpTemplates;
		private System.Windows.Forms.TabPage tpFiltersandExclusions;
		private System.Windows.Forms.TabPage tpActions;
		private GeneralCtrl generalCtrl;
		private ServerManager.Lib.Hosts.HostAssignmentCtrl hostAssignmentCtrl;
		private ServerManager.Lib.Filters.SelectFilterCtrl selectFilterCtrl;
		private ExclusionCtrl xCtrl;
		private ServerManager.Lib.Actions.CompleteActionIdsCtrl completeActionIdsCtrl;
		private System.Windows.Forms.PictureBox picError;
		private System.Windows.Forms.Label lblError;
		private ServerManager.Lib.Actions.ActionsCfgCtrl errorActionsCtrl;
		private System.Windows.Forms.TabPage tpReports;
		private ReportAssignmentCtrl reportAssignmentCtrl;
		private System.Windows.Forms.TabPage tpHistory;
		private AutoConfigDetailCtrl autoConfigDetailCtrl;
		private System.Windows.Forms.Label lblFilter;
		private System.Windows.Forms.Label lblTemplatesHelp;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkDropEmptyOnCompleteActions;
	}
}
