/*
 * Describes registry values for transfer and display. RegistryAttributeModel is a value name with
 * its RegistryValueKind. RegistryAttributeValueModel pairs an attribute with one typed field
 * chosen by that kind. RegistryKeyModel holds a key's subkey names and its values. In the binary
 * format each value writes its attribute first, and the kind then decides which single field
 * follows, so the reader and writer must handle the same kinds in the same way; ToString and
 * Equals switch on the same kind.
 */
using Microsoft.Win32;
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ServerManagerLibrary
{
    public class RegistryAttributeModel : BaseModel
    {
        /// <summary>
        /// An empty name stands for the key's default value.
        /// </summary>
        private string name;
        private RegistryValueKind dataType;

        public RegistryAttributeModel()
        {
            this.name = string.Empty;
            this.dataType = RegistryValueKind.String;
        }

        public RegistryAttributeModel(RegistryAttributeModel model)
        {
            this.name = model.name;
            this.dataType = model.dataType;
        }

        public RegistryAttributeModel(string name, RegistryValueKind dataType)
        {
            this.name = name;
            this.dataType = dataType;
        }

        public RegistryAttributeModel(System.IO.BinaryReader br) : base(br)
        {
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// An empty or null name is shown as "(default)".
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (string.IsNullOrEmpty(this.name))
                {
                    return "(default)";
                }

                return this.name;
            }
        }

        /// <summary>
        /// Set only by a constructor or by SerializeIn.
        /// </summary>
        public RegistryValueKind DataType
        {
            get { return this.dataType; }
        }

        /// <summary>
        /// Reads the name, then the kind as one byte, in the same order SerializeOut writes them.
        /// </summary>
        public override void SerializeIn(System.IO.BinaryReader br)
        {
            this.name = br.ReadString();
            this.dataType = (RegistryValueKind)br.ReadByte();
        }

        public override void SerializeOut(System.IO.BinaryWriter bw)
        {
            bw.WriteString(this.name);
            bw.Write((byte)this.dataType);
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            var model = obj as RegistryAttributeModel;
            if (null == model)
            {
                return false;
            }

            if (this.name != model.name)
            {
                return false;
            }

            if (this.dataType != model.dataType)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the same two fields as Equals, so equal attributes get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return (this.name.GetHashCode() ^ this.dataType.GetHashCode());
        }

        /// <summary>
        /// An empty or null name gives "(Default)".
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(this.name))
            {
                return "(Default)";
            }

            return this.name;
        }
    }

    /// <summary>
    /// Only the field matching Attribute.DataType is meaningful: strValue for String and
    /// ExpandString, strValues for MultiString, uint32Value for DWord, uint64Value for QWord and
    /// binaryValue for Binary.
    /// </summary>
    public class RegistryAttributeValueModel : BaseModel
    {
        private RegistryAttributeModel attribute;
        private byte[] binaryValue;
        private string strValue;
        private string[] strValues;
        private uint uint32Value;
        private UInt64 uint64Value;

        /// <summary>
        /// The attribute defaults to an unnamed String value holding an empty string.
        /// </summary>
        public RegistryAttributeValueModel()
        {
            this.attribute = new RegistryAttributeModel();
            this.strValue = string.Empty;
        }

        /// <summary>
        /// Both arrays are copied element by element, so the new model has its own arrays; the
        /// attribute is also rebuilt from the source's.
        /// </summary>
        public RegistryAttributeValueModel(RegistryAttributeValueModel value)
        {
            this.attribute = new RegistryAttributeModel(value.attribute);

            if (null != value.binaryValue)
            {
                this.binaryValue = new byte[value.binaryValue.Length];
                for (int i = 0; i < this.binaryValue.Length; ++i)
                {
                    this.binaryValue[i] = value.binaryValue[i];
                }
            }

            this.strValue = value.strValue;

            if (null != value.strValues)
            {
                this.strValues = new string[value.strValues.Length];
                for (int i = 0; i < this.strValues.Length; ++i)
                {
                    this.strValues[i] = value.strValues[i];
                }
            }

            this.uint32Value = value.uint32Value;
            this.uint64Value = value.uint64Value;
        }

        /// <summary>
        /// Sets only the field for the attribute's kind to an empty or zero value. Unknown sets
        /// every field empty. Kinds not listed, such as None, leave all fields at their defaults,
        /// with strValue null. The given attribute instance is kept as it is.
        /// </summary>
        public RegistryAttributeValueModel(RegistryAttributeModel registryAttribute)
        {
            this.attribute = registryAttribute;

            switch (this.attribute.DataType)
            {
                case RegistryValueKind.String:
                case RegistryValueKind.ExpandString:
                    this.strValue = string.Empty;
                    break;

                case RegistryValueKind.DWord:
                    this.uint32Value = 0;
                    break;

                case RegistryValueKind.QWord:
                    this.uint64Value = 0;
                    break;

                case RegistryValueKind.MultiString:
                    this.strValues = new string[0];
                    break;

                case RegistryValueKind.Binary:
                    this.binaryValue = new byte[0];
                    break;

                case RegistryValueKind.Unknown:
                    this.InitializeValues();
                    break;
            }
        }

        /// <summary>
        /// The typed constructors store the value without checking it against the attribute's kind.
        /// A field that does not match the kind is ignored by ToString, Equals and SerializeOut.
        /// </summary>
        public RegistryAttributeValueModel(RegistryAttributeModel registryAttribute, byte[] value)
        {
            this.attribute = registryAttribute;
            this.binaryValue = value;
        }

        public RegistryAttributeValueModel(RegistryAttributeModel registryAttribute, string value)
        {
            this.attribute = registryAttribute;
            this.strValue = value;
        }

        public RegistryAttributeValueModel(RegistryAttributeModel registryAttribute, string[] value)
        {
            this.attribute = registryAttribute;
            this.strValues = value;
        }

        public RegistryAttributeValueModel(RegistryAttributeModel registryAttribute, uint value)
        {
            this.attribute = registryAttribute;
            this.uint32Value = value;
        }

        public RegistryAttributeValueModel(RegistryAttributeModel registryAttribute, UInt64 value)
        {
            this.attribute = registryAttribute;
            this.uint64Value = value;
        }

        public RegistryAttributeValueModel(System.IO.BinaryReader br) : base(br)
        {
        }

        /// <summary>
        /// Sets every typed field to empty or zero. It is used for Unknown and for any kind
        /// SerializeIn does not handle.
        /// </summary>
        private void InitializeValues()
        {
            this.strValue = string.Empty;
            this.uint32Value = 0;
            this.uint64Value = 0;
            this.strValues = new string[0];
            this.binaryValue = new byte[0];
        }

        public RegistryAttributeModel Attribute
        {
            get { return this.attribute; }
        }

        public string StrValue
        {
            get { return this.strValue; }
            set
            {
                if (this.strValue != value)
                {
                    this.strValue = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Compared by reference: assigning a new array with the same contents still marks the
        /// model dirty, while changing elements in place does not. BinaryValue behaves the same
        /// way.
        /// </summary>
        public string[] StrValues
        {
            get { return this.strValues; }
            set
            {
                if (this.strValues != value)
                {
                    this.strValues = value;
                    this.isDirty = true;
                }
            }
        }

        public uint UInt32Value
        {
            get { return this.uint32Value; }
            set
            {
                if (this.uint32Value != value)
                {
                    this.uint32Value = value;
                    this.isDirty = true;
                }
            }
        }

        public UInt64 UInt64Value
        {
            get { return this.uint64Value; }
            set
            {
                if (this.uint64Value != value)
                {
                    this.uint64Value = value;
                    this.isDirty = true;
                }
            }
        }

        public byte[] BinaryValue
        {
            get { return this.binaryValue; }
            set
            {
                if (this.binaryValue != value)
                {
                    this.binaryValue = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// The attribute comes first because its kind decides what follows. MultiString and Binary
        /// expect an Int32 count before the strings or bytes. For any other kind nothing more is
        /// read and all fields are reset.
        /// </summary>
        public override void SerializeIn(System.IO.BinaryReader br)
        {
            this.attribute = new RegistryAttributeModel(br);

            switch (this.attribute.DataType)
            {
                case RegistryValueKind.String:
                case RegistryValueKind.ExpandString:
                    this.strValue = br.ReadString();
                    break;

                case RegistryValueKind.MultiString:
                    this.strValues = new string[br.ReadInt32()];
                    for (int i = 0; i < this.strValues.Length; ++i)
                    {
                        this.strValues[i] = br.ReadString();
                    }
                    break;

                case RegistryValueKind.DWord:
                    this.uint32Value = br.ReadUInt32();
                    break;

                case RegistryValueKind.QWord:
                    this.uint64Value = br.ReadUInt64();
                    break;

                case RegistryValueKind.Binary:
                    int count = br.ReadInt32();
                    // ReadBytes returns fewer bytes than count if the stream ends early.
                    this.binaryValue = br.ReadBytes(count);
                    break;

                default:
                    this.InitializeValues();
                    break;
            }
        }

        /// <summary>
        /// Writes the attribute, then only the field for its kind; other kinds write nothing
        /// further. The dirty flag is cleared afterwards.
        /// </summary>
        public override void SerializeOut(System.IO.BinaryWriter bw)
        {
            this.attribute.SerializeOut(bw);

            switch (this.attribute.DataType)
            {
                case RegistryValueKind.String:
                case RegistryValueKind.ExpandString:
                    bw.WriteString(this.strValue);
                    break;

                case RegistryValueKind.MultiString:
                    bw.Write(this.strValues);
                    break;

                case RegistryValueKind.DWord:
                    bw.Write(this.uint32Value);
                    break;

                case RegistryValueKind.QWord:
                    bw.Write(this.uint64Value);
                    break;

                case RegistryValueKind.Binary:
                    bw.WriteBytes(this.binaryValue);
                    break;
            }

            this.isDirty = false;
        }

        /// <summary>
        /// Formats the value by kind. Example: DWord 255 gives "0x000000ff (255)", and QWord pads
        /// the hex to 16 digits. MultiString entries are joined with CR LF.
        /// </summary>
        public override string ToString()
        {
            switch (attribute.DataType)
            {
                case RegistryValueKind.String:
                case RegistryValueKind.ExpandString:
                    return this.strValue;

                case RegistryValueKind.MultiString:
                    return string.Join("\r\n", strValues);

                case RegistryValueKind.DWord:
                    return string.Format("0x{0:x8} ({0})", this.uint32Value);

                case RegistryValueKind.QWord:
                    return string.Format("0x{0:x16} ({0})", this.uint64Value);

                case RegistryValueKind.Binary:
                    return this.binaryValue.ToHexString(true);

                case RegistryValueKind.Unknown:
                    return "(zero-length binary value)";

                default:
                    return string.Empty;
            }
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            var model = obj as RegistryAttributeValueModel;
            if (null == model)
            {
                return false;
            }

            // Values with different names or kinds are never equal.
            if (false == this.attribute.Equals(model.attribute))
            {
                return false;
            }

            // Only the field for the kind is compared, and arrays are compared element by element.
            // Kinds not listed are equal once the attributes match.
            switch (this.attribute.DataType)
            {
                case RegistryValueKind.String:
                case RegistryValueKind.ExpandString:
                    if (this.strValue != model.strValue)
                    {
                        return false;
                    }
                    break;

                case RegistryValueKind.MultiString:
                    if (this.strValues.Length != model.strValues.Length)
                    {
                        return false;
                    }
                    for (int i = 0; i < this.strValues.Length; ++i)
                    {
                        if (this.strValues[i] != model.strValues[i])
                        {
                            return false;
                        }
                    }
                    break;

                case RegistryValueKind.DWord:
                    if (this.uint32Value != model.uint32Value)
                    {
                        return false;
                    }
                    break;

                case RegistryValueKind.QWord:
                    if (this.uint64Value != model.uint64Value)
                    {
                        return false;
                    }
                    break;

                case RegistryValueKind.Binary:
                    if (this.binaryValue.Length != model.binaryValue.Length)
                    {
                        return false;
                    }
                    for (int i = 0; i < this.binaryValue.Length; ++i)
                    {
                        if (this.binaryValue[i] != model.binaryValue[i])
                        {
                            return false;
                        }
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// The hash comes from the base class.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// One registry key: its subkey names and the values stored under it.
    /// </summary>
    public class RegistryKeyModel : BaseModel
    {
        public string[] SubKeyNames { get; private set; }
        public List<RegistryAttributeValueModel> AttributeValueModels { get; private set; }

        public RegistryKeyModel()
        {

        }

        /// <summary>
        /// A null value array becomes an empty list; subKeysNames is stored as given.
        /// </summary>
        public RegistryKeyModel(string[] subKeysNames, RegistryAttributeValueModel[] attributeValueModels)
        {
            this.SubKeyNames = subKeysNames;
            if (null == attributeValueModels)
            {
                this.AttributeValueModels = new List<RegistryAttributeValueModel>();
            }
            else
            {
                this.AttributeValueModels = new List<RegistryAttributeValueModel>(attributeValueModels);
            }
        }

        public RegistryKeyModel(System.IO.BinaryReader br) : base(br)
        {
        }

        public override void SerializeIn(System.IO.BinaryReader br)
        {
            // The order mirrors SerializeOut: subkey names, then an Int32 count and each value,
            // which reads its own attribute and data.
            this.SubKeyNames = br.ReadStrings();
            int count = br.ReadInt32();
            this.AttributeValueModels = new List<RegistryAttributeValueModel>();
            for (int i = 0; i < count; ++i)
            {
                this.AttributeValueModels.Add(new RegistryAttributeValueModel(br));
            }
        }

        public override void SerializeOut(System.IO.BinaryWriter bw)
        {
            bw.Write(this.SubKeyNames);

            bw.Write(this.AttributeValueModels.Count);
            foreach (var attributeValueModel in this.AttributeValueModels)
            {
                attributeValueModel.SerializeOut(bw);
            }
        }
    }
}
