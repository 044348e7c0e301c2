/*
 * Previews a plain text import as a list with one entry per line returned from cfg, starting at
 * the chosen line. The list is filled whenever the page receives its user data and again whenever
 * the start line changes.
 */
using System;
using System.IO;
using System.Web;
using System.Net.Sockets;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.SvImporter.HostImporter
{
	public class TxtWizardPageCtrl : BaseSvImporterWizardPageCtrl
	{
		private System.Windows.Forms.ListView lstHosts;
		private System.Windows.Forms.ColumnHeader clm;
		private System.Windows.Forms.NumericUpDown numLineNumber;
		private System.Windows.Forms.Label lblPosition;

		public TxtWizardPageCtrl()
		{
			InitializeComponent();
			// Entries pick their icon by ImageIndex from this shared list, so it is assigned
			// before any items are added.
			lstHosts.SmallImageList = MainFormHelper.IMainForm.TreeViewImageList;
		}

		protected override void PopulateControls()
		{
		}

		public override void SetUserData(object[] value, bool backButtonClicked)
		{
			base.SetUserData(value, backButtonClicked);
			PopulateListView();
		}

		private void numLineNumber_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				// If validation throws, StartOnLineNumber and the list stay unchanged and the
				// error is shown.
				this.ValidateConfiguration();
				this.Cursor = Cursors.WaitCursor;
				this.Refresh();
				this.cfg.StartOnLineNumber = (int)numLineNumber.Value;
				PopulateListView();
			}
			catch (Exception ex)
			{
				ServerManager.Lib.Forms.CBMessageBox.Show(ex);
			}

			// This sits outside the try so the wait cursor is reset on both success and failure.
			this.Cursor = Cursors.Default;
		}

		private void PopulateListView()
		{
			lstHosts.Items.Clear();
			bool hitBottom = false;
			// hitBottom is not read afterwards; only what ReadTxtList returns for a count of 100
			// is shown.
			foreach (string h in cfg.ReadTxtList(100, ref hitBottom))
			{
				lstHosts.Items.Add(new MyListItem(h));
			}
		}

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components = null;

		#region Designer generated code

		private void InitializeComponent()
		{
			lstHosts = new System.Windows.Forms.ListView();
			clm = new System.Windows.Forms.ColumnHeader();
			numLineNumber = new System.Windows.Forms.NumericUpDown();
			lblPosition = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)numLineNumber).BeginInit();
			this.SuspendLayout();
			// 
			// lstHosts
			// 
			lstHosts.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			lstHosts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            clm});
			lstHosts.FullRowSelect = true;
			lstHosts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			lstHosts.Location = new System.Drawing.Point(8, 120);
			lstHosts.Name = "lstHosts";
			lstHosts.Size = new System.Drawing.Size(616, 288);
			lstHosts.TabIndex = 12;
			lstHosts.UseCompatibleStateImageBehavior = false;
			lstHosts.View = System.Windows.Forms.View.SmallIcon;
			// 
			// clm
			// 
			clm.Text = "Selected Computers";
			clm.Width = 300;
			// 
			// numLineNumber
			// 
			numLineNumber.Location = new System.Drawing.Point(112, 88);
			numLineNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			numLineNumber.Name = "numLineNumber";
			numLineNumber.Size = new System.Drawing.Size(72, 20);
			numLineNumber.TabIndex = 1;
			numLineNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			numLineNumber.ValueChanged += new System.EventHandler(numLineNumber_ValueChanged);
			// 
			// lblPosition
			// 
			lblPosition.AutoSize = true;
			lblPosition.Location = new System.Drawing.Point(35, 91);
			lblPosition.Name = "lblPosition";
			lblPosition.Size = new System.Drawing.Size(66, 13);
			lblPosition.TabIndex = 0;
			lblPosition.Text = "Start on &line:";
			// 
			// TxtWizardPageCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(numLineNumber);
			this.Controls.Add(lblPosition);
			this.Controls.Add(lstHosts);
			this.Description = "Use the controls below to specify the line to begin reading.  Text files are read" +
	" line by line.  Each line must only contain a single valid hostname.";
			this.Name = "TxtWizardPageCtrl";
			this.Title = "Import Text File Contents";
			this.Controls.SetChildIndex(lstHosts, 0);
			this.Controls.SetChildIndex(lblPosition, 0);
			this.Controls.SetChildIndex(numLineNumber, 0);
			((System.ComponentModel.ISupportInitialize)(numLineNumber)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#endregion

		class MyListItem : ListViewItem
		{
			/// <summary>
			/// Keeps the line text as read, alongside the displayed Text.
			/// </summary>
			public string Host;
			public MyListItem(string host)
			{
				this.Host = host;
				this.Text = host;
				this.ImageIndex = 10;
			}
		}
	}
}
