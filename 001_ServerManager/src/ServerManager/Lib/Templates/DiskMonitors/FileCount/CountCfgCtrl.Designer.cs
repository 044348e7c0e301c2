using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.DiskMonitors.FileCount
{
  partial class CountCfgCtrl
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
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.txtMaxThreshold = new ServerManager.Lib.Forms.CBTextBox();
			this.lblFiles = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.Location = new System.Drawing.Point(0, 1);
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(120, 17);
			this.chkEnabled.TabIndex = 0;
			this.chkEnabled.Text = "&Contains more than:";
			this.chkEnabled.UseVisualStyleBackColor = true;
			this.chkEnabled.CheckStateChanged += new System.EventHandler(this.chkEnabled_CheckStateChanged);
			// 
			// txtMaxThreshold
			// 
			this.txtMaxThreshold.Enabled = false;
			this.txtMaxThreshold.Location = new System.Drawing.Point(128, 0);
			this.txtMaxThreshold.Name = "txtMaxThreshold";
			this.txtMaxThreshold.Size = new System.Drawing.Size(72, 20);
			this.txtMaxThreshold.TabIndex = 1;
			this.txtMaxThreshold.TextChanged += new System.EventHandler(this.txtMaxThreshold_TextChanged);
			// 
			// lblFiles
			// 
			this.lblFiles.AutoSize = true;
			this.lblFiles.Location = new System.Drawing.Point(208, 3);
			this.lblFiles.Name = "lblFiles";
			this.lblFiles.Size = new System.Drawing.Size(25, 13);
			this.lblFiles.TabIndex = 2;
			this.lblFiles.Text = "files";
			// 
			// CountCfgCtrl
			// 
			this.Controls.Add(this.lblFiles);
			this.Controls.Add(this.txtMaxThreshold);
			this.Controls.Add(this.chkEnabled);
			this.Name = "CountCfgCtrl";
			this.Size = new System.Drawing.Size(256, 20);
			this.ResumeLayout(false);
			this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.CheckBox chkEnabled;
    private CBTextBox txtMaxThreshold;
    private System.Windows.Forms.Label lblFiles;
  }
}
