/*
 * Label that, while the mouse is over it, uses HoverColor and an underlined copy of its parent's
 * font. On leave it returns to the system control-text color and the parent's font. A parent must
 * exist when the mouse enters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
	/// <summary>
	/// Summary description for CBLinkLabel.
	/// </summary>
	public class CBLinkLabel : Label
	{
		private Color hoverColor = Color.Black;

		public CBLinkLabel()
		{
			MouseEnter += new EventHandler(MyMouseEnter);
			MouseLeave += new EventHandler(MyMouseLeave);
		}

		[DefaultValue(typeof (Color), "Color.Black")]
		public Color HoverColor
		{
			get { return hoverColor; }
			set
			{
				hoverColor = value;
				this.Invalidate();
			}
		}

		public void MyMouseEnter(object sender, EventArgs e)
		{
			ForeColor = hoverColor;
			Font = new Font(Parent.Font, FontStyle.Underline);
		}

		public void MyMouseLeave(object sender, EventArgs e)
		{
			ForeColor = SystemColors.ControlText;
			Font = Parent.Font;
		}
	}
}
