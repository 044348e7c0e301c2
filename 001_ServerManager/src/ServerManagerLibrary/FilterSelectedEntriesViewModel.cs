/*
 * Turns a set of log entries the user picked into rules of a saved filter, either building a new
 * filter or adding to an existing one chosen by id. The constructor looks at the runtime type of
 * the list it is given to decide which log family it serves: event log, syslog, text log, graph
 * audit log or SNMP trap. It then creates the matching FilterModel and filter selector. The UI
 * binds the visibility, subtype, create-or-append mode and message flag. Save then writes the
 * entries into the typed sub-model, either as simple criteria per entry, as complex criteria in
 * bulk, or as a generated C# script spliced into a template or into the existing script. Finally
 * Save stores the model through MainViewModel and wraps it in a fresh FilterViewModel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using EvriVio;

namespace ServerManagerLibrary
{
    /// <summary>
    /// After construction at most one of the five entry lists is non-null, because the sender can
    /// match only one list type. The script and criteria builders each read the list that fits the
    /// current filterModel.Type.
    /// </summary>
    public class FilterSelectedEntriesViewModel : BaseViewModel, IFilterViewModel
    {
        #region Attributes

        /// <summary>
        /// Messages put into generated script conditions are cut to this many characters, so "Disk
        /// quota exceeded" becomes "Disk quota". The simple criteria builders ignore this limit and
        /// copy the full message.
        /// </summary>
        private static readonly int MESSAGE_SAMPLE_LENGTH = 10;

        /// <summary>
        /// Read by every builder during Save. It sets the value copied into each simple criteria
        /// model, the argument passed to AddCriteria, and which return statement ends a generated
        /// branch chain.
        /// </summary>
        private FilterVisibiliyTypes visibility;
        /// <summary>
        /// Replaced when FilterId selects an existing filter. AvailableSubTypes and the FilterId
        /// getter allow it to be null; the other members read it directly.
        /// </summary>
        private FilterModel filterModel;

        /// <summary>
        /// These fields are set only in the constructor. The "as" cast yields null rather than
        /// throwing when the sender is a different list type, so the non-matching fields stay null.
        /// </summary>
        private readonly List<CBEventLogEntry> eventLogEntries;
        private readonly List<SyslogEntry> syslogEntries;
        /// <summary>
        /// Holds either kind of text log entry under their common base type, so Save and the text
        /// script builder have one list to iterate.
        /// </summary>
        private readonly List<BaseTextLogEntry> textLogEntries;
        private readonly List<GraphAuditLogEntry> graphAuditLogEntries;
        private readonly List<SnmpTrapEntry> snmpTrapEntries;

        /// <summary>
        /// Marker text searched for in script templates. The CreateCSharp*Filter methods replace
        /// every occurrence of the false marker with generated branches. AppendCSharpFilter
        /// replaces whichever of the two markers occurs last in the existing script.
        /// </summary>
        private const string RETURN_FALSE = "return false;";
        private const string RETURN_TRUE = "return true;";

        // Used to navigate to the Filter Selector.
        public SelectFilterViewModel SelectFilterVM { get; set; }

        #endregion Attributes

        #region Constructor

        /// <summary>
        /// The sender is the selection list itself, and its element type picks the filter family.
        /// Every recognized branch sets FilterType to Complex, overriding the Simple default. If no
        /// cast matches, filterModel and SelectFilterVM stay null.
        /// </summary>
        public FilterSelectedEntriesViewModel(object sender)
        {
            eventLogEntries = sender as List<CBEventLogEntry>;
            if (eventLogEntries != null)
            {
                filterModel = new FilterModel(FilterTypes.EventLog);
                SelectFilterVM = new SelectFilterViewModel(this, LogTypes.EventLog);
                FilterType = FilterSubTypes.Complex;
            }

            syslogEntries = sender as List<SyslogEntry>;
            if (syslogEntries != null)
            {
                filterModel = new FilterModel(FilterTypes.Syslog);
                SelectFilterVM = new SelectFilterViewModel(this, LogTypes.Syslog);
                FilterType = FilterSubTypes.Complex;
            }

            // A List<TextLogEntry> cannot be cast to List<BaseTextLogEntry> because List<T> is not
            // covariant. The entries are therefore copied into a new base-typed list.
            var baseTextLogEntries = sender as List<TextLogEntry>;
            if (baseTextLogEntries != null)
            {
                textLogEntries = new List<BaseTextLogEntry>(baseTextLogEntries);
            }

            // Real-time text entries take the same copying route as plain text entries, so both
            // end up in textLogEntries.
            var realTimeTextLogEntries = sender as List<RealTimeTextLogEntry>;
            if (realTimeTextLogEntries != null)
            {
                textLogEntries = new List<BaseTextLogEntry>(realTimeTextLogEntries);
            }

            // One block serves both text entry kinds, so the text filter model is set up once
            // whichever list arrived.
            if (textLogEntries != null)
            {
                filterModel = new FilterModel(FilterTypes.TextLog);
                SelectFilterVM = new SelectFilterViewModel(this, LogTypes.TextLog);
                FilterType = FilterSubTypes.Complex;
            }

            graphAuditLogEntries = sender as List<GraphAuditLogEntry>;
            if (graphAuditLogEntries != null)
            {
                filterModel = new FilterModel(FilterTypes.GraphAuditLog);
                SelectFilterVM = new SelectFilterViewModel(this, LogTypes.GraphAuditLog);
                FilterType = FilterSubTypes.Complex;
                // Graph audit selections start with message matching off. The flag keeps its
                // public setter, so it can still be turned on before Save.
                IncludeMessage = false;
            }

            snmpTrapEntries = sender as List<SnmpTrapEntry>;
            if (snmpTrapEntries != null)
            {
                filterModel = new FilterModel(FilterTypes.SnmpTrap);
                SelectFilterVM = new SelectFilterViewModel(this, LogTypes.SnmpTrap);
                FilterType = FilterSubTypes.Complex;
            }
        }

        /// <summary>
        /// The base class is completed first, then the selector is completed too. This needs
        /// SelectFilterVM to exist, which holds only when the constructor recognized the sender's
        /// list type.
        /// </summary>
        public override void InitializationComplete()
        {
            base.InitializationComplete();

            SelectFilterVM.InitializationComplete();
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Backing field shared by CreateNewFilter and AppendToFilter, which are always each
        /// other's negation. True makes Save clear or replace the filter's content; false makes it
        /// add to the filter chosen through FilterId.
        /// </summary>
        private bool createNewFilter = true;

        /// <summary>
        /// Pairs each visibility value with its display text for a selection control. Only Include
        /// and Exclude are offered.
        /// </summary>
        public PolymorphicType<FilterVisibiliyTypes>[] AvailableVisibilityTypes { get; } =
            new PolymorphicType<FilterVisibiliyTypes>[]
            {
                new PolymorphicType<FilterVisibiliyTypes>(FilterVisibiliyTypes.Include, Resources.FILTER_VISIBILITY_INCLUDE),
                new PolymorphicType<FilterVisibiliyTypes>(FilterVisibiliyTypes.Exclude, Resources.FILTER_VISIBILITY_EXCLUDE)
            };

        /// <summary>
        /// Applied to the typed sub-model only when a new filter is created. When appending, Save
        /// follows the subtype already stored on the existing filter.
        /// </summary>
        public FilterSubTypes FilterType { get; set; } = FilterSubTypes.Simple;

        public bool IncludeMessage { get; set; } = true;

        /// <summary>
        /// Builds a new array on each read. Graph audit and SNMP trap filters offer no Simple
        /// subtype, which matches Save having no Simple case for those two families.
        /// </summary>
        public PolymorphicType<FilterSubTypes>[] AvailableSubTypes
        {
            get
            {
                if (filterModel == null)
                {
                    return null;
                }

                switch (filterModel.Type)
                {
                    case FilterTypes.GraphAuditLog:
                    case FilterTypes.SnmpTrap:
                        return new PolymorphicType<FilterSubTypes>[]
                            {
                                new PolymorphicType<FilterSubTypes>(FilterSubTypes.Complex, Resources.FILTER_SUBTYPES_COMPLEX),
                                new PolymorphicType<FilterSubTypes>(FilterSubTypes.CSharp, Resources.FILTER_SUBTYPES_CSHARP)
                            };

                    default:
                        return new PolymorphicType<FilterSubTypes>[]
                            {
                                new PolymorphicType<FilterSubTypes>(FilterSubTypes.Simple, Resources.FILTER_SUBTYPES_SIMPLE),
                                new PolymorphicType<FilterSubTypes>(FilterSubTypes.Complex, Resources.FILTER_SUBTYPES_COMPLEX),
                                new PolymorphicType<FilterSubTypes>(FilterSubTypes.CSharp, Resources.FILTER_SUBTYPES_CSHARP)
                            };
                }
            }
        }

        /*
         * Must be configured to use the proper type!
         */
        public int VisibilityTypeId
        {
            // Exposes the visibility enum as an int for binding. The cast keeps whatever int is
            // assigned.
            get
            {
                return (int)visibility;
            }
            set
            {
                visibility = (FilterVisibiliyTypes)value;
            }
        }

        /// <summary>
        /// Hides the message option only for SNMP trap filters. It reads filterModel.Type, so it
        /// needs a model to be present.
        /// </summary>
        public bool DisplayIncludeMessage
        {
            get
            {
                if (filterModel.Type == FilterTypes.SnmpTrap)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Both notifications are raised because AppendToFilter is computed from the same field and
        /// its binding would otherwise stay stale.
        /// </summary>
        public bool CreateNewFilter
        {
            get
            {
                return createNewFilter;
            }
            set
            {
                if (value != createNewFilter)
                {
                    createNewFilter = value;
                    NotifyPropertyChanged("CreateNewFilter");
                    NotifyPropertyChanged("AppendToFilter");
                }
            }
        }

        /// <summary>
        /// Passes straight through to the filter model, and notifies only when the value actually
        /// changes.
        /// </summary>
        public string Name
        {
            get
            {
                return filterModel.Name;
            }
            set
            {
                if (value != filterModel.Name)
                {
                    filterModel.Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        /*
         * Must be configured to use the proper type!
         */
        public int TypeId
        {
            // Int view of FilterType for binding, using the same unchecked cast pattern as
            // VisibilityTypeId.
            get
            {
                return (int)FilterType;
            }
            set
            {
                FilterType = (FilterSubTypes)value;
            }
        }

        /// <summary>
        /// The condition value == createNewFilter means the requested append state differs from the
        /// current one. For example, with createNewFilter true, setting AppendToFilter true flips
        /// the field to false and notifies both properties. Setting it false in that state changes
        /// nothing.
        /// </summary>
        public bool AppendToFilter
        {
            get
            {
                return !createNewFilter;
            }
            set
            {
                if (value == createNewFilter)
                {
                    createNewFilter = !value;
                    NotifyPropertyChanged("CreateNewFilter");
                    NotifyPropertyChanged("AppendToFilter");
                }
            }
        }

        /// <summary>
        /// The getter yields 0 when no model is loaded. The setter ignores null and the id already
        /// shown. Otherwise it swaps filterModel for the model of the view model registered under
        /// that id, or for null if none is found. Save then updates that chosen model.
        /// </summary>
        public uint? FilterId
        {
            get
            {
                return filterModel != null ? filterModel.Id : 0u;
            }
            set
            {
                if (value != null && filterModel.Id != value)
                {
                    FilterViewModel viewModel = MainViewModel.Instance.FilterVMs.GetObjectViewModel(value, null);
                    if (viewModel != null)
                    {
                        filterModel = viewModel.Model;
                    }
                    else
                    {
                        filterModel = null;
                    }
                    NotifyPropertyChanged("FilterId");
                }
            }
        }

        public void OnFilterUpdated()
        {
        }

        /// <summary>
        /// Returns the per-property validation message held by the filter model. It returns null
        /// before initialization, so a fresh form shows no errors.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (!Initialized)
                {
                    return null;
                }

                return filterModel[columnName];
            }
        }

        /// <summary>
        /// A null or empty property name yields null, meaning no object-level errors. Other names
        /// always yield a one-item list, whose item may be whatever the filter model reports for
        /// that name.
        /// </summary>
        public override IEnumerable GetErrors(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            // Clicking on the navigation link is considered to be a "filter not selected" error.
            if (propertyName == nameof(SelectFilterVM))
            {
                return new List<string>() { Resources.VALIDATION_ERROR_FILTER };
            }

            return new List<string>()
            {
                filterModel[propertyName]
            };
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The base checks run first. In create mode the filter's name must pass the model's own
        /// name check. In append mode a filter must have been selected, which is detected by its id
        /// not being zero.
        /// </summary>
        public override bool Validate()
        {
            if (!base.Validate())
            {
                return false;
            }

            if (createNewFilter)
            {
                if (!filterModel.IsNameValid())
                {
                    return false;
                }
            }
            else
            {
                if (filterModel.Id <= 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only null or empty names fail here, so a name made of spaces passes this check.
        /// </summary>
        public bool IsNameValid()
        {
            if (string.IsNullOrEmpty(Name))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Works in three steps. For a new filter, it first copies FilterType onto the typed
        /// sub-model. It then dispatches on the sub-model's own Type and writes the entries in the
        /// form that subtype uses. Last, it creates or updates the filter through MainViewModel.
        /// Because the second step reads the stored subtype, appending uses the existing filter's
        /// subtype and ignores FilterType.
        /// </summary>
        public async Task<FilterViewModel> Save()
        {
            if (createNewFilter)
            {
                switch (filterModel.Type)
                {
                    case FilterTypes.EventLog:
                        EventLogFilterModel eventLogFilterModel = (EventLogFilterModel)filterModel.TypeModel;
                        // Each listed subtype is mapped explicitly; any other FilterType value
                        // leaves the sub-model's Type unchanged.
                        switch (FilterType)
                        {
                            case FilterSubTypes.Simple:
                                eventLogFilterModel.Type = FilterSubTypes.Simple;
                                break;
                            case FilterSubTypes.Complex:
                                eventLogFilterModel.Type = FilterSubTypes.Complex;
                                break;
                            case FilterSubTypes.CSharp:
                                eventLogFilterModel.Type = FilterSubTypes.CSharp;
                                break;
                        }
                        break;
                    case FilterTypes.Syslog:
                        SyslogFilterModel syslogFilterModel = (SyslogFilterModel)filterModel.TypeModel;
                        switch (FilterType)
                        {
                            case FilterSubTypes.Simple:
                                syslogFilterModel.Type = FilterSubTypes.Simple;
                                break;
                            case FilterSubTypes.Complex:
                                syslogFilterModel.Type = FilterSubTypes.Complex;
                                break;
                            case FilterSubTypes.CSharp:
                                syslogFilterModel.Type = FilterSubTypes.CSharp;
                                break;
                        }
                        break;
                    case FilterTypes.TextLog:
                        TextLogFilterModel textLogFilterModel = (TextLogFilterModel)filterModel.TypeModel;
                        switch (FilterType)
                        {
                            case FilterSubTypes.Simple:
                                textLogFilterModel.Type = FilterSubTypes.Simple;
                                break;
                            case FilterSubTypes.Complex:
                                textLogFilterModel.Type = FilterSubTypes.Complex;
                                break;
                            case FilterSubTypes.CSharp:
                                textLogFilterModel.Type = FilterSubTypes.CSharp;
                                break;
                        }
                        break;
                    case FilterTypes.GraphAuditLog:
                        GraphAuditLogFilterModel graphAuditLogFilterModel = (GraphAuditLogFilterModel)filterModel.TypeModel;
                        // No Simple case exists here, in line with AvailableSubTypes offering only
                        // Complex and CSharp for graph audit filters.
                        switch (FilterType)
                        {
                            case FilterSubTypes.Complex:
                                graphAuditLogFilterModel.Type = FilterSubTypes.Complex;
                                break;
                            case FilterSubTypes.CSharp:
                                graphAuditLogFilterModel.Type = FilterSubTypes.CSharp;
                                break;
                        }
                        break;
                    case FilterTypes.SnmpTrap:
                        SnmpTrapFilterModel snmpFilterModel = (SnmpTrapFilterModel)filterModel.TypeModel;
                        switch (FilterType)
                        {
                            case FilterSubTypes.Complex:
                                snmpFilterModel.Type = FilterSubTypes.Complex;
                                break;
                            case FilterSubTypes.CSharp:
                                snmpFilterModel.Type = FilterSubTypes.CSharp;
                                break;
                        }
                        break;
                }
            }

            // The typed sub-model's Type decides which concrete model the TypeModel cast below
            // expects. A mismatch between the two would make the cast throw.
            switch (filterModel.Type)
            {
                case FilterTypes.EventLog:
                    EventLogFilterModel eventLogFilterModel = (EventLogFilterModel)filterModel.TypeModel;
                    switch (eventLogFilterModel.Type)
                    {
                        case FilterSubTypes.Simple:
                            EventLogSimpleFilterModel eventLogSimpleFilterModel = (EventLogSimpleFilterModel)eventLogFilterModel.TypeModel;
                            if (createNewFilter)
                            {
                                // Clearing happens only for a new filter. Appending keeps the
                                // existing criteria and adds the new ones after them.
                                eventLogSimpleFilterModel.Clear();
                            }
                            foreach (CBEventLogEntry entry in eventLogEntries)
                            {
                                // Adds one criteria model per selected entry, each carrying the
                                // current visibility and the message flag.
                                eventLogSimpleFilterModel.CriteriaModels.Add(CreateSimpleFilterCriteriaModel(entry), true);
                            }
                            break;
                        case FilterSubTypes.Complex:
                            EventLogComplexFilterModel eventLogComplexFilterModel = (EventLogComplexFilterModel)eventLogFilterModel.TypeModel;
                            if (createNewFilter)
                            {
                                eventLogComplexFilterModel.Clear();
                            }
                            // Complex filters take the whole selection in a single call, along
                            // with the visibility and message settings.
                            eventLogComplexFilterModel.AddCriteria(visibility, IncludeMessage, eventLogEntries);
                            break;
                        case FilterSubTypes.CSharp:
                            EventLogCSharpFilterModel eventLogCSharpFilterModel = (EventLogCSharpFilterModel)eventLogFilterModel.TypeModel;
                            if (createNewFilter)
                            {
                                // A new filter gets a script built from the full template.
                                // Appending instead splices fresh branches into the script the
                                // filter already has.
                                eventLogCSharpFilterModel.Script = CreateCSharpEventLogFilter();
                            }
                            else
                            {
                                eventLogCSharpFilterModel.Script = AppendCSharpFilter(eventLogCSharpFilterModel.Script, LogTypes.EventLog);
                            }
                            break;
                    }
                    break;
                case FilterTypes.Syslog:
                    SyslogFilterModel syslogFilterModel = (SyslogFilterModel)filterModel.TypeModel;
                    switch (syslogFilterModel.Type)
                    {
                        case FilterSubTypes.Simple:
                            SyslogSimpleFilterModel syslogSimpleFilterModel = (SyslogSimpleFilterModel)syslogFilterModel.TypeModel;
                            if (createNewFilter)
                            {
                                syslogSimpleFilterModel.Clear();
                            }
                            foreach (SyslogEntry entry in syslogEntries)
                            {
                                syslogSimpleFilterModel.CriteriaModels.Add(CreateSimpleFilterCriteriaModel(entry), true);
                            }
                            break;
                        case FilterSubTypes.Complex:
                            SyslogComplexFilterModel syslogComplexFilterModel = (SyslogComplexFilterModel)syslogFilterModel.TypeModel;
                            if (createNewFilter)
                            {
                                syslogComplexFilterModel.Clear();
                            }
                            syslogComplexFilterModel.AddCriteria(visibility, IncludeMessage, syslogEntries);
                            break;
                        case FilterSubTypes.CSharp:
                            SyslogCSharpFilterModel syslogCSharpFilterModel = (SyslogCSharpFilterModel)syslogFilterModel.TypeModel;
                            if (createNewFilter)
                            {
                                syslogCSharpFilterModel.Script = CreateCSharpSyslogFilter();
                            }
                            else
                            {
                                syslogCSharpFilterModel.Script = AppendCSharpFilter(syslogCSharpFilterModel.Script, LogTypes.Syslog);
                            }
                            break;
                    }
                    break;
                case FilterTypes.TextLog:
                    TextLogFilterModel textLogFilterModel = (TextLogFilterModel)filterModel.TypeModel;
                    switch (textLogFilterModel.Type)
                    {
                        case FilterSubTypes.Simple:
                            TextLogSimpleFilterModel textLogSimpleFilterModel = (TextLogSimpleFilterModel)textLogFilterModel.TypeModel;
                            if (createNewFilter)
                            {
                                textLogSimpleFilterModel.Clear();
                            }
                            foreach (BaseTextLogEntry entry in textLogEntries)
                            {
                                textLogSimpleFilterModel.CriteriaModels.Add(CreateSimpleFilterCriteriaModel(entry), true);
                            }
                            break;
                        case FilterSubTypes.Complex:
                            TextLogComplexFilterModel textLogComplexFilterModel = (TextLogComplexFilterModel)textLogFilterModel.TypeModel;
                            if (createNewFilter)
                            {
                                textLogComplexFilterModel.Clear();
                            }
                            textLogComplexFilterModel.AddCriteria(visibility, IncludeMessage, textLogEntries);
                            break;
                        case FilterSubTypes.CSharp:
                            TextLogCSharpFilterModel textLogCSharpFilterModel = (TextLogCSharpFilterModel)textLogFilterModel.TypeModel;
                            if (createNewFilter)
                            {
                                textLogCSharpFilterModel.Script = CreateCSharpTextLogFilter();
                            }
                            else
                            {
                                textLogCSharpFilterModel.Script = AppendCSharpFilter(textLogCSharpFilterModel.Script, LogTypes.TextLog);
                            }
                            break;
                    }
                    break;
                case FilterTypes.GraphAuditLog:
                    GraphAuditLogFilterModel graphAuditLogFilterModel = (GraphAuditLogFilterModel)filterModel.TypeModel;
                    switch (graphAuditLogFilterModel.Type)
                    {
                        case FilterSubTypes.Complex:
                            GraphAuditLogComplexFilterModel graphAuditLogComplexFilterModel = (GraphAuditLogComplexFilterModel)graphAuditLogFilterModel.TypeModel;
                            if (createNewFilter)
                            {
                                graphAuditLogComplexFilterModel.Clear();
                            }
                            graphAuditLogComplexFilterModel.AddCriteria(visibility, IncludeMessage, graphAuditLogEntries);
                            break;
                        case FilterSubTypes.CSharp:
                            GraphAuditLogCSharpFilterModel graphAuditLogCSharpFilterModel = (GraphAuditLogCSharpFilterModel)graphAuditLogFilterModel.TypeModel;
                            if (createNewFilter)
                            {
                                graphAuditLogCSharpFilterModel.Script = CreateCSharpGraphAuditLogFilter();
                            }
                            else
                            {
                                graphAuditLogCSharpFilterModel.Script = AppendCSharpFilter(graphAuditLogCSharpFilterModel.Script, LogTypes.GraphAuditLog);
                            }
                            break;
                    }
                    break;
                case FilterTypes.SnmpTrap:
                    SnmpTrapFilterModel snmpFilterModel = (SnmpTrapFilterModel)filterModel.TypeModel;
                    switch (snmpFilterModel.Type)
                    {
                        case FilterSubTypes.Complex:
                            SnmpTrapComplexFilterModel snmpComplexFilterModel = (SnmpTrapComplexFilterModel)snmpFilterModel.TypeModel;
                            if (createNewFilter)
                            {
                                snmpComplexFilterModel.Clear();
                            }
                            snmpComplexFilterModel.AddCriteria(visibility, IncludeMessage, snmpTrapEntries);
                            break;
                        case FilterSubTypes.CSharp:
                            SnmpTrapCSharpFilterModel snmpCSharpFilterModel = (SnmpTrapCSharpFilterModel)snmpFilterModel.TypeModel;
                            if (createNewFilter)
                            {
                                snmpCSharpFilterModel.Script = CreateCSharpSnmpTrapFilter();
                            }
                            else
                            {
                                snmpCSharpFilterModel.Script = AppendCSharpFilter(snmpCSharpFilterModel.Script, LogTypes.SnmpTrap);
                            }
                            break;
                    }
                    break;
            }

            // CreateModel's awaited result is used for a new filter, rather than the local
            // filterModel. An update returns nothing, so the same local instance is wrapped.
            FilterModel newModel = null;
            if (createNewFilter)
            {
                newModel = await MainViewModel.Instance.CreateModel<FilterModel>(filterModel);
            }
            else
            {
                await MainViewModel.Instance.UpdateModel<FilterModel>(filterModel);
                newModel = filterModel;
            }
            return new FilterViewModel(MainViewModel.Instance.FilterVMs, newModel, true);
        }

        /// <summary>
        /// Starts from the event log template and swaps every "return false;" in it for the
        /// generated branch chain. string.Replace is ordinal and replaces all occurrences.
        /// </summary>
        private string CreateCSharpEventLogFilter()
        {
            string script = CSharpScriptResources.CSHARP_EVENTLOG_SCRIPT;
            string replacement = CreateCSharpEventLogFilterScript();
            return script.Replace(RETURN_FALSE, replacement);
        }

        /// <summary>
        /// For Include, the first entry uses the plain resource and later entries use the APPEND
        /// resource, so the chain can open differently from how it continues. Exclude uses one
        /// resource for every entry. The chain ends with the shared return-false resource for
        /// Include and the return-true resource for Exclude.
        /// </summary>
        private string CreateCSharpEventLogFilterScript()
        {
            StringBuilder strBldr = new StringBuilder();
            switch (visibility)
            {
                case FilterVisibiliyTypes.Include:
                    for (int i = 0; i < eventLogEntries.Count; i++)
                    {
                        CBEventLogEntry entry = eventLogEntries[i];
                        string format;
                        if (IncludeMessage)
                        {
                            // Format arguments fill {0} to {4} in order: level name, event id,
                            // category, source and the 10-character message sample. The text
                            // values pass through Escape so they can sit inside C# string
                            // literals.
                            format = string.Format((i == 0) ? CSharpScriptResources.CSHARP_EVENTLOG_SCRIPT_INCLUDE_ENTRY_W_MESSAGE : CSharpScriptResources.CSHARP_EVENTLOG_SCRIPT_INCLUDE_ENTRY_APPEND_W_MESSAGE,
                                entry.Level.ToString(), entry.EventId, Escape(entry.Category), Escape(entry.Source), Escape(GetSampleMessage(entry.Message)));
                        }
                        else
                        {
                            format = string.Format((i == 0) ? CSharpScriptResources.CSHARP_EVENTLOG_SCRIPT_INCLUDE_ENTRY : CSharpScriptResources.CSHARP_EVENTLOG_SCRIPT_INCLUDE_ENTRY_APPEND,
                                    entry.Level.ToString(), entry.EventId, Escape(entry.Category), Escape(entry.Source));
                        }
                        strBldr.AppendLine(format);
                    }
                    strBldr.Append(CSharpScriptResources.CSHARP_SCRIPT_RETURN_FALSE);
                    break;
                case FilterVisibiliyTypes.Exclude:
                    for (int i = 0; i < eventLogEntries.Count; i++)
                    {
                        CBEventLogEntry entry = eventLogEntries[i];
                        string format;
                        if (IncludeMessage)
                        {
                            format = string.Format(CSharpScriptResources.CSHARP_EVENTLOG_SCRIPT_EXCLUDE_ENTRY_W_MESSAGE,
                                entry.Level.ToString(), entry.EventId, Escape(entry.Category), Escape(entry.Source), Escape(GetSampleMessage(entry.Message)));
                        }
                        else
                        {
                            format = string.Format(CSharpScriptResources.CSHARP_EVENTLOG_SCRIPT_EXCLUDE_ENTRY,
                                entry.Level.ToString(), entry.EventId, Escape(entry.Category), Escape(entry.Source));
                        }
                        strBldr.AppendLine(format);
                    }
                    strBldr.Append(CSharpScriptResources.CSHARP_SCRIPT_RETURN_TRUE);
                    break;
            }
            return strBldr.ToString();
        }

        private string CreateCSharpSyslogFilter()
        {
            string script = CSharpScriptResources.CSHARP_SYSLOG_SCRIPT;
            string replacement = CreateCSharpSyslogFilterScript();
            return script.Replace(RETURN_FALSE, replacement);
        }

        /// <summary>
        /// Same structure as the event log builder, with Include using separate first and APPEND
        /// resources and Exclude using one resource for every entry.
        /// </summary>
        private string CreateCSharpSyslogFilterScript()
        {
            StringBuilder strBldr = new StringBuilder();
            switch (visibility)
            {
                case FilterVisibiliyTypes.Include:
                    for (int i = 0; i < syslogEntries.Count; i++)
                    {
                        SyslogEntry entry = syslogEntries[i];
                        string format;
                        if (IncludeMessage)
                        {
                            // Fills {0} priority, {1} facility, {2} application, {3} process id,
                            // {4} message id, {5} CSharpFilterData and, with the message option
                            // on, {6} the escaped 10-character sample of the parsed message.
                            format = string.Format((i == 0) ? CSharpScriptResources.CSHARP_SYSLOG_SCRIPT_INCLUDE_ENTRY_W_MESSAGE : CSharpScriptResources.CSHARP_SYSLOG_SCRIPT_INCLUDE_ENTRY_APPEND_W_MESSAGE,
                                entry.Priority.ToString(), entry.Facility.ToString(), Escape(entry.Application), Escape(entry.ProcessId), Escape(entry.MessageId), entry.CSharpFilterData, Escape(GetSampleMessage(entry.ParsedMessage)));
                        }
                        else
                        {
                            format = string.Format((i == 0) ? CSharpScriptResources.CSHARP_SYSLOG_SCRIPT_INCLUDE_ENTRY : CSharpScriptResources.CSHARP_SYSLOG_SCRIPT_INCLUDE_ENTRY_APPEND,
                                    entry.Priority.ToString(), entry.Facility.ToString(), Escape(entry.Application), Escape(entry.ProcessId), Escape(entry.MessageId), entry.CSharpFilterData);
                        }
                        strBldr.AppendLine(format);
                    }
                    strBldr.Append(CSharpScriptResources.CSHARP_SCRIPT_RETURN_FALSE);
                    break;
                case FilterVisibiliyTypes.Exclude:
                    for (int i = 0; i < syslogEntries.Count; i++)
                    {
                        SyslogEntry entry = syslogEntries[i];
                        string format;
                        if (IncludeMessage)
                        {
                            format = string.Format(CSharpScriptResources.CSHARP_SYSLOG_SCRIPT_EXCLUDE_ENTRY_W_MESSAGE,
                                entry.Priority.ToString(), entry.Facility.ToString(), Escape(entry.Application), Escape(entry.ProcessId), Escape(entry.MessageId), entry.CSharpFilterData, Escape(GetSampleMessage(entry.ParsedMessage)));
                        }
                        else
                        {
                            format = string.Format(CSharpScriptResources.CSHARP_SYSLOG_SCRIPT_EXCLUDE_ENTRY,
                                entry.Priority.ToString(), entry.Facility.ToString(), Escape(entry.Application), Escape(entry.ProcessId), Escape(entry.MessageId), entry.CSharpFilterData);
                        }
                        strBldr.AppendLine(format);
                    }
                    strBldr.Append(CSharpScriptResources.CSHARP_SCRIPT_RETURN_TRUE);
                    break;
            }
            return strBldr.ToString();
        }

        private string CreateCSharpTextLogFilter()
        {
            string script = CSharpScriptResources.CSHARP_TEXT_LOG_SCRIPT;
            string replacement = CreateCSharpTextLogFilterScript();
            return script.Replace(RETURN_FALSE, replacement);
        }

        /// <summary>
        /// Text entries carry only a message, so the message sample is always used here whatever
        /// IncludeMessage is set to.
        /// </summary>
        private string CreateCSharpTextLogFilterScript()
        {
            StringBuilder strBldr = new StringBuilder();
            switch (visibility)
            {
                case FilterVisibiliyTypes.Include:
                    for (int i = 0; i < textLogEntries.Count; i++)
                    {
                        BaseTextLogEntry entry = textLogEntries[i];
                        string format = string.Format((i == 0) ? CSharpScriptResources.CSHARP_TEXT_LOG_SCRIPT_INCLUDE_ENTRY_W_MESSAGE : CSharpScriptResources.CSHARP_TEXT_LOG_SCRIPT_INCLUDE_ENTRY_APPEND_W_MESSAGE,
                            Escape(GetSampleMessage(entry.Message)));
                        strBldr.AppendLine(format);
                    }
                    strBldr.Append(CSharpScriptResources.CSHARP_SCRIPT_RETURN_FALSE);
                    break;
                case FilterVisibiliyTypes.Exclude:
                    for (int i = 0; i < textLogEntries.Count; i++)
                    {
                        BaseTextLogEntry entry = textLogEntries[i];
                        string format = string.Format(CSharpScriptResources.CSHARP_TEXT_LOG_SCRIPT_EXCLUDE_ENTRY_W_MESSAGE,
                            Escape(GetSampleMessage(entry.Message)));
                        strBldr.AppendLine(format);
                    }
                    strBldr.Append(CSharpScriptResources.CSHARP_SCRIPT_RETURN_TRUE);
                    break;
            }
            return strBldr.ToString();
        }

        private string CreateCSharpGraphAuditLogFilter()
        {
            string script = CSharpScriptResources.CSHARP_GRAPH_AUDIT_LOG_SCRIPT;
            string replacement = CreateCSharpGraphAuditLogFilterScript();
            return script.Replace(RETURN_FALSE, replacement);
        }

        /// <summary>
        /// Both visibilities emit the same branch calls, because ProcessEntry itself reads
        /// visibility to choose each branch's return value. Only the final return line differs.
        /// </summary>
        private string CreateCSharpGraphAuditLogFilterScript()
        {
            StringBuilder strBldr = new StringBuilder();
            switch (visibility)
            {
                case FilterVisibiliyTypes.Include:
                    for (int i = 0; i < graphAuditLogEntries.Count; i++)
                    {
                       ProcessEntry(graphAuditLogEntries[i], i, strBldr);
                    }
                    strBldr.Append(CSharpScriptResources.CSHARP_SCRIPT_RETURN_FALSE);
                    break;
                case FilterVisibiliyTypes.Exclude:
                    for (int i = 0; i < graphAuditLogEntries.Count; i++)
                    {
                        ProcessEntry(graphAuditLogEntries[i], i, strBldr);
                    }
                    strBldr.Append(CSharpScriptResources.CSHARP_SCRIPT_RETURN_TRUE);
                    break;
            }
            return strBldr.ToString();
        }

        /// <summary>
        /// Writes one if or else-if branch directly as C# source. For example, i = 0, Status
        /// "Success", one pair ("Operation Name", "Add user"), no message, Include gives: if
        /// (entry.Status == "Success" &amp;&amp; [newline] entry.OperationName == "Add user") {
        /// return true; }.
        /// </summary>
        private void ProcessEntry(GraphAuditLogEntry entry, int i, StringBuilder strBldr)
        {
            var pairs = entry.ListOfKeyValuePairs;
            // The first entry opens the chain with "if"; later entries continue it with an
            // indented "else if" so that only the first matching branch runs.
            if (i == 0)
            {
                strBldr.Append("if (");
            }
            else
            {
                strBldr.Append("        else if (");
            }
            strBldr.Append("entry.Status == \"" + Escape(entry.Status) + "\"");
            // Each key-value pair adds one more condition joined with "&&", placed on its own
            // indented line.
            for (int j = 0; j < pairs.Length; j++)
            {
                strBldr.AppendLine(" &&");
                strBldr.Append("            ");
                KeyValuePair<string, string> pair = pairs[j];
                // Spaces are removed from the key to form a member name on the script's entry
                // object, so "Operation Name" becomes entry.OperationName. The value is escaped
                // into a string literal.
                strBldr.Append("entry." + pair.Key.Replace(" ", "") + " == \"" + Escape(pair.Value) + "\"");
            }
            if (IncludeMessage)
            {
                strBldr.AppendLine(" &&");
                strBldr.Append("            ");
                // Unlike the other builders, this uses the whole message rather than a
                // 10-character sample. EscapeJson turns each CRLF into a break between
                // concatenated literals.
                strBldr.Append("entry.Message.Contains(\"" + EscapeJson(entry.Message) + "\")");
            }
            // Include branches return true and Exclude branches return false, which is the
            // opposite of the fall-through return appended after the chain.
            switch (visibility)
            {
                case FilterVisibiliyTypes.Include:
                    strBldr.AppendLine(")");
                    strBldr.AppendLine("        {");
                    strBldr.AppendLine("            return true;");
                    strBldr.AppendLine("        }");
                    break;
                case FilterVisibiliyTypes.Exclude:
                    strBldr.AppendLine(")");
                    strBldr.AppendLine("        {");
                    strBldr.AppendLine("            return false;");
                    strBldr.AppendLine("        }");
                    break;
            }
        }

        private string CreateCSharpSnmpTrapFilter()
        {
            string script = CSharpScriptResources.CSHARP_SNMP_TRAP_SCRIPT;
            string replacement = CreateCSharpSnmpTrapFilterScript();
            return script.Replace(RETURN_FALSE, replacement);
        }

        private string CreateCSharpSnmpTrapFilterScript()
        {
            StringBuilder strBldr = new StringBuilder();
            return strBldr.ToString();
        }

        /// <summary>
        /// Regenerates the branch chain for the current selection and trims its surrounding
        /// whitespace. It then substitutes the chain for the last return marker in the existing
        /// script. For a script whose final "return false;" follows its last "return true;", the
        /// false marker is the one removed and the chain is inserted at its index.
        /// </summary>
        private string AppendCSharpFilter(string script, LogTypes logType)
        {
            string filterScript = null;
            switch (logType)
            {
                case LogTypes.EventLog:
                    filterScript = CreateCSharpEventLogFilterScript().Trim();
                    break;
                case LogTypes.Syslog:
                    filterScript = CreateCSharpSyslogFilterScript().Trim();
                    break;
                case LogTypes.TextLog:
                    filterScript = CreateCSharpTextLogFilterScript().Trim();
                    break;
                case LogTypes.GraphAuditLog:
                    filterScript = CreateCSharpGraphAuditLogFilterScript().Trim();
                    break;
                case LogTypes.SnmpTrap:
                    filterScript = CreateCSharpSnmpTrapFilterScript().Trim();
                    break;
            }

            string str = string.Empty;
            // Comparing the last positions of the two markers picks whichever occurs later. They
            // can be equal only when both are -1, which means neither marker was found.
            int firstIndex = script.LastIndexOf(RETURN_FALSE);
            int secondIndex = script.LastIndexOf(RETURN_TRUE);
            int index = -1;
            if (firstIndex > secondIndex)
            {
                index = firstIndex;
                str = RETURN_FALSE;
            }
            else if (secondIndex > firstIndex)
            {
                index = secondIndex;
                str = RETURN_TRUE;
            }
            if (index > -1)
            {
                // The marker is removed first and the chain is inserted at the same index, so text
                // before and after the marker keeps its place.
                script = script.Remove(index, str.Length);
                return script.Insert(index, filterScript);
            }
            // Reached when the existing script contains neither marker, so there is nowhere to
            // attach the new branches.
            throw new Exception(Resources.VALIDATION_CSHARP_FILTER_ERROR);
        }

        /// <summary>
        /// Exactly one level flag is set, matching entry.Level. The full message is used only when
        /// IncludeMessage is on. An event id of 0 becomes an empty string, and null text fields
        /// become empty strings.
        /// </summary>
        private EventLogFilterCriteriaModel CreateSimpleFilterCriteriaModel(CBEventLogEntry entry)
        {
            return new EventLogFilterCriteriaModel()
            {
                Visibility = visibility,
                Info = (entry.Level == EventLogEntryType.Information) ? true : false,
                Warning = (entry.Level == EventLogEntryType.Warning) ? true : false,
                Error = (entry.Level == EventLogEntryType.Error) ? true : false,
                SuccessAudit = (entry.Level == EventLogEntryType.SuccessAudit) ? true : false,
                FailureAudit = (entry.Level == EventLogEntryType.FailureAudit) ? true : false,
                Text = (IncludeMessage && !string.IsNullOrEmpty(entry.Message)) ? entry.Message : string.Empty,
                Events = entry.EventId == 0 ? string.Empty : entry.EventId.ToString(),
                Categories = (string.IsNullOrEmpty(entry.Category)) ? string.Empty : entry.Category,
                Sources = (string.IsNullOrEmpty(entry.Source)) ? string.Empty : entry.Source,
                Users = (string.IsNullOrEmpty(entry.User)) ? string.Empty : entry.User
            };
        }

        /// <summary>
        /// Sets exactly one priority flag, the one matching entry.Priority. Data comes from
        /// entry.Data, while the script builders use CSharpFilterData instead.
        /// </summary>
        private SyslogFilterCriteriaModel CreateSimpleFilterCriteriaModel(SyslogEntry entry)
        {
            return new SyslogFilterCriteriaModel()
            {
                Visibility = visibility,
                Debug = (entry.Priority == Priority.Debug) ? true : false,
                Info = (entry.Priority == Priority.Info) ? true : false,
                Notice = (entry.Priority == Priority.Notice) ? true : false,
                Warning = (entry.Priority == Priority.Warning) ? true : false,
                Error = (entry.Priority == Priority.Error) ? true : false,
                Critical = (entry.Priority == Priority.Critical) ? true : false,
                Alert = (entry.Priority == Priority.Alert) ? true : false,
                Emergency = (entry.Priority == Priority.Emergency) ? true : false,
                Text = (IncludeMessage && !string.IsNullOrEmpty(entry.ParsedMessage)) ? entry.ParsedMessage : string.Empty,
                Applications = string.IsNullOrEmpty(entry.Application) ? string.Empty : entry.Application,
                ProcessIds = string.IsNullOrEmpty(entry.ProcessId) ? string.Empty : entry.ProcessId,
                MessageIds = string.IsNullOrEmpty(entry.MessageId) ? string.Empty : entry.MessageId,
                Data = string.IsNullOrEmpty(entry.Data) ? string.Empty : entry.Data,
            };
        }

        /// <summary>
        /// Overload resolution selects this version for the BaseTextLogEntry items in Save. Only
        /// visibility and, optionally, the full message are recorded.
        /// </summary>
        private TextLogFilterCriteriaModel CreateSimpleFilterCriteriaModel(ITextLogEntry entry)
        {
            return new TextLogFilterCriteriaModel()
            {
                Visibility = visibility,
                Text = (IncludeMessage && !string.IsNullOrEmpty(entry.Message)) ? entry.Message : string.Empty
            };
        }

        /// <summary>
        /// Null or empty input gives an empty string. Otherwise it returns the first
        /// MESSAGE_SAMPLE_LENGTH characters, or the whole string when it is shorter, so "abc" stays
        /// "abc".
        /// </summary>
        private string GetSampleMessage(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            return value.Substring(0, Math.Min(MESSAGE_SAMPLE_LENGTH, value.Length));
        }

        /// <summary>
        /// Escape leaves CR and LF untouched, so each CRLF is still present here. It is replaced by
        /// a closing quote, " + ", a line break and an opening quote. Inside the surrounding
        /// quotes, "a\r\nb" therefore becomes "a" + then "b" on the next line.
        /// </summary>
        private string EscapeJson(string json)
        {
            json = this.Escape(json);
            json = json.Replace("\r\n", "\" + \r\n\"");
            return json;
        }

        /// <summary>
        /// Produces text that is valid inside a C# string literal. A quote or backslash gets a
        /// backslash in front, and backspace, tab and form feed become their escape sequences. For
        /// example, C:\x becomes C:\\x. Null or empty input returns an empty string. The builder
        /// capacity is only an initial size hint.
        /// </summary>
        private string Escape(string s)
        {
            if (s == null || s.Length == 0)
            {
                return string.Empty;
            }
            int length = s.Length;
            StringBuilder t = new StringBuilder(length + 4);
            for (int i = 0; i < length; i++)
            {
                char c = s[i];
                switch (c)
                {
                    case '\"':
                    case '\\':
                        t.Append('\\');
                        t.Append(c);
                        break;
                    case '\b':
                        t.Append("\\b");
                        break;
                    case '\t':
                        t.Append("\\t");
                        break;
                    case '\f':
                        t.Append("\\f");
                        break;
                    default:
                        t.Append(c);
                        break;
                }
            }
            return t.ToString();
        }

        #endregion Methods
    }
}
