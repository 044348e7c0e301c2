using ServerManager.Lib;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;

namespace ServerManager.Lib.Monitors.DiskMonitors.DiskSpace
{
    partial class DiskSpaceDocumentViewCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.explorerCtrl = new ExplorerCtrl();
            this.tabCtrl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.generalCtrl = new ServerManager.Lib.Monitors.MonitorDetailCtrl();
            this.tpExplorer = new System.Windows.Forms.TabPage();
            this.tpChart = new System.Windows.Forms.TabPage();
            this.lblConsumptionRateItem = new System.Windows.Forms.Label();
            this.cbxConsumptionRateItem = new System.Windows.Forms.ComboBox();
            this.consumptionRateCtrl = new ConsumptionRateCtrl();
            this.tabCtrl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpExplorer.SuspendLayout();
            this.tpChart.SuspendLayout();
            this.SuspendLayout();
            // 
            // explorerCtrl
            // 
            this.explorerCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.explorerCtrl.Location = new System.Drawing.Point(3, 3);
            this.explorerCtrl.Name = "explorerCtrl";
            this.explorerCtrl.Size = new System.Drawing.Size(626, 384);
            this.explorerCtrl.TabIndex = 0;
            // 
            // tabCtrl
            // 
            this.tabCtrl.Controls.Add(this.tpGeneral);
            this.tabCtrl.Controls.Add(this.tpExplorer);
            this.tabCtrl.Controls.Add(this.tpChart);
            this.tabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCtrl.Location = new System.Drawing.Point(0, 64);
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new System.Drawing.Size(640, 416);
            this.tabCtrl.TabIndex = 1;
            this.tabCtrl.SelectedIndexChanged += new System.EventHandler(this.tabCtrl_SelectedIndexChanged);
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.generalCtrl);
            this.tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(632, 390);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            this.tpGeneral.UseVisualStyleBackColor = true;
            // 
            // generalCtrl
            // 
            this.generalCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.generalCtrl.Location = new System.Drawing.Point(3, 3);
            this.generalCtrl.Name = "generalCtrl";
            this.generalCtrl.Size = new System.Drawing.Size(626, 384);
            this.generalCtrl.TabIndex = 1;
            // 
            // tpExplorer
            // 
            this.tpExplorer.Controls.Add(this.explorerCtrl);
            this.tpExplorer.Location = new System.Drawing.Point(4, 22);
            this.tpExplorer.Name = "tpExplorer";
            this.tpExplorer.Padding = new System.Windows.Forms.Padding(3);
            this.tpExplorer.Size = new System.Drawing.Size(632, 390);
            this.tpExplorer.TabIndex = 1;
            this.tpExplorer.Text = "Explorer";
            this.tpExplorer.UseVisualStyleBackColor = true;
            // 
            // tpChart
            // 
            this.tpChart.Controls.Add(this.lblConsumptionRateItem);
            this.tpChart.Controls.Add(this.cbxConsumptionRateItem);
            this.tpChart.Controls.Add(this.consumptionRateCtrl);
            this.tpChart.Location = new System.Drawing.Point(4, 22);
            this.tpChart.Name = "tpChart";
            this.tpChart.Padding = new System.Windows.Forms.Padding(3);
            this.tpChart.Size = new System.Drawing.Size(632, 390);
            this.tpChart.TabIndex = 2;
            this.tpChart.Text = "Historical Chart";
            this.tpChart.UseVisualStyleBackColor = true;
            // 
            // lblConsumptionRateItem
            // 
            this.lblConsumptionRateItem.AutoSize = true;
            this.lblConsumptionRateItem.Location = new System.Drawing.Point(16, 19);
            this.lblConsumptionRateItem.Name = "lblConsumptionRateItem";
            this.lblConsumptionRateItem.Size = new System.Drawing.Size(31, 13);
            this.lblConsumptionRateItem.TabIndex = 2;
            this.lblConsumptionRateItem.Text = "&Disk:";
            // 
            // cbxConsumptionRateItem
            // 
            this.cbxConsumptionRateItem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxConsumptionRateItem.FormattingEnabled = true;
            this.cbxConsumptionRateItem.Location = new System.Drawing.Point(56, 16);
            this.cbxConsumptionRateItem.Name = "cbxConsumptionRateItem";
            this.cbxConsumptionRateItem.Size = new System.Drawing.Size(256, 21);
            this.cbxConsumptionRateItem.TabIndex = 3;
            this.cbxConsumptionRateItem.SelectedIndexChanged += new System.EventHandler(this.cbxConsumptionRateItem_SelectedIndexChanged);
            // 
            // consumptionRateCtrl
            // 
            this.consumptionRateCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.consumptionRateCtrl.Location = new System.Drawing.Point(8, 48);
            this.consumptionRateCtrl.Name = "consumptionRateCtrl";
            this.consumptionRateCtrl.Size = new System.Drawing.Size(616, 336);
            this.consumptionRateCtrl.TabIndex = 1;
            this.consumptionRateCtrl.Visible = false;
            // 
            // DiskSpaceDocumentViewCtrl
            // 
            this.Controls.Add(this.tabCtrl);
            this.Name = "DiskSpaceDocumentViewCtrl";
            this.Controls.SetChildIndex(this.tabCtrl, 0);
            this.tabCtrl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpExplorer.ResumeLayout(false);
            this.tpChart.ResumeLayout(false);
            this.tpChart.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ExplorerCtrl explorerCtrl;
        private System.Windows.Forms.TabControl tabCtrl;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TabPage tpExplorer;
        private MonitorDetailCtrl generalCtrl;
        private BaseDiskHostTreeNode rootNode;
        private System.Windows.Forms.TabPage tpChart;
        private ConsumptionRateCtrl consumptionRateCtrl;
        private System.Windows.Forms.Label lblConsumptionRateItem;
        private System.Windows.Forms.ComboBox cbxConsumptionRateItem;
        private bool consumptionRateLoaded = false;
        private bool explorerLoaded = false;
    }
}
