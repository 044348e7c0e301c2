/*
 * Shows configuration groups as folder nodes in a WinForms tree. The nodes are backed by a group
 * data store and an item-assignment data store. BaseGroupTreeNode keeps one group config and fills
 * its children in RefreshChildren: first subgroups, then assigned items, each batch sorted by
 * text. It also handles drops: Link adds the dragged item to this group, and Move reassigns an
 * item or reparents a group, saving through the data store before the visual node moves.
 * AutoConfigGroupTreeNode binds this to auto-configurator data, adds enable and disable commands,
 * and refuses drops between nodes whose Dats have different Ids. AutoConfigsTreeNode is the root,
 * bound to group Id 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ActiproSoftware.UIStudio.Bar;

namespace ServerManager.Lib.TreeNodes
{
    /// <summary>
    /// Base for group nodes: subclasses supply the data stores, the accepted node types and the
    /// factories that build child nodes.
    /// </summary>
    public abstract 
    class   BaseGroupTreeNode :
    BaseTreeNode,
    INameTreeNode, IDropDownTreeViewCtrlItem
    {
        /// <summary>
        /// The group config this node represents; the constructor sets it, and
        /// SynchronizePointerObject can replace it with a fresh copy looked up by Id.
        /// </summary>
        protected BaseGroupCfg cfg;

        /// <summary>
        /// GroupsDat holds group records and is saved after a rename or reparent; ObjectDat holds
        /// the items' group assignments and is saved after a link or item move.
        /// </summary>
        protected  abstract BaseGroupsDat       GroupsDat   { get; }
        protected  abstract BaseGroupAssignmentsDat ObjectDat   { get; }

        /// <summary>
        /// Link and Move accept an item only if its node type equals ObjectTreeNodeType exactly,
        /// while its parent may be ParentObjectTreeNodeType or a subclass; a group is moved only
        /// when its type equals ParentObjectTreeNodeType exactly.
        /// </summary>
        protected abstract Type ObjectTreeNodeType              { get; }
        protected abstract Type ParentObjectTreeNodeType        { get; }

        protected  abstract String  NewObjectToolbarName        { get; }

        protected  abstract Boolean ShowPasteCommand            { get; }

        /// <summary>
        /// The first overload builds a node for a dragged item node, the second for an item config
        /// read from ObjectDat.
        /// </summary>
        protected abstract BaseTreeNode     CreateObjectTreeNode(IMainForm mainForm, BaseTreeNode      sourceTN );
        protected abstract BaseTreeNode     CreateObjectTreeNode(IMainForm mainForm, BasePkIdCfg        cfg     );
        protected abstract BaseGroupTreeNode CreateObjectGroupTreeNode(IMainForm mainForm, BaseGroupCfg groupCfg);

        protected abstract  void    Copy        ();
        protected abstract  void    Delete      ();
        protected abstract  void    Paste       ();

        protected
        BaseGroupTreeNode   (IMainForm mainForm, BaseGroupCfg cfg)
            : base(cfg.Dats, mainForm)
        {
            this.cfg                = cfg           ;
            this.SelectedImageIndex =
            this.ImageIndex         = (int)ImageIndexes.FOLDER;

            this.Text           = cfg.Name;

            // The placeholder child is added only when a main form exists; any child makes the
            // TreeView show an expand glyph before real children are added.
            if (mainForm != null)
                this.Nodes.Add(new EmptyTreeNode(mainForm));

        }

        public
        BaseGroupCfg    Cfg
        {
            get { return this.cfg   ; }
            set { this.cfg  = value ; }
        }

        /// <summary>
        /// Yields 0 when no config is set, which is also the Id of the root group.
        /// </summary>
        public
        UInt32  GroupId { get { return this.cfg == null ? 0 : this.cfg.Id; } }

        public override 
        bool    IsRepresentativeOf  (Object obj)
        {
            // Matches by the config's Equals, so a node stands for the config it holds rather than
            // for its text.
            return this.cfg.Equals(obj);
        }

        #region INameTreeNode Members

        public
        Object      Value                   {       get { return this.cfg; } }

        public
        void        AfterLabelEdit          (NodeLabelEditEventArgs e)
        {
            // Writes the edited label straight into the config and saves the whole group store.
            this.cfg.Name = e.Label;

            this.GroupsDat.Save();
        }

        #endregion

        public override 
        bool        CommandClick            (BarCommandLinkEventArgs e)
        {
            // Base commands are tried first; only unhandled ones reach Copy, Paste and Delete, and
            // the false result lets callers know the command wasn't taken.
            if(base.CommandClick(e)) return true;
            switch(e.Command.FullName)
            {
                case "Edit.Copy"    : this.Copy   (); return true;
                case "Edit.Paste"   : this.Paste  (); return true;
                case "Edit.Delete"  : this.Delete (); return true;

                default             :                 return false;
            }
        }

        public override 
        void        Link                    (BaseTreeNode baseSourceTN)
        {
            // Dropping a node on itself does nothing.
            if(baseSourceTN == this) return;

            if(baseSourceTN.GetType() == this.ObjectTreeNodeType)
            {
                if( baseSourceTN.Parent.GetType() == this.ParentObjectTreeNodeType ||
                    baseSourceTN.Parent.GetType().IsSubclassOf(this.ParentObjectTreeNodeType))
                {
                    ((BaseGroupAssignmentTreeNode)baseSourceTN).BaseGroupAssignmentCfg.GroupAssignmentsCfg.AddGroup(this.GroupId);

                    // The assignment gains this group while keeping its old groups, so after
                    // saving the item is shown under both; a new node is built here and the source
                    // node stays where it is.
                    this.ObjectDat.Save();

                    BaseTreeNode dstTN = this.CreateObjectTreeNode(this.mainForm, baseSourceTN);
                    this.AddNode(dstTN);

                    // The IPC server node is told of the new node only when a main form exists.
                    if(this.mainForm != null)
                        this.IpcServerTreeNode.OnTreeNodeAdded(dstTN);
                }
            }
        }
        public override 
        void        Move                    (BaseTreeNode baseSourceTN)
        {
            if(this.IsTreeNodeParent(baseSourceTN)) return; 

            if(baseSourceTN.GetType() == this.ObjectTreeNodeType)
            {
                if( baseSourceTN.Parent.GetType() == this.ParentObjectTreeNodeType ||
                    baseSourceTN.Parent.GetType().IsSubclassOf(this.ParentObjectTreeNodeType))
                {
                    // The parent check above ensures the source sits under a group node, so its
                    // GroupId is the group being left.
                    BaseGroupTreeNode           parentGTN = (BaseGroupTreeNode)baseSourceTN.Parent;
                    BaseGroupAssignmentTreeNode groupAssignment   = ((BaseGroupAssignmentTreeNode)baseSourceTN);

                    // MoveGroup swaps the old group Id for this one; the tree node moves only if
                    // ObjectDat.Save reports success.
                    groupAssignment.BaseGroupAssignmentCfg.GroupAssignmentsCfg.MoveGroup(parentGTN.GroupId, this.GroupId);

                    if(this.ObjectDat.Save())
                        this.MoveNode(baseSourceTN);
                }
            }
            else
            if(baseSourceTN.GetType() == this.ParentObjectTreeNodeType)
            {
                // Reparenting a group only changes its ParentId: dragging group 7 onto group 3
                // sets ParentId to 3, then saves GroupsDat.
                BaseGroupTreeNode baseGroupTN = (BaseGroupTreeNode)baseSourceTN;

                baseGroupTN.Cfg.ParentId = this.GroupId;

                if(this.GroupsDat.Save())
                    this.MoveNode(baseGroupTN);
            }
        }
        public override
        void        RefreshChildren         ()
        {
            // Works in three passes: add missing subgroups, add missing items, then remove item
            // nodes whose assignment no longer names this group.
            List<BaseTreeNode> toBeAdded = null                             ;

            this.SynchronizeChildren();

            // Skips configs already shown, so repeated refreshes don't duplicate nodes.
            foreach(BaseGroupCfg groupCfg in this.GroupsDat.GetChildren(this.cfg.Id))
                if(!this.ContainsRepresentative(groupCfg))
                {
                    if(toBeAdded == null) toBeAdded = new List<BaseTreeNode>();

                    toBeAdded.Add(this.CreateObjectGroupTreeNode(this.mainForm, groupCfg));
                }

            if(toBeAdded != null)
            {
                // Nodes are added sorted by Text, but the IPC server is told of the unsorted list.
                List<BaseTreeNode> sortedNodes = toBeAdded.OrderBy(i => i.Text).ToList();

                this.AddNodeRange(sortedNodes);

                if(this.mainForm != null)
                    this.IpcServerTreeNode.OnTreeNodeRangeAdded(toBeAdded);
            }

            // Reset so the item pass starts its own batch; a null list means nothing was found.
            List<BasePkIdCfg> itemCfgs = this.ObjectDat.GetGroupItems(this.cfg.Id);

            toBeAdded = null;

            foreach(BasePkIdCfg itemCfg in itemCfgs)
                if(!this.ContainsRepresentative(itemCfg))
                {
                    if(toBeAdded == null) toBeAdded = new List<BaseTreeNode>();

                    toBeAdded.Add(this.CreateObjectTreeNode(this.mainForm, itemCfg));
                }

            if(toBeAdded != null)
            {
                List<BaseTreeNode> sortedNodes = toBeAdded.OrderBy(i => i.Text).ToList();

                this.AddNodeRange(sortedNodes);

                if(this.mainForm != null)
                    this.IpcServerTreeNode.OnTreeNodeRangeAdded(toBeAdded);
            }

            List<BaseTreeNode> toBeRemoved = null;

            // Removals are collected first and applied after the loop, so Nodes isn't changed
            // while it is enumerated.
            foreach (BaseTreeNode treeNode in this.Nodes)
            {
                if (treeNode.GetType() == this.ObjectTreeNodeType)
                {
                    BaseGroupAssignmentTreeNode itemTreeNode = (BaseGroupAssignmentTreeNode)treeNode;
                    // The Parent of each child is this node, so the check asks whether the item is
                    // still linked to this group.
                    if (!itemTreeNode.BaseGroupAssignmentCfg.GroupAssignmentsCfg.IsLinkedToGroup(((BaseGroupTreeNode)treeNode.Parent).Cfg.Id))
                    {
                        if (toBeRemoved == null)
                            toBeRemoved = new List<BaseTreeNode>();

                        toBeRemoved.Add(treeNode);
                    }
                }
            }

            if (toBeRemoved != null)
                this.RemoveNodes(toBeRemoved);
        }
        public override
        void        ShowPopupMenu           ()
        {
            List<BarCommandLink> links = new List<BarCommandLink>();

            links.Add(this.mainForm.GetBarButtonLink(this.NewObjectToolbarName));
            links.Add(this.mainForm.GetBarButtonLink("File.NewGroup"          ));

            if(this.ShowPasteCommand) links.Add(this.mainForm.GetBarButtonLink("Edit.Paste"));

            links.Add(this.mainForm.GetBarButtonLink("Edit.Rename"  ));
            links.Add(this.mainForm.GetBarButtonLink("Edit.Delete"  ));

            this.mainForm.ShowPopup(links);
        }

        public override 
        void    SynchronizePointerObject()
        {
            // Looks the group up again by Id; if it is gone the old config is kept, and Text is
            // set only when the name differs.
            BaseGroupCfg cfg = this.GroupsDat.GetItem(this.GroupId);

            if(cfg != null)
            {
                this.cfg = cfg;

                if(this.Text != this.cfg.Name)
                    this.Text = this.cfg.Name;
            }
        }
        
        /// <summary>
        /// Detaches the source from a group parent, if any, before adding it here, so a node is
        /// never left under two groups.
        /// </summary>
        private
        void        MoveNode        (BaseTreeNode source)
        {
            // Se for um grupo....
            BaseGroupTreeNode groupTN = source.Parent as BaseGroupTreeNode;

            if(groupTN != null)
                // Remove o grupo atualmente associado ao configurador.
                groupTN.RemoveNode(source);

            // Adiciona o configurador ao grupo.
            this.AddNode(source);
        }
    }

    /// <summary>
    /// Root of the auto-configurator tree, bound to group Id 0; its label can't be edited.
    /// </summary>
    public
    class   AutoConfigsTreeNode :
    AutoConfigGroupTreeNode
    {
        public
        AutoConfigsTreeNode(Dats dats, IMainForm mainForm)
            : base(mainForm, (AutoConfigGroupCfg) dats.AutoConfigGroupsDat.GetItem(0))
        {
            this.SelectedImageIndex =
            this.ImageIndex         = (int)ImageIndexes.AUTO_CONFIGS;
        }

        public override 
        bool        SupportsLabelEdit   ()
        {
            return false;
        }
    }
    /// <summary>
    /// Group node for auto-configurators, reading both stores from the config's Dats.
    /// </summary>
    public
    class   AutoConfigGroupTreeNode :
    BaseGroupTreeNode
    {
        public
        AutoConfigGroupTreeNode(IMainForm mainForm, AutoConfigGroupCfg cfg)
            : base(mainForm, cfg)
        {
            this.SelectedImageIndex =
            this.ImageIndex         = (int)ImageIndexes.AUTO_CONFIG_GROUP;
        }

        public
        AutoConfigGroupCfg  AutoConfigGroupCfg
        {
            get { return this.cfg as AutoConfigGroupCfg; }
        }

        protected override
        BaseTreeNode        CreateObjectTreeNode(IMainForm mainForm, BaseTreeNode sourceTN)
        {
            // Builds the linked node from the dragged node's config, so both nodes refer to the
            // same item.
            return new AutoConfigTreeNode(mainForm, ((AutoConfigTreeNode)sourceTN).Cfg);
        }
        protected override
        BaseTreeNode        CreateObjectTreeNode(IMainForm mainForm, BasePkIdCfg cfg)
        {
            return new AutoConfigTreeNode(mainForm, (Lib.AutoConfigs.AutoConfigCfg)cfg);
        }

        protected override
        BaseGroupTreeNode   CreateObjectGroupTreeNode(IMainForm mainForm, BaseGroupCfg groupCfg)
        {
            return new AutoConfigGroupTreeNode(mainForm, (AutoConfigGroupCfg)groupCfg);
        }

        protected override
        BaseGroupsDat       GroupsDat   { get { return this.cfg.Dats.AutoConfigGroupsDat; } }
        protected override
        BaseGroupAssignmentsDat ObjectDat   { get { return this.cfg.Dats.AutoConfigsDat    ; } }

        protected override
        String              NewObjectToolbarName    { get { return "File.NewAutoConfigurator"; } }

        protected override
        Type                ObjectTreeNodeType      { get { return typeof(AutoConfigTreeNode)     ; } }
        /// <summary>
        /// Because the root derives from this type, items under the root pass the parent check, but
        /// the root itself is never moved as a group, since Move needs an exact type match.
        /// </summary>
        protected override
        Type                ParentObjectTreeNodeType{ get { return typeof(AutoConfigGroupTreeNode); } }

        protected override 
        Boolean             ShowPasteCommand
        {
            get
            {
                // An empty clipboard is replaced by an empty DataObject, so GetData returns null
                // and the result is false.
                IDataObject  iDataObject = Clipboard.GetDataObject() ?? new DataObject();
                return iDataObject.GetData(typeof(Lib.AutoConfigs.AutoConfigCfg)) is Lib.AutoConfigs.AutoConfigCfg;
            }
        }

        public override 
        bool    CommandClick    (BarCommandLinkEventArgs e)
        {
            // Copy, Paste and Delete are handled by the base; only Enable and Disable are added
            // here.
            if(base.CommandClick(e)) return true;

            switch(e.Command.FullName)
            {
                case "Edit.Enable"  : this.Enable  (); return true;
                case "Edit.Disable" : this.Disable (); return true;

                default             :                 return false;
            }
        }
        public override 
        void    ShowPopupMenu   ()
        {
            // Whichever of Paste or Rename comes first starts a new menu section; the root omits
            // Rename and Delete, since it can be neither renamed nor deleted.
            List<BarCommandLink> links = new List<BarCommandLink>();

            links.Add(this.mainForm.GetBarButtonLink(this.NewObjectToolbarName));
            links.Add(this.mainForm.GetBarButtonLink("File.NewGroup"          ));

            links.AddRange(this.GetEnableDisableBarButtons());

            if(ShowPasteCommand)
            {
                links.Add(this.mainForm.GetBeginBarButtonLink("Edit.Paste"   ));

                if(!(this is AutoConfigsTreeNode))
                    links.Add(this.mainForm.GetBarButtonLink("Edit.Rename"  ));
            }
            else
                if(!(this is AutoConfigsTreeNode))
                    links.Add(this.mainForm.GetBeginBarButtonLink("Edit.Rename"  ));


            if(!(this is AutoConfigsTreeNode))
                links.Add(this.mainForm.GetBarButtonLink("Edit.Delete"  ));

            this.mainForm.ShowPopup(links);
        }

        private
        List<BarCommandLink>    GetEnableDisableBarButtons()
        {
            // Each link is created at most once, and the scan stops as soon as both exist.
            BarCommandLink  enableCmdLink   = null;
            BarCommandLink  disableCmdLink  = null;

            List<BarCommandLink> result = new List<BarCommandLink>();

            foreach(Lib.AutoConfigs.AutoConfigCfg cfg in ((AutoConfigGroupCfg)this.Cfg).GetAssignedAutoConfigTree())
            {
                // A config counts as active only when Enabled is set and Disabled isn't; any other
                // mix offers Enable. For two configs, one active and one not, the result is
                // Disable then Enable.
                if(cfg.EnableDisableCfg.Enabled && !cfg.EnableDisableCfg.Disabled)
                {
                    if(disableCmdLink == null) disableCmdLink = mainForm.GetBarButtonLink("Edit.Disable");
                }
                else            
                {
                    if(enableCmdLink == null)  enableCmdLink  = mainForm.GetBarButtonLink("Edit.Enable");
                }

                if(enableCmdLink != null && disableCmdLink != null) break;
            }

            if(disableCmdLink != null) result.Add(disableCmdLink);
            if(enableCmdLink  != null) result.Add(enableCmdLink );

            // The first link starts a new menu section; with no assigned configs the list is
            // empty.
            if(result.Count > 0) result[0].BeginAGroup = true;

            return result;
        }

        protected override
        void    Copy    ()
        {
            // Stores the group under a format named by the type's full name, the same name Paste
            // checks.
            Clipboard.SetData(typeof(AutoConfigGroupCfg).ToString(), this.cfg);
        }
        protected override 
        void    Delete  () 
        {
            // Id 0 is the root group, which is refused.
            if (this.cfg.Id == 0)
                throw new Exception(string.Format("The '{0}' node cannot be deleted.", this.Text));
            
            new DeleteObjectHelper(this.cfg.Dats).DeleteGroup((AutoConfigGroupCfg)this.cfg);
        }
        protected override 
        void    Paste   ()
        {
            // A group of this type on the clipboard is refused; otherwise the data set pastes into
            // this group, and the node is expanded if that reports success.
            if(Clipboard.GetData(typeof(AutoConfigGroupCfg).ToString()) is AutoConfigGroupCfg)
                throw new Exception(Properties.Resources.POPUP_UNABLE_PASTE_GROUP_OF_SAME_TYPE);
            else
            {
                if(this.dats.Paste((AutoConfigGroupCfg)this.cfg))
                    if(!this.Expanded) this.Expand();
            }
        }

        void        Enable          ()
        {
            // Covers the configs assigned through this group's tree; an empty set raises an error
            // rather than doing nothing.
            List<Lib.AutoConfigs.AutoConfigCfg>     assignedCfgs = ((AutoConfigGroupCfg)this.Cfg).GetAssignedAutoConfigTree();

            if(assignedCfgs.Count <= 0)
                throw new Exception("Sorry there are no auto configurators assigned to this group.");

            List<Lib.AutoConfigs.AutoConfigCfg>     newConfigs = new List<Lib.AutoConfigs.AutoConfigCfg>();

            foreach(Lib.AutoConfigs.AutoConfigCfg cfg in assignedCfgs)
            {
                // Each config is copied with the (dats, cfg, false) constructor, and only the
                // copies are changed, then all are written at once through SetItems.
                Lib.AutoConfigs.AutoConfigCfg newCfg    = new Lib.AutoConfigs.AutoConfigCfg(this.dats, cfg, false); 

                newCfg.EnableDisableCfg.Enabled         = true;
                newCfg.EnableDisableCfg.Disabled        = false;

                newConfigs.Add(newCfg);
            }

            this.dats.AutoConfigsDat.SetItems(newConfigs, true);
        }
        void        Disable         ()
        {
            // Unlike Enable, this saves nothing itself: the copies are marked Disabled and handed
            // to a modal dialog over the tree view.
            List<Lib.AutoConfigs.AutoConfigCfg>     assignedCfgs = ((AutoConfigGroupCfg)this.Cfg).GetAssignedAutoConfigTree();

            if(assignedCfgs.Count <= 0)
                throw new Exception("Sorry there are no auto configurators assigned to this group.");

            List<Lib.AutoConfigs.AutoConfigCfg>     newConfigs = new List<Lib.AutoConfigs.AutoConfigCfg>();
            
            foreach(Lib.AutoConfigs.AutoConfigCfg cfg in assignedCfgs)
            {
                Lib.AutoConfigs.AutoConfigCfg newCfg    = new Lib.AutoConfigs.AutoConfigCfg(this.dats, cfg, false); 

                newCfg.EnableDisableCfg.Disabled        = true;

                newConfigs.Add(newCfg);
            }

            new ServerManager.Lib.Schedules.EnableDisableCfgForm(this.dats, newConfigs).ShowDialog(this.TreeView);
        }

        public override 
        void Link(BaseTreeNode srcTN)
        {
            // Linking is allowed only within the same Dats, compared by Id.
            if(srcTN.Dats.Id == this.dats.Id)
                base.Link(srcTN);
            else
                throw new Exception(Properties.Resources.POPUP_UNABLE_TO_LINK_BETWEEN_IPC);
        }
        public override 
        void Move(BaseTreeNode srcTN)
        {
            // Moving follows the same same-Dats rule as Link, with its own error message.
            if(srcTN.Dats.Id == this.dats.Id)
                base.Move(srcTN);
            else
                throw new Exception(Properties.Resources.POPUP_UNABLE_TO_COPY_BETWEEN_IPC);
        }
    }
}
