namespace ServerManager.Lib.Reports.Summary
{
    partial class SummaryReportDocumentViewCtrl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.summaryReportCtrl = new ServerManager.Lib.Reports.Summary.SummaryReportCtrl();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // summaryReportCtrl
            // 
            this.summaryReportCtrl.BackColor = System.Drawing.Color.White;
            this.summaryReportCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.summaryReportCtrl.Location = new System.Drawing.Point(0, 32);
            this.summaryReportCtrl.Name = "summaryReportCtrl";
            this.summaryReportCtrl.ShowIcon = false;
            this.summaryReportCtrl.Size = new System.Drawing.Size(640, 448);
            this.summaryReportCtrl.TabIndex = 19;
            // 
            // SummaryReportDocumentViewCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.summaryReportCtrl);
            this.HelpTopic = 131;
            this.Name = "SummaryReportDocumentViewCtrl";
            this.TitleCtrlHeight = 32;
            this.Enter += new System.EventHandler(this.SummaryReportDocumentViewCtrl_Enter);
            this.Controls.SetChildIndex(this.summaryReportCtrl, 0);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip;
        private SummaryReportCtrl summaryReportCtrl;
    }
}
