using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;
using ServerManager.Lib.TreeNodes;
namespace ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher
{
	partial class DirectoryWatcherDocumentViewCtrl : BaseMonitorDocumentViewCtrl, IExplorerController
	{
		private BaseDirectoryHostTreeNode rootNode;
		private bool explorerLoaded = false;

		#region Component Designer generated code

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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.explorerCtrl = new ServerManager.Lib.Monitors.DiskMonitors.Explorer.ExplorerCtrl();
			this.tabCtrl = new System.Windows.Forms.TabControl();
			this.tpGeneral = new System.Windows.Forms.TabPage();
			this.generalCtrl = new ServerManager.Lib.Monitors.MonitorDetailCtrl();
			this.tpExplorer = new System.Windows.Forms.TabPage();
			this.tabCtrl.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			this.tpExplorer.SuspendLayout();
			this.SuspendLayout();
			// 
			// explorerCtrl
			// 
			this.explorerCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.explorerCtrl.Location = new System.Drawing.Point(3, 3);
			this.explorerCtrl.Name = "explorerCtrl";
			this.explorerCtrl.Size = new System.Drawing.Size(629, 426);
			this.explorerCtrl.TabIndex = 0;
			// 
			// tabCtrl
			// 
			this.tabCtrl.Controls.Add(this.tpGeneral);
			this.tabCtrl.Controls.Add(this.tpExplorer);
			this.tabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabCtrl.Location = new System.Drawing.Point(0, 48);
			this.tabCtrl.Name = "tabCtrl";
			this.tabCtrl.SelectedIndex = 0;
			this.tabCtrl.Size = new System.Drawing.Size(643, 458);
			this.tabCtrl.TabIndex = 1;
			this.tabCtrl.SelectedIndexChanged += new System.EventHandler(this.tabCtrl_SelectedIndexChanged);
			// 
			// tpGeneral
			// 
			this.tpGeneral.Controls.Add(this.generalCtrl);
			this.tpGeneral.Location = new System.Drawing.Point(4, 22);
			this.tpGeneral.Name = "tpGeneral";
			this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
			this.tpGeneral.Size = new System.Drawing.Size(635, 432);
			this.tpGeneral.TabIndex = 0;
			this.tpGeneral.Text = "General";
			this.tpGeneral.UseVisualStyleBackColor = true;
			// 
			// generalCtrl
			// 
			this.generalCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.generalCtrl.Location = new System.Drawing.Point(3, 3);
			this.generalCtrl.Name = "generalCtrl";
			this.generalCtrl.Size = new System.Drawing.Size(629, 426);
			this.generalCtrl.TabIndex = 1;
			// 
			// tpExplorer
			// 
			this.tpExplorer.Controls.Add(this.explorerCtrl);
			this.tpExplorer.Location = new System.Drawing.Point(4, 22);
			this.tpExplorer.Name = "tpExplorer";
			this.tpExplorer.Padding = new System.Windows.Forms.Padding(3);
			this.tpExplorer.Size = new System.Drawing.Size(635, 432);
			this.tpExplorer.TabIndex = 1;
			this.tpExplorer.Text = "Explorer";
			this.tpExplorer.UseVisualStyleBackColor = true;
			// 
			// DirectoryWatcherDocumentViewCtrl
			// 
			this.Controls.Add(this.tabCtrl);
			this.Name = "DirectoryWatcherDocumentViewCtrl";
			this.Size = new System.Drawing.Size(643, 506);
			this.Controls.SetChildIndex(this.tabCtrl, 0);
			this.tabCtrl.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tpExplorer.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private ExplorerCtrl explorerCtrl;
		private System.Windows.Forms.TabControl tabCtrl;
		private System.Windows.Forms.TabPage tpGeneral;
		private MonitorDetailCtrl generalCtrl;
		private System.Windows.Forms.TabPage tpExplorer;
	}
}
