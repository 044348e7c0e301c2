namespace ServerManager.Lib.Monitors.WindowsSslCertExpiration {
	partial class WindowsSslCertExpirationDocumentViewCtrl {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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
			this.components = new System.ComponentModel.Container();
			this.tabCtrl = new System.Windows.Forms.TabControl();
			this.tpGeneral = new System.Windows.Forms.TabPage();
			this.generalCtrl = new ServerManager.Lib.Monitors.MonitorDetailCtrl();
			this.tpDetail = new System.Windows.Forms.TabPage();
			this.lst = new ServerManager.Lib.Templates.WindowsSslCertExpiration.WindowsSslCertExpirationListViewCtrl();
			this.barManager = new ActiproSoftware.UIStudio.Bar.BarManager(this.components);
			ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand1 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "ExcludeCertificate", "Exclude Certificate", ((int)(-1)));
			ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand2 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "RemoveExclusion", "Remove Exclusion", ((int)(-1)));
			this.tabCtrl.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			this.tpDetail.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
			this.SuspendLayout();
			// 
			// tabCtrl
			// 
			this.tabCtrl.Controls.Add(this.tpGeneral);
			this.tabCtrl.Controls.Add(this.tpDetail);
			this.tabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabCtrl.Location = new System.Drawing.Point(0, 64);
			this.tabCtrl.Name = "tabCtrl";
			this.tabCtrl.SelectedIndex = 0;
			this.tabCtrl.Size = new System.Drawing.Size(800, 536);
			this.tabCtrl.TabIndex = 0;
			this.tabCtrl.SelectedIndexChanged += new System.EventHandler(this.tabCtrl_SelectedIndexChanged);
			// 
			// tpGeneral
			// 
			this.tpGeneral.Controls.Add(this.generalCtrl);
			this.tpGeneral.Location = new System.Drawing.Point(4, 22);
			this.tpGeneral.Name = "tpGeneral";
			this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
			this.tpGeneral.Size = new System.Drawing.Size(792, 510);
			this.tpGeneral.TabIndex = 0;
			this.tpGeneral.Text = "General";
			this.tpGeneral.UseVisualStyleBackColor = true;
			// 
			// generalCtrl
			// 
			this.generalCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.generalCtrl.Location = new System.Drawing.Point(3, 3);
			this.generalCtrl.Name = "generalCtrl";
			this.generalCtrl.Size = new System.Drawing.Size(786, 504);
			this.generalCtrl.TabIndex = 0;
			// 
			// tpDetail
			// 
			this.tpDetail.Controls.Add(this.lst);
			this.tpDetail.Location = new System.Drawing.Point(4, 22);
			this.tpDetail.Name = "tpDetail";
			this.tpDetail.Padding = new System.Windows.Forms.Padding(3);
			this.tpDetail.Size = new System.Drawing.Size(792, 510);
			this.tpDetail.TabIndex = 1;
			this.tpDetail.Text = "Detail";
			this.tpDetail.UseVisualStyleBackColor = true;
			// 
			// lst
			// 
			this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lst.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lst.Location = new System.Drawing.Point(3, 3);
			this.lst.Name = "lst";
			this.lst.Size = new System.Drawing.Size(786, 504);
			this.lst.TabIndex = 7;
			this.lst.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lst_MouseUp);
			// 
			// barManager
			// 
			barButtonCommand1.Text = "Exclude Certificate";
			barButtonCommand2.Text = "Remove Exclusion";
			this.barManager.Commands.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommand[] {
            barButtonCommand1,
            barButtonCommand2});
			this.barManager.CommandClick += new ActiproSoftware.UIStudio.Bar.BarCommandLinkEventHandler(this.barManager_CommandClick);
			// 
			// WindowsSslCertExpirationDocumentViewCtrl
			// 
			this.Controls.Add(this.tabCtrl);
			this.Name = "WindowsSslCertExpirationDocumentViewCtrl";
			this.Size = new System.Drawing.Size(800, 600);
			this.Controls.SetChildIndex(this.tabCtrl, 0);
			this.tabCtrl.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tpDetail.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TabControl tabCtrl;
		private System.Windows.Forms.TabPage tpGeneral;
		private MonitorDetailCtrl generalCtrl;
		private System.Windows.Forms.TabPage tpDetail;
		private ServerManager.Lib.Templates.WindowsSslCertExpiration.WindowsSslCertExpirationListViewCtrl lst;
		private ActiproSoftware.UIStudio.Bar.BarManager barManager;


	}
}
