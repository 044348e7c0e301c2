/*
 * A tree node for one schedule that holds the ScheduleCfg it shows, picks a Fixed or Range image,
 * and lists beneath it the templates, reports and auto configs that reference the schedule. A
 * rename writes a new ScheduleCfg to SchedulesDat. SynchronizePointerObject then reloads the
 * config by Id and updates the text, the image and any open properties view title. Delete, paste,
 * link and move go to the parent schedule group, which the node reaches by casting Parent, so the
 * node must sit under a ScheduleGroupTreeNode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Templates;
using System.Windows.Forms;
using ServerManager.Lib.Cfgs;

namespace ServerManager.Lib.TreeNodes {
    public class ScheduleTreeNode : BaseGroupAssignmentTreeNode, INameTreeNode, Forms.IDropDownTreeViewCtrlItem {

        /// <summary>
        /// SynchronizePointerObject replaces this reference with the copy stored in SchedulesDat;
        /// it is not edited in place.
        /// </summary>
        private ScheduleCfg cfg;
        public ScheduleTreeNode(IMainForm mainForm, ScheduleCfg cfg)
            : base(cfg.Dats, mainForm) {
            this.cfg = cfg;
            this.SetImage();
            this.Text = cfg.Name;

            // With a main form, a placeholder child gives the node an expander before its
            // referencing items are listed.
            if (mainForm != null) {
                Nodes.Add(new EmptyTreeNode(mainForm));
            }
        }

        public override BaseGroupAssignmentCfg BaseGroupAssignmentCfg {
            get {
                return cfg;
            }
        }

        public ScheduleCfg Cfg {
            get { return cfg; }
        }

        /// <summary>
        /// A match uses ScheduleCfg.Equals, so the result depends on that type's equality.
        /// </summary>
        public override bool IsRepresentativeOf(object obj) {
            return cfg.Equals(obj);
        }

        #region IDropDownTreeViewCtrlItem Members

        public object Value {
            get { return cfg; }
        }

        #endregion

        #region IScheduleTreeNode Members
        /// <summary>
        /// This throws if Parent is null or is not a ScheduleGroupTreeNode; Delete and Paste depend
        /// on it.
        /// </summary>
        public ScheduleGroupCfg ScheduleGroupCfg {
            get {
                return (ScheduleGroupCfg)((ScheduleGroupTreeNode)this.Parent).Cfg;
            }
        }
        #endregion

        #region IAfterLabelEdit Members

        /// <summary>
        /// The new label goes onto a copy of the config, which is then saved with SetItem. The
        /// node's own cfg and Text stay unchanged here until SynchronizePointerObject reloads them.
        /// </summary>
        public void AfterLabelEdit(NodeLabelEditEventArgs e) {
            ScheduleCfg newCfg = new ScheduleCfg(cfg);
            newCfg.Name = e.Label;

            cfg.Dats.SchedulesDat.SetItem(newCfg, true);
        }

        #endregion

        public override void CloseReferences() {
            this.mainForm.CloseDocumentView(cfg.PropertiesDocumentViewKey);
        }

        public override bool ViewProperties() {
            cfg.ViewProperties();
            return true;
        }

        public override void SynchronizePointerObject() {
            ScheduleCfg newCfg = cfg.Dats.SchedulesDat.GetItem(cfg.Id);
            // If the config is no longer in SchedulesDat, the node is left as it is.
            if (newCfg == null) return;

            this.cfg = newCfg;

            // Text is assigned only when the name has changed.
            if (this.Text != cfg.Name) this.Text = cfg.Name;
            SetImage();

            if (mainForm != null) {
                // Only an open SchedulePropertiesDocumentViewCtrl under this schedule's key gets
                // its title updated; any other result fails the as cast and is ignored.
                SchedulePropertiesDocumentViewCtrl ctrl = mainForm.GetDocumentView(this.cfg.PropertiesDocumentViewKey, false) as SchedulePropertiesDocumentViewCtrl;
                if (ctrl != null) {
                    ctrl.SetTitle(this.cfg);
                }
            }
        }

        #region IRefreshTreeNode Members

        /// <summary>
        /// Each kind of referencing item is refreshed separately through the base RefreshChildren,
        /// keyed by the tree node type that shows it.
        /// </summary>
        public override void RefreshChildren() {
            RefreshTemplateLinks();
            RefreshReportLinks();
            RefreshAutoConfigLinks();
        }

        private void RefreshTemplateLinks() {
            // Any item that is not a BasePkIdCfg becomes null through the as cast.
            IEnumerable<BasePkIdCfg> refParents = from i in cfg.Dats.TemplatesDat.GetReferencingItems(cfg)
                                               select i as BasePkIdCfg;
            RefreshChildren(typeof(TemplateTreeNode), refParents.ToList());
        }

        private void RefreshReportLinks() {
            IEnumerable<BasePkIdCfg> refParents = from i in cfg.Dats.ReportsDat.GetAllReferencingItems(cfg)
                                                  select i as BasePkIdCfg;
            RefreshChildren(typeof(ReportTreeNode), refParents.ToList());
        }

        private void RefreshAutoConfigLinks() {
            IEnumerable<BasePkIdCfg> refParents = from i in cfg.Dats.AutoConfigsDat.GetAllReferencingItems(cfg)
                                                  select i as BasePkIdCfg;
            RefreshChildren(typeof(AutoConfigTreeNode), refParents.ToList());
        }

        #endregion

        public override bool CommandClick(BarCommandLinkEventArgs e) {
            // The base class sees the command first; only commands it leaves unhandled reach the
            // switch, and unknown ones return false.
            if (base.CommandClick(e)) return true;

            switch (e.Command.FullName) {
                case "Edit.Copy":
                    this.Copy();
                    return true;
                case "Edit.Paste":
                    this.Paste();
                    return true;
                case "Edit.Delete":
                    this.Delete();
                    return true;

                default:
                    return false;
            }
        }

        public override void ShowPopupMenu() {
            List<BarCommandLink> commandLinks = new List<BarCommandLink>();

            commandLinks.Add(mainForm.GetBarButtonLink("Edit.Properties"));
            // If there's a schedule on the clipboard then show the paste command
            if (this.ShowPasteCommand()) commandLinks.Add(mainForm.GetBarButtonLink("Edit.Paste"));
            commandLinks.Add(mainForm.GetBarButtonLink("Edit.Rename"));
            commandLinks.Add(mainForm.GetBarButtonLink("Edit.Delete"));
            commandLinks.Add(mainForm.GetBarButtonLink("Edit.Copy"));

            mainForm.ShowPopup(commandLinks);
        }


        #region Clipboard methods

        /// <summary>
        /// Indicates if there is a Schedule on the clipboard
        /// </summary>
        private bool ShowPasteCommand() {
            // The empty DataObject fallback keeps GetData from being called when the clipboard has
            // no data object.
            ScheduleCfg cfg = (Clipboard.GetDataObject() ?? new DataObject()).GetData(typeof(ScheduleCfg)) as ScheduleCfg;
            return cfg != null;
        }

        /// <summary>
        /// Sets the current Schedule config to the clipboard
        /// </summary>
        private void Copy() {
            Clipboard.SetData(typeof(ScheduleCfg).ToString(), this.cfg);
        }


        #endregion

        private void Delete() {
            // The parent group's config, found by casting Parent, is passed together with this
            // schedule.
            new DeleteObjectHelper(this.cfg.Dats).DeleteSchedule(this.ScheduleGroupCfg, this.cfg);
        }

        private void Paste() {
            // Pasting onto a schedule pastes into its parent group.
            dats.Paste(this.ScheduleGroupCfg);
        }

        /// <summary>
        /// Dropping onto a schedule acts the same as dropping onto its parent group.
        /// </summary>
        public override void Link(BaseTreeNode srcTN) {
            ((BaseTreeNode)Parent).Link(srcTN);
            return;
        }

        public override void Move(BaseTreeNode srcTN) {
            ((BaseTreeNode)Parent).Move(srcTN);
        }

        private void SetImage() {
            // Fixed is the default, so any type other than Fixed or Range gets the fixed image.
            int imageKey = (int)ImageTreeView.ImageIndexType.FixedScheduleObject;
            switch (cfg.Type) {
                case ScheduleTypes.Fixed:
                    imageKey = (int)ImageTreeView.ImageIndexType.FixedScheduleObject;
                    break;
                case ScheduleTypes.Range:
                    imageKey = (int)ImageTreeView.ImageIndexType.RangeScheduleObject;
                    break;
            }
            // The image indexes are written only when the chosen image differs from the current
            // one.
            if (ImageIndex != imageKey) {
                SelectedImageIndex = ImageIndex = imageKey;
            }
        }
    }
}
