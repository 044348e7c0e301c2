using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.IO
{
	partial class OpenSignedFileForm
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenSignedFileForm));
			this.lblTarget = new System.Windows.Forms.Label();
			this.btnBrowseSource = new System.Windows.Forms.Button();
			this.lblSource = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnBrowseTarget = new System.Windows.Forms.Button();
			this.lineControl1 = new LineControl();
			this.txtTarget = new CBTextBox();
			this.txtSource = new CBTextBox();
			this.SuspendLayout();
			// 
			// lblTarget
			// 
			this.lblTarget.AutoEllipsis = true;
			this.lblTarget.AutoSize = true;
			this.lblTarget.BackColor = System.Drawing.Color.Transparent;
			this.lblTarget.Location = new System.Drawing.Point(24, 80);
			this.lblTarget.Name = "lblTarget";
			this.lblTarget.Size = new System.Drawing.Size(254, 13);
			this.lblTarget.TabIndex = 3;
			this.lblTarget.Text = "E&xtract signed file contents to the following directory:";
			// 
			// btnBrowseSource
			// 
			this.btnBrowseSource.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBrowseSource.Image = Resources.browse_folder;
			this.btnBrowseSource.Location = new System.Drawing.Point(584, 40);
			this.btnBrowseSource.Name = "btnBrowseSource";
			this.btnBrowseSource.Size = new System.Drawing.Size(24, 24);
			this.btnBrowseSource.TabIndex = 2;
			this.btnBrowseSource.Click += new System.EventHandler(this.btnBrowseSource_Click);
			// 
			// lblSource
			// 
			this.lblSource.AutoEllipsis = true;
			this.lblSource.AutoSize = true;
			this.lblSource.BackColor = System.Drawing.Color.Transparent;
			this.lblSource.Location = new System.Drawing.Point(24, 24);
			this.lblSource.Name = "lblSource";
			this.lblSource.Size = new System.Drawing.Size(85, 13);
			this.lblSource.TabIndex = 0;
			this.lblSource.Text = "Signed &filename:";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(320, 168);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(240, 168);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 7;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnBrowseTarget
			// 
			this.btnBrowseTarget.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBrowseTarget.Image = Resources.browse_folder;
			this.btnBrowseTarget.Location = new System.Drawing.Point(584, 96);
			this.btnBrowseTarget.Name = "btnBrowseTarget";
			this.btnBrowseTarget.Size = new System.Drawing.Size(24, 24);
			this.btnBrowseTarget.TabIndex = 5;
			this.btnBrowseTarget.Click += new System.EventHandler(this.btnBrowseTarget_Click);
			// 
			// lineControl1
			// 
			this.lineControl1.Location = new System.Drawing.Point(9, 160);
			this.lineControl1.Name = "lineControl1";
			this.lineControl1.Size = new System.Drawing.Size(616, 2);
			this.lineControl1.TabIndex = 12;
			// 
			// txtTarget
			// 
			this.txtTarget.Location = new System.Drawing.Point(24, 98);
			this.txtTarget.Name = "txtTarget";
			this.txtTarget.Size = new System.Drawing.Size(552, 20);
			this.txtTarget.TabIndex = 4;
			// 
			// txtSource
			// 
			this.txtSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtSource.Location = new System.Drawing.Point(24, 42);
			this.txtSource.Name = "txtSource";
			this.txtSource.Size = new System.Drawing.Size(552, 20);
			this.txtSource.TabIndex = 1;
			// 
			// OpenSignedFileForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(634, 199);
			this.Controls.Add(this.btnBrowseTarget);
			this.Controls.Add(this.lineControl1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.txtTarget);
			this.Controls.Add(this.lblTarget);
			this.Controls.Add(this.btnBrowseSource);
			this.Controls.Add(this.txtSource);
			this.Controls.Add(this.lblSource);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OpenSignedFileForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Open Signed File";
			this.Shown += new System.EventHandler(this.OpenSignedFileForm_Shown);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private CBTextBox txtTarget;
		private System.Windows.Forms.Label lblTarget;
		private System.Windows.Forms.Button btnBrowseSource;
		private CBTextBox txtSource;
		private System.Windows.Forms.Label lblSource;
		private LineControl lineControl1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnBrowseTarget;
	}
}
