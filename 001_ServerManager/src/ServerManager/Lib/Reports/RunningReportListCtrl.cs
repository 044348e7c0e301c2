/*
 * Shows the running reports in a list, with a status icon column and columns for report, start
 * time, duration and schedule. Initialize loads the current list from the IPC client and
 * subscribes to updates. Each update is merged into the existing rows on the UI thread, matching
 * reports by configuration id. A one-second timer repaints the control so the duration column
 * keeps advancing. Close stops the timer, removes the subscription and saves the column layout.
 * The context menu and double-click act on the selected reports, and SignalToStop needs the Dats
 * set in Initialize.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Ipc.Client;
using System.Drawing;

namespace ServerManager.Lib.Reports
{
    public class RunningReportListCtrl : ListControl
    {
        // Specialized section factory to replace the cell sections that we want to customize.
        public class MySectionFactory : SectionFactory
        {
            /// <summary>
            /// Only the column named "img" gets the icon-drawing cell; every other column uses the
            /// default cell.
            /// </summary>
            public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            {
                if (hcs.Column.Name == "img")
                {
                    return new ImgCellSection(host, hcs, item);
                }

                return new CellSection(host, hcs, item);
            }
        }

        // Customized cell section that allows us to draw the report status indicator.
        public class ImgCellSection : CellSection
        {
            public ImgCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
                : base(host, hcs, item)
            {
                // NOP
            }

            public override void Paint(GraphicsSettings gs, Rectangle clipRect)
            {
                Icon icon;
                // Reports flagged to stop get the stop icon; all others get the running icon.
                if (!((RunningReport) Item).SignaledToStop)
                {
                    icon = Properties.Resources.report_running;
                }
                else
                {
                    icon = Properties.Resources.report_signal_stop;
                }

                // The icon is drawn 2 pixels in from the cell's left edge.
                gs.Graphics.DrawIcon(icon, HostBasedRectangle.X + 2, HostBasedRectangle.Y);
            }
        }

        public RunningReportListCtrl()
        {
            RowDoubleClicked += _RowDoubleClicked;
            MouseUp += _MouseUp;

            SectionFactory = new MySectionFactory();

            // Fixed at 20 pixels, with no header text or sort arrow, so only the icon shows. Its
            // value is the stop flag.
            Column img = new Column("img", string.Empty, 20, delegate(object item) { return ((RunningReport) item).SignaledToStop; });
            img.IsFixedWidth = true;
            img.ShowHeaderSortArrow = false;
            img.ShowHeaderText = false;
            img.HeaderIcon = Properties.Resources.report_running;

            Column report = new Column("report", "Report", 150, delegate(object item) { return ((RunningReport) item).ReportCfg.ToString(); });
            Column startTime = new Column("startTime", "Started At", 150, delegate(object item) { return ((RunningReport) item).StartTime; });
            Column duration = new Column("duration", "Duration", 150, delegate(object item) { return ((RunningReport) item).Duration; });
            // The raw TimeSpan stays as the column value, while the cell shows the ToDetailString
            // text.
            duration.ColumnItemFormattedAccessor =
                delegate(object item) { return ((RunningReport) item).Duration.ToDetailString(); };
            Column schedule = new Column("schedule", "Schedule", 150, delegate(object item) { return ((RunningReport) item).Schedule; });

            Columns.Add(img);
            Columns.Add(report);
            Columns.Add(startTime);
            Columns.Add(duration);
            Columns.Add(schedule);

            // Restores the saved layout after the columns are added, so the saved state has
            // columns to apply to.
            DeSerializeState(ListViewCtrlFileName);

            timer = new Timer();
            timer.Tick += timer_Tick;
            // The timer ticks every 1000 ms but stays disabled until Initialize runs.
            timer.Interval = 1000;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            Invalidate();
        }

        public void Initialize(Dats dats)
        {
            this.dats = dats;

            // The current list is fetched directly, so the control is filled before any update
            // event arrives.
            OnReportListUpdated(this, dats.IpcClient.GetRunningReportList());

            // The stored delegate also works as a subscribed flag, so a second Initialize does not
            // add a second handler. It is kept so Close can remove the same instance.
            if (onReportListUpdated == null)
            {
                onReportListUpdated =
                    delegate(object item, List<RunningReport> items) { OnReportListUpdated(item, items); };
                dats.IpcClient.OnRunningReportListUpdated += onReportListUpdated;

                dats.IpcClient.SubscribeToRunningReportList();
            }

            timer.Enabled = true;
        }

        public void Close()
        {
            timer.Enabled = false;
            // Detaches the exact delegate added in Initialize and clears it, so a later Initialize
            // subscribes again.
            if (onReportListUpdated != null)
            {
                dats.IpcClient.OnRunningReportListUpdated -= onReportListUpdated;
                onReportListUpdated = null;
            }

            SerializeState(ListViewCtrlFileName);
        }

        public bool CommandClick(BarCommandLinkEventArgs e)
        {
            // Returns true only for Edit.Copy; stop signalling runs but still returns false, as do
            // unknown commands.
            switch (e.Command.FullName)
            {
                case "Edit.Copy":
                    Copy(true);
                    return true;
                case "Report.SignaltoStop":
                    SignalToStop();
                    return false;
                default:
                    return false;
            }
        }

        private string ListViewCtrlFileName
        {
            // Layout file under the user's application data folder, read in the constructor and
            // written by Close.
            get { return FileSystemHelper.UserApplicationDataPath + "\\" + "RunningReportListCtrl2.xml"; }
        }

        private void _MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    // A right-click opens the popup menu named "Running Report List Popup" at the
                    // cursor position.
                    MainFormHelper.IMainForm.BarManager.PopupMenus["Running Report List Popup"]
                        .Show(this, MousePosition, false);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void _RowDoubleClicked(object sender, EventArgs e)
        {
            try
            {
                // Double-clicking a row opens its report configuration; senders that are not row
                // sections, or rows without a RunningReport, are ignored.
                RowSection rs = sender as RowSection;
                if (rs != null)
                {
                    RunningReport rr = rs.Item as RunningReport;
                    if (rr != null)
                    {
                        ReportFactory.ViewReport(rr.ReportCfg);
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void OnReportListUpdated(object sender, List<RunningReport> items)
        {
            if (InvokeRequired)
            {
                // Update events can arrive on a non-UI thread, so the call is re-posted to the
                // control's thread with the same arguments.
                BeginInvoke(new IpcClient.OnRunningReportListUpdatedHandler(OnReportListUpdated), sender, items);
                return;
            }
            try
            {
                // Walk through the current list items.  If they are not part of the updated list then they must have
                // been deleted.  Delete from the list controls items list.
                foreach (RunningReport rr in Items.ToArray())
                {
                    bool found = false;
                    foreach (RunningReport rrTmp in items)
                    {
                        if (rr.IsEquievelent(rrTmp))
                        {
                            // Update the list control item so that the report's status is correct.
                            rr.StartTime = rrTmp.StartTime;
                            rr.SignaledToStop = rrTmp.SignaledToStop;

                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        // remove the report from list
                        Items.Remove(rr);
                    }
                }

                // Walk through the updated list, if it isn't a part of our current list then it must have been added.  Add
                // the item.
                foreach (RunningReport rrTmp in items)
                {
                    bool found = false;
                    foreach (RunningReport rr in Items.ToArray())
                    {
                        if (rr.IsEquievelent(rrTmp))
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        AddItem(rrTmp, false);
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void SignalToStop()
        {
            // Nothing happens when no row is selected.
            if (SelectedItems.Count > 0)
            {
                foreach (RowIdentifier id in SelectedItems)
                {
                    // Each selected row's first item is the report it shows.
                    RunningReport rr = (RunningReport)id.Items[0];
                    // Setting the flag locally makes the stop icon show at the next repaint,
                    // before the server's next list update.
                    rr.SignaledToStop = true;

                    dats.IpcClient.SignalReportToStop(rr.ReportCfg);
                }

                Invalidate();
            }
        }

        /// <summary>
        /// Null until Initialize runs.
        /// </summary>
        private Dats dats;
        private Timer timer;
        private IpcClient.OnRunningReportListUpdatedHandler onReportListUpdated;
    }
}
