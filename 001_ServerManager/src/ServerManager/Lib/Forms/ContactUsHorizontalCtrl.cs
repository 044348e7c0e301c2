/*
 * Horizontal contact strip with support, sales and website links laid out in one row by
 * InitializeComponent. Each link handler builds a target from its label's current text with a
 * mailto or http prefix and passes it to ProcessStart. ProcessStart shows a wait cursor, starts
 * the target with Process.Start and then restores the default cursor.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;


namespace ServerManager.Lib.Forms
{
	public class ContactUsHorizontalCtrl : CBCtrl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.LinkLabel lnkSales;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.LinkLabel lnkSupport;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.LinkLabel lnkWebSite;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;

		public ContactUsHorizontalCtrl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Button Events
		private void lnkSupport_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
            ProcessStart("mailto://" + lnkSupport.Text);
		}
        /// <summary>
        /// Same as the support link, using the sales link's text.
        /// </summary>
        private void lnkSales_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            ProcessStart("mailto://" + lnkSales.Text);
        }
		private void lnkWebSite_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
            ProcessStart("http://" + lnkWebSite.Text);
		}
        /// <summary>
        /// Any exception from Process.Start is swallowed, so a target with no handler shows no
        /// message; because every exception is caught, the cursor reset after the try block runs on
        /// both paths.
        /// </summary>
        private void ProcessStart(string fileName)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Refresh repaints before Process.Start so the wait cursor is shown while the call
                // runs.
                this.Refresh();

                Process.Start(fileName);
            }
            catch (Exception)
            {
            }
            this.Cursor = Cursors.Default;
        }
		#endregion
	

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Designer components are released only on explicit disposal.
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
            this.lnkSales = new System.Windows.Forms.LinkLabel();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lnkSupport = new System.Windows.Forms.LinkLabel();
            this.label7 = new System.Windows.Forms.Label();
            this.lnkWebSite = new System.Windows.Forms.LinkLabel();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lnkSales
            // 
            this.lnkSales.AutoSize = true;
            this.lnkSales.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lnkSales.Location = new System.Drawing.Point(474, 0);
            this.lnkSales.Name = "lnkSales";
            this.lnkSales.Size = new System.Drawing.Size(154, 13);
            this.lnkSales.TabIndex = 4;
            this.lnkSales.TabStop = true;
            this.lnkSales.Text = "info@LorriRo.example";
            this.lnkSales.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSales_LinkClicked);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(219, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(47, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Support:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(267, 16);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(79, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "(555) 010-0100";
            // 
            // lnkSupport
            // 
            this.lnkSupport.AutoSize = true;
            this.lnkSupport.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lnkSupport.Location = new System.Drawing.Point(267, 0);
            this.lnkSupport.Name = "lnkSupport";
            this.lnkSupport.Size = new System.Drawing.Size(154, 13);
            this.lnkSupport.TabIndex = 1;
            this.lnkSupport.TabStop = true;
            this.lnkSupport.Text = "info@LorriRo.example";
            this.lnkSupport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSupport_LinkClicked);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(0, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(49, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "Website:";
            // 
            // lnkWebSite
            // 
            this.lnkWebSite.AutoSize = true;
            this.lnkWebSite.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lnkWebSite.Location = new System.Drawing.Point(50, 0);
            this.lnkWebSite.Name = "lnkWebSite";
            this.lnkWebSite.Size = new System.Drawing.Size(153, 13);
            this.lnkWebSite.TabIndex = 7;
            this.lnkWebSite.TabStop = true;
            this.lnkWebSite.Text = "www.LorriRo.example";
            this.lnkWebSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkWebSite_LinkClicked);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(437, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(36, 13);
            this.label8.TabIndex = 3;
            this.label8.Text = "Sales:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(474, 16);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(79, 13);
            this.label9.TabIndex = 5;
            this.label9.Text = "(555) 010-0100";
            // 
            // ContactUsHorizontalCtrl
            // 
            this.Controls.Add(this.lnkSales);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lnkSupport);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.lnkWebSite);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label9);
            this.Name = "ContactUsHorizontalCtrl";
            this.Size = new System.Drawing.Size(652, 32);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
