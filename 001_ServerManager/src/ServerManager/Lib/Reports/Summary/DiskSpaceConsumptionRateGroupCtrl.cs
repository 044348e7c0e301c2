/*
 * Lays out one group of disk space results in a summary report, stacking child controls from top
 * to bottom inside the panel. Initialize sorts the items through the report config and splits off
 * results whose monitor is Disabled, Initialized or Error into one error list, which goes first.
 * It then adds one consumption rate control for each remaining result. Each Add method places its
 * control at the running y offset and returns the next offset. IdealHeight finds the lowest child
 * to size the group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ServerManager.Lib.Reports.Summary {
    public partial class DiskSpaceConsumptionRateGroupCtrl : BaseGroupCtrl {
        public DiskSpaceConsumptionRateGroupCtrl() {
            this.InitializeComponent();
        }

        public override void Initialize(SummaryReportCtrl owner, SummaryReportCfg cfg, List<SummaryReportItem> items) {
            base.Initialize(owner, cfg, items);
            List<DiskSpaceSortContainer> sortedResults;
            sortedResults = cfg.SortDiskSpaceSummaryReportItems(items);

            // Structure to hold the failed items
            List<DiskSpaceSortContainer> nonError = new List<DiskSpaceSortContainer>();
            List<DiskSpaceSortContainer> error = new List<DiskSpaceSortContainer>();
            foreach (DiskSpaceSortContainer sortedResult in sortedResults) {
                Monitors.MonitorStates monitorState = sortedResult.DiskSpaceItemResult.MonitorState;
                if (monitorState == Monitors.MonitorStates.Disabled
                    || monitorState == Monitors.MonitorStates.Initialized
                    || monitorState == Monitors.MonitorStates.Error) {
                    error.Add(sortedResult);
                } else {
                    nonError.Add(sortedResult);
                }
            }

            // top is the running y offset within pnl, and each rate control is followed by an 8
            // pixel gap. With an error list 100 high and two rate controls 320 high, the controls
            // start at 0, 100 and 428.
            int top = 0;
            // Put the errors first
            if (error.Count > 0) {
                top = AddErrorCtrl(top, error);
            }

            // Then put the rest
            foreach (DiskSpaceSortContainer sortedResult in nonError) {
                top = AddConsumptionRateCtrl(top, sortedResult) + 8;
            }

            // IdealHeight adds pnl's top offset to the lowest child bottom. With the designer
            // layout and the example above, that is 24 + 748 = 772.
            this.Height = IdealHeight;
        }

        /// <summary>
        /// Width and height are set after Initialize, with the height taken from the list's
        /// IdealHeight once its rows are added. The return value is the y just below the list.
        /// </summary>
        private int AddErrorCtrl(int y, List<DiskSpaceSortContainer> errorResults) {
            DiskSpaceErrorListCtrl ctrl = new DiskSpaceErrorListCtrl();
            ctrl.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            ctrl.Location = new Point(0, y);
            this.pnl.Controls.Add(ctrl);
            ctrl.Initialize(this.cfg, errorResults);
            ctrl.Width = this.ClientSize.Width;
            ctrl.Height = ctrl.IdealHeight;
            return y + ctrl.Height;
        }

        private int AddConsumptionRateCtrl(int y, DiskSpaceSortContainer sortedResult)
        {
            DiskSpaceConsumptionRateCtrl ctrl = new DiskSpaceConsumptionRateCtrl();
            ctrl.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            ctrl.Location = new Point(0, y);
            // The control starts at the group's width and 320 high. The returned offset reads
            // ctrl.Height after Initialize, so any height change made there moves the next control
            // down or up.
            ctrl.Size = new Size(Width, 320);
            this.pnl.Controls.Add(ctrl);
            ctrl.Initialize(cfg, sortedResult.SummaryReportItem, sortedResult.DiskSpaceItemResult);
            return y + ctrl.Height;
        }

        public override int IdealHeight {
            get {
                int maxBottom = 0;
                // Child Bottom values are relative to pnl. An empty panel gives maxBottom 0 and an
                // ideal height equal to pnl.Top.
                foreach (Control child in pnl.Controls) {
                    maxBottom = Math.Max(maxBottom, child.Bottom);   
                }
                return pnl.Top + maxBottom;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent() {
            this.pnl = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pnl
            // 
            this.pnl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnl.Location = new System.Drawing.Point(0, 24);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(640, 456);
            this.pnl.TabIndex = 101;
            // 
            // DiskSpaceConsumptionRateGroupCtrl
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pnl);
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
