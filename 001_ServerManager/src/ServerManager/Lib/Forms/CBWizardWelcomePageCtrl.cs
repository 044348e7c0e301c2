/*
 * A white wizard page with a 200-pixel picture strip docked on the left and a large caption docked
 * across the top. Callers set the caption through Welcome.
 */
#region using

using System.Windows.Forms;
using System.Drawing;

#endregion

namespace ServerManager.Lib.Forms
{
	/// <summary>
	/// A generic wizard welcome page.
	/// </summary>
	public class CBWizardWelcomePageCtrl : CBWizardBasePageCtrl
	{
		private System.ComponentModel.IContainer components;
		private Label lblWelcome;
		private PictureBox pic;
		private Panel pnlLeft;

		public CBWizardWelcomePageCtrl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Reads and writes the caption label directly, so a new value shows at once without any
		/// extra refresh.
		/// </summary>
		public string Welcome
		{
			get
			{
				return lblWelcome.Text;
			}
			set
			{
				lblWelcome.Text = value;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The component container is disposed only on an explicit Dispose, never on the
			// finalizer path where disposing is false.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblWelcome = new System.Windows.Forms.Label();
            this.pic = new System.Windows.Forms.PictureBox();
            this.pnlLeft = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
            this.pnlLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblWelcome
            // 
            this.lblWelcome.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblWelcome.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWelcome.Location = new System.Drawing.Point(200, 0);
            this.lblWelcome.Name = "lblWelcome";
            this.lblWelcome.Padding = new System.Windows.Forms.Padding(4, 20, 4, 4);
            this.lblWelcome.Size = new System.Drawing.Size(432, 72);
            this.lblWelcome.TabIndex = 3;
            this.lblWelcome.Text = "Welcome";
            // 
            // pic
            // 
            this.pic.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pic.Image = global::ServerManager.Lib.Properties.Resources.wizard_200x416;
            this.pic.Location = new System.Drawing.Point(0, 0);
            this.pic.Name = "pic";
            this.pic.Size = new System.Drawing.Size(200, 416);
            this.pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pic.TabIndex = 5;
            this.pic.TabStop = false;
            // 
            // pnlLeft
            // 
            this.pnlLeft.Controls.Add(this.pic);
            this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeft.Location = new System.Drawing.Point(0, 0);
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Size = new System.Drawing.Size(200, 416);
            this.pnlLeft.TabIndex = 6;
            // 
            // CBWizardWelcomePageCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblWelcome);
            this.Controls.Add(this.pnlLeft);
            this.Name = "CBWizardWelcomePageCtrl";
            this.Size = new System.Drawing.Size(632, 416);
            ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
            this.pnlLeft.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	} // CBWizardWelcomePageCtrl

} // ServerManager.Lib.Forms
