/*
 * Stores the outcome for one certificate, keyed by its thumbprint, with the certificate itself
 * kept in Cert when it is available. Some constructors leave Cert null, and the accessors then
 * return an empty string or a default date. Serialization writes the base fields, then the
 * certificate's raw data, then its friendly name. The packet-reading constructor reads the same
 * fields in that order to rebuild the certificate.
 */
using System;
using System.IO;
using System.Data;
using System.Security.Cryptography.X509Certificates;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Monitors.WindowsSslCertExpiration
{
    public class WindowsSslCertExpirationResultItem : BaseCollectionMonitorResultItem
    {
        /// <summary>
        /// Null for items built from a key alone, a data row, or a packet with no certificate
        /// bytes.
        /// </summary>
        public X509Certificate2 Cert;

        public WindowsSslCertExpirationResultItem()
            : base()
        {
        }

        /// <summary>
        /// The thumbprint becomes the item key, which StateDat.ClearMonitorState compares with the
        /// thumbprint to clear.
        /// </summary>
        public WindowsSslCertExpirationResultItem(X509Certificate2 cert)
            : base(cert.Thumbprint)
        {
            Cert = cert;
        }

        public WindowsSslCertExpirationResultItem( string thumbPrint, Exception ex )
            : base(thumbPrint, ex)
        {
        }

        public WindowsSslCertExpirationResultItem(X509Certificate2 cert, Exception ex)
            : base(cert.Thumbprint, ex)
        {
            Cert = cert;
        }

        public WindowsSslCertExpirationResultItem(string thumbPrint, MonitorStates monitorState, string message)
            : base(thumbPrint, monitorState, message)
        {
        }

        public WindowsSslCertExpirationResultItem(X509Certificate2 cert, MonitorStates monitorState, string message)
            : base(cert.Thumbprint, monitorState, message)
        {
            Cert = cert;
        }

        public WindowsSslCertExpirationResultItem(DataRow dr)
            : base(dr)
        {
        }

        public WindowsSslCertExpirationResultItem(BinaryReader br)
            : base(br)
        {
        }

        /// <summary>
        /// Reads the base fields first. When readFromPacket is true, it then reads an Int32 length,
        /// that many raw bytes and the friendly name, in the order SerializeOutCert writes them.
        /// </summary>
        public WindowsSslCertExpirationResultItem(BinaryReader br, bool readFromPacket)
            : base(br)
        {
            if (readFromPacket)
            {
                int len = br.ReadInt32();
                byte[] rawData = br.ReadBytes(len);
                string friendlyName = br.ReadString();
                // An item without a certificate (an error item) is written with no raw data.
                if (len != 0)
                {
                    Cert = new X509Certificate2( rawData );
                    // The friendly name is applied after the certificate is rebuilt, since it is
                    // not part of the certificate's raw encoding.
                    WindowsSslCertificateHelper.SetFriendlyName(Cert, friendlyName);
                }
            }
        }

        public WindowsSslCertExpirationResultItem(WindowsSslCertExpirationResultItem itemResult)
            : base(itemResult)
        {
            // The certificate object is shared with the source item, not duplicated.
            Cert = itemResult.Cert;
        }

        public WindowsSslCertExpirationResultItem(BaseCollectionMonitorResult result)
            : base(result)
        {
        }

        public override MonitorResult CreateCopy()
        {
            return new WindowsSslCertExpirationResultItem(this);
        }

        public override void SerializeOutDetailVariables(BinaryWriter bw)
        {
            SerializeOutCert( bw );
        }

        public override void SerializeOutRuntimeVariables(BinaryWriter bw)
        {
            SerializeOutCert(bw);
        }

        public override void SerializeOutStateVariables(BinaryWriter bw)
        {
            SerializeOutCert(bw);
        }

        /// <summary>
        /// All three serialize paths write the same data; an item without a certificate writes
        /// no raw data and an empty friendly name.
        /// </summary>
        private void SerializeOutCert(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.WriteBytes(Cert == null ? null : Cert.RawData);
            bw.WriteString(Cert == null ? null : Cert.FriendlyName);
        }

        public override ResultTypes Type
        {
            get { return ResultTypes.WindowsSslCertExpirationItem; }
        }

        /// <summary>
        /// OK, Warning and Critical count as valid; Clear counts only when a certificate is
        /// present; Error and any other state do not.
        /// </summary>
        public override bool IsDataValid
        {
            get
            {
                switch (MonitorState)
                {
                    case MonitorStates.OK:
                    case MonitorStates.Warning:
                    case MonitorStates.Critical:
                        return true;
                    case MonitorStates.Clear:
                        return Cert != null;
                    case MonitorStates.Error:
                    default:
                        break;
                }
                return false;
            }
        }

        public override string Message
        {
            get
            {
                // An OK item with a certificate reports its expiry as Expires on followed by
                // NotAfter; any other item returns the stored message.
                if (MonitorState == MonitorStates.OK && Cert != null )
                {
                    return string.Format("Expires on {0}", Cert.NotAfter);
                }
                else
                {
                    return message;
                }
            }
        }

        /// <summary>
        /// Saved text is the same as the displayed message.
        /// </summary>
        public override string SaveMessage
        {
            get
            {
                return Message;
            }
        }

        public string IssuedTo
        {
            get { return Cert == null ? string.Empty : Cert.Subject; }
        }

        public string IssuedBy
        {
            get { return Cert == null ? string.Empty : Cert.Issuer; }
        }

        public DateTime ExpirationDate
        {
            // Returns the default DateTime value when there is no certificate.
            get { return Cert == null ? new DateTime() : Cert.NotAfter; }
        }

        public string ExpirationDateString
        {
            get { return Cert == null ? string.Empty : Cert.NotAfter.ToString(); }
        }

        public string FriendlyName
        {
            get { return Cert == null ? string.Empty : Cert.FriendlyName; }
        }

        public string Thumbprint
        {
            get { return Cert == null ? string.Empty : Cert.Thumbprint; }
        }
    }
}
