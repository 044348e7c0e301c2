/*
 * Persisted state for the signature-expiration monitor. It holds the last
 * DigitalSignatureExpirationResult with per-file items grouped by mask key. The ClearMonitorState
 * overloads rebuild the result from copies of the old items and mark the selected non-OK items as
 * Clear. They then recompute the overall state and swap the new result in while the state is open
 * for writing, after which they log each cleared item to history and notify completion
 * subscribers. The lookup methods find items by key and file name, and the ReadResult overrides
 * rebuild results from a BinaryReader.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManager.Lib.Monitors.DigitalSignatureExpiration
{
    public class StateDat : BaseCollectionMonitorStateDat, IFileResultItem
    {
        private const byte VERSION_1 = 1;
        #region Constructors
        public StateDat(Hosts.HostCfg hostCfg, Templates.TemplateCfg templateCfg)
            : base(hostCfg, templateCfg)
        {
        }
        public StateDat(Hosts.HostCfg hostCfg, Templates.TemplateCfg templateCfg, byte version, BinaryReader br)
            : base(hostCfg, templateCfg, version, br)
        {
        }
        #endregion
        #region Methods

        protected override void Initialize()
        {
            // Gives a new state an empty result of this monitor's type, so the casts in the
            // methods below hold.
            result = new DigitalSignatureExpirationResult();
        }

        public override void ClearMonitorState(DateTime now, string message, Logging.IStatus observer)
        {
            // A null key clears every non-OK item.
            ClearMonitorState(now, null, message, observer);
        }

        public override MonitorResult ClearMonitorState(DateTime now, string key, string message, Logging.IStatus observer)
        {
            List<DigitalSignatureExpirationResultItem> clearedResults = new List<DigitalSignatureExpirationResultItem>();
            DigitalSignatureExpirationResult newResult = new DigitalSignatureExpirationResult(now);
            newResult.EndTime = now;
            // If the state cannot be opened for writing, nothing changes and the stored result is
            // returned as it was.
            if (OpenForWrite())
            {
                lastTimeStateCleared = now.Ticks;
                dropNextRecoveryAction = false;
                DigitalSignatureExpirationResult oldResult = (DigitalSignatureExpirationResult)result;
                List<DigitalSignatureExpirationResultItem> oldResults = new List<DigitalSignatureExpirationResultItem>();
                foreach( BaseCollectionMonitorResultItem oldResultItem in oldResult.Items)
                {
                    DigitalSignatureExpirationResultItem newResultItem = new DigitalSignatureExpirationResultItem((DigitalSignatureExpirationResultItem)oldResultItem);
                    oldResults.Add(newResultItem);
                    // Only items ranked above OK are cleared; items that are OK or already Clear
                    // are copied across unchanged.
                    if (newResultItem.MonitorState > MonitorStates.OK)
                    {
                        // An empty or null key selects every non-OK item; otherwise only items
                        // under that mask key are cleared.
                        if (string.IsNullOrEmpty(key) || newResultItem.Key == key)
                        {
                            newResultItem.StartTime = now;
                            newResultItem.EndTime = now;
                            newResultItem.MonitorState = MonitorStates.Clear;
                            newResultItem.Message = message;
                            clearedResults.Add(newResultItem);
                        }
                    }
                    newResult.Add(newResultItem);
                }
                // The overall state is recomputed from the items, so a partial clear can leave the
                // result still triggered by the other items.
                newResult.SetMonitorState();
                result = newResult;
                Close();
                // History is written after Close, one Clear entry per cleared item, logged under
                // its mask key.
                History.ICollectionMonitorHistory history = History.HistoryFactory.CreateCollectionHistory(hostCfg, templateCfg, observer);
                foreach (DigitalSignatureExpirationResultItem newResultItem in clearedResults)
                {
                    history.Log(newResultItem.Key, MonitorStates.Clear, message);
                }
                Lib.Ipc.Protocols.Smp.MonitorCompleteSubscriptions.Fire(this);
            }
            return (DigitalSignatureExpirationResult)result;
        }

        public MonitorResult ClearMonitorState(DateTime now, string key, string fileName, string message, Logging.IStatus observer)
        {
            List<DigitalSignatureExpirationResultItem> clearedResults = new List<DigitalSignatureExpirationResultItem>();
            DigitalSignatureExpirationResult newResult = new DigitalSignatureExpirationResult(now);
            newResult.EndTime = now;
            if (OpenForWrite())
            {
                lastTimeStateCleared = now.Ticks;
                dropNextRecoveryAction = false;
                DigitalSignatureExpirationResult oldResult = (DigitalSignatureExpirationResult)result;
                List<DigitalSignatureExpirationResultItem> oldResults = new List<DigitalSignatureExpirationResultItem>();
                foreach (BaseCollectionMonitorResultItem oldResultItem in oldResult.Items)
                {
                    DigitalSignatureExpirationResultItem newResultItem = new DigitalSignatureExpirationResultItem((DigitalSignatureExpirationResultItem)oldResultItem);
                    oldResults.Add(newResultItem);
                    if (newResultItem.MonitorState > MonitorStates.OK)
                    {
                        // Example: key "A" with file "x.dll" clears only the item for that mask
                        // and file. An empty key clears every non-OK item and ignores fileName.
                        if (string.IsNullOrEmpty(key) || ((newResultItem.Key == key) && (newResultItem.FileName == fileName)))
                        {
                            newResultItem.StartTime = now;
                            newResultItem.EndTime = now;
                            newResultItem.MonitorState = MonitorStates.Clear;
                            newResultItem.Message = message;
                            clearedResults.Add(newResultItem);
                        }
                    }
                    newResult.Add(newResultItem);
                }
                newResult.SetMonitorState();
                result = newResult;
                Close();
                History.ICollectionMonitorHistory history = History.HistoryFactory.CreateCollectionHistory(hostCfg, templateCfg, observer);
                foreach (DigitalSignatureExpirationResultItem newResultItem in clearedResults)
                {
                    history.Log(newResultItem.Key, MonitorStates.Clear, message);
                }
                Lib.Ipc.Protocols.Smp.MonitorCompleteSubscriptions.Fire(this);
            }
            return (DigitalSignatureExpirationResult)result;
        }

        /// <summary>
        /// Returns the first item under the key whose file name matches exactly, or null when there
        /// is none or the stored result is of another type.
        /// </summary>
        public MonitorResult GetLastItemResult(string key, string fileName)
        {
            DigitalSignatureExpirationResult digitalSignatureExpirationResult = result as DigitalSignatureExpirationResult;
            if (digitalSignatureExpirationResult != null)
            {
                List<BaseCollectionMonitorResultItem> results = digitalSignatureExpirationResult.GetResults(key);
                foreach (DigitalSignatureExpirationResultItem resultItem in results)
                {
                    if (resultItem.FileName == fileName)
                    {
                        return resultItem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null, not an empty list, when the stored result is not of this monitor's type.
        /// </summary>
        public override List<BaseCollectionMonitorResultItem> GetLastItemResults(string key)
        {
            DigitalSignatureExpirationResult result = this.result as DigitalSignatureExpirationResult;
            if (result != null)
            {
                return result.GetResults(key);
            }
            return null;
        }

        #endregion


        #region Properties

        protected override byte Version
        {
            // Written with saved state; the reading constructor passes the stored version to the
            // base class.
            get { return VERSION_1; }
        }

        public override Dat.DatFileTypes FileType
        {
            get { return Dat.DatFileTypes.DigitalSignatureExpirationStateDat; }
        }

        #endregion

        protected override MonitorResult ReadResult(BinaryReader br)
        {
            // Rebuilds a stored result from the reader in this type's own format; the overload
            // below also passes the readFromState flag through.
            return new DigitalSignatureExpirationResult(br);
        }

        protected override MonitorResult ReadResult(BinaryReader br, bool readFromState)
        {
            return new DigitalSignatureExpirationResult(br, readFromState);
        }
    }
}
