/*
 * Keeps the disk-space monitor's persisted state, supplying a DiskSpaceResult, version 1 and the
 * disk-space file type to the base state file. Clearing either resets the whole monitor or clears
 * the items whose key matches a net name. Both cases build a fresh result, swap it in, close the
 * file, log the clear to history and notify subscribers. Nothing changes unless OpenForWrite
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.Data;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logging;
using ServerManager.Lib.History;

namespace ServerManager.Lib.Monitors.DiskMonitors.DiskSpace
{
    public class StateDat : BaseCollectionMonitorStateDat
    {
        const byte VERSION_1 = 1;
        public StateDat(HostCfg hostCfg, TemplateCfg templateCfg)
            : base(hostCfg, templateCfg)
        {            
        }

        public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br)
            : base(hostCfg, templateCfg, version, br)
        {            
        }

        protected override void Initialize()
        {
            // Starts from an empty DiskSpaceResult before any state is read.
            result = new DiskSpaceResult();
        }

        public override void ClearMonitorState(DateTime now, string message, IStatus observer)
        {
            // A null net name selects the whole-monitor clear.
            ClearMonitorState(now, null, message, observer);
        }

        /// <summary>
        /// Returns the new result after a clear, or the existing result when the file cannot be
        /// opened for write.
        /// </summary>
        public override MonitorResult ClearMonitorState(DateTime now, string netName, string message, IStatus observer)
        {
            List<DiskSpaceResultItem> clearedItems = new List<DiskSpaceResultItem>();
            DiskSpaceResult clearedResult = new DiskSpaceResult(now);
            clearedResult.EndTime = now;

            if (OpenForWrite())
            {
                lastTimeStateCleared = now.Ticks;
                dropNextRecoveryAction = false;
                DiskSpaceResult existingResult = (DiskSpaceResult)this.result;

                // The whole-monitor clear leaves the new result in the Clear state with no items.
                if (string.IsNullOrEmpty(netName))
                {
                    clearedResult.MonitorState = MonitorStates.Clear;
                    clearedResult.Message = message;
                }
                else
                {
                    List<DiskSpaceResultItem> items = new List<DiskSpaceResultItem>();

                    //clear out the specified net name(s)
                    foreach (BaseCollectionMonitorResultItem basItem in existingResult.Items)
                    {                        
                        // Each item is copied, so the existing result is not modified while the
                        // new one is built.
                        DiskSpaceResultItem item = new DiskSpaceResultItem((DiskSpaceResultItem)basItem);
                        items.Add(item);                        

                        // Only items whose state comes after OK in the enumeration are cleared;
                        // the rest are added unchanged.
                        if (item.MonitorState > MonitorStates.OK)
                        {
                            //redundant with the following if statement, but no harm, especially for
                            //clarity.
                            if (string.IsNullOrEmpty(netName) ||
                                item.Key == netName)
                            {
                                item.StartTime = now;
                                item.EndTime = now;
                                item.MonitorState = MonitorStates.Clear;
                                item.Message = message;
                                clearedItems.Add(item);
                            }
                        }
                        clearedResult.Add(item);
                    }
                    // Recomputes the overall state from the mix of cleared and untouched items.
                    clearedResult.SetMonitorState();
                }

                this.result = clearedResult;
                
                Close();

                ICollectionMonitorHistory ch = HistoryFactory.CreateCollectionHistory(hostCfg, templateCfg, observer);
                // An empty cleared list logs one monitor-level entry. This covers the
                // whole-monitor clear and also a net name that matched no item; otherwise one
                // entry is logged per cleared key.
                if (clearedItems == null ||
                    clearedItems.Count == 0)
                {
                    ch.Log(MonitorStates.Clear, message);
                }
                else
                {
                    foreach (DiskSpaceResultItem item in clearedItems)
                    {
                        ch.Log(item.Key, MonitorStates.Clear, message);
                    }
                }
                
                // Subscribers are notified only after the file is closed and the history is
                // logged.
                MonitorCompleteSubscriptions.Fire(this); 
            }
            return (DiskSpaceResult)this.result;
        }

        protected override byte Version
        {
            get { return VERSION_1; }
        }

        public override DatFileTypes FileType
        {
            get { return DatFileTypes.DiskSpaceStateDat; }
        }

        /// <summary>
        /// Reads the stored result as a DiskSpaceResult, matching the type Initialize sets.
        /// </summary>
        protected override MonitorResult ReadResult(BinaryReader br)
        {
            return new DiskSpaceResult(br);
        }
    }
}
