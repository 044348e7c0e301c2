/*
 * Combo-style control made of a text box and a drop-down button that opens a tree view below it.
 * The tree is built in code and, when opened, added to the top-level control so it can extend past
 * this control's bounds. It is sized to the space left below and expanded as far as fits. A node's
 * Value is committed only when the node implements IDropDownTreeViewCtrlItem and the value's type
 * is exactly ValueType. Closing is deferred through a 1 ms timer, which hides the tree, can
 * refocus the text box and raises a pending ValueChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
	public class DropDownTreeViewCtrl : CBCtrl
	{
		#region Constructor

		public DropDownTreeViewCtrl()
		{
			InitializeComponent();

			timer = new Timer();
			timer.Interval = 1;
			timer.Enabled = false;
			timer.Tick += new EventHandler(this.timer_Tick);
			tvw = new CBTreeView();
			tvw.BorderStyle = BorderStyle.FixedSingle;
			tvw.ShowRootLines = true;
			tvw.ShowPlusMinus = true;
			tvw.Visible = false;
			tvw.KeyPress += new KeyPressEventHandler(this.tvw_KeyPress);
			tvw.Leave += new EventHandler(this.tvw_Leave);
			tvw.AfterSelect += new TreeViewEventHandler(this.tvw_AfterSelect); 
		}

		#endregion

		#region Events

		public event EventHandler ValueChanged;

		#endregion

		#region Properties

		[Browsable(false)]
		public TreeView TreeView
		{
			get { return tvw; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Value
		{
			// Returns the selected object only while the text still equals its ToString. Once the
			// text has been edited, the raw string is returned instead.
			get
			{
				if (selectedObject == null)
					return txt.Text;
				
				if (selectedObject.ToString() != txt.Text)
					return txt.Text;
				else
					return selectedObject;
			}
			set
			{
				selectedObject = value;
				if (selectedObject != null)
					txt.Text = selectedObject.ToString();
				else
					txt.Text = string.Empty;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type ValueType
		{
			get { return valueType; }
			set { valueType = value; }
		}

		[DefaultValue(true)]
		public bool ReadOnly
		{
			get { return txt.ReadOnly; }
			set { txt.ReadOnly = value; }
		}

		[Browsable(false)]
		public string Text
		{
			get { return txt.Text; }
		}

		#endregion

		#region Dropdown method

		protected virtual void PopulateDropDown()
		{
		}

		private void btn_Click(object sender, EventArgs e)
		{
			if (!tvw.Visible)
			{
				PopulateDropDown();
				// The bottom-left corner is converted to screen coordinates and then to top-level
				// client coordinates, because the tree is a child of the top-level control.
				Point pt = PointToScreen(new Point(0, this.Height));
				pt = TopLevelControl.PointToClient(pt);
				tvw.Location = pt;

				ExpandStyles expandStyle = ExpandStyles.None;
				tvw.Size = new Size(this.Width, GetIdealDropDownHeight(out expandStyle));

				if (!TopLevelControl.Controls.Contains(tvw))
					TopLevelControl.Controls.Add(tvw);
				tvw.BringToFront();

				switch (expandStyle)
				{ 
					case ExpandStyles.All:
						tvw.ExpandAll();
						break;
					case ExpandStyles.TopBranch:
						foreach (TreeNode nd in tvw.Nodes)
							nd.Expand();
						break;
				}

				tvw.Visible = true;
				// The first AfterSelect after opening is skipped, so only a later selection change
				// commits a value.
				ignoreNextAfterSelect = true;
				tvw.Focus();
			}
			else
			{
				timer.Enabled = true;
			}
		}
		
		#endregion
		
		#region Miscellaneous Event Handlers

		private void timer_Tick(object sender, EventArgs e)
		{
			try
			{
				timer.Enabled = false;
				HideTreeView();
				if (fireValueChanged)
				{
					fireValueChanged = false;
					if (ValueChanged != null)
						ValueChanged(this, new EventArgs());
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void txt_EnabledChanged(object sender, EventArgs e)
		{
			txt.BackColor = Enabled ? SystemColors.Window : SystemColors.Control;
		}
		
		private void txt_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Typing clears the tree selection. Enter raises ValueChanged at once with the typed
			// text, and Escape closes the tree and returns focus to the text box.
			tvw.SelectedNode = null;
			switch (e.KeyChar)
			{
				case (char)13 :
					if (ValueChanged != null) ValueChanged(this, new System.EventArgs());
					break;
				case (char)27 :
					setFocus = true;
					timer.Enabled = true;
					break;
			}
		}

		private void tvw_KeyPress(object sender, KeyPressEventArgs e)
		{
			char key = e.KeyChar;

			// Enter commits the selected node, and any other key closes the tree without a
			// selection.
			if (key == (char)13)
				SelectNode();
			else
				timer.Enabled = true;
		}

		private void tvw_Leave(object sender, System.EventArgs e)
		{
			if (ignoreNextTvwLeave)
				return;

			if (tvw.Visible)
			{
				// A left press over the drop-down button is ignored here, so the button's own
				// Click starts the close.
				if (btn.ClientRectangle.Contains(btn.PointToClient(Cursor.Position))
					&& Control.MouseButtons == MouseButtons.Left)
					return;

				timer.Enabled = true;
			}
		}

		private void tvw_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (ignoreNextAfterSelect)
			{
				ignoreNextAfterSelect = false;
				return;
			}

			SelectNode();
		}
		
		#endregion

		#region Private helpers

		private void HideTreeView()
		{
			if (tvw.Visible)
			{
				// Removing the tree from the form can raise its Leave event. The flag keeps
				// tvw_Leave from re-arming the timer meanwhile.
				ignoreNextTvwLeave = true;
				tvw.Visible = false;
				TopLevelControl.Controls.Remove(tvw);
				ignoreNextTvwLeave = false;
				if (setFocus)
				{
					setFocus = false;
					txt.Focus();
				}
			}
		}

		private int GetIdealDropDownHeight(out ExpandStyles expandeStyles)
		{
			// The free space is the top-level client height minus this control's bottom edge. If
			// all nodes fit, everything is expanded. Otherwise the height fills the free space,
			// and the root nodes are expanded only if they fit. Example with ItemHeight 16,
			// scroll-bar height 17 and border height 1: 10 nodes need 160+17+2=179. With 150
			// pixels free and 4 roots needing 64+19=83, the result is TopBranch at height 150.
			int expandedHeight = (TotalNodeCount(tvw.Nodes) * tvw.ItemHeight)
				+ SystemInformation.HorizontalScrollBarHeight
				+ (2 * SystemInformation.BorderSize.Height);

			Point pt = this.PointToScreen(new Point(0, this.Height));
			pt = TopLevelControl.PointToClient(pt);

			if (expandedHeight > (TopLevelControl.ClientSize.Height - pt.Y))
			{
				expandedHeight = (tvw.Nodes.Count * tvw.ItemHeight)
					+ SystemInformation.HorizontalScrollBarHeight
					+ (2 * SystemInformation.BorderSize.Height);
				expandeStyles = (expandedHeight > TopLevelControl.ClientSize.Height - pt.Y)
					? ExpandStyles.None : ExpandStyles.TopBranch;
				return TopLevelControl.ClientSize.Height - pt.Y;
			}
			else
			{
				expandeStyles = ExpandStyles.All;
				return expandedHeight;
			}
		}

		private void SelectNode()
		{
			if (tvw.SelectedNode == null)
				return;

			IDropDownTreeViewCtrlItem item = tvw.SelectedNode as IDropDownTreeViewCtrlItem;

			// The match must be exact, so a value whose type derives from ValueType is rejected,
			// as is a node that does not implement the interface.
			if ((item != null) && (item.Value.GetType().Equals(valueType)))
			{
				selectedObject = item.Value;
				txt.Text = selectedObject.ToString();
				setFocus = true;
				timer.Enabled = true;
				fireValueChanged = true;
			}
		}

		private int TotalNodeCount(TreeNodeCollection nodes)
		{
			int total = nodes.Count;
			foreach (TreeNode nd in nodes)
				total += TotalNodeCount(nd.Nodes);
			return total;
		}
		
		#endregion

		#region Windows Form Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.txt = new ServerManager.Lib.Forms.CBTextBox();
            this.btn = new ServerManager.Lib.Forms.DropDownButtonCtrl();
            this.SuspendLayout();
            // 
            // txt
            // 
            this.txt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txt.BackColor = System.Drawing.SystemColors.Window;
            this.txt.Location = new System.Drawing.Point(0, 0);
            this.txt.Name = "txt";
            this.txt.ReadOnly = true;
            this.txt.Size = new System.Drawing.Size(80, 20);
            this.txt.TabIndex = 0;
            this.txt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_KeyPress);
            this.txt.EnabledChanged += new System.EventHandler(this.txt_EnabledChanged);
            // 
            // btn
            // 
            this.btn.Dock = System.Windows.Forms.DockStyle.Right;
            this.btn.Location = new System.Drawing.Point(80, 0);
            this.btn.Name = "btn";
            this.btn.ShowSeparator = false;
            this.btn.Size = new System.Drawing.Size(20, 20);
            this.btn.TabIndex = 1;
            this.btn.UseVisualStyleBackColor = true;
            this.btn.Click += new System.EventHandler(this.btn_Click);
            // 
            // DropDownTreeViewCtrl
            // 
            this.Controls.Add(this.txt);
            this.Controls.Add(this.btn);
            this.Name = "DropDownTreeViewCtrl";
            this.Size = new System.Drawing.Size(100, 20);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion

		#region Private members

		private System.ComponentModel.IContainer components;
		private DropDownButtonCtrl btn;
		private CBTextBox txt;
		protected CBTreeView tvw;
		private object selectedObject;
		protected Type valueType;
		private System.Windows.Forms.Timer timer;
		private bool ignoreNextTvwLeave;
		private bool setFocus;
		private bool ignoreNextAfterSelect;
		private bool fireValueChanged;
		#endregion
	}
}
