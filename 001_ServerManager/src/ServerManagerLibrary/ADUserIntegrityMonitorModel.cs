/*
 * Holds the settings of one user integrity monitor template type: the id of the directory service
 * it is bound to, its user filters, and the list of property names it collects, along with fixed
 * capability flags. New instances get empty defaults, and copies and binary loads fill the same
 * three fields. SerializeOut and SerializeIn must handle those fields in the same order, after the
 * base fields and a version byte. Edits through DirectoryServiceId raise the local dirty flag,
 * while IsDirty also reports changes made inside the filter and property sub-models. Validation,
 * directory service reference handling and equality all rest on these three fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared;

namespace ServerManagerLibrary
{
   [Serializable]
   public class ADUserIntegrityMonitorModel : BaseTemplateTypeModel, IKeyMonitorModel
   {
      /// <summary>
      /// Declared as byte so bw.Write picks the one-byte overload, which matches br.ReadByte in
      /// SerializeIn; an int constant would write four bytes and shift every later field in the
      /// stream.
      /// </summary>
      private const byte VERSION_0 = 0;

      /// <summary>
      /// Id of the assigned DirectoryServiceModel; 0 means none is assigned, which validation
      /// rejects and RemoveReferences writes.
      /// </summary>
      private uint directoryServiceId;
      public UserFiltersModel UserFiltersModel { get; private set; }
      public StringListModel Properties { get; private set; }

      // **************************************************************
      // * REQUIRED variables and methods below for all template types
      //    Just update Type in the property
      public override TemplateTypes Type { get { return TemplateTypes.ADUserIntegrityMonitor; } }
      public override TemplateSubTypes SubType { get { return TemplateSubTypes.ADUserIntegrityMonitor; } }
      public override ResultTypes      ResultType    { get { return ResultTypes.KeyCollection; } }
      public override string           DisplayParentType { get { return DisplayType; } }
      public override string           DisplayType   { get { return Resources.TEMPLATE_AD_USER_INTEGRITY_MONITOR; } }
      public override string           Description   { get { return Resources.TEMPLATE_AD_USER_INTEGRITY_MONITOR_DESC; }
      }
      public override bool   SupportsScan            { get { return true; } }
      public override bool   SupportsRealTime        { get { return false; } }
      public override bool   SupportsReportExecution { get { return true; } }
      public override bool   SupportsErrorRate       { get { return false; } }
      public override bool   SupportsWarningTrigger  { get { return true; } }
      public override bool   SupportsCriticalTrigger { get { return false; } }
      public override bool   SupportsTest            { get { return true; } }
      public override bool   AutoSelectLocalHost     { get { return true; } }


      //DO NOT CHANGE ANYTHING BELOW HERE, there are coding techniques that will 
      //prevent from the just working
      // * End of REQUIRED variables and methods below for all template types 
      // **************************************************************

      // **************************************************************
      // ***************************CONSTRUCTORS***********************
      // **************************************************************
      public ADUserIntegrityMonitorModel()
      {
      }

      // This constructor is such that everything is inserted without checking dirty bits and monitors
      public ADUserIntegrityMonitorModel(TemplateModel parent)
         : base(parent)
      {
         // Gives a new model non-null sub-models, so IsDirty, SerializeOut and Equals can
         // dereference them.
         SetDefaultValues();
      }

      public ADUserIntegrityMonitorModel(TemplateModel parent, BinaryReader br)
         : base(parent, br)
      {
      }

      public ADUserIntegrityMonitorModel(TemplateModel parent, ADUserIntegrityMonitorModel model)
         : base(parent, model)
      {
         // Fills the type-specific fields from model through Copy, giving this instance its own
         // filter and property list objects.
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
         ADUserIntegrityMonitorModel model = baseModel as ADUserIntegrityMonitorModel;
         if (model != null)
         {
            // Template Type specific properties
            directoryServiceId  = model.directoryServiceId;
            // New objects are built from the source's, so the two models do not share one filter
            // or property list instance.
            UserFiltersModel    = new UserFiltersModel(model.UserFiltersModel);
            Properties          = new StringListModel(model.Properties);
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
         Properties = new StringListModel();
      }

      #region Public Properties
      public uint DirectoryServiceId
      {
         get { return directoryServiceId; }
         set
         {
            // Only a real change marks the model dirty; assigning the same id leaves isDirty as it
            // was.
            if (directoryServiceId != value)
            {
               directoryServiceId = value;
               isDirty = true;
            }
         }
      }

      public override bool IsDirty
      {
         get
         {
            // Returns true if the base state or either sub-model reports a change, so edits made
            // directly on UserFiltersModel or Properties count without touching this model's own
            // flag.
            if (base.IsDirty) return true;

            if (UserFiltersModel.IsDirty) return true;
            if (Properties.IsDirty) return true;

            return false;
         }
         set
         {
            // Only clearing is acted on: setting true is ignored, and false resets the base and
            // both sub-models so the next read of IsDirty returns false.
            if (value == false)
            {
               base.IsDirty = false;

               // Property specific
               UserFiltersModel.IsDirty = false;
               Properties.IsDirty = false;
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
         directoryServiceId = br.ReadUInt32();
         // Read order (id as four bytes, then filters, then properties) must match the write order
         // in SerializeOut exactly.
         UserFiltersModel   = new UserFiltersModel(br);
         Properties         = new StringListModel(br);
      }

      public override void SerializeOut(BinaryWriter bw)
      {
         base.SerializeOut(bw);

         bw.Write(VERSION_0);

         // Template Type specific properties
         bw.Write(directoryServiceId);
         UserFiltersModel.SerializeOut(bw);
         Properties.SerializeOut(bw);
      }
      #endregion


      #region Validation

      /// <summary>
      /// Returns an error message for the named field, or null when it is valid; any name other
      /// than DirectoryServiceId and Properties gives null.
      /// </summary>
      public override string this[string columnName]
      {
         get
         {
            if (columnName == "DirectoryServiceId")    { return ValidateDirectoryServiceModelId(); }
            if (columnName == "Properties")            { return ValidateProperties();              }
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


      #region Attributes
      public bool IsPropertiesValid()
      {
         // At least one property name is required; an empty list returns VALIDATION_PROPERTIES.
         return Properties.Count > 0;
      }
      private string ValidateProperties()
      {
         if (IsPropertiesValid()) { return null; }
         return Resources.VALIDATION_PROPERTIES;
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
         // with Id 12 turns 5 into 12. Ids missing from the dictionary are kept. The field is
         // written directly, so isDirty is not raised.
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
         // Equality is decided by the id, the filters and the property list alone; base-class
         // state is not compared.
         if (ReferenceEquals(this, obj)) return true;
         var rhs = obj as ADUserIntegrityMonitorModel;
         if (ReferenceEquals(rhs, null)) return false;

         if (directoryServiceId != rhs.directoryServiceId) return false;
         if (!UserFiltersModel.Equals(rhs.UserFiltersModel)) return false;
         if (!Properties.Equals(rhs.Properties)) return false;

         return true;
      }

      // overriding Equals() requires overriding GetHashCode() 
      public override int GetHashCode() { return base.GetHashCode(); }


   }
}
