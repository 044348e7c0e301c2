/*
 * A fixed-size modal dialog that asks how name clashes during a filter import are resolved. After
 * it closes, the caller checks the dialog result, which is OK or Cancel from the buttons, and then
 * reads Overwrite.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ServerManager.Lib.Filters
{
	/// <summary>
	/// Lets the user choose how conflicting filters are handled on import.
	/// </summary>
	public class FilterImportOptionsForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private System.Windows.Forms.RadioButton rdoOverwrite;
        private System.Windows.Forms.RadioButton rdoRename;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;

		public FilterImportOptionsForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Gets whether to overwrite existing filters.
		/// </summary>
		public bool Overwrite
		{
			// True only when the overwrite radio button is checked. InitializeComponent checks
			// neither button, so this is false unless the user picks overwrite.
			get
			{
				return rdoOverwrite.Checked;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterImportOptionsForm));
            this.rdoOverwrite = new System.Windows.Forms.RadioButton();
            this.rdoRename = new System.Windows.Forms.RadioButton();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rdoOverwrite
            // 
            this.rdoOverwrite.AutoSize = true;
            this.rdoOverwrite.Location = new System.Drawing.Point(50, 24);
            this.rdoOverwrite.Name = "rdoOverwrite";
            this.rdoOverwrite.Size = new System.Drawing.Size(135, 17);
            this.rdoOverwrite.TabIndex = 0;
            this.rdoOverwrite.TabStop = true;
            this.rdoOverwrite.Text = "Overwrite existing filters";
            this.rdoOverwrite.UseVisualStyleBackColor = true;
            // 
            // rdoRename
            // 
            this.rdoRename.AutoSize = true;
            this.rdoRename.Location = new System.Drawing.Point(50, 56);
            this.rdoRename.Name = "rdoRename";
            this.rdoRename.Size = new System.Drawing.Size(166, 17);
            this.rdoRename.TabIndex = 1;
            this.rdoRename.TabStop = true;
            this.rdoRename.Text = "Rename conflicting new filters";
            this.rdoRename.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(53, 96);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(72, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(133, 96);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // FilterImportOptionsForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(266, 131);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.rdoRename);
            this.Controls.Add(this.rdoOverwrite);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FilterImportOptionsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Filter Import Options";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
