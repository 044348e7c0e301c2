namespace ServerManager.Lib.Monitors.DiskMonitors.DiskSpace
{
    partial class ConsumptionRateCtrl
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
            this.components = new System.ComponentModel.Container();
            this.btnRun = new System.Windows.Forms.Button();
            this.pnlDetail = new System.Windows.Forms.Panel();
            this.lblDateTimeRange = new System.Windows.Forms.Label();
            this.crCtrl = new ServerManager.Lib.Forms.AttributeValueListCtrl();
            this.txtLocation = new ServerManager.Lib.Forms.CBTextBox();
            this.lblHistoryLocation = new System.Windows.Forms.Label();
            this.zed = new ZedGraph.ZedGraphControl();
            this.dtRangeCtrl = new ServerManager.Lib.History.DateCriteriaCfgCtrl();
            this.waitingCtrl = new ServerManager.Lib.Forms.WaitingCtrl();
            this.pnlDetail.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnRun
            // 
            this.btnRun.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnRun.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRun.Location = new System.Drawing.Point(352, 375);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(80, 24);
            this.btnRun.TabIndex = 3;
            this.btnRun.Text = "&Re-Calculate";
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new System.EventHandler(this.btnExecute_Click);
            // 
            // pnlDetail
            // 
            this.pnlDetail.Controls.Add(this.lblDateTimeRange);
            this.pnlDetail.Controls.Add(this.crCtrl);
            this.pnlDetail.Controls.Add(this.txtLocation);
            this.pnlDetail.Controls.Add(this.lblHistoryLocation);
            this.pnlDetail.Controls.Add(this.zed);
            this.pnlDetail.Controls.Add(this.btnRun);
            this.pnlDetail.Controls.Add(this.dtRangeCtrl);
            this.pnlDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDetail.Location = new System.Drawing.Point(0, 0);
            this.pnlDetail.Name = "pnlDetail";
            this.pnlDetail.Size = new System.Drawing.Size(640, 480);
            this.pnlDetail.TabIndex = 0;
            this.pnlDetail.Visible = false;
            // 
            // lblDateTimeRange
            // 
            this.lblDateTimeRange.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblDateTimeRange.AutoSize = true;
            this.lblDateTimeRange.Location = new System.Drawing.Point(8, 379);
            this.lblDateTimeRange.Name = "lblDateTimeRange";
            this.lblDateTimeRange.Size = new System.Drawing.Size(96, 13);
            this.lblDateTimeRange.TabIndex = 1;
            this.lblDateTimeRange.Text = "&Date/Time Range:";
            // 
            // crCtrl
            // 
            this.crCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.crCtrl.AttributeStringAlignment = System.Drawing.StringAlignment.Far;
            this.crCtrl.Location = new System.Drawing.Point(8, 8);
            this.crCtrl.Name = "crCtrl";
            this.crCtrl.Size = new System.Drawing.Size(192, 352);
            this.crCtrl.TabIndex = 7;
            this.crCtrl.Text = "Consumption Rate";
            // 
            // txtLocation
            // 
            this.txtLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLocation.Location = new System.Drawing.Point(112, 456);
            this.txtLocation.Name = "txtLocation";
            this.txtLocation.ReadOnly = true;
            this.txtLocation.Size = new System.Drawing.Size(520, 20);
            this.txtLocation.TabIndex = 5;
            // 
            // lblHistoryLocation
            // 
            this.lblHistoryLocation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblHistoryLocation.AutoSize = true;
            this.lblHistoryLocation.Location = new System.Drawing.Point(8, 459);
            this.lblHistoryLocation.Name = "lblHistoryLocation";
            this.lblHistoryLocation.Size = new System.Drawing.Size(86, 13);
            this.lblHistoryLocation.TabIndex = 4;
            this.lblHistoryLocation.Text = "History Location:";
            // 
            // zed
            // 
            this.zed.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.zed.Location = new System.Drawing.Point(216, 8);
            this.zed.Name = "zed";
            this.zed.ScrollGrace = 0;
            this.zed.ScrollMaxX = 0;
            this.zed.ScrollMaxY = 0;
            this.zed.ScrollMaxY2 = 0;
            this.zed.ScrollMinX = 0;
            this.zed.ScrollMinY = 0;
            this.zed.ScrollMinY2 = 0;
            this.zed.Size = new System.Drawing.Size(416, 352);
            this.zed.TabIndex = 0;
            // 
            // dtRangeCtrl
            // 
            this.dtRangeCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.dtRangeCtrl.Location = new System.Drawing.Point(112, 376);
            this.dtRangeCtrl.Name = "dtRangeCtrl";
            this.dtRangeCtrl.Size = new System.Drawing.Size(232, 72);
            this.dtRangeCtrl.TabIndex = 2;
            // 
            // waitingCtrl
            // 
            this.waitingCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.waitingCtrl.Location = new System.Drawing.Point(0, 0);
            this.waitingCtrl.Name = "waitingCtrl";
            this.waitingCtrl.Size = new System.Drawing.Size(640, 480);
            this.waitingCtrl.TabIndex = 0;
            // 
            // ConsumptionRateCtrl
            // 
            this.Controls.Add(this.pnlDetail);
            this.Controls.Add(this.waitingCtrl);
            this.Name = "ConsumptionRateCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.pnlDetail.ResumeLayout(false);
            this.pnlDetail.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.Panel pnlDetail;
        private ZedGraph.ZedGraphControl zed;
        private Lib.Forms.CBTextBox txtLocation;
        private System.Windows.Forms.Label lblHistoryLocation;
        private Lib.Forms.AttributeValueListCtrl crCtrl;
        private System.Windows.Forms.Label lblDateTimeRange;
        private Lib.History.DateCriteriaCfgCtrl dtRangeCtrl;
        private Lib.Forms.WaitingCtrl waitingCtrl;

    }
}
