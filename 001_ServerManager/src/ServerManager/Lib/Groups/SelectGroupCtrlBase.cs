/*
 * A drop-down tree that lists the groups of one kind as a hierarchy. Initialize records the Dats
 * and the group type, and takes the main form's tree image list when one is registered.
 * PopulateDropDown clears the tree, adds a root node for hosts, templates or reports, and fills it
 * through the matching Populate*Groups method. Each of those methods asks its data table for the
 * children of a parent id, starting at 0 for the top level. It adds them in Text order and
 * recurses into each group node of that type in the collection.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using ServerManager.Lib;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Forms;
using System.Linq;

namespace ServerManager.Lib.Groups
{
    public class SelectGroupCtrlBase : DropDownTreeViewCtrl
    {
        private Dat.Dats dats;

        public SelectGroupCtrlBase()
        {
        }

        /// <summary>
        /// The inherited valueType field must be HostGroupCfg, TemplateGroupCfg or ReportGroupCfg
        /// for PopulateDropDown to add anything; any other type leaves the tree empty.
        /// </summary>
        public void Initialize(Dat.Dats dats, Type valueType)
        {
            this.dats = dats;

            this.valueType = valueType;

            // Without a registered main form, the tree keeps its own ImageList.
            if (MainFormHelper.IMainForm != null)
            {
                this.TreeView.ImageList = MainFormHelper.IMainForm.TreeViewImageList;
            }
        }

        protected override void PopulateDropDown()
        {
            // Cleared first so that repeated population does not duplicate nodes.
            this.TreeView.Nodes.Clear();

            if (valueType == typeof(HostGroupCfg))
            {
                ComputersTreeNode computersNode = new ComputersTreeNode(this.dats, null);
                this.TreeView.Nodes.Add(computersNode);

                PopulateHostGroups(0, computersNode.Nodes);
            }
            else if (valueType == typeof(TemplateGroupCfg))
            {
                TemplatesTreeNode templatesNode = new TemplatesTreeNode(this.dats, null);
                this.TreeView.Nodes.Add(templatesNode);

                PopulateTemplateGroups(0, templatesNode.Nodes);
            }
            else if (valueType == typeof(ReportGroupCfg))
            {
                ReportsTreeNode reportsNode = new ReportsTreeNode(this.dats, null);
                this.TreeView.Nodes.Add(reportsNode);

                PopulateReportGroups(0, reportsNode.Nodes);
            }
        }

        /// <summary>
        /// Example: groups A (id 1) and C (id 3) under parent 0, and B (id 2) under A, give A and C
        /// under the root with B under A. A parent with no children leaves groupNodes null, adds
        /// nothing and ends that branch of the recursion.
        /// </summary>
        private void PopulateHostGroups(uint parentId, TreeNodeCollection nodes)
        {
            List<BaseTreeNode> groupNodes = null;

            foreach (HostGroupCfg groupCfg in this.dats.HostGroupsDat.GetChildren(parentId))
            {
                if (groupNodes == null)
                {
                    groupNodes = new List<BaseTreeNode>();
                }

                groupNodes.Add(new HostGroupTreeNode(null, groupCfg));
            }

            if (groupNodes != null)
            {
                // Siblings are ordered by Text before being added, whatever order GetChildren
                // returns them in.
                var sorted = groupNodes.OrderBy(i => i.Text);
                nodes.AddRange(sorted.ToArray());

                // Walks the whole collection; the as-cast skips nodes that are not host group
                // nodes.
                foreach (BaseTreeNode node in nodes)
                {
                    HostGroupTreeNode groupNode = node as HostGroupTreeNode;

                    if (groupNode != null)
                    {
                        PopulateHostGroups(groupNode.GroupId, groupNode.Nodes);
                    }
                }
            }
        }


        /// <summary>
        /// Same procedure as PopulateHostGroups, over TemplateGroupsDat and template group nodes.
        /// </summary>
        private void PopulateTemplateGroups(uint parentId, TreeNodeCollection nodes)
        {
            List<BaseTreeNode> groupNodes = null;

            foreach (TemplateGroupCfg groupCfg in this.dats.TemplateGroupsDat.GetChildren(parentId))
            {
                if (groupNodes == null)
                {
                    groupNodes = new List<BaseTreeNode>();
                }

                groupNodes.Add(new TemplateGroupTreeNode(null, groupCfg));
            }

            if (groupNodes != null)
            {
                var sorted = groupNodes.OrderBy(i => i.Text);
                nodes.AddRange(sorted.ToArray());

                foreach (BaseTreeNode node in nodes)
                {
                    TemplateGroupTreeNode groupNode = node as TemplateGroupTreeNode;

                    if (groupNode != null)
                    {
                        PopulateTemplateGroups(groupNode.GroupId, groupNode.Nodes);
                    }
                }
            }
        }

        /// <summary>
        /// Same procedure again, over ReportGroupsDat and report group nodes.
        /// </summary>
        private void PopulateReportGroups(uint parentId, TreeNodeCollection nodes)
        {
            List<BaseTreeNode> groupNodes = null;

            foreach (ReportGroupCfg groupCfg in this.dats.ReportGroupsDat.GetChildren(parentId))
            {
                if (groupNodes == null)
                {
                    groupNodes = new List<BaseTreeNode>();
                }

                groupNodes.Add(new ReportGroupTreeNode(null, groupCfg));
            }

            if (groupNodes != null)
            {
                var sorted = groupNodes.OrderBy(i => i.Text);
                nodes.AddRange(sorted.ToArray());

                foreach (BaseTreeNode node in nodes)
                {
                    ReportGroupTreeNode groupNode = node as ReportGroupTreeNode;

                    if (groupNode != null)
                    {
                        PopulateReportGroups(groupNode.GroupId, groupNode.Nodes);
                    }
                }
            }
        }
    }
}
