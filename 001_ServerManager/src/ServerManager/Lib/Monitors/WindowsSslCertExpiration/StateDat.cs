/*
 * Keeps the persisted state of the Windows SSL certificate expiration monitor, with one result
 * item per certificate keyed by thumbprint. Most of the persistence comes from
 * BaseCollectionMonitorStateDat; this class supplies the result type, file version and file type,
 * and reads results back through WindowsSslCertExpirationResult. ClearMonitorState opens the file
 * for writing, marks failing items as cleared and replaces the stored result, then closes the
 * file. After that it logs each cleared item to history and notifies subscribers.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

using ServerManager.Lib.Logging;
using ServerManager.Lib.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Templates;
using ServerManager.Lib.History;
using ServerManager.Lib.Ipc.Protocols.Smp;

namespace ServerManager.Lib.Monitors.WindowsSslCertExpiration
{
    public class StateDat : BaseCollectionMonitorStateDat
    {
        private const byte VERSION_1 = 1;

        public StateDat(HostCfg hostCfg, TemplateCfg templateCfg)
            : base(hostCfg, templateCfg)
        {
        }

        public StateDat(HostCfg hostCfg, TemplateCfg templateCfg,
                        byte version, BinaryReader br)
            : base(hostCfg, templateCfg, version, br)
        {
        }

        /// <summary>
        /// Gives a fresh state an empty result of the certificate type, which the cast in
        /// ClearMonitorState expects.
        /// </summary>
        protected override void Initialize()
        {
            result = new WindowsSslCertExpirationResult();
        }

        public override void ClearMonitorState(DateTime now, String message, IStatus observer)
        {
            // A null thumbprint clears every item above OK; the returned result is discarded.
            ClearMonitorState( now, null, message, observer );
        }

        /// <summary>
        /// Only items ranked above OK are touched, and of those only the ones whose Key equals
        /// thumbPrint, unless thumbPrint is null or empty. Each item is copied into a new result.
        /// Example: items A Warning, B OK and C Critical with thumbPrint C; only C becomes Clear
        /// with both times set to now, and the overall state is recomputed from all three.
        /// </summary>
        public override MonitorResult ClearMonitorState(DateTime now, String thumbPrint, String message, IStatus observer)
        {
            List<WindowsSslCertExpirationResultItem> clearedItems = new List<WindowsSslCertExpirationResultItem>();

            WindowsSslCertExpirationResult resultTmp = new WindowsSslCertExpirationResult(now);

            resultTmp.EndTime = now;

            // When the file cannot be opened for writing, nothing is cleared or logged and the
            // current result is returned.
            if (OpenForWrite() == true)
            {
                lastTimeStateCleared = now.Ticks;
                dropNextRecoveryAction = false;
                WindowsSslCertExpirationResult res = (WindowsSslCertExpirationResult)result;
                List<WindowsSslCertExpirationResultItem> tmps = new List<WindowsSslCertExpirationResultItem>();
                foreach (BaseCollectionMonitorResultItem item in res.Items)
                {
                    WindowsSslCertExpirationResultItem windowsSslCertExpirationResultItem = new WindowsSslCertExpirationResultItem((WindowsSslCertExpirationResultItem)item);
                    tmps.Add(windowsSslCertExpirationResultItem);
                    if (windowsSslCertExpirationResultItem.MonitorState > MonitorStates.OK)
                    {
                        if (String.IsNullOrEmpty(thumbPrint) == true || windowsSslCertExpirationResultItem.Key == thumbPrint)
                        {
                            windowsSslCertExpirationResultItem.StartTime = now;
                            windowsSslCertExpirationResultItem.EndTime = now;
                            windowsSslCertExpirationResultItem.MonitorState = MonitorStates.Clear;
                            windowsSslCertExpirationResultItem.Message = message;
                            clearedItems.Add(windowsSslCertExpirationResultItem);
                        }
                    }

                    resultTmp.Add(windowsSslCertExpirationResultItem);
                }

                // Recomputes the overall state from the copied items before they replace the
                // stored result.
                resultTmp.SetMonitorState();
                result = resultTmp;
                Close();

                // log to db
                ICollectionMonitorHistory history = HistoryFactory.CreateCollectionHistory(hostCfg, templateCfg, observer);
                foreach (WindowsSslCertExpirationResultItem windowsSslCertExpirationResultItem in clearedItems)
                {
                    history.Log(windowsSslCertExpirationResultItem.Key, MonitorStates.Clear, message);
                }
                MonitorCompleteSubscriptions.Fire(this);
            }
            return (WindowsSslCertExpirationResult)result;
        }

        /// <summary>
        /// Version byte for this file type; the reading constructor receives the stored version.
        /// </summary>
        protected override byte Version
        {
            get { return VERSION_1; }
        }

        public override DatFileTypes FileType
        {
            get { return DatFileTypes.WindowsSslCertExpirationStateDat; }
        }

        protected override MonitorResult ReadResult(BinaryReader br)
        {
            return new WindowsSslCertExpirationResult(br);
        }

        protected override MonitorResult ReadResult(BinaryReader br, bool readFromState)
        {
            return new WindowsSslCertExpirationResult(br, readFromState);
        }

    } // end of class StateDat

} // end of namespace
