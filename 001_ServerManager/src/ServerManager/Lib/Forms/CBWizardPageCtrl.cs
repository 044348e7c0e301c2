/*
 * Wizard page with a white header strip docked at the top. Title and Description read and write
 * the header's Text and Detail, and GetNextPage is an overridable hook.
 */
using System.ComponentModel;

namespace ServerManager.Lib.Forms
{
	#region CBWizardPageCtrl class

	public class CBWizardPageCtrl : CBWizardBasePageCtrl
	{
        #region Private members

        private IContainer components;
        private FormHeaderCtrl hdr;	
		#endregion

		#region Constructor
		
		public CBWizardPageCtrl()
		{
			InitializeComponent();
        }

        #endregion

        #region Virtual methods

        /// <summary>
        /// The base version always returns null.
        /// </summary>
        public virtual CBWizardPageCtrl GetNextPage()
        {
            return null;
        }

        #endregion

        #region Title and Description

        public string Title
        {
            get { return hdr.Text; }
            set { hdr.Text = value; }
        }

        /// <summary>
        /// Stored in the header's Detail, not in a field of this control.
        /// </summary>
        public string Description
        {
            get { return hdr.Detail; }
            set { hdr.Detail = value; }
        } 

        #endregion

		#region Windows Form Designer generated code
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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.hdr = new ServerManager.Lib.Forms.FormHeaderCtrl();
            this.SuspendLayout();
            // 
            // hdr
            // 
            this.hdr.BackColor = System.Drawing.Color.White;
            this.hdr.Detail = "";
            this.hdr.Dock = System.Windows.Forms.DockStyle.Top;
            this.hdr.Location = new System.Drawing.Point(0, 0);
            this.hdr.Name = "hdr";
            this.hdr.Size = new System.Drawing.Size(632, 64);
            this.hdr.TabStop = true;
            // 
            // CBWizardPageCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.hdr);
            this.Name = "CBWizardPageCtrl";
            this.Size = new System.Drawing.Size(632, 416);
            this.ResumeLayout(false);

		}
		#endregion
	}

	#endregion
}
