/*
 * Holds the settings of an SNMP GET monitor template: the OID and its display name, the expected
 * data type, and a threshold made of a trigger flag, a comparison operand, a value and two
 * string-match options. The value lives in one of five typed fields, and dataType decides which
 * one ValueString formats, StrValue parses into and the serializers write. Changing DataType also
 * replaces operands that do not fit the new type. Summary report support adds VALUE and DATA_TYPE
 * columns whose cells GetCells yields in the same order. Setters mark the shared isDirty flag only
 * on change, and SerializeIn must read fields in the order SerializeOut writes them.
 */
namespace ServerManagerLibrary
{
   #region Using Directives

   using EvriVio;
   using System;
   using System.Collections.Generic;
   using System.IO;
   using XPlatformShared.Data;

   #endregion Using Directives

   [Serializable]
   public class SnmpGetMonitorModel : BaseTemplateTypeModel
   {
      #region Fields

      /// <summary>
      /// The only stream format; SerializeIn throws VersionException on any other version byte.
      /// </summary>
      private const byte VERSION_0 = 0x00;

      private String oid;
      private String name;
      /// <summary>
      /// Selects which of int32Value, uint32Value, uint64Value, strValue or timeSpanValue holds the
      /// live threshold value.
      /// </summary>
      private SnmpDataTypes dataType;

      private Boolean trigger;
      private OperandTypes operandType;
      /// <summary>
      /// Only the field matching dataType is written by SerializeOut, so the others survive Copy
      /// and count in Equals but, after a save and load, keep whatever they held before SerializeIn
      /// ran.
      /// </summary>
      private Int32 int32Value;
      private UInt32 uint32Value;
      private UInt64 uint64Value;
      private String strValue;
      private TimeSpan timeSpanValue;
      private bool matchCase = false;
      private bool useRegEx = false;

      #endregion Fields

      #region Properties

      public override TemplateTypes Type
      {
         get { return TemplateTypes.SnmpGetMonitor; }
      }

      public override TemplateSubTypes SubType
      {
         get { return TemplateSubTypes.SnmpGetMonitor; }
      }

      public override ResultTypes ResultType
      {
         get { return ResultTypes.SnmpGetMonitor; }
      }

      public override String DisplayParentType
      {
         get { return DisplayType; }
      }

      public override String DisplayType
      {
         get { return Resources.TEMPLATE_SNMP_GET_MONITOR; }
      }

      public override String Description
      {
         get { return Resources.TEMPLATE_SNMP_GET_MONITOR_DESC; }
      }

      public override Boolean SupportsScan
      {
         get { return true; }
      }

      public override Boolean SupportsRealTime
      {
         get { return false; }
      }

      public override Boolean SupportsReportExecution
      {
         get { return true; }
      }

      public override Boolean SupportsErrorRate
      {
         get { return true; }
      }

      public override Boolean SupportsWarningTrigger
      {
         get { return true; }
      }

      public override Boolean SupportsCriticalTrigger
      {
         get { return true; }
      }

      public override Boolean SupportsTest
      {
         get { return true; }
      }

      public override Boolean AutoSelectLocalHost
      {
         get { return false; }
      }

      #endregion Properties

      #region ISummaryReportOptions Members

      /// <summary>
      /// Declares two string columns, VALUE then DATA_TYPE; GetCells yields cells in this same
      /// order.
      /// </summary>
      public override IEnumerable<ColumnModel> SummaryReportOptions()
      {
         yield return new ColumnModel("VALUE", DataTableDataTypes.STRING, true);
         yield return new ColumnModel("DATA_TYPE", DataTableDataTypes.STRING, true);
      }

      public override IEnumerable<String> GetVariableTags()
      {
         yield return "{OID}";
         yield return "{OID_NAME}";
         yield return "{VALUE}";
         yield return "{DATA_TYPE}";
         yield return "{THRESHOLD}";
      }

