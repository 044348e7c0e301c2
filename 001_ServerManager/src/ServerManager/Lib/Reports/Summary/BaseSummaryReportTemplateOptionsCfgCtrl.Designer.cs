namespace ServerManager.Lib.Reports.Summary
{
	partial class BaseSummaryReportTemplateOptionsCfgCtrl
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
			this.SuspendLayout();
			// 
			// BaseSummaryReportTemplateOptionsCfgCtrl
			// 
			this.Name = "BaseSummaryReportTemplateOptionsCfgCtrl";
			this.Size = new System.Drawing.Size(640, 545);
			this.ResumeLayout(false);

		}
	}
}
