namespace ServerManager.Lib.Reports.LogMonitors.Syslogs.Standard
{
    partial class SyslogReportFilterItemCfgCtrl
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
            this.pnlFrequencyRule = new System.Windows.Forms.Panel();
            this.txtFrequencyRulePeriod = new ServerManager.Lib.Forms.CBTextBox();
            this.txtFrequencyRuleValue = new ServerManager.Lib.Forms.CBTextBox();
            this.cbxFrequecyRuleUnits = new System.Windows.Forms.ComboBox();
            this.lblFreqRule2 = new System.Windows.Forms.Label();
            this.lblFreqRule1 = new System.Windows.Forms.Label();
            this.chkFrequencyRuleEnabled = new System.Windows.Forms.CheckBox();
            this.lblFilter = new System.Windows.Forms.Label();
            this.selectFiltersCtrl = new ServerManager.Lib.Filters.SelectFiltersCtrl();
            this.pnl = new System.Windows.Forms.Panel();
            this.cbxFilterOption = new System.Windows.Forms.ComboBox();
            this.lblFilterOption = new System.Windows.Forms.Label();
            this.lblFilters = new System.Windows.Forms.Label();
            this.pnlFrequencyRule.SuspendLayout();
            this.pnl.SuspendLayout();
            this.SuspendLayout();
            this.pnlFrequencyRule.Controls.Add(this.txtFrequencyRulePeriod);
            this.pnlFrequencyRule.Controls.Add(this.txtFrequencyRuleValue);
            this.pnlFrequencyRule.Controls.Add(this.cbxFrequecyRuleUnits);
            this.pnlFrequencyRule.Controls.Add(this.lblFreqRule2);
            this.pnlFrequencyRule.Controls.Add(this.lblFreqRule1);
            this.pnlFrequencyRule.Enabled = false;
            this.pnlFrequencyRule.Location = new System.Drawing.Point(16, 24);
            this.pnlFrequencyRule.Name = "pnlFrequencyRule";
            this.pnlFrequencyRule.Size = new System.Drawing.Size(512, 24);
            this.pnlFrequencyRule.TabIndex = 1;
            this.txtFrequencyRulePeriod.Location = new System.Drawing.Point(376, 0);
            this.txtFrequencyRulePeriod.Name = "txtFrequencyRulePeriod";
            this.txtFrequencyRulePeriod.Size = new System.Drawing.Size(56, 20);
            this.txtFrequencyRulePeriod.TabIndex = 3;
            this.txtFrequencyRulePeriod.TextChanged += new System.EventHandler(this.txtFrequencyRulePeriod_TextChanged);
            this.txtFrequencyRuleValue.Location = new System.Drawing.Point(248, 0);
            this.txtFrequencyRuleValue.Name = "txtFrequencyRuleValue";
            this.txtFrequencyRuleValue.Size = new System.Drawing.Size(56, 20);
            this.txtFrequencyRuleValue.TabIndex = 1;
            this.txtFrequencyRuleValue.TextChanged += new System.EventHandler(this.txtFrequencyRuleValue_TextChanged);
            this.cbxFrequecyRuleUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFrequecyRuleUnits.FormattingEnabled = true;
            this.cbxFrequecyRuleUnits.Items.AddRange(new object[] {
            "seconds",
            "minutes",
            "hours",
            "days"});
            this.cbxFrequecyRuleUnits.Location = new System.Drawing.Point(440, 0);
            this.cbxFrequecyRuleUnits.Name = "cbxFrequecyRuleUnits";
            this.cbxFrequecyRuleUnits.Size = new System.Drawing.Size(72, 21);
            this.cbxFrequecyRuleUnits.TabIndex = 4;
            this.cbxFrequecyRuleUnits.SelectedIndexChanged += new System.EventHandler(this.cbxFrequecyRuleUnits_SelectedIndexChanged);
            this.lblFreqRule2.AutoSize = true;
            this.lblFreqRule2.Location = new System.Drawing.Point(312, 3);
            this.lblFreqRule2.Name = "lblFreqRule2";
            this.lblFreqRule2.Size = new System.Drawing.Size(60, 13);
            this.lblFreqRule2.TabIndex = 2;
            this.lblFreqRule2.Text = "times every";
            this.lblFreqRule1.AutoSize = true;
            this.lblFreqRule1.Location = new System.Drawing.Point(0, 3);
            this.lblFreqRule1.Name = "lblFreqRule1";
            this.lblFreqRule1.Size = new System.Drawing.Size(241, 13);
            this.lblFreqRule1.TabIndex = 0;
            this.lblFreqRule1.Text = "Display the  latest entry when it occurs more than:";
            this.chkFrequencyRuleEnabled.AutoSize = true;
            this.chkFrequencyRuleEnabled.Location = new System.Drawing.Point(0, 0);
            this.chkFrequencyRuleEnabled.Name = "chkFrequencyRuleEnabled";
            this.chkFrequencyRuleEnabled.Size = new System.Drawing.Size(127, 17);
            this.chkFrequencyRuleEnabled.TabIndex = 0;
            this.chkFrequencyRuleEnabled.Text = "Apply frequency rules";
            this.chkFrequencyRuleEnabled.UseVisualStyleBackColor = true;
            this.chkFrequencyRuleEnabled.CheckStateChanged += new System.EventHandler(this.chkFrequencyRuleEnabled_CheckStateChanged);
            this.lblFilter.AutoSize = true;
            this.lblFilter.Location = new System.Drawing.Point(0, 0);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new System.Drawing.Size(183, 13);
            this.lblFilter.TabIndex = 0;
            this.lblFilter.Text = "Apply the following filters and options:";
            this.selectFiltersCtrl.Location = new System.Drawing.Point(0, 16);
            this.selectFiltersCtrl.Name = "selectFiltersCtrl";
            this.selectFiltersCtrl.Size = new System.Drawing.Size(400, 96);
            this.selectFiltersCtrl.TabIndex = 1;
            this.pnl.Controls.Add(this.pnlFrequencyRule);
            this.pnl.Controls.Add(this.chkFrequencyRuleEnabled);
            this.pnl.Enabled = false;
            this.pnl.Location = new System.Drawing.Point(16, 160);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(528, 48);
            this.pnl.TabIndex = 4;
            this.cbxFilterOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFilterOption.FormattingEnabled = true;
            this.cbxFilterOption.Location = new System.Drawing.Point(152, 125);
            this.cbxFilterOption.Name = "cbxFilterOption";
            this.cbxFilterOption.Size = new System.Drawing.Size(144, 21);
            this.cbxFilterOption.TabIndex = 3;
            this.cbxFilterOption.SelectedIndexChanged += new System.EventHandler(this.cbxFilterOption_SelectedIndexChanged);
            this.lblFilterOption.AutoSize = true;
            this.lblFilterOption.Location = new System.Drawing.Point(16, 128);
            this.lblFilterOption.Name = "lblFilterOption";
            this.lblFilterOption.Size = new System.Drawing.Size(125, 13);
            this.lblFilterOption.TabIndex = 2;
            this.lblFilterOption.Text = "Include entries that pass:";
            this.lblFilters.AutoSize = true;
            this.lblFilters.Location = new System.Drawing.Point(304, 128);
            this.lblFilters.Name = "lblFilters";
            this.lblFilters.Size = new System.Drawing.Size(31, 13);
            this.lblFilters.TabIndex = 18;
            this.lblFilters.Text = "filters";
            this.Controls.Add(this.lblFilters);
            this.Controls.Add(this.cbxFilterOption);
            this.Controls.Add(this.lblFilterOption);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.selectFiltersCtrl);
            this.Controls.Add(this.lblFilter);
            this.Name = "SyslogReportFilterItemCfgCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.pnlFrequencyRule.ResumeLayout(false);
            this.pnlFrequencyRule.PerformLayout();
            this.pnl.ResumeLayout(false);
            this.pnl.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblFilter;
        private System.Windows.Forms.CheckBox chkFrequencyRuleEnabled;
        private System.Windows.Forms.Panel pnlFrequencyRule;
        private System.Windows.Forms.ComboBox cbxFrequecyRuleUnits;
        private System.Windows.Forms.Label lblFreqRule2;
        private System.Windows.Forms.Label lblFreqRule1;
        private ServerManager.Lib.Forms.CBTextBox txtFrequencyRulePeriod;
        private ServerManager.Lib.Forms.CBTextBox txtFrequencyRuleValue;
        private ServerManager.Lib.Filters.SelectFiltersCtrl selectFiltersCtrl;
        private System.Windows.Forms.Panel pnl;
        private System.Windows.Forms.ComboBox cbxFilterOption;
        private System.Windows.Forms.Label lblFilterOption;
        private System.Windows.Forms.Label lblFilters;

    }
}
