namespace ServerManager.Lib.Forms
{
    partial class ShareCtrl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShareCtrl));
            this.img = new System.Windows.Forms.ImageList(this.components);
            this.tvw = new CBTreeView();
            this.SuspendLayout();
            // 
            // img
            // 
            this.img.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("img.ImageStream")));
            this.img.TransparentColor = System.Drawing.Color.Fuchsia;
            this.img.Images.SetKeyName(0, "disk.bmp");
            this.img.Images.SetKeyName(1, "folder.bmp");
            this.img.Images.SetKeyName(2, "network_disk.bmp");
            this.img.Images.SetKeyName(3, "network_folder.bmp");
            this.img.Images.SetKeyName(4, "log.bmp");
            // 
            // tvw
            // 
            this.tvw.AutoCheckChildNodes = false;
            this.tvw.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvw.CheckBoxes = true;
            this.tvw.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvw.HideSelection = false;
            this.tvw.ImageIndex = 0;
            this.tvw.ImageList = this.img;
            this.tvw.Location = new System.Drawing.Point(0, 0);
            this.tvw.Name = "tvw";
            this.tvw.SelectedImageIndex = 0;
            this.tvw.Size = new System.Drawing.Size(150, 150);
            this.tvw.TabIndex = 0;
            this.tvw.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvw_AfterSelect);
            this.tvw.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tvw_AfterExpand);
            this.tvw.OnMouseDoubleClicked += new System.EventHandler(this.tvw_OnMouseDoubleClicked);
            // 
            // ShareCtrl
            // 
            this.Controls.Add(this.tvw);
            this.Name = "ShareCtrl";
            this.ResumeLayout(false);
        }

        #endregion

        private CBTreeView tvw;
        private System.Windows.Forms.ImageList img;
    }
}
