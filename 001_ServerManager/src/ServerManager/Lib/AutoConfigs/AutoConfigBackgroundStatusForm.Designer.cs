namespace ServerManager.Lib.AutoConfigs
{
	partial class AutoConfigBackgroundStatusForm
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoConfigBackgroundStatusForm));
			this.btnCancel = new System.Windows.Forms.Button();
			this.lst = new ServerManager.Lib.Logging.StatusCtrl();
			this.chkAutoClose = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(496, 240);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(88, 24);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lst
			// 
			this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lst.Location = new System.Drawing.Point(8, 8);
			this.lst.MessageColumnCaption = "Status";
			this.lst.Name = "lst";
			this.lst.ShowCustomizeSection = false;
			this.lst.ShowHeaderSection = false;
			this.lst.ShowTime = false;
			this.lst.Size = new System.Drawing.Size(576, 224);
			this.lst.TabIndex = 4;
			// 
			// chkAutoClose
			// 
			this.chkAutoClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkAutoClose.AutoSize = true;
			this.chkAutoClose.Location = new System.Drawing.Point(8, 240);
			this.chkAutoClose.Name = "chkAutoClose";
			this.chkAutoClose.Size = new System.Drawing.Size(116, 17);
			this.chkAutoClose.TabIndex = 2;
			this.chkAutoClose.Text = "&Automatically close";
			this.chkAutoClose.UseVisualStyleBackColor = true;
			// 
			// AutoConfigBackgroundStatusForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(592, 269);
			this.Controls.Add(this.chkAutoClose);
			this.Controls.Add(this.lst);
			this.Controls.Add(this.btnCancel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BackgroundStatusForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Executing Auto Configurator...";
			this.Shown += new System.EventHandler(this.Form_Shown);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.BackgroundStatusForm_HelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Button btnCancel;
		private ServerManager.Lib.Logging.StatusCtrl lst;
		private System.Windows.Forms.CheckBox chkAutoClose;
	}
}
