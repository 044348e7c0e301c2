/*
 * Stores the account lockout monitor's state. Initialize supplies an empty AccountLockoutResult,
 * ReadResult rebuilds one from the stream, and Version and FileType identify the file format.
 * ClearMonitorState builds a new result in which items above OK are set to Clear with the given
 * message and times: all such items, or only the one whose key equals the user. It stores that
 * result, closes the file, logs each cleared item to the collection history and fires the
 * monitor-complete subscriptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Ipc.Protocols.Smp;

namespace ServerManager.Lib.Monitors.AccountLockout
{
    public class StateDat : BaseCollectionMonitorStateDat
    {
        /// <summary>
        /// Returned by Version, marking the layout that ReadResult expects.
        /// </summary>
        const byte VERSION_1 = 1;

        public StateDat(HostCfg hostCfg, TemplateCfg templateCfg) : base(hostCfg, templateCfg)
        {
        }

        public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br) : base(hostCfg, templateCfg, version, br)
        {
        }

        protected override void Initialize()
        {
            result = new AccountLockoutResult();
        }

        /// <summary>
        /// Passes a null user, so every item above OK is cleared. The returned result is discarded.
        /// </summary>
        public override void ClearMonitorState(DateTime now, string message, IStatus observer)
        {
            ClearMonitorState(now, null, message, observer);
        }

        /// <summary>
        /// If OpenForWrite fails, nothing is changed, nothing is logged, and the current result is
        /// returned unchanged.
        /// </summary>
        public override MonitorResult ClearMonitorState(DateTime now, string user, string message, IStatus observer)
        {
            List<AccountLockoutResultItem> items = new List<AccountLockoutResultItem>();
            AccountLockoutResult newResult = new AccountLockoutResult(now);
            newResult.EndTime = now;

            if (this.OpenForWrite())
            {
                this.lastTimeStateCleared = now.Ticks;
                this.dropNextRecoveryAction = false;
                //
                //  IF THE CURRENT STATE IS OK, THEN FORGET ABOUT THIS
                //  DON'T GENERATE ANY ACTIONS
                //
                foreach (AccountLockoutResultItem currItem in ((AccountLockoutResult)result).Items)
                {
                    AccountLockoutResultItem newItem = new AccountLockoutResultItem(currItem);

                    // Items at OK or below, and items for other users, are copied unchanged. Every
                    // item is added to the new result either way.
                    if (currItem.MonitorState > MonitorStates.OK)
                    {
                        if (String.IsNullOrEmpty(user) || newItem.Key == user)
                        {
                            newItem.StartTime = now;
                            newItem.EndTime = now;
                            newItem.MonitorState = MonitorStates.Clear;
                            newItem.Message = message;
                            items.Add(newItem);
                        }
                    }
                    newResult.Add(newItem);
                }
                // Recomputes the overall state from the updated items before the new result
                // replaces the old one.
                newResult.SetMonitorState();
                this.result = newResult;
                this.Close();
                ICollectionMonitorHistory hStorage = HistoryFactory.CreateCollectionHistory(this.hostCfg, this.templateCfg, observer);
                // Only items that were actually cleared get a history entry, each keyed by the
                // item's key.
                foreach (AccountLockoutResultItem resultItem in items)
                {
                    hStorage.Log(resultItem.Key, MonitorStates.Clear, message);
                }
                MonitorCompleteSubscriptions.Fire(this);
            }
            return (AccountLockoutResult)result;
        }

        protected override byte Version
        {
            get
            {
                return VERSION_1;
            }
        }
        public override Dat.DatFileTypes FileType
        {
            get
            {
                return Dat.DatFileTypes.AccountLockoutStateDat;
            }
        }

        protected override MonitorResult ReadResult(BinaryReader br)
        {
            return new AccountLockoutResult(br);
        }
    }
}
