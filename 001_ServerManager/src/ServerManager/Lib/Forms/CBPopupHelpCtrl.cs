using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EvriVio.Forms
{
	/// <summary>
	/// A small help icon beside a field. Clicking it (or pressing F1 on it) pops up a balloon with
	/// TitleText and MessageText, plus F1HelpText when that is set.
	/// </summary>
	public class CBPopupHelpCtrl : UserControl
	{
		private readonly ToolTip tip = new ToolTip();
		private string titleText = string.Empty;
		private string messageText = string.Empty;
		private string f1HelpText = string.Empty;

		public CBPopupHelpCtrl()
		{
			this.BackgroundImageLayout = ImageLayout.Center;
			this.Cursor = Cursors.Hand;
			this.Size = new Size(16, 16);
			tip.IsBalloon = true;
			tip.ToolTipIcon = ToolTipIcon.Info;
		}

		[DefaultValue("")]
		public string TitleText
		{
			get { return titleText; }
			set { titleText = value ?? string.Empty; }
		}

		[DefaultValue("")]
		public string MessageText
		{
			get { return messageText; }
			set { messageText = value ?? string.Empty; }
		}

		[DefaultValue("")]
		public string F1HelpText
		{
			get { return f1HelpText; }
			set { f1HelpText = value ?? string.Empty; }
		}

		/// <summary>The text the balloon shows: the message, then F1HelpText on its own line.</summary>
		public string PopupText
		{
			get
			{
				if (f1HelpText.Length == 0)
					return messageText;
				return messageText.Length == 0 ? f1HelpText : messageText + Environment.NewLine + f1HelpText;
			}
		}

		public void ShowPopup()
		{
			tip.ToolTipTitle = titleText;
			tip.Show(PopupText, this, Width / 2, Height / 2, 10000);
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			ShowPopup();
		}

		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			base.OnHelpRequested(hevent);
			ShowPopup();
			hevent.Handled = true;
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			tip.Hide(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				tip.Dispose();
			base.Dispose(disposing);
		}
	}
}
