using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
	/// <summary>
	/// Tree view that paints through a back buffer, so it does not flicker while nodes are
	/// expanded or refreshed.
	/// </summary>
	public class CBFlickerFreeTreeView : TreeView
	{
		public CBFlickerFreeTreeView()
		{
			this.DoubleBuffered = true;
		}
	}
}
