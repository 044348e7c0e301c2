using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.IO;

using Newtonsoft.Json;
using XPlatformShared.Data;
namespace ServerManagerLibrary
{
  /// <summary>
  /// Model representing data specific to a log backup template type
  /// </summary>
  [Serializable]
  public class LogBackupModel : BaseTemplateLogCollectionModel
  {
    #region Properties
    #region Base Properties

    /// <summary>
    /// type of this template model
    /// </summary>
    public override TemplateTypes Type { get { return TemplateTypes.LogBackup; } }

    /// <summary>
    /// type for parent type of template for display
    /// </summary>
    public override string DisplayParentType { get { return Resources.TEMPLATE_LOG_BACKUP; } }

    /// <summary>
    /// description for this model
    /// </summary>
    public override string Description { get { return Resources.TEMPLATE_LOG_BACKUP_DESC; } }

    /// <summary>
    /// template model supports scan monitor
    /// </summary>
    public override bool SupportsScan { get { return true; } }

    /// <summary>
    /// template model supports real time monitor
    /// </summary>
    public override bool SupportsRealTime { get { return false; } }

    /// <summary>
    /// template model supports report execution monitor
    /// </summary>
    public override bool SupportsReportExecution { get { return false; } }

    /// <summary>
    /// template model supports error rate monitor
    /// </summary>
    public override bool SupportsErrorRate { get { return false; } }

    /// <summary>
    /// template model supports warning trigger
    /// </summary>
    public override bool SupportsWarningTrigger { get { return false; } }

    /// <summary>
    /// template model supports critical trigger
    /// </summary>
    public override bool SupportsCriticalTrigger { get { return false; } }

    /// <summary>
    /// template supports test command
    /// </summary>
    public override bool SupportsTest { get { return true; } }

    /// <summary>
    /// for CBS whether or not local host is
    /// automatically included in list of hosts for new monitors
    /// created with this template
    /// </summary>
    public override bool AutoSelectLocalHost { get { return false; } }

    /// <summary>
    /// summary report data columns for this template type
    /// </summary>
    /// <returns></returns>
    public override IEnumerable<ColumnModel> SummaryReportOptions()
    {
      // The key column comes first, and only the path column passes the extra "LOG" argument and
      // the true flag.
      yield return new ColumnModel("KEY", DataTableDataTypes.STRING, false);
      yield return new ColumnModel("PATH", "LOG", DataTableDataTypes.STRING, true);
    }

    /// <summary>
    /// variable tags available for this model
    /// </summary>
    /// <returns></returns>
    public override IEnumerable<string> GetVariableTags()
    {
      // Tags are returned with their braces, in a fixed order.
      yield return "{KEY}";
      yield return "{MASK}";
      yield return "{LOG}";
      yield return "{FILENAME}";
    }

    #endregion
    #endregion

    #region Constructors


    /// <summary>
    /// create a new model of this log backup type
    /// </summary>
    public LogBackupModel() : base() { }

    /// <summary>
    /// create a new model of this log backup type
    /// from another log backup type
    /// </summary>
    /// <param name="parent"></param>
    public LogBackupModel(TemplateModel parent) : base(parent) { }

    /// <summary>
    /// Create a model of this type by reading from serialized byte array
    /// </summary>
    /// <param name="parent">TemplateModel</param>
    /// <param name="br">BinaryReader containing serialized byte array</param>
    public LogBackupModel(TemplateModel parent, BinaryReader br) : base(parent, br) { }

    /// <summary>
    /// Create a model of this type by copy constructor
    /// </summary>
    /// <param name="parent">TemplateModel</param>
    /// <param name="model">Model of this type to copy</param>
    public LogBackupModel(TemplateModel parent, LogBackupModel model) : base(parent, model) { }

    #endregion Constructors

    #region CBS Only

