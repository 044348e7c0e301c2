/*
 * A tree node for a schedule group, giving BaseGroupTreeNode the schedule-specific node factories,
 * data stores and command name it uses to build and manage children. Schedules come from
 * SchedulesDat and subgroups from ScheduleGroupsDat of the group's Dats. A drop from the same Dats
 * goes to the base class. A schedule dropped from another Dats is copied into this Dats and
 * assigned to this group.
 */
using System;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Schedules;
using System.Windows.Forms;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Cfgs;

namespace ServerManager.Lib.TreeNodes {
    public class ScheduleGroupTreeNode : BaseGroupTreeNode {
        public ScheduleGroupTreeNode(IMainForm mainForm, ScheduleGroupCfg cfg)
            : base(mainForm, cfg) {
            SelectedImageIndex = ImageIndex = (int)ImageTreeView.ImageIndexType.ScheduleGroup;
        }

        /// <summary>
        /// The new node wraps the same ScheduleCfg as the source node; the cast throws if sourceTN
        /// is not a ScheduleTreeNode.
        /// </summary>
        protected override BaseTreeNode CreateObjectTreeNode(IMainForm mainForm, BaseTreeNode sourceTN) {
            return new ScheduleTreeNode(mainForm, ((ScheduleTreeNode)sourceTN).Cfg);
        }

        protected override BaseTreeNode CreateObjectTreeNode(IMainForm mainForm, BasePkIdCfg cfg) {
            return new ScheduleTreeNode(mainForm, (ScheduleCfg)cfg);
        }

        protected override BaseGroupTreeNode CreateObjectGroupTreeNode(IMainForm mainForm, BaseGroupCfg groupCfg) {
            return new ScheduleGroupTreeNode(mainForm, (ScheduleGroupCfg)groupCfg);
        }

        protected override BaseGroupsDat GroupsDat { get { return this.cfg.Dats.ScheduleGroupsDat; } }

        protected override BaseGroupAssignmentsDat ObjectDat { get { return this.cfg.Dats.SchedulesDat; } }

        protected override string NewObjectToolbarName { get { return "File.NewSchedule"; } }

        protected override Type ObjectTreeNodeType { get { return typeof(ScheduleTreeNode); } }

        protected override Type ParentObjectTreeNodeType { get { return typeof(ScheduleGroupTreeNode); } }

        /// <summary>
        /// True when the clipboard yields a ScheduleCfg; if there is no clipboard object, the empty
        /// DataObject fallback keeps GetData from being called on null.
        /// </summary>
        protected override bool ShowPasteCommand {
            get {
                ScheduleCfg cfg = (Clipboard.GetDataObject() ?? new DataObject()).GetData(typeof(global::ServerManager.Lib.Schedules.ScheduleCfg)) as ScheduleCfg;
                return cfg != null;
            }
        }

        /// <summary>
        /// The group config is stored under its type name as the clipboard format.
        /// </summary>
        protected override void Copy() {
            Clipboard.SetData(typeof(ScheduleGroupCfg).ToString(), this.cfg);
        }

        protected override void Delete() {
            // Group Id 0 is the root group that SchedulesTreeNode displays, so it cannot be
            // deleted.
            if (cfg.Id == 0) throw new Exception(string.Format("The '{0}' node cannot be deleted.", Text));

            new DeleteObjectHelper(this.dats).DeleteGroup((ScheduleGroupCfg)cfg);
        }

        protected override void Paste() {
            // If a schedule group is on the clipboard, an error is raised before any paste is
            // attempted.
            ScheduleGroupCfg cfg = Clipboard.GetData(typeof(ScheduleGroupCfg).ToString()) as ScheduleGroupCfg;
            if (cfg != null) {
                throw new Exception(Resources.POPUP_UNABLE_PASTE_GROUP_OF_SAME_TYPE);
            }

            // The node expands only when Dats.Paste reports that something was pasted.
            if (this.dats.Paste((ScheduleGroupCfg)this.cfg) && !this.Expanded) this.Expand();
        }

        public override void Link(BaseTreeNode srcTN) {
            // When both nodes share a Dats Id, the base class handles the link inside one data
            // set.
            if (srcTN.Dats.Id == dats.Id) {
                base.Link(srcTN);
            } else {
                ScheduleTreeNode scheduleTN = srcTN as ScheduleTreeNode;
                if (scheduleTN != null) {
                    // From another Dats, a copy is built in this Dats, its assignment is moved
                    // from group 0 to this group's Id, and the copy is saved.
                    ScheduleCfg scheduleCfg = new ScheduleCfg(this.dats, scheduleTN.Cfg, true);
                    scheduleCfg.GroupAssignmentsCfg.MoveGroup(0, cfg.Id);
                    dats.SchedulesDat.SetItem(scheduleCfg, true);
                    if (!Expanded) Expand();
                }
            }
        }

        /// <summary>
        /// Takes the same two paths as Link, including the copy into this Dats when the source
        /// belongs to another data set.
        /// </summary>
        public override void Move(BaseTreeNode srcTN) {
            if (srcTN.Dats.Id == dats.Id) {
                base.Move(srcTN);
            } else {
                ScheduleTreeNode scheduleTN = srcTN as ScheduleTreeNode;
                if (scheduleTN != null) {
                    ScheduleCfg scheduleCfg = new ScheduleCfg(this.dats, scheduleTN.Cfg, true);
                    scheduleCfg.GroupAssignmentsCfg.MoveGroup(0, cfg.Id);
                    dats.SchedulesDat.SetItem(scheduleCfg, true);
                    if (!Expanded) Expand();
                }
            }
        }

    }
}
