/*
 * Keeps the saved state of the directory-cleaner monitor for one host and template and lets its
 * errors be cleared. ClearMonitorState builds a new result from copies of the current items,
 * moving every non-OK item, or only the one whose key matches the path, to the Clear state with
 * the given message and time. The new result replaces the stored one only when the state could be
 * opened for write; after it is closed, each cleared item is logged to history and completion
 * subscribers are notified. Stored results are read back as DirectoryCleanerResult through
 * ReadResult.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.History;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner
{
    public class StateDat : BaseCollectionMonitorStateDat
    {
        const byte VERSION_1 = 1;

        //------------------------------------------
        // constructors
        //------------------------------------------
        public StateDat(HostCfg hostCfg, TemplateCfg templateCfg) : base(hostCfg, templateCfg) { }
        public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br) : base(hostCfg, templateCfg, version, br) { }
        protected override void Initialize()
        {
            // Starts with an empty result until one is read or replaced.
            result = new DirectoryCleanerResult();
        }

        //------------------------------------------
        // Clear Monitor State
        //------------------------------------------
        public override void ClearMonitorState(DateTime now, String message, IStatus observer)
        {
            // A null path clears every item above OK rather than one directory.
            ClearMonitorState(now, null, message, observer);
        }
        public override MonitorResult ClearMonitorState(DateTime now, string path, String message, IStatus observer)
        {
            List<DirectoryCleanerResultItem> cleared = new List<DirectoryCleanerResultItem>();

            //-----------------------------
            // new state
            //-----------------------------
            DirectoryCleanerResult resultNew = new DirectoryCleanerResult(now);
            // Start and end of the new result are both the clear time.
            resultNew.EndTime = now;

            //-----------------------------
            // copy other items
            //-----------------------------
            if (OpenForWrite())
            {
                //-----------------------------
                // update stats
                //-----------------------------
                lastTimeStateCleared = now.Ticks;
                dropNextRecoveryAction = false;

                //-----------------------------
                // copy state
                //-----------------------------
                DirectoryCleanerResult resultOrig = (DirectoryCleanerResult)result;
                List<DirectoryCleanerResultItem> all = new List<DirectoryCleanerResultItem>();
                // Every item is copied, not only the cleared ones, so the new result keeps the
                // full directory list.
                foreach (BaseCollectionMonitorResultItem origItem in resultOrig.Items)
                {
                    DirectoryCleanerResultItem copyItem = new DirectoryCleanerResultItem((DirectoryCleanerResultItem)origItem);
                    all.Add(copyItem);
                    // Items at OK or below keep their state; only states ordered after OK can be
                    // cleared.
                    if (copyItem.MonitorState > MonitorStates.OK)
                    {
                        // An empty or null path matches all items; otherwise only the item whose
                        // key equals the path.
                        if (String.IsNullOrEmpty(path) || copyItem.Key == path)
                        {
                            copyItem.StartTime = now;
                            copyItem.EndTime = now;
                            copyItem.MonitorState = MonitorStates.Clear;
                            copyItem.Message = message;
                            cleared.Add(copyItem);
                        }
                    }
                    resultNew.Add(copyItem);
                }

                // The overall state is recomputed after the items change.
                resultNew.SetMonitorState();

                result = resultNew;

                // History logging and subscriber notification happen after the state is closed.
                Close();

                ICollectionMonitorHistory history = DirectoryCleanerHistoryFactory.Create(new HostTemplateContainer(hostCfg, templateCfg), observer);

                foreach (DirectoryCleanerResultItem item in cleared)
                {
                    history.Log(item.Key, MonitorStates.Clear, message);
                }

                //-----------------------------
                // fire new state received subscription
                //-----------------------------
                MonitorCompleteSubscriptions.Fire(this);
            }
            // If the state could not be opened for write, the old result comes back unchanged and
            // nothing is logged or fired.
            return (DirectoryCleanerResult)result;
        }

        //------------------------------------------
        // properties/methods
        //------------------------------------------
        protected override Byte Version { get { return VERSION_1; } }

        public override DatFileTypes FileType { get { return DatFileTypes.DirectoryCleanerStateDat; } }

        protected override MonitorResult ReadResult(BinaryReader br)
        {
            return new DirectoryCleanerResult(br);
        }
    }
}
