/*
 * Holds four switches for which successful-logon events to watch, marks itself dirty when one
 * changes and saves them in a versioned binary layout. New instances get their defaults through
 * the setters, while Copy and the copy constructor assign fields directly. The stream holds the
 * base data, a version byte of 0, then the four flags, and reads and writes must keep the same
 * order. Equals compares only these four flags.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable()]
    public class SuccessLogonMonitorModel : BaseModel
    {
        private const byte VERSION_0 = 0;
        /// <summary>
        /// Nullable, yet SerializeOut calls .Value on each, so all four must hold a value before
        /// saving; the defaults and SerializeIn both supply one.
        /// </summary>
        private bool? logon4624;
        private bool? logon4634;
        private bool? logon4647;
        private bool? logon4768;

        public SuccessLogonMonitorModel()
        {
            SetDefaultValues();
        }

        /// <summary>
        /// The flags are not defaulted here; they come only from the base constructor's handling of
        /// the reader.
        /// </summary>
        public SuccessLogonMonitorModel(BinaryReader br) : base(br)
        {
        }

        public SuccessLogonMonitorModel(SuccessLogonMonitorModel model)
        {
            Copy(model);
        }

        /// <summary>
        /// Base state is copied first, and the flags only when the source is a
        /// SuccessLogonMonitorModel; direct field writes do not set isDirty.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            if (baseModel is SuccessLogonMonitorModel model)
            {
                logon4624 = model.logon4624;
                logon4634 = model.logon4634;
                logon4647 = model.logon4647;
                logon4768 = model.logon4768;
            }
        }

        /// <summary>
        /// Because this uses the setters, a new model starts dirty: logon4624 goes from null to
        /// true, which counts as a change.
        /// </summary>
        private void SetDefaultValues()
        {
            Logon4624 = true;
            Logon4634 = false;
            Logon4647 = false;
            Logon4768 = false;
        }

        public bool? Logon4624
        {
            get { return logon4624; }
            set
            {
                // Null and false count as different here, while an equal assignment leaves isDirty
                // unchanged.
                if (logon4624 != value)
                {
                    logon4624 = value;
                    isDirty = true;
                }
            }
        }

        public bool? Logon4634
        {
            get { return logon4634; }
            set
            {
                if (logon4634 != value)
                {
                    logon4634 = value;
                    isDirty = true;
                }
            }
        }

        public bool? Logon4647
        {
            get { return logon4647; }
            set
            {
                if (logon4647 != value)
                {
                    logon4647 = value;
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

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // Rejects any version byte other than 0 with VersionException before reading the
            // flags.
            byte version = br.ReadByte();
            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // The order here must match SerializeOut, or saved flags would load into the wrong
            // events.
            logon4624 = br.ReadBoolean();
            logon4634 = br.ReadBoolean();
            logon4647 = br.ReadBoolean();
            logon4768 = br.ReadBoolean();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
            bw.Write(logon4624.Value);
            bw.Write(logon4634.Value);
            bw.Write(logon4647.Value);
            bw.Write(logon4768.Value);
        }

        /// <summary>
        /// Only the four flags decide equality; base state is not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is SuccessLogonMonitorModel other))
            {
                return false;
            }

            if (logon4624 != other.logon4624)
            {
                return false;
            }

            if (logon4634 != other.logon4634)
            {
                return false;
            }

            if (logon4647 != other.logon4647)
            {
                return false;
            }

            if (logon4768 != other.logon4768)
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
