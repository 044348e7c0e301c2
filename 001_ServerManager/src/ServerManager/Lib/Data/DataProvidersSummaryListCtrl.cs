/*
 * Shows one row per data provider stats record, with an availability icon, name, role and a
 * wrapping status message. Column layout is read from a per-user XML file when the control is
 * built, and written back only when Close is called. The status column takes whatever width the
 * other columns and the scroll bar leave, and is recomputed on every resize. A right-click menu
 * and the Edit.Properties command both open the server manager properties on the first selected
 * provider, through the tree node given to Initialize.
 */
namespace ServerManager.Lib.Data
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using ActiproSoftware.UIStudio.Bar;
    using BinaryComponents.SuperList;
    using ListControl = BinaryComponents.SuperList.ListControl;
    using BinaryComponents.SuperList.Sections;
    using ServerManager.Lib.Forms;
    using ServerManager.Lib.IO;
    using ServerManager.Lib.Properties;
    using ServerManager.Lib.TreeNodes;

    public class DataProvidersSummaryListCtrl : ListControl
    {
        private Column imgColumn;

        private Column nameColumn;
        private Column roleColumn;
        private Column messageColumn;

        private IpcServerTreeNode ipcServerTreeNode;

        public DataProvidersSummaryListCtrl()
        {
            BorderStyle = BorderStyle.Fixed3D;
            ShowCustomizeSection = false;

            MouseUp += new MouseEventHandler(_MouseUp);

            SectionFactory = new MySectionFactory();

            // The value is the IsAvailable flag. MySectionFactory matches the "img" name, so this
            // column draws an icon instead of text.
            this.imgColumn = new Column("img", string.Empty, 20, item => ((DataProviderStats)item).IsAvailable);
            imgColumn.IsFixedWidth = true;
            imgColumn.ShowHeaderSortArrow = false;
            imgColumn.ShowHeaderText = false;
            imgColumn.HeaderIcon = Resources.priority;

            this.nameColumn = new Column("name", "Databases", 200, item => ((DataProviderStats)item).Name);
            this.roleColumn = new Column("role", "Role", 100, item => ((DataProviderStats)item).Role);
            this.messageColumn = new Column("msg", "Status", 400, item => ((DataProviderStats)item).Message);
            messageColumn.WrapText = true;
            messageColumn.VerticalAlignment = VerticalAlignment.Top;
            // For example, a width of 800 with a 17-pixel scroll bar gives 800 - 20 - 200 - 100 -
            // 17 = 463 pixels for the status column.
            messageColumn.Width = Width - imgColumn.Width - nameColumn.Width - roleColumn.Width - SystemInformation.VerticalScrollBarWidth;

            Columns.Add(imgColumn);
            Columns.Add(nameColumn);
            Columns.Add(roleColumn);
            Columns.Add(messageColumn);
            
            // Runs after all four columns are added, using the same path that Close writes to.
            DeSerializeState(ListCtrlFileName);
        }

        private string ListCtrlFileName
        {
            // Each user gets their own layout file under the user application data folder.
            get { return string.Format(@"{0}\DataProvidersSummaryList.xml", FileSystemHelper.UserApplicationDataPath); }
        }

        public void Initialize(IpcServerTreeNode ipcServerTreeNode)
        {
            this.ipcServerTreeNode = ipcServerTreeNode;
        }

        public void AddItems(List<DataProviderStats> items)
        {
            AddItems(items, true);
            SizeColumnsToFit();
        }

        public void Close()
        {
            SerializeState(ListCtrlFileName);
        }

        public bool CommandClick(BarCommandLinkEventArgs e)
        {
            // Commands are handled only while the list has focus. Returning false lets the caller
            // pass the command to another control.
            if (Focused)
            {
                switch (e.Command.FullName)
                {
                case "Edit.Copy":
                    Copy(true);
                    return true;

                case "Edit.Properties":
                    ViewProperties();
                    return true;
                }
            }
            return false;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            try
            {
                // Uses the same formula as the constructor. Any exception is ignored, which leaves
                // the previous width in place.
                messageColumn.Width = Width - imgColumn.Width - nameColumn.Width - roleColumn.Width - SystemInformation.VerticalScrollBarWidth;
            }
            catch (Exception)
            {
            }
        }

        private void _MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    BarManager barMgr = MainFormHelper.IMainForm.BarManager;

                    // The menu appears only when at least one row is selected. It holds a single
                    // link to the main form's Edit.Properties command.
                    if (SelectedItems.Count > 0)
                    {
                        List<BarCommandLink> bars = new List<BarCommandLink>();
                        bars.Add(new BarButtonLink((BarButtonCommand)barMgr.Commands["Edit.Properties"]));

                        PopupMenu pu = new PopupMenu("Popup");
                        pu.CommandLinks.AddRange(bars.ToArray());
                        // The menu is registered with the bar manager only while it is shown, then
                        // removed.
                        barMgr.PopupMenus.Add(pu);
                        pu.Show(this, MousePosition, false);
                        barMgr.PopupMenus.Remove(pu);
                    }
                }
            }
            catch (Exception t)
            {
                // Any failure while building or showing the menu is reported in a message box.
                CBMessageBox.Show(t);
            }
        }

        private void ViewProperties()
        {
            // The break means only the first selected row is used. An empty selection does
            // nothing.
            foreach (RowIdentifier id in SelectedItems)
            {
                DataProviderStats stats = (DataProviderStats)id.Items[0];
                // Needs Initialize to have been called first, so that the tree node is set.
                ipcServerTreeNode.ViewServerManagerProperties().SelectDataProvider(stats.Cfg);
                break;
            }
        }

        public class MySectionFactory : SectionFactory
        {
            public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            {
                // Column names decide which cells get custom painting. Only "img" differs from the
                // default.
                if (hcs.Column.Name == "img")
                    return new IsAvailableCellSection(host, hcs, item);
                else
                    return new CellSection(host, hcs, item);
            }
        }
        
        public class IsAvailableCellSection : CellSection
        {
            public IsAvailableCellSection(ISectionHost host, HeaderColumnSection hcs, object item) : base(host, hcs, item)
            {
            }

            public override void Paint(GraphicsSettings gs, Rectangle clipRect)
            {
                // Draws the ok icon for an available provider and the critical icon otherwise, 2
                // pixels in from the cell's left edge and at its top.
                Icon icon = ((DataProviderStats)Item).IsAvailable ? Resources.ok : Resources.critical;
                
                gs.Graphics.DrawIcon(icon, HostBasedRectangle.X + 2, HostBasedRectangle.Y);
            }
        }
    }
}
