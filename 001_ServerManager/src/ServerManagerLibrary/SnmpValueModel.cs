/*
 * Holds a non-nullable copy of one SNMP value, tagged by DataType, that can be built from an
 * SnmpGetMonitorResultModel or read from a stream. Nullable fields in the source become 0 or a
 * zero TimeSpan, so the value fields are never null apart from StrValue. The stream holds a
 * version byte, a type byte and then only the value for Int32, String, TimeSpan, UInt32 or UInt64.
 * DoubleValue turns the tagged value into a number for numeric use.
 */
namespace ServerManagerLibrary
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using EvriVio;

    [Serializable]
    public class SnmpValueModel : BaseModel
    {
        private const byte VERSION_0 = 0;

        public SnmpDataTypes DataType;
        public int Int32Value;
        public uint UInt32Value;
        public ulong UInt64Value;
        public string StrValue;
        public TimeSpan TimeSpanValue;

        public SnmpValueModel()
        {
        }

        public SnmpValueModel(SnmpGetMonitorResultModel model)
        {
            DataType = model.DataType;
            // A missing source value becomes 0, so a null result and a real 0 look the same after
            // conversion.
            Int32Value = (model.Int32Value.HasValue ? model.Int32Value.Value : 0);
            UInt32Value = (uint)(model.UInt32Value.HasValue ? model.UInt32Value.Value : 0U);
            UInt64Value = (ulong)(model.UInt64Value.HasValue ? model.UInt64Value.Value : 0UL);
            StrValue = model.StrValue;
            // A missing TimeSpan becomes zero length.
            TimeSpanValue = (model.TimeSpanValue.HasValue ? model.TimeSpanValue.Value : new TimeSpan());
        }

        /// <summary>
        /// Unlike SnmpGetMonitorResultModel there is no validity check here; text types and unknown
        /// tags give 0.0, and a TimeSpan of 2 seconds gives 20,000,000 ticks.
        /// </summary>
        public double DoubleValue
        {
            get
            {
                switch (DataType)
                {
                    case SnmpDataTypes.Int32:
                        return Int32Value;

                    case SnmpDataTypes.String:
                        return 0.0;

                    case SnmpDataTypes.TimeSpan:
                        return TimeSpanValue.Ticks;

                    case SnmpDataTypes.UInt32:
                        return UInt32Value;

                    case SnmpDataTypes.UInt64:
                        return UInt64Value;

                    default:
                        return 0.0;
                }
            }
        }

        /// <summary>
        /// Reads the layout SerializeOut writes; for a tag with no case below only the two header
        /// bytes are read and every value field keeps its default.
        /// </summary>
        public SnmpValueModel(BinaryReader br)
        {
            int version = br.ReadByte();
            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }

            DataType = (SnmpDataTypes)br.ReadByte();
            switch (DataType)
            {
                case SnmpDataTypes.Int32:
                    Int32Value = br.ReadInt32();
                    break;

                case SnmpDataTypes.String:
                    StrValue = br.ReadString();
                    break;

                case SnmpDataTypes.TimeSpan:
                    TimeSpanValue = br.ReadTimeSpan();
                    break;

                case SnmpDataTypes.UInt32:
                    UInt32Value = br.ReadUInt32();
                    break;

                case SnmpDataTypes.UInt64:
                    UInt64Value = br.ReadUInt64();
                    break;
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_0);
            bw.Write((byte)DataType);

            // Only these five types write a value; any other DataType, such as ObjectIdentifier or
            // IPAddress, writes just the version and type bytes, so its StrValue is not stored.
            switch (DataType)
            {
                case SnmpDataTypes.Int32:
                    bw.Write(Int32Value);
                    break;

                case SnmpDataTypes.String:
                    bw.WriteString(StrValue);
                    break;

                case SnmpDataTypes.TimeSpan:
                    bw.Write(TimeSpanValue);
                    break;

                case SnmpDataTypes.UInt32:
                    bw.Write(UInt32Value);
                    break;

                case SnmpDataTypes.UInt64:
                    bw.Write(UInt64Value);
                    break;
            }
        }
    }
}
