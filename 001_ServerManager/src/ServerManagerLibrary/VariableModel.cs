/*
 * Stores a keyed value with a tag for its data type, and reads or writes it in a versioned binary
 * form. The constructor takes the tag from the value's runtime type. SerializeIn accepts both the
 * current format and an older one that used a different type enum, and SerializeOut always writes
 * the current one. DoubleValue turns numeric, boolean and time values into a double for numeric
 * use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
   public class VariableModel : BaseModel
   {
       #region Public Properties

      public string Key { get; set; }
      public object Value { get; set; }
      public DataTableDataTypes DataType { get; set; }

       #endregion
 
       #region Constructors

       public VariableModel(){}
        
       /// <summary>
       /// value must not be null, because its runtime type picks DataType through ToDataType.
       /// </summary>
       public VariableModel(string key, object value)
       {
           Key = key;
           Value = value;
           DataType = value.GetType().ToDataType();
       }
       
       public VariableModel(BinaryReader br) : base(br)
       {
       }
       
       #endregion
       
       #region Serialization Code

       private const byte VERSION_0 = 0;
       private const byte VERSION_1 = 1;

       public override void SerializeIn(BinaryReader br)
       {
           // The stream starts with the version byte, and SerializeOut writes no base data ahead
           // of it.
           int version = br.ReadByte();
           if (version < VERSION_0 || version > VERSION_1)
           {
               throw new VersionException(this, version);
           }
           Key = br.ReadString();

           // Version 1 stores a DataTableDataTypes byte followed by a value read according to that
           // type.
           if(version > VERSION_0)
           {
               this.DataType = (DataTableDataTypes)br.ReadByte();
               this.Value = br.ReadDataTypeValue(this.DataType);
               return;
           }
           
           // Version 0 stores a DataTypes byte, mapped to the current tag, then a value in a
           // per-type layout. Booleans are an Int32 where any nonzero reads as true, and an
           // unlisted type throws KeyNotFoundException.
           DataTypes type = (DataTypes)br.ReadByte();
           this.DataType = type.ToDataTableDataType();

           switch (type)
           {
               case DataTypes.Boolean:
                   Value = br.ReadInt32() == 0 ? false : true;
                   break;

               case DataTypes.Integer:
                   Value = br.ReadInt32();
                   break;

               case DataTypes.DateTime:
                   Value = br.ReadDateTime();
                   break;

               case DataTypes.String:
                   Value = br.ReadString();
                   break;

               case DataTypes.UInt16:
                   Value = br.ReadUInt16();
                   break;

               case DataTypes.UInt32:
                   Value = br.ReadUInt32();
                   break;

               case DataTypes.UInt64:
                   Value = br.ReadUInt64();
                   break;

               case DataTypes.Double:
                   Value = br.ReadDouble();
                   break;

               case DataTypes.TimeSpan:
                   Value = br.ReadTimeSpan();
                   break;

               default:
                   throw new KeyNotFoundException();
           }
       }

       public override void SerializeOut(BinaryWriter bw)
       {
           // Output is always version 1, made of the version byte, the key, the type byte, then
           // the value written for that type.
           bw.Write(VERSION_1);
           bw.Write(Key);

            bw.Write((byte)this.DataType);
            bw.Write(this.DataType, this.Value);
       }

       #endregion
       
       #region Abstract class members

       #region Validation stuff

       // checks if the variable is valid
       private bool IsValid
       {
           get { return Value != null; }
       }

       #endregion

       #region Indexer stuff

       public bool IsNumericType
       {
           get { return this.DataType.IsNumeric(); }
       }

       // the value as a double
       public double DoubleValue
       {
           // Returns 0 for a null value. Each case unboxes Value as the exact type its tag names,
           // so a value whose boxed type differs from DataType throws InvalidCastException. For
           // example, INT32 holding 42 gives 42.0, true gives 1, and a DateTime or TimeSpan gives
           // its tick count.
           get
           {
               if(!IsValid) return 0;

               switch (DataType)
               {
                    case DataTableDataTypes.BOOLEAN:
                        return ((bool)Value) ? 1 : 0;
                   case DataTableDataTypes.BYTE:
                   case DataTableDataTypes.UNSIGNED_BYTE:
                        return (byte)Value;
                   case DataTableDataTypes.INT16:
                        return (Int16)Value;
                   case DataTableDataTypes.INT32:
                   case DataTableDataTypes.ERROR_CODE:
                   case DataTableDataTypes.HRESULT:
                        return (Int32)Value;
                   case DataTableDataTypes.INT64:
                        return (Int64)Value;
                   case DataTableDataTypes.UINT16:
                        return (UInt16)Value;
                   case DataTableDataTypes.UINT32:
                        return (UInt32)Value;
                   case DataTableDataTypes.UINT64:
                   case DataTableDataTypes.UNSIGNED_INT64:
                        return (UInt64)Value;
                   case DataTableDataTypes.FLOAT:
                        return (float)Value;
                  case DataTableDataTypes.DOUBLE:
                        return (double)Value;
                   case DataTableDataTypes.DECIMAL:
                        return (double)(decimal)Value;
                   case DataTableDataTypes.DATE_TIME:
                        return ((DateTime)Value).Ticks;
                   case DataTableDataTypes.TIME_SPAN:
                        return ((TimeSpan)Value).Ticks;
                   // Text types and any tag not listed give 0.
                   case DataTableDataTypes.STRING:
                   case DataTableDataTypes.CHAR:
                   default:
                       return 0; // can't go from string to double
               }
           }
       }

       #endregion

       #endregion
   }
}
