namespace ServerManager.Lib.Forms {
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;

  /// <summary>Tree view with check boxes, drag and drop and search.</summary>
  public class CBTreeView : CBFlickerFreeTreeView {
    #region Fields

    private const uint TVSIL_STATE = 2;
    private const uint TVIF_STATE = 8;
    private const uint TVIF_HANDLE = 16;
    private const uint TV_FIRST = 4352;
    /// <summary>
    /// TV_FIRST + 12 (4352 + 12 = 4364). SETITEMA below is + 13 and SETIMAGELIST is + 9.
    /// </summary>
    private const uint TVM_GETITEMA = 4364;
    private const uint TVM_SETITEMA = 4365;
    private const uint TVM_SETIMAGELIST = 4361;
    /// <summary>
    /// 61440 is 0xF000, bits 12 to 15 of the item state, which hold the state image index. This is
    /// why the index is shifted by 12.
    /// </summary>
    private const uint TVIS_STATEIMAGEMASK = 61440;

    private bool autoCheckChildNodes = true;

    private bool collapsing;

    private Dictionary<Type, List<Type>> dragTypes;

    private TreeNode previousDragOverDragNode;

    private Type currentDragSourceNodeType;

    private TreeNode draggedTreeNode;

    private bool expanding;

    private long lastTimeExpanded = DateTime.Now.Ticks;

    private bool rightMouseButtonDown;

    private Timer timer;

    private bool ignoreAfterCheck;

    #endregion

    /// <summary>Initialise the view.</summary>
    public CBTreeView() {
      // The selected node stays highlighted when the view loses focus, which Find and drag-drop
      // rely on to show their result.
      this.HideSelection = false;
      this.DragDrop += this.tvw_DragDrop;
      this.DragEnter += this.tvw_DragEnter;
      this.DragLeave += this.tvw_DragLeave;
      this.DragOver += this.tvw_DragOver;
      this.ItemDrag += this.tvw_ItemDrag;
      this.GiveFeedback += this.tvw_GiveFeedback;
      this.AfterCollapse += this.tvw_AfterCollapse;
      this.BeforeCollapse += this.tvw_BeforeCollapse;
      this.AfterExpand += this.tvw_AfterExpand;
      this.BeforeExpand += this.tvw_BeforeExpand;
      this.MouseDown += this.tvw_MouseDown;
      this.AfterCheck += this.tvw_AfterCheck;
      this.timer = new Timer();
      // The timer starts only during a drag that has a registered source type.
      this.timer.Interval = 30;
      this.timer.Tick += this.timer_Tick;
    }

    /// <summary>Raised when a node has been dropped on a target node.</summary>
    public event ItemDragDrop OnItemDragDropped;

    /// <summary>Raised when nodes have been dropped on a target node.</summary>
    public event ItemsDragDrop OnItemsDragDropped;

    /// <summary>Get/set flag: IgnoreAfterCheck.</summary>
    [DefaultValue(false)]
    public bool IgnoreAfterCheck {
      get { return this.ignoreAfterCheck; }
      set { this.ignoreAfterCheck = value; }
    }

    /// <summary>Gets/sets flag: AutoCheckChildNodes.</summary>
    [DefaultValue(true)]
    public bool AutoCheckChildNodes {
      get { return this.autoCheckChildNodes; }
      set { this.autoCheckChildNodes = value; }
    }

    /// <summary>After tree view node is checked.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.TreeViewEventArgs"/> instance containing the event data.</param>
    private void tvw_AfterCheck(object sender, TreeViewEventArgs e) {
      // Only a check, never an uncheck, moves focus and selection to the node, unless
      // IgnoreAfterCheck is set.
      if (!this.ignoreAfterCheck && e.Node.Checked) {
        this.Focus();
        this.SelectedNode = e.Node;
      }

      // Unchecking always cascades to the children, but checking cascades only when
      // AutoCheckChildNodes is true. CheckAll sets only the direct children, and each child's own
      // AfterCheck repeats this step, so a whole subtree is updated one level at a time.
      if (this.autoCheckChildNodes || !e.Node.Checked) {
        this.CheckAll(e.Node.Nodes, e.Node.Checked);
      }
    }

    /// <summary>Check all nodes.</summary>
    /// <param name="check">if set to <c>true</c> check.</param>
    public void CheckAll(bool check) {
      this.CheckAll(this.Nodes, check);
    }

