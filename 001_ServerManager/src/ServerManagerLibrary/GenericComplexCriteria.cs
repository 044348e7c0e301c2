using System;
using System.IO;
using System.Text;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    [Serializable]
    public class GenericComplexCriteria : BaseCriteria
    {
        #region - Class Data Members -

        private const byte VERSION_0 = 0x00;

        #endregion

        #region - Instance Data Members -

        private string operand;

        // v1.7 use this model as a base class
        private GenericPropertyModel genericPropertyModel;

        private bool matchCase;
        private bool useRegEx;
        /// <summary>
        /// Public field, not a property, so changing it never marks the criteria dirty; it is not
        /// serialized and stays false after deserialization.
        /// </summary>
        public bool IsNew; // default true - set to false when you open a filter

        #endregion

        #region - Constructors -

        /// <summary>
        /// Creates an empty criteria with default values.
        /// </summary>  
        public GenericComplexCriteria()
        {
            this.IsNew = true;
            // Every constructor except the stream one creates a property model, so the proxy
            // properties can dereference it without a null check.
            this.genericPropertyModel = new GenericPropertyModel();
            this.operand = "=";
        }

        /// <summary>
        /// Constructor to deserialize this mode from the byte stream from a file or from a message.
        /// </summary>
        /// <param name="parent"> </param>
        /// <param name="br"> </param>
        public GenericComplexCriteria(BaseCriteriaGroup parent, BinaryReader br)
            : base(parent, br)
        {

        }

        /// <summary>
        /// Construct this model with a parent.  This allows us to access the parent as a way of
        /// notifying the parent of changes.  This will be used to propagate the dirty flags
        /// throughout the tree as changed occurrs on children.
        /// </summary>
        /// <param name="parent">The parent of this model.</param>
        public GenericComplexCriteria(BaseCriteriaGroup parent)
            : base(parent)
        {
            this.IsNew = true;
            this.genericPropertyModel = new GenericPropertyModel();
            this.operand = "=";
        }

        /// <summary>
        /// Constructor that copies the criteria value for value.
        /// </summary>
        /// <param name="parent">The parent criteria group</param>
        /// <param name="model">The criteria value to copy</param>
        public GenericComplexCriteria(BaseCriteriaGroup parent, GenericComplexCriteria model)
            : base(parent, model)
        {
            this.operand = model.Operand;
            this.matchCase = model.MatchCase;
            this.useRegEx = model.UseRegEx;
            // A fresh property model is made so edits to the copy do not change the source, though
            // the Value object itself is still shared.
            this.genericPropertyModel = new GenericPropertyModel(model.GenericPropertyModel);
        }

        #endregion

        #region - Public Methods -

        // Now it is currently dirty if its group or its complex criteria object is dirty
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                {
                    return true;
                }

                // Dirty state is the union of this criteria and its property model, so edits made
                // directly on the model still show up here.
                if ((this.genericPropertyModel != null) && this.genericPropertyModel.IsDirty)
                {
                    return true;
                }

                return false;
            }

            set
            {
                // Setting true is ignored; only clearing is passed on, and it also clears the
                // property model.
                if (value == false)
                {
                    base.IsDirty = value;
                    if (this.genericPropertyModel != null)
                    {
                        this.genericPropertyModel.IsDirty = false;
                    }
                }
            }
        }

        /// <summary>
        /// The model that describes this criteria, usage can be determined by description.  For example,
        ///   GenericFilterModel with a description of "wave", would mean this simple criteria is the wave
        ///   filter criteria.
        /// </summary>
        public GenericPropertyModel GenericPropertyModel
        {
            get { return this.genericPropertyModel; }

            set
            {
                if (this.genericPropertyModel != value)
                {
                    this.genericPropertyModel = value;
                    // Swapping in a new model marks dirty even if it is equal by value, because
                    // the check is by reference.
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// The comparison operator, = or <> for string comparisons
        /// </summary>
        public string Operand
        {
            get { return this.operand; }

            set
            {
                if (this.operand != value)
                {
                    this.operand = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// true to match case on comparison, false otherwise
        /// </summary>
        public bool MatchCase
        {
            get { return this.matchCase; }

            set
            {
                if (this.matchCase != value)
                {
                    this.matchCase = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// true to use regular expressions, false otherwise
        /// </summary>
        public bool UseRegEx
        {
            get { return this.useRegEx; }

            set
            {
                if (this.useRegEx != value)
                {
                    this.useRegEx = value;
                    this.isDirty = true;
                }
            }
        }

        #endregion

        protected override BaseCriteriaGroup CreateCriteriaGroup(BaseCriteriaGroup p, bool isEndOfGroup)
        {
            return new CriteriaGroup(p, isEndOfGroup);
        }

        #region - Serialization Methods -

        /// <summary>
        /// The base class data comes first, then this class's own version byte, then the nested
        /// property model with its own version.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            // Call the base class method to get those properties
            base.SerializeIn(br);

            // get the version
            int version = br.ReadByte();

            // Check to see if this is a support version
            if ((version < VERSION_0) || (version > VERSION_0))
            {
                // New way to handle this, and pass these errors up.  8.7.15
                throw new VersionException(this, version);
            }

            // Extract the features of this Criteria.
            this.operand = br.ReadString();
            this.matchCase = br.ReadBoolean();
            this.useRegEx = br.ReadBoolean();
            // The nested model reads its own versioned layout, so old property model versions
            // still load here.
            this.genericPropertyModel = new GenericPropertyModel(br);
        }

        /// <summary>
        /// Serializes a criteria out to a byte array.
        /// </summary>
        /// <param name="bw">BinaryWriter to write with.</param>
        public override void SerializeOut(BinaryWriter bw)
        {
            // call the base class serialization method
            base.SerializeOut(bw);

            // write the version to serialize
            bw.Write(VERSION_0);

            // output the features of this simple criteria as a stream of bytes.
            bw.WriteString(this.operand);
            bw.Write(this.matchCase);
            bw.Write(this.useRegEx);

            // having a generic property as a base class does not allow us to add and override virtual methods
            //   so we need to make the call to our base class to make it work this time around
            this.genericPropertyModel.SerializeOut(bw);
        }

        #endregion

        #region - Proxy Methods and Properties -
        public string Name
        {
            get { return this.genericPropertyModel.Name; }
        }

        public DataTableDataTypes DataType
        {
            get { return this.genericPropertyModel.DataType; }
        }

        public object Value
        {
            get { return this.genericPropertyModel.Value; }
        }

        /// <summary>
        /// Access for the Value as a bool without a cast.
        /// </summary>
        public bool BoolValue
        {
            get
            {
                if (this.genericPropertyModel.Value is bool value)
                {
                    return value;
                }

                return false;
            }
        }

        /// <summary>
        /// Access for the Value as a long without a cast.
        /// </summary>
        public long DateTimeValue
        {
            get
            {
                if (this.genericPropertyModel.Value is DateTime value)
                {
                    return value.Ticks;
                }

                return 0;
            }
        }

        /// <summary>
        /// Access for the Value as a string without a cast.
        /// </summary>
        public string StringValue
        {
            get
            {
                string value = this.genericPropertyModel.Value as string;
                if (value != null)
                {
                    return value;
                }

                return null;
            }
        }

        /// <summary>
        /// Access for the Value as a int without a cast.
        /// </summary>
        public int IntValue
        {
            get
            {
                if (this.genericPropertyModel.Value is int value)
                {
                    return value;
                }

                return 0;
            }
        }

        public ulong ULongValue
        {
            get
            {
                if (this.genericPropertyModel.Value is ulong value)
                    return value;
                // A uint value is widened so both 32- and 64-bit unsigned values read through this
                // one accessor.
                if (this.genericPropertyModel.Value is uint uintValue)
                    return uintValue;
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
                if (this.genericPropertyModel.Value is double value)
                {
                    return value;
                }

                return 0;
            }
        }

        /// <summary>
        /// Maps the value to a double for numeric comparison; a ulong above 2^53 loses precision,
        /// e.g. 2^53+1 reads as 2^53.
        /// </summary>
        public double? GetValue()
        {
            switch (this.DataType)
            {
                case DataTableDataTypes.Int:
                    return this.IntValue;

                case DataTableDataTypes.ULong:
                case DataTableDataTypes.Hex:
                case DataTableDataTypes.UCSTime:
                    return this.ULongValue;

                case DataTableDataTypes.Double:
                    return this.DoubleValue;

                // Icon values may be stored as byte or int, so both are accepted; any other type
                // gives null.
                case DataTableDataTypes.ByteIcon:
                    if (this.Value is byte b) 
                        return b;
                    if (this.Value is int intValue) 
                        return intValue;
                    return null;
            }

            // Strings, dates and other non-numeric types give null, not zero.
            return null;
        }
        #endregion

        #region - Overridden Methods -
        /// <summary>
        /// This string supports foreach over a selection
        /// </summary>
        /// <returns>The name of the filter.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if ((this.logical != null) && this.logical.Length > 0)
            {
                sb.Append(this.logical);
                sb.Append(" ");
            }
            if (this.not)
            {
                sb.Append((Resources.FILTER_TO_STRING_NOT + " "));
            }
            sb.Append(this.Name);
            sb.Append(" ");
            sb.Append(this.operand);
            sb.Append(" ");
            sb.Append(this.genericPropertyModel.Value);
            return sb.ToString();
        }

        public override bool Equals(object obj)
        {
            // The base comparison must pass first; only then are the fields of this class
            // compared.
            if (base.Equals(obj) == false)
            {
                return false;
            }

            // safe cast original model as this type
            GenericComplexCriteria other = obj as GenericComplexCriteria;
            if (other != null)
            {
                // Ensure that the criteria are for the exact same column name/dataType
                if (this.DataType != other.DataType)
                {
                    return false;
                }

                // Compare other values
                if (this.operand != other.operand)
                {
                    return false;
                }

                if (!this.genericPropertyModel.Equals(other.genericPropertyModel))
                {
                    return false;
                }

                if (this.matchCase != other.matchCase)
                {
                    return false;
                }

                if (this.useRegEx != other.useRegEx)
                {
                    return false;
                }

                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
