using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using System.Drawing;

namespace ServerManager.Lib.Reports
{
    partial class ReportCfgCtrl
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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitter = new Splitter();
            this.pnlCtrl = new Panel();
            this.assignmentCtrl = new ReportAssignmentCtrl();
            this.SuspendLayout();
            // 
            // splitter
            // 
            this.splitter.BackColor = SystemColors.ControlDark;
            this.splitter.Dock = DockStyle.Right;
            this.splitter.Location = new Point(434, 0);
            this.splitter.MinExtra = 400;
            this.splitter.MinSize = 200;
            this.splitter.Name = "splitter";
            this.splitter.Size = new Size(6, 480);
            this.splitter.TabIndex = 2;
            this.splitter.TabStop = false;
            this.splitter.Visible = false;
            // 
            // pnlCtrl
            // 
            this.pnlCtrl.AutoScroll = true;
            this.pnlCtrl.AutoScrollMargin = new Size(570, 480);
            this.pnlCtrl.AutoScrollMinSize = new Size(-4, -4);
            this.pnlCtrl.Dock = DockStyle.Fill;
            this.pnlCtrl.Location = new Point(0, 0);
            this.pnlCtrl.Name = "pnlCtrl";
            this.pnlCtrl.Size = new Size(434, 480);
            this.pnlCtrl.TabIndex = 0;
            // 
            // assignmentCtrl
            // 
            this.assignmentCtrl.Dock = DockStyle.Right;
            this.assignmentCtrl.Location = new Point(440, 0);
            this.assignmentCtrl.Name = "assignmentCtrl";
            this.assignmentCtrl.Size = new Size(200, 480);
            this.assignmentCtrl.TabIndex = 1;
            this.assignmentCtrl.Visible = false;
            this.assignmentCtrl.ValueChanged += new System.EventHandler(this.assignmentCtrl_ValueChanged);
            // 
            // ReportCfgCtrl
            // 
            this.Controls.Add(this.pnlCtrl);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.assignmentCtrl);
            this.Name = "ReportCfgCtrl";
            this.Size = new Size(640, 480);
            this.ResumeLayout(false);
        }

        #endregion

        private Splitter splitter;
        private Panel pnlCtrl;
        private ReportAssignmentCtrl assignmentCtrl;
    }
}
