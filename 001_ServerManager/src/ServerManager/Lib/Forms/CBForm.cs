using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
	/// <summary>
	/// Base of the program's forms: switches the wait cursor and keeps the form's settings (see
	/// CBForm.Settings.cs).
	/// </summary>
	public partial class CBForm : Form
	{
		/// <summary>
		/// Returns true only if this call changed a default cursor to the wait cursor. Refresh
		/// makes the new cursor show before the caller starts blocking work.
		/// </summary>
		public bool SetWaitCursor()
		{
			bool b = this.Cursor == Cursors.Default;
			if (b)
				this.Cursor = Cursors.WaitCursor;
			this.Refresh();
			return b;
		}

		public void SetDefaultCursor()
		{
			if (this.Cursor != Cursors.Default)
				this.Cursor = Cursors.Default;
		}
	}
}
