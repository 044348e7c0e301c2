/*
 * Builds the tree shown in a drop-down for picking a template. It starts with a root templates
 * node, then adds template groups nested as stored in dats. Each group holds its subgroups
 * followed by its templates of the selected TemplateType. Siblings of each kind are sorted by node
 * text. Initialize must supply dats before the drop-down is populated.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.TreeNodes;

using System.Linq;
using System.Windows.Forms;

namespace ServerManager.Lib.Templates
{
    public class SelectTemplateCtrlBase : DropDownTreeViewCtrl
    {
        private Dats dats;
        /// <summary>
        /// Defaults to Ping; only templates of this type are listed.
        /// </summary>
        private TemplateTypes templateType = TemplateTypes.Ping;

        public SelectTemplateCtrlBase()
        {
            
        }

        public void Initialize(Dats dats)
        {
            this.dats = dats;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(typeof(TemplateTypes), "TemplateTypes.Ping")]
        public TemplateTypes TemplateType
        {
            get
            {                
                return templateType;
            }

            set
            {
                templateType = value;
            }
        }

        protected override void PopulateDropDown()
        {
            // With no main form registered, the tree is left as it is.
            if (MainFormHelper.IMainForm == null)
            {
                return;
            }

            if (tvw.ImageList == null)
            {
                tvw.ImageList = MainFormHelper.IMainForm.TreeViewImageList;
            }

            // Cleared first so that repeated population does not duplicate nodes.
            tvw.Nodes.Clear();
            TemplatesTreeNode rootTreeNode = new TemplatesTreeNode(dats, null);
            tvw.Nodes.Add(rootTreeNode);

            // The root's children are those whose parent id is 0.
            PopulateNodes(0, rootTreeNode.Nodes);
        }

        private void PopulateNodes(uint parentId, TreeNodeCollection nodes)
        {
            List<BaseTreeNode> templateGroupTreeNodes = null;

            // Groups
            foreach (TemplateGroupCfg cfg in dats.TemplateGroupsDat.GetChildren(parentId))
            {
                if (templateGroupTreeNodes == null)
                {
                    templateGroupTreeNodes = new List<BaseTreeNode>();
                }

                TemplateGroupTreeNode templateGroupTreeNode = new TemplateGroupTreeNode(null, cfg);
                templateGroupTreeNodes.Add(templateGroupTreeNode);
            }

            if (templateGroupTreeNodes != null)
            {
                IOrderedEnumerable<BaseTreeNode> templateGroupComparerColl = templateGroupTreeNodes.OrderBy(i => i.Text);
                nodes.AddRange(templateGroupComparerColl.ToArray());

                // At this point the collection holds only group nodes, since templates are added
                // after the recursion. Each subgroup is therefore filled depth-first before this
                // level's templates. For example, group A with subgroup B and templates t2 and t1
                // ends up as B, t1, t2.
                foreach (object o in nodes)
                {
                    TemplateGroupTreeNode templateGroupTreeNode = o as TemplateGroupTreeNode;

                    if (templateGroupTreeNode != null)
                    {
                        PopulateNodes(templateGroupTreeNode.GroupId, templateGroupTreeNode.Nodes);
                    }
                }
            }

            // Templates
            TemplateGroupCfg monitorGroupCfg = dats.TemplateGroupsDat.GetItem(parentId) as TemplateGroupCfg;

            // Templates are added only when parentId resolves to a TemplateGroupCfg; otherwise
            // this level gets groups alone.
            if (monitorGroupCfg != null)
            {
                // The list is reused for template nodes, so it is reset before collecting them.
                templateGroupTreeNodes = null;

                foreach (TemplateCfg cfg in dats.TemplatesDat.GetItems(monitorGroupCfg, templateType))
                {
                    if (templateGroupTreeNodes == null)
                    {
                        templateGroupTreeNodes = new List<BaseTreeNode>();
                    }

                    TemplateTreeNode templateTreeNode = new TemplateTreeNode(null, cfg);
                    templateGroupTreeNodes.Add(templateTreeNode);
                }

                if (templateGroupTreeNodes != null)
                {
                    IOrderedEnumerable<BaseTreeNode> templateComparerColl = templateGroupTreeNodes.OrderBy(i => i.Text);
                    nodes.AddRange(templateComparerColl.ToArray());
                }
            }
        }
    }
}
