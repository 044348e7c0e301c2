/*
 * Holds the settings of a registry monitor template: a registry key string, an attribute model,
 * and warning and critical filters that start out numeric. New templates get their defaults in the
 * parent constructor, clones are filled through Copy, and stored ones are rebuilt by SerializeIn
 * in the same order SerializeOut writes. Setters mark the shared isDirty flag only on a real
 * change, and IsDirty also asks the attribute model and both filters. GetProperties merges the
 * property names the enabled filters need, and the key is split at its last backslash both for
 * Path and for the generated display name.
 */
namespace ServerManagerLibrary
{
   #region Using Directives

   using System;
   using System.Collections.Generic;
   using System.IO;
   using System.Linq;

   #endregion Using Directives

   [Serializable]
   public class RegistryMonitorModel : BaseTemplateTypeModel
   {
      #region Fields

      /// <summary>
      /// The only stream format; SerializeIn throws VersionException for any other version byte.
      /// </summary>
      private const byte VERSION_0 = 0x00;

      /// <summary>
      /// Full key path; Path keeps what comes before the last backslash and GenerateNameFromValues
      /// what comes after it.
      /// </summary>
      private String key;

      #endregion Fields

      #region Properties

      public override TemplateTypes Type
      {
         get { return TemplateTypes.RegistryMonitor; }
      }

      public override TemplateSubTypes SubType
      {
         get { return TemplateSubTypes.RegistryMonitor; }
      }

      public override ResultTypes ResultType
      {
         get { return ResultTypes.Monitor; }
      }

      public override String DisplayParentType
      {
         get { return DisplayType; }
      }

      public override String DisplayType
      {
         get { return Resources.TEMPLATE_REGISTRY_MONITOR_EX; }
      }

      public override String Description
      {
         get { return Resources.TEMPLATE_REGISTRY_MONITOR_DESC; }
      }

      /// <summary>
      /// Scan, report execution, error rate, both triggers and test are reported as supported; real
      /// time is not.
      /// </summary>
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

      public override Boolean UsesManagementScope
      {
         get { return true; }
      }

      /// <summary>
      /// Gets or sets the attribute model.
      /// </summary>
      public RegistryAttributeModel AttributeModel { get; set; }

      #endregion Properties

      #region Filter Properties

      public FilterEnabledModel WarningFilterModel { get; private set; }

      public FilterEnabledModel CriticalFilterModel { get; private set; }

      #endregion Filter Properties

      #region Constructors

      /// <summary>
      /// AttributeModel and both filters are assigned only in SetDefaultValues, Copy and
      /// SerializeIn, while IsDirty, SerializeOut and Equals use them without a null check.
      /// </summary>
      public RegistryMonitorModel() : base() { }

      public RegistryMonitorModel(TemplateModel parent)
         : base(parent)
      {
         SetDefaultValues();
      }

      public RegistryMonitorModel(TemplateModel parent, BinaryReader br)
         : base(parent, br)
      {
      }

      public RegistryMonitorModel(TemplateModel parent, RegistryMonitorModel model)
         : base(parent, model)
      {
         Copy(model);
      }

      public override void Copy(BaseModel baseModel)
      {
         // The base part is always copied; the key, attribute model and filters only when the
         // source is a RegistryMonitorModel, and the sub-models are rebuilt as new instances
         // rather than shared.
         base.Copy(baseModel);

         RegistryMonitorModel model = baseModel as RegistryMonitorModel;
         if (model != null)
         {
            this.key = model.key;
            this.AttributeModel = new RegistryAttributeModel(model.AttributeModel);

            WarningFilterModel = new FilterEnabledModel(model.WarningFilterModel);
            CriticalFilterModel = new FilterEnabledModel(model.CriticalFilterModel);
         }
      }

      #endregion Constructors

      #region Initialization

      private void SetDefaultValues()
      {
         // key stays null here, so a fresh template fails IsRegistryKeyValid and reading Path on
         // it would throw.
         AttributeModel = new RegistryAttributeModel();

         // Both filters start as Numeric; when the inner type model is a GenericFilterModel its
         // sub-type is switched to Complex, otherwise the cast yields null and the type model is
         // left as built.
         this.WarningFilterModel = new FilterEnabledModel(FilterTypes.Numeric);
         GenericFilterModel warningGenericFilterModel = WarningFilterModel.FilterModel.TypeModel as GenericFilterModel;
         if (warningGenericFilterModel != null)
         {
            warningGenericFilterModel.Type = FilterSubTypes.Complex;
         }

         this.CriticalFilterModel = new FilterEnabledModel(FilterTypes.Numeric);
         GenericFilterModel criticalGenericFilterModel = CriticalFilterModel.FilterModel.TypeModel as GenericFilterModel;
         if (criticalGenericFilterModel != null)
         {
            criticalGenericFilterModel.Type = FilterSubTypes.Complex;
         }
      }

      #endregion Initialization

      #region Public Properties

      public String Key
      {
         get { return this.key; }

         set
         {
            if (this.key != value)
            {
               this.key = value;
               this.isDirty = true;
            }
         }
      }

      public String Path
      {
         get
         {
            // For "HKEY_LOCAL_MACHINE\SOFTWARE\App" the last backslash sits before "App", giving
            // "HKEY_LOCAL_MACHINE\SOFTWARE"; a key without a backslash comes back whole, and a
            // null key throws NullReferenceException.
            var i = key.LastIndexOf("\\");
            return i > -1 ? key.Substring(0, i) : key;
         }
      }

