namespace ServerManager.Lib.Reports.Summary
{
	partial class SubDirectorySizeCtrl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.picStatus = new System.Windows.Forms.PictureBox();
			this.lblMessageVal = new System.Windows.Forms.Label();
			this.lblDirectoryVal = new System.Windows.Forms.Label();
			this.lblMessage = new System.Windows.Forms.Label();
			this.lblDirectory = new System.Windows.Forms.Label();
			this.lblHostVal = new System.Windows.Forms.Label();
			this.lblStatusVal = new System.Windows.Forms.Label();
			this.lblHost = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.lst = new ServerManager.Lib.Reports.Summary.SubDirectorySizeListCtrl();
			this.btnExecuteVerbose = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.picStatus)).BeginInit();
			this.SuspendLayout();
			// 
			// picStatus
			// 
			this.picStatus.Location = new System.Drawing.Point(72, 2);
			this.picStatus.Name = "picStatus";
			this.picStatus.Size = new System.Drawing.Size(16, 16);
			this.picStatus.TabIndex = 118;
			this.picStatus.TabStop = false;
			// 
			// lblMessageVal
			// 
			this.lblMessageVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lblMessageVal.AutoEllipsis = true;
			this.lblMessageVal.Location = new System.Drawing.Point(72, 50);
			this.lblMessageVal.Name = "lblMessageVal";
			this.lblMessageVal.Size = new System.Drawing.Size(528, 16);
			this.lblMessageVal.TabIndex = 117;
			// 
			// lblDirectoryVal
			// 
			this.lblDirectoryVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lblDirectoryVal.AutoEllipsis = true;
			this.lblDirectoryVal.Location = new System.Drawing.Point(72, 34);
			this.lblDirectoryVal.Name = "lblDirectoryVal";
			this.lblDirectoryVal.Size = new System.Drawing.Size(528, 16);
			this.lblDirectoryVal.TabIndex = 115;
			// 
			// lblMessage
			// 
			this.lblMessage.AutoSize = true;
			this.lblMessage.ForeColor = System.Drawing.Color.RoyalBlue;
			this.lblMessage.Location = new System.Drawing.Point(16, 50);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(53, 13);
			this.lblMessage.TabIndex = 116;
			this.lblMessage.Text = "Message:";
			// 
			// lblDirectory
			// 
			this.lblDirectory.AutoSize = true;
			this.lblDirectory.ForeColor = System.Drawing.Color.RoyalBlue;
			this.lblDirectory.Location = new System.Drawing.Point(16, 34);
			this.lblDirectory.Name = "lblDirectory";
			this.lblDirectory.Size = new System.Drawing.Size(52, 13);
			this.lblDirectory.TabIndex = 114;
			this.lblDirectory.Text = "Directory:";
			// 
			// lblHostVal
			// 
			this.lblHostVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lblHostVal.AutoEllipsis = true;
			this.lblHostVal.Location = new System.Drawing.Point(72, 18);
			this.lblHostVal.Name = "lblHostVal";
			this.lblHostVal.Size = new System.Drawing.Size(528, 16);
			this.lblHostVal.TabIndex = 113;
			// 
			// lblStatusVal
			// 
			this.lblStatusVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lblStatusVal.AutoEllipsis = true;
			this.lblStatusVal.Location = new System.Drawing.Point(96, 2);
			this.lblStatusVal.Name = "lblStatusVal";
			this.lblStatusVal.Size = new System.Drawing.Size(504, 16);
			this.lblStatusVal.TabIndex = 111;
			// 
			// lblHost
			// 
			this.lblHost.AutoSize = true;
			this.lblHost.ForeColor = System.Drawing.Color.RoyalBlue;
			this.lblHost.Location = new System.Drawing.Point(16, 18);
			this.lblHost.Name = "lblHost";
			this.lblHost.Size = new System.Drawing.Size(32, 13);
			this.lblHost.TabIndex = 112;
			this.lblHost.Text = "Host:";
			// 
			// lblStatus
			// 
			this.lblStatus.AutoSize = true;
			this.lblStatus.ForeColor = System.Drawing.Color.RoyalBlue;
			this.lblStatus.Location = new System.Drawing.Point(16, 2);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(40, 13);
			this.lblStatus.TabIndex = 110;
			this.lblStatus.Text = "Status:";
			// 
			// lst
			// 
			this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lst.Location = new System.Drawing.Point(0, 72);
			this.lst.Name = "lst";
			this.lst.SeparatorColor = System.Drawing.Color.RoyalBlue;
			this.lst.ShowCustomizeSection = false;
			this.lst.Size = new System.Drawing.Size(600, 184);
			this.lst.TabIndex = 0;
			// 
			// btnExecuteVerbose
			// 
			this.btnExecuteVerbose.BackColor = System.Drawing.SystemColors.Control;
			this.btnExecuteVerbose.Location = new System.Drawing.Point(72, 80);
			this.btnExecuteVerbose.Name = "btnExecuteVerbose";
			this.btnExecuteVerbose.Size = new System.Drawing.Size(224, 24);
			this.btnExecuteVerbose.TabIndex = 119;
			this.btnExecuteVerbose.Text = "Click here to view the sub-directory detail";
			this.btnExecuteVerbose.UseVisualStyleBackColor = false;
			this.btnExecuteVerbose.Visible = false;
			this.btnExecuteVerbose.Click += new System.EventHandler(this.btnExecuteVerbose_Click);
			// 
			// SubDirectorySizeCtrl
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.picStatus);
			this.Controls.Add(this.lblMessageVal);
			this.Controls.Add(this.lblDirectoryVal);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.lblDirectory);
			this.Controls.Add(this.lblHostVal);
			this.Controls.Add(this.lblStatusVal);
			this.Controls.Add(this.lblHost);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.lst);
			this.Controls.Add(this.btnExecuteVerbose);
			this.Name = "SubDirectorySizeCtrl";
			this.Size = new System.Drawing.Size(600, 256);
			((System.ComponentModel.ISupportInitialize)(this.picStatus)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private SubDirectorySizeListCtrl lst;
		private System.Windows.Forms.PictureBox picStatus;
		private System.Windows.Forms.Label lblMessageVal;
		private System.Windows.Forms.Label lblDirectoryVal;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Label lblDirectory;
		private System.Windows.Forms.Label lblHostVal;
		private System.Windows.Forms.Label lblStatusVal;
		private System.Windows.Forms.Label lblHost;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Button btnExecuteVerbose;
	}
}
