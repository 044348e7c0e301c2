namespace ServerManager.Lib.Reports
{
    partial class GeneralCtrl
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
            this.enableDisableCfgCtrl = new ServerManager.Lib.Schedules.EnableDisableCfgCtrl();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.txtDescription = new ServerManager.Lib.Forms.CBTextBox();
            this.txtName = new ServerManager.Lib.Forms.CBTextBox();
            this.scheduleCtrl = new ServerManager.Lib.Schedules.SelectScheduleCtrl();
            this.lblFrequency = new System.Windows.Forms.Label();
            this.chkHistory = new System.Windows.Forms.CheckBox();
            this.txtHistoryDays = new ServerManager.Lib.Forms.CBTextBox();
            this.lblHistoryDays = new System.Windows.Forms.Label();
            this.pnlSchedule = new System.Windows.Forms.Panel();
            this.chkAutoOpen = new System.Windows.Forms.CheckBox();
            this.lblType = new System.Windows.Forms.Label();
            this.pnlSchedule.SuspendLayout();
            this.SuspendLayout();
            // 
            // enableDisableCfgCtrl
            // 
            this.enableDisableCfgCtrl.Location = new System.Drawing.Point(0, 104);
            this.enableDisableCfgCtrl.Name = "enableDisableCfgCtrl";
            this.enableDisableCfgCtrl.Size = new System.Drawing.Size(408, 96);
            this.enableDisableCfgCtrl.TabIndex = 4;
            this.enableDisableCfgCtrl.ValueChanged += new System.EventHandler(this.enableDisableCfgCtrl_ValueChanged);
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(14, 59);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(63, 13);
            this.lblDescription.TabIndex = 2;
            this.lblDescription.Text = "&Description:";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(39, 35);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "&Name:";
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDescription.Location = new System.Drawing.Point(80, 56);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(328, 40);
            this.txtDescription.TabIndex = 3;
            this.txtDescription.TextChanged += new System.EventHandler(this.txtDescription_TextChanged);
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.Location = new System.Drawing.Point(80, 32);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(328, 20);
            this.txtName.TabIndex = 1;
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // scheduleCtrl
            // 
            this.scheduleCtrl.Location = new System.Drawing.Point(0, 16);
            this.scheduleCtrl.Name = "scheduleCtrl";
            this.scheduleCtrl.Size = new System.Drawing.Size(392, 24);
            this.scheduleCtrl.TabIndex = 1;
            this.scheduleCtrl.ValueChanged += new System.EventHandler(this.scheduleCtrl_ValueChanged);
            // 
            // lblFrequency
            // 
            this.lblFrequency.AutoSize = true;
            this.lblFrequency.Location = new System.Drawing.Point(0, 0);
            this.lblFrequency.Name = "lblFrequency";
            this.lblFrequency.Size = new System.Drawing.Size(104, 13);
            this.lblFrequency.TabIndex = 0;
            this.lblFrequency.Text = "Execution &frequency";
            // 
            // chkHistory
            // 
            this.chkHistory.AutoSize = true;
            this.chkHistory.Location = new System.Drawing.Point(0, 264);
            this.chkHistory.Name = "chkHistory";
            this.chkHistory.Size = new System.Drawing.Size(105, 17);
            this.chkHistory.TabIndex = 6;
            this.chkHistory.Text = "Retain &history for";
            this.chkHistory.UseVisualStyleBackColor = true;
            this.chkHistory.CheckStateChanged += new System.EventHandler(this.chkHistory_CheckStateChanged);
            // 
            // txtHistoryDays
            // 
            this.txtHistoryDays.Location = new System.Drawing.Point(112, 263);
            this.txtHistoryDays.Name = "txtHistoryDays";
            this.txtHistoryDays.Size = new System.Drawing.Size(48, 20);
            this.txtHistoryDays.TabIndex = 7;
            this.txtHistoryDays.TextChanged += new System.EventHandler(this.txtHistoryDays_TextChanged);
            // 
            // lblHistoryDays
            // 
            this.lblHistoryDays.AutoSize = true;
            this.lblHistoryDays.BackColor = System.Drawing.Color.Transparent;
            this.lblHistoryDays.Location = new System.Drawing.Point(168, 266);
            this.lblHistoryDays.Name = "lblHistoryDays";
            this.lblHistoryDays.Size = new System.Drawing.Size(29, 13);
            this.lblHistoryDays.TabIndex = 8;
            this.lblHistoryDays.Text = "days";
            // 
            // pnlSchedule
            // 
            this.pnlSchedule.Controls.Add(this.lblFrequency);
            this.pnlSchedule.Controls.Add(this.scheduleCtrl);
            this.pnlSchedule.Enabled = false;
            this.pnlSchedule.Location = new System.Drawing.Point(16, 208);
            this.pnlSchedule.Name = "pnlSchedule";
            this.pnlSchedule.Size = new System.Drawing.Size(392, 40);
            this.pnlSchedule.TabIndex = 5;
            // 
            // chkAutoOpen
            // 
            this.chkAutoOpen.AutoSize = true;
            this.chkAutoOpen.Location = new System.Drawing.Point(0, 288);
            this.chkAutoOpen.Name = "chkAutoOpen";
            this.chkAutoOpen.Size = new System.Drawing.Size(162, 17);
            this.chkAutoOpen.TabIndex = 21;
            this.chkAutoOpen.Text = "&Automatically open at startup";
            this.chkAutoOpen.UseVisualStyleBackColor = true;
            this.chkAutoOpen.CheckStateChanged += new System.EventHandler(this.chkAutoOpen_CheckStateChanged);
            // 
            // lblType
            // 
            this.lblType.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lblType.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblType.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblType.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblType.Location = new System.Drawing.Point(0, 0);
            this.lblType.Name = "lblType";
            this.lblType.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.lblType.Size = new System.Drawing.Size(408, 24);
            this.lblType.TabIndex = 22;
            this.lblType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GeneralCtrl
            // 
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.chkAutoOpen);
            this.Controls.Add(this.pnlSchedule);
            this.Controls.Add(this.chkHistory);
            this.Controls.Add(this.txtHistoryDays);
            this.Controls.Add(this.lblHistoryDays);
            this.Controls.Add(this.enableDisableCfgCtrl);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "GeneralCtrl";
            this.Size = new System.Drawing.Size(408, 328);
            this.pnlSchedule.ResumeLayout(false);
            this.pnlSchedule.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ServerManager.Lib.Schedules.EnableDisableCfgCtrl enableDisableCfgCtrl;
        private ServerManager.Lib.Forms.CBTextBox txtDescription;
        private System.Windows.Forms.Label lblDescription;
        private ServerManager.Lib.Forms.CBTextBox txtName;
        private System.Windows.Forms.Label lblName;
        private ServerManager.Lib.Schedules.SelectScheduleCtrl scheduleCtrl;
        private System.Windows.Forms.Label lblFrequency;
        private System.Windows.Forms.CheckBox chkHistory;
        private ServerManager.Lib.Forms.CBTextBox txtHistoryDays;
        private System.Windows.Forms.Label lblHistoryDays;
        private System.Windows.Forms.Panel pnlSchedule;
        private System.Windows.Forms.CheckBox chkAutoOpen;
        private System.Windows.Forms.Label lblType;
    }
}