      #endregion

      #region IDirty Members

      public override Boolean IsDirty
      {
         get
         {
            // True when the base, the attribute model or either filter reports dirty.
            if (base.IsDirty)
               return true;

            if (AttributeModel.IsDirty)
               return true;

            if (this.WarningFilterModel.IsDirty)
               return true;

            if (this.CriticalFilterModel.IsDirty)
               return true;

            return false;
         }
         set
         {
            // Only false is pushed down to the sub-models; true marks just the base.
            base.IsDirty = value;
            if (!value)
            {
               AttributeModel.IsDirty = false;

               this.WarningFilterModel.IsDirty = false;
               this.CriticalFilterModel.IsDirty = false;
            }
         }
      }

      #endregion IDirty Members

      #region Serialization support

      public override void SerializeIn(BinaryReader br)
      {
         base.SerializeIn(br);

         // Only version 0 is accepted; the key, attribute model and both filters then follow in
         // the order SerializeOut writes them.
         var version = br.ReadByte();
         if (version < VERSION_0 || version > VERSION_0)
            throw new VersionException(this, version);

         // parent and isdirty are taken care of already.
         key = br.ReadString();
         AttributeModel = new RegistryAttributeModel(br);

         WarningFilterModel = new FilterEnabledModel(br);
         CriticalFilterModel = new FilterEnabledModel(br);
      }

      public override void SerializeOut(BinaryWriter bw)
      {
         base.SerializeOut(bw);

         // Written in the order SerializeIn reads: version, key, attribute model, warning filter,
         // critical filter.
         bw.Write(VERSION_0);
         bw.WriteString(key);
         AttributeModel.SerializeOut(bw);

         WarningFilterModel.SerializeOut(bw);
         CriticalFilterModel.SerializeOut(bw);
      }

      #endregion Serialization support

      #region IDataErrorInfo Members

      public override String this[String columnName]
      {
         get
         {
            // Only "Key" is validated; null for any other name means no error.
            if (columnName == "Key")
               return ValidateKey();
            else
               return null;
         }
      }

      #endregion IDataErrorInfo Members

      #region Validation functions

      public String ValidateKey()
      {
         if (!IsRegistryKeyValid())
            return Resources.VALIDATION_ERROR_PATH;

         return null;
      }

      public Boolean IsRegistryKeyValid()
      {
         // Rejects only null or empty; the key's format is not checked.
         if (String.IsNullOrEmpty(key))
         {
            return false;
         }
         else
         {
            return true;
         }
      }

      #endregion Validation functions

      #region Overrides

      public override bool Equals(object obj)
      {
         // Identical references short-circuit to true.
         if (this == obj)
            return true;

         RegistryMonitorModel templateModel = obj as RegistryMonitorModel;
         // Compares only the key and the three sub-models; base.Equals is not consulted, so models
         // that differ only in their base part compare equal.
         return templateModel != null
                && key == templateModel.key
                && AttributeModel.Equals(templateModel.AttributeModel)
                && WarningFilterModel.Equals(templateModel.WarningFilterModel)
                && CriticalFilterModel.Equals(templateModel.CriticalFilterModel);
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      #endregion Overrides

      #region Public Members

      /// <summary>
      /// Gets the properties that are needed to trigger analysis.
      /// </summary>
      public List<String> GetProperties()
      {
         List<String> warningPropertyList = null;
         // A filter's property list is used only when the filter is enabled; an enabled filter
         // that returns null counts the same as a disabled one.
         if (WarningFilterModel.Enabled)
         {
            warningPropertyList = WarningFilterModel.FilterModel.GetProperties();
         }

         List<String> criticalPropertyList = null;
         if (CriticalFilterModel.Enabled)
         {
            criticalPropertyList = CriticalFilterModel.FilterModel.GetProperties();
         }

         if (warningPropertyList == null && criticalPropertyList == null)
         {
            // With neither list the result is null, not an empty list, so callers must check for
            // null.
            return null;
         }

         if (warningPropertyList == null)
         {
            // With just one list, that list is returned as is and no new list is built.
            return criticalPropertyList;
         }

         if (criticalPropertyList == null)
         {
            return warningPropertyList;
         }

         // Union drops duplicates with ordinal string equality and keeps warning entries first:
         // warning ["Value"] and critical ["Value", "Size"] give ["Value", "Size"].
         return warningPropertyList.Union(criticalPropertyList).ToList();
      }

      public override String GenerateNameFromValues()
      {
         if (String.IsNullOrEmpty(key))
         {
            // With no key, only the display type is used.
            return DisplayType;
         }
         else
         {
            // Key "SOFTWARE\App" with attribute Name "Version" yields DisplayType + "
            // (App\Version)"; key "App", having no backslash, is used whole and gives the same
            // text.
            var lastIndex = key.LastIndexOf('\\');
            if (lastIndex == -1)
            {
               return DisplayType + " (" + key + "\\" + AttributeModel.Name + ")";
            }
            else
            {
               return DisplayType + " (" + key.Substring(lastIndex + 1) + "\\" + AttributeModel.Name + ")";
            }
         }
      }

      #endregion Public Members
   }
}
