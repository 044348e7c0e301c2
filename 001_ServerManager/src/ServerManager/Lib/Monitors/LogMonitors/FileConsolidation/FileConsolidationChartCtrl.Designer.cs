namespace ServerManager.Lib.Monitors.LogMonitors.FileConsolidation
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using ServerManager.Lib.Forms;

    partial class FileConsolidationChartCtrl
    {
		private System.Windows.Forms.Button btnRun;
		private Panel pnlDetail;
		private ZedGraph.ZedGraphControl zed;
		private ServerManager.Lib.Forms.CBTextBox txtLocation;
		private System.Windows.Forms.Label lblHistoryLocation;
		private System.Windows.Forms.Label lblDateTimeRange;
		private ServerManager.Lib.History.DateCriteriaCfgCtrl dtRangeCtrl;
		private ServerManager.Lib.Forms.AttributeValueListCtrl crCtrl;
		private WaitingCtrl waitingCtrl;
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
			components = new System.ComponentModel.Container();
			this.btnRun = new System.Windows.Forms.Button();
			pnlDetail = new System.Windows.Forms.Panel();
			this.crCtrl = new ServerManager.Lib.Forms.AttributeValueListCtrl();
			this.lblDateTimeRange = new System.Windows.Forms.Label();
			this.txtLocation = new ServerManager.Lib.Forms.CBTextBox();
			this.lblHistoryLocation = new System.Windows.Forms.Label();
			this.zed = new ZedGraph.ZedGraphControl();
			this.dtRangeCtrl = new ServerManager.Lib.History.DateCriteriaCfgCtrl();
			waitingCtrl = new ServerManager.Lib.Forms.WaitingCtrl();
			pnlDetail.SuspendLayout();
			this.SuspendLayout();
			#region btnRun
			this.btnRun.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.btnRun.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnRun.Location = new System.Drawing.Point(352, 375);
			this.btnRun.Name = "btnRun";
			this.btnRun.Size = new System.Drawing.Size(80, 24);
			this.btnRun.TabIndex = 3;
			this.btnRun.Text = "&Re-Calculate";
			this.btnRun.UseVisualStyleBackColor = true;
			this.btnRun.Click += new System.EventHandler(this.btnExecute_Click);
			#endregion
			#region pnlDetail
			pnlDetail.Controls.Add(this.crCtrl);
			pnlDetail.Controls.Add(this.lblDateTimeRange);
			pnlDetail.Controls.Add(this.txtLocation);
			pnlDetail.Controls.Add(this.lblHistoryLocation);
			pnlDetail.Controls.Add(this.zed);
			pnlDetail.Controls.Add(this.btnRun);
			pnlDetail.Controls.Add(this.dtRangeCtrl);
			pnlDetail.Dock = DockStyle.Fill;
			pnlDetail.Location = new Point(0, 0);
			pnlDetail.Name = "pnlDetail";
			pnlDetail.Size = new Size(640, 480);
			pnlDetail.TabIndex = 1;
			pnlDetail.Visible = false;
			#endregion
			#region crCtrl
			this.crCtrl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.crCtrl.AttributeStringAlignment = StringAlignment.Far;
			this.crCtrl.Location = new Point(8, 8);
			this.crCtrl.Name = "crCtrl";
			this.crCtrl.Size = new System.Drawing.Size(192, 352);
			this.crCtrl.TabIndex = 8;
			this.crCtrl.Text = "Consumption Rate";
			#endregion
			#region lblDateTimeRange
			this.lblDateTimeRange.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.lblDateTimeRange.AutoSize = true;
			this.lblDateTimeRange.Location = new System.Drawing.Point(8, 379);
			this.lblDateTimeRange.Name = "lblDateTimeRange";
			this.lblDateTimeRange.Size = new System.Drawing.Size(96, 13);
			this.lblDateTimeRange.TabIndex = 1;
			this.lblDateTimeRange.Text = "&Date/Time Range:";
			#endregion
			#region txtLocation
			this.txtLocation.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtLocation.Location = new System.Drawing.Point(112, 456);
			this.txtLocation.Name = "txtLocation";
			this.txtLocation.ReadOnly = true;
			this.txtLocation.Size = new System.Drawing.Size(520, 20);
			this.txtLocation.TabIndex = 5;
			#endregion
			#region lblHistoryLocation
			this.lblHistoryLocation.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.lblHistoryLocation.AutoSize = true;
			this.lblHistoryLocation.Location = new System.Drawing.Point(8, 459);
			this.lblHistoryLocation.Name = "lblHistoryLocation";
			this.lblHistoryLocation.Size = new System.Drawing.Size(86, 13);
			this.lblHistoryLocation.TabIndex = 4;
			this.lblHistoryLocation.Text = "History Location:";
			#endregion
			#region zed
			this.zed.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.zed.Location = new System.Drawing.Point(216, 8);
			this.zed.Name = "zed";
			this.zed.ScrollGrace = 0D;
			this.zed.ScrollMaxX = 0D;
			this.zed.ScrollMaxY = 0D;
			this.zed.ScrollMaxY2 = 0D;
			this.zed.ScrollMinX = 0D;
			this.zed.ScrollMinY = 0D;
			this.zed.ScrollMinY2 = 0D;
			this.zed.Size = new System.Drawing.Size(416, 352);
			this.zed.TabIndex = 0;
			this.zed.Visible = false;
			#endregion
			#region dtRangeCtrl
			this.dtRangeCtrl.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.dtRangeCtrl.Location = new System.Drawing.Point(112, 376);
			this.dtRangeCtrl.Name = "dtRangeCtrl";
			this.dtRangeCtrl.Size = new System.Drawing.Size(232, 72);
			this.dtRangeCtrl.TabIndex = 2;
			#endregion
			#region waitingCtrl
			waitingCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			waitingCtrl.Location = new System.Drawing.Point(0, 0);
			waitingCtrl.Name = "waitingCtrl";
			waitingCtrl.Size = new System.Drawing.Size(640, 480);
			waitingCtrl.TabIndex = 0;
			#endregion
			#region FileConsolidationChart
			this.Controls.Add(pnlDetail);
			this.Controls.Add(waitingCtrl);
			this.Name = "FileConsolidationChartCtrl";
			this.Size = new System.Drawing.Size(640, 480);
			pnlDetail.ResumeLayout(false);
			pnlDetail.PerformLayout();
			this.ResumeLayout(false);
			#endregion
		}

		#endregion
    }
}
