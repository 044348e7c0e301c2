/*
 * Small contact panel of labels and two link labels built by InitializeComponent. Clicking a link
 * launches its own displayed text through ProcessExtentions.StartAsych with a mailto or http
 * prefix, so editing a link's Text also changes where it leads.
 */
using System.Windows.Forms;


namespace ServerManager.Lib.Forms
{
	public class ContactUsCtrl : CBCtrl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.LinkLabel lnkSupport;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.LinkLabel lnkWebSite;

		public ContactUsCtrl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Button Events
		/// <summary>
		/// The target is built from the link label's text at click time.
		/// </summary>
		private void lnkSupport_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			ProcessExtentions.StartAsych("mailto://" + lnkSupport.Text);
		}
		/// <summary>
		/// Same pattern as the support link, with an http prefix on the website link's text.
		/// </summary>
		private void lnkWebSite_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			ProcessExtentions.StartAsych("http://" + lnkWebSite.Text);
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
		private void InitializeComponent() {
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.lnkSupport = new System.Windows.Forms.LinkLabel();
			this.label7 = new System.Windows.Forms.Label();
			this.lnkWebSite = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label5.Location = new System.Drawing.Point(8, 0);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(35, 13);
			this.label5.TabIndex = 0;
			this.label5.Text = "Email:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label6.Location = new System.Drawing.Point(56, 16);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(79, 13);
			this.label6.TabIndex = 2;
			this.label6.Text = "(555) 010-0100";
			// 
			// lnkSupport
			// 
			this.lnkSupport.AutoSize = true;
			this.lnkSupport.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lnkSupport.Location = new System.Drawing.Point(56, 0);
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
			this.label7.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label7.Location = new System.Drawing.Point(6, 40);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(49, 13);
			this.label7.TabIndex = 6;
			this.label7.Text = "Website:";
			// 
			// lnkWebSite
			// 
			this.lnkWebSite.AutoSize = true;
			this.lnkWebSite.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lnkWebSite.Location = new System.Drawing.Point(56, 40);
			this.lnkWebSite.Name = "lnkWebSite";
			this.lnkWebSite.Size = new System.Drawing.Size(153, 13);
			this.lnkWebSite.TabIndex = 7;
			this.lnkWebSite.TabStop = true;
			this.lnkWebSite.Text = "www.LorriRo.example";
			this.lnkWebSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkWebSite_LinkClicked);
			// 
			// ContactUsCtrl
			// 
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.lnkSupport);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.lnkWebSite);
			this.Name = "ContactUsCtrl";
			this.Size = new System.Drawing.Size(360, 64);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
