/*
 * Draws a single line of text, "No results returned" by default, over a fill of its background
 * colour. Double buffering and ResizeRedraw repaint it without flicker whenever the size changes.
 */
#region using

using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

#endregion

namespace ServerManager.Lib.Forms
{
	public class EmptyReportCtrl : BaseNoFocusCtrl
	{
		private const int BUF_TOP = 20;

		public EmptyReportCtrl()
		{
			SetStyle(ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw
				| ControlStyles.AllPaintingInWmPaint
				| ControlStyles.DoubleBuffer, true);

			Text = "No results returned";

			Paint += new PaintEventHandler(OnPaint);
		}

		private void OnPaint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			using (SolidBrush brush = new SolidBrush(BackColor))
			{
				g.FillRectangle(brush, ClientRectangle);
			}

			// draw the text
			StringFormat format = new StringFormat();
			format.FormatFlags = StringFormatFlags.NoClip;
			using (SolidBrush brush = new SolidBrush(ForeColor))
			{
				// BUF_TOP is used for both x and y, so the text always starts 20 pixels in from
				// the top-left corner.
				g.DrawString(Text, Font, brush, BUF_TOP, BUF_TOP);
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue("No results returned")]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
				// The text is painted by OnPaint, so a new value needs an explicit Invalidate to
				// appear.
				Invalidate();
			}
		}

	} // EmptyReportCtrl

} // ServerManager.Lib.Forms
