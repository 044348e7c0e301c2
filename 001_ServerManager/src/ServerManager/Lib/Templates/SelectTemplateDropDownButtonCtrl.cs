/*
 * Fills a drop-down tree with template groups and the templates inside them, filtered by the
 * TemplateTypes flags. PopulateDropDown clears the tree, adds a root templates node and starts a
 * recursive fill from group id 0. At each level the child groups come first, sorted by text, and
 * each is filled in turn; then the matching templates follow, also sorted by text.
 */
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.TreeNodes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace ServerManager.Lib.Templates
{
  public class SelectTemplateDropDownButtonCtrl : DropDownButtonTreeViewCtrl
  {
    private Dat.Dats dats;
    private TemplateTypes templateTypes = TemplateTypes.All;

    public SelectTemplateDropDownButtonCtrl()
    {
      this.DisplaySelection = false;
      this.Text = "Templates";
    }

    public void Initialize(Dat.Dats dats)
    {
      this.dats = dats;
    }

    protected override void PopulateDropDown()
    {
      // Without a main form there is no image list or root node context, so the drop-down stays as
      // it is.
      if (MainFormHelper.IMainForm == null)
        return;
      if (this.TreeView.ImageList == null)
        this.TreeView.ImageList = MainFormHelper.IMainForm.TreeViewImageList;
      this.TreeView.Nodes.Clear();
      TemplatesTreeNode templatesTreeNode = new TemplatesTreeNode(this.dats, MainFormHelper.IMainForm);
      this.TreeView.Nodes.Add(templatesTreeNode);
      // Group id 0 is used as the parent of top-level groups and templates.
      this.PopulateNodes(0U, templatesTreeNode.Nodes);
    }

    [DefaultValue(TemplateTypes.All)]
    public TemplateTypes TemplateTypes
    {
      get
      {
        return this.templateTypes;
      }
      set
      {
        this.templateTypes = value;
      }
    }

    private void PopulateNodes(uint parentId, TreeNodeCollection nodes)
    {
      List<BaseTreeNode> list = null;
      foreach (TemplateGroupCfg templateGroupCfg in this.dats.TemplateGroupsDat.GetChildren(parentId))
      {
        if (list == null)
          list = new List<BaseTreeNode>();
        // A list is only created when at least one group exists, so an empty level adds nothing.
        list.Add(new TemplateGroupTreeNode(null, templateGroupCfg));
      }
      if (list != null)
      {
        nodes.AddRange(Enumerable.ToArray<BaseTreeNode>(Enumerable.OrderBy<BaseTreeNode, string>(list, i => i.Text)));
        // Walks the collection after the sorted groups have been added, so each new group node is
        // filled with its own subgroups and templates depth first.
        foreach (TreeNode treeNode in nodes)
        {
          TemplateGroupTreeNode group = treeNode as TemplateGroupTreeNode;
          if (group != null)
            this.PopulateNodes(group.GroupId, group.Nodes);
        }
      }
      list = null;
      foreach (TemplateCfg templateCfg in this.dats.TemplatesDat.GetTemplateGroupItems(parentId))
      {
        // A template passes only when every bit of its type is also set in TemplateTypes; for
        // example a type of 0b0100 passes a mask of 0b0110 but not 0b0010.
        if ((ushort) templateCfg.BaseCfg.Type == ((ushort) this.templateTypes & (ushort) templateCfg.BaseCfg.Type))
        {
          if (list == null)
            list = new List<BaseTreeNode>();
          TemplateTreeNode templateTreeNode = new TemplateTreeNode(null, templateCfg, null);
          list.Add(templateTreeNode);
        }
      }
      if (list == null)
        return;
      // The templates are added after the groups, so within one level the groups always come
      // before the templates.
      nodes.AddRange(Enumerable.ToArray<BaseTreeNode>(Enumerable.OrderBy<BaseTreeNode, string>(list, i => i.Text)));
    }
  }
}