      /// <summary>
      /// Runs lazily as an iterator and yields one cell per column that dt actually contains, so a
      /// table holding only DATA_TYPE gets a single cell. When the data is invalid or rm is not a
      /// SnmpGetMonitorResultModel, each present column still gets a null so positions stay
      /// aligned; rm itself must not be null because IsDataValid is read from it.
      /// </summary>
      public override IEnumerable<object> GetCells(DataTableEx dt, ResultModel rm)
      {
         SnmpGetMonitorResultModel trm = rm as SnmpGetMonitorResultModel;

         if (dt.GetColumnFromKey("VALUE") != null)
         {
            if (rm.IsDataValid && trm != null)
            {
               // The value text comes from the result model.
               yield return trm.ValueString;
            }
            else
            {
               yield return null;
            }
         }

         if (dt.GetColumnFromKey("DATA_TYPE") != null)
         {
            if (rm.IsDataValid && trm != null)
            {
               // The data type comes from this template's configuration, not from the result.
               yield return this.DataType.ToString();
            }
            else
            {
               yield return null;
            }
         }
      }

      #endregion ISummaryReportOptions Members

      #region Constructors

      public SnmpGetMonitorModel() : base() { }

      public SnmpGetMonitorModel(TemplateModel parent)
         : base(parent)
      {
         SetDefaultValues();
      }

      public SnmpGetMonitorModel(TemplateModel parent, BinaryReader br)
         : base(parent, br)
      {
      }

      public SnmpGetMonitorModel(TemplateModel parent, SnmpGetMonitorModel model)
         : base(parent, model)
      {
         Copy(model);
      }

      public override void Copy(BaseModel baseModel)
      {
         // The base part is always copied; every field declared here is a string, enum, number or
         // TimeSpan and is assigned directly, but only when the source is a SnmpGetMonitorModel.
         base.Copy(baseModel);

         SnmpGetMonitorModel model = baseModel as SnmpGetMonitorModel;
         if (model != null)
         {
            this.oid = model.oid;
            this.name = model.name;
            this.dataType = model.dataType;

            this.trigger = model.trigger;
            this.operandType = model.operandType;
            this.int32Value = model.int32Value;
            this.uint32Value = model.uint32Value;
            this.uint64Value = model.uint64Value;
            this.strValue = model.strValue;
            this.timeSpanValue = model.timeSpanValue;

            this.matchCase = model.matchCase;
            this.useRegEx = model.useRegEx;
         }
      }

      #endregion Constructors

      #region Initialization

      private void SetDefaultValues()
      {
         // Most defaults go through the property setters, so isDirty is raised wherever a value
         // differs from its field's initial value; Oid going from null to empty already counts.
         // Name is assigned straight to its field.
         this.Oid = String.Empty;
         this.name = String.Empty;
         // DataType is set before Operand, so the coercion inside the DataType setter sees the
         // operand's prior value and GreaterThan is applied afterwards.
         this.DataType = SnmpDataTypes.Int32;

         this.Trigger = true;
         this.Operand = OperandTypes.GreaterThan;
         this.Int32Value = 0;
         this.UInt32Value = 0;
         this.UInt64Value = 0;
         // With DataType already Int32, StrValue parses the empty string, Int32.TryParse fails and
         // nothing is stored, so strValue stays null.
         this.StrValue = String.Empty;
         this.TimeSpanValue = new TimeSpan();
         this.MatchCase = false;
         this.UseRegEx = false;
      }

      #endregion Initialization

      #region Public Properties

      public String Oid
      {
         get { return this.oid; }

         set
         {
            if (this.oid != value)
            {
               this.oid = value;
               this.isDirty = true;
            }
         }
      }

      public String Name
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

      public SnmpDataTypes DataType
      {
         get { return this.dataType; }

         set
         {
            // Operand coercion runs only on an actual change of type.
            if (this.dataType != value)
            {
               this.dataType = value;
               this.isDirty = true;

               // String-like types (ObjectIdentifier, String, IPAddress) cannot use Greater,
               // GreaterThan, Less or LessThan, and every other type cannot use BeginsWith or
               // EndsWith; a ruled-out operand becomes Equal. For example GreaterThan turns into
               // Equal when switching from Int32 to String, while Equal is kept either way.
               switch (dataType)
               {
                  case SnmpDataTypes.ObjectIdentifier:
                  case SnmpDataTypes.String:
                  case SnmpDataTypes.IPAddress:
                     if (this.Operand == OperandTypes.Greater
                         || this.Operand == OperandTypes.GreaterThan
                         || this.Operand == OperandTypes.Less
                         || this.Operand == OperandTypes.LessThan)
                        this.Operand = OperandTypes.Equal;
                     break;
                  default:
                     if (this.Operand == OperandTypes.BeginsWith
                         || this.Operand == OperandTypes.EndsWith)
                        this.Operand = OperandTypes.Equal;
                     break;
               }
            }
         }
      }

