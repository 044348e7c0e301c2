/*
 * Holds the settings of one user monitor template type whose result type is Monitor: the id of a
 * directory service, user filters, and two triggers, each an enable flag paired with a
 * FilterModel. New instances get Generic filters of the Complex sub-type, and copies and binary
 * loads fill all six type-specific fields. SerializeOut and SerializeIn handle those fields in one
 * fixed order, after the base fields and a version byte. GetProperties merges the property names
 * used by the enabled trigger filters. IsDirty combines the local flag with the filter sub-models,
 * while validation and directory service reference handling rest on the single id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using XPlatformShared;

namespace ServerManagerLibrary
{
   [Serializable]
   public class ADUserMonitorModel : BaseTemplateTypeModel, IKeyMonitorModel, 
      IDirectoryServiceAssignment, IAssignment<DirectoryServiceModel>
   {
      /// <summary>
      /// Declared as byte so bw.Write picks the one-byte overload, which matches br.ReadByte in
      /// SerializeIn; an int constant would write four bytes and misalign every later field.
      /// </summary>
      private const byte VERSION_0 = 0;

      /// <summary>
      /// Id of the assigned DirectoryServiceModel; 0 means none is assigned, which validation
      /// rejects and RemoveReferences writes.
      /// </summary>
      private uint directoryServiceId;
      /// <summary>
      /// The enable flags are independent of the filters: a disabled trigger keeps its filter,
      /// which is still copied, serialized and compared.
      /// </summary>
      private bool isTriggerEnabled;
      private bool isCriticalTriggerEnabled;
      public UserFiltersModel UserFiltersModel { get; private set; }
      /// <summary>
      /// The public setters do not touch isDirty; a replaced filter only shows up in IsDirty if the
      /// new object reports itself dirty.
      /// </summary>
      public FilterModel TriggerFilterModel { get; set; }
      public FilterModel CriticalTriggerFilterModel { get; set; }

      // **************************************************************
      // * REQUIRED variables and methods below for all template types
      //    Just update Type in the property
      public override TemplateTypes     Type          { get { return TemplateTypes.ADUserValueMonitor;  } }
      public override TemplateSubTypes  SubType       { get { return  TemplateSubTypes.ADUserValueMonitor; } }
      public override ResultTypes       ResultType         { get { return ResultTypes.Monitor; } }
      public override string            DisplayParentType  { get { return  DisplayType; } }
      public override string            DisplayType        { get { return  Resources.TEMPLATE_AD_VALUE_MONITOR;  } }
      public override string            Description        { get { return  Resources.TEMPLATE_AD_VALUE_MONITOR_DESC; } }
      public override bool   SupportsScan            { get { return true; } }
      public override bool   SupportsRealTime        { get { return false; } }
      public override bool   SupportsReportExecution { get { return true; } }
      public override bool   SupportsErrorRate       { get { return true; } }
      public override bool   SupportsWarningTrigger  { get { return true; } }
      public override bool   SupportsCriticalTrigger { get { return true; } }
      public override bool   SupportsTest            { get { return true; } }
      public override bool   AutoSelectLocalHost     { get { return true; } }


      //DO NOT CHANGE ANYTHING BELOW HERE, there are coding techniques that will 
      //prevent from the just working
      // * End of REQUIRED variables and methods below for all template types 
      // **************************************************************

      // **************************************************************
      // ***************************CONSTRUCTORS***********************
      // **************************************************************
      public ADUserMonitorModel()
      {
      }

      // This constructor is such that everything is inserted without checking dirty bits and monitors
      public ADUserMonitorModel(TemplateModel parent)
         : base(parent)
      {
         // Gives a new model non-null sub-models, so IsDirty, SerializeOut and GetProperties can
         // dereference them.
         SetDefaultValues();
      }

      public ADUserMonitorModel(TemplateModel parent, BinaryReader br)
         : base(parent, br)
      {
      }

      public ADUserMonitorModel(TemplateModel parent, ADUserMonitorModel model)
         : base(parent, model)
      {
         // Fills the type-specific fields from model through Copy, giving this instance its own
         // filter objects.
         Copy(model);
      }

      // ***************************************************************************
      // ***************************CONSTRUCTORS HELPERS****************************
      // ***************************************************************************

      public override void Copy(BaseModel baseModel)
      {
         // Base fields are copied first. When baseModel is another type, the as-cast yields null
         // and only the base fields are copied.
         base.Copy(baseModel);
         ADUserMonitorModel model = baseModel as ADUserMonitorModel;
         if (model != null)
         {
            // Template Type specific properties
            directoryServiceId             = model.directoryServiceId;
            // Each sub-model is rebuilt from the source's, so the two monitors do not share one
            // filter instance, while flags and id are plain value copies.
            UserFiltersModel               = new UserFiltersModel(model.UserFiltersModel);
            isTriggerEnabled               = model.isTriggerEnabled;
            TriggerFilterModel             = new FilterModel(model.TriggerFilterModel);
            isCriticalTriggerEnabled       = model.isCriticalTriggerEnabled;
            CriticalTriggerFilterModel     = new FilterModel(model.CriticalTriggerFilterModel);
         }
      }

      // For new models only, monitors are not assigned to the model
      // Some models have no defaults, but are needed to be declared with something
      private void SetDefaultValues()
      {
         UserFiltersModel = new UserFiltersModel();
         // Leaves the exclude list empty for a new monitor, whatever the UserFiltersModel
         // constructor put in it.
         UserFiltersModel.ExcludeUsers.Clear();

         // Both triggers start as Generic filters switched to the Complex sub-type. The as-cast
         // skips that switch if TypeModel is not a GenericFilterModel, leaving the type as
         // constructed.
         TriggerFilterModel = new FilterModel(FilterTypes.Generic);
         GenericFilterModel trigger = TriggerFilterModel.TypeModel as GenericFilterModel;
         if (trigger != null) trigger.Type = FilterSubTypes.Complex;

         CriticalTriggerFilterModel = new FilterModel(FilterTypes.Generic);
         GenericFilterModel critical = CriticalTriggerFilterModel.TypeModel as GenericFilterModel;
         if (critical != null) critical.Type = FilterSubTypes.Complex;
      }

      #region Public Properties
      public uint DirectoryServiceId
      {
         get { return directoryServiceId; }
         set
         {
            // Only a real change marks the model dirty; the two flag setters below follow the same
            // rule.
            if (directoryServiceId != value)
            {
               directoryServiceId = value;
               isDirty = true;
            }
         }
      }

      public bool IsTriggerEnabled
      {
         get { return isTriggerEnabled; }
         set
         {
            if (isTriggerEnabled != value)
            {
               isTriggerEnabled = value;
               isDirty = true;
            }
         }
      }

      public bool IsCriticalTriggerEnabled
      {
         get { return isCriticalTriggerEnabled; }
         set
         {
            if (isCriticalTriggerEnabled != value)
            {
               isCriticalTriggerEnabled = value;
               isDirty = true;
            }
         }
      }

      /// <summary>
      /// This monitor supports a datamart.  As such we need to provide this method so
      /// the datamart is built properly
      /// </summary>
      /// <returns></returns>
      public List<String> GetProperties()
      {
         // A disabled trigger contributes nothing, even if its filter holds conditions.
         List<string> triggers  = null;
         if (isTriggerEnabled)
         {
            triggers = TriggerFilterModel.GetProperties();
         }
         List<string> warnings = null;

         if (isCriticalTriggerEnabled)
         {
            warnings = CriticalTriggerFilterModel.GetProperties();
         }

         // Returns null, not an empty list, when neither trigger is enabled or when both enabled
         // filters give null.
         if ((triggers == null) && (warnings == null)) return null;
         // If only the critical list exists, it is returned as given, without the Union pass, so
         // any repeats inside it remain.
         if (triggers == null) return warnings;
         // If only the trigger list exists, it is returned as is. Otherwise the Union below drops
         // repeats and keeps first-seen order; for example, trigger [A, B] and critical [B, C]
         // give [A, B, C].
         if (warnings == null) return triggers;
         // Remove Duplicates
         return triggers.Union(warnings).ToList();

      }

      public override bool IsDirty
      {
         get
         {
            // Returns true if the base state or any of the three sub-models reports a change, so
            // edits made directly on a filter count without touching this model's flag.
            if (base.IsDirty) return true;

            if (UserFiltersModel.IsDirty)               return true;
            if (TriggerFilterModel.IsDirty)             return true;
            if (CriticalTriggerFilterModel.IsDirty)     return true;
            return false;
         }
         set
         {
            // The value is always passed to the base, including true, while sub-model flags are
            // only ever cleared here, never set.
            base.IsDirty = value;

            if (value == false)
            {
               // Property specific
               UserFiltersModel.IsDirty               = false;
               TriggerFilterModel.IsDirty             = false;
               CriticalTriggerFilterModel.IsDirty     = false;
            }
         }
      }

      /// <summary>
      /// Does this model provide a key for objects it collects?
      /// For example ProcessKey = KeyName would seem logical
      /// This property would return Process
      /// </summary>
      public string CollectionKey
      {
         get { return Resources.USER; }
      }
      #endregion

      #region Serializer support
       
      public override void SerializeIn(BinaryReader br)
      {
         // Base fields come first, mirroring SerializeOut, so the reader is left at this type's
         // version byte.
         base.SerializeIn(br);

         int version = br.ReadByte();

         if (version != VERSION_0)
         {
            // Any version byte other than 0 stops the load with a VersionException before the
            // type-specific fields are read.
            throw new VersionException(this, version);
         }

         // Template Type specific properties
         directoryServiceId             = br.ReadUInt32();
         // Order (id, user filters, trigger flag and filter, critical flag and filter) must match
         // SerializeOut, with each flag read just before its own filter.
         UserFiltersModel               = new UserFiltersModel(br);
         isTriggerEnabled               = br.ReadBoolean();
         TriggerFilterModel             = new FilterModel(br);
         isCriticalTriggerEnabled       = br.ReadBoolean();
         CriticalTriggerFilterModel     = new FilterModel(br);
      }

      public override void SerializeOut(BinaryWriter bw)
      {
         base.SerializeOut(bw);

         bw.Write(VERSION_0);

         // Template Type specific properties
         bw.Write(directoryServiceId);
         UserFiltersModel.SerializeOut(bw);
         // Each flag is written as a one-byte boolean, and its filter follows whether or not the
         // trigger is enabled.
         bw.Write(isTriggerEnabled);
         TriggerFilterModel.SerializeOut(bw);
         bw.Write(isCriticalTriggerEnabled);
         CriticalTriggerFilterModel.SerializeOut(bw);
      }
      #endregion


      #region Validation

      /// <summary>
      /// Only DirectoryServiceId is checked, and the trigger filters are not validated here; every
      /// other name returns null.
      /// </summary>
      public override string this[string columnName]
      {
         get
         {
            if (columnName == "DirectoryServiceId")    { return ValidateDirectoryServiceModelId(); }
            return null;
         }
      }
      #region DirectoryServiceId

      public bool IsDirectoryServiceModelIdValid()
      {
         // Zero is the unassigned value, so any non-zero id passes.
         return directoryServiceId != 0;
      }
      private string ValidateDirectoryServiceModelId()
      {
         if (IsDirectoryServiceModelIdValid()) { return null; }
         return Resources.VALIDATION_DS_PATH;
      }
      #endregion
      #endregion

      // ***************************************************************************
      // ***************************ASSIGNMENT**************************************
      // ***************************************************************************

      // *********************************************************************************
      // ***********************SPECIFIC ASSIGNMENT INTERFACES********************************
      // *********************************************************************************
      #region IAssignment
      public override IEnumerable<uint> GetReferencedDirectoryServiceIds()
      {
         // Yields exactly one id, including 0 when nothing is assigned.
         yield return directoryServiceId;
      }

      public override void ReplaceReferencedDirectoryServiceIds(Dictionary<uint, DirectoryServiceModel> kvps)
      {
         // Maps an old id to the Id of its replacement model; for example, key 5 mapped to a model
         // with Id 12 turns 5 into 12. Unlisted ids are kept, and isDirty is not raised because
         // the field is written directly.
         if (kvps.ContainsKey(directoryServiceId))
            directoryServiceId = kvps[directoryServiceId].Id;
      }

      public override bool References(DirectoryServiceModel model)
      {
         return (directoryServiceId == model.Id);
      }

      public override void RemoveReferences(DirectoryServiceModel model)
      {
         // Goes through the property setter, so clearing a matching id to 0 marks the model dirty.
         if (DirectoryServiceId == model.Id) DirectoryServiceId = 0;
      }
      #endregion



      public override bool Equals(object obj)
      {
         // Equality covers the id, user filters, both flags and both trigger filters; base-class
         // state is not compared.
         if (ReferenceEquals(this, obj)) return true;
         var rhs = obj as ADUserMonitorModel;
         if (ReferenceEquals(rhs, null)) return false;

         if (directoryServiceId != rhs.directoryServiceId) return false;
         if (!UserFiltersModel.Equals(rhs.UserFiltersModel)) return false;
         if (isTriggerEnabled != rhs.isTriggerEnabled) return false;
         // Two null filters count as equal, and one null with one non-null as different. Two
         // present filters are compared with IsEquivalent rather than Equals.
         if ((TriggerFilterModel == null) && (rhs.TriggerFilterModel != null)) return false;
         if ((TriggerFilterModel != null) && (rhs.TriggerFilterModel == null)) return false;
         if ((TriggerFilterModel != null) && (rhs.TriggerFilterModel != null) &&
            !TriggerFilterModel.IsEquivalent(rhs.TriggerFilterModel)) return false;

         if (isCriticalTriggerEnabled != rhs.isCriticalTriggerEnabled) return false;
         if ((CriticalTriggerFilterModel == null) && (rhs.CriticalTriggerFilterModel != null)) return false;
         if ((CriticalTriggerFilterModel != null) && (rhs.CriticalTriggerFilterModel == null)) return false;
         if ((CriticalTriggerFilterModel != null) && (rhs.CriticalTriggerFilterModel != null) &&
            !CriticalTriggerFilterModel.IsEquivalent(rhs.CriticalTriggerFilterModel)) return false;

         return true;
      }

      // overriding Equals() requires overriding GetHashCode() 
      public override int GetHashCode() { return base.GetHashCode(); }
   }
}
