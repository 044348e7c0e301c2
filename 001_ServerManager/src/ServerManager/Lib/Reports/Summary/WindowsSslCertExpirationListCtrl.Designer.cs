namespace ServerManager.Lib.Reports.Summary
{
    partial class WindowsSslCertExpirationListCtrl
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
            this.SuspendLayout();
            // 
            // WindowsSslCertExpirationListCtrl
            // 
            this.Name = "WindowsSslCertExpirationListCtrl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