    private void CheckAll(TreeNodeCollection nodes, bool check) {
      bool old = this.ignoreAfterCheck;
      // While the flag is set, children ticked here do not take focus or become the selected node.
      // The downward cascade still runs.
      this.ignoreAfterCheck = true;
      try {
        foreach (TreeNode n in nodes) {
          // A node with no visible check box is left as it is, so the cascade stops there and its
          // descendants are not reached.
          if (this.CheckBoxIsVisible(n)) {
            n.Checked = check;
          }
        }
      }
      finally {
        // This leaves the flag set when the caller had already set it, so a nested call never
        // clears it early.
        if (!old) {
          this.ignoreAfterCheck = false;
        }
      }
    }

    /// <summary>Select the level 1 nodes.</summary>
    /// <param name="check">The check.</param>
    public void SelectLevel1(bool check) {
      if (this.SelectedNode != null) {
        if (!check) {
          // Unchecking the selected node clears its subtree through the AfterCheck cascade.
          this.SelectedNode.Checked = false;
        }
        else {
          bool old = this.ignoreAfterCheck;
          // The selection stays on the parent while its direct children are ticked. Each child may
          // still cascade further through AfterCheck.
          this.ignoreAfterCheck = true;
          try {
            foreach (TreeNode n in this.SelectedNode.Nodes) {
              n.Checked = true;
            }
          }
          finally {
            this.ignoreAfterCheck = old;
          }
        }
      }
    }

    /// <summary>Has the node been checked?</summary>
    public bool IsNodeChecked {
      get { return this.IsChildNodeChecked(this.Nodes); }
    }

    /// <param name="nodes">The nodes.</param>
    private bool IsChildNodeChecked(TreeNodeCollection nodes) {
      // Depth-first, stopping at the first checked node. An empty tree gives false.
      foreach (TreeNode n in nodes) {
        if (n.Checked) {
          return true;
        }
        if (this.IsChildNodeChecked(n.Nodes)) {
          return true;
        }
      }
      return false;
    }

    /// <param name="node">The node.</param>
    /// <param name="state">The state.</param>
    public void SetCheckState(TreeNode node, TreeViewCheckState state) {
      TVITEMA tv = new TVITEMA();
      tv.mask = TVIF_HANDLE | TVIF_STATE;
      try {
        // If the node handle cannot be read, the state is left unchanged and nothing is reported.
        tv.hItem = node.Handle;
      } catch (Exception) {
        return;
      }
      tv.stateMask = TVIS_STATEIMAGEMASK;
      tv.state = (uint)this.IndexToStateImageMask((int)state);
      CheckState(this.Handle, TVM_SETITEMA, 0, tv);
    }

    /// <param name="node">The node.</param>
    public bool CheckBoxIsVisible(TreeNode node) {
      TVITEMA tv = new TVITEMA();
      tv.mask = TVIF_HANDLE | TVIF_STATE;
      tv.hItem = node.Handle;
      tv.stateMask = TVIS_STATEIMAGEMASK;
      tv.state = 0;
      // The result is read back from tv.state after the message fills it.
      CheckState(this.Handle, TVM_GETITEMA, 0, tv);
      // The checkBox is visible if the indexImage of the state matches 
      // the state with the indexImage of the treeNode
      return (tv.state >> 12) != 0;
    }

    /// <param name="i">The i.</param>
    private int IndexToStateImageMask(int i) {
      // Converts a state image index to state bits, for example 2 << 12 = 8192 (0x2000).
      return i << 12;
    }

    /// <param name="i">The i.</param>
    private int StateToIndexImageMask(uint i) {
      return (int)(i >> 12);
    }

    /// <param name="tn">The tn.</param>
    /// <param name="recursive">The recursive.</param>
    public void RemoveCheckBox(TreeNode tn, bool recursive) {
      this.SetCheckState(tn, TreeViewCheckState.None);

      if (recursive) {
        foreach (TreeNode n in tn.Nodes) {
          this.RemoveCheckBox(n, true);
        }
      }
    }

    /// <param name="nodes">The nodes.</param>
    /// <param name="itmLst">The itm LST.</param>
    /// <param name="nodesToRemove">The nodes to remove.</param>
    public List<string> UpdateNodes(TreeNodeCollection nodes, List<string> itmLst, out List<TreeNode> nodesToRemove) {
      // Matching is by exact node text. The tree is not changed here, so the caller can remove the
      // nodes after enumeration. A missing text listed twice is returned twice.
      nodesToRemove = new List<TreeNode>();
      foreach (TreeNode tn in nodes) {
        bool found = false;
        foreach (string lst in itmLst) {
          if (lst == tn.Text) {
            found = true;
            break;
          }
        }

        if (!found) {
          nodesToRemove.Add(tn);
        }
      }

      List<string> itemsToAdd = new List<string>();
      foreach (string lst in itmLst) {
        bool found = false;
        foreach (TreeNode tn in nodes) {
          if (lst == tn.Text) {
            found = true;
            break;
          }
        }

        if (!found) {
          itemsToAdd.Add(lst);
        }
      }

      return itemsToAdd;
    }

