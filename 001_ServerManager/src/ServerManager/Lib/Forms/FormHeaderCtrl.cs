/*
 * White header panel with a bold title label, a detail label below it and a corner picture
 * anchored top-right, all built by InitializeComponent; the Text and Detail properties read and
 * write the two labels directly.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
	public class FormHeaderCtrl : BaseNoFocusCtrl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblDetail;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.PictureBox pic;

		public FormHeaderCtrl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        /// <summary>
        /// Text is redirected to the title label instead of the control itself; the attributes show
        /// it in the designer's property grid and serialize it into designer code.
        /// </summary>
        [Browsable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get { return lblText.Text; }
			set { lblText.Text = value; }
		}

		/// <summary>
		/// Detail reads and writes the detail label, which stretches with the control's width and
		/// shows an ellipsis when its text overflows.
		/// </summary>
		[Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string Detail
		{
			get { return lblDetail.Text; }
			set { lblDetail.Text = value; }
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblDetail = new System.Windows.Forms.Label();
            this.lblText = new System.Windows.Forms.Label();
            this.pic = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDetail
            // 
            this.lblDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)); this.lblDetail.AutoEllipsis = true;
            this.lblDetail.Location = new System.Drawing.Point(16, 32);
            this.lblDetail.Name = "lblDetail";
            this.lblDetail.Size = new System.Drawing.Size(354, 104);
            this.lblDetail.TabIndex = 1;
            // 
            // lblText
            // 
            this.lblText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)); this.lblText.AutoEllipsis = true;
            this.lblText.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblText.Location = new System.Drawing.Point(8, 8);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(362, 14);
            this.lblText.TabIndex = 0;
            // 
            // pic
            // 
            this.pic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pic.Image = global::ServerManager.Lib.Properties.Resources.wizard_corner;
            this.pic.Location = new System.Drawing.Point(384, 0);
            this.pic.Name = "pic";
            this.pic.Size = new System.Drawing.Size(64, 64);
            this.pic.TabIndex = 3;
            this.pic.TabStop = false;
            // 
            // FormHeaderCtrl
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pic);
            this.Controls.Add(this.lblDetail);
            this.Controls.Add(this.lblText);
            this.Name = "FormHeaderCtrl";
            this.Size = new System.Drawing.Size(448, 144);
            ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
