/*
 * Persists the directory-size monitor's state, including its last per-path result, and clears
 * triggered paths on request. Clearing copies every stored item into a new result, resets the
 * chosen items to Clear with the given message and swaps the new result in while the state is open
 * for writing. It then logs each reset path to history and notifies completion subscribers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.History;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectorySize
{
    public class StateDat : BaseCollectionMonitorStateDat
    {
        private const byte VERSION_1 = 1;

        public StateDat(HostCfg hostCfg, TemplateCfg templateCfg)
            : base(hostCfg, templateCfg) { }

        public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br)
            : base(hostCfg, templateCfg, version, br) { }

        protected override void Initialize()
        {
            // A new state starts with an empty directory-size result.
            result = new DirectorySizeResult();
        }

        public override void ClearMonitorState(DateTime now, string message, IStatus observer)
        {
            // A null path clears every triggered item.
            ClearMonitorState(now, null, message, observer);
        }

        public override MonitorResult ClearMonitorState(DateTime now, string path, string message, IStatus observer)
        {
            List<DirectorySizeResultItem> recoveredItems = new List<DirectorySizeResultItem>();
            DirectorySizeResult oResult = new DirectorySizeResult(now);
            oResult.EndTime = now;

            // If the state cannot be opened for writing, nothing changes and the current result is
            // returned.
            if (OpenForWrite())
            {
                lastTimeStateCleared = now.Ticks;
                dropNextRecoveryAction = false;
                DirectorySizeResult myResults = (DirectorySizeResult)result;
                List<DirectorySizeResultItem> item;
                item = new List<DirectorySizeResultItem>();

                foreach (BaseCollectionMonitorResultItem bitem in myResults.Items)
                {
                    DirectorySizeResultItem mitem = new DirectorySizeResultItem((DirectorySizeResultItem)bitem);
                    item.Add(mitem);

                    // Only items ranked above Warning are reset, so Warning items keep their
                    // state; an empty path matches every such item, otherwise only the item keyed
                    // by that path.
                    if (mitem.MonitorState > MonitorStates.Warning)
                    {
                        if (String.IsNullOrEmpty(path) || mitem.Key == path)
                        {
                            mitem.StartTime = now;
                            mitem.EndTime = now;
                            mitem.MonitorState = MonitorStates.Clear;
                            mitem.Message = message;
                            recoveredItems.Add(mitem);
                        }
                    }
                    oResult.Add(mitem);
                }
                // Recomputed from the copied items, so a clear of one path can leave the overall
                // state triggered.
                oResult.SetMonitorState();
                result = oResult;
                Close();

                // History is written after Close, one Clear entry for each reset path.
                ICollectionMonitorHistory dirSizeHistory = DirectorySizeHistoryFactory.Create(
                    new HostTemplateContainer(this.hostCfg, this.templateCfg), observer);
                foreach (DirectorySizeResultItem item2 in recoveredItems)
                    dirSizeHistory.Log(item2.Key, MonitorStates.Clear, message);

                MonitorCompleteSubscriptions.Fire(this);
            }
            return (DirectorySizeResult)result;
        }

        /// <summary>
        /// Version and file type tag the saved file; ReadResult rebuilds the result when it is
        /// loaded.
        /// </summary>
        protected override byte Version { get { return VERSION_1; } }
        public override DatFileTypes FileType { get { return DatFileTypes.DirectorySizeStateDat; } }

        protected override MonitorResult ReadResult(BinaryReader br)
        {
            return new DirectorySizeResult(br);
        }
    }
}
