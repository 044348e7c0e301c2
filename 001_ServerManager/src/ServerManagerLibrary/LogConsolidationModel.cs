/*
 * Configures a log-consolidation template whose real settings live in an inner TypeModel, chosen
 * by LogType from event log, syslog, text/CSV/W3C or Graph audit log models. The LogType setter
 * and both CreateTypeModel overloads build that inner model. They also set supportsWarningTrigger,
 * so the warning capability always matches the model that was built. Capability flags, display
 * name, sub type and result type are all derived from the logType field through parallel switches,
 * so a new log type has to be added to each of them. Dependency and reference queries are
 * forwarded to the inner model's retention id lists or to its ITemplateReferencesModel
 * implementation.
 */
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Data;
namespace ServerManagerLibrary
{
    /// <summary>
    /// Marked serializable. The explicit persistence path is the BinaryReader constructor together
    /// with CreateTypeModel(BinaryReader).
    /// </summary>
    [System.Serializable]
    public class LogConsolidationModel : BaseTemplateLogCollectionModel
    {
        /// <summary>
        /// Backs SupportsWarningTrigger and starts false. Whenever an inner model is built for a
        /// known log type, it is set to true only for TextLog, CSV and W3C. The default branch of
        /// the LogType setter leaves it at its previous value.
        /// </summary>
        bool supportsWarningTrigger = false;

        public override TemplateTypes Type => TemplateTypes.LogConsolidation;

        public override string DisplayParentType => Resources.TEMPLATE_LOG_CONSOLIDATION;

        public override string Description => Resources.TEMPLATE_LOG_CONSOLIDATION_DESC;

        /// <summary>
        /// Fixed capabilities that do not depend on the log type: no report execution, error rate
        /// or critical trigger, while the recovery trigger and test are always offered.
        /// </summary>
        public override bool SupportsReportExecution => false;

        public override bool SupportsErrorRate => false;

        public override bool SupportsWarningTrigger => supportsWarningTrigger;

        public override bool SupportsCriticalTrigger => false;

        public override bool SupportsRecoveryTrigger => true;

        public override bool SupportsTest => true;

        /// <summary>
        /// Appends five consolidation columns after the base columns. Their keys are the ones
        /// GetCells checks, so renaming a key here without changing it there drops that column's
        /// values.
        /// </summary>
        public override IEnumerable<ColumnModel> SummaryReportOptions()
        {
            foreach (var columnModel in base.SummaryReportOptions())
                yield return columnModel;

            yield return new ColumnModel("DATE_RANGE", DataTableDataTypes.String, true);
            yield return new ColumnModel("DAYS", DataTableDataTypes.Int, true);
            yield return new ColumnModel("COUNT", DataTableDataTypes.Int, true);
            yield return new ColumnModel("DAILY_AVERAGE", DataTableDataTypes.Int, true);
            yield return new ColumnModel("COUNT_YESTERDAY", DataTableDataTypes.Int, true);
        }

        /// <summary>
        /// Yields the base cells first, then one metadata value for each consolidation column
        /// present in dt, in the same order SummaryReportOptions declares them. This keeps each
        /// value under its own column when a table holds only some of the columns. Values are read
        /// by resource-string metadata names, not by the column keys.
        /// </summary>
        public override IEnumerable<object> GetCells(DataTableEx dt, ResultModel rm)
        {
            foreach (object cell in base.GetCells(dt, rm))
                yield return cell;

            // Each check is independent. For example, a table holding only COUNT and DAYS gets the
            // DAYS value and then the COUNT value, and the other three are skipped.
            if (dt.GetColumnFromKey("DATE_RANGE") != null)
                yield return rm.GetMetaDataValue(Resources.DATE_RANGE);
            if (dt.GetColumnFromKey("DAYS") != null)
                yield return rm.GetMetaDataValue(Resources.DAYS);
            if (dt.GetColumnFromKey("COUNT") != null)
                yield return rm.GetMetaDataValue(Resources.COUNT);
            if (dt.GetColumnFromKey("DAILY_AVERAGE") != null)
                yield return rm.GetMetaDataValue(Resources.DAILY_AVERAGE);
            if (dt.GetColumnFromKey("COUNT_YESTERDAY") != null)
                yield return rm.GetMetaDataValue(Resources.COUNT_YESTERDAY);
        }

