/*
 * Shows the monitors currently running, grouped by host, and keeps that list in step with the IPC
 * client. Initialize loads a snapshot, subscribes once to list updates and starts a one-second
 * timer whose repaints keep the Duration column live. Close undoes both and saves the column
 * layout. Updates from the IPC client are merged into the existing rows rather than replacing
 * them. The signal-to-stop command sets each selected row's flag locally before passing the
 * request on, and the nested section factory draws the first column as an icon showing whether a
 * stop was signalled.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Forms;
using Renci.SshNet;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;

using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib.Properties;
using ServerManager.Lib.IO;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Net;

namespace ServerManager.Lib.Monitors
{
    public class RunningMonitorListCtrl : ListControl
    {
        public RunningMonitorListCtrl()
        {
            this.RowDoubleClicked += new EventHandler(_RowDoubleClicked);
            this.MouseUp          += new MouseEventHandler(_MouseUp);

            // The custom factory is what makes the img column draw an icon from the stop flag;
            // every other column uses an ordinary cell.
            SectionFactory = new MySectionFactory();

            Column img = new Column("img", string.Empty, 20, 
                delegate(object item)
                {
                    return ((RunningMonitor)item).SignaledToStop;
                }
            );
            img.IsFixedWidth        = true;
            img.ShowHeaderSortArrow = false;
            img.ShowHeaderText      = false;
            img.HeaderIcon          = Resources.monitor_running;

            Column host = new Column(
                "host", "Host",
                150,
                delegate(object item)
                {
                    return ((RunningMonitor)item).HostCfg.ToString();
                }
            );

            Column template = new Column(
                "template",
                "Template",
                150,
                delegate(object item)
                {
                    return ((RunningMonitor)item).TemplateCfg.ToString();
                }
            );

            Column startTime = new Column(
                "startTime",
                "Started At",
                150,
                delegate(object item)
                {
                    return ((RunningMonitor)item).StartTime;
                }
            );

            Column duration = new Column(
                "duration",
                "Duration",
                150,
                delegate(object item)
                {
                    return ((RunningMonitor)item).Duration;
                }
            );

            // The value accessor above returns the TimeSpan itself, and this formatted accessor
            // supplies the detailed text built from it.
            duration.ColumnItemFormattedAccessor = 
                delegate(object item)
                {
                    return ((RunningMonitor)item).Duration.ToDetailString();
                };

            Column schedule = new Column(
                "schedule",
                "Schedule",
                150,
                delegate(object item)
                {
                    return ((RunningMonitor)item).Schedule;
                }
            );


            // Host goes into the grouped columns rather than the visible ones, so rows appear
            // under one group per host.
            this.Columns.GroupedItems.Add(host);
            this.Columns.Add(img);
            this.Columns.Add(template);
            this.Columns.Add(startTime);
            this.Columns.Add(duration);
            this.Columns.Add(schedule);

            // Restores the column layout from the per-user XML file that Close writes back.
            this.DeSerializeState(ListViewCtrlFileName);

            timer                 = new Timer();
            timer.Tick           += new EventHandler(timer_Tick);
            // The timer stays off until Initialize. Each tick only repaints, and that repaint
            // refreshes the Duration values, which are computed from the current clock.
            timer.Interval        = 1000;
        }

        private Dats dats;
        private Timer timer;
        private void timer_Tick(object sender, EventArgs e)
        {
            Invalidate();
        }

        private IpcClient.OnRunningMonitorListUpdatedHandler onMonitorListUpdated;
        /// <summary>
        /// The snapshot is applied before subscribing. The null check on the stored handler stops
        /// repeated calls from adding a second subscription, and the stored delegate is the one
        /// Close later removes.
        /// </summary>
        public void Initialize(Dats dats)
        {
            this.dats = dats;
            OnMonitorListUpdated(this, dats.IpcClient.GetRunningMonitorList());
            if (onMonitorListUpdated == null)
            {
                onMonitorListUpdated = new IpcClient.OnRunningMonitorListUpdatedHandler(OnMonitorListUpdated);
                dats.IpcClient.OnRunningMonitorListUpdated += onMonitorListUpdated;
                dats.IpcClient.SubscribeToRunningMonitorList();
            }
            timer.Enabled = true;
        }

        /// <summary>
        /// Stops the timer, and unsubscribes only if Initialize subscribed, so calling Close
        /// without Initialize never touches the unset dats field; the layout is saved in every
        /// case.
        /// </summary>
        public void Close()
        {
            timer.Enabled = false;
            if (onMonitorListUpdated != null)
            {
                dats.IpcClient.OnRunningMonitorListUpdated -= onMonitorListUpdated;
                onMonitorListUpdated = null;
            }
            this.SerializeState(ListViewCtrlFileName);
        }

        /// <summary>
        /// Returns true only for Edit.Copy; Monitor.SignaltoStop runs its action but still returns
        /// false, as does any unknown command.
        /// </summary>
        public bool CommandClick(BarCommandLinkEventArgs e)
        {
            switch(e.Command.FullName)
            {
                case "Edit.Copy":
                    Copy(true);
                    return true;

                case "Monitor.SignaltoStop":
                    SignalToStop();
                    return false;
            }
            return false;
        }

        private string ListViewCtrlFileName
        {
            get
            {
                return FileSystemHelper.UserApplicationDataPath + "\\RunningMonitorListCtrl2.xml";
            }
        }

        private void _MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    // MousePosition is in screen coordinates, and the shared popup menu is shown
                    // there.
                    MainFormHelper.IMainForm.BarManager.PopupMenus["Running Monitor List Popup"].Show(
                        this,
                        MousePosition,
                        false
                    );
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
                RowSection row = sender as RowSection;
                if(row != null)
                {
                    RunningMonitor rm = row.Item as RunningMonitor;
                    if(rm != null)
                    {
                        // Opens the detail view for the row's host and template; a sender that
                        // isn't a row, or a row without a RunningMonitor, is ignored.
                        TemplateFactory.ViewMonitorDetail(rm.HostCfg, rm.TemplateCfg);
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void OnMonitorListUpdated(object sender, List<RunningMonitor> items)
        {
            // Updates can arrive on a non-UI thread, so the call is re-posted to the control's
            // thread with BeginInvoke, and this pass returns without touching Items.
            if (InvokeRequired)
            {
                BeginInvoke(
                    new IpcClient.OnRunningMonitorListUpdatedHandler(OnMonitorListUpdated), 
                    new object[ 2 ] { sender, items }
                );
                return;
            }
            // The merge runs in two passes and matches rows by host and template Id. First, each
            // shown row found in the update takes that entry's start time and stop flag, and rows
            // not found are removed; looping over a copy of Items is what lets rows be removed
            // inside the loop. Then every update entry with no matching row is added. Example:
            // rows A and B with an update holding B2 and C leaves B, carrying B2's start and flag,
            // and adds C.
            try
            {
                // remove
                foreach (RunningMonitor rm1 in Items.ToArray())
                {
                    bool found = false;
                    foreach(RunningMonitor rm2 in items)
                    {
                        if(rm1.IsEquievelent(rm2))
                        {
                            rm1.StartTime      = rm2.StartTime;
                            rm1.SignaledToStop = rm2.SignaledToStop;
                            found              = true;
                            break;
                        }
                    }
                    if(!found)
                    {
                        Items.Remove(rm1);
                    }
                }

                // add
                foreach(RunningMonitor rm1 in items)
                {
                    bool found = false;
                    foreach (RunningMonitor rm2 in Items.ToArray())
                    {
                        if(rm2.IsEquievelent(rm1))
                        {
                            found = true;
                            break;
                        }
                    }
                    if(!found)
                    {
                        // The added row is the update's own object, so later merges change it in
                        // place.
                        AddItem(rm1, false);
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
            if(SelectedItems.Count > 0)
            {
                foreach (RowIdentifier rowIdentifier in SelectedItems)
                {
                    // Each selected row identifier is taken to hold its RunningMonitor as its
                    // first item.
                    RunningMonitor rm = (RunningMonitor)rowIdentifier.Items[ 0 ];
                    // The flag is set locally so the repaint below already shows the stop icon,
                    // without waiting for a list update.
                    rm.SignaledToStop = true;
                    dats.IpcClient.SignalMonitorToStop(rm.HostCfg, rm.TemplateCfg);
                }
                Invalidate();
            }
        }
        
        #region CblibRunMonitorListItem
        public class MySectionFactory : SectionFactory
        {
            public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            {
                if(hcs.Column.Name == "img")
                {
                    return new ImgCellSection(host, hcs, item);
                }
                return new CellSection(host, hcs, item);
            }
        }

        public class ImgCellSection : CellSection
        {
            public ImgCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
                : base(host, hcs, item)
            {
            }

            public override void Paint(GraphicsSettings gs, Rectangle clipRect)
            {
                // Shows the running icon while no stop has been signalled and the stop icon after,
                // drawn 2 pixels in from the cell's left edge.
                Icon i = (! ((RunningMonitor)Item).SignaledToStop)
                    ? Resources.monitor_running
                    : Resources.monitor_signal_stop;

                gs.Graphics.DrawIcon(
                   i,
                   HostBasedRectangle.X + 2,
                   HostBasedRectangle.Y
               );
            }
        }
        #endregion
    }
}
