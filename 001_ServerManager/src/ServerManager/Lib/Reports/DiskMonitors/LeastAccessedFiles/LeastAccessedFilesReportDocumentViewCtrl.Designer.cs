namespace ServerManager.Lib.Reports.DiskMonitors.LeastAccessedFiles
{
    partial class LeastAccessedFilesReportDocumentViewCtrl
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lst = new BinaryComponents.SuperList.ListControl();
            this.pnlHdr = new System.Windows.Forms.Panel();
            this.lstDirectories = new System.Windows.Forms.ListBox();
            this.lblPath = new System.Windows.Forms.Label();
            this.lblReportVal = new System.Windows.Forms.Label();
            this.lblTimeVal = new System.Windows.Forms.Label();
            this.lblReport = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.toolbar = new ActiproSoftware.UIStudio.Bar.ToolBar();
            this.pnlHdr.SuspendLayout();
            this.SuspendLayout();
            // 
            // lst
            // 
            this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lst.IndentColor = System.Drawing.Color.Transparent;
            this.lst.Location = new System.Drawing.Point(0, 175);
            this.lst.Name = "lst";
            this.lst.SeparatorColor = System.Drawing.Color.FromArgb(123, 164, 224);
            this.lst.ShowCustomizeSection = false;
            this.lst.Size = new System.Drawing.Size(640, 305);
            this.lst.TabIndex = 5;
            this.lst.RowDoubleClicked += new System.EventHandler(this.lst_RowDoubleClicked);
            // 
            // pnlHdr
            // 
            this.pnlHdr.Controls.Add(this.lstDirectories);
            this.pnlHdr.Controls.Add(this.lblPath);
            this.pnlHdr.Controls.Add(this.lblReportVal);
            this.pnlHdr.Controls.Add(this.lblTimeVal);
            this.pnlHdr.Controls.Add(this.lblReport);
            this.pnlHdr.Controls.Add(this.lblTime);
            this.pnlHdr.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHdr.Location = new System.Drawing.Point(0, 32);
            this.pnlHdr.Name = "pnlHdr";
            this.pnlHdr.Padding = new System.Windows.Forms.Padding(4);
            this.pnlHdr.Size = new System.Drawing.Size(640, 120);
            this.pnlHdr.TabIndex = 100;
            // 
            // lstDirectories
            // 
            this.lstDirectories.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lstDirectories.FormattingEnabled = true;
            this.lstDirectories.Location = new System.Drawing.Point(88, 40);
            this.lstDirectories.Name = "lstDirectories";
            this.lstDirectories.Size = new System.Drawing.Size(544, 69);
            this.lstDirectories.TabIndex = 12;
            // 
            // lblPath
            // 
            this.lblPath.AutoSize = true;
            this.lblPath.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblPath.Location = new System.Drawing.Point(24, 40);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(60, 13);
            this.lblPath.TabIndex = 11;
            this.lblPath.Text = "Directories:";
            // 
            // lblReportVal
            // 
            this.lblReportVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblReportVal.Location = new System.Drawing.Point(88, 24);
            this.lblReportVal.Name = "lblReportVal";
            this.lblReportVal.Size = new System.Drawing.Size(544, 16);
            this.lblReportVal.TabIndex = 4;
            // 
            // lblTimeVal
            // 
            this.lblTimeVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTimeVal.Location = new System.Drawing.Point(88, 8);
            this.lblTimeVal.Name = "lblTimeVal";
            this.lblTimeVal.Size = new System.Drawing.Size(544, 16);
            this.lblTimeVal.TabIndex = 2;
            // 
            // lblReport
            // 
            this.lblReport.AutoSize = true;
            this.lblReport.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblReport.Location = new System.Drawing.Point(24, 24);
            this.lblReport.Name = "lblReport";
            this.lblReport.Size = new System.Drawing.Size(42, 13);
            this.lblReport.TabIndex = 3;
            this.lblReport.Text = "Report:";
            // 
            // lblTime
            // 
            this.lblTime.AutoSize = true;
            this.lblTime.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblTime.Location = new System.Drawing.Point(24, 8);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(33, 13);
            this.lblTime.TabIndex = 1;
            this.lblTime.Text = "Time:";
            // 
            // toolbar
            // 
            this.toolbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolbar.Location = new System.Drawing.Point(0, 152);
            this.toolbar.Name = "toolbar";
            this.toolbar.Size = new System.Drawing.Size(640, 23);
            this.toolbar.TabIndex = 104;
            this.toolbar.Text = "Tool Bar";
            // 
            // LeastAccessedFilesReportDocumentViewCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lst);
            this.Controls.Add(this.toolbar);
            this.Controls.Add(this.pnlHdr);
            this.HelpTopic = 81;
            this.Image = global::ServerManager.Lib.Properties.Resources.file_access;
            this.Name = "LeastAccessedFilesReportDocumentViewCtrl";
            this.TitleCtrlHeight = 32;
            this.Controls.SetChildIndex(this.pnlHdr, 0);
            this.Controls.SetChildIndex(this.toolbar, 0);
            this.Controls.SetChildIndex(this.lst, 0);
            this.pnlHdr.ResumeLayout(false);
            this.pnlHdr.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlHdr;
        private System.Windows.Forms.Label lblReportVal;
        private System.Windows.Forms.Label lblTimeVal;
        private System.Windows.Forms.Label lblReport;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Label lblPath;
        private BinaryComponents.SuperList.ListControl lst;
        private System.Windows.Forms.ListBox lstDirectories;
        private ActiproSoftware.UIStudio.Bar.ToolBar toolbar;
    }
}
