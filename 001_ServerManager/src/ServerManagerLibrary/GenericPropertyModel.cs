using System;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    /// <summary>
    /// This model represents the base information used for all data attributes
    ///   that can be stored and queried in the archive table columns
    ///   
    ///   Name        Value               Data Types                      Min Version
    ///   ----        -----               ----------                      -----------
    ///   version     0x00                byte
    ///   group       [string]            string
    ///   name        [string]            string
    ///   dataType    [DataTypes]         byte 
    ///   value       [value]             variable                    
    ///   
    ///   version     0x01                byte
    ///   group       [string]            string
    ///   name        [string]            string
    ///   dataType    [DataTableDataTypes]   byte
    ///   value       [value]             variable
    ///   
    ///   version     0x02                byte
    ///   group       [string]            string
    ///   name        [string]            string
    ///   dataType    [DataTableDataTypes]   byte
    ///   value       [value]             variable
    ///   timeSpanValue uint32            uint32
    ///   timeSpanUnits uint8             nullable uint8
    ///   
    /// </summary>
    [Serializable]
    public class GenericPropertyModel : BaseModel
    {
        #region - Class Data Members -

        // JIRA #223-1022
        private const byte VERSION_0 = 0x00;
        /// <summary>
        /// Version 0 wrote a DataTypes byte and a per-type value; version 1 switched to
        /// DataTableDataTypes; version 2 appended the time span fields. SerializeIn still reads all
        /// three.
        /// </summary>
        private const byte VERSION_1 = 0x01;
        private const byte VERSION_2 = 0x02;

        #endregion

        #region - Instance Data Members -

        /// <summary>
        /// The optional group to further organize related properties
        /// </summary>
        private string group;

        /// <summary>
        /// The descriptive name of this property.  This will be the criteria query name.
        /// </summary>
        private string name;

        /// <summary>
        /// The data type used for this generic property.
        /// </summary>
        /// <remarks>
        /// Changed from DataEntryTypes to DataTableDataTypes.
        /// </remarks>
        private DataTableDataTypes dataType;

        /// <summary>
        /// The value for this generic property.
        /// </summary>
        private object value;

        /// <summary>
        /// The TimeSpan value, limited to 1 second resolution.
        /// </summary>
        private uint timeSpanValue;

        /// <summary>
        /// The TimeSpan unit value for UI purposes.
        /// </summary>
        private TimeSpanUnitTypes? timeSpanUnitType;

        #endregion

        #region - Constructors -

        /// <summary>
        /// Default constructor, just creates a empty model object.
        /// </summary>
        public GenericPropertyModel()
            : base()
        {
            // The default constructor leaves name and value null but group empty, so SerializeOut
            // can always write group.
            this.dataType = default(DataTableDataTypes);
            this.group = string.Empty;
        }

        /// <summary>
        /// The constructor used to parse the information from a serialized byte array. 
        /// </summary>
        /// <param name="br">The binary reader to access the serialized data for this object.</param>
        public GenericPropertyModel(BinaryReader br)
            : base(br)
        {
        }

        /// <summary>
        /// A model built this way starts dirty because name and type are set at once; value and
        /// time span stay at their defaults.
        /// </summary>
        public GenericPropertyModel(string name, DataTableDataTypes dataType)
            : base()
        {
            // Name is assigned directly, so the setter's change check and dirty flag are bypassed
            // here.
            this.name = name;
            this.dataType = dataType;
            this.group = string.Empty;
            this.isDirty = true; // dirty because we created a name and now set the type
        }

        public GenericPropertyModel(string name, DataTableDataTypes dataType, object value)
            : this(name, dataType)
        {
            this.value = value;
        }

        /// <summary>
        /// The constructor used to copy all the information from other criteria model.
        /// </summary>
        /// <param name="model">The criteria model to copy from.</param>
        public GenericPropertyModel(GenericPropertyModel model)
            : base()
        {
            // Copy takes the value by reference, so a mutable value object ends up shared by both
            // models.
            this.Copy(model);
        }

        #endregion

        #region - Public Properties -

        /// <summary>
        /// Copy the contents from one model to another.  This is required for classes that don't
        /// have an exact type like this one folder model does.
        /// </summary>
        /// <param name="baseModel">The item to copy from.</param>
        public override void Copy(BaseModel baseModel)
        {
            // Call base class first
            base.Copy(baseModel);

            // Copy the exact values from the object.
            GenericPropertyModel genericPropertyModelObj = baseModel as GenericPropertyModel;
            // if it is not null, then I was the same type of object
            if (genericPropertyModelObj != null)
            {
                this.group = genericPropertyModelObj.Group;
                this.name = genericPropertyModelObj.Name;
                this.dataType = genericPropertyModelObj.DataType;
                // Value is copied as the same object reference, not cloned.
                this.value = genericPropertyModelObj.Value;
                this.timeSpanValue = genericPropertyModelObj.timeSpanValue;
                this.timeSpanUnitType = genericPropertyModelObj.timeSpanUnitType;
            }
        }

        /// <summary>
        /// The optional group for the column display.
        /// </summary>
        public string Group
        {
            get { return this.group; }

            set
            {
                if (this.group != value)
                {
                    this.group = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// The name of the column to search for.
        /// </summary>
        public string Name
        {
            get { return this.name; }

            set
            {
                if (this.name != value)
                {
                    this.name = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// The DataType for the value for this Generic property entry.  Determines the prompt to
        /// the user.
        /// </summary>
        public DataTableDataTypes DataType
        {
            get { return this.dataType; }

            set
            {
                if (this.dataType != value)
                {
                    this.dataType = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// The value for this options/settings (e.g. company number, division number, etc.)
        /// </summary>
        public object Value
        {
            get { return this.value; }

            set
            {
                // This compares object references, so a boxed value type always counts as a change
                // and sets dirty even when equal, e.g. assigning 5 twice.
                if (this.value != value)
                {
                    this.value = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// The TimeSpan value, limited to 1 second resolution.
        /// </summary>
        public uint DateTimeSpanValue
        {
            get { return this.timeSpanValue; }
            set
            {
                if (this.timeSpanValue != value)
                {
                    this.timeSpanValue = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// The TimeSpan unit value for UI purposes.
        /// </summary>
        public TimeSpanUnitTypes? TimeSpanUnitType
        {
            get { return this.timeSpanUnitType; }
            set
            {
                if (this.timeSpanUnitType != value)
                {
                    this.timeSpanUnitType = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Access for the Value as a string without a cast.
        /// </summary>
        public string StringValue
        {
            get
            {
                // Returns null, not an empty string, when the value is missing or not a string.
                string value = this.value as string;
                if (value != null)
                {
                    return value;
                }

                return null;
            }
        }

        /// <summary>
        /// Access for the Value as a byte without a cast.
        /// </summary>
        public byte ByteValue
        {
            get
            {
                // Each typed accessor only matches the exact boxed type; an int stored in Value
                // reads as 0 through Int64Value, not widened.
                if (this.value is byte value)
                {
                    return value;
                }

                return 0;
            }
        }

        /// <summary>
        /// Access for the Value as a Int16 without a cast.
        /// </summary>
        public short Int16Value
        {
            get
            {
                if (this.value is short value)
                {
                    return value;
                }

                return 0;
            }
        }

        /// <summary>
        /// Access for the Value as a UInt16 without a cast.
        /// </summary>
        public ushort UInt16Value
        {
            get
            {
                if (this.value is ushort value)
                {
                    return value;
                }

                return 0;
            }
        }

        /// <summary>
        /// Access for the Value as a int without a cast.
        /// </summary>
        public int IntValue
        {
            get
            {
                if (this.value is int value)
                {
                    return value;
                }

                return 0;
            }
        }

        /// <summary>
        /// Access for the Value as a UInt32 without a cast.
        /// </summary>
        public uint UIntValue
        {
            get
            {
                if (this.value is uint value)
                {
                    return value;
                }

                return 0;
            }
        }

        /// <summary>
        /// Access for the Value as a Int64 without a cast.
        /// </summary>
        public Int64 Int64Value
        {
            get
            {
                if (this.value is Int64 value)
                {
                    return value;
                }

                return 0L;
            }
        }

        /// <summary>
        /// Access for the Value as a UInt64 without a cast.
        /// </summary>
        public UInt64 UInt64Value
        {
            get
            {
                if (this.value is UInt64 value)
                {
                    return value;
                }

                return 0L;
            }
        }

        /// <summary>
        /// Access for the Value as a float without a cast.
        /// </summary>
        public float FloatValue
        {
            get
            {
                if (this.value is float value)
                {
                    return value;
                }

                return 0;
            }
        }


        /// <summary>
        /// Access for the Value as a double without a cast.
        /// </summary>
        public double DoubleValue
        {
            get
            {
                if (this.value is double value)
                {
                    return value;
                }

                return 0;
            }
        }

        /// <summary>
        /// Access for the Value as a decimal without a cast.
        /// </summary>
        public decimal DecimalValue
        {
            get
            {
                if (this.value is decimal value)
                {
                    return value;
                }

                return 0;
            }
        }

        /// <summary>
        /// Access for the Value as a datetime without a cast.
        /// </summary>
        public DateTime DateTimeValue
        {
            get
            {
                if (this.value is DateTime value)
                {
                    return value;
                }

                // Returns DateTime.MinValue when the value is not a DateTime, which callers cannot
                // tell apart from a real minimum date.
                return default;
            }
        }

        /// <summary>
        /// Access for the Value as a timespan without a cast.
        /// </summary>
        public TimeSpan TimeSpanValue
        {
            get
            {
                if (this.value is TimeSpan value)
                {
                    return value;
                }

                return default;
            }
        }

        #endregion

        #region - Public Methods -

        /// <summary>
        /// The read order must mirror SerializeOut; a version 0 or 1 stream leaves the time span
        /// fields at their defaults.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            // get the version
            uint version = br.ReadByte();

            // Check to see if this is a support version
            if ((version < VERSION_0) || (version > VERSION_2))
            {
                // New way to handle this, and pass these errors up.  8.7.15
                throw new VersionException(this, (int)version);
            }

            // Read all of the values to reconstruct the class
            this.group = br.ReadString();
            this.name = br.ReadString();
            if (version > VERSION_0)
            {
                // From version 1 the type byte is cast straight to DataTableDataTypes and the
                // value layout is decided by ReadDataTypeValue.
                this.dataType = (DataTableDataTypes)br.ReadByte();
                this.value = br.ReadDataTypeValue(this.dataType);
            }
            else
            {
                // Version 0 streams hold the older DataTypes byte, which is mapped to the newer
                // enum while the value is read with the old per-type layout.
                var dataTypes = (DataTypes)br.ReadByte();
                this.dataType = dataTypes.ToDataTableDataType();
                switch (dataTypes)
                {
                    // Old streams store booleans as a 4-byte integer, so any non-zero value reads
                    // as true.
                    case DataTypes.Boolean: this.value = br.ReadInt32() != 0; break;
                    case DataTypes.Integer: this.value = br.ReadInt32(); break;
                    case DataTypes.DateTime: this.value = br.ReadNullableDateTime(); break;
                    case DataTypes.String: this.value = br.ReadString(); break;
                    case DataTypes.UInt16: this.value = br.ReadUInt16(); break;
                    case DataTypes.UInt32: this.value = br.ReadUInt32(); break;
                    case DataTypes.UInt64: this.value = br.ReadUInt64(); break;
                    case DataTypes.Double: this.value = br.ReadDouble(); break;
                    // An unknown old type code aborts the read rather than leaving the stream
                    // misaligned.
                    default: throw new System.Collections.Generic.KeyNotFoundException();
                }
            }

            if (version > VERSION_1)
            {
                // JIRA #223-1022
                this.timeSpanValue = br.ReadUInt32();
                // The unit type is nullable on the wire, so a missing unit round-trips as null,
                // not as a zero enum value.
                this.timeSpanUnitType = (TimeSpanUnitTypes?)br.ReadNullableByte();
            }
        }

        /// <summary>
        /// Always writes the newest layout; older readers will reject it through their version
        /// check.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            // JIRA #223-1022
            bw.Write(VERSION_2);
            bw.WriteString(this.group);
            bw.WriteString(this.name);
            bw.Write((byte)this.dataType);
            // Writes the value using the current DataType, so DataType and the runtime type of
            // value must agree for SerializeIn to read it back.
            bw.Write(this.DataType, this.value);

            // JIRA #223-1022
            bw.Write(this.timeSpanValue);
            bw.Write((byte?)this.timeSpanUnitType);
        }

        public override string ToString()
        {
            // Name can be null, in which case ToString returns null.
            return this.Name;
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            // safe cast original model as this type
            GenericPropertyModel other = obj as GenericPropertyModel;
            if (other == null)
            {
                return false;
            }

            if (this.group != other.group)
            {
                return false;
            }

            if (this.name != other.name)
            {
                return false;
            }

            if (this.dataType != other.dataType)
            {
                return false;
            }

            // compare the value
            if (this.value == null && other.value != null)
            {
                return false;
            }
            if (this.value != null && other.value == null)
            {
                return false;
            }
            // Values are compared with Equals, so a boxed int 5 and a boxed long 5 count as
            // different.
            if (this.value != null && other.value != null)
            {
                if (this.value.Equals(other.value) == false)
                {
                    return false;
                }
            }

            // JIRA #223-1022
            if (this.timeSpanValue != other.timeSpanValue)
            {
                return false;
            }
            if (this.timeSpanUnitType != other.timeSpanUnitType)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // The hash comes from the base class and ignores the fields compared in Equals.
            return base.GetHashCode();
        }
        #endregion
    }
}
