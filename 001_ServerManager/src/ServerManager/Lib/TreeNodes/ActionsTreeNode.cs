/*
 * The root of the action tree is the group that ActionGroupsDat.GetItem(0) returns. It cannot be
 * renamed, and its popup offers new object, new group and, when pasting applies, paste.
 */
using System.Collections.Generic;

using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;

namespace ServerManager.Lib.TreeNodes
{
	public class ActionsTreeNode: ActionGroupTreeNode
	{
		public ActionsTreeNode(Dats dats, IMainForm mainForm)
		: base(mainForm, (ActionGroupCfg) dats.ActionGroupsDat.GetItem(0))
		{
			this.SelectedImageIndex = this.ImageIndex = 16;
		}

		public override bool SupportsLabelEdit()
		{
			return (false);
		}

		public override void ShowPopupMenu()
		{
			List<BarCommandLink> barCommandLinks = new List<BarCommandLink>();
			barCommandLinks.Add(this.mainForm.GetBarButtonLink(this.NewObjectToolbarName));
			barCommandLinks.Add(this.mainForm.GetBarButtonLink("File.NewGroup"));
			if (this.ShowPasteCommand)
				barCommandLinks.Add(mainForm.GetBarButtonLink("Edit.Paste"));

			this.mainForm.ShowPopup(barCommandLinks);
		}
	}
}