    /// <summary>
    /// clone constructor for specific type
    /// </summary>
    /// <param name="model">model to clone</param>
    public override void CreateTypeModel(BaseTemplateLogCollectionModel model)
    {
      // This switches on this model's own log type, not on the source model's, so the source's
      // TypeModel must already be of the matching backup class or the cast throws. Log types other
      // than EventLog and TextLog leave TypeModel unchanged.
      switch (logType)
      {
        case LogTypes.EventLog:
          TypeModel = new EventLogBackupModel(this, (EventLogBackupModel)model.TypeModel);
          break;
        case LogTypes.TextLog:
          TypeModel = new TextLogBackupModel(this, (TextLogBackupModel)model.TypeModel);
          break;
      }
    }

    /// <summary>
    /// create specific log type model from byte array
    /// </summary>
    /// <param name="br">BinaryReader object containing the byte array</param>
    /// <returns>the model created from the byte array</returns>
    public override BaseModel CreateTypeModel(BinaryReader br)
    {
      // LogType must be set before this is called, because it alone picks which class reads the
      // stream. Any other log type throws before anything is read.
      switch (this.LogType)
      {
        case LogTypes.EventLog:
          return new EventLogBackupModel(this, br);
        case LogTypes.TextLog:
          return new TextLogBackupModel(this, br);
        default:
          throw new NotImplementedException();
      }
    }

    #endregion

    /// <summary>
    /// display type name for this model
    /// </summary>
    public override string DisplayType
    {
      get
      {
        // Falls back to the general template name when no specific log type is set, so display
        // never throws.
        switch (LogType)
        {
          case LogTypes.EventLog:
            return Resources.EVENTLOG_BACKUP;
          case LogTypes.TextLog:
            return Resources.TEXTLOG_BACKUP;
          default:
            return Resources.TEMPLATE_LOG_BACKUP;
        }
      }
    }

    /// <summary>
    /// Type of log file to collect - CBS only
    /// </summary>
    public override LogTypes LogType
    {
      get
      {
        return logType;
      }

      set
      {
        // The type model is rebuilt only when the value actually changes. Setting the same log
        // type again keeps the current settings, while switching types replaces them with a fresh
        // default model.
        if (logType != value)
        {
          // The new value is stored before the switch, so an unsupported log type throws with
          // logType already changed and TypeModel still holding the previous type's model.
          logType = value;
          switch (logType)
          {
            case LogTypes.EventLog:
              this.TypeModel = new EventLogBackupModel(this);
              break;
            case LogTypes.TextLog:
              this.TypeModel = new TextLogBackupModel(this);
              break;
            default:
              throw new NotImplementedException();
          }
        }
      }
    }

    /// <summary>
    /// sub type of this template for UI support
    /// </summary>
    public override TemplateSubTypes SubType
    {
      get
      {
        switch (logType)
        {
          case LogTypes.EventLog:
            return TemplateSubTypes.EventLogBackup;
          case LogTypes.TextLog:
            return TemplateSubTypes.TextLogBackup;
          default:
            return TemplateSubTypes.None;
        }
      }
    }

    /// <summary>
    /// result type of the template for service monitor process
    /// </summary>
    public override ResultTypes ResultType
    {
      get
      {
        // Unlike DisplayType and SubType, which fall back to defaults, an unsupported log type
        // throws here. Event logs report as a key collection, while text logs have their own
        // result type.
        switch (this.logType)
        {
          case LogTypes.EventLog:
            return ResultTypes.KeyCollection;
          case LogTypes.TextLog:
            return ResultTypes.TextLogBackup;
          default:
            throw new NotImplementedException();
        }
      }
    }

    #region Object Override

    /// <summary>
    /// indicates whether this model object
    /// is equal to another model. check for all parameters
    /// </summary>
    /// <param name="obj">reference to another model of this type</param>
    /// <returns>true if models are exactly the same - false otherwise</returns>
    public override bool Equals(object obj)
    {
      if ((object)this == obj) return true;

      // Any LogBackupModel, including a derived one, can match. The field-by-field comparison,
      // including the type model, is left to the base class.
      return (obj is LogBackupModel) && base.Equals(obj);
    }

    /// <summary>
    /// Get hash code representing this model
    /// </summary>
    /// <returns>hash code of this model object</returns>
    public override int GetHashCode()
    {
      // Deferring to the base keeps equal models hashing alike, since Equals adds no fields of its
      // own.
      return base.GetHashCode();
    }

    #endregion Object Override
  }
}
