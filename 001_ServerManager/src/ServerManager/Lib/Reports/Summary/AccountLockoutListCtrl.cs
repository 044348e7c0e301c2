/*
 * Shows account lockout results of summary report items as rows in a SuperList grid, one row per
 * sorted result. Initialize picks the column set from the report's grouping, asks the config for
 * sorted containers and wraps each one in a MyListItem. The nested section factory draws the "img"
 * column as a monitor state icon. When each MyListItem is built, it refreshes its result by key
 * from the item's current AccountLockoutResult, or falls back to a disabled state when the
 * template is switched off. Rows sort by the base comparison first, then by result key.
 */
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using ServerManager.Lib.Monitors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Monitors.AccountLockout;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Reports.Summary
{
    public class AccountLockoutListCtrl : BaseListCtrl
    {
        private Column imgClm;
        private Column userClm;
        private Column messageClm;
        private IContainer components;

        public AccountLockoutListCtrl()
        {
            InitializeComponent();

            this.SectionFactory = new MySectionFactory();
            // MySectionFactory matches the "img" name to draw a state icon instead of text, so
            // renaming this column turns the icon into a plain cell. The column's value is the
            // row's MonitorState as set by SetCells.
            this.imgClm = new Column("img", "Image", 20,
                delegate(object item)
                {
                    return ((MyListItem)item).MonitorState;
                });
            this.imgClm.IsFixedWidth = true;
            this.imgClm.ShowHeaderSortArrow = false;
            this.imgClm.ShowHeaderText = false;
            this.imgClm.IsFixedWidth = true;
            this.imgClm.HeaderIcon = Lib.Properties.Resources.priority;

            this.userClm = new Column("name", "User", 150,
                delegate(object item)
                {
                    return ((MyListItem)item).ResultItem.Key;
                });
            
            this.messageClm = new Column("message", "Message", 150,
                delegate(object item)
                {
                    return ((MyListItem)item).ResultItem.Message;
                });
        }

        public void Initialize(SummaryReportCfg cfg, List<SummaryReportItem> items)
        {
            Column[] clms = null;
            // Host grouping gives five columns and leaves out the host column. Template and
            // TemplateType grouping give six, adding the host column after the state column. The
            // columns are added before any items.
            switch (cfg.GroupBy)
            {
                case GroupBys.Host:
                    clms = new Column[] {
                            this.imgClm, 
                            this.stateColumn, 
                            this.userClm, 
                            this.messageClm, 
                            this.timeColumn
                        };
                    break;
                case GroupBys.Template:
                case GroupBys.TemplateType:
                    clms = new Column[] {
                            this.imgClm, 
                            this.stateColumn, 
                            this.hostColumn, 
                            this.userClm, 
                            this.messageClm, 
                            this.timeColumn
                        };
                    break;
            }
            this.Columns.AddRange(clms);
            
            // The row order comes from cfg.SortAccountLockoutSummaryReportItems. Each container
            // becomes one row that pairs its report item with its lockout result.
            List<AccountLockoutSortContainer> sortItems = cfg.SortAccountLockoutSummaryReportItems(items);
            List<MyListItem> listItems = new List<MyListItem>();
            foreach (AccountLockoutSortContainer con in sortItems)
            {
                listItems.Add(new MyListItem(con.SummaryReportItem, 
                    con.AccountLockoutItemResult));
            }
            this.AddItems(listItems, false);
        }

        public void SetColumnWidths()
        {
            this.SizeColumnsToFit();
        }

        /// <summary>
        /// Returns the row only when its result's state lies between Information and Critical
        /// inclusive in MonitorStates order, and null otherwise. It reads ResultItem.MonitorState
        /// rather than the row's own monitorState, so the row of a disabled template is judged by
        /// its stored result.
        /// </summary>
        public static MyListItem GetValidListItem(object item)
        {
            MyListItem li = (MyListItem)item;
            MonitorStates state = li.ResultItem.MonitorState;
            if (state >= MonitorStates.Information && state <= MonitorStates.Critical)
            {
                return li;
            }
            return null;
        }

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
            this.Name = "AccountLockoutListCtrl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private class MySectionFactory : SectionFactory
        {
            public override CellSection CreateCellSection(ISectionHost host,
                HeaderColumnSection hcs, object item)
            {
               // This name matches imgClm. Every other column gets a plain text cell section.
               if (hcs.Column.Name == "img")
               {
                   return new MonitorStateCellSection(host, hcs, item);
               }

                return new CellSection(host, hcs, item);
            }
        }

        public class MyListItem : BaseListItem
        {
            private AccountLockoutResultItem resultItem;

            public MyListItem(SummaryReportItem srItem, 
                AccountLockoutResultItem resultItem)
                : base(srItem)
            {
                // resultItem must be assigned before SetCells, because SetCells reads it and may
                // replace it.
                this.resultItem = resultItem;
                this.SetCells();
            }

            public AccountLockoutResultItem ResultItem
            {
                get { return this.resultItem; }
            }
            
            protected override void SetCells()
            {
                // A template counts as off when it is not enabled or is flagged disabled. Its row
                // then shows the disabled icon and state and the template's enabled-state text
                // instead of any lockout data.
                if (!this.srItem.TemplateCfg.EnableDisableCfg.Enabled ||
                    this.srItem.TemplateCfg.EnableDisableCfg.Disabled)
                {
                    this.imageIndex = (int)TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISABLED;
                    this.monitorState = MonitorStates.Disabled;
                    this.message = this.srItem.TemplateCfg.EnableDisableCfg.EnabledStateString;
                }
                else
                {
                    // With a non-empty key, the row takes the matching item from the report item's
                    // current AccountLockoutResult, so it shows the latest state. If GetResult
                    // returns null or another type, the item passed to the constructor stays. A
                    // Result that is not an AccountLockoutResult makes the cast throw.
                    if (!string.IsNullOrEmpty(this.resultItem.Key))
                    {
                        AccountLockoutResultItem ri = ((AccountLockoutResult)this.srItem.Result).GetResult(
                            this.resultItem.Key) as AccountLockoutResultItem;
                        if (ri != null)
                        {
                            this.resultItem = ri;
                        }
                    }

                    this.imageIndex = ImageIndexHelper.GetImageIndex(this.resultItem.MonitorState);
                    this.monitorState = this.resultItem.MonitorState;
                    this.message = this.resultItem.Message;
                }
           }
            
            
            /// <summary>
            /// Ties under the base ordering are broken by result key with string.Compare, where a
            /// null key sorts before any string. An object that is not a MyListItem makes this row
            /// sort first, and equal keys give 0.
            /// </summary>
            public override int CompareTo(object obj)
            {
                int ret = base.CompareTo(obj);
                if (ret != 0)
                    return ret;

                MyListItem li = obj as MyListItem;
                if (li == null)
                    return -1;

                ret = string.Compare(this.resultItem.Key, li.ResultItem.Key);
                if (ret != 0)
                    return ret;

                return 0;
            }
        }
    }
}
