using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using BinaryComponents.SuperList;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Views.EventLogs
{
	/// <summary>
	/// Properties of the selected event log entry; the up/down buttons step through the list of
	/// the view it was shown from. Laid out like the syslog entry form.
	/// </summary>
	public class EventLogEntryForm : CBToolWindowForm
	{
		private IEventLogCtrl eventLogCtrl = null;
		private ListControl lst = null;
		private PictureBox picLevel;
		private CBTextBox txtHost;
		private CBTextBox txtLog;
		private CBTextBox txtLevel;
		private CBTextBox txtDate;
		private CBTextBox txtSource;
		private CBTextBox txtCategory;
		private CBTextBox txtEventId;
		private CBTextBox txtUser;
		private CBTextBox txtMsg;
		private CBTextBox txtData;
		private Button btnUp;
		private Button btnDown;
		private Button btnCopy;

		public EventLogEntryForm()
		{
			InitializeComponent();

			try
			{
				// If the saved font preference can't be read, the default font stays.
				Font font = Dat.UserPreferencesDat.EventLogFont;
				if (font != null)
				{
					txtMsg.Font = font;
				}
			}
			catch (Exception) {}
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			string[] captions = { "Computer:", "Log Name:", "Level:", "Time:", "Source:", "Category:", "Event ID:", "User:" };
			CBTextBox[] boxes = new CBTextBox[captions.Length];
			for (int i = 0; i < captions.Length; i++)
			{
				Label lbl = new Label();
				lbl.AutoSize = true;
				lbl.Location = new Point(8, 8 + i * 24);
				lbl.Text = captions[i];
				this.Controls.Add(lbl);

				boxes[i] = new CBTextBox();
				boxes[i].BorderStyle = BorderStyle.None;
				boxes[i].ReadOnly = true;
				boxes[i].Location = new Point(96, 8 + i * 24);
				boxes[i].Size = new Size(216, 13);
				this.Controls.Add(boxes[i]);
			}
			this.txtHost = boxes[0];
			this.txtLog = boxes[1];
			this.txtLevel = boxes[2];
			this.txtDate = boxes[3];
			this.txtSource = boxes[4];
			this.txtCategory = boxes[5];
			this.txtEventId = boxes[6];
			this.txtUser = boxes[7];
			this.txtLevel.Location = new Point(120, 56);
			this.txtLevel.Size = new Size(192, 13);

			this.picLevel = new PictureBox();
			this.picLevel.Location = new Point(96, 55);
			this.picLevel.Size = new Size(18, 18);
			this.Controls.Add(this.picLevel);

			Label lblMessage = new Label();
			lblMessage.AutoSize = true;
			lblMessage.Location = new Point(8, 200);
			lblMessage.Text = "Message:";
			this.Controls.Add(lblMessage);

			this.txtMsg = new CBTextBox();
			this.txtMsg.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.txtMsg.BackColor = SystemColors.Window;
			this.txtMsg.Location = new Point(8, 216);
			this.txtMsg.Multiline = true;
			this.txtMsg.ReadOnly = true;
			this.txtMsg.ScrollBars = ScrollBars.Vertical;
			this.txtMsg.Size = new Size(368, 128);
			this.txtMsg.Enter += new EventHandler(this.txtMsg_Enter);
			this.Controls.Add(this.txtMsg);

			Label lblData = new Label();
			lblData.AutoSize = true;
			lblData.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			lblData.Location = new Point(8, 352);
			lblData.Text = "Data:";
			this.Controls.Add(lblData);

			this.txtData = new CBTextBox();
			this.txtData.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.txtData.BackColor = SystemColors.Window;
			this.txtData.Font = new Font(FontFamily.GenericMonospace, 8.25F);
			this.txtData.Location = new Point(8, 368);
			this.txtData.Multiline = true;
			this.txtData.ReadOnly = true;
			this.txtData.ScrollBars = ScrollBars.Vertical;
			this.txtData.Size = new Size(368, 72);
			this.Controls.Add(this.txtData);

			this.btnUp = NewButton(Resources.up, 8, this.btnUp_Click);
			this.btnDown = NewButton(Resources.down, 48, this.btnDown_Click);
			this.btnCopy = NewButton(Resources.copy, 88, this.btnCopy_Click);

			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.ClientSize = new Size(386, 449);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(394, 473);
			this.Name = "EventLogEntryForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.Text = "Entry Properties";
			this.Closing += new CancelEventHandler(this.EntryForm_Closing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private Button NewButton(Image image, int top, EventHandler click)
		{
			Button btn = new Button();
			btn.Image = image;
			btn.Location = new Point(344, top);
			btn.Size = new Size(32, 32);
			btn.Click += click;
			this.Controls.Add(btn);
			return btn;
		}

		/// <summary>
		/// Caches the view's list so the step and copy buttons work on it; a null view turns those
		/// buttons into no-ops.
		/// </summary>
		public IEventLogCtrl EventLogCtrl
		{
			set
			{
				eventLogCtrl = value;
				lst = eventLogCtrl == null ? null : eventLogCtrl.ListControl;
			}
			get { return eventLogCtrl; }
		}

		/// <summary>
		/// Shows the form first because Update does nothing while the form is hidden.
		/// </summary>
		public void Show(MyListItem itm)
		{
			this.Show();
			Update(itm);
		}

		public void Update(MyListItem itm)
		{
			// A hidden form ignores updates and so keeps the last entry it showed.
			if (!this.Visible) return;

			try
			{
				CBEventLogEntry entry = itm.Entry;

				switch (entry.Level)
				{
					case EventLogEntryType.Error: picLevel.Image = Resources.critical_alpha; break;
					case EventLogEntryType.Warning: picLevel.Image = Resources.warning_alpha; break;
					case EventLogEntryType.Information: picLevel.Image = Resources.information_alpha; break;
					case EventLogEntryType.SuccessAudit: picLevel.Image = Resources.audit_success; break;
					case EventLogEntryType.FailureAudit: picLevel.Image = Resources.audit_failure; break;
					default: picLevel.Image = null; break;
				}

				DateTime dt = entry.DateTime;

				txtHost.Text = entry.DisplayHost;
				txtLog.Text = itm.Log;
				txtLevel.Text = entry.Level.ToString();
				txtDate.Text = dt.ToShortDateString() + " " + dt.ToLongTimeString();
				txtSource.Text = entry.Source;
				txtCategory.Text = entry.Category;
				txtEventId.Text = entry.EventId.ToString();
				txtUser.Text = entry.User;
				txtMsg.Text = entry.Message;
				txtData.Text = entry.DataToString();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Moves the selection one row up (step -1) or down (step 1); nothing at either end.
		/// </summary>
		private void Step(int step)
		{
			if (lst == null) return;

			try
			{
				// Select the first item if there is no selection
				if (lst.Items.Count > 0 && lst.SelectedItems.Count == 0)
					lst.SelectItem(lst.Items[0]);

				if (lst.SelectedItems.Count == 0 || lst.SelectedItems[0].Items.Length == 0)
					return;

				MyListItem itm = lst.SelectedItems[0].Items[0] as MyListItem;
				if (itm == null)
					return;

				int i = lst.Items.IndexOf(itm) + step;
				if (i >= 0 && i < lst.Items.Count)
				{
					MyListItem targetItem = lst.Items[i] as MyListItem;
					if (targetItem != null)
					{
						lst.SelectedItems.Clear();
						lst.SelectedItems.Add(targetItem);
						lst.EnsureVisible(targetItem);
					}
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnUp_Click(object sender, EventArgs e)
		{
			Step(-1);
		}

		private void btnDown_Click(object sender, EventArgs e)
		{
			Step(1);
		}

		private void btnCopy_Click(object sender, EventArgs e)
		{
			if (lst == null) return;

			this.Cursor = Cursors.WaitCursor;
			try
			{
				if (lst.SelectedItems.Count > 0 && lst.SelectedItems[0].Items.Length != 0)
				{
					MyListItem itm = lst.SelectedItems[0].Items[0] as MyListItem;
					if (itm != null)
						Clipboard.SetDataObject(itm.ToString());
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
			// Closing only hides the form, so the same instance and its list can be shown again.
			e.Cancel = true;
			this.Hide();
		}

		private void txtMsg_Enter(object sender, EventArgs e)
		{
			txtMsg.SelectionLength = 0;
		}
	}
}
