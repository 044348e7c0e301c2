/*
 * Shows one filter configuration as a node in the navigation tree and turns tree actions on it
 * into calls on the shared data store reached through cfg.Dats. The node holds a FilterCfg in cfg,
 * and SynchronizePointerObject swaps in the stored item with the same Id, so the label, the icon
 * and any open properties view follow the store. Copy puts the config on the clipboard, where
 * ShowPasteCommand looks for it. Paste and Delete act on the parent filter group's config, and
 * Link and Move hand off to the parent node.
 */
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ServerManager.Lib.TreeNodes
{
    public class FilterTreeNode : BaseGroupAssignmentTreeNode, INameTreeNode, Forms.IDropDownTreeViewCtrlItem
    {
        /// <summary>
        /// SynchronizePointerObject replaces this whenever the store holds an item with the same
        /// Id, and every property below returns this current reference.
        /// </summary>
        private FilterCfg cfg;

        #region Constructors
        /// <summary>
        /// cfg must not be null, because its Dats is read before the body runs. Without a main form
        /// no placeholder child is added, so the node shows no expand sign.
        /// </summary>
        public FilterTreeNode(IMainForm mainForm, FilterCfg cfg)
            : base(cfg.Dats, mainForm)
        {
            this.cfg = cfg;

            // Set the image
            SetImage();

            // Set the text
            Text = cfg.Name;

            // Add a dummy child node so that the tree view renders the + sign
            if (mainForm != null) Nodes.Add(new EmptyTreeNode(mainForm));
        }
        #endregion // Constructors

        #region Methods

        #region IDropDownTreeViewCtrlItem Members
        #region Properties
        public override BaseGroupAssignmentCfg BaseGroupAssignmentCfg
        {
            get
            {
                return cfg;
            }
        }
        public FilterCfg Cfg
        {
            get
            {
                return cfg;
            }
        }
        public override bool IsRepresentativeOf(object obj)
        {
            return cfg.Equals(obj);
        }
        public object Value
        {
            get
            {
                return cfg;
            }
        }
        /// <summary>
        /// The node must sit directly under a FilterGroupTreeNode. Any other parent type makes the
        /// cast throw InvalidCastException, and a null Parent throws when Cfg is read. Delete and
        /// Paste both rely on this property.
        /// </summary>
        public FilterGroupCfg FilterGroupCfg
        {
            get
            {
                return (FilterGroupCfg)((FilterGroupTreeNode)Parent).Cfg;
            }
        }
        #endregion // Properties

        /// <summary>
        /// A renamed copy is written into FiltersDat first, then the live cfg is renamed and the
        /// store saved, so the stored item and the node's own object carry the same label. The new
        /// label is taken from e.Label as it is, with no check here.
        /// </summary>
        public void AfterLabelEdit(NodeLabelEditEventArgs e)
        {
            FilterCfg newFilter = new FilterCfg(cfg);
            newFilter.Name = e.Label;
            cfg.Dats.FiltersDat.SetItem(newFilter, true);

            cfg.Name = e.Label;
            cfg.Dats.FiltersDat.Save();
        }
        #endregion // IDropDownTreeViewCtrlItem Members

        public override void CloseReferences()
        {
            // Close any open properties dockable
            mainForm.CloseDocumentView(cfg.PropertiesDocumentViewKey);
        }
        public override bool ViewProperties()
        {
            cfg.ViewProperties();
            return true;
        }

        #region BaseTreeNode Member
        /// <summary>
        /// The filter is reloaded by Id. If the store no longer has it, the node keeps its old cfg
        /// and nothing is refreshed. The properties view is only retitled when it is already open
        /// as a FilterPropertiesDocumentViewCtrl.
        /// </summary>
        public override void SynchronizePointerObject()
        {
            FilterCfg cfgTmp = cfg.Dats.FiltersDat.GetItem(cfg.Id);
            if (cfgTmp == null) return;
            cfg = cfgTmp;

            // Set the text
            if (Text != cfg.Name) Text = cfg.Name;

            // Refresh the image
            SetImage();

            // Refresh the properties document view
            if(mainForm!=null)
            {
                FilterPropertiesDocumentViewCtrl ctrl = mainForm.GetDocumentView(cfg.PropertiesDocumentViewKey, false) as FilterPropertiesDocumentViewCtrl;
                if (ctrl != null) ctrl.SetTitle(cfg);
            }
        }
        public override void RefreshChildren()
        {
            // Refresh auto config links
            RefreshAutoConfigLinks();
        }

        private void RefreshAutoConfigLinks()
        {
            // The typed range variable casts every referencing item to AutoConfigCfg, which throws
            // if the store returns another kind. The result is widened to BasePkIdCfg for
            // RefreshChildren.
            IEnumerable<ServerManager.Lib.Cfgs.BasePkIdCfg> list = from AutoConfigCfg i in cfg.Dats.AutoConfigsDat.GetReferencingItems(cfg) select i;
            RefreshChildren(typeof(AutoConfigTreeNode), list.ToList());
        }
        public override bool CommandClick(BarCommandLinkEventArgs e)
        {
            // The base class sees every command first. Only commands it leaves unhandled reach
            // this switch, and unknown ones return false.
            if (base.CommandClick(e)) return true;
            switch (e.Command.FullName)
            {
                case "Edit.Copy": Copy(); return true;
                case "Edit.Paste": Paste(); return true;
                case "Edit.Delete": Delete(); return true;
                case "File.Export": Export(); return true;
                default: return false;
            }
        }
        public override void ShowPopupMenu()
        {
            List<BarCommandLink> list = new List<BarCommandLink>();
            list.Add(mainForm.GetBarButtonLink("Edit.Properties"));
            // Paste appears only when ShowPasteCommand finds a FilterCfg on the clipboard. The
            // other entries are always listed, in this order.
            if(ShowPasteCommand()) list.Add(mainForm.GetBarButtonLink("Edit.Paste"));
            list.Add(mainForm.GetBarButtonLink("Edit.Rename"));
            list.Add(mainForm.GetBarButtonLink("Edit.Delete"));
            list.Add(mainForm.GetBarButtonLink("Edit.Copy"));
            list.Add(mainForm.GetBarButtonLink("File.Export"));
            mainForm.ShowPopup(list);
        }
        private bool ShowPasteCommand()
        {
            // An empty clipboard gives no data object under Mono: nothing to paste then.
            IDataObject data = Clipboard.GetDataObject() ?? new DataObject();
            if (data.GetData(typeof(FilterCfg)) is FilterCfg) return true;
            return false;
        }
        private void Copy()
        {
            // The format name is the type's full name, the same format that
            // GetData(typeof(FilterCfg)) looks up in ShowPasteCommand.
            Clipboard.SetData(typeof(FilterCfg).ToString(), cfg);
        }

        public bool Delete()
        {
            DeleteObjectHelper helper = new DeleteObjectHelper(cfg.Dats);
            return helper.DeleteFilter(FilterGroupCfg, cfg);
        }
        private void Paste()
        {
            dats.Paste(FilterGroupCfg);
        }
        /// <summary>
        /// Drops onto a filter are passed to the parent node, so linking and moving act as if the
        /// group itself were the target.
        /// </summary>
        public override void Link(BaseTreeNode srcTN)
        {
            ((BaseTreeNode)Parent).Link(srcTN);
        }
        public override void Move(BaseTreeNode srcTN)
        {
            ((BaseTreeNode)Parent).Move(srcTN);
        }
        #endregion // BaseTreeNode Member

        #region Methods
        private void SetImage()
        {
            FilterTypes t = cfg.Type;
            int imageIndex = (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.TYPE_FILTER;
            if (ImageIndex != imageIndex) SelectedImageIndex = ImageIndex = imageIndex;
        }
        public void Export()
        {
            cfg.Export();
        }
        #endregion // Methods

        #endregion // Methods
    }
}
