/*
 * Holds the result of one SNMP GET poll as a single typed value: DataType picks which of the
 * nullable value fields, or StrValue, is meaningful. After the base result data, SerializeOut and
 * SerializeOutToHistory both write a version byte, a DataType byte and then only the chosen value,
 * and SerializeIn reads them back in that order. IsDataValid checks that the chosen field is set.
 * ValueString, DoubleValue and DisplayMessage use that check to turn the stored value into text or
 * a number.
 */
namespace ServerManagerLibrary
{
    using System;
    using System.IO;
    using EvriVio;

    public class SnmpGetMonitorResultModel : ResultModel
    {
        /// <summary>
        /// Written right after the base data; SerializeIn throws VersionException for any other
        /// byte, so a format change needs a new constant and a matching read branch.
        /// </summary>
        private const byte VERSION_0 = 0;

        /// <summary>
        /// Only the field matching this tag is written and read; the other value fields are left as
        /// they are and are ignored by the properties below.
        /// </summary>
        public SnmpDataTypes DataType;
        public int? Int32Value;
        public uint? UInt32Value;
        public ulong? UInt64Value;
        public string StrValue;
        public TimeSpan? TimeSpanValue;
        
        public override ResultTypes ResultType
        {
            get { return ResultTypes.SnmpGetMonitor; }
        }

        public SnmpGetMonitorResultModel()
            : base()
        {
        }

        public SnmpGetMonitorResultModel(DateTime startTime)
            : base(startTime)
        {
        }

        public SnmpGetMonitorResultModel(BinaryReader br)
            : base(br)
        {
        }

        public SnmpGetMonitorResultModel(SnmpGetMonitorResultModel model)
            : base(model)
        {
        }

