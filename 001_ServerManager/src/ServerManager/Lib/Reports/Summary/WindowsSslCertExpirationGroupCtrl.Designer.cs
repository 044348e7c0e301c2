namespace ServerManager.Lib.Reports.Summary
{
    partial class WindowsSslCertExpirationGroupCtrl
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
            this.lst = new ServerManager.Lib.Reports.Summary.WindowsSslCertExpirationListCtrl();
            this.SuspendLayout();
            // 
            // lst
            // 
            this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lst.Location = new System.Drawing.Point(0, 20);
            this.lst.Name = "lst";
            this.lst.Size = new System.Drawing.Size(640, 460);
            this.lst.TabIndex = 0;
            // 
            // WindowsSslCertExpirationGroupCtrl
            // 
            this.Controls.Add(this.lst);
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);
        }

        #endregion

        private WindowsSslCertExpirationListCtrl lst;
    }
}
