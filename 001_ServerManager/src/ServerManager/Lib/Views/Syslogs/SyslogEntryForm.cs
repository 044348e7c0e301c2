/*
 * Shows the fields of one syslog entry in a tool window and lets the user step through, and copy
 * from, the list that the entry came from. Setting SyslogCtrl caches that controller's ListControl
 * in lst, and the up, down and copy buttons act only on that cached list. Show(itm) makes the
 * window visible and then fills it through Update, which does nothing while the form is hidden.
 * Closing the window only hides it, so one instance can be shown again and again.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Bar;

using BinaryComponents.SuperList;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Views.Syslogs
{
	/// <summary>
	/// Summary description for EntryForm.
	/// </summary>
	public class SyslogEntryForm : CBToolWindowForm
	{
		/// <summary>
		/// The SyslogCtrl setter keeps syslogCtrl and lst in step; lst is null whenever no
		/// controller is set, and every button handler then returns at once.
		/// </summary>
		private ISyslogCtrl syslogCtrl = null;
		private ListControl lst = null;
		private Label lblDate;
		private Label lblSource;
		private Label lblType;
		private Label lblHost;
		private Label lblMessage;
		private CBTextBox txtHost;
		private Button btnCopy;
		private PictureBox picPriority;
		private Label lblLog;
		private CBTextBox txtLog;
		private CBTextBox txtPriority;
		private CBTextBox txtDate;
		private CBTextBox txtFacility;
		private ImageList imgType;
		private Button btnDown;
		private Button btnUp;
		private CBTextBox txtMsg;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public SyslogEntryForm()
		{
			InitializeComponent();

			try
			{
				// Any failure reading the preferred font is ignored, and the message box keeps its
				// designer font.
				txtMsg.Font = Dat.UserPreferencesDat.SyslogFont;
			}
			catch (Exception) {}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyslogEntryForm));
			this.btnDown = new System.Windows.Forms.Button();
			this.btnUp = new System.Windows.Forms.Button();
			this.lblDate = new System.Windows.Forms.Label();
			this.lblSource = new System.Windows.Forms.Label();
			this.lblType = new System.Windows.Forms.Label();
			this.lblHost = new System.Windows.Forms.Label();
			this.lblMessage = new System.Windows.Forms.Label();
			this.txtMsg = new ServerManager.Lib.Forms.CBTextBox();
			this.txtPriority = new ServerManager.Lib.Forms.CBTextBox();
			this.txtDate = new ServerManager.Lib.Forms.CBTextBox();
			this.txtFacility = new ServerManager.Lib.Forms.CBTextBox();
			this.txtHost = new ServerManager.Lib.Forms.CBTextBox();
			this.btnCopy = new System.Windows.Forms.Button();
			this.picPriority = new System.Windows.Forms.PictureBox();
			this.lblLog = new System.Windows.Forms.Label();
			this.txtLog = new ServerManager.Lib.Forms.CBTextBox();
			this.imgType = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.picPriority)).BeginInit();
			this.SuspendLayout();
			// 
			// btnDown
			// 
			this.btnDown.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnDown.Image = ((System.Drawing.Image)(Resources.down));
			this.btnDown.Location = new System.Drawing.Point(344, 48);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new System.Drawing.Size(32, 32);
			this.btnDown.TabIndex = 31;
			this.btnDown.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// btnUp
			// 
			this.btnUp.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnUp.Image = ((System.Drawing.Image)(Resources.up));
			this.btnUp.Location = new System.Drawing.Point(344, 8);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new System.Drawing.Size(32, 32);
			this.btnUp.TabIndex = 30;
			this.btnUp.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// lblDate
			// 
			this.lblDate.AutoSize = true;
			this.lblDate.Location = new System.Drawing.Point(8, 80);
			this.lblDate.Name = "lblDate";
			this.lblDate.Size = new System.Drawing.Size(33, 13);
			this.lblDate.TabIndex = 6;
			this.lblDate.Text = "Time:";
			// 
			// lblSource
			// 
			this.lblSource.AutoSize = true;
			this.lblSource.Location = new System.Drawing.Point(8, 104);
			this.lblSource.Name = "lblSource";
			this.lblSource.Size = new System.Drawing.Size(42, 13);
			this.lblSource.TabIndex = 8;
			this.lblSource.Text = "Facility:";
			// 
			// lblType
			// 
			this.lblType.AutoSize = true;
			this.lblType.Location = new System.Drawing.Point(8, 56);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(41, 13);
			this.lblType.TabIndex = 4;
			this.lblType.Text = "Priority:";
			// 
			// lblHost
			// 
			this.lblHost.AutoSize = true;
			this.lblHost.Location = new System.Drawing.Point(8, 8);
			this.lblHost.Name = "lblHost";
			this.lblHost.Size = new System.Drawing.Size(55, 13);
			this.lblHost.TabIndex = 0;
			this.lblHost.Text = "Computer:";
			// 
			// lblMessage
			// 
			this.lblMessage.AutoSize = true;
			this.lblMessage.Location = new System.Drawing.Point(8, 128);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(53, 13);
			this.lblMessage.TabIndex = 10;
			this.lblMessage.Text = "Message:";
			// 
			// txtMsg
			// 
			this.txtMsg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.txtMsg.BackColor = System.Drawing.SystemColors.Window;
			this.txtMsg.Location = new System.Drawing.Point(8, 144);
			this.txtMsg.Multiline = true;
			this.txtMsg.Name = "txtMsg";
			this.txtMsg.ReadOnly = true;
			this.txtMsg.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtMsg.Size = new System.Drawing.Size(368, 128);
			this.txtMsg.TabIndex = 11;
			this.txtMsg.Enter += new System.EventHandler(this.txtMsg_Enter);
			// 
			// txtPriority
			// 
			this.txtPriority.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtPriority.Location = new System.Drawing.Point(96, 56);
			this.txtPriority.Name = "txtPriority";
			this.txtPriority.ReadOnly = true;
			this.txtPriority.Size = new System.Drawing.Size(216, 13);
			this.txtPriority.TabIndex = 5;
			// 
			// txtDate
			// 
			this.txtDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtDate.Location = new System.Drawing.Point(96, 80);
			this.txtDate.Name = "txtDate";
			this.txtDate.ReadOnly = true;
			this.txtDate.Size = new System.Drawing.Size(216, 13);
			this.txtDate.TabIndex = 7;
			// 
			// txtFacility
			// 
			this.txtFacility.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtFacility.Location = new System.Drawing.Point(96, 104);
			this.txtFacility.Name = "txtFacility";
			this.txtFacility.ReadOnly = true;
			this.txtFacility.Size = new System.Drawing.Size(216, 13);
			this.txtFacility.TabIndex = 9;
			// 
			// txtHost
			// 
			this.txtHost.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtHost.Location = new System.Drawing.Point(96, 8);
			this.txtHost.Name = "txtHost";
			this.txtHost.ReadOnly = true;
			this.txtHost.Size = new System.Drawing.Size(216, 13);
			this.txtHost.TabIndex = 1;
			// 
			// btnCopy
			// 
			this.btnCopy.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnCopy.Image = ((System.Drawing.Image)(Resources.copy));
			this.btnCopy.Location = new System.Drawing.Point(344, 88);
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Size = new System.Drawing.Size(32, 32);
			this.btnCopy.TabIndex = 32;
			this.btnCopy.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
			// 
			// picPriority
			// 
			this.picPriority.Location = new System.Drawing.Point(72, 55);
			this.picPriority.Name = "picPriority";
			this.picPriority.Size = new System.Drawing.Size(18, 18);
			this.picPriority.TabIndex = 24;
			this.picPriority.TabStop = false;
			// 
			// lblLog
			// 
			this.lblLog.AutoSize = true;
			this.lblLog.Location = new System.Drawing.Point(8, 32);
			this.lblLog.Name = "lblLog";
			this.lblLog.Size = new System.Drawing.Size(59, 13);
			this.lblLog.TabIndex = 2;
			this.lblLog.Text = "Log Name:";
			// 
			// txtLog
			// 
			this.txtLog.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtLog.Location = new System.Drawing.Point(96, 32);
			this.txtLog.Name = "txtLog";
			this.txtLog.ReadOnly = true;
			this.txtLog.Size = new System.Drawing.Size(216, 13);
			this.txtLog.TabIndex = 3;
			// 
			// imgType
			// 
			this.imgType.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgType.ImageStream")));
			this.imgType.TransparentColor = System.Drawing.Color.Transparent;
			this.imgType.Images.SetKeyName(0, "");
			this.imgType.Images.SetKeyName(1, "");
			this.imgType.Images.SetKeyName(2, "");
			this.imgType.Images.SetKeyName(3, "");
			this.imgType.Images.SetKeyName(4, "");
			// 
			// SyslogEntryForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(386, 281);
			this.Controls.Add(this.txtLog);
			this.Controls.Add(this.lblLog);
			this.Controls.Add(this.picPriority);
			this.Controls.Add(this.btnCopy);
			this.Controls.Add(this.txtHost);
			this.Controls.Add(this.txtFacility);
			this.Controls.Add(this.txtDate);
			this.Controls.Add(this.txtPriority);
			this.Controls.Add(this.txtMsg);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.lblHost);
			this.Controls.Add(this.lblType);
			this.Controls.Add(this.lblSource);
			this.Controls.Add(this.lblDate);
			this.Controls.Add(this.btnUp);
			this.Controls.Add(this.btnDown);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(394, 305);
			this.Name = "SyslogEntryForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Entry Properties";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.EntryForm_Closing);
			((System.ComponentModel.ISupportInitialize)(this.picPriority)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public ISyslogCtrl SyslogCtrl
		{
			set
			{
				// Setting null clears lst as well, which turns the up, down and copy buttons into
				// no-ops.
				syslogCtrl = value;
				if (syslogCtrl == null)
					lst = null;
				else
					lst = syslogCtrl.ListControl;
			}

			get
			{
				return syslogCtrl;
			}
		}

		public void Show(MyListItem itm)
		{
			// The form must be visible first, because Update returns early while it is hidden.
			this.Show();
			Update(itm);
		}

		public void Update(MyListItem itm)
		{
			// A hidden form is not refilled, so it can show stale data until the next Update while
			// visible.
			if (!this.Visible) return;

			try
			{
				SyslogEntry entry = itm.Entry;

				// This picks one of three icons by severity; for example, Warning uses image 1,
				// Error uses image 2, and any unlisted priority falls back to image 0.
				switch (entry.Priority)
				{
					case Priority.Debug:
					case Priority.Info:
						picPriority.Image = this.imgType.Images[0];
						break;
					case Priority.Notice:
					case Priority.Warning:
						picPriority.Image = this.imgType.Images[1];
						break;
					case Priority.Critical:
					case Priority.Alert:
					case Priority.Emergency:
					case Priority.Error:
						picPriority.Image = this.imgType.Images[2];
						break;
					default:
						picPriority.Image = this.imgType.Images[0];
						break;
				}

				DateTime dt = entry.DateTime;

				// This joins the short date and the long time, both in the current culture's
				// format.
				string dateTime = dt.ToShortDateString() + " " + dt.ToLongTimeString();

				txtHost.Text = entry.DisplayHost;
				// The log name is fixed text, not taken from the entry.
				txtLog.Text = "Syslog";
				txtPriority.Text = entry.Priority.ToString();
				txtDate.Text = dateTime;
				txtFacility.Text = entry.Facility.ToString();
				txtMsg.Text = entry.Message;
			}
			catch (Exception ex)
			{
				// Any failure, such as a null item, is reported to the user instead of being
				// thrown.
				CBMessageBox.Show(ex);
			}
		}

		private void btnUp_Click(object sender, EventArgs e)
		{
			if (lst == null) return;

			try
			{
				// Select the first item if there is no selection
				if (lst.Items.Count > 0  &&  lst.SelectedItems.Count == 0)
					lst.SelectItem(lst.Items[0]);


				if (lst.SelectedItems.Count == 0)
					return;

				// A selected row can hold no items; there is nothing to move from then.
				if (lst.SelectedItems[0].Items.Length == 0)
					return;

				MyListItem itm = lst.SelectedItems[0].Items[0] as MyListItem;

				if (itm == null)
					return;

				int i = lst.Items.IndexOf(itm);

				// This moves the selection one row up; for example, index 3 becomes index 2, and
				// at index 0 nothing changes.
				if (i > 0)
				{
					MyListItem i2 = lst.Items[i-1] as MyListItem;
					if (i2 != null)
					{
						lst.SelectedItems.Clear();
						lst.SelectedItems.Add(i2);

						lst.EnsureVisible(i2);
					}
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnDown_Click(object sender, EventArgs e)
		{
			if (lst == null) return;

			try
			{
				// Select the first item if there is no selection
				if (lst.Items.Count > 0  &&  lst.SelectedItems.Count == 0)
					lst.SelectItem(lst.Items[0]);


				if (lst.SelectedItems.Count == 0)
					return;

				if (lst.SelectedItems[0].Items.Length == 0)
					return;

				MyListItem itm = lst.SelectedItems[0].Items[0] as MyListItem;

				if (itm == null)
					return;

				int i = lst.Items.IndexOf(itm);

				// This moves the selection one row down; on the last row (index Count-1) nothing
				// changes.
				if (i < lst.Items.Count-1)
				{
					MyListItem i2 = lst.Items[i+1] as MyListItem;
					if (i2 != null)
					{
						lst.SelectedItems.Clear();
						lst.SelectedItems.Add(i2);

						lst.EnsureVisible(i2);
					}

				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnCopy_Click(object sender, EventArgs e)
		{
			if (lst == null) return;

			// The catch block swallows every exception, so the cursor is always reset below.
			this.Cursor = Cursors.WaitCursor;

			try
			{
				if (lst.SelectedItems.Count > 0  &&  lst.SelectedItems[0].Items.Length != 0)
				{
					MyListItem itm = lst.SelectedItems[0].Items[0] as MyListItem;

					// The clipboard gets the item's ToString text.
					if (itm != null)
						System.Windows.Forms.Clipboard.SetDataObject(itm.ToString());
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}

			this.Cursor = Cursors.Default;
		}

		private void EntryForm_Closing(object sender, CancelEventArgs e)
		{
			// Cancelling the close and hiding keeps this instance alive for the next Show.
			e.Cancel = true;
			this.Hide();
		}

		private void txtMsg_Enter(object sender, EventArgs e)
		{
			// This clears the selection when focus enters, so the whole read-only message is not
			// highlighted.
			txtMsg.SelectionLength = 0;
		}
	}
}
