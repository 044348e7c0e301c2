namespace ServerManager.Lib.Actions
{
   partial class CompleteActionIdsCtrl
   {
      private System.ComponentModel.IContainer components = null;

      protected override void Dispose(bool disposing)
      {
         if(disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         this.pic = new System.Windows.Forms.PictureBox();
         this.lbl = new System.Windows.Forms.Label();
         this.actionIdsCtrl = new ServerManager.Lib.Actions.SelectActionsCtrl();
         ((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
         this.SuspendLayout();
         // 
         // pic
         // 
         this.pic.Image = global::ServerManager.Lib.Properties.Resources.information_alpha;
         this.pic.Location = new System.Drawing.Point(0, 0);
         this.pic.Name = "pic";
         this.pic.Size = new System.Drawing.Size(16, 16);
         this.pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
         this.pic.TabIndex = 30;
         this.pic.TabStop = false;
         // 
         // lbl
         // 
         this.lbl.AutoSize = true;
         this.lbl.Location = new System.Drawing.Point(24, 3);
         this.lbl.Name = "lbl";
         this.lbl.Size = new System.Drawing.Size(168, 13);
         this.lbl.TabIndex = 0;
         this.lbl.Text = "Fire these actions when complete:";
         // 
         // actionIdsCtrl
         // 
         this.actionIdsCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.actionIdsCtrl.Location = new System.Drawing.Point(0, 24);
         this.actionIdsCtrl.MinimumSize = new System.Drawing.Size(0, 96);
         this.actionIdsCtrl.Name = "actionIdsCtrl";
         this.actionIdsCtrl.Size = new System.Drawing.Size(264, 96);
         this.actionIdsCtrl.TabIndex = 1;
         // 
         // CompleteActionIdsCtrl
         // 
         this.Controls.Add(this.pic);
         this.Controls.Add(this.lbl);
         this.Controls.Add(this.actionIdsCtrl);
         this.Name = "CompleteActionIdsCtrl";
         this.Size = new System.Drawing.Size(264, 120);
         ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      private System.Windows.Forms.PictureBox pic;
      private System.Windows.Forms.Label lbl;
      private SelectActionsCtrl actionIdsCtrl;
   }
}
