/*
 * Wraps one Windows SSL certificate as a keyed monitor result, keyed by the certificate thumbprint
 * when built from a certificate. It serializes base fields, then a version byte, then a flag and
 * the certificate model if present. The history form always writes the flag as false. ToRow builds
 * a table row from whichever known columns the table has enabled, and the percentage properties
 * measure how much of the certificate's validity period has elapsed.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using XPlatformShared.Data;
using XPlatformShared.HWMonitor;
using XPlatformShared.Services;

namespace ServerManagerLibrary
{
    public class WindowsSSLCertificateMonitorItemResultModel : BaseKeyResultModel, IX509Certificate2Model
    {
        /// <summary>
        /// Only version written and accepted; SerializeIn throws VersionException for any other
        /// byte, so a new layout needs a new constant and case.
        /// </summary>
        private const byte VERSION_0 = 0;
        public override ResultTypes ResultType => ResultTypes.WindowsSSLCertficateMonitorItem;

        public X509Certificate2Model Model { get; private set; }


        public WindowsSSLCertificateMonitorItemResultModel()
            : base()
        {

        }

        /// <summary>
        /// The thumbprint becomes the Key, so results for the same certificate share a key.
        /// </summary>
        public WindowsSSLCertificateMonitorItemResultModel(X509Certificate2 certificate)
            : base(certificate.Thumbprint)
        {
            Model = new X509Certificate2Model(certificate);
        }

        public WindowsSSLCertificateMonitorItemResultModel(string key)
            : base(key)
        {

        }

        public WindowsSSLCertificateMonitorItemResultModel(string key, Exception ex)
            : base(key, ex)
        {

        }

        public WindowsSSLCertificateMonitorItemResultModel(string key, XPlatformShared.Data.ResultState monitorState, string message)
            : base(key, monitorState, message)
        {

        }

        public WindowsSSLCertificateMonitorItemResultModel(BinaryReader br)
            : base(br)
        {

        }

        public WindowsSSLCertificateMonitorItemResultModel(WindowsSSLCertificateMonitorItemResultModel model)
            : base(model)
        {

        }

        public override ResultModel CreateCopy()
        {
            return new WindowsSSLCertificateMonitorItemResultModel(this);
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            WindowsSSLCertificateMonitorItemResultModel m = baseModel as WindowsSSLCertificateMonitorItemResultModel;

            if (m != null)
            {
                // The reference is shared, not cloned, so both results point to the same
                // certificate model afterwards.
                this.Model = m.Model;
            }
        }

        public override bool IsDataValid => Model != null;
        /// <summary>
        /// Without a certificate model the Key stands in as the caption.
        /// </summary>
        public override string Caption => (Model != null) ? Model.Caption : Key;

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // The version byte comes after the base fields, mirroring the order in SerializeOut;
            // reading in another order would misalign the stream.
            var v = br.ReadByte();

            switch (v)
            {
                case VERSION_0:
                    {
                        // The presence flag written by SerializeOut; when false, no model bytes
                        // follow and Model keeps its current value.
                        if (br.ReadBoolean())
                        {
                            this.Model = new X509Certificate2Model(br);
                        }
                    }
                    break;

                default:
                    throw new VersionException(this, v);
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_0);

            if (Model == null)
            {
                bw.Write(false);
            }
            else
            {
                bw.Write(true);
                Model.SerializeOut(bw);
            }
        }

        public override void SerializeOutToHistory(BinaryWriter bw)
        {
            // History records carry the version and a false flag, so reading them back gives a
            // result with no certificate model and IsDataValid false.
            base.SerializeOutToHistory(bw);

            bw.Write(VERSION_0);
            bw.Write(false);
        }

        public object[] ToRow(DataTableEx dt)
        {
            // Values are appended in this fixed sequence, and each is added only when the table
            // has that column and it is enabled, so the row holds one cell per enabled column
            // listed here.
            var l = new System.Collections.Generic.List<object>();

            {
                var column = dt.GetColumnFromKey("{LEVEL_IMG}");

                if (column != null && column.Enabled)
                {
                    l.Add(State.ToLevel());
                }
            }

            {
                var column = dt.GetColumnFromKey("STATUS");

                if (column != null && column.Enabled)
                {
                    l.Add(State.ToString());
                }
            }

            {
                var column = dt.GetColumnFromKey("KEY");

                if (column != null && column.Enabled)
                {
                    l.Add(Key);
                }
            }

            {
                var column = dt.GetColumnFromKey("NAME");

                if (column != null && column.Enabled)
                {
                    l.Add(Caption);
                }
            }

            {
                var column = dt.GetColumnFromKey("ISSUED_TO");

                if (column != null && column.Enabled)
                {
                    // With no model the cell is null, not an empty string.
                    l.Add(Model?.Certificate.Subject);
                }
            }

            {
                var column = dt.GetColumnFromKey("EXPIRES_AT");

                if (column != null && column.Enabled)
                {
                    l.Add(Model?.Certificate.NotAfter);
                }
            }

            {
                var column = dt.GetColumnFromKey("GAUGE");

                if (column != null && column.Enabled)
                {
                    l.Add(IntPercent);
                }
            }

            {
                var column = dt.GetColumnFromKey("ISSUED_BY");

                if (column != null && column.Enabled)
                {
                    l.Add(Model?.Certificate.Issuer);
                }
            }

            {
                var column = dt.GetColumnFromKey("FRIENDLY_NAME");

                if (column != null && column.Enabled)
                {
                    l.Add(Model?.Certificate.FriendlyName);
                }
            }

            {
                var column = dt.GetColumnFromKey("MESSAGE");

                if (column != null && column.Enabled)
                {
                    l.Add(base.TriggerMessage);
                }
            }

            return l.ToArray();
        }

        /// <summary>
        /// The cast truncates, so 0.756 becomes 75; values above 100 or below 0 pass through
        /// unclamped.
        /// </summary>
        public int IntPercent => (int)(100 * DoublePercent);

        /// <summary>
        /// Returns 0 when the certificate model is missing or the validity span is not positive,
        /// which avoids dividing by zero.
        /// </summary>
        public double DoublePercent => (Max > 0) ? (double)Value / Max : 0;

        /// <summary>
        /// The span is in 100-nanosecond ticks; for a 365-day certificate Max equals 365 days of
        /// ticks.
        /// </summary>
        public long Max => (Model != null) ? (Model.Certificate.NotAfter.Ticks - Model.Certificate.NotBefore.Ticks) : 0;

        /// <summary>
        /// Elapsed time since NotBefore, using local DateTime.Now; for the 365-day certificate 100
        /// days in, DoublePercent is about 0.274 and IntPercent 27, and after expiry it exceeds 1.
        /// </summary>
        public long Value => (Model != null) ? (System.DateTime.Now.Ticks - Model.Certificate.NotBefore.Ticks) : 0;        
    }
}
