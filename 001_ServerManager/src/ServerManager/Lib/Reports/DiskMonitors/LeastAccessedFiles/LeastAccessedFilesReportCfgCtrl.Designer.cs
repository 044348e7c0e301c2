namespace ServerManager.Lib.Reports.DiskMonitors.LeastAccessedFiles
{
    partial class LeastAccessedFilesReportCfgCtrl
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
            this.txtMax = new ServerManager.Lib.Forms.CBTextBox();
            this.lbl = new System.Windows.Forms.Label();
            this.lbl2 = new System.Windows.Forms.Label();
            this.lblCalculateSizeOnDiskWarning = new System.Windows.Forms.Label();
            this.chkCalculateSizeOnDisk = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // txtMax
            // 
            this.txtMax.Location = new System.Drawing.Point(288, 16);
            this.txtMax.Name = "txtMax";
            this.txtMax.Size = new System.Drawing.Size(56, 20);
            this.txtMax.TabIndex = 1;
            this.txtMax.TextChanged += new System.EventHandler(this.txtMax_TextChanged);
            // 
            // lbl
            // 
            this.lbl.AutoSize = true;
            this.lbl.Location = new System.Drawing.Point(16, 19);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(265, 13);
            this.lbl.TabIndex = 0;
            this.lbl.Text = "Show all files that have not been accessed for the last:";
            // 
            // lbl2
            // 
            this.lbl2.AutoSize = true;
            this.lbl2.Location = new System.Drawing.Point(352, 19);
            this.lbl2.Name = "lbl2";
            this.lbl2.Size = new System.Drawing.Size(29, 13);
            this.lbl2.TabIndex = 2;
            this.lbl2.Text = "days";
            // 
            // lblCalculateSizeOnDiskWarning
            // 
            this.lblCalculateSizeOnDiskWarning.AutoSize = true;
            this.lblCalculateSizeOnDiskWarning.Location = new System.Drawing.Point(40, 72);
            this.lblCalculateSizeOnDiskWarning.Name = "lblCalculateSizeOnDiskWarning";
            this.lblCalculateSizeOnDiskWarning.Size = new System.Drawing.Size(154, 13);
            this.lblCalculateSizeOnDiskWarning.TabIndex = 4;
            this.lblCalculateSizeOnDiskWarning.Text = "* Approximately 10 times slower";
            // 
            // chkCalculateSizeOnDisk
            // 
            this.chkCalculateSizeOnDisk.AutoSize = true;
            this.chkCalculateSizeOnDisk.Location = new System.Drawing.Point(24, 48);
            this.chkCalculateSizeOnDisk.Name = "chkCalculateSizeOnDisk";
            this.chkCalculateSizeOnDisk.Size = new System.Drawing.Size(128, 17);
            this.chkCalculateSizeOnDisk.TabIndex = 3;
            this.chkCalculateSizeOnDisk.Text = "Calculate size on disk";
            this.chkCalculateSizeOnDisk.UseVisualStyleBackColor = true;
            this.chkCalculateSizeOnDisk.CheckStateChanged += new System.EventHandler(this.chkCalculateSizeOnDisk_CheckStateChanged);
            // 
            // LeastAccessedFilesReportCfgCtrl
            // 
            this.Controls.Add(this.lblCalculateSizeOnDiskWarning);
            this.Controls.Add(this.chkCalculateSizeOnDisk);
            this.Controls.Add(this.txtMax);
            this.Controls.Add(this.lbl);
            this.Controls.Add(this.lbl2);
            this.Name = "LeastAccessedFilesReportCfgCtrl";
            this.Size = new System.Drawing.Size(397, 98);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ServerManager.Lib.Forms.CBTextBox txtMax;
        private System.Windows.Forms.Label lbl;
        private System.Windows.Forms.Label lbl2;
        private System.Windows.Forms.Label lblCalculateSizeOnDiskWarning;
        private System.Windows.Forms.CheckBox chkCalculateSizeOnDisk;


    }
}