        public override ResultModel CreateCopy()
        {
            return new SnmpGetMonitorResultModel(this);
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            // Another result type passed in gets only the base fields copied; the SNMP value
            // fields are left unchanged.
            SnmpGetMonitorResultModel port = baseModel as SnmpGetMonitorResultModel;
            if (port != null)
            {
                DataType = port.DataType;
                Int32Value = port.Int32Value;
                UInt32Value = port.UInt32Value;
                UInt64Value = port.UInt64Value;
                StrValue = port.StrValue;
                TimeSpanValue = port.TimeSpanValue;
            }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // A DataType with no case below reads no value bytes, so the stream stays aligned only
            // if the writer also wrote none for it, which SerializeOutCommon does.
            DataType = (SnmpDataTypes)br.ReadByte();
            switch (DataType)
            {
                // ObjectIdentifier and IPAddress are carried as text in StrValue, just like
                // String.
                case SnmpDataTypes.ObjectIdentifier:
                case SnmpDataTypes.String:
                case SnmpDataTypes.IPAddress:
                    StrValue = br.ReadString();
                    break;

                case SnmpDataTypes.Int32:
                    Int32Value = br.ReadNullableInt32();
                    break;

                case SnmpDataTypes.UInt32:
                    UInt32Value = br.ReadNullableUInt32();
                    break;

                case SnmpDataTypes.UInt64:
                    UInt64Value = br.ReadNullableUInt64();
                    break;

                case SnmpDataTypes.TimeSpan:
                    TimeSpanValue = br.ReadNullableTimeSpan();
                    break;
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            // The same body is shared with the history writer, so one SerializeIn reads output
            // from either path.
            SerializeOutCommon(bw);
        }

        public override void SerializeOutToHistory(BinaryWriter bw)
        {
            base.SerializeOutToHistory(bw);
            SerializeOutCommon(bw);
        }

        private void SerializeOutCommon(BinaryWriter bw)
        {
            // Version byte, type byte and then one value must stay in this order to match
            // SerializeIn.
            bw.Write(VERSION_0);
            bw.Write((byte)DataType);

            switch (DataType)
            {
                case SnmpDataTypes.ObjectIdentifier:
                case SnmpDataTypes.String:
                case SnmpDataTypes.IPAddress:
                    bw.WriteString(StrValue);
                    break;

                case SnmpDataTypes.Int32:
                    bw.Write(Int32Value);
                    break;

                case SnmpDataTypes.UInt32:
                    bw.Write(UInt32Value);
                    break;

                case SnmpDataTypes.UInt64:
                    bw.Write(UInt64Value);
                    break;

                case SnmpDataTypes.TimeSpan:
                    bw.Write(TimeSpanValue);
                    break;
            }
        }

        /// <summary>
        /// A result counts as valid only when the field chosen by DataType holds a value; an empty
        /// string counts as missing, and an unknown DataType is always invalid.
        /// </summary>
        public override bool IsDataValid
        {
            get
            {
                switch (DataType)
                {
                    case SnmpDataTypes.ObjectIdentifier:
                    case SnmpDataTypes.String:
                    case SnmpDataTypes.IPAddress:
                        return !string.IsNullOrEmpty(StrValue);

                    case SnmpDataTypes.Int32:
                        return Int32Value.HasValue;

                    case SnmpDataTypes.UInt32:
                        return UInt32Value.HasValue;

                    case SnmpDataTypes.UInt64:
                        return UInt64Value.HasValue;

                    case SnmpDataTypes.TimeSpan:
                        return TimeSpanValue.HasValue;

                    default:
                        return false;
                }
            }
        }

        public string ValueString
        {
            get
            {
                // An invalid result gives null rather than text, so callers can tell no value from
                // an empty one.
                if (!IsDataValid)
                {
                    return null;
                }

                switch (DataType)
                {
                    case SnmpDataTypes.ObjectIdentifier:
                    case SnmpDataTypes.String:
                    case SnmpDataTypes.IPAddress:
                        return StrValue;

                    case SnmpDataTypes.Int32:
                        return (Int32Value.HasValue == false ? null : Int32Value.ToString());

                    case SnmpDataTypes.UInt32:
                        return (UInt32Value.HasValue == false ? null : UInt32Value.ToString());

                    case SnmpDataTypes.UInt64:
                        return (UInt64Value.HasValue == false ? null : UInt64Value.ToString());

                    case SnmpDataTypes.TimeSpan:
                        return (TimeSpanValue.HasValue == false ? null : TimeSpanValue.ToString());

                    default:
                        return null;
                }
            }
        }

        public double DoubleValue
        {
            get
            {
                // An invalid result and every text-based type give 0.0, so a zero here does not by
                // itself mean the device reported zero.
                if (!IsDataValid)
                {
                    return 0.0;
                }

                switch (DataType)
                {
                    case SnmpDataTypes.ObjectIdentifier:
                    case SnmpDataTypes.String:
                    case SnmpDataTypes.IPAddress:
                        return 0.0;

                    case SnmpDataTypes.Int32:
                        return (Int32Value.HasValue == false ? 0.0 : Int32Value.Value);

                    case SnmpDataTypes.UInt32:
                        return (UInt32Value.HasValue == false ? 0.0 : UInt32Value.Value);

                    case SnmpDataTypes.UInt64:
                        // The ulong converts to double by rounding, so values above 2^53 may lose
                        // their low digits.
                        return (UInt64Value.HasValue == false ? 0.0 : UInt64Value.Value);

                    case SnmpDataTypes.TimeSpan:
                        // A TimeSpan becomes its tick count, so 1.5 seconds gives 15,000,000.
                        return (TimeSpanValue.HasValue == false ? 0.0 : TimeSpanValue.Value.Ticks);

                    default:
                        return 0.0;
                }
            }
        }

        public override string DisplayMessage
        {
            get
            {
                // An explicit Message wins; otherwise a valid value shows as the VALUE resource
                // text, " = " and ValueString, and only then does the base text apply.
                if (!String.IsNullOrEmpty(Message))
                {
                    return Message;
                }

                if (IsDataValid)
                {
                    return Resources.VALUE + " = " + ValueString;
                }

                return base.DisplayMessage;
            }
        }
    }
}
