/*
 * Shows a group of filters as a node in the Windows Forms tree and maps the shared group-node
 * behaviour in BaseGroupTreeNode onto filter data. The base class calls the factory overrides and
 * data properties here to build child nodes and reach the filter and filter-group stores in
 * cfg.Dats. Commands arrive from the Actipro bar through CommandClick, which lets the base class
 * try each one first. Drag and drop goes through Link and Move: within the same data set they
 * defer to the base class, and across data sets they add a new filter to this group.
 */
using System;
using System.Collections.Generic;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Filters;
using ActiproSoftware.UIStudio.Bar;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.TreeNodes
{
    public class FilterGroupTreeNode : BaseGroupTreeNode
    {
        #region Constructors

        public FilterGroupTreeNode(IMainForm mainForm, FilterGroupCfg cfg)
            : base(mainForm, cfg)
        {
            // The same image-list index is used for both the normal and the selected state, so the
            // icon does not change when the node is selected.
            SelectedImageIndex = ImageIndex = 19;
        }

        /// <summary>
        /// Builds the node for an existing filter node's configuration; sourceTN must be a
        /// FilterTreeNode or the cast throws InvalidCastException.
        /// </summary>
        protected override BaseTreeNode CreateObjectTreeNode(IMainForm mainForm, BaseTreeNode sourceTN)
        {
            return new FilterTreeNode(mainForm, ((FilterTreeNode)sourceTN).Cfg);
        }

        /// <summary>
        /// The base class passes its configuration as BasePkIdCfg; here it must be a FilterCfg, and
        /// this overload and the next fail on any other configuration type.
        /// </summary>
        protected override BaseTreeNode CreateObjectTreeNode(IMainForm mainForm, BasePkIdCfg cfg)
        {
            return new FilterTreeNode(mainForm, (FilterCfg)cfg);
        }

        protected override BaseGroupTreeNode CreateObjectGroupTreeNode(IMainForm mainForm, BaseGroupCfg groupCfg)
        {
            return new FilterGroupTreeNode(mainForm, (FilterGroupCfg)groupCfg);
        }

        #endregion Constructors

        #region Child Record Property and Method Overrides

        /// <summary>
        /// GroupsDat and ObjectDat tell the base class which stores hold this node's groups and its
        /// filters.
        /// </summary>
        protected override BaseGroupsDat GroupsDat
        {
            get { return cfg.Dats.FilterGroupsDat; }
        }

        protected override BaseGroupAssignmentsDat ObjectDat
        {
            get { return cfg.Dats.FiltersDat; }
        }

        protected override string NewObjectToolbarName
        {
            get { return "File.NewFilter"; }
        }

        protected override Type ObjectTreeNodeType
        {
            get { return typeof(FilterTreeNode); }
        }

        protected override Type ParentObjectTreeNodeType
        {
            get { return typeof(FilterGroupTreeNode); }
        }

        /// <summary>
        /// Paste is offered only when the clipboard holds a FilterCfg; a null data object becomes
        /// an empty one, so the check returns false instead of throwing.
        /// </summary>
        protected override bool ShowPasteCommand
        {
            get
            {
                IDataObject dataObject = Clipboard.GetDataObject() ?? new DataObject();
                return dataObject.GetData(typeof(FilterCfg)) is FilterCfg;
            }
        }

        #endregion Child Record Property and Method Overrides

        #region Public Properties
        private FilterGroupCfg FilterGroupCfg
        {
            get { return (FilterGroupCfg)cfg; }
        }


        #endregion Public Properties


        #region Command, Pop-Up and Drag/Drop Methods

        /// <summary>
        /// Returns true once a command has been handled; only commands the base class leaves
        /// unhandled reach the switch, and false tells the caller nobody took it.
        /// </summary>
        public override bool CommandClick(BarCommandLinkEventArgs e)
        {
            if (base.CommandClick(e))
                return true;
            switch (e.Command.FullName)
            {
                case "File.Export":
                    Export();
                    return true;
                default:
                    return false;
            }
        }

        public override void ShowPopupMenu()
        {
            List<BarCommandLink> barCommandLinkList = new List<BarCommandLink>();
            barCommandLinkList.Add(mainForm.GetBarButtonLink(NewObjectToolbarName));
            barCommandLinkList.Add(mainForm.GetBarButtonLink("File.NewGroup"));
            if (ShowPasteCommand)
                barCommandLinkList.Add(mainForm.GetBarButtonLink("Edit.Paste"));
            barCommandLinkList.Add(mainForm.GetBarButtonLink("Edit.Rename"));
            barCommandLinkList.Add(mainForm.GetBarButtonLink("Edit.Delete"));
            barCommandLinkList.Add(mainForm.GetBarButtonLink("File.Export"));
            mainForm.ShowPopup(barCommandLinkList);
        }

        /// <summary>
        /// The configuration is stored under its type name as a string key, which is the key Paste
        /// checks to refuse a group dropped onto a group.
        /// </summary>
        protected override void Copy()
        {
            Clipboard.SetData(typeof(FilterGroupCfg).ToString(), cfg);
        }

        protected override void Delete()
        {
            Delete2();
        }

        /// <summary>
        /// Returns the result of DeleteGroup, which Delete ignores; a group whose Id is 0 is
        /// refused with an exception naming the node's text.
        /// </summary>
        public bool Delete2()
        {
            if (cfg.Id == 0U)
                throw new Exception(string.Format("The '{0}' node cannot be deleted.", Text));
            return new DeleteObjectHelper(dats).DeleteGroup((FilterGroupCfg)cfg);
        }

        private void Export()
        {
            this.FilterGroupCfg.Export();
        }


        /// <summary>
        /// dats.Paste reports success; the node expands only after a paste that succeeded, and only
        /// when it is collapsed.
        /// </summary>
        protected override void Paste()
        {
            if (Clipboard.GetData(typeof(FilterGroupCfg).ToString()) is FilterGroupCfg)
                throw new Exception(Resources.POPUP_UNABLE_PASTE_GROUP_OF_SAME_TYPE);
            if (!this.dats.Paste((FilterGroupCfg)this.cfg) || this.Expanded)
                return;
            this.Expand();
        }

        /// <summary>
        /// With different data sets, only a FilterTreeNode is accepted: a new FilterCfg is built in
        /// this node's data set, its assignment is moved from group 0 to this group, and it is
        /// saved through SetItem.
        /// </summary>
        public override void Link(BaseTreeNode srcTN)
        {
            if (srcTN.Dats.Id == dats.Id)
            {
                base.Link(srcTN);
            }
            else
            {
                FilterTreeNode filterTreeNode = srcTN as FilterTreeNode;
                if (filterTreeNode == null)
                    return;
                FilterCfg filterCfg = new FilterCfg(dats, filterTreeNode.Cfg, true);
                filterCfg.GroupAssignmentsCfg.MoveGroup(0U, cfg.Id);
                dats.FiltersDat.SetItem(filterCfg, true);
                if (Expanded)
                    return;
                Expand();
            }
        }

        /// <summary>
        /// Across data sets this does the same as Link: the source filter stays where it is and a
        /// new copy is added to this group.
        /// </summary>
        public override void Move(BaseTreeNode srcTN)
        {
            if (srcTN.Dats.Id == dats.Id)
            {
                base.Move(srcTN);
            }
            else
            {
                FilterTreeNode filterTreeNode = srcTN as FilterTreeNode;
                if (filterTreeNode == null)
                    return;
                FilterCfg filterCfg = new FilterCfg(dats, filterTreeNode.Cfg, true);
                filterCfg.GroupAssignmentsCfg.MoveGroup(0U, cfg.Id);
                dats.FiltersDat.SetItem(filterCfg, true);
                if (Expanded)
                    return;
                Expand();
            }
        }

        #endregion Command, Pop-Up and Drag/Drop Methods
    }
}
