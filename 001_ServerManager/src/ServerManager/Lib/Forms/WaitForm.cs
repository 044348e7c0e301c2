using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
	/// <summary>
	/// Summary description for WaitForm.
	/// </summary>
	public class WaitForm : System.Windows.Forms.Form
	{
		#region Variables...
        BackgroundWorker t;
        /// <summary>
        /// FormClosing cancels every close until a timer tick sees the worker finished, so the user
        /// cannot dismiss the dialog early.
        /// </summary>
        private bool closeWindow;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Timer tmr;
		#endregion
        
		#region Constructors & Disposers...
		public WaitForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
		#endregion

        /// <summary>
        /// Show a modal wait dialog
        /// </summary>
        /// <param name="owner">Parent window</param>
        /// <param name="t">Thread to wait on</param>
        /// <param name="status">Status text</param>
        public void ShowDialog(IWin32Window owner, BackgroundWorker t, string status)
        {
            // With no worker there is nothing to wait on, and no dialog is shown.
            if (t == null)
                return;

            this.t = t;
            lblStatus.Text = status;
            // The timer must start before ShowDialog, which blocks until the form closes. Ticks
            // run on the modal message loop.
            tmr.Enabled = true;
            base.ShowDialog(owner);
        }

        #region Event Handlers		
        private void WaitForm_Shown(object sender, System.EventArgs e)
        {
            // Covers a tick that set closeWindow before the form was shown. The Close from that
            // tick is retried once the form appears.
            if (closeWindow)
            {
                tmr.Enabled = false;
                this.Close();
            }
        }

        private void WaitForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (!closeWindow)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// this event gets fired on every timer tick for the purpose of checking to
        /// see if the thread has completed so we can close the form
        /// </summary>
        private void tmr_Tick(object sender, System.EventArgs e)
        {
            // A null worker counts as finished.
            closeWindow = (t == null || !t.IsBusy);
            if (closeWindow)
            {
                tmr.Enabled = false;
                this.Close();
            }
        }
        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show();
        }
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.lblStatus = new System.Windows.Forms.Label();
            this.tmr = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.AutoEllipsis = true;
            this.lblStatus.Location = new System.Drawing.Point(16, 13);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(168, 48);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "[STATUS]";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tmr
            // 
            this.tmr.Tick += new System.EventHandler(this.tmr_Tick);
            // 
            // WaitForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(200, 75);
            this.Controls.Add(this.lblStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "WaitForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WaitForm";
            this.Shown += new System.EventHandler(this.WaitForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WaitForm_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