    /// <summary>Gets flag: RightMouseButtonDown.</summary>
    [DefaultValue(false)]
    [Browsable(false)]
    public bool RightMouseButtonDown {
      get { return this.rightMouseButtonDown; }
    }

    /// <summary>Tree view mouse down.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
    private void tvw_MouseDown(object sender, MouseEventArgs e) {
      //// Select the node on right button click.
      if (e.Button == MouseButtons.Right) {
        TreeNode tn = this.GetNodeAt(e.Location);
        if (tn != null) {
          // The flag is true only while the selection changes, so selection handlers can tell a
          // right-click selection.
          this.rightMouseButtonDown = true;
          this.SelectedNode = tn;
          this.rightMouseButtonDown = false;
        }
      }
    }

    /// <summary>Gets flag: Collapsing.</summary>
    [DefaultValue(false)]
    [Browsable(false)]
    public bool Collapsing {
      get { return this.collapsing; }
    }

    /// <summary>Before collapsing.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.TreeViewCancelEventArgs"/> instance containing the event data.</param>
    private void tvw_BeforeCollapse(object sender, TreeViewCancelEventArgs e) {
      this.collapsing = true;
    }

    /// <summary>After tree collapsed.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.TreeViewEventArgs"/> instance containing the event data.</param>
    private void tvw_AfterCollapse(object sender, TreeViewEventArgs e) {
      this.collapsing = false;
    }

    /// <summary>Gets flag: Expanding.</summary>
    [DefaultValue(false)]
    [Browsable(false)]
    public bool Expanding {
      get { return this.expanding; }
    }

    /// <summary>Before tree expanded.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.TreeViewCancelEventArgs"/> instance containing the event data.</param>
    private void tvw_BeforeExpand(object sender, TreeViewCancelEventArgs e) {
      this.expanding = true;
    }

    /// <summary>Tree has been expanded.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.TreeViewEventArgs"/> instance containing the event data.</param>
    private void tvw_AfterExpand(object sender, TreeViewEventArgs e) {
      this.expanding = false;
      this.lastTimeExpanded = DateTime.Now.Ticks;
    }

    /// <summary>Gets LastTimeExpanded</summary>
    public long LastTimeExpanded {
      get {
        if (this.lastTimeExpanded == 0) {
          return 0;
        }

        // Elapsed ticks since the last expand, or since construction if nothing has expanded yet.
        // One tick is 100 ns, so one second returns 10,000,000.
        TimeSpan ts = new TimeSpan(DateTime.Now.Ticks - this.lastTimeExpanded);
        return ts.Ticks;
      }
    }

    /// <summary>Event raise on mouse double click.</summary>
    public event EventHandler OnMouseDoubleClicked;

    /// <summary>Over rider for the window event loop</summary>
    /// <param name="m"><see cref="System.Windows.Forms.Message">Message</see> sent to the windows.</param>
    protected override void WndProc(ref Message m) {
      //// Handle double click.
      if (m.Msg == 0x203 && this.OnMouseDoubleClicked != null) {
        this.OnMouseDoubleClicked(this, new EventArgs());
      }
      else {
        base.WndProc(ref m);
      }
    }

    /// <summary>Add an allowed drag source/target combiation.</summary>
    /// <param name="source">The source.</param>
    /// <param name="target">The target.</param>
    public void AddDragType(Type source, Type target) {
      if (this.dragTypes == null) {
        this.dragTypes = new Dictionary<Type, List<Type>>();
      }

      if (this.dragTypes.ContainsKey(source)) {
        // Duplicate targets are not filtered.
        this.dragTypes[source].Add(target);
      }
      else {
        List<Type> list = new List<Type>();
        list.Add(target);
        this.dragTypes.Add(source, list);
      }
    }

