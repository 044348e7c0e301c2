using System.Drawing;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Forms
{
	/// <summary>
	/// Base of the views that live in a tabbed MDI window (document or tool window) and can be
	/// taken out of it into a DetachedForm of their own.
	/// </summary>
	public class BaseDetachableCtrl : CBCtrl
	{
		protected Dats dats;

		/// <summary>The configuration of the service the view shows; null for views of local files.</summary>
		public Dats Dats { get { return dats; } }

		/// <summary>
		/// Called when the window holding the view closes; e is null when the view closes from its
		/// DetachedForm. Setting e.Cancel keeps the window open. The base closes the nested views.
		/// </summary>
		public virtual void Close(TabbedMdiWindowClosingEventArgs e)
		{
			base.Close();
		}

		/// <summary>True when this view or one of its controls has the keyboard focus.</summary>
		public bool IsFocused()
		{
			return this.ContainsFocus;
		}

		/// <summary>Called when the DetachedForm holding the view is activated.</summary>
		public virtual void OnActivated()
		{
		}

		/// <summary>Detaches the view at the place and size it has on screen now.</summary>
		public virtual DetachedForm Detach()
		{
			TabbedMdiWindow window = this.Parent as TabbedMdiWindow;
			string text = window != null ? window.Text : this.Text;
			return Detach(text, this.PointToScreen(Point.Empty), this.Size);
		}

		/// <summary>
		/// Takes the view out of its window before that window is closed, then shows it in a new
		/// DetachedForm under the window's key.
		/// </summary>
		public virtual DetachedForm Detach(string text, Point pt, Size size)
		{
			TabbedMdiWindow window = this.Parent as TabbedMdiWindow;
			string key = this.Name;
			if (window != null)
			{
				key = window.Key;
				window.Controls.Remove(this);
				window.Close();
			}
			DetachedForm form = new DetachedForm(dats, key, pt, size, text, this);
			form.Show();
			return form;
		}
	}
}
