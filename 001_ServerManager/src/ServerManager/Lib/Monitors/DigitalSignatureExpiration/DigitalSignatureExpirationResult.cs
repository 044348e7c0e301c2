/*
 * Holds the results of a digital signature expiration check: a collection result with one item per
 * checked file, each item optionally carrying that file's X509 certificate. From the items' file
 * names, states and messages, the collection builds its Message, ShortMessage, TriggerMessage,
 * text-table rows and a long alert body. The CreateResultItem and ReadResultItem overrides make
 * the base collection build items of this type. Each item serializes its certificate bytes and
 * friendly name after the base data, and derives subject, issuer and expiry from the certificate,
 * using empty values when it has none.
 */
using System;
using System.Text;
using System.Management;
using System.Web;
using System.ServiceProcess;
using System.IO;
using System.Data;
using System.Security.Cryptography.X509Certificates;

using ServerManager.Lib;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Reports;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Monitors.DigitalSignatureExpiration
{
    /// <summary>
    /// The factory overrides below make the base collection create and deserialize items of this
    /// monitor's item type.
    /// </summary>
    public class DigitalSignatureExpirationResult : BaseCollectionMonitorResult
    {
        public DigitalSignatureExpirationResult()
        {
        }

        public DigitalSignatureExpirationResult(DateTime startTime)
            : base(startTime)
        {
        }

        public DigitalSignatureExpirationResult(BinaryReader br)
            : base(br)
        {
        }

        public DigitalSignatureExpirationResult(BinaryReader br, bool readFromPacket)
            : base(br, readFromPacket)
        {

        }

        public DigitalSignatureExpirationResult(BaseResult result)
            : base(result)
        {
        }

        public override MonitorResult CreateCopy()
        {
            return new DigitalSignatureExpirationResultItem(this);
        }

        public override ResultTypes Type
        {
            get
            {
                return ResultTypes.DigitalSignatureExpiration;
            }
        }

        /// <summary>
        /// Override hook so that an item built from a mask and an exception has this item type.
        /// </summary>
        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, Exception ex)
        {
            return new DigitalSignatureExpirationResultItem(key, ex);
        }

        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, MonitorStates monitorState,
            string message)
        {
            return new DigitalSignatureExpirationResultItem(key, monitorState, message);
        }

        /// <summary>
        /// Deserialization hooks that build DigitalSignatureExpirationResultItem objects. The bool
        /// overload passes its flag on as the item's readFromPacket, which adds the certificate
        /// data to what is read.
        /// </summary>
        public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br)
        {
            return new DigitalSignatureExpirationResultItem(br);
        }

        public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br, bool readRuntimeVariables)
        {
            return new DigitalSignatureExpirationResultItem(br, readRuntimeVariables);
        }

        /// <summary>
        /// An explicit collection message wins. With no items the result is the base message while
        /// the state is Initialized, and "File not found." after that. Otherwise the result has one
        /// line per item.
        /// </summary>
        public override string Message
        {
            get
            {
                if (!string.IsNullOrEmpty(message))
                    return message;

                if (items == null || items.Count == 0)
                {
                    if (MonitorState == MonitorStates.Initialized)
                        return base.Message;

                    return "File not found.";
                }

                StringBuilder stringBuilder = new StringBuilder();
                for (int i = 0; i < items.Count; i++)
                {
                    BaseFileResultItem itemResult = (BaseFileResultItem)items[i];
                    if (stringBuilder.Length > 0)
                        stringBuilder.AppendLine();

                    string resultItemMsg = itemResult.Message;
                    // Items whose message is null add nothing beyond the line break.
                    if (resultItemMsg != null)
                    {
                        // A message already prefixed with the quoted file name is used as it is,
                        // so the name is not doubled. Otherwise file a.dll with message Expired
                        // becomes 'a.dll': Expired.
                        if (resultItemMsg.StartsWith(string.Format("'{0}':", itemResult.FileName)))
                            stringBuilder.Append(resultItemMsg);
                        else
                            stringBuilder.Append(string.Format("'{0}': {1}", itemResult.FileName, resultItemMsg));
                    }
                }
                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Lists at most three items. Unlike Message, every line is prefixed with the quoted file
        /// name, without checking whether the message already carries it.
        /// </summary>
        public override string ShortMessage
        {
            get
            {
                if (!string.IsNullOrEmpty(message))
                    return message;
                if (items == null || items.Count == 0)
                    return message;

                StringBuilder stringBuilder = new StringBuilder();
                for (int i = 0; i < items.Count; i++)
                {
                    BaseFileResultItem itemResult = (BaseFileResultItem)items[i];
                    if (stringBuilder.Length > 0)
                        stringBuilder.AppendLine();
                    stringBuilder.Append(string.Format("'{0}': {1}", itemResult.FileName, itemResult.Message));
                    // After the third item (i == 2), a "..." line is added and the loop stops when
                    // more items remain. For example, five items give three lines followed by
                    // "...". Exactly three items give no ellipsis.
                    if (i == 2 && items.Count > 3)
                    {
                        stringBuilder.AppendLine("\r\n...");
                        break;
                    }
                }

                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Only items whose state ranks above OK in the enum are listed, one per line.
        /// </summary>
        public override string TriggerMessage
        {
            get
            {
                if (!string.IsNullOrEmpty(message))
                    return message;
                if (items == null || items.Count == 0)
                    return message;

                StringBuilder stringBuilder = new StringBuilder();
                for (int i = 0; i < items.Count; i++)
                {
                    BaseFileResultItem itemResult = (BaseFileResultItem)items[i];
                    if (itemResult.MonitorState > MonitorStates.OK)
                    {
                        if (stringBuilder.Length > 0)
                            stringBuilder.AppendLine();
                        string msg = itemResult.Message;
                        // A message that already mentions the item's key is used alone. Otherwise
                        // it is prefixed with the quoted file name.
                        if(msg.Contains(itemResult.Key))
                            stringBuilder.Append(msg);
                        else
                            stringBuilder.Append(string.Format("'{0}': {1}", itemResult.FileName, msg));
                    }
                }

                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// An empty result still adds one row, with a blank file column and the collection message.
        /// Otherwise there is one row per item holding its state, host, file, expiry, message and
        /// the start time.
        /// </summary>
        public override void ToTxt(HostCfg hostCfg, AsciiTable tbl)
        {
            if (items.Count == 0)
            {
                tbl.AddRow(new string[] { this.MonitorState.ToString(), hostCfg.LongDisplay, string.Empty, message,
                    this.StartTimeString });
            }
            else
            {
                foreach (DigitalSignatureExpirationResultItem itemResult in this.items)
                {
                    tbl.AddRow(new string[] { itemResult.MonitorState.ToString(), hostCfg.LongDisplay, itemResult.FileName, 
                        itemResult.ExpirationDateString, itemResult.Message, this.StartTimeString });
                }
            }
        }

        /// <summary>
        /// Builds a plain-text alert body in one of three layouts. With no items it shows a header,
        /// the template's masks and the collection Message. When the collection state is OK it
        /// shows a "Recovered" block listing every item. In any other state it shows an alert block
        /// listing only the items above OK.
        /// </summary>
        public string LongMessage(HostTemplateContainer container)
        {
            StringBuilder stringBuilder = new StringBuilder(4096);
            if (items.Count == 0)
            {
                stringBuilder.Append("----------------------------------------\r\n");
                stringBuilder.AppendFormat("{0} Alert\r\n", MonitorState.ToString());
                stringBuilder.Append("----------------------------------------\r\n");
                stringBuilder.AppendFormat("Time:     {0}\r\n", DateTime.Now.ToString());
                stringBuilder.AppendFormat("Host:     {0}\r\n", container.HostCfg.LongDisplay);
                stringBuilder.AppendFormat("Template: {0}\r\n", container.TemplateCfg.Name);
                
                // Mask names from the template config are joined with ", ", so masks A and B give
                // "A, B". With no masks the value stays null and the Masks line prints empty.
                string masks = null;
                foreach (ServerManager.Lib.Templates.DigitalSignatureExpiration.MaskCfg itemCfg 
                    in ((ServerManager.Lib.Templates.DigitalSignatureExpiration.DigitalSignatureExpirationTemplateCfg)
                    container.TemplateCfg.BaseCfg).MaskCfgs)
                {
                    if (masks == null)
                        masks = itemCfg.Name;
                    else
                        masks += ", " + itemCfg.Name;
                }

                stringBuilder.AppendFormat("Masks:     {0}\r\n", masks);
                stringBuilder.AppendFormat("Message:   {0}", Message);
            }
            else
            {
                if (MonitorState == MonitorStates.OK)
                {
                    stringBuilder.Append("----------------------------------------\r\n");
                    stringBuilder.Append("Digital Signature Expiration Recovered\r\n");
                    stringBuilder.Append("----------------------------------------\r\n");
                    stringBuilder.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
                    stringBuilder.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
                    stringBuilder.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
                    stringBuilder.Append("----------------------------------------\r\n");
                    foreach (DigitalSignatureExpirationResultItem itemResult in this.items)
                    {
                        // A new two-column table without header or borders is built for each item,
                        // so each item prints as its own label/value block followed by a dashed
                        // separator.
                        AsciiTable tbl = new AsciiTable();
                        tbl.ShowHeader = false;
                        tbl.ShowBoarders = false;

                        tbl.AddColumn(string.Empty, Alignment.LEFT);
                        tbl.AddColumn(string.Empty, Alignment.LEFT);
                        tbl.AddRow(new string[] { "Status:", itemResult.MonitorState.ToString() });
                        tbl.AddRow(new string[] { "File:", itemResult.FileName });
                        tbl.AddRow(new string[] { "Expiration Date:", itemResult.ExpirationDateString });
                        tbl.AddRow(new string[] { "Message:", itemResult.Message });
                        // The Mask row is added only when the key differs from GetGenericUncPath
                        // of the file name, so an item keyed by its own file path does not repeat
                        // it.
                        if (itemResult.Key != FileSystemHelper.GetGenericUncPath(itemResult.FileName))
                            tbl.AddRow(new string[] { "Mask:", itemResult.Key });

                        stringBuilder.AppendLine(tbl.Generate());
                        stringBuilder.AppendLine("----------------------------------------");
                    }
                }
                else
                {
                    stringBuilder.Append("----------------------------------------\r\n");
                    stringBuilder.AppendFormat("{0} Digital Signature Expiration Alert\r\n",
                        MonitorState.ToString());
                    stringBuilder.Append("----------------------------------------\r\n");
                    stringBuilder.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
                    stringBuilder.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
                    stringBuilder.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
                    stringBuilder.Append("----------------------------------------\r\n");

                    foreach (DigitalSignatureExpirationResultItem itemResult in this.items)
                    {
                        if (itemResult.MonitorState > MonitorStates.OK)
                        {
                            AsciiTable tbl = new AsciiTable();
                            tbl.ShowHeader = false;
                            tbl.ShowBoarders = false;

                            tbl.AddColumn(string.Empty, Alignment.LEFT);
                            tbl.AddColumn(string.Empty, Alignment.LEFT);
                            tbl.AddRow(new string[] { "Status:", itemResult.MonitorState.ToString() });
                            tbl.AddRow(new string[] { "File:", itemResult.FileName });
                            // Error items show their message under "Error:" and leave out the
                            // expiration date.
                            if (itemResult.MonitorState == MonitorStates.Error)
                            {
                                tbl.AddRow(new string[] { "Error:", itemResult.Message });
                            }
                            else
                            {
                                tbl.AddRow(new string[] { "Expiration Date:", itemResult.ExpirationDateString });
                                tbl.AddRow(new string[] { "Message:", itemResult.Message });
                            }
                            if (itemResult.Key != FileSystemHelper.GetGenericUncPath(itemResult.FileName))
                                tbl.AddRow(new string[] { "Mask:", itemResult.Key });

                            stringBuilder.AppendLine(tbl.Generate());
                            stringBuilder.AppendLine("----------------------------------------");
                        }
                    }
                }
            }

            return stringBuilder.ToString();
        }
    }


    /// <summary>
    /// Cert stays null for items built from a mask and an exception, or from a state and a message.
    /// Every derived property below checks for null and returns an empty value instead.
    /// </summary>
    public class DigitalSignatureExpirationResultItem : BaseFileResultItem
    {
        public X509Certificate2 Cert;

        public DigitalSignatureExpirationResultItem()
        {
        }

        public DigitalSignatureExpirationResultItem(string mask, Exception ex)
            : base(mask, ex)
        {
        }

        public DigitalSignatureExpirationResultItem(string mask, MonitorStates monitorState, string message)
            : base(mask, monitorState, message)
        {
        }

        public DigitalSignatureExpirationResultItem(string mask, string fileName)
            : base(mask, fileName)
        {
        }

        public DigitalSignatureExpirationResultItem(BinaryReader br)
            : base(br)
        {
        }

        /// <summary>
        /// The base reads the common fields first. With readFromPacket, an Int32 length, that many
        /// raw certificate bytes and the friendly name follow. The name is read even when the
        /// length is zero, which keeps the reader positioned after this item. A zero length leaves
        /// Cert null.
        /// </summary>
        public DigitalSignatureExpirationResultItem(BinaryReader br, bool readFromPacket)
            : base(br)
        {
            if (readFromPacket)
            {
                int certDataLength = br.ReadInt32();
                byte[] certData = br.ReadBytes(certDataLength);
                string friendlyName = br.ReadString();
                if (certData.Length != 0)
                {
                    this.Cert = new X509Certificate2(certData);
                    ServerManager.Lib.Monitors.WindowsSslCertExpiration.WindowsSslCertificateHelper.SetFriendlyName(this.Cert, friendlyName);
                }
            }
        }

        public DigitalSignatureExpirationResultItem(DataRow dr)
            : base(dr)
        {
        }

        /// <summary>
        /// The copy refers to the same X509Certificate2 instance; the certificate itself is not
        /// cloned.
        /// </summary>
        public DigitalSignatureExpirationResultItem(DigitalSignatureExpirationResultItem itemResult)
            : base(itemResult)
        {
            this.Cert = itemResult.Cert;
        }

        public DigitalSignatureExpirationResultItem(BaseCollectionMonitorResult result) : base(result)
        {
        }

        public override MonitorResult CreateCopy()
        {
            return new DigitalSignatureExpirationResultItem(this);
        }

        /// <summary>
        /// All three serialization kinds write the same data: the base fields, then the certificate
        /// bytes and the friendly name.
        /// </summary>
        public override void SerializeOutDetailVariables(BinaryWriter bw)
        {
            SerializeOutCert(bw);
        }

        public override void SerializeOutRuntimeVariables(BinaryWriter bw)
        {
            SerializeOutCert(bw);
        }

        public override void SerializeOutStateVariables(BinaryWriter bw)
        {
            SerializeOutCert(bw);
        }

        void SerializeOutCert(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            // An item without a certificate writes an empty byte array and an empty name, keeping
            // the same field order as an item with one.
            byte[] certData = this.Cert == null ? new byte[0] : this.Cert.RawData;
            bw.WriteBytes(certData);
            string friendlyName = this.Cert == null ? string.Empty : this.Cert.FriendlyName;
            bw.WriteString(friendlyName);
        }

        public override ResultTypes Type
        {
            get
            {
                return ResultTypes.DigitalSignatureExpirationItem;
            }
        }

        /// <summary>
        /// OK, Warning and Critical always count as valid data. Clear counts only when a
        /// certificate was loaded, and every other state, such as Error, counts as invalid.
        /// </summary>
        public override bool IsDataValid
        {
            get
            {
                if (MonitorState == MonitorStates.OK 
                    || MonitorState == MonitorStates.Warning || MonitorState == MonitorStates.Critical)
                    return true;
                
                if (MonitorState == MonitorStates.Clear)
                    return Cert != null;

                return false;
            }
        }

        public override string Message
        {
            get
            {
                // An OK item with a certificate gets its text built from NotAfter ("Expires on "
                // followed by the date). Other states return the stored message.
                if (MonitorState == MonitorStates.OK && Cert != null)
                    return string.Format("Expires on {0}", this.Cert.NotAfter);
                return message;
            }
        }


        public override string SaveMessage
        {
            get
            {
                // The saved text equals the displayed Message, so OK items save the computed
                // expiry text.
                return Message;
            }
        }

        public string IssuedTo
        {
            get
            {
                if (this.Cert == null)
                    return string.Empty;

                return this.Cert.Subject;
            }
        }

        public string IssuedBy
        {
            get
            {
                if (this.Cert == null)
                    return string.Empty;

                return this.Cert.Issuer;
            }
        }

        public DateTime ExpirationDate
        {
            get
            {
                // Without a certificate this returns DateTime's default value, whose Ticks are 0.
                // That makes the list view's gauge column value 0 for such rows.
                if (this.Cert == null)
                    return new DateTime();

                return this.Cert.NotAfter;
            }
        }

        public string ExpirationDateString
        {
            get
            {
                if (this.Cert == null)
                    return string.Empty;

                return this.Cert.NotAfter.ToString();
            }
        }

        public string FriendlyName
        {
            get
            {
                if (this.Cert == null)
                    return string.Empty;

                return Cert.FriendlyName;
            }
        }

        public string Thumbprint
        {
            get
            {
                if (this.Cert == null)
                    return string.Empty;

                return Cert.Thumbprint;
            }
        }
    }
}
