/*
 * A Panel that can hold keyboard focus. It is a tab stop, takes focus on a mouse press and keeps
 * the arrow keys for itself. It repaints whenever focus or entry changes, so anything drawn from
 * the focus state stays current.
 */
#region using

using System;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Properties;

#endregion

namespace ServerManager.Lib.Forms
{
	public class CBPanel : Panel
	{
		public CBPanel()
		{
			this.SetStyle(ControlStyles.Selectable, true);
			this.TabStop = true;
		}

		/// <summary>
		/// Hiding the inherited setters with empty bodies makes assignments to AutoScaleDimensions
		/// and AutoScaleMode do nothing on this panel.
		/// </summary>
		public new SizeF AutoScaleDimensions
		{
			set
			{
				// do nothing
			}
		}

		public new AutoScaleMode AutoScaleMode
		{
			set
			{
				// do nothing
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.Focus();
			this.Invalidate();
			base.OnMouseDown(e);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Returning true for the four arrow keys sends them to the panel's own key events
			// instead of letting them move focus to another control.
			if ((keyData == Keys.Up)
				|| (keyData == Keys.Down)
				)
			{
				return true;
			}
			if ((keyData == Keys.Left)
				|| (keyData == Keys.Right)
				)
			{
				return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnEnter(EventArgs e)
		{
			this.Invalidate();
			base.OnEnter(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			this.Invalidate();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			this.Invalidate();
			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			this.Invalidate();
		}
	} // CBPanel

} // ServerManager.Lib.Forms
