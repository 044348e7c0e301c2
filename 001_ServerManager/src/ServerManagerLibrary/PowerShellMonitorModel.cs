/*
 * Holds the settings of a PowerShell monitor template: a script path, its command-line arguments,
 * a columns model, a warning and a critical filter, and two hide flags, plus fixed answers to the
 * capability questions the base type asks. A new template gets its defaults from the parent
 * constructor, a clone is filled through Copy, and a stored one is rebuilt by SerializeIn, which
 * must read fields in exactly the order SerializeOut writes them. Property setters raise the
 * shared isDirty flag only on a real change, and IsDirty also asks the three sub-models.
 * Validation and the generated display name both depend on the file name being non-empty.
 */
namespace ServerManagerLibrary
{
   #region Using Directives

   using System;
   using System.IO;
   using XPlatformShared.Data;

   #endregion Using Directives

   [Serializable]
   public class PowerShellMonitorModel : BaseTemplateTypeModel
   {
      #region Fields

      /// <summary>
      /// These are the stream format markers. Version 0 records carry no arguments string and
      /// version 1 records do; SerializeOut always writes version 1, so every record it produces
      /// reads back with arguments present.
      /// </summary>
      private const byte VERSION_0 = 0x00;
      private const byte VERSION_1 = 0x01;

      /// <summary>
      /// Script path; IsFileNameValid requires it to be non-empty, and GenerateNameFromValues keeps
      /// only its last path segment.
      /// </summary>
      private string fileName;

      /// <summary>
      /// Receives its default only in SetDefaultValues; reading a version 0 record leaves it
      /// untouched.
      /// </summary>
      private string arguments;

      private bool hideInformation;

      private bool hideTriggers;

      #endregion Fields

      #region Properties

      public override TemplateTypes Type
      {
         get { return TemplateTypes.PowerShell; }
      }

      public override TemplateSubTypes SubType
      {
         get { return TemplateSubTypes.PowerShell; }
      }

      public override ResultTypes ResultType
      {
         get { return ResultTypes.Monitor; }
      }

      /// <summary>
      /// Returns DisplayType, so the parent label and the own label are the same resource string.
      /// </summary>
      public override String DisplayParentType
      {
         get { return DisplayType; }
      }

      public override String DisplayType
      {
         get { return Resources.TEMPLATE_POWERSHELL; }
      }

      public override String Description
      {
         get { return Resources.TEMPLATE_POWERSHELL_DESC; }
      }

      /// <summary>
      /// Scan, warning and critical triggers and test are reported as supported; real time, report
      /// execution and error rate are not.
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
         get { return false; }
      }

      public override Boolean SupportsErrorRate
      {
         get { return false; }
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
         get { return false; }
      }

      /// <summary>
      /// Gets the columns model.
      /// </summary>
      public ColumnsModel ColumnsModel { get; private set; }

      #endregion Properties

      #region ISummaryReportOptions Members

      /// <summary>
      /// Returns the very ColumnsModel instance held here, so edits made through it show up in
      /// IsDirty.
      /// </summary>
      public override ColumnsModel GetColumnsModel()
      {
         return ColumnsModel;
      }

      #endregion ISummaryReportOptions Members

      #region Filter Properties

      public FilterEnabledModel WarningFilterModel { get; private set; }

      public FilterEnabledModel CriticalFilterModel { get; private set; }

      #endregion Filter Properties

      #region Constructors

      /// <summary>
      /// ColumnsModel and both filters are assigned only in SetDefaultValues, Copy and SerializeIn,
      /// while IsDirty, SerializeOut and Equals dereference them without a null check.
      /// </summary>
      public PowerShellMonitorModel() : base() { }

      public PowerShellMonitorModel(TemplateModel parent)
         : base(parent)
      {
         // Runs after the base constructor and gives a new template default arguments, an empty
         // columns model and two Generic filters.
         SetDefaultValues();
      }

      public PowerShellMonitorModel(TemplateModel parent, BinaryReader br)
         : base(parent, br)
      {
      }

      public PowerShellMonitorModel(TemplateModel parent, PowerShellMonitorModel model)
         : base(parent, model)
      {
         Copy(model);
      }

      public override void Copy(BaseModel baseModel)
      {
         // The base part is always copied; the fields declared here are copied only when the
         // source is a PowerShellMonitorModel, and for any other type they keep their values.
         base.Copy(baseModel);

         PowerShellMonitorModel ps = baseModel as PowerShellMonitorModel;
         if (ps != null)
         {
            this.fileName = ps.fileName;
            this.arguments = ps.arguments;
            // The columns model and filters are rebuilt as new instances from the source's, so
            // this object never holds the same sub-model objects as the source.
            this.ColumnsModel = new ColumnsModel(ps.ColumnsModel);
            WarningFilterModel = new FilterEnabledModel(ps.WarningFilterModel);
            CriticalFilterModel = new FilterEnabledModel(ps.CriticalFilterModel);
            this.hideInformation = ps.hideInformation;
            this.hideTriggers = ps.hideTriggers;
         }
      }

