/*
 * A drop-down button that shows a CBTreeView beneath itself as a floating child of the top-level
 * control. A click populates the tree, sizes it to fit its nodes or the space below, expands as
 * much as fits, and focuses it. Enter, a selection or a double click on a value-carrying node
 * stores that node's value and arms the timer; the timer tick hides and detaches the tree, then
 * raises ValueChanged. Escape, focus leaving the tree or a second click also close it through the
 * timer, and flags keep the events raised by opening and hiding from counting as user actions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ActiproSoftware.UIStudio.Bar;
using System.ServiceProcess;
using System.Threading;

namespace ServerManager.Lib.Forms
{
    /// <summary>
    /// A combobox-like drop down treeview.
    /// </summary>
    public class DropDownButtonTreeViewCtrl : DropDownButtonCtrl
    {
        private CBTreeView tvw;
        private object selectedObject;
        /// <summary>
        /// Closing is deferred to this 1 ms timer, so hiding the tree and raising ValueChanged
        /// happen after the key, mouse or focus event that asked for it has finished.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        private bool displaySelection = true;

        /// <summary>
        /// Set while HideTreeView hides and detaches the tree, so the Leave that this causes is not
        /// treated as the user leaving.
        /// </summary>
        private bool ignoreNextTvwLeave;
        /// <summary>
        /// Tells HideTreeView to move focus back to this control; it is set by a selection and by
        /// Escape, but not when focus leaves the tree.
        /// </summary>
        private bool setFocus;
        /// <summary>
        /// Swallows the one AfterSelect or double click that may occur while the tree is being
        /// opened and focused.
        /// </summary>
        private bool ignoreNextAfterSelect;

        /// <summary>
        /// Set when a node was chosen, so timer_Tick raises ValueChanged only after a real
        /// selection; closing by Escape or by leaving the tree does not raise it.
        /// </summary>
        private bool valueChanged;

        public event EventHandler ValueChanged;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DropDownButtonTreeViewCtrl()
        {
            this.Click += new System.EventHandler(btn_Click);

            timer = new System.Windows.Forms.Timer();
            timer.Interval = 1;
            timer.Enabled = false;
            timer.Tick += new System.EventHandler(timer_Tick);

            tvw = new CBTreeView();
            tvw.BorderStyle = BorderStyle.FixedSingle;
            tvw.ShowRootLines = true;
            tvw.ShowPlusMinus = true;
            tvw.Visible = false;
            tvw.KeyPress += new KeyPressEventHandler(tvw_KeyPress);
            tvw.Leave += new EventHandler(tvw_Leave);
            tvw.AfterSelect += new TreeViewEventHandler(tvw_AfterSelect);
            tvw.OnMouseDoubleClicked += new EventHandler(tvw_OnMouseDoubleClicked);
        }

        /// <summary>
        /// Gets the TreeView.
        /// </summary>
        [Browsable(false)]
        public TreeView TreeView
        {
            get
            {
                return tvw;
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            get
            {
                return selectedObject;
            }
            set
            {
                // Setting Value in code does not raise ValueChanged, and a null value shows empty
                // text when DisplaySelection is on.
                selectedObject = value;
                if (displaySelection)
                    Text = (selectedObject != null) ? selectedObject.ToString() : string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets whether the text display should reflect the selection in the drop down.
        /// </summary>
        [DefaultValueAttribute(true)]
        public bool DisplaySelection
        {
            get
            {
                return displaySelection;
            }
            set
            {
                displaySelection = value;
            }
        }

        /// <summary>
        /// Populate the drop down container.
        /// </summary>
        protected virtual void PopulateDropDown()
        { }

        private void btn_Click(object sender, EventArgs e)
        {
            if (!tvw.Visible)
            {
                // Called on every open, before the height calculation, so the node count reflects
                // the freshly populated tree.
                PopulateDropDown();

                // The tree is a child of the top-level control, so the point below this control's
                // bottom-left corner is converted through screen coordinates into that control's
                // client coordinates.
                Point displayPoint = this.PointToScreen(new Point(0, Height));
                displayPoint = this.TopLevelControl.PointToClient(displayPoint);

                tvw.Location = displayPoint;

                ExpandStyles expScheme;
                tvw.Size = new System.Drawing.Size(this.Width, GetIdealDropDownHeight(out expScheme));
                if (!this.TopLevelControl.Controls.Contains(tvw))
                    this.TopLevelControl.Controls.Add(tvw);
                tvw.BringToFront();

                switch (expScheme)
                {
                    case ExpandStyles.All:
                        tvw.ExpandAll();
                        break;
                    case ExpandStyles.TopBranch:
                        foreach (TreeNode n in tvw.Nodes)
                        {
                            n.Expand();
                        }
                        break;
                }

                tvw.Visible = true;
                // Focusing the tree or clearing its selection can raise AfterSelect, which would
                // otherwise be taken as the user's choice and close the tree at once.
                ignoreNextAfterSelect = true;
                tvw.Focus();
                tvw.SelectedNode = null;
            }
            else
            {
                // A second click while the tree is open closes it through the timer without
                // changing the value.
                timer.Enabled = true;
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Disabled first so that each arming of the timer runs the close only once.
            timer.Enabled = false;
            HideTreeView();
            if (valueChanged)
            {
                valueChanged = false;
                if (ValueChanged != null)
                    ValueChanged(this, new EventArgs());
            }
        }

        private void tvw_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                case (char)Keys.Return:
                    SelectNode();
                    break;
                case (char)Keys.Escape:
                    // Escape closes the tree and returns focus here, but leaves valueChanged
                    // alone, so no ValueChanged is raised unless a selection was already pending.
                    setFocus = true;
                    timer.Enabled = true;
                    break;
            }
        }

        private void tvw_Leave(object sender, EventArgs e)
        {
            if (ignoreNextTvwLeave)
                return;

            try
            {
                // Focus left the open tree: it is closed unless the mouse is over this control
                // with the left button down, in which case the control's own Click handles the
                // close.
                if (tvw.Visible)
                {
                    // Mouse up was outside the action button.
                    if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)) || (Control.MouseButtons != System.Windows.Forms.MouseButtons.Left))
                    {
                        timer.Enabled = true;
                        return;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void tvw_AfterSelect(object sender, TreeViewEventArgs e)
        {
            AfterSelect();
        }

        private void tvw_OnMouseDoubleClicked(object sender, EventArgs e)
        {
            AfterSelect();
        }

        private void AfterSelect()
        {
            if (ignoreNextAfterSelect)
            {
                ignoreNextAfterSelect = false;
                return;
            }

            SelectNode();
        }

        private void HideTreeView()
        {
            if (tvw.Visible)
            {
                ignoreNextTvwLeave = true;
                tvw.Visible = false;
                this.TopLevelControl.Controls.Remove(tvw);
                ignoreNextTvwLeave = false;

                if (setFocus)
                {
                    setFocus = false;
                    this.Focus();
                }
            }
        }

        /// <summary>
        /// Example with ItemHeight 16, a 17-pixel scroll bar and 1-pixel borders: three roots with
        /// two children each give 9 × 16 + 17 + 2 = 163. If only 100 pixels remain below the
        /// control, the roots alone need 3 × 16 + 17 + 2 = 67, so TopBranch is chosen and the
        /// height is 100; if even that did not fit, None would be chosen.
        /// </summary>
        private int GetIdealDropDownHeight(out ExpandStyles expandeStyles)
        {
            Point displayPoint = this.PointToScreen(new Point(0, Height));
            displayPoint = this.TopLevelControl.PointToClient(displayPoint);

            int ideal = (TotalNodeCount(tvw.Nodes) * tvw.ItemHeight) + SystemInformation.HorizontalScrollBarHeight + (SystemInformation.BorderSize.Height * 2);
            if (ideal > this.TopLevelControl.ClientSize.Height - displayPoint.Y)
            {
                ideal = (tvw.Nodes.Count * tvw.ItemHeight) + SystemInformation.HorizontalScrollBarHeight + (SystemInformation.BorderSize.Height * 2);
                expandeStyles = (ideal > this.TopLevelControl.ClientSize.Height - displayPoint.Y) ? ExpandStyles.None : ExpandStyles.TopBranch;
                return this.TopLevelControl.ClientSize.Height - displayPoint.Y;
            }

            expandeStyles = ExpandStyles.All;
            return ideal;
        }

        private void SelectNode()
        {
            if (tvw.SelectedNode == null)
                return;

            // Only nodes implementing IDropDownTreeViewCtrlItem carry a value; selecting any other
            // node leaves the tree open and the value unchanged.
            IDropDownTreeViewCtrlItem node = tvw.SelectedNode as IDropDownTreeViewCtrlItem;
            if (node != null)
            {
                selectedObject = node.Value;
                if (displaySelection)
                    Text = selectedObject.ToString();

                // We shouldn't set focus unless we're closing the TreeView, because
                // the user might actually be wanting to select another node with the arrow
                // keys.  Remember this setting for when the TreeView closes.
                setFocus = true;

                // Do the actual closing in the timer so that this method
                // runs as fast as possible.
                timer.Enabled = true;
                valueChanged = true;
            }
        }

        /// <summary>
        /// Counts collapsed nodes too, recursively: three roots with two children each give 3 + 3 ×
        /// 2 = 9.
        /// </summary>
        private int TotalNodeCount(TreeNodeCollection nodes)
        {
            int totalNodeCount = nodes.Count;
            foreach (TreeNode node in nodes)
            {
                totalNodeCount += TotalNodeCount(node.Nodes);
            }
            return totalNodeCount;
        }
    }
}
