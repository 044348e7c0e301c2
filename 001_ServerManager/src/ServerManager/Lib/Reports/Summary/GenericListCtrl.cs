/*
 * Shows summary report items in a list control. Initialize builds the columns from the report's
 * grouping, wraps each SummaryReportItem in a MyListItem and adds them all in one batch.
 * MySectionFactory gives the column named "img" a MonitorStateCellSection, so that column draws
 * the monitor state instead of plain text. Each call to Initialize adds the columns again, because
 * nothing clears them first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using BinaryComponents.Utility.Collections;
using System.Windows.Forms.VisualStyles;
using BinaryComponents.SuperList.Sections;

namespace ServerManager.Lib.Reports.Summary
{
    public class GenericListCtrl : BaseListCtrl
    {
        private class MySectionFactory : SectionFactory
        {
            #region methods
            /// <summary>
            /// Picks a cell renderer for each column. Only the column named "img" gets a
            /// MonitorStateCellSection; every other column uses the plain CellSection.
            /// </summary>
            public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            {
                if (hcs.Column.Name == "img")
                {
                    return new MonitorStateCellSection(host, hcs, item);
                }
                return new CellSection(host, hcs, item);
            }
            #endregion
        }

        private class MyListItem : BaseListItem
        {
            #region methods

            /// <summary>
            /// Ordering comes from the base comparison alone. When the base comparison reports a
            /// tie, this method still returns 0, so no further key breaks the tie.
            /// </summary>
            public override int CompareTo(object obj)
            {
                int result = base.CompareTo(obj);
                if (result != 0) return result;
                MyListItem item = obj as MyListItem;
                return 0;
            }
            #endregion

            #region constructors
            public MyListItem(SummaryReportItem srItem) : base(srItem)
            {
                // Cells are filled once, here, from the wrapped report item.
                SetCells();
            }
            #endregion
        }

        private System.ComponentModel.IContainer components = null;

        public GenericListCtrl()
        {
            InitializeComponent();
            // The factory is installed when the control is constructed, so every cell the list
            // builds later goes through MySectionFactory.
            SectionFactory = new MySectionFactory();
        }

        #region methods
        public void Initialize(SummaryReportCfg cfg, List<SummaryReportItem> items)
        {
            this.Columns.Add(imgColumn);
            this.Columns.Add(stateColumn);
            // The third column names whatever the grouping hides. Grouping by host adds the
            // template column; grouping by template or by template type adds the host column. Any
            // other GroupBys value adds no third column.
            switch (cfg.GroupBy)
            {
                case GroupBys.Host: this.Columns.Add(templateColumn); break;
                case GroupBys.Template: this.Columns.Add(hostColumn); break;
                case GroupBys.TemplateType: this.Columns.Add(hostColumn); break;
            }
            this.Columns.Add(messageColumn);
            this.Columns.Add(timeColumn);
            List<MyListItem> myItems = new List<MyListItem>();
            foreach (SummaryReportItem item in items)
            {
                myItems.Add(new MyListItem(item));
            }
            this.AddItems(myItems, false);
        }

        public void SetColumnWidths()
        {
            this.SizeColumnsToFit();
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on explicit disposal. The base control then
            // releases its own resources.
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
            // GenericSummaryReportCtrl
            // 
            this.Name = "GenericSummaryReportCtrl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