    /// <summary>Tree view drag drop.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
    private void tvw_DragDrop(object sender, DragEventArgs e) {
      try {
        // Auto-scrolling stops before any drop handling.
        this.timer.Enabled = false;

        if (this.dragTypes == null) {
          return;
        }

        Point point = this.PointToClient(new Point(e.X, e.Y));
        TreeNode target = this.GetNodeAt(point);
        if (target == null) {
          return;
        }

        if (this.draggedTreeNode == target) {
          return;
        }

        if (this.dragTypes.ContainsKey(this.currentDragSourceNodeType)) {
          foreach (Type targetType in this.dragTypes[this.currentDragSourceNodeType]) {
            // A target matches a registered type only exactly or through its direct base type.
            // Deeper inheritance does not match.
            if (target.GetType() == targetType || target.GetType().BaseType == targetType) {
              TreeNode[] sources = this.GetDraggedTreeNodes(e);
              if (sources != null && sources.Length > 0) {
                TreeNode source = sources[0];
                // A drop is refused onto the node's own parent. It is also refused onto a sibling
                // of the same type, unless the node's type is the parent's type or a base of it.
                // Only the first dragged node is tested. The same rule is used in DragOver to
                // withhold the highlight.
                if (source.Parent == target
                  || (source.Parent == target.Parent 
                    && source.GetType() == target.GetType() 
                    && (source.Parent == null || source.GetType() != source.Parent.GetType()) 
                    && (source.Parent == null || !source.Parent.GetType().IsSubclassOf(source.GetType())))) {
                  return;
                }

                // The cursor and repaint come before the handlers run, so the wait cursor shows
                // during long drop handling.
                this.Cursor = Cursors.WaitCursor;
                this.Refresh();

                // Both events fire for the same drop: the single-node event with the first source,
                // and the multi-node event with all sources.
                if (this.OnItemDragDropped != null) {
                  this.OnItemDragDropped(sources[0], target, e.Effect);
                }

                if (this.OnItemsDragDropped != null) {
                  this.OnItemsDragDropped(sources, target, e.Effect);
                }

                this.SelectedNode = sources[0];
                return;
              }
            }
          }
        }
      } catch (Exception ex) {
        CBMessageBox.Show(ex);
      } finally {
        // This runs on every exit, including early returns, so the last highlighted node and the
        // cursor are always restored.
        if (this.previousDragOverDragNode != null) {
          this.previousDragOverDragNode.BackColor = SystemColors.Window;
          this.previousDragOverDragNode.ForeColor = SystemColors.WindowText;
          this.previousDragOverDragNode = null;
        }

        // restore default cursor here
        this.Cursor = Cursors.Default;
      }
    }

    /// <summary>Tree view drag enter.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
    private void tvw_DragEnter(object sender, DragEventArgs e) {
      this.currentDragSourceNodeType = null;
      // The effect is offered before the source type is known. A drag whose data matches no
      // registered type still shows the allowed effect.
      e.Effect = e.AllowedEffect;
      // The first data format whose object type is registered wins. The timer that scrolls during
      // the drag starts only in that case.
      foreach (string format in e.Data.GetFormats()) {
        object data = e.Data.GetData(format);
        if (data == null) {
          continue;
        }

        Type objType = data.GetType();
        if (this.SetDragSourceNodeType(objType)) {
          break;
        }
      }

      if (this.currentDragSourceNodeType != null) {
        this.timer.Enabled = true;
      }
    }

    private bool SetDragSourceNodeType(Type objType) {
      if (this.dragTypes.ContainsKey(objType)
        || this.dragTypes.ContainsKey(objType.BaseType)) {
        // The data's own type is stored, not the matching key. Later lookups in dragTypes use this
        // stored type.
        this.currentDragSourceNodeType = objType;
        return true;
      }

      foreach (Type type in this.dragTypes.Keys) {
        // A drag of several nodes is accepted when its data is an array of a registered source
        // type.
        if (objType == type.MakeArrayType()
          || objType.IsSubclassOf(type.MakeArrayType())) {
          this.currentDragSourceNodeType = objType;
          return true;
        }
      }

      return false;
    }

    /// <summary>Tree view drag leave.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void tvw_DragLeave(object sender, EventArgs e) {
      if (this.previousDragOverDragNode != null) {
        this.previousDragOverDragNode.BackColor = SystemColors.Window;
        this.previousDragOverDragNode.ForeColor = SystemColors.WindowText;
        this.previousDragOverDragNode = null;
      }

      this.timer.Enabled = false;
    }

