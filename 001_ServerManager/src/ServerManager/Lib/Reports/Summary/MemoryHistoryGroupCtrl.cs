/*
 * Lays out a memory summary group as a vertical stack inside the panel pnl. Items sorted by the
 * report config are split by monitor state: every failed item goes into one shared GenericListCtrl
 * at the top, and each remaining item gets its own MemoryHistoryCtrl below it. Each Add helper
 * places a control at the running y offset and returns the new offset. When the stack is built,
 * the group sets its own height from the lowest child bottom.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace ServerManager.Lib.Reports.Summary
{
    public partial class MemoryHistoryGroupCtrl : BaseGroupCtrl
    {
        public MemoryHistoryGroupCtrl()
        {
            InitializeComponent();
        }

        public override void Initialize(SummaryReportCtrl owner, SummaryReportCfg cfg, List<SummaryReportItem> items)
        {
            base.Initialize(owner, cfg, items);

            List<SummaryReportItem> sortedItems = cfg.SortMemorySummaryReportItems(items);

            // Unknown, Unavailable and Error items are gathered for the error list, and every
            // other state counts as valid and gets a history chart.
            List<SummaryReportItem> validResults = new List<SummaryReportItem>();
            List<SummaryReportItem> errorResults = new List<SummaryReportItem>();
            foreach (SummaryReportItem sri in sortedItems)
            {
                Monitors.MonitorStates state = sri.Result.MonitorState;
                switch (state)
                {
                    case Monitors.MonitorStates.Unknown:
                    case Monitors.MonitorStates.Unavailable:
                    case Monitors.MonitorStates.Error:
                        errorResults.Add(sri);
                        break;
                    default:
                        validResults.Add(sri);
                        break;
                }
            }

            int yPos = 0;

            if (errorResults.Count > 0)
            {
                // The error list is added only when there is at least one failed item, and no gap
                // follows it, so the first chart sits right under it.
                yPos = AddErrorCtrl(yPos, errorResults);
            }

            foreach (SummaryReportItem sri in validResults)
            {
                // Each chart is followed by an 8 pixel gap. Example: an error list 50 high and two
                // charts of 320 put the charts at y = 50 and y = 378.
                yPos = AddHistoryCtrl(yPos, sri) + 8;
            }

            // Continuing that example, IdealHeight gives pnl.Top (24) plus the lowest bottom
            // (698), which is 722. The gap after the last chart is not counted, because
            // IdealHeight reads child bottoms, not yPos.
            Height = IdealHeight;
        }

        private int AddErrorCtrl(int y, List<SummaryReportItem> errorResults)
        {
            GenericListCtrl ctrl = new GenericListCtrl();
            ctrl.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            ctrl.Location = new System.Drawing.Point(0, y);
            pnl.Controls.Add(ctrl);
            ctrl.Initialize(cfg, errorResults);
            ctrl.Width = ClientSize.Width;
            ctrl.Height = ctrl.IdealHeight;
            return y + ctrl.Height;
        }

        private int AddHistoryCtrl(int y, SummaryReportItem sri)
        {
            MemoryHistoryCtrl ctrl = new MemoryHistoryCtrl();
            ctrl.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            ctrl.Location = new System.Drawing.Point(0, y);
            // 320 is only the starting height. The returned offset reads Height after Initialize,
            // so a chart that resizes itself still stacks correctly.
            ctrl.Size = new System.Drawing.Size(Width, 320);
            pnl.Controls.Add(ctrl);
            ctrl.Initialize(cfg, sri);

            return y + ctrl.Height;
        }

        public override int IdealHeight
        {
            get
            {
                int height = 0;

                foreach (Control ctrl in pnl.Controls)
                {
                    height = System.Math.Max(height, ctrl.Bottom);
                }

                return pnl.Top + height;
            }
        }
    }
}