        public LogConsolidationModel() : base() { }
        public LogConsolidationModel(TemplateModel parent) : base(parent) { }
        public LogConsolidationModel(TemplateModel parent, BinaryReader br) : base(parent, br) { }
        public LogConsolidationModel(TemplateModel parent, LogConsolidationModel model) : base(parent, model)
        { }

        /// <summary>
        /// Copy path that switches on this object's logType field, not on the source's. The
        /// source's TypeModel is cast to the matching class, so a source of a different log type
        /// throws InvalidCastException. An unrecognised log type leaves TypeModel and
        /// supportsWarningTrigger untouched.
        /// </summary>
        public override void CreateTypeModel(BaseTemplateLogCollectionModel model)
        {
            switch(logType)
            {
                case LogTypes.EventLog:
                    supportsWarningTrigger = false;
                    TypeModel = new EventLogConsolidationModel((EventLogConsolidationModel)model.TypeModel);
                    break;
                case LogTypes.Syslog:
                    supportsWarningTrigger = false;
                    TypeModel = new SyslogConsolidationModel((SyslogConsolidationModel)model.TypeModel);
                    break;
                case LogTypes.TextLog:
                case LogTypes.CSV:
                case LogTypes.W3C:
                    supportsWarningTrigger = true;
                    TypeModel = new TextLogConsolidationModel((TextLogConsolidationModel)model.TypeModel);
                    break;
                case LogTypes.GraphAuditLog:
                    supportsWarningTrigger = false;
                    TypeModel = new GraphAuditLogConsolidationModel((GraphAuditLogConsolidationModel)model.TypeModel);
                    break;
            }
        }

        /// <summary>
        /// Deserialization path. LogType must already hold the stored type so the matching inner
        /// model reads the next bytes from br. For an unrecognised type it reads nothing, returns
        /// null and leaves supportsWarningTrigger unchanged.
        /// </summary>
        public override BaseModel CreateTypeModel(BinaryReader br)
        {
            switch(LogType)
            {
                case LogTypes.EventLog:
                    supportsWarningTrigger = false;
                    return new EventLogConsolidationModel(br);
                case LogTypes.Syslog:
                    supportsWarningTrigger = false;
                    return new SyslogConsolidationModel(br);
                case LogTypes.TextLog:
                case LogTypes.CSV:
                case LogTypes.W3C:
                    supportsWarningTrigger = true;
                    return new TextLogConsolidationModel(br);
                case LogTypes.GraphAuditLog:
                    supportsWarningTrigger = false;
                    return new GraphAuditLogConsolidationModel(br);

            }
            return null;
        }

