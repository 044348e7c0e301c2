using System.Windows.Forms;

namespace ServerManager.Lib.TreeNodes {
	/// <summary>
	/// A tree node whose label is its object's name: renaming the label renames and saves the object.
	/// </summary>
	public interface INameTreeNode {
		bool SupportsLabelEdit();
		void AfterLabelEdit(NodeLabelEditEventArgs e);
	}
}
