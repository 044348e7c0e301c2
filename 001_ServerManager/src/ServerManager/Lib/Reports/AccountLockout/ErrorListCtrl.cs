/*
 * Lists the report's error items in four columns: icon, state, computer and error message. The
 * icon and state columns ignore the item and always yield MonitorStates.Error. MySectionFactory
 * gives the icon column a cell that paints the critical monitor image, and every other column a
 * plain cell. The column layout is loaded from and saved to one XML file under the user's
 * application data path.
 */
using System;
using System.Collections.Generic;

using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.IO;
using ActiproSoftware.UIStudio.Bar;


namespace ServerManager.Lib.Reports.AccountLockout
{
    public class ErrorListCtrl : ListControl, ICommandClick
    {
        #region fields
        private Column imgColumn;
        private Column stateColumn;
        private Column hostColumn;
        private Column errorColumn;
        private System.ComponentModel.IContainer components;
        #endregion

        #region constructor(s)
        public ErrorListCtrl()
            : base()
        {
            InitializeComponent();

            this.SectionFactory = new MySectionFactory();

            // Fixed 20-pixel column with no header text and no sort arrow; the image is drawn by
            // MonitorStateCellSection.
            imgColumn = new Column("img", string.Empty, 20, delegate(object item)
            {
                return MonitorStates.Error;
            });
            imgColumn.IsFixedWidth = true;
            imgColumn.ShowHeaderSortArrow = false;

            stateColumn = new Column("state", "State", 80, delegate(object item)
            {
                return MonitorStates.Error;
            });

            hostColumn = new Column("host", "Computer", 150, delegate(object item)
            {
                return ((AccountLockoutReportItem)item).HostCfg.ShortDisplay;
            });

            errorColumn = new Column("error", "Error", 150, delegate(object item)
            {
                // Each item must carry a non-null Exception, or reading this cell throws.
                return ((AccountLockoutReportItem)item).Exception.Message;
            });
            errorColumn.WrapText = true;
            errorColumn.VerticalAlignment = VerticalAlignment.Top;
            // Sized once at construction to the client width less a vertical scroll bar;
            // SetColumnWidths refits all columns after items are added.
            errorColumn.Width = this.ClientSize.Width - SystemInformation.VerticalScrollBarWidth;

            Columns.Add(imgColumn);
            Columns.Add(stateColumn);
            Columns.Add(hostColumn);
            Columns.Add(errorColumn);
        }
        #endregion

        #region public
        public void SaveSettings()
        {
            base.SerializeState(CtrlStateFileName);
        }

        /// <summary>
        /// Every instance uses the same file name, so whichever list saved last sets the layout the
        /// next one loads.
        /// </summary>
        string CtrlStateFileName
        {
            get { return string.Format("{0}\\AccountLockoutErrorListCtrl.xml", FileSystemHelper.UserApplicationDataPath); }
        }

        public void Initialize(AccountLockoutReportCfg cfg, List<AccountLockoutReportItem> items)
        {
            // The saved layout is applied before the items are added.
            base.DeSerializeState(CtrlStateFileName);
            this.AddItems(items, false);
        }

        public void SetColumnWidths()
        {
            this.SizeColumnsToFit();
        }
        #endregion

        #region sections
        class MySectionFactory : SectionFactory
        {
            public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            {
                // Keyed on the name given to imgColumn, so renaming either one makes that column
                // draw as a plain cell.
                if (hcs.Column.Name == "img")
                {
                    return new MonitorStateCellSection(host, hcs, item);
                }
                else
                {
                    return new CellSection(host, hcs, item);
                }
            }
        }

        class MonitorStateCellSection : CellSection
        {
            public MonitorStateCellSection(ISectionHost host, HeaderColumnSection hcs, object item) : base(host, hcs, item) { }

            /// <summary>
            /// Draws the same critical icon for every row, 2 pixels in from the cell's left edge
            /// and at its top.
            /// </summary>
            public override void Paint(GraphicsSettings gs, Rectangle clipRect)
            {
                Image img = MainFormHelper.IMainForm.TreeViewImageList.Images[(int)TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_CRITICAL];
                gs.Graphics.DrawImage(img, HostBasedRectangle.X + 2, this.HostBasedRectangle.Y);
            }
        }
        #endregion

        #region ICommandClick region
        /// <summary>
        /// Handles no commands, so false is returned for every one.
        /// </summary>
        public bool CommandClick(BarCommandLinkEventArgs e)
        {
            return false;
        }
        #endregion

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ErrorListCtrl
            // 
            this.Name = "ErrorListCtrl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
