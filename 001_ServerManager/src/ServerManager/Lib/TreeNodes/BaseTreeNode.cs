/*
 * The abstract base for the navigation tree's nodes, holding the dats and an optional main form.
 * Children load lazily: CBExpand runs RefreshChildren once, then drops an EmptyTreeNode
 * placeholder. Derived nodes identify their object through IsRepresentativeOf.
 * RefreshChildren(Type, cfgs) uses that to compare the current children with a cfg list, and it
 * reports additions and removals to the enclosing IpcServerTreeNode when a main form is set. The
 * class also provides ancestor lookups and menu command dispatch.
 */
namespace ServerManager.Lib.TreeNodes {
  using ActiproSoftware.UIStudio.Bar;
  using Cfgs;
  using Dat;
  using Hosts;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows.Forms;

  public abstract class BaseTreeNode : TreeNode {
    #region Fields (4) 

    /// <summary>
    /// Records whether the children were loaded through CBExpand. This is separate from
    /// TreeNode.IsExpanded, and the Expanded setter can reset it so the next CBExpand loads again.
    /// </summary>
    private bool expanded;
    protected const int MAX_TOOLTIP_LENGTH = 2048;
    protected IMainForm mainForm;
    protected Dats dats;

    #endregion Fields 

    #region Constructors (3) 

    protected BaseTreeNode() {
    }

    protected BaseTreeNode(Dats dats) {
      this.dats = dats;
    }

    protected BaseTreeNode(Dats dats, IMainForm mainForm)
      : this(dats) {
        this.mainForm = mainForm;
    }

    #endregion Constructors 

    #region Properties (1) 

    public Dats Dats {
      get { return dats; }
    }

    #endregion Properties 

    #region Methods (5) 

    // Public Methods (2) 

    public void AddNode(BaseTreeNode tn) {
      Nodes.Add(tn);
    }

    /// <summary>
    /// This node must already be in a TreeView, because TreeView is dereferenced to batch the
    /// redraw.
    /// </summary>
    public void AddNodeRange(List<BaseTreeNode> nodesToAdd) {
      if (nodesToAdd != null) {
        TreeView.BeginUpdate();
        foreach (TreeNode node in nodesToAdd) {
          Nodes.Add(node);
        }
        TreeView.EndUpdate();
      }
    }

    /// <summary>
    /// Returns true only on the first call. The flag is set before loading, so if RefreshChildren
    /// throws, the placeholder is still removed and the load is not retried.
    /// </summary>
    public bool CBExpand() {
      if (!expanded) {
        expanded = true;
        try {
          RefreshChildren();
        } finally {
          if (Nodes.Count >= 1 && Nodes[0] is EmptyTreeNode) {
            Nodes[0].Remove();
          }
        }
        return true;
      }
      return false;
    }