      public Boolean Trigger
      {
         get { return this.trigger; }

         set
         {
            if (this.trigger != value)
            {
               this.trigger = value;
               this.isDirty = true;
            }
         }
      }

      public OperandTypes Operand
      {
         get { return this.operandType; }

         set
         {
            if (this.operandType != value)
            {
               this.operandType = value;
               this.isDirty = true;
            }
         }
      }

      public Int32 Int32Value
      {
         get { return this.int32Value; }

         set
         {
            if (this.int32Value != value)
            {
               this.int32Value = value;
               this.isDirty = true;
            }
         }
      }

      public UInt32 UInt32Value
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

      public String StrValue
      {
         // Returns strValue whatever the type, so for numeric and TimeSpan types it may not show
         // the current threshold; ValueString does.
         get { return this.strValue; }

         set
         {
            // Text is routed by DataType: string-like types store it directly, while numeric types
            // and TimeSpan parse it into their typed property and leave strValue unchanged. A
            // failed parse is ignored, so with UInt32 "42" sets UInt32Value to 42 while "-1"
            // changes nothing; any other data type drops the text.
            switch (this.DataType)
            {
               case SnmpDataTypes.ObjectIdentifier:
               case SnmpDataTypes.String:
               case SnmpDataTypes.IPAddress:
                  if (this.strValue != value)
                  {
                     this.strValue = value;
                     this.isDirty = true;
                  }
                  break;
               case SnmpDataTypes.Int32:
                  {
                     Int32 newInt32Value;
                     if (Int32.TryParse(value, out newInt32Value))
                        this.Int32Value = newInt32Value;
                  }
                  break;
               case SnmpDataTypes.UInt32:
                  {
                     UInt32 newUInt32Value;
                     if (UInt32.TryParse(value, out newUInt32Value))
                        this.UInt32Value = newUInt32Value;
                  }
                  break;
               case SnmpDataTypes.UInt64:
                  {
                     UInt64 newUInt64Value;
                     if (UInt64.TryParse(value, out newUInt64Value))
                        this.UInt64Value = newUInt64Value;
                  }
                  break;
               case SnmpDataTypes.TimeSpan:
                  {
                     TimeSpan newTimeSpanValue;
                     // Accepts forms such as "01:30:00", which becomes one hour and thirty
                     // minutes.
                     if (TimeSpan.TryParse(value, out newTimeSpanValue))
                        this.TimeSpanValue = newTimeSpanValue;
                  }
                  break;
               default:
                  break;
            }
         }
      }

      public TimeSpan TimeSpanValue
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

      public Boolean MatchCase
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

      public Boolean UseRegEx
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

      public String ValueString
      {
         get
         {
            // Formats the live field for the current type, for example Int32 with int32Value 5
            // gives "5"; any other type gives null.
            switch (this.dataType)
            {
               case SnmpDataTypes.ObjectIdentifier:
               case SnmpDataTypes.String:
               case SnmpDataTypes.IPAddress:
                  return this.strValue;
               case SnmpDataTypes.Int32:
                  return this.int32Value.ToString();
               case SnmpDataTypes.UInt32:
                  return this.uint32Value.ToString();
               case SnmpDataTypes.UInt64:
                  return this.uint64Value.ToString();
               case SnmpDataTypes.TimeSpan:
                  return this.timeSpanValue.ToString();
               default:
                  return null;
            }
         }
      }

      #endregion Public Properties

      #region Serialization support

