namespace ServerManager.Lib.Forms
{
    partial class WaitingCtrl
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
            this.lc = new LoadingCircle();
            this.lbl = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lc
            // 
            this.lc.Active = false;
            this.lc.ActiveColor = System.Drawing.Color.DarkGray;
            this.lc.Color = System.Drawing.Color.DarkGray;
            this.lc.InnerCircleRadius = 5;
            this.lc.Location = new System.Drawing.Point(0, 0);
            this.lc.Name = "lc";
            this.lc.NumberSpoke = 12;
            this.lc.OuterCircleRadius = 11;
            this.lc.RotationSpeed = 100;
            this.lc.Size = new System.Drawing.Size(32, 32);
            this.lc.SpokeThickness = 2;
            this.lc.StylePreset = LoadingCircle.StylePresets.MacOSX;
            this.lc.Text = "loadingCircle1";
            // 
            // lbl
            // 
            this.lbl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl.AutoEllipsis = true;
            this.lbl.Location = new System.Drawing.Point(40, 10);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(592, 462);
            this.lbl.TabIndex = 19;
            this.lbl.Text = "Querying...";
            // 
            // WaitingCtrl
            // 
            this.Controls.Add(this.lc);
            this.Controls.Add(this.lbl);
            this.Name = "WaitingCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);
        }

        #endregion

        private LoadingCircle lc;
        private System.Windows.Forms.Label lbl;
    }
}
