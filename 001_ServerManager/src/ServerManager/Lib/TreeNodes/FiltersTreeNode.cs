/*
 * The top-level filters node is built on the filter group with Id 0 from the given Dats and gets
 * its own filters image.
 */
using System.Collections.Generic;
using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;

namespace ServerManager.Lib.TreeNodes {
    public class FiltersTreeNode : FilterGroupTreeNode {
        public FiltersTreeNode(Dats dats, IMainForm mainForm) :
            base(mainForm, (FilterGroupCfg)dats.FilterGroupsDat.GetItem(0)) {
            SelectedImageIndex = ImageIndex = (int)ImageTreeView.ImageIndexType.Filters;
        }

        /// <summary>
        /// The root filter group cannot be renamed.
        /// </summary>
        public override bool SupportsLabelEdit() { return false; }

        /// <summary>
        /// The root menu lists the inherited new-object command, new group, paste only when
        /// ShowPasteCommand allows it, and export, in that order.
        /// </summary>
        public override void ShowPopupMenu() {
            List<BarCommandLink> commandLinks = new List<BarCommandLink>();
            commandLinks.Add(mainForm.GetBarButtonLink(this.NewObjectToolbarName));
            commandLinks.Add(mainForm.GetBarButtonLink("File.NewGroup"));
            if (this.ShowPasteCommand) commandLinks.Add(mainForm.GetBarButtonLink("Edit.Paste"));
            commandLinks.Add(mainForm.GetBarButtonLink("File.Export"));
            mainForm.ShowPopup(commandLinks);
        }

    }
}
