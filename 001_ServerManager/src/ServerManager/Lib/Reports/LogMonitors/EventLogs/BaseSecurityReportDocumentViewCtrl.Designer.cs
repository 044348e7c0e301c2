namespace ServerManager.Lib.Reports.LogMonitors.EventLogs
{
    partial class BaseSecurityReportDocumentViewCtrl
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
            this.pnlHdr = new System.Windows.Forms.Panel();
            this.cbxUsers = new System.Windows.Forms.ComboBox();
            this.lblUsers = new System.Windows.Forms.Label();
            this.lblDateRangeVal = new System.Windows.Forms.Label();
            this.lblDateRange = new System.Windows.Forms.Label();
            this.lstComputers = new System.Windows.Forms.ListBox();
            this.lblPath = new System.Windows.Forms.Label();
            this.lblReportVal = new System.Windows.Forms.Label();
            this.lblTimeVal = new System.Windows.Forms.Label();
            this.lblReport = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.toolbar = new ActiproSoftware.UIStudio.Bar.ToolBar();
            this.pnlHdr.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHdr
            // 
            this.pnlHdr.BackColor = System.Drawing.SystemColors.Window;
            this.pnlHdr.Controls.Add(this.cbxUsers);
            this.pnlHdr.Controls.Add(this.lblUsers);
            this.pnlHdr.Controls.Add(this.lblDateRangeVal);
            this.pnlHdr.Controls.Add(this.lblDateRange);
            this.pnlHdr.Controls.Add(this.lstComputers);
            this.pnlHdr.Controls.Add(this.lblPath);
            this.pnlHdr.Controls.Add(this.lblReportVal);
            this.pnlHdr.Controls.Add(this.lblTimeVal);
            this.pnlHdr.Controls.Add(this.lblReport);
            this.pnlHdr.Controls.Add(this.lblTime);
            this.pnlHdr.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHdr.Location = new System.Drawing.Point(0, 32);
            this.pnlHdr.Name = "pnlHdr";
            this.pnlHdr.Padding = new System.Windows.Forms.Padding(4);
            this.pnlHdr.Size = new System.Drawing.Size(640, 144);
            this.pnlHdr.TabIndex = 3;
            // 
            // cbxUsers
            // 
            this.cbxUsers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxUsers.FormattingEnabled = true;
            this.cbxUsers.Location = new System.Drawing.Point(96, 120);
            this.cbxUsers.Name = "cbxUsers";
            this.cbxUsers.Size = new System.Drawing.Size(200, 21);
            this.cbxUsers.TabIndex = 9;
            this.cbxUsers.Visible = false;
            this.cbxUsers.SelectedIndexChanged  += new System.EventHandler(this.cbxUsers_SelectedIndexChanged);
            // 
            // lblUsers
            // 
            this.lblUsers.AutoSize = true;
            this.lblUsers.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblUsers.Location = new System.Drawing.Point(24, 124);
            this.lblUsers.Name = "lblUsers";
            this.lblUsers.Size = new System.Drawing.Size(37, 13);
            this.lblUsers.TabIndex = 8;
            this.lblUsers.Text = "Users:";
            this.lblUsers.Visible = false;
            // 
            // lblDateRangeVal
            // 
            this.lblDateRangeVal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDateRangeVal.Location = new System.Drawing.Point(96, 40);
            this.lblDateRangeVal.Name = "lblDateRangeVal";
            this.lblDateRangeVal.Size = new System.Drawing.Size(536, 16);
            this.lblDateRangeVal.TabIndex = 5;
            // 
            // lblDateRange
            // 
            this.lblDateRange.AutoSize = true;
            this.lblDateRange.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblDateRange.Location = new System.Drawing.Point(24, 40);
            this.lblDateRange.Name = "lblDateRange";
            this.lblDateRange.Size = new System.Drawing.Size(68, 13);
            this.lblDateRange.TabIndex = 4;
            this.lblDateRange.Text = "Date Range:";
            // 
            // lstComputers
            // 
            this.lstComputers.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lstComputers.FormattingEnabled = true;
            this.lstComputers.Location = new System.Drawing.Point(96, 56);
            this.lstComputers.Name = "lstComputers";
            this.lstComputers.Size = new System.Drawing.Size(536, 56);
            this.lstComputers.TabIndex = 7;
            // 
            // lblPath
            // 
            this.lblPath.AutoSize = true;
            this.lblPath.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblPath.Location = new System.Drawing.Point(24, 58);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(60, 13);
            this.lblPath.TabIndex = 6;
            this.lblPath.Text = "Computers:";
            // 
            // lblReportVal
            // 
            this.lblReportVal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblReportVal.Location = new System.Drawing.Point(96, 24);
            this.lblReportVal.Name = "lblReportVal";
            this.lblReportVal.Size = new System.Drawing.Size(536, 16);
            this.lblReportVal.TabIndex = 3;
            // 
            // lblTimeVal
            // 
            this.lblTimeVal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTimeVal.Location = new System.Drawing.Point(96, 8);
            this.lblTimeVal.Name = "lblTimeVal";
            this.lblTimeVal.Size = new System.Drawing.Size(536, 16);
            this.lblTimeVal.TabIndex = 1;
            // 
            // lblReport
            // 
            this.lblReport.AutoSize = true;
            this.lblReport.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblReport.Location = new System.Drawing.Point(24, 24);
            this.lblReport.Name = "lblReport";
            this.lblReport.Size = new System.Drawing.Size(42, 13);
            this.lblReport.TabIndex = 2;
            this.lblReport.Text = "Report:";
            // 
            // lblTime
            // 
            this.lblTime.AutoSize = true;
            this.lblTime.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblTime.Location = new System.Drawing.Point(24, 8);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(33, 13);
            this.lblTime.TabIndex = 0;
            this.lblTime.Text = "Time:";
            // 
            // toolbar
            // 
            this.toolbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolbar.Location = new System.Drawing.Point(0, 176);
            this.toolbar.Name = "toolbar";
            this.toolbar.Size = new System.Drawing.Size(640, 23);
            this.toolbar.TabIndex = 105;
            this.toolbar.Text = "Tool Bar";
            // 
            // BaseSecurityReportDocumentViewCtrl
            // 
            this.Controls.Add(this.toolbar);
            this.Controls.Add(this.pnlHdr);
            this.Name = "BaseSecurityReportDocumentViewCtrl";
            this.TitleCtrlHeight = 32;
            this.Controls.SetChildIndex(this.pnlHdr, 0);
            this.Controls.SetChildIndex(this.toolbar, 0);
            this.pnlHdr.ResumeLayout(false);
            this.pnlHdr.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        protected bool initialized;
        protected const string ALL = "(ALL)";

        private System.Windows.Forms.Panel pnlHdr;
        private System.Windows.Forms.Label lblReportVal;
        private System.Windows.Forms.Label lblTimeVal;
        private System.Windows.Forms.Label lblReport;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.ListBox lstComputers;
        private System.Windows.Forms.Label lblDateRange;
        private System.Windows.Forms.Label lblDateRangeVal;
        private System.Windows.Forms.ComboBox cbxUsers;
        private System.Windows.Forms.Label lblUsers;
        private ActiproSoftware.UIStudio.Bar.ToolBar toolbar;
    }
}