    public bool ContainsRepresentative(object obj) {
      foreach (object node in Nodes) {
        // Every child is cast to BaseTreeNode, so all children must derive from it.
        if (((BaseTreeNode)node).IsRepresentativeOf(obj)) {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Also searches nodes that are about to be added but are not children yet.
    /// </summary>
    public bool ContainsRepresentative(object obj, List<BaseTreeNode> nodes) {
      if (ContainsRepresentative(obj)) {
        return true;
      }
      if (nodes != null) {
        foreach (BaseTreeNode node in nodes) {
          if (node.IsRepresentativeOf(obj)) {
            return true;
          }
        }
      }
      return false;
    }

    public abstract bool IsRepresentativeOf(object obj);

    public BaseTreeNode GetRepresentative(object obj) {
      foreach (BaseTreeNode node in Nodes) {
        if (node.IsRepresentativeOf(obj)) {
          return node;
        }
      }
      return null;
    }

    public virtual void OnDoubleClicked() {
      ViewProperties();
    }

    public virtual bool ViewProperties() {
      return false;
    }

    public void RemoveNode(BaseTreeNode node) {
      // CloseReferences runs before the node is detached.
      node.CloseReferences();
      Nodes.Remove(node);
    }

    public void RemoveAllNodes() {
      foreach (BaseTreeNode node in Nodes) {
        node.CloseReferences();
      }
      Nodes.Clear();
    }

    public TreeNode RootNode {
      get {
        // Climbs to the top-most ancestor, or returns this node when it has no parent.
        TreeNode tn = this;
        for (TreeNode t = base.Parent; t != null; t = t.Parent) {
          tn = t;
        }
        return tn;
      }
    }

    public IpcServerTreeNode IpcServerTreeNode {
      get {
        if (this is IpcServerTreeNode) {
          return (IpcServerTreeNode)this;
        } else {
          if (base.Parent != null) {
            // Recurses up through parents, each of which is cast to BaseTreeNode. Returns null if
            // no IpcServerTreeNode encloses the node.
            return ((BaseTreeNode)base.Parent).IpcServerTreeNode;
          }
        }
        return null;
      }
    }

    public virtual bool SupportsLabelEdit() {
      return true;
    }

    // Public Virtual Methods (10) 

    public virtual void CloseReferences() {
    }

    /// <summary>
    /// Returns true when the command was handled. For Edit.Properties the result comes from
    /// ViewProperties, which returns false in this class.
    /// </summary>
    public virtual bool CommandClick(BarCommandLinkEventArgs e) {
      switch (e.Command.FullName) {
        case "View.ExpandAll":
          ExpandAll();
          return true;
        case "View.CollapseAll":
          Collapse(false);
          return true;
        case "Edit.Find":
        case "Edit.FindNext":
          FindNext();
          return true;
        case "Edit.Properties":
          return ViewProperties();
      }
      return false;
    }

    public virtual void Link(BaseTreeNode baseSourceTN) {
    }

    public virtual void Move(BaseTreeNode sourceTN) {
    }

    public virtual void RefreshChildren() {
    }

    public virtual void RefreshState() {
      // Only loaded children are refreshed, so unexpanded branches keep their old state.
      if (Expanded) {
        foreach (BaseTreeNode node in Nodes) {
          node.RefreshState();
        }
      }
    }

    public virtual void SynchronizePointerObject() {
    }

    public virtual void SynchronizeAndRefreshChildren() {
      SynchronizePointerObject();
      if (Expanded) {
        RefreshChildren();
      }
    }

    /// <summary>
    /// Called first by the RefreshChildren that know a child by its object: a reloaded dat holds new
    /// objects, so a child that has not re-read its object yet would be added a second time.
    /// </summary>
    protected void SynchronizeChildren() {
      foreach (TreeNode child in Nodes) {
        BaseTreeNode baseChild = child as BaseTreeNode;
        if (baseChild != null) baseChild.SynchronizePointerObject();
      }
    }

    public virtual void ShowPopupMenu() {
    }

    #endregion Methods 

    #region Properties (2) 

    public bool Expanded {
      get { return expanded; }
      set { expanded = value; }
    }

    public TreeNode Branch {
      get {
        // Returns the ancestor just below the IpcServerTreeNode, or the top-most node if there is
        // none. For Server > Computers > Group > this, it returns Computers.
        TreeNode tn = this;
        for (TreeNode parent = Parent; parent != null; parent = parent.Parent) {
          if (parent is IpcServerTreeNode) {
            break;
          }
          tn = parent;
        }
        return tn;
      }
    }

    #endregion Properties 

    #region Methods (11) 

    // Public Methods (1) 

    /// <summary>
    /// True when node is this node or one of its ancestors, so a node is never moved onto itself or
    /// into its own subtree.
    /// </summary>
    public bool IsTreeNodeParent(BaseTreeNode node) {
      for (BaseTreeNode tn = this; tn != null; tn = tn.Parent as BaseTreeNode) {
        if (tn == node) {
          return true;
        }
      }
      return false;
    }

    // Public Methods (2) 

    public BaseTreeNode GetParent(Type type) {
      // The search starts at the parent, not this node, and requires an exact type, so a subclass
      // of the given type does not match.
      TreeNode tn = Parent;
      while (tn != null) {
        if (tn.GetType().Equals(type)) {
          return tn as BaseTreeNode;
        }
        tn = tn.Parent;
      }
      return null;
    }

    // Protected Methods (2) 

    protected void SetImageAndToolTip(int newImageIndex, string newToolTip) {
      // Both image indices are written only on change. A tooltip longer than 2048 characters is
      // cut to 2048 and gets "...", for 2051 characters in total.
      if (newImageIndex != ImageIndex) {
        SelectedImageIndex = ImageIndex = newImageIndex;
      }
      if (newToolTip != null && newToolTip.Length > MAX_TOOLTIP_LENGTH) {
        newToolTip = newToolTip.Substring(0, MAX_TOOLTIP_LENGTH) + "...";
      }
      if (ToolTipText != newToolTip) {
        ToolTipText = newToolTip;
      }
    }

    public void RefreshChildren(Type cfgTreeNodeType, List<BasePkIdCfg> cfgs) {
      // Remove deleted nodes.
      List<BaseTreeNode> nodesToRemove = null;
      // Only children of exactly cfgTreeNodeType that expose a BasePkIdCfg can be removed, so
      // children of other kinds are left alone.
      foreach (BaseTreeNode node in Nodes) {
        IBasePkIdCfgTreeNode iBasePkIdCfgTreeNode = node as IBasePkIdCfgTreeNode;
        if (iBasePkIdCfgTreeNode != null && node.GetType() == cfgTreeNodeType) {
          if (!cfgs.Contains(iBasePkIdCfgTreeNode.BasePkIdCfg)) {
            if (nodesToRemove == null) {
              nodesToRemove = new List<BaseTreeNode>();
            }
            nodesToRemove.Add(node);
          }
        }
      }
      RemoveNodes(nodesToRemove);

      // Add new nodes.
      List<BaseTreeNode> nodesToAdd = null;
      // New nodes are created with this node as their parent argument, sorted by Text among
      // themselves, and appended after the existing children rather than merged into their order.
      foreach (BasePkIdCfg cfg in cfgs) {
        if (!ContainsRepresentative(cfg)) {
          if (nodesToAdd == null) {
            nodesToAdd = new List<BaseTreeNode>();
          }
          nodesToAdd.Add(cfg.CreateTreeNode(mainForm, this));
        }
      }
      if (nodesToAdd != null) {
        AddNodeRange((from i in nodesToAdd orderby i.Text select i).ToList());
        if (mainForm != null) {
          // Notifications run only when a main form is set, and in that case an enclosing
          // IpcServerTreeNode must exist.
          IpcServerTreeNode.OnTreeNodeRangeAdded(nodesToAdd);
        }
      }
    }

    protected void RemoveNodes(List<BaseTreeNode> nodesToRemove) {
      if (nodesToRemove != null) {
        foreach (BaseTreeNode nodeToRemove in nodesToRemove) {
          RemoveNode(nodeToRemove);
          if (mainForm != null) {
            IpcServerTreeNode.OnTreeNodeRemoved(nodeToRemove);
          }
        }
      }
    }

    private void FindNext() {
      MainFormHelper.IMainForm.FindNext();
    }

    public TreeNode LastChildNode {
      get {
        // Expands this node, then each last child in turn, and returns the deepest last
        // descendant. If this node has children A and B, and B has child C, the result is C.
        CBExpand();
        if (Nodes.Count == 0) {
          return this;
        } else {
          for (TreeNode tn = Nodes[Nodes.Count - 1]; tn != null; tn = (tn.Nodes[tn.Nodes.Count - 1])) {
            if (tn is BaseTreeNode) {
              ((BaseTreeNode)tn).CBExpand();
            }
            if (tn.Nodes.Count == 0) {
              return tn;
            }
          }
        }
        return null;
      }
    }

    #endregion Methods 
  }
}
