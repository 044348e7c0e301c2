using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Actions.MessageBox
{
	/// <summary>
	/// The one window that shows the message box alerts. Each alert is kept; the window shows one
	/// at a time in the alert's own font, colours and icon, with Previous and Next to page through
	/// them. A new alert is shown at once. Closing the window only hides it and drops the alerts.
	/// </summary>
	public class MessageBoxForm : CBForm
	{
		private class Message
		{
			public string ServerName;
			public string Text;
			public string Title;
			public MessageBoxIcon Icon;
			public Font Font;
			public Color ForeColor;
			public Color BackColor;
			public string Source;
		}

		private readonly List<Message> messages = new List<Message>();
		private int current = -1;

		private readonly PictureBox pic = new PictureBox();
		private readonly Label lblTitle = new Label();
		private readonly TextBox txt = new TextBox();
		private readonly Label lblSource = new Label();
		private readonly Label lblPosition = new Label();
		private readonly Button btnPrevious = new Button();
		private readonly Button btnNext = new Button();
		private readonly Button btnClose = new Button();

		public MessageBoxForm()
		{
			this.SuspendLayout();
			this.pic.Location = new Point(12, 12);
			this.pic.Size = new Size(32, 32);
			this.pic.SizeMode = PictureBoxSizeMode.CenterImage;
			this.lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblTitle.Location = new Point(52, 12);
			this.lblTitle.Size = new Size(368, 32);
			this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
			this.lblTitle.Font = new Font(this.Font, FontStyle.Bold);
			this.txt.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.txt.Location = new Point(12, 52);
			this.txt.Multiline = true;
			this.txt.ReadOnly = true;
			this.txt.ScrollBars = ScrollBars.Vertical;
			this.txt.Size = new Size(408, 160);
			this.txt.TabIndex = 0;
			this.lblSource.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lblSource.Location = new Point(12, 216);
			this.lblSource.Size = new Size(408, 16);
			this.lblPosition.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.lblPosition.Location = new Point(12, 244);
			this.lblPosition.Size = new Size(96, 23);
			this.lblPosition.TextAlign = ContentAlignment.MiddleLeft;
			this.btnPrevious.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnPrevious.Location = new Point(180, 244);
			this.btnPrevious.Size = new Size(75, 23);
			this.btnPrevious.TabIndex = 1;
			this.btnPrevious.Text = "&Previous";
			this.btnPrevious.Click += delegate { ShowMessage(current - 1); };
			this.btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnNext.Location = new Point(263, 244);
			this.btnNext.Size = new Size(75, 23);
			this.btnNext.TabIndex = 2;
			this.btnNext.Text = "&Next";
			this.btnNext.Click += delegate { ShowMessage(current + 1); };
			this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnClose.Location = new Point(346, 244);
			this.btnClose.Size = new Size(75, 23);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "&Close";
			this.btnClose.Click += delegate { Close(); };
			this.AcceptButton = this.btnClose;
			this.CancelButton = this.btnClose;
			this.ClientSize = new Size(432, 279);
			this.Controls.AddRange(new Control[] { pic, lblTitle, txt, lblSource, lblPosition, btnPrevious, btnNext, btnClose });
			this.MinimumSize = new Size(320, 200);
			this.Name = "MessageBoxForm";
			this.ShowInTaskbar = true;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		/// <summary>Keeps the alert and shows it.</summary>
		public void AddMessage(string serverName, string message, string title, MessageBoxIcon icon,
			Font font, Color foreColor, Color backColor, string source)
		{
			if (InvokeRequired)
			{
				Invoke(new Action(() => AddMessage(serverName, message, title, icon, font, foreColor, backColor, source)));
				return;
			}
			messages.Add(new Message
			{
				ServerName = serverName,
				Text = message,
				Title = title,
				Icon = icon,
				Font = font,
				ForeColor = foreColor,
				BackColor = backColor,
				Source = source
			});
			ShowMessage(messages.Count - 1);
		}

		/// <summary>Shows the alert at index (kept within the list).</summary>
		private void ShowMessage(int index)
		{
			if (messages.Count == 0)
			{
				current = -1;
				txt.Text = lblTitle.Text = lblSource.Text = lblPosition.Text = string.Empty;
				pic.Image = null;
				btnPrevious.Enabled = btnNext.Enabled = false;
				return;
			}
			current = Math.Max(0, Math.Min(index, messages.Count - 1));
			Message m = messages[current];
			this.Text = string.IsNullOrEmpty(m.ServerName) ? m.Title : string.Format("{0} - {1}", m.ServerName, m.Title);
			lblTitle.Text = m.Title;
			txt.Text = m.Text;
			if (m.Font != null)
				txt.Font = m.Font;
			txt.ForeColor = m.ForeColor.IsEmpty ? SystemColors.WindowText : m.ForeColor;
			txt.BackColor = m.BackColor.IsEmpty ? SystemColors.Window : m.BackColor;
			pic.Image = GetIcon(m.Icon);
			lblSource.Text = m.Source ?? string.Empty;
			lblPosition.Text = string.Format("{0} of {1}", current + 1, messages.Count);
			btnPrevious.Enabled = current > 0;
			btnNext.Enabled = current < messages.Count - 1;
		}

		private static Image GetIcon(MessageBoxIcon icon)
		{
			switch (icon)
			{
				case MessageBoxIcon.Hand:
					return SystemIcons.Error.ToBitmap();
				case MessageBoxIcon.Exclamation:
					return SystemIcons.Warning.ToBitmap();
				case MessageBoxIcon.Question:
					return SystemIcons.Question.ToBitmap();
				case MessageBoxIcon.Asterisk:
					return SystemIcons.Information.ToBitmap();
				default:
					return null;
			}
		}

		/// <summary>The window is reused: closing hides it and drops the alerts it held.</summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				messages.Clear();
				ShowMessage(-1);
				Hide();
			}
			base.OnFormClosing(e);
		}
	}
}
