namespace ServerManager.Lib.Monitors.ServerMonitors
{
    partial class ChartCtrl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlDetail;
        private ServerManager.Lib.Forms.CBTextBox txtLocation;
        private System.Windows.Forms.Label lblHistoryLocation;
        private ZedGraph.ZedGraphControl zed;
        private System.Windows.Forms.Button btnExecute;
        private System.Windows.Forms.Label lblDateTimeRange;
        private ServerManager.Lib.History.DateCriteriaCfgCtrl dtRangeCtrl;
        private ServerManager.Lib.Forms.WaitingCtrl waitingCtrl;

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
            this.components = new System.ComponentModel.Container();
            this.pnlDetail = new System.Windows.Forms.Panel();
            this.lblDateTimeRange = new System.Windows.Forms.Label();
            this.dtRangeCtrl = new ServerManager.Lib.History.DateCriteriaCfgCtrl();
            this.txtLocation = new ServerManager.Lib.Forms.CBTextBox();
            this.lblHistoryLocation = new System.Windows.Forms.Label();
            this.zed = new ZedGraph.ZedGraphControl();
            this.btnExecute = new System.Windows.Forms.Button();
            this.waitingCtrl = new ServerManager.Lib.Forms.WaitingCtrl();
            this.pnlDetail.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlDetail
            // 
            this.pnlDetail.Controls.Add(this.lblDateTimeRange);
            this.pnlDetail.Controls.Add(this.dtRangeCtrl);
            this.pnlDetail.Controls.Add(this.txtLocation);
            this.pnlDetail.Controls.Add(this.lblHistoryLocation);
            this.pnlDetail.Controls.Add(this.zed);
            this.pnlDetail.Controls.Add(this.btnExecute);
            this.pnlDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDetail.Location = new System.Drawing.Point(0, 0);
            this.pnlDetail.Name = "pnlDetail";
            this.pnlDetail.Size = new System.Drawing.Size(640, 480);
            this.pnlDetail.TabIndex = 0;
            this.pnlDetail.Visible = false;
            // 
            // lblDateTimeRange
            // 
            this.lblDateTimeRange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblDateTimeRange.AutoSize = true;
            this.lblDateTimeRange.Location = new System.Drawing.Point(8, 379);
            this.lblDateTimeRange.Name = "lblDateTimeRange";
            this.lblDateTimeRange.Size = new System.Drawing.Size(96, 13);
            this.lblDateTimeRange.TabIndex = 1;
            this.lblDateTimeRange.Text = "&Date/Time Range:";
            // 
            // dtRangeCtrl
            // 
            this.dtRangeCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.dtRangeCtrl.Location = new System.Drawing.Point(112, 376);
            this.dtRangeCtrl.Name = "dtRangeCtrl";
            this.dtRangeCtrl.Size = new System.Drawing.Size(232, 72);
            this.dtRangeCtrl.TabIndex = 2;
            // 
            // txtLocation
            // 
            this.txtLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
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
            this.zed.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.zed.Location = new System.Drawing.Point(0, 0);
            this.zed.Name = "zed";
            this.zed.ScrollGrace = 0D;
            this.zed.ScrollMaxX = 0D;
            this.zed.ScrollMaxY = 0D;
            this.zed.ScrollMaxY2 = 0D;
            this.zed.ScrollMinX = 0D;
            this.zed.ScrollMinY = 0D;
            this.zed.ScrollMinY2 = 0D;
            this.zed.Size = new System.Drawing.Size(640, 360);
            this.zed.TabIndex = 0;
            // 
            // btnExecute
            // 
            this.btnExecute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnExecute.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExecute.Location = new System.Drawing.Point(352, 375);
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.Size = new System.Drawing.Size(80, 24);
            this.btnExecute.TabIndex = 3;
            this.btnExecute.Text = "&Re-Calculate";
            this.btnExecute.UseVisualStyleBackColor = true;
            this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
            // 
            // waitingCtrl
            // 
            this.waitingCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.waitingCtrl.Location = new System.Drawing.Point(0, 0);
            this.waitingCtrl.Name = "waitingCtrl";
            this.waitingCtrl.Size = new System.Drawing.Size(640, 480);
            this.waitingCtrl.TabIndex = 1;
            // 
            // ChartCtrl
            // 
            this.Controls.Add(this.waitingCtrl);
            this.Controls.Add(this.pnlDetail);
            this.Name = "ChartCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.pnlDetail.ResumeLayout(false);
            this.pnlDetail.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
