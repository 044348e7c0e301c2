/*
 * Holds the result of one certificate expiration check as a collection of items, one per
 * certificate. The overrides let the base collection result create and read items of the
 * certificate item type, so reading from a file or a packet yields
 * WindowsSslCertExpirationResultItem objects. ToTxt adds table rows for a text report, and
 * LongMessage builds the alert or recovery text used by WindowsSslCertExpirationActionData.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography.X509Certificates;

using ServerManager.Lib;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Formatting;

namespace ServerManager.Lib.Monitors.WindowsSslCertExpiration
{
    public class WindowsSslCertExpirationResult : BaseCollectionMonitorResult
    {
        public WindowsSslCertExpirationResult() : base()
        {
        }

        /// <summary>
        /// Starts an empty result at the given time; StateDat.ClearMonitorState builds its
        /// replacement result this way.
        /// </summary>
        public WindowsSslCertExpirationResult(DateTime startTime) : base(startTime)
        {
        }

        public WindowsSslCertExpirationResult(BinaryReader br)
            : base(br)
        {
        }

        public WindowsSslCertExpirationResult(BinaryReader br, bool readFromPacket)
            : base(br, readFromPacket)
        {
        }

        public WindowsSslCertExpirationResult(BaseResult result)
            : base(result)
        {
        }

        public override MonitorResult CreateCopy()
        {
            return new WindowsSslCertExpirationResultItem(this);
        }

        public override ResultTypes Type
        {
            get { return ResultTypes.WindowsSslCertExpiration; }
        }

        /// <summary>
        /// Builds an error item from the key and the exception.
        /// </summary>
        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, Exception ex)
        {
            return new WindowsSslCertExpirationResultItem(key, ex);
        }

        /// <summary>
        /// Builds an item with the state and message it is given.
        /// </summary>
        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, MonitorStates monitorState, string message )
        {
            return new WindowsSslCertExpirationResultItem(key, monitorState, message);
        }

        /// <summary>
        /// Called for each stored item; in the overload with a flag, a true flag also reads the
        /// certificate bytes and friendly name.
        /// </summary>
        public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br)
        {
            return new WindowsSslCertExpirationResultItem(br);
        }

        public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br, bool readRuntimeVariables)
        {
            return new WindowsSslCertExpirationResultItem(br, readRuntimeVariables);
        }

        /// <summary>
        /// With no items, one five-cell row is added: state, host, an empty cell, the result
        /// message and start time. Otherwise each item adds a nine-cell row: state, host, issued
        /// to, issued by, expiration, friendly name, key, trigger message and start time.
        /// </summary>
        public override void ToTxt(HostCfg hostCfg, AsciiTable tbl)
        {
            if (items.Count == 0)
            {
                tbl.AddRow(new string[] { MonitorState.ToString(), hostCfg.LongDisplay, string.Empty, message, StartTimeString });
            }
            else
            {
                foreach (WindowsSslCertExpirationResultItem item in items)
                {
                    tbl.AddRow(new string[] { item.MonitorState.ToString(), hostCfg.LongDisplay,
                                              item.IssuedTo, item.IssuedBy, item.ExpirationDateString,
                                              item.FriendlyName , item.Key,
                                              item.TriggerMessage, StartTimeString});
                }
            }
        }

        /// <summary>
        /// Builds one of three forms. With no items, it gives an alert heading with time, host,
        /// template and the result message. When the overall state is OK, it gives a recovery
        /// heading and a table listing every item. In any other state, it gives an alert heading
        /// and lists only items above OK; for example, state Warning with items A OK and B Warning
        /// lists only B.
        /// </summary>
        public String LongMessage( HostTemplateContainer container )
        {
            // Initial capacity only; the builder grows as needed.
            StringBuilder stringBuilder = new StringBuilder(4096);

            if ( items.Count == 0 )
            {
                stringBuilder.Append("----------------------------------------\r\n");
                stringBuilder.AppendFormat("{0} SSL Certificate Alert\r\n", MonitorState.ToString());
                stringBuilder.Append("----------------------------------------\r\n");
                // Time is the moment the text is built, not the result's start time.
                stringBuilder.AppendFormat("Time:     {0}\r\n", DateTime.Now);
                stringBuilder.AppendFormat("Host:     {0}\r\n", container.HostCfg.LongDisplay);
                stringBuilder.AppendFormat("Template: {0}\r\n", container.TemplateCfg.Name);
                stringBuilder.Append(Message);
            }
            else
            {
                if (MonitorState == MonitorStates.OK)
                {
                    stringBuilder.Append("----------------------------------------\r\n");
                    stringBuilder.Append("SSL Certificate Recovered\r\n");
                    stringBuilder.Append("----------------------------------------\r\n");
                    AsciiTable tbl = new AsciiTable();
                    // Two unlabelled, borderless columns give aligned label and value pairs.
                    tbl.ShowHeader = false;
                    tbl.ShowBoarders = false;

                    // setup columns
                    tbl.AddColumn(string.Empty, Alignment.LEFT);
                    tbl.AddColumn(string.Empty, Alignment.LEFT);

                    tbl.AddRow(new string[] { "Time:", DateTime.Now.ToString() });
                    tbl.AddRow(new string[] { "Host:", container.HostCfg.LongDisplay });
                    tbl.AddRow(new string[] { "Template:", container.TemplateCfg.Name });

                    foreach (WindowsSslCertExpirationResultItem wsceri in items)
                    {
                        // Key is the item's thumbprint key, quoted and followed by a colon.
                        tbl.AddRow(new string[] { string.Format("'{0}':", wsceri.Key), wsceri.Message });
                    }

                    stringBuilder.AppendLine(tbl.Generate());
                }
                else
                {
                    stringBuilder.Append("----------------------------------------\r\n");
                    stringBuilder.AppendFormat("{0} SSL Certificate Alert\r\n", MonitorState.ToString());
                    stringBuilder.Append("----------------------------------------\r\n");
                    AsciiTable tbl = new AsciiTable();
                    tbl.ShowHeader = false;
                    tbl.ShowBoarders = false;

                    // setup columns
                    tbl.AddColumn(string.Empty, Alignment.LEFT);
                    tbl.AddColumn(string.Empty, Alignment.LEFT);

                    tbl.AddRow(new string[] { "Time:", DateTime.Now.ToString() });
                    tbl.AddRow(new string[] { "Host:", container.HostCfg.LongDisplay });
                    tbl.AddRow(new string[] { "Template:", container.TemplateCfg.Name });

                    foreach (WindowsSslCertExpirationResultItem wsceri in items)
                    {
                        if (wsceri.MonitorState > MonitorStates.OK)
                        {
                            tbl.AddRow(new string[] { string.Format("'{0}':", wsceri.Key), wsceri.Message });
                        }
                    }

                    stringBuilder.AppendLine(tbl.Generate());
                }
            }

            return stringBuilder.ToString();
        }

    } // end of class WindowsSslCertExpirationResult

} // end of namespace
