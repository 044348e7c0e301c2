/*
 * Holds four switches for which failed-logon events to watch, tracks changes to them and saves
 * them to a versioned binary stream. A new instance gets its defaults through the property
 * setters, while copying sets the fields directly. SerializeOut writes the base data, then a
 * version byte, then the four flags in a fixed order, and SerializeIn reads them back in that same
 * order. Equality looks only at the four flags.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable()]
    public class FailedLogonMonitorModel : BaseModel
    {
        private const byte VERSION_0 = 0;
        /// <summary>
        /// These are nullable, but SerializeOut reads .Value on each, so every flag needs a value
        /// before saving; the defaults and SerializeIn always give one.
        /// </summary>
        private bool? logon4625;
        private bool? logon4768;
        private bool? logon4771;
        private bool? logon4776;

        public FailedLogonMonitorModel()
        {
            SetDefaultValues();
        }

        /// <summary>
        /// No defaults are set here; the flags get their values only from what the base constructor
        /// does with the reader.
        /// </summary>
        public FailedLogonMonitorModel(BinaryReader br) : base(br)
        {
        }

        public FailedLogonMonitorModel(FailedLogonMonitorModel model)
        {
            Copy(model);
        }

        /// <summary>
        /// Base state is copied first; the flags are copied only when the source is a
        /// FailedLogonMonitorModel, and these direct assignments leave isDirty alone.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            if (baseModel is FailedLogonMonitorModel model)
            {
                logon4625 = model.logon4625;
                logon4768 = model.logon4768;
                logon4771 = model.logon4771;
                logon4776 = model.logon4776;
            }
        }

        /// <summary>
        /// Runs through the setters, so a new model is marked dirty: each field starts as null, and
        /// null != true, so setting Logon4625 to true sets isDirty.
        /// </summary>
        private void SetDefaultValues()
        {
            Logon4625 = true;
            Logon4768 = false;
            Logon4771 = false;
            Logon4776 = false;
        }

        public bool? Logon4625
        {
            get { return logon4625; }
            set
            {
                // This is a lifted comparison, so null equals null but null differs from false;
                // assigning the current value does not mark the model dirty.
                if (logon4625 != value)
                {
                    logon4625 = value;
                    isDirty = true;
                }
            }
        }

        public bool? Logon4768
        {
            get { return logon4768; }
            set
            {
                if (logon4768 != value)
                {
                    logon4768 = value;
                    isDirty = true;
                }
            }
        }

        public bool? Logon4771
        {
            get { return logon4771; }
            set
            {
                if (logon4771 != value)
                {
                    logon4771 = value;
                    isDirty = true;
                }
            }
        }

        public bool? Logon4776
        {
            get { return logon4776; }
            set
            {
                if (logon4776 != value)
                {
                    logon4776 = value;
                    isDirty = true;
                }
            }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // Any version other than 0 throws VersionException before a flag is read.
            byte version = br.ReadByte();
            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // Must follow the write order in SerializeOut; swapping two reads would swap those
            // flags in saved data.
            logon4625 = br.ReadBoolean();
            logon4768 = br.ReadBoolean();
            logon4771 = br.ReadBoolean();
            logon4776 = br.ReadBoolean();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
            bw.Write(logon4625.Value);
            bw.Write(logon4768.Value);
            bw.Write(logon4771.Value);
            bw.Write(logon4776.Value);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is FailedLogonMonitorModel other))
            {
                return false;
            }

            if (logon4625 != other.logon4625)
            {
                return false;
            }

            if (logon4768 != other.logon4768)
            {
                return false;
            }

            if (logon4771 != other.logon4771)
            {
                return false;
            }

            if (logon4776 != other.logon4776)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
