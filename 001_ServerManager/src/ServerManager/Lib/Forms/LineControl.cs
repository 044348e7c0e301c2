using System.Drawing;
using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
	/// <summary>
	/// An etched horizontal line that separates a form's body from its buttons.
	/// </summary>
	public class LineControl : Control
	{
		public LineControl()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.Selectable, false);
			TabStop = false;
		}

		protected override Size DefaultSize
		{
			get { return new Size(100, 2); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int y = (Height - 2) / 2;
			e.Graphics.DrawLine(SystemPens.ControlDark, 0, y, Width - 1, y);
			e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, y + 1, Width - 1, y + 1);
		}
	}
}