      #endregion Constructors

      #region Initialization

      private void SetDefaultValues()
      {
         // fileName is left null here, so a fresh template fails IsFileNameValid until a path is
         // set.
         this.arguments = "-ExecutionPolicy Unrestricted";
         ColumnsModel = new ColumnsModel();
         this.WarningFilterModel = new FilterEnabledModel(FilterTypes.Generic);
         this.CriticalFilterModel = new FilterEnabledModel(FilterTypes.Generic);
      }

      #endregion Initialization

      #region Public Properties

      public String FileName
      {
         get { return this.fileName; }

         set
         {
            // Strings compare by value, so assigning an equal path leaves isDirty unchanged.
            if (this.fileName != value)
            {
               this.fileName = value;
               this.isDirty = true;
            }
         }
      }

      public String Arguments
      {
         get { return this.arguments; }

         set
         {
            if (this.arguments != value)
            {
               this.arguments = value;
               this.isDirty = true;
            }
         }
      }

      public Boolean HideInformation
      {
         get { return this.hideInformation; }

         set
         {
            if (this.hideInformation != value)
            {
               this.hideInformation = value;
               this.isDirty = true;
            }
         }
      }

      public Boolean HideTriggers
      {
         get { return this.hideTriggers; }

         set
         {
            if (this.hideTriggers != value)
            {
               this.hideTriggers = value;
               this.isDirty = true;
            }
         }
      }

      #endregion

      #region IDirty Members

      public override Boolean IsDirty
      {
         get
         {
            // True when the base or any of the three sub-models reports dirty.
            if (base.IsDirty)
               return true;

            if (this.ColumnsModel.IsDirty)
               return true;

            if (this.WarningFilterModel.IsDirty)
               return true;

            if (this.CriticalFilterModel.IsDirty)
               return true;

            return false;
         }
         set
         {
            // The value always reaches the base, but only false is pushed down: false clears all
            // four flags, while true marks just the base.
            base.IsDirty = value;
            if (!value)
            {
               this.ColumnsModel.IsDirty = false;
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

         // Only versions 0 and 1 are accepted; any other byte throws VersionException.
         var version = br.ReadByte();
         if (version < VERSION_0 || version > VERSION_1)
            throw new VersionException(this, version);

         fileName = br.ReadString();
         // Only version 1 records contain the arguments string; for version 0 the field keeps its
         // current value.
         if (version > VERSION_0)
         {
            this.arguments = br.ReadString();
         }
         this.ColumnsModel = new ColumnsModel(br);
         WarningFilterModel = new FilterEnabledModel(br);
         CriticalFilterModel = new FilterEnabledModel(br);
         this.hideInformation = br.ReadBoolean();
         this.hideTriggers = br.ReadBoolean();
      }

      public override void SerializeOut(BinaryWriter bw)
      {
         // Writes the base part, then version 1 and every field in the order SerializeIn reads
         // them back.
         base.SerializeOut(bw);

         bw.Write(VERSION_1);
         bw.WriteString(fileName);
         bw.WriteString(arguments);
         ColumnsModel.SerializeOut(bw);
         WarningFilterModel.SerializeOut(bw);
         CriticalFilterModel.SerializeOut(bw);
         bw.Write(hideInformation);
         bw.Write(hideTriggers);
      }

      #endregion Serialization support

      #region IDataErrorInfo Members

      public override String this[String columnName]
      {
         get
         {
            // Only "FileName" is checked; null for every other name means no error.
            if (columnName == "FileName")
               return ValidateFileName();
            else
               return null;
         }
      }

      #endregion IDataErrorInfo Members

      #region Validation functions

      public String ValidateFileName()
      {
         if (!IsFileNameValid())
            return Resources.VALIDATION_ERROR_COMMAND;

         return null;
      }

      public Boolean IsFileNameValid()
      {
         // Checks only for null or empty, not whether the path exists.
         if (String.IsNullOrEmpty(fileName))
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
         PowerShellMonitorModel m = obj as PowerShellMonitorModel;
         // Equal only when the base part and every field declared here match, with the sub-models
         // compared through their own Equals.
         return m != null
            && base.Equals(obj)
            && fileName == m.fileName
            && arguments == m.arguments
            && ColumnsModel.Equals(m.ColumnsModel)
            && WarningFilterModel.Equals(m.WarningFilterModel)
            && CriticalFilterModel.Equals(m.CriticalFilterModel)
            && hideInformation == m.hideInformation
            && hideTriggers == m.hideTriggers;
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      public override String GenerateNameFromValues()
      {
         // FileInfo.Name keeps the last path segment, so "C:\Scripts\check.ps1" yields DisplayType
         // followed by " (check.ps1)". The FileInfo constructor throws for a null or empty path,
         // so this relies on IsFileNameValid holding.
         return DisplayType + " (" + new FileInfo(fileName).Name + ")";
      }
      #endregion Overrides
   }
}
