/*
 * The top-level schedules node is built on the schedule group with Id 0 from the given Dats, gets
 * its own image and cannot be renamed.
 */
using System.Collections.Generic;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;

namespace ServerManager.Lib.TreeNodes {
    public class SchedulesTreeNode : ScheduleGroupTreeNode {
        public SchedulesTreeNode(Dats dats, IMainForm mainForm) :
            base(mainForm, (ScheduleGroupCfg)dats.ScheduleGroupsDat.GetItem(0)) {
            SelectedImageIndex = ImageIndex = (int)ImageTreeView.ImageIndexType.Schedules;
        }

        public override bool SupportsLabelEdit() { return false; }

        /// <summary>
        /// The root menu offers new schedule, new group, and paste only when a ScheduleCfg is on
        /// the clipboard; unlike FiltersTreeNode it has no export.
        /// </summary>
        public override void ShowPopupMenu() {
            List<BarCommandLink> commandLinks = new List<BarCommandLink>();
            commandLinks.Add(mainForm.GetBarButtonLink(this.NewObjectToolbarName));
            commandLinks.Add(mainForm.GetBarButtonLink("File.NewGroup"));
            if (this.ShowPasteCommand) commandLinks.Add(mainForm.GetBarButtonLink("Edit.Paste"));
            mainForm.ShowPopup(commandLinks);
        }

    }
}
