/*
 * Persists the file-count monitor's state around a FileCountResult, which starts empty on
 * initialization or is read back from a binary stream. Clearing copies every saved item and marks
 * the triggered ones as Clear with the given message. The rebuilt result is then stored, each
 * cleared path is logged to history, and completion subscribers are fired.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.History;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Monitors.DiskMonitors.FileCount
{
    #region *** StateDat ***

    public class StateDat : BaseCollectionMonitorStateDat
    {
        private const byte VERSION_1 = 1;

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
            result = new FileCountResult();
        }

        /// <summary>
        /// A null path makes the clear apply to every triggered item.
        /// </summary>
        public override void ClearMonitorState(DateTime now, string message, IStatus observer)
        {
            ClearMonitorState(now, null, message, observer);
        }

        public override MonitorResult ClearMonitorState(DateTime now, string path, string message, IStatus observer)
        {
            List<FileCountResultItem> clearItemResults = new List<FileCountResultItem>();
            FileCountResult clearedResult = new FileCountResult(now);

            clearedResult.EndTime = now;

            // Nothing changes unless the state opens for writing, and the current result is still
            // returned in that case.
            if (OpenForWrite())
            {
                // Records the clear time and resets the flag that suppresses the next recovery
                // action.
                lastTimeStateCleared = now.Ticks;
                dropNextRecoveryAction = false;

                FileCountResult r1 = (FileCountResult)result;
                List<FileCountResultItem> itemResults = new List<FileCountResultItem>();

                foreach (FileCountResultItem itemResult in r1.Items)
                {
                    // Items are copied, so the old result is left untouched, and untargeted or
                    // untriggered items carry over unchanged. Example: with item A at Warning,
                    // item B at OK and path "A", only A becomes Clear, and both go into the new
                    // result.
                    FileCountResultItem item = new FileCountResultItem(itemResult);

                    itemResults.Add(item);

                    // States above Clear count as triggered, and the path must equal the item key
                    // exactly.
                    if (item.MonitorState > MonitorStates.Clear)
                    {
                        if (string.IsNullOrEmpty(path) || (item.Key == path))
                        {
                            item.StartTime = now;
                            item.EndTime = now;

                            item.MonitorState = MonitorStates.Clear;
                            item.Message = message;

                            clearItemResults.Add(item);
                        }
                    }

                    clearedResult.Add(item);
                }

                clearedResult.SetMonitorState();

                result = clearedResult;

                // The stored result is replaced before closing, so the history entries and
                // subscribers that follow see the cleared state.
                Close();

                ICollectionMonitorHistory hist = FileCountHistoryFactory.Create(new HostTemplateContainer(hostCfg, templateCfg), observer);

                foreach (FileCountResultItem item in clearItemResults)
                {
                    hist.Log(item.Key, MonitorStates.Clear, message);
                }

                MonitorCompleteSubscriptions.Fire(this);
            }

            return (FileCountResult)result;
        }

        protected override byte Version
        {
            get
            {
                return VERSION_1;
            }
        }

        public override DatFileTypes FileType
        {
            get
            {
                return DatFileTypes.FileCountStateDat;
            }
        }

        /// <summary>
        /// Reads the stored result as a FileCountResult, the same type Initialize creates.
        /// </summary>
        protected override MonitorResult ReadResult(BinaryReader br)
        {
            return new FileCountResult(br);
        }
    }

    #endregion
}