      public override void SerializeIn(BinaryReader br)
      {
         base.SerializeIn(br);

         Byte version = br.ReadByte();
         // Only version 0 is accepted.
         if (version != VERSION_0)
            throw new VersionException(this, version);

         // parent and isdirty are taken care of already.
         oid = br.ReadString();
         name = br.ReadString();

         trigger = br.ReadBoolean();
         // The type byte is cast without a range check and decides which single value field
         // follows. For an unknown type nothing is read, matching SerializeOut, which writes
         // nothing in that case, so the operand byte that follows stays aligned.
         dataType = (SnmpDataTypes)br.ReadByte();

         switch (dataType)
         {
            case SnmpDataTypes.ObjectIdentifier:
            case SnmpDataTypes.String:
            case SnmpDataTypes.IPAddress:
               strValue = br.ReadString();
               break;
            case SnmpDataTypes.Int32:
               int32Value = br.ReadInt32();
               break;
            case SnmpDataTypes.UInt32:
               uint32Value = br.ReadUInt32();
               break;
            case SnmpDataTypes.UInt64:
               uint64Value = br.ReadUInt64();
               break;
            case SnmpDataTypes.TimeSpan:
               timeSpanValue = br.ReadTimeSpan();
               break;
            default:
               break;
         }

         operandType = (OperandTypes)br.ReadByte();

         matchCase = br.ReadBoolean();
         useRegEx = br.ReadBoolean();
      }

      public override void SerializeOut(BinaryWriter bw)
      {
         base.SerializeOut(bw);

         // Written in order: version, oid, name, trigger, data type as one byte, the one value
         // field for that type, the operand as one byte, then matchCase and useRegEx.
         bw.Write(VERSION_0);
         bw.WriteString(oid);
         // An empty name is replaced by the OID in the model itself before writing, without
         // setting isDirty.
         if (String.IsNullOrEmpty(name))
            name = oid;
         bw.WriteString(name);

         bw.Write(trigger);
         bw.Write((byte)dataType);

         switch (dataType)
         {
            case SnmpDataTypes.ObjectIdentifier:
            case SnmpDataTypes.String:
            case SnmpDataTypes.IPAddress:
               bw.WriteString(strValue);
               break;
            case SnmpDataTypes.Int32:
               bw.Write(int32Value);
               break;
            case SnmpDataTypes.UInt32:
               bw.Write(uint32Value);
               break;
            case SnmpDataTypes.UInt64:
               bw.Write(uint64Value);
               break;
            case SnmpDataTypes.TimeSpan:
               bw.Write(timeSpanValue);
               break;
            default:
               break;
         }

         bw.Write((byte)operandType);

         bw.Write(matchCase);
         bw.Write(useRegEx);
      }

      #endregion Serialization support

      #region IDataErrorInfo Members

      public override String this[String columnName]
      {
         get
         {
            // Only "Oid" is validated; null for other names means no error.
            if (columnName == "Oid")
               return ValidateOid();
            else
               return null;
         }
      }

      #endregion IDataErrorInfo Members

      #region Validation functions

      public Boolean IsOidValid()
      {
         // Only checks for a non-empty string; the OID's dotted form is not checked.
         return !String.IsNullOrEmpty(oid);
      }

      private String ValidateOid()
      {
         if (IsOidValid())
            return null;

         return Resources.VALIDATION_ERROR_OID;
      }

      #endregion Validation functions

      #region Overrides

      public override bool Equals(object obj)
      {
         // Identical references short-circuit to true.
         if (this == obj)
            return true;

         SnmpGetMonitorModel templateModel = obj as SnmpGetMonitorModel;
         // Compares every field declared here, including value fields the current type does not
         // use, so two models with the same live value but different leftover values are unequal;
         // base.Equals is not consulted.
         return templateModel != null
                && oid == templateModel.oid
                && name == templateModel.name
                && dataType == templateModel.dataType
                && trigger == templateModel.trigger
                && operandType == templateModel.operandType
                && int32Value == templateModel.int32Value
                && uint32Value == templateModel.uint32Value
                && uint64Value == templateModel.uint64Value
                && strValue == templateModel.strValue
                && timeSpanValue.Equals(templateModel.timeSpanValue)
                && matchCase == templateModel.matchCase
                && useRegEx == templateModel.useRegEx;
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      public override String GenerateNameFromValues()
      {
         // Name "sysUpTime" gives DisplayType + " (sysUpTime)"; an empty name that SerializeOut
         // has not yet filled gives empty parentheses.
         String retString = DisplayType + " (" + this.Name + ")";

         return retString;
      }

      #endregion Overrides
   }
}
