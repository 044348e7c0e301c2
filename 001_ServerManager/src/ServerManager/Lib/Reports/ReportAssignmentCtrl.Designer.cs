namespace ServerManager.Lib.Reports {
	partial class ReportAssignmentCtrl {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private ServerManager.Lib.Groups.SelectGroupsCtrl selectHostGroupsCtrl;
		private ServerManager.Lib.Groups.SelectGroupsCtrl selectReportGroupsCtrl;
		private ServerManager.Lib.Hosts.SelectHostsCtrl selectHostsCtrl;
		private System.Windows.Forms.Label lblText;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.selectHostsCtrl = new ServerManager.Lib.Hosts.SelectHostsCtrl();
			this.selectHostGroupsCtrl = new ServerManager.Lib.Groups.SelectGroupsCtrl();
			this.selectReportGroupsCtrl = new ServerManager.Lib.Groups.SelectGroupsCtrl();
			this.lblText = new System.Windows.Forms.Label();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.selectHostsCtrl, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.selectHostGroupsCtrl, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.selectReportGroupsCtrl, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.lblText, 0, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 4;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(200, 475);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// selectHostsCtrl
			// 
			this.selectHostsCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.selectHostsCtrl.Location = new System.Drawing.Point(3, 23);
			this.selectHostsCtrl.Name = "selectHostsCtrl";
			this.selectHostsCtrl.Size = new System.Drawing.Size(194, 221);
			this.selectHostsCtrl.TabIndex = 3;
			// 
			// selectHostGroupsCtrl
			// 
			this.selectHostGroupsCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.selectHostGroupsCtrl.Location = new System.Drawing.Point(3, 250);
			this.selectHostGroupsCtrl.Name = "selectHostGroupsCtrl";
			this.selectHostGroupsCtrl.Size = new System.Drawing.Size(194, 107);
            this.selectHostGroupsCtrl.TabIndex = 1;
            this.selectHostGroupsCtrl.Text = "Host Groups";
            // 
            // selectReportGroupsCtrl
            // 
			this.selectReportGroupsCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.selectReportGroupsCtrl.Location = new System.Drawing.Point(3, 363);
            this.selectReportGroupsCtrl.Name = "selectReportGroupsCtrl";
            this.selectReportGroupsCtrl.Size = new System.Drawing.Size(194, 109);
            this.selectReportGroupsCtrl.TabIndex = 2;
            this.selectReportGroupsCtrl.Text = "Report Groups";
            // 
            // lblText
            // 
            this.lblText.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblText.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblText.Location = new System.Drawing.Point(3, 0);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(194, 20);
            this.lblText.TabIndex = 6;
            this.lblText.Text = "Report Assignments";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ReportAssignmentCtrl
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ReportAssignmentCtrl";
            this.Size = new System.Drawing.Size(200, 475);
            this.tableLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