    /// <summary>Tree view drag over.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
    private void tvw_DragOver(object sender, DragEventArgs e) {
      try {
        Point point = this.PointToClient(new Point(e.X, e.Y));
        TreeNode target = this.GetNodeAt(point);
        if (target == null) {
          this.RemoveDragDropEffects(null);
          return;
        }

        if (this.draggedTreeNode != null) {
          if (this.draggedTreeNode == target) {
            this.RemoveDragDropEffects(null);
            return;
          }

          if (this.draggedTreeNode.Parent == target
            || (this.draggedTreeNode.Parent == target.Parent 
              && this.draggedTreeNode.GetType() == target.GetType() 
              && (this.draggedTreeNode.Parent == null || this.draggedTreeNode.GetType() != this.draggedTreeNode.Parent.GetType())
              && (this.draggedTreeNode.Parent == null || !this.draggedTreeNode.Parent.GetType().IsSubclassOf(this.draggedTreeNode.GetType())))) {
            this.RemoveDragDropEffects(target);
            return;
          }
        }

        if (this.currentDragSourceNodeType != null && this.dragTypes.ContainsKey(this.currentDragSourceNodeType)) {
          foreach (Type targetType in this.dragTypes[this.currentDragSourceNodeType]) {
            if (target.GetType() == targetType || target.GetType().BaseType == targetType) {
              TreeNode[] sources = this.GetDraggedTreeNodes(e);
              if (sources != null && sources.Length > 0) {
                e.Effect = e.AllowedEffect;
                target.BackColor = SystemColors.Highlight;
                target.ForeColor = SystemColors.HighlightText;
              }
            }
          }
        }

        // Makes the target the tracked node and clears the highlight from the node before it, so
        // at most one node is highlighted.
        this.RemoveDragDropEffects(target);
      } catch (Exception ex) {
        CBMessageBox.Show(ex);
      }
    }

    /// <param name="target">The target.</param>
    private void RemoveDragDropEffects(TreeNode target) {
      // The colours are reset only when the pointer has moved to a different node.
      if (this.previousDragOverDragNode != null && this.previousDragOverDragNode != target) {
        this.previousDragOverDragNode.BackColor = SystemColors.Window;
        this.previousDragOverDragNode.ForeColor = SystemColors.WindowText;
      }

      this.previousDragOverDragNode = target;
    }

    /// <summary>Tree view item drag.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.ItemDragEventArgs"/> instance containing the event data.</param>
    private void tvw_ItemDrag(object sender, ItemDragEventArgs e) {
      if (this.dragTypes == null) {
        return;
      }

      this.draggedTreeNode = e.Item as TreeNode;
      // Only registered node types start a drag. The left button moves and the right button links,
      // and other buttons do nothing.
      if (this.dragTypes.ContainsKey(e.Item.GetType()) || this.dragTypes.ContainsKey(e.Item.GetType().BaseType)) {
        if (e.Button == MouseButtons.Left) {
          this.DoDragDrop(e.Item, DragDropEffects.Move);
        } else if (e.Button == MouseButtons.Right) {
          this.DoDragDrop(e.Item, DragDropEffects.Link);
        }
      }
    }

    /// <summary>Gets the dragged tree nodes.</summary>
    /// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
    /// <returns>The drag tree nodes.</returns>
    private TreeNode[] GetDraggedTreeNodes(DragEventArgs e) {
      if (!this.currentDragSourceNodeType.IsArray) {
        // A single dragged node is wrapped in a one-element array so both drop events get the same
        // shape.
        return new TreeNode[] { (TreeNode)e.Data.GetData(this.currentDragSourceNodeType) };
      }

      return (TreeNode[])e.Data.GetData(this.currentDragSourceNodeType);
    }

    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.GiveFeedbackEventArgs"/> instance containing the event data.</param>
    private void tvw_GiveFeedback(object sender, GiveFeedbackEventArgs e) {
    }

    /// <summary>Timer tick.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void timer_Tick(object sender, EventArgs e) {
      Point mp = this.PointToClient(Control.MousePosition);
      TreeNode tn = this.GetNodeAt(mp);
      // Scrolling happens only while the pointer is over a node.
      if (tn == null) {
        return;
      }