        /// <summary>
        /// Only syslog consolidation has no error schedule. Every other value, including an
        /// unrecognised one, reports true.
        /// </summary>
        public override bool SupportsErrorSchedule
        {
            get
            {
                if(LogType == LogTypes.Syslog)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Each known log type has its own caption. Anything else falls back to the generic
        /// consolidation caption also used for DisplayParentType.
        /// </summary>
        public override string DisplayType
        {
            get
            {
                switch(LogType)
                {
                    case LogTypes.EventLog:
                        return Resources.EVENTLOG_CONSOLIDATION;
                    case LogTypes.Syslog:
                        return Resources.SYSLOG_CONSOLIDATION;
                    case LogTypes.TextLog:
                        return Resources.TEXTLOG_CONSOLIDATION;
                    case LogTypes.CSV:
                        return Resources.TEMPLATE_CSV_CONSOLIDATION;
                    case LogTypes.W3C:
                        return Resources.TEMPLATE_W3C_CONSOLIDATION;
                    case LogTypes.GraphAuditLog:
                        return Resources.GRAPH_AUDIT_LOG_CONSOLIDATION;
                }
                return Resources.TEMPLATE_LOG_CONSOLIDATION;
            }
        }

        /// <summary>
        /// Assigning the current value does nothing, so the existing inner model and its
        /// configuration survive. Any real change discards them and installs a fresh default model
        /// for the new type.
        /// </summary>
        public override LogTypes LogType
        {
            get => logType;
            set
            {
                if(logType != value)
                {
                    logType = value;
                    // The case list mirrors CreateTypeModel. TextLog, CSV and W3C share
                    // TextLogConsolidationModel and are the only types with a warning trigger.
                    switch(logType)
                    {
                        case LogTypes.EventLog:
                            supportsWarningTrigger = false;
                            TypeModel = new EventLogConsolidationModel();
                        break;
                        case LogTypes.Syslog:
                            supportsWarningTrigger = false;
                            TypeModel = new SyslogConsolidationModel();
                        break;
                        case LogTypes.TextLog:
                        case LogTypes.CSV:
                        case LogTypes.W3C:
                            supportsWarningTrigger = true;
                            TypeModel = new TextLogConsolidationModel();
                        break;
                        case LogTypes.GraphAuditLog:
                            supportsWarningTrigger = false;
                            TypeModel = new GraphAuditLogConsolidationModel();
                        break;
                        default:
                            // An unknown type clears TypeModel, but supportsWarningTrigger keeps
                            // whatever the previous type set.
                            TypeModel = null;
                        break;
                    }
                }
            }
        }

        public override TemplateSubTypes SubType
        {
            get
            {
                // Unlike the inner model and the result type, CSV and W3C each get their own sub
                // type here, separate from TextLog.
                switch(logType)
                {
                    case LogTypes.EventLog:
                        return TemplateSubTypes.EventLogConsolidation;
                    case LogTypes.Syslog:
                        return TemplateSubTypes.SyslogConsolidation;
                    case LogTypes.TextLog:
                        return TemplateSubTypes.TextLogConsolidation;
                    case LogTypes.CSV:
                        return TemplateSubTypes.CsvConsolidation;
                    case LogTypes.W3C:
                        return TemplateSubTypes.W3CConsolidation;
                    case LogTypes.GraphAuditLog:
                        return TemplateSubTypes.GraphAuditLogConsolidation;
                    default:
                        return TemplateSubTypes.None;
                }
            }
        }

        public override bool SupportsScan
        {
            get
            {
                // Only syslog cannot be scanned. Combined with SupportsRealTime, syslog is
                // real-time only, event log and Graph audit log are scan only, and text, CSV and
                // W3C support both.
                switch(logType)
                {
                    case LogTypes.EventLog:
                        return true;
                    case LogTypes.Syslog:
                        return false;
                    case LogTypes.TextLog:
                    case LogTypes.CSV:
                    case LogTypes.W3C:
                        return true;
                    case LogTypes.GraphAuditLog:
                        return true;
                    default:
                        return true;
                }
            }
        }

        public override bool SupportsRealTime
        {
            get
            {
                // Event log and Graph audit log have no real-time mode. Unknown types default to
                // true, as in SupportsScan.
                switch(logType)
                {
                    case LogTypes.EventLog:
                        return false;
                    case LogTypes.Syslog:
                        return true;
                    case LogTypes.TextLog:
                    case LogTypes.CSV:
                    case LogTypes.W3C:
                        return true;
                    case LogTypes.GraphAuditLog:
                        return false;
                    default:
                        return true;
                }
            }
        }
        public override ResultTypes ResultType
        {
            get
            {
                // All three text-style types share the TextLogMonitor result type, and Graph audit
                // logs use GraphAuditLogMonitor. An unset or unknown type throws
                // NotSupportedException, so callers must have assigned a supported LogType before
                // reading this.
                switch(logType)
                {
                    case LogTypes.EventLog:
                        return ResultTypes.EventLogConsolidation;
                    case LogTypes.Syslog:
                        return ResultTypes.SyslogConsolidation;
                    case LogTypes.TextLog:
                    case LogTypes.CSV:
                    case LogTypes.W3C:
                        return ResultTypes.TextLogMonitor;
                    case LogTypes.GraphAuditLog:
                        return ResultTypes.GraphAuditLogMonitor;
                    default:
                        throw new System.NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Iterator that collects retention template ids from every item model of the inner model.
        /// Duplicates across item models are dropped, and the order of first appearance is kept.
        /// For example, items holding {3, 5} and {5, 7} yield 3, 5, 7. The values are typed uint?
        /// but never null. If TypeModel is not the class expected for LogType, nothing is yielded.
        /// </summary>
        public override IEnumerable<uint?> GetDependentTemplateModelIds()
        {
            List<uint> ids = null;
            switch(LogType)
            {
                case LogTypes.EventLog:
                    if(TypeModel is EventLogConsolidationModel model)
                    {
                        foreach(var itemModel in model.ItemModels)
                        {
                            foreach(var id in itemModel.RetentionIds.Ids)
                            {
                                // The list is created only when the first id is found, so the null
                                // check below skips the output loop when no item has any ids.
                                if(ids == null)
                                    ids = new List<uint>();
                                // Contains is a linear scan, which keeps the output in order of
                                // first appearance at the cost of quadratic time for long id
                                // lists.
                                if(!ids.Contains(id))
                                    ids.Add(id);
                            }
                        }
                        if(ids != null)
                        {
                            foreach(var id in ids)
                                yield return id;
                        }
                    }
                    break;
                case LogTypes.TextLog:
                case LogTypes.CSV:
                case LogTypes.W3C:
                    if(TypeModel is TextLogConsolidationModel textModel)
                    {
                        foreach(var itemModel in textModel.ItemModels)
                        {
                            foreach(var id in itemModel.RetentionIds.Ids)
                            {
                                if(ids == null)
                                    ids = new List<uint>();
                                if(!ids.Contains(id))
                                    ids.Add(id);
                            }
                        }
                        if(ids != null)
                        {
                            foreach(var id in ids)
                                yield return id;
                        }
                    }
                    break;
                case LogTypes.GraphAuditLog:
                    if(TypeModel is GraphAuditLogConsolidationModel auditModel)
                    {
                        foreach(var itemModel in auditModel.ItemModels)
                        {
                            foreach(var id in itemModel.RetentionIds.Ids)
                            {
                                if(ids == null)
                                    ids = new List<uint>();
                                if(!ids.Contains(id))
                                    ids.Add(id);
                            }
                        }
                        if(ids != null)
                        {
                            foreach(var id in ids)
                                yield return id;
                        }
                    }
                    break;
                case LogTypes.Syslog:
                    if(TypeModel is SyslogConsolidationModel syslogModel)
                    {
                        // A syslog model holds a single retention list with no item models. Its
                        // ids are passed through as they are, without the duplicate removal
                        // applied to the other types.
                        foreach(var id in syslogModel.RetentionIds.Ids)
                            yield return id;
                    }
                    break;
            }
        }

        /// <summary>
        /// Removes templateId from every item model's retention list, or from the single syslog
        /// list. A TypeModel that does not match LogType is left untouched.
        /// </summary>
        public override void RemoveTemplateReferences(uint templateId)
        {
            switch(LogType)
            {
                case LogTypes.EventLog:
                    if(TypeModel is EventLogConsolidationModel model)
                    {
                        foreach(var itemModel in model.ItemModels)
                        {
                            itemModel.RetentionIds.RemoveId(templateId);
                        }
                    }
                    break;
                case LogTypes.TextLog:
                case LogTypes.CSV:
                case LogTypes.W3C:
                    if(TypeModel is TextLogConsolidationModel textModel)
                    {
                        foreach(var itemModel in textModel.ItemModels)
                        {
                            itemModel.RetentionIds.RemoveId(templateId);
                        }
                    }
                    break;
                case LogTypes.GraphAuditLog:
                    if(TypeModel is GraphAuditLogConsolidationModel auditModel)
                    {
                        foreach(var itemModel in auditModel.ItemModels)
                        {
                            itemModel.RetentionIds.RemoveId(templateId);
                        }
                    }
                    break;
                case LogTypes.Syslog:
                    if(TypeModel is SyslogConsolidationModel syslogModel)
                    {
                        syslogModel.RetentionIds.RemoveId(templateId);
                    }
                    break;
            }
        }

        /// <summary>
        /// Dependency and reference checks give the same answer, both asking the inner model's
        /// References. The result is false when TypeModel is null or does not implement
        /// ITemplateReferencesModel.
        /// </summary>
        public override bool IsDependentOn(TemplateModel model)
        {
            if(TypeModel is ITemplateReferencesModel refModel)
                return refModel.References(model);
            return false;
        }

        public override bool References(TemplateModel model)
        {
            if(TypeModel is ITemplateReferencesModel refModel)
                return refModel.References(model) ;
            return false;
        }

        /// <summary>
        /// Silently does nothing when the inner model cannot hold template references.
        /// </summary>
        public override void RemoveReferences(TemplateModel model)
        {
            if(TypeModel is ITemplateReferencesModel refModel)
            {
                refModel.RemoveReferences(model);
            }

        }

        /// <summary>
        /// Builds the name as DefaultName, a space, then the inner model's own suffix. For example,
        /// a suffix of "Security" gives DefaultName followed by " Security". When TypeModel is null
        /// or returns a null or empty suffix, the base naming is used.
        /// </summary>
        public override string GenerateNameFromValues()
        {
            if(TypeModel != null)
            {
                string suffix = TypeModel.GenerateNameFromValues();
                if(!string.IsNullOrEmpty(suffix))
                {
                    return DefaultName + " " + suffix;
                }
            }
            return base.GenerateNameFromValues();
        }
    }
}
