/*
 * Tree node for a group of action configurations, supplying its group base class with the
 * action-specific parts: factories for child group and action nodes, the group and action data
 * sets, and clipboard, delete, link, move and paste handling. Link and Move hand off to the base
 * class when source and target share a dats Id; otherwise they copy the dropped action into this
 * node's dats and assign it to this group. Paste refuses a clipboard holding an action group.
 */
namespace ServerManager.Lib.TreeNodes
{
    using ServerManager.Lib;
    using ServerManager.Lib.Actions;
    using ServerManager.Lib.Cfgs;
    using ServerManager.Lib.Dat;
    using ServerManager.Lib.Groups;
    using ServerManager.Lib.Properties;
    using System;
    using System.Windows.Forms;

    public class ActionGroupTreeNode : BaseGroupTreeNode
    {
        public ActionGroupTreeNode(IMainForm mainForm, ActionGroupCfg cfg) : base(mainForm, cfg)
        {
            // Selected and unselected images use the same index, so the icon does not change on
            // selection.
            this.SelectedImageIndex = this.ImageIndex = 0xf;
        }

        protected override BaseGroupTreeNode CreateObjectGroupTreeNode(IMainForm mainForm, BaseGroupCfg groupCfg)
        {
            return new ActionGroupTreeNode(mainForm, (ActionGroupCfg) groupCfg);
        }

        protected override BaseTreeNode CreateObjectTreeNode(IMainForm mainForm, BaseTreeNode sourceTN)
        {
            return new ActionTreeNode(mainForm, ((ActionTreeNode) sourceTN).Cfg);
        }

        protected override BaseTreeNode CreateObjectTreeNode(IMainForm mainForm, BasePkIdCfg cfg)
        {
            return new ActionTreeNode(mainForm, (ActionCfg) cfg);
        }

        protected override void Copy()
        {
            Clipboard.SetData(typeof(ActionGroupCfg).ToString(), this.cfg);
        }

        protected override void Delete()
        {
            // A group with Id 0 is refused with an exception naming the node's text instead of
            // being passed to the delete helper.
            if (this.cfg.Id == 0)
            {
                throw new Exception(string.Format("The '{0}' node cannot be deleted.", this.Text));
            }
            new DeleteObjectHelper(this.dats).DeleteGroup((ActionGroupCfg) this.cfg);
        }

        public override void Link(BaseTreeNode srcTN)
        {
            // Matching dats Ids mean both nodes belong to the same data set, so the base class's
            // linking applies unchanged.
            if (srcTN.Dats.Id == this.dats.Id)
            {
                base.Link(srcTN);
            }
            else
            {
                // Across data sets only action nodes are accepted; any other node type is ignored
                // without an error.
                ActionTreeNode node = srcTN as ActionTreeNode;
                if (node != null)
                {
                    ActionCfg actionCfg = new ActionCfg(this.dats, node.Cfg, true);
                    // The copy's group assignment is moved from group 0 to this group's Id before
                    // it is stored.
                    actionCfg.GroupAssignmentsCfg.MoveGroup(0, this.cfg.Id);
                    this.dats.ActionsDat.SetItem(actionCfg, true);
                    // Expanding shows the newly stored action under this group.
                    if (!base.Expanded)
                    {
                        base.Expand();
                    }
                }
            }
        }

        public override void Move(BaseTreeNode srcTN)
        {
            // Across data sets Move runs the same steps as Link, so the source action is copied
            // and stays where it was.
            if (srcTN.Dats.Id == this.dats.Id)
            {
                base.Move(srcTN);
            }
            else
            {
                ActionTreeNode node = srcTN as ActionTreeNode;
                if (node != null)
                {
                    ActionCfg actionCfg = new ActionCfg(this.dats, node.Cfg, true);
                    actionCfg.GroupAssignmentsCfg.MoveGroup(0, this.cfg.Id);
                    this.dats.ActionsDat.SetItem(actionCfg, true);
                    if (!base.Expanded)
                    {
                        base.Expand();
                    }
                }
            }
        }

        protected override void Paste()
        {
            // An action group on the clipboard throws here, before the data set's Paste is
            // reached.
            if (Clipboard.GetData(typeof(ActionGroupCfg).ToString()) is ActionGroupCfg)
            {
                throw new Exception(Resources.POPUP_UNABLE_PASTE_GROUP_OF_SAME_TYPE);
            }
            // Expansion happens only when the data set's Paste returns true.
            if (this.dats.Paste((ActionGroupCfg) this.cfg) && !base.Expanded)
            {
                base.Expand();
            }
        }

        protected override BaseGroupsDat GroupsDat
        {
            get
            {
                return this.cfg.Dats.ActionGroupsDat;
            }
        }

        protected override BaseGroupAssignmentsDat ObjectDat
        {
            get
            {
                return this.cfg.Dats.ActionsDat;
            }
        }

        protected override string NewObjectToolbarName
        {
            get
            {
                return "File.NewAction";
            }
        }

        protected override Type ObjectTreeNodeType
        {
            get
            {
                return typeof(ActionTreeNode);
            }
        }

        protected override Type ParentObjectTreeNodeType
        {
            get
            {
                return typeof(ActionGroupTreeNode);
            }
        }

        protected override bool ShowPasteCommand
        {
            get
            {
                // An empty DataObject stands in when the clipboard has no data object, so GetData
                // yields null and the command stays hidden.
                return (Clipboard.GetDataObject() ?? new DataObject()).GetData(typeof(ActionCfg)) is ActionCfg;
            }
        }
    }
}