      // The pointer must be within 30 pixels of the top or bottom edge. Each 30 ms tick then
      // reveals one more node, about 33 rows a second. For a view 400 pixels high, the lower band
      // is Y > 370.
      if (mp.Y < 30) {
        if (tn.PrevVisibleNode != null) {
          tn = tn.PrevVisibleNode;
          tn.EnsureVisible();
        }
      } else if (mp.Y > this.Size.Height - 30) {
        if (tn.NextVisibleNode != null) {
          tn = tn.NextVisibleNode;
          tn.EnsureVisible();
        }
      }
    }

    /// <summary>Get selected tree nodes.</summary>
    /// <returns>The selected nodes.</returns>
    public List<TreeNode> GetSelectedTreeNodes() {
      List<TreeNode> selectedNodes = new List<TreeNode>();

      // An unchecked selected node is returned alone. Otherwise every checked node in the tree is
      // returned, parents before children. The list is empty when nothing is checked.
      if (this.SelectedNode != null && !this.SelectedNode.Checked) {
        selectedNodes.Add(this.SelectedNode);
        return selectedNodes;
      }

      foreach (TreeNode tn in Nodes) {
        this.GetSelectedTreeNodes(tn, selectedNodes);
      }

      return selectedNodes;
    }

    /// <summary>Get selected tree nodes.</summary>
    /// <param name="requireCheck">if set to <c>true</c> [require check].</param>
    /// <returns>The selected nodes list.</returns>
    public List<TreeNode> GetSelectedTreeNodes(bool requireCheck) {
      List<TreeNode> selectedNodes = new List<TreeNode>();

      // With requireCheck true, only checked nodes are returned, even when the selected node is
      // unchecked.
      if (!requireCheck && this.SelectedNode != null && !this.SelectedNode.Checked) {
        selectedNodes.Add(this.SelectedNode);
        return selectedNodes;
      }

      foreach (TreeNode tn in Nodes) {
        this.GetSelectedTreeNodes(tn, selectedNodes);
      }

      return selectedNodes;
    }

    /// <summary>Get selected tree nodes.</summary>
    /// <param name="tn">The tn.</param>
    /// <param name="selectedNodes">The selected nodes.</param>
    private void GetSelectedTreeNodes(TreeNode tn, List<TreeNode> selectedNodes) {
      if (tn.Checked) {
        selectedNodes.Add(tn);
      }

      foreach (TreeNode child in tn.Nodes) {
        this.GetSelectedTreeNodes(child, selectedNodes);
      }
    }

    /// <summary>Find and select the next node that matches the filter.</summary>
    /// <param name="filter">The filter to use when searching.</param>
    public void Find(ServerManager.Lib.Filters.FindObjectFilter filter) {
      this.ValidateSearchCriteria(filter);

      if (!filter.searchUp) {
        // The search starts below the selected node, not at it, so repeated calls move on to the
        // next match. With no selection, the whole tree is searched.
        TreeNode tn = this.Recurse(this.SelectedNode, filter);
        if (tn != null) {
          this.SelectedNode = tn;
          this.Focus();
          return;
        }

        // Wraps around: the whole tree is searched again from the top.
        tn = this.Recurse(this.Nodes, filter);

        if (tn != null) {
          this.SelectedNode = tn;
          this.Focus();
          return;
        }
      } else {
        // The search runs backwards in reverse tree order from the node before the selection, then
        // restarts from the deepest last node.
        TreeNode tn = this.RecurseUp(this.SelectedNode, filter);

        if (tn != null) {
          this.SelectedNode = tn;
          this.Focus();
          return;
        }

        TreeNode lcn = this.LastChildNode;
        if (lcn != null) {
          tn = this.RecurseCurNodeUp(lcn, filter);

          if (tn != null) {
            this.SelectedNode = tn;
            this.Focus();
            return;
          }
        }

        tn = this.RecurseUp(lcn, filter);

        if (tn != null) {
          this.SelectedNode = tn;
          this.Focus();
          return;
        }
      }

      // A search that finds nothing throws, with the filter's text in the message.
      throw new Exception(string.Format("'{0}' not found.", filter));
    }

    /// <summary>Recurse the <see cref="ServerManager.Lib.Forms.CBTreeView"/></summary>
    /// <param name="tn">The node.</param>
    /// <param name="filter">The filter to use when searching.</param>
    /// <returns>The node that matches the search.</returns>
    private TreeNode Recurse(TreeNode tn, ServerManager.Lib.Filters.FindObjectFilter filter) {
      // CBExpand is called on every BaseTreeNode visited, before its children are read.
      if (tn is ServerManager.Lib.TreeNodes.BaseTreeNode) {
        ((ServerManager.Lib.TreeNodes.BaseTreeNode)tn).CBExpand();
      }

      TreeNode match = this.Recurse(tn == null ? this.Nodes : tn.Nodes, filter);
      if (match != null) {
        return match;
      }

      if (tn == null) {
        return null;
      }

      // After the subtree, the following siblings are searched, then the following siblings of
      // each ancestor in turn. Nothing before the start node is reached.
      match = this.RecurseCurNode(tn.NextNode, filter);
      if (match != null) {
        return match;
      }
      while (tn.Parent != null) {
        if (tn.Parent.NextNode != null) {
          match = this.RecurseCurNode(tn.Parent.NextNode, filter);
          if (match != null) {
            return match;
          }
        }

        tn = tn.Parent;
      }

      return null;
    }

    /// <summary>Recurse the nodes.</summary>
    /// <param name="tn">The tn.</param>
    /// <param name="filter">The filter to use when searching.</param>
    /// <returns>The node that matches the search.</returns>
    private TreeNode RecurseCurNode(TreeNode tn, ServerManager.Lib.Filters.FindObjectFilter filter) {
      while (tn != null) {
        // A node matches only if its text and the IsMatch filter both match.
        if (tn.Text.MatchString(filter.criteria, filter.matchCase, filter.useRegEx) && this.IsMatch(tn, filter)) {
          return tn;
        }

        if (tn is ServerManager.Lib.TreeNodes.BaseTreeNode) {
          ((ServerManager.Lib.TreeNodes.BaseTreeNode)tn).CBExpand();
        }

        TreeNode match = this.Recurse(tn.Nodes, filter);
        if (match != null) {
          return match;
        }

        tn = tn.NextNode;
      }

      return null;
    }

    /// <summary>Recurse the given nodes.</summary>
    /// <param name="nodes">The nodes.</param>
    /// <param name="filter">The filter to use when searching.</param>
    /// <returns>The node that matches the search.</returns>
    private TreeNode Recurse(TreeNodeCollection nodes, ServerManager.Lib.Filters.FindObjectFilter filter) {
      foreach (TreeNode tn in nodes) {
        if (tn.Text.MatchString(filter.criteria, filter.matchCase, filter.useRegEx) && this.IsMatch(tn, filter)) {
          return tn;
        }

        if (tn is ServerManager.Lib.TreeNodes.BaseTreeNode) {
          ((ServerManager.Lib.TreeNodes.BaseTreeNode)tn).CBExpand();
        }

        TreeNode match = this.Recurse(tn.Nodes, filter);
        if (match != null) {
          return match;
        }
      }

      return null;
    }

    /// <summary>Is the node a match?</summary>
    /// <param name="tn">The node.</param>
    /// <param name="filter">The filter to use when searching.</param>
    /// <returns>Returns true if the tree node is a match, otherwise false.</returns>
    private bool IsMatch(TreeNode tn, ServerManager.Lib.Filters.FindObjectFilter filter) {
      // Searches other than computer searches match on text alone. A computer search matches only
      // host nodes.
      if (filter.searchComputers) {
        ServerManager.Lib.TreeNodes.HostTreeNode htn = tn as ServerManager.Lib.TreeNodes.HostTreeNode;
        if (htn == null) {
          return false;
        }

        if (filter.filterCfg != null) {
          ServerManager.Lib.DirectoryServices.Filters.DirectoryServiceFilterCfg dsCfg = filter.filterCfg.BaseCfg as ServerManager.Lib.DirectoryServices.Filters.DirectoryServiceFilterCfg;
          if (dsCfg != null) {
            // A host with no directory entry never matches a directory filter.
            System.DirectoryServices.DirectoryEntry entry = ServerManager.Lib.DirectoryServices.DirectoryServicesHelper.GetHostEntry(htn.Cfg.Dats, htn.Cfg.Host, null);
            if (entry == null) {
              return false;
            }

            if (!dsCfg.IsMatch(entry)) {
              return false;
            }
          }
        }

        if (filter.netServerInfoType != NetServerInfo.SV_101_TYPES.SV_TYPE_ALL) {
          NetServerInfo.SV_101_TYPES nssInfo = NetServerInfo.GetType(htn.Cfg.Host);
          // Every requested role bit must be set on the host. For example, asking for A|B rejects
          // a host that has only A. SV_TYPE_ALL turns the role test off.
          if ((filter.netServerInfoType & nssInfo) != filter.netServerInfoType) {
            return false;
          }
        }
      }

      return true;
    }

    /// <summary>Recurse up.</summary>
    /// <param name="tn">The tn.</param>
    /// <param name="filter">The filter to use when searching.</param>
    /// <returns>The tree node that matches the search.</returns>
    private TreeNode RecurseUp(TreeNode tn, ServerManager.Lib.Filters.FindObjectFilter filter) {
      if (tn == null) {
        tn = this.LastChildNode;
      }
      else if (tn.PrevNode == null) {
        tn = tn.Parent;
      }
      else {
        // Moves to the last descendant of the previous sibling, the node just before this one in
        // tree order. Every previous sibling must be a BaseTreeNode, or the cast throws.
        tn = ((ServerManager.Lib.TreeNodes.BaseTreeNode)tn.PrevNode).LastChildNode;
      }

      return this.RecurseCurNodeUp(tn, filter);
    }

    /// <summary>Recurse the node up.</summary>
    /// <param name="tn">The tn.</param>
    /// <param name="filter">The filter to use when searching.</param>
    /// <returns>The node that matches that search.</returns>
    private TreeNode RecurseCurNodeUp(TreeNode tn, ServerManager.Lib.Filters.FindObjectFilter filter) {
      if (tn != null) {
        if (tn.Text.MatchString(filter.criteria, filter.matchCase, filter.useRegEx) && this.IsMatch(tn, filter)) {
          return tn;
        }
        else if (tn.PrevNode != null) {
          TreeNode nlcn = ((ServerManager.Lib.TreeNodes.BaseTreeNode)tn.PrevNode).LastChildNode;
          TreeNode match = this.RecurseCurNodeUp(nlcn, filter);
          if (match != null) {
            return match;
          }
        }
        else if (tn.Parent != null) {
          TreeNode match = this.RecurseCurNodeUp(tn.Parent, filter);
          if (match != null) {
            return match;
          }
        }
      }

      return null;
    }

    /// <summary>Gets the last child node in this tree.</summary>
    private TreeNode LastChildNode {
      get {
        if (this.Nodes.Count == 0) {
          return null;
        }

        TreeNode tn;
        // Follows the last child down, expanding each level, and returns the deepest last node.
        // The result is null only for an empty tree.
        for (tn = this.Nodes[this.Nodes.Count - 1]; tn != null; tn = tn.Nodes[tn.Nodes.Count - 1]) {
          if (tn is ServerManager.Lib.TreeNodes.BaseTreeNode) {
            ((ServerManager.Lib.TreeNodes.BaseTreeNode)tn).CBExpand();
          }

          if (tn.Nodes.Count == 0) {
            return tn;
          }
        }

        return null;
      }
    }

    /// <summary>Find all nodes in in the <see cref="ServerManager.Lib.Forms.CBTreeView"/></summary>
    /// <param name="filter">The filter to use when searching.</param>
    /// <returns>The tree nodes.</returns>
    public List<TreeNode> FindAll(ServerManager.Lib.Filters.FindObjectFilter filter) {
      List<TreeNode> matches = new List<TreeNode>();
      this.ValidateSearchCriteria(filter);
      if (!filter.searchUp) {
        TreeNode match = this.Recurse(this.Nodes, filter);
        while (match != null) {
          matches.Add(match);
          // Each search continues after the previous match and never wraps, so the loop ends at
          // the bottom of the tree.
          match = this.Recurse(match, filter);
        }
      }
      else {
        TreeNode lcn = this.LastChildNode;
        if (lcn != null) {
          TreeNode match = this.RecurseCurNodeUp(lcn, filter);
          while (match != null) {
            matches.Add(match);
            match = this.RecurseUp(match, filter);
          }
        }
      }

      if (matches.Count == 0) {
        throw new Exception(string.Format("'{0}' not found.", filter));
      }

      return matches;
    }

    /// <summary>Checks that search criteria have been given.</summary>
    /// <param name="filter">The filter to use when searching.</param>
    private void ValidateSearchCriteria(ServerManager.Lib.Filters.FindObjectFilter filter) {
      // A computer search needs at least one of text, a directory filter or a role. Other searches
      // need text.
      if (filter.searchComputers) {
        if (string.IsNullOrEmpty(filter.criteria)
          && filter.filterCfg == null
          && filter.netServerInfoType == NetServerInfo.SV_101_TYPES.SV_TYPE_ALL) {
          throw new Exception("Please specify the search criteria.");
        }
      }
      else if (string.IsNullOrEmpty(filter.criteria)) {
        throw new Exception("Please specify the search criteria.");
      }
    }

    /// <summary>See http://msdn.microsoft.com/en-us/library/aa924745(v=vs.85).aspx</summary>
    [StructLayout(LayoutKind.Sequential)]
    private class TVITEMA {
      public uint mask;
      public IntPtr hItem = System.IntPtr.Zero;
      public uint state;
      public uint stateMask;
      public uint pszText;
      public int cchTextMax;
      public int iImage;
      public int iSelectedImage;
      public int cChildren;
      public uint lParam;
    }

    /// <summary>Item drag drop handler.</summary>
    /// <param name="source">The source.</param>
    /// <param name="target">The target.</param>
    /// <param name="effect">The effect.</param>
    public delegate void ItemDragDrop(TreeNode source, TreeNode target, DragDropEffects effect);

    /// <summary>Items drag drop handler.</summary>
    /// <param name="sources">The sources.</param>
    /// <param name="target">The target.</param>
    /// <param name="effect">The effect.</param>
    public delegate void ItemsDragDrop(TreeNode[] sources, TreeNode target, DragDropEffects effect);

    #region Native Methods

    /// <summary>See http://msdn.microsoft.com/en-us/library/aa924778(v=vs.85).aspx. [In, Out]: Mono copies a
    /// class back only when told, and TVM_GETITEMA answers in it.</summary>
    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    private static extern uint CheckState(IntPtr hwnd, uint msg, uint zero, [In, Out] TVITEMA item);

    #endregion

  }
}
