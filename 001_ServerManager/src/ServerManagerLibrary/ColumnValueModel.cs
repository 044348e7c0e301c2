/*
 * Wraps one typed cell value together with a type tag, so that extra log columns can cross a
 * binary stream and be read back as the same kind of value. Each typed constructor sets the tag to
 * match its argument. SerializeOut writes the base fields, a version byte, the tag, and then a
 * payload whose form the tag decides; SerializeIn reads them back in the same order. Several tags
 * share an encoding, and a tag with no case writes and reads no payload.
 */
using System;
using System.IO;
using XPlatformShared;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class ColumnValueModel : BaseModel
    {
        /// <summary>
        /// This is the only stream version accepted; any other version byte makes SerializeIn
        /// throw.
        /// </summary>
        const byte VERSION_0 = 0;

        /// <summary>
        /// Publicly settable, so it can differ from the runtime type of Value. When it does,
        /// SerializeOut writes a zero of the tag's type.
        /// </summary>
        public DataTableDataTypes DataType
        {
            get;
            set;
        }

        /// <summary>
        /// Set only by the constructors and by SerializeIn. It stays null after the parameterless
        /// constructor and for tags that have no payload case.
        /// </summary>
        public object Value
        {
            get;
            private set;
        }
        public ColumnValueModel() : base()
        { }

        public ColumnValueModel(BinaryReader br) : this()
        {
            this.SerializeIn(br);
        }

        public ColumnValueModel(string value) : this()
        {
            this.DataType = DataTableDataTypes.String;
            this.Value = value;
        }

        public ColumnValueModel(bool value) : this()
        {
            this.DataType = DataTableDataTypes.Boolean;
            this.Value = value;
        }

        public ColumnValueModel(byte value) : this()
        {
            this.DataType = DataTableDataTypes.Byte;
            this.Value = value;
        }

        public ColumnValueModel(short value) : this()
        {
            this.DataType = DataTableDataTypes.Int16;
            this.Value = value;
        }

        public ColumnValueModel(int value) : this()
        {
            this.DataType = DataTableDataTypes.Int32;
            this.Value = value;
        }

        public ColumnValueModel(long value) : this()
        {
            this.DataType = DataTableDataTypes.Int64;
            this.Value = value;
        }

        public ColumnValueModel(ushort value) : this()
        {
            this.DataType = DataTableDataTypes.UInt16;
            this.Value = value;
        }

        public ColumnValueModel(uint value) : this()
        {
            this.DataType = DataTableDataTypes.UInt32;
            this.Value = value;
        }

        public ColumnValueModel(ulong value) : this()
        {
            this.DataType = DataTableDataTypes.UInt64;
            this.Value = value;
        }

        public ColumnValueModel(DateTime value) : this()
        {
            this.DataType = DataTableDataTypes.DateTime;
            this.Value = value;
        }

        public ColumnValueModel(TimeSpan value) : this()
        {
            this.DataType = DataTableDataTypes.TimeSpan;
            this.Value = value;
        }

        public ColumnValueModel(float value) : this()
        {
            this.DataType = DataTableDataTypes.Single;
            this.Value = value;
        }

        public ColumnValueModel(double value) : this()
        {
            this.DataType = DataTableDataTypes.Double;
            this.Value = value;
        }

        public ColumnValueModel(decimal value) : this()
        {
            this.DataType = DataTableDataTypes.Decimal;
            this.Value = value;
        }

        /// <summary>
        /// Level is stored as given, and the stream writes it as a single byte.
        /// </summary>
        public ColumnValueModel(Level value) : this()
        {
            this.DataType = DataTableDataTypes.Level;
            this.Value = value;
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            // The version is read as a byte after the base fields, and anything other than 0
            // raises VersionException before the tag is read.
            int version = br.ReadByte();
            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }
            this.DataType = (DataTableDataTypes)br.ReadByte();
            switch (this.DataType)
            {
                case DataTableDataTypes.String:
                    this.Value = br.ReadString();
                    break;
                case DataTableDataTypes.Boolean:
                    this.Value = br.ReadBoolean();
                    break;
                case DataTableDataTypes.Byte:
                // Level shares the byte encoding, so after reading, Value holds a byte rather than
                // a Level, even if a Level was written.
                case DataTableDataTypes.Level:
                    this.Value = br.ReadByte();
                    break;
                case DataTableDataTypes.Int16:
                    this.Value = br.ReadInt16();
                    break;
                case DataTableDataTypes.Int32:
                // Both duration tags are stored as Int32, the same as plain Int32.
                case DataTableDataTypes.DurationSeconds:
                case DataTableDataTypes.DurationSeconds32:
                    this.Value = br.ReadInt32();
                    break;
                case DataTableDataTypes.Int64:
                    this.Value = br.ReadInt64();
                    break;
                case DataTableDataTypes.UInt16:
                    this.Value = br.ReadUInt16();
                    break;
                case DataTableDataTypes.UInt32:
                    this.Value = br.ReadUInt32();
                    break;
                case DataTableDataTypes.UInt64:
                // AddressInt64 is stored as an unsigned 64-bit value, the same as UInt64.
                case DataTableDataTypes.AddressInt64:
                    this.Value = br.ReadUInt64();
                    break;
                case DataTableDataTypes.DateTime:
                    this.Value = br.ReadDateTime();
                    break;
                case DataTableDataTypes.TimeSpan:
                    this.Value = br.ReadTimeSpan();
                    break;
                case DataTableDataTypes.Single:
                    this.Value = br.ReadSingle();
                    break;
                case DataTableDataTypes.Double:
                    this.Value = br.ReadDouble();
                    break;
                case DataTableDataTypes.Decimal:
                    this.Value = br.ReadDecimal();
                    break;
            }
        }

        /// <summary>
        /// Every case writes a payload for its tag even when Value has the wrong type, so the
        /// reader, which always consumes one, stays aligned. For example, a value built from int 5
        /// whose tag is later set to Int64 writes (long)0.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write((byte)ColumnValueModel.VERSION_0);
            bw.Write((byte)this.DataType);
            switch (this.DataType)
            {
                case DataTableDataTypes.String:
                    // A Value that is not a string passes null to WriteString.
                    if (this.Value is string stringValue)
                    {
                        bw.WriteString(stringValue);
                    }
                    else
                    {
                        bw.WriteString(null);
                    }
                    break;
                case DataTableDataTypes.Boolean:
                    if (this.Value is bool booleanValue)
                    {
                        bw.Write(booleanValue);
                    }
                    else
                    {
                        bw.Write(false);
                    }
                    break;
                case DataTableDataTypes.Byte:
                case DataTableDataTypes.Level:
                    // Accepts either a raw byte or a Level, casting a Level to one byte; anything
                    // else writes 0.
                    if (this.Value is byte byteValue)
                    {
                        bw.Write(byteValue);
                    }
                    else if (this.Value is Level levelValue)
                    {
                        bw.Write((byte)levelValue);
                    }
                    else
                    {
                        bw.Write((byte)0);
                    }
                    break;
                case DataTableDataTypes.Int16:
                    if (this.Value is short int16Value)
                    {
                        bw.Write(int16Value);
                    }
                    else
                    {
                        bw.Write((short)0);
                    }
                    break;
                case DataTableDataTypes.Int32:
                case DataTableDataTypes.DurationSeconds:
                case DataTableDataTypes.DurationSeconds32:
                    if (this.Value is int int32Value)
                    {
                        bw.Write(int32Value);
                    }
                    else
                    {
                        bw.Write(0);
                    }
                    break;
                case DataTableDataTypes.Int64:
                    if (this.Value is long int64Value)
                    {
                        bw.Write(int64Value);
                    }
                    else
                    {
                        bw.Write((long)0);
                    }
                    break;
                case DataTableDataTypes.UInt16:
                    if (this.Value is ushort uInt16Value)
                    {
                        bw.Write(uInt16Value);
                    }
                    else
                    {
                        bw.Write((ushort)0);
                    }
                    break;
                case DataTableDataTypes.UInt32:
                    if (this.Value is uint uInt32Value)
                    {
                        bw.Write(uInt32Value);
                    }
                    else
                    {
                        bw.Write((uint)0);
                    }
                    break;
                case DataTableDataTypes.UInt64:
                case DataTableDataTypes.AddressInt64:
                    if (this.Value is ulong uInt64Value)
                    {
                        bw.Write(uInt64Value);
                    }
                    else
                    {
                        bw.Write((ulong)0);
                    }
                    break;
                case DataTableDataTypes.DateTime:
                    if (this.Value is DateTime dateTimeValue)
                    {
                        bw.Write(dateTimeValue);
                    }
                    else
                    {
                        bw.Write(new DateTime(0L));
                    }
                    break;
                case DataTableDataTypes.TimeSpan:
                    if (this.Value is TimeSpan timeSpanValue)
                    {
                        bw.Write(timeSpanValue);
                    }
                    else
                    {
                        bw.Write(new TimeSpan(0L));
                    }
                    break;
                case DataTableDataTypes.Single:
                    if (this.Value is float singleValue)
                    {
                        bw.Write(singleValue);
                    }
                    else
                    {
                        bw.Write((float)0);
                    }
                    break;
                case DataTableDataTypes.Double:
                    if (this.Value is double doubleValue)
                    {
                        bw.Write(doubleValue);
                    }
                    else
                    {
                        bw.Write((double)0);
                    }
                    break;
                case DataTableDataTypes.Decimal:
                    if (this.Value is decimal decimalValue)
                    {
                        bw.Write(decimalValue);
                    }
                    else
                    {
                        bw.Write(decimal.Zero);
                    }
                    break;
            }
        }

        /// <summary>
        /// Gives the tag followed by the value, e.g. "Int32: 5".
        /// </summary>
        public override string ToString()
        {
            return $"{this.DataType}: {this.Value}";
        }
    }
}
