/*
 * Lists a set of object-tree nodes with an icon, name and full path, sorted by path. Each row
 * wraps its tree node in MyListItem, and every action works on the first selected row. Locate
 * selects and reveals the node in its own tree view, and Edit.Properties asks the node to show its
 * properties. Group, event-log and text-log nodes offer only Locate, both on double-click and in
 * the right-click menu. Other nodes open their properties on double-click and offer both commands.
 * The custom section factory draws the img column as the node's image.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;

using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib;
using ServerManager.Lib.Forms;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.ObjectExplorer
{
    public class FindAllCtrl : BaseToolWindowCtrl
    {
        public FindAllCtrl()
        {
            InitializeComponent();

            // Makes the img column draw the node's image from the tree image list rather than its
            // index number.
            lst.SectionFactory               = new MySectionFactory();

            Column img = new Column("img", string.Empty, 20,
                delegate(object item)
                {
                    // The cell value is the image index, so sorting on this column orders rows by
                    // node image.
                    return ((MyListItem)item).TreeNode.ImageIndex;
                }
            );
            img.IsFixedWidth        = true;
            img.ShowHeaderSortArrow = false;
            img.ShowHeaderText      = false;

            Column name = new Column("name", "Name", 150,
                delegate(object item)
                {
                    return ((MyListItem)item).Name;
                }
            );

            Column path = new Column("path", "Path", 150,
                delegate(object item)
                {
                    return ((MyListItem)item).Path;
                }
            );

            // Rows start sorted by full path in ascending order.
            path.SortOrder = SortOrder.Ascending;

            lst.Columns.AddRange(
                new Column[] {
                    img,
                    name,
                    path,
                }
            );
        }

        /// <summary>
        /// The foreach casts each entry to BaseTreeNode, so a plain TreeNode in the list throws
        /// InvalidCastException. Columns are sized to fit only after all rows are added.
        /// </summary>
        public void Initialize(List<TreeNode> tns)
        {
            List<MyListItem> myList = new List<MyListItem>();

            foreach(BaseTreeNode tn in tns)
            {
                myList.Add(new MyListItem(tn));
            }
            
            lst.AddItems(myList, true);
            
            lst.SizeColumnsToFit();
        }

        private void lst_RowDoubleClicked(object sender, EventArgs e)
        {
            try
            {
                MyListItem item = (MyListItem)lst.SelectedItems[ 0 ].Items[ 0 ];
                // These node kinds only support Locate; any other node opens its properties.
                if(item.TreeNode is BaseGroupTreeNode || item.TreeNode is EventLogsTreeNode || item.TreeNode is TextLogsTreeNode)
                {
                    Locate();
                }
                else
                {
                    ViewProperties();
                }
            }
            catch(Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void lst_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if(e.Button == MouseButtons.Right && lst.SelectedItems.Count > 0)
                {
                    ShowPopup();
                }
            }
            catch(Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Returns true only for the two commands this control handles, and false for anything
        /// else.
        /// </summary>
        public bool CommandClick(BarCommandLinkEventArgs e)
        {
            switch(e.Command.FullName)
            {
                case "Edit.Properties":
                    ViewProperties();
                    return true;

                case "View.Locate":
                    Locate();
                    return true;
            }
            return false;
        }

        private BarCommandLink GetBarButtonLink(string key)
        {
                return new BarButtonLink((BarButtonCommand)MainFormHelper.IMainForm.BarManager.Commands[ key ]);
        }

        private List<BarCommandLink> GetPopupButtons()
        {
            List<BarCommandLink> list = new List<BarCommandLink>();

            if(lst.SelectedItems.Count > 0)
            {
                MyListItem item = (MyListItem)lst.SelectedItems[0].Items[0];

                if (item.TreeNode is BaseGroupTreeNode || item.TreeNode is EventLogsTreeNode || item.TreeNode is TextLogsTreeNode)
                {
                    list.Add(GetBarButtonLink("View.Locate"));
                }
                else
                {
                    list.Add(GetBarButtonLink("Edit.Properties"));
                    list.Add(GetBarButtonLink("View.Locate"));
                }
            }

            return list;
        }

        /// <summary>
        /// The menu is built fresh each time, added to the bar manager just around the Show call
        /// and removed afterwards. No menu is shown when there are no commands to offer.
        /// </summary>
        private void ShowPopup()
        {
            List<BarCommandLink> barCommandLinks = GetPopupButtons();
            if(barCommandLinks.Count > 0)
            {
                PopupMenu objectTreePopup = new PopupMenu("Popup");
                objectTreePopup.CommandLinks.AddRange(barCommandLinks.ToArray());
                MainFormHelper.IMainForm.BarManager.PopupMenus.Add(objectTreePopup);
                objectTreePopup.Show(this, Control.MousePosition, false);
                MainFormHelper.IMainForm.BarManager.PopupMenus.Remove( objectTreePopup );
            }
        }

        private void ViewProperties()
        {
            if(lst.SelectedItems.Count > 0)
            {
                MyListItem item = (MyListItem)lst.SelectedItems[0].Items[0];
                item.TreeNode.ViewProperties();
            }
        }

        /// <summary>
        /// Works on the node's own TreeView: it selects the node, scrolls it into view and gives
        /// the tree focus.
        /// </summary>
        private void Locate()
        {
            if(lst.SelectedItems.Count > 0)
            {
                MyListItem item = (MyListItem)lst.SelectedItems[0].Items[0];
                TreeView tv = item.TreeNode.TreeView;
                tv.SelectedNode = item.TreeNode;
                tv.SelectedNode.EnsureVisible();
                tv.Focus();
            }
        }

        #region Designer
        private System.ComponentModel.IContainer components = null;
        private ListControl lst;

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The row double-click and mouse-up handlers are wired here rather than in the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lst = new ListControl();
            this.SuspendLayout();
            // 
            // lst
            // 
            this.lst.BorderStyle = BorderStyle.Fixed3D;
            this.lst.Dock = DockStyle.Fill;
            this.lst.Location = new Point(0, 0);
            this.lst.Name = "lst";
            this.lst.ShowCustomizeSection = false;
            this.lst.Size = new Size(150, 150);
            this.lst.TabIndex = 8;
            this.lst.RowDoubleClicked += new EventHandler(this.lst_RowDoubleClicked);
            this.lst.MouseUp += new MouseEventHandler(this.lst_MouseUp);
            // 
            // FindAllCtrl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lst);
            this.Name = "FindAllCtrl";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Wraps a tree node for the list and exposes its text, its full path and its image from
        /// the main form's tree image list.
        /// </summary>
        public class MyListItem : IComparable
        {
            private BaseTreeNode tn;
            public MyListItem(BaseTreeNode tn)
            {
                this.tn = tn;
            }

            public Image Image
            {
                get
                {
                    return MainFormHelper.IMainForm.TreeViewImageList.Images[ tn.ImageIndex ];
                }
            }
            
            public string Name
            {
                get
                {
                    return tn.Text;
                }
            }
            
            public string Path
            {
                get
                {
                    return tn.FullPath;
                }
            }

            /// <summary>
            /// Orders by name, then by path, then by the difference of image indexes. Any object
            /// that isn't a MyListItem makes this item sort first. Example: two items named Disk
            /// with the same path and image indexes 3 and 5 give 3 - 5 = -2.
            /// </summary>
            public int CompareTo(object obj)
            {
                if(this == obj)
                {
                    return 0;
                }
                MyListItem other = obj as MyListItem;
                if (other == null)
                {
                    return -1;
                }
                int i = String.Compare(Name, other.Name);
                if(i != 0)
                {
                    return i;
                }
                i = String.Compare(Path, other.Path);
                if(i != 0)
                {
                    return i;
                }
                return tn.ImageIndex - other.tn.ImageIndex;
            }

            public BaseTreeNode TreeNode
            {
                get
                {
                    return tn;
                }
            }

        }

        public class MySectionFactory : SectionFactory
        {
            public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            {
                if(hcs.Column.Name == "img")
                {
                    return new ImageCellSection(host, hcs, item);
                }
                return new CellSection(host, hcs, item);
            }
        }
            
        private class ImageCellSection : CellSection
        {
            public ImageCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
                : base(host, hcs, item)
            {
            }

            /// <summary>
            /// Draws the node's image 2 pixels in from the cell's left edge.
            /// </summary>
            public override void Paint(GraphicsSettings gs, Rectangle clipRect)
            {
                gs.Graphics.DrawImage(
                    ((MyListItem)Item).Image,
                    HostBasedRectangle.X + 2, 
                    HostBasedRectangle.Y
                );
            }
        }

        
    }
}
