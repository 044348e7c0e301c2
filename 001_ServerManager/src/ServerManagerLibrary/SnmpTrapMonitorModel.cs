/*
 * Defines the SNMP trap monitor template type. It returns fixed type identifiers and capability
 * flags, lists the report columns and message tags, and fills the VALUE and DATA_TYPE cells from
 * an SnmpTrapMonitorItemResultModel. It holds a trap OID, a name and a recurse flag, whose setters
 * set isDirty only on a real change. It writes the three fields after the base data, behind a
 * version byte, and reads them back in the same order. It validates that the OID is not empty and
 * compares instances by those three fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Data;
using XPlatformShared.Extensions;

namespace ServerManagerLibrary
{
   [Serializable]
   public class SnmpTrapMonitorModel : BaseTemplateTypeModel, IKeyMonitorModel
   {
      #region ' Constants '

      /// <summary>
      /// Written straight after the base data by SerializeOut; SerializeIn throws a
      /// VersionException for any other value.
      /// </summary>
      private const byte VERSION_0                                        = 0;

      #endregion

      #region ' Type '

      public override TemplateTypes Type
      {
         get { return TemplateTypes.SnmpTrapMonitor; }
      }

      public override TemplateSubTypes SubType
      {
         get { return TemplateSubTypes.SnmpTrapMonitor; }
      }

      public override ResultTypes ResultType
      {
         get { return ResultTypes.SnmpTrapMonitor; }
      }

      public override string DisplayParentType
      {
         get { return DisplayType; }
      }

      public override string DisplayType
      {
         get { return Resources.TEMPLATE_SNMP_TRAP_MONITOR; }
      }

      public override string Description
      {
         get { return Resources.TEMPLATE_SNMP_TRAP_MONITOR_DESC; }
      }

      #endregion

      #region ' Options '

      public override bool SupportsScan
      {
         get { return false; }
      }

      public override bool SupportsRealTime
      {
         get { return true; }
      }

      public override bool SupportsReportExecution
      {
         get { return false; }
      }

      public override bool SupportsErrorRate
      {
         get { return true; }
      }

      public override bool SupportsWarningTrigger
      {
         get { return true; }
      }

      public override bool SupportsCriticalTrigger
      {
         get { return false; }
      }

      public override bool SupportsTest
      {
         get { return true; }
      }

      public override bool AutoSelectLocalHost
      {
         get { return false; }
      }

      public override bool SupportsErrorSchedule
      {
         get { return false; }
      }

      #endregion

      #region ' Reports '

      /// <summary>
      /// Of these four columns, GetCells in this class fills only VALUE and DATA_TYPE.
      /// </summary>
      public override IEnumerable<ColumnModel> SummaryReportOptions()
      {
         yield return new ColumnModel("KEY", "SNMP_TRAP_OID", DataTableDataTypes.CHARACTER, true);
         yield return new ColumnModel("PATH", "SNMP_VARIABLE_OID", DataTableDataTypes.CHARACTER, true);
         yield return new ColumnModel("VALUE", DataTableDataTypes.CHARACTER, true);
         yield return new ColumnModel("DATA_TYPE", DataTableDataTypes.CHARACTER, true);
      }

      public override IEnumerable<string> GetVariableTags()
      {
         yield return "{MESSAGE}";
         yield return "{TRAP_OID}";
         yield return "{TRAP_NAME}";
         yield return "{OID}";
         yield return "{OID_NAME}";
         yield return "{VALUE}";
         yield return "{DATA_TYPE}";
      }

      /// <summary>
      /// Yields the base cells first, then VALUE and DATA_TYPE only if the table has those columns,
      /// so the number of cells follows the table's columns.
      /// </summary>
      public override IEnumerable<object> GetCells(DataTableEx dt, ResultModel rm)
      {
         foreach (var cell in base.GetCells(dt, rm))
         {
            yield return cell;
         }

         // This is null when rm is some other result type, so each cell below checks it together
         // with IsDataValid and yields null instead.
         SnmpTrapMonitorItemResultModel trm = rm as SnmpTrapMonitorItemResultModel;

         if (dt.GetColumnFromKey("VALUE") != null)
         {
            if (rm.IsDataValid && trm != null)
            {
               yield return trm.Model.StringValue;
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
               yield return trm.Model.DataType.ToString();
            }
            else
            {
               yield return null;
            }
         }
      }

      #endregion

      #region ' Class '

      /// <summary>
      /// Unlike the parent constructor, this leaves oid and name null and recurse false.
      /// </summary>
      public SnmpTrapMonitorModel()
      {
      }

      public SnmpTrapMonitorModel(TemplateModel parent)
         : base(parent)
      {
         SetDefaultValues();
      }

      public SnmpTrapMonitorModel(TemplateModel parent, BinaryReader br)
         : base(parent, br)
      {
      }

      public SnmpTrapMonitorModel(TemplateModel parent, SnmpTrapMonitorModel model)
         : base(parent, model)
      {
         Copy(model);
      }

      #endregion

      #region ' Copy '

      /// <summary>
      /// Assigns the fields directly, not through the setters, so these three fields do not set
      /// isDirty here. A source of another type copies only the base part.
      /// </summary>
      public override void Copy(BaseModel baseModel)
      {
         base.Copy(baseModel);

         SnmpTrapMonitorModel nm = baseModel as SnmpTrapMonitorModel;
         if (nm != null)
         {
            // From SnmpTrapMonitorModel.
            oid = nm.oid;
            name = nm.name;
            recurse = nm.recurse;
         }
      }

      #endregion

      #region ' Defaults ' 

      /// <summary>
      /// Uses the setters, so isDirty is set whenever a value changes, for example when oid goes
      /// from null to an empty string.
      /// </summary>
      private void SetDefaultValues()
      {
         Oid = String.Empty;
         Name = String.Empty;
         Recurse = true;
      }

      #endregion

      #region \ Properties \

      public string CollectionKey
      {
         get { return Resources.SNMP_TRAP_OID; }
      }

      private string oid;
      public string Oid
      {
         get { return oid; }
         set
         {
            if (oid != value)
            {
               oid = value;
               isDirty = true;
            }
         }
      }

      /// <summary>
      /// A null or empty name is replaced by oid when the model is written out.
      /// </summary>
      private string name;
      public string Name
      {
         get { return name; }
         set
         {
            if (name != value)
            {
               name = value;
               isDirty = true;
            }
         }
      }

      /// <summary>
      /// Only stored, copied, serialized and compared here; no code in this class reads it for any
      /// other purpose.
      /// </summary>
      private bool recurse;
      public bool Recurse
      {
         get { return recurse; }
         set
         {
            if (recurse != value)
            {
               recurse = value;
               isDirty = true;
            }
         }
      }

      #endregion

      #region \ Serialize \

      public override void SerializeIn(BinaryReader br)
      {
         base.SerializeIn(br);

         // Must be read right after the base fields, in the same order that SerializeOut writes
         // them.
         int version = br.ReadByte();

         if (version != VERSION_0)
         {
            throw new VersionException(this, version);
         }

         oid = br.ReadString();
         name = br.ReadString();
         recurse = br.ReadBoolean();
      }

      public override void SerializeOut(BinaryWriter bw)
      {
         base.SerializeOut(bw);

         bw.Write(VERSION_0);
         bw.WriteString(oid);

         // This changes the model while saving and does not set isDirty. For example, oid "X" with
         // an empty name writes "X" twice, and Name then reads "X".
         if (String.IsNullOrEmpty(name))
         {
            name = oid;
         }

         bw.WriteString(name);
         bw.Write(recurse);
      }

      #endregion


      #region ' IDataErrorInfo Members '

      /// <summary>
      /// This is the IDataErrorInfo lookup. Only "Oid" is checked; every other column name returns
      /// null, which means no error.
      /// </summary>
      public override string this[string columnName]
      {
         get
         {
            if (columnName == "Oid")
            {
               return ValidateOid();
            }

            return null;
         }
      }

      #endregion

      #region ' Validation '

      /// <summary>
      /// Only null and the empty string fail; an OID made of spaces passes.
      /// </summary>
      public bool IsOidValid()
      {
         return !String.IsNullOrEmpty(oid);
      }

      private string ValidateOid()
      {
         if (IsOidValid())
         {
            return null;
         }

         return Resources.VALIDATION_ERROR_OID;
      }

      #endregion

      /// <summary>
      /// Compares oid, name and recurse only, with ordinal string equality; none of the base
      /// model's state takes part.
      /// </summary>
      public override bool Equals(object obj)
      {
         if (this == obj)
            return true;
         var other = obj as SnmpTrapMonitorModel;
         if (other == null)
            return false;
         return (
            oid == other.oid &&
            name == other.name &&
            recurse == other.recurse        
            );
      }
      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

            /// <summary>
            /// For example, a Name of "Core" gives the display type followed by " (Core)"; an empty
            /// Name leaves "()" after it.
            /// </summary>
            public override string GenerateNameFromValues()
      {
         return String.Format("{0} ({1})", DisplayType, Name);
      }
   }
}
