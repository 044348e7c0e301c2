/*
 * Builds filter models, view models and filter services for each FilterTypes value by switching on
 * the type. The Create overloads make the per-type model that a FilterModel holds: empty, copied
 * from another FilterModel, or read from a stream. The CreateSubType overloads do the same for the
 * Simple, CSharp or Complex model inside that per-type model. Any type or subtype that no case
 * matches yields null instead of an exception. The find-text helpers build a ready-made
 * FilterModel whose criteria all test one search string, and the service methods wrap a model in
 * the matching IFilterService.
 */
using System.IO;

namespace ServerManagerLibrary
{
	public static class FilterFactory
	{
		/// <summary>
		/// Create a new model and initialize it's values with a copy of source.
		/// </summary>
		/// <param name="source">Model to copy values from (can't be null)</param>
		/// <returns>A new copy of the model or null if not found.</returns>
		public static BaseFilterModel Create(FilterModel target, FilterModel source)
		{
			// The class is chosen from source.Type, and source.TypeModel is cast to that class, so
			// a TypeModel of any other class throws InvalidCastException instead of returning
			// null.
			switch (source.Type)
			{
				case FilterTypes.EventLog:
					return new EventLogFilterModel(target, (EventLogFilterModel)source.TypeModel);
				case FilterTypes.Syslog:
					return new SyslogFilterModel(target, (SyslogFilterModel)source.TypeModel);
				case FilterTypes.TextLog:
					return new TextLogFilterModel(target, (TextLogFilterModel)source.TypeModel);
				case FilterTypes.GraphAuditLog:
					return new GraphAuditLogFilterModel(target, (GraphAuditLogFilterModel)source.TypeModel);
				// These five filter types all map to GenericFilterModel, and every switch in this
				// class groups them the same way.
				case FilterTypes.DirectoryService:
				case FilterTypes.Process:
				case FilterTypes.HttpResponse:
				case FilterTypes.RegistryValue:
				case FilterTypes.PowerShell:
					return new GenericFilterModel(target, (GenericFilterModel)source.TypeModel);
				case FilterTypes.SnmpTrap:
					return new SnmpTrapFilterModel(target, (SnmpTrapFilterModel)source.TypeModel);
			}
			// Reached for any FilterTypes value that no case above lists.
			return null;
		}

		/// <summary>
		/// Create a new model that allows ALL entries.
		/// Usefull for edit new filter dialogs
		/// </summary>
		public static BaseFilterModel Create(FilterModel target)
		{
			// No source is given, so target.Type alone picks the class and must already hold the
			// wanted type.
			switch (target.Type)
			{
				case FilterTypes.EventLog:
					return new EventLogFilterModel(target);
				case FilterTypes.Syslog:
					return new SyslogFilterModel(target);
				case FilterTypes.TextLog:
					return new TextLogFilterModel(target);
				case FilterTypes.GraphAuditLog:
					return new GraphAuditLogFilterModel(target);
				case FilterTypes.DirectoryService:
				case FilterTypes.Process:
				case FilterTypes.HttpResponse:
				case FilterTypes.RegistryValue:
				case FilterTypes.PowerShell:
					return new GenericFilterModel(target);
				case FilterTypes.SnmpTrap:
					return new SnmpTrapFilterModel(target);
			}
			return null;
		}

		/// <summary>
		/// Create a new model by reading the value from a BinaryReader.
		/// </summary>
		/// <param name="br">The stream to read the value</param>
		/// <returns>A new copy of the model or null if not found.</returns>
		public static BaseFilterModel Create(FilterModel target, BinaryReader br)
		{
			// The type is taken from target and is not read from br, so br must be positioned at
			// the data of the class that target.Type selects.
			switch (target.Type)
			{
				case FilterTypes.EventLog:
					return new EventLogFilterModel(target, br);
				case FilterTypes.Syslog:
					return new SyslogFilterModel(target, br);
				case FilterTypes.TextLog:
					return new TextLogFilterModel(target, br);
				case FilterTypes.GraphAuditLog:
					return new GraphAuditLogFilterModel(target, br);
				case FilterTypes.DirectoryService:
				case FilterTypes.Process:
				case FilterTypes.HttpResponse:
				case FilterTypes.RegistryValue:
				case FilterTypes.PowerShell:
					return new GenericFilterModel(target, br);
				case FilterTypes.SnmpTrap:
					return new SnmpTrapFilterModel(target, br);
			}
			// On an unmatched type nothing is read from br, so the stream is left where it was.
			return null;
		}

		/// <summary>
		/// Two-level choice: target.Type picks the family and type picks the subtype within it.
		/// Example: GraphAuditLog with Simple matches no inner case, leaves the switch through the
		/// break and returns null.
		/// </summary>
		public static BaseFilterModel CreateSubType(FilterModel target, FilterSubTypes type)
		{
			switch (target.Type)
			{
				case FilterTypes.EventLog:
					switch (type)
					{
						case FilterSubTypes.Simple:
							return new EventLogSimpleFilterModel(target);
						case FilterSubTypes.CSharp:
							return new EventLogCSharpFilterModel(target);
						case FilterSubTypes.Complex:
							return new EventLogComplexFilterModel(target);
					}
					// Reached when type is none of the three listed; this break leaves the outer
					// switch, so the method returns null.
					break;
				case FilterTypes.Syslog:
					switch (type)
					{
						case FilterSubTypes.Simple:
							return new SyslogSimpleFilterModel(target);
						case FilterSubTypes.CSharp:
							return new SyslogCSharpFilterModel(target);
						case FilterSubTypes.Complex:
							return new SyslogComplexFilterModel(target);
					}
					break;
				case FilterTypes.TextLog:
					switch (type)
					{
						case FilterSubTypes.Simple:
							return new TextLogSimpleFilterModel(target);
						case FilterSubTypes.CSharp:
							return new TextLogCSharpFilterModel(target);
						case FilterSubTypes.Complex:
							return new TextLogComplexFilterModel(target);
					}
					break;
				// GraphAuditLog offers Complex and CSharp here, with no Simple model.
				case FilterTypes.GraphAuditLog:
					switch (type)
					{
						case FilterSubTypes.Complex:
							return new GraphAuditLogComplexFilterModel(target);
						case FilterSubTypes.CSharp:
							return new GraphAuditLogCSharpFilterModel(target);
					}
					break;
				// The generic types support Complex only, so Simple or CSharp yields null.
				case FilterTypes.DirectoryService:
				case FilterTypes.Process:
				case FilterTypes.HttpResponse:
				case FilterTypes.RegistryValue:
				case FilterTypes.PowerShell:
					if (type == FilterSubTypes.Complex)
						return new GenericComplexFilterModel(target);
					break;
				// Like GraphAuditLog, SnmpTrap offers Complex and CSharp but no Simple model.
				case FilterTypes.SnmpTrap:
					switch (type)
					{
						case FilterSubTypes.Complex:
							return new SnmpTrapComplexFilterModel(target);
						case FilterSubTypes.CSharp:
							return new SnmpTrapCSharpFilterModel(target);
					}
					break;
			}
			return null;
		}

		/// <summary>
		/// Same grouping as the overload above, but the subtype comes from source.Type and the new
		/// model copies source.TypeModel cast to that subtype's class. If source belongs to a
		/// different family than target.Type, the cast throws.
		/// </summary>
		public static BaseFilterModel CreateSubType(FilterModel target, BaseSubTypeFilterModel source)
		{
			switch (target.Type)
			{
				case FilterTypes.EventLog:
					switch (source.Type)
					{
						case FilterSubTypes.Simple:
							return new EventLogSimpleFilterModel(target, (EventLogSimpleFilterModel)source.TypeModel);
						case FilterSubTypes.CSharp:
							return new EventLogCSharpFilterModel(target, (EventLogCSharpFilterModel)source.TypeModel);
						case FilterSubTypes.Complex:
							return new EventLogComplexFilterModel(target, (EventLogComplexFilterModel)source.TypeModel);
					}
					break;
				case FilterTypes.Syslog:
					switch (source.Type)
					{
						case FilterSubTypes.Simple:
							return new SyslogSimpleFilterModel(target, (SyslogSimpleFilterModel)source.TypeModel);
						case FilterSubTypes.CSharp:
							return new SyslogCSharpFilterModel(target, (SyslogCSharpFilterModel)source.TypeModel);
						case FilterSubTypes.Complex:
							return new SyslogComplexFilterModel(target, (SyslogComplexFilterModel)source.TypeModel);
					}
					break;
				case FilterTypes.TextLog:
					switch (source.Type)
					{
						case FilterSubTypes.Simple:
							return new TextLogSimpleFilterModel(target, (TextLogSimpleFilterModel)source.TypeModel);
						case FilterSubTypes.CSharp:
							return new TextLogCSharpFilterModel(target, (TextLogCSharpFilterModel)source.TypeModel);
						case FilterSubTypes.Complex:
							return new TextLogComplexFilterModel(target, (TextLogComplexFilterModel)source.TypeModel);
					}
					break;
				case FilterTypes.GraphAuditLog:
					switch (source.Type)
					{
						case FilterSubTypes.Complex:
							return new GraphAuditLogComplexFilterModel(target, (GraphAuditLogComplexFilterModel)source.TypeModel);
						case FilterSubTypes.CSharp:
							return new GraphAuditLogCSharpFilterModel(target, (GraphAuditLogCSharpFilterModel)source.TypeModel);
					}
					break;
				case FilterTypes.DirectoryService:
				case FilterTypes.Process:
				case FilterTypes.HttpResponse:
				case FilterTypes.RegistryValue:
				case FilterTypes.PowerShell:
					if (source.Type == FilterSubTypes.Complex)
						return new GenericComplexFilterModel(target, (GenericComplexFilterModel)source.TypeModel);
					break;
				case FilterTypes.SnmpTrap:
					switch (source.Type)
					{
						case FilterSubTypes.Complex:
							return new SnmpTrapComplexFilterModel(target, (SnmpTrapComplexFilterModel)source.TypeModel);
						case FilterSubTypes.CSharp:
							return new SnmpTrapCSharpFilterModel(target, (SnmpTrapCSharpFilterModel)source.TypeModel);
					}
					break;
			}
			return null;
		}

		/// <summary>
		/// Stream form of the overloads above. The subtype is passed in and is not read from br, so
		/// br must be positioned at the data of that subtype's class.
		/// </summary>
		public static BaseFilterModel CreateSubType(FilterModel target, FilterSubTypes type, BinaryReader br)
		{
			switch (target.Type)
			{
				case FilterTypes.EventLog:
					switch (type)
					{
						case FilterSubTypes.Simple:
							return new EventLogSimpleFilterModel(target, br);
						case FilterSubTypes.CSharp:
							return new EventLogCSharpFilterModel(target, br);
						case FilterSubTypes.Complex:
							return new EventLogComplexFilterModel(target, br);
					}
					break;
				case FilterTypes.Syslog:
					switch (type)
					{
						case FilterSubTypes.Simple:
							return new SyslogSimpleFilterModel(target, br);
						case FilterSubTypes.CSharp:
							return new SyslogCSharpFilterModel(target, br);
						case FilterSubTypes.Complex:
							return new SyslogComplexFilterModel(target, br);
					}
					break;
				case FilterTypes.TextLog:
					switch (type)
					{
						case FilterSubTypes.Simple:
							return new TextLogSimpleFilterModel(target, br);
						case FilterSubTypes.CSharp:
							return new TextLogCSharpFilterModel(target, br);
						case FilterSubTypes.Complex:
							return new TextLogComplexFilterModel(target, br);
					}
					break;
				case FilterTypes.GraphAuditLog:
					switch (type)
					{
						case FilterSubTypes.Complex:
							return new GraphAuditLogComplexFilterModel(target, br);
						case FilterSubTypes.CSharp:
							return new GraphAuditLogCSharpFilterModel(target, br);
					}
					break;
				case FilterTypes.DirectoryService:
				case FilterTypes.Process:
				case FilterTypes.HttpResponse:
				case FilterTypes.RegistryValue:
				case FilterTypes.PowerShell:
					if (type == FilterSubTypes.Complex)
						return new GenericComplexFilterModel(target, br);
					break;
				case FilterTypes.SnmpTrap:
					switch (type)
					{
						case FilterSubTypes.Complex:
							return new SnmpTrapComplexFilterModel(target, br);
						case FilterSubTypes.CSharp:
							return new SnmpTrapCSharpFilterModel(target, br);
					}
					break;
			}
			return null;
		}

		/// <summary>
		/// Builds an EventLog filter in Simple mode with three criteria that share one findText,
		/// matchCase and useRegEx. The criteria set Text, Sources and Categories in turn. Example:
		/// findText "disk" gives one criterion with Text "disk", one with Sources "disk" and one
		/// with Categories "disk".
		/// </summary>
		private static FilterModel CreateEventLogSimpleFilterModel(string findText, bool matchCase, bool useRegEx)
		{
			FilterModel fm = new FilterModel(FilterTypes.EventLog);
			EventLogFilterModel efm = fm.TypeModel as EventLogFilterModel;
			// If TypeModel is not an EventLogFilterModel, the FilterModel is returned without any
			// criteria.
			if (efm != null)
			{
				efm.Type = FilterSubTypes.Simple;
				// This cast relies on TypeModel being an EventLogSimpleFilterModel once Type has
				// been set to Simple on the line above.
				EventLogSimpleFilterModel esfm = (EventLogSimpleFilterModel)efm.TypeModel;
				EventLogFilterCriteriaModel efcm = new EventLogFilterCriteriaModel { Text = findText, MatchCase = matchCase, UseRegEx = useRegEx };
				esfm.CriteriaModels.Add(efcm, true);

				efcm = new EventLogFilterCriteriaModel { Sources = findText, MatchCase = matchCase, UseRegEx = useRegEx };
				esfm.CriteriaModels.Add(efcm, true);

				efcm = new EventLogFilterCriteriaModel { Categories = findText, MatchCase = matchCase, UseRegEx = useRegEx };
				esfm.CriteriaModels.Add(efcm, true);
			}
			return fm;
		}

		/// <summary>
		/// Syslog counterpart of the event-log helper, but with a single criterion that sets only
		/// Text.
		/// </summary>
		public static FilterModel CreateSyslogSimpleFilterModel(string findText, bool matchCase, bool useRegEx)
		{
			FilterModel fm = new FilterModel(FilterTypes.Syslog);
			SyslogFilterModel sfm = fm.TypeModel as SyslogFilterModel;
			if (sfm != null)
			{
				sfm.Type = FilterSubTypes.Simple;
				SyslogSimpleFilterModel ssfm = (SyslogSimpleFilterModel)sfm.TypeModel;
				SyslogFilterCriteriaModel sfcm = new SyslogFilterCriteriaModel { Text = findText, MatchCase = matchCase, UseRegEx = useRegEx };
				ssfm.CriteriaModels.Add(sfcm, true);
			}
			return fm;
		}

		/// <summary>
		/// TextLog counterpart, also with a single criterion that sets only Text.
		/// </summary>
		public static FilterModel CreateTextLogSimpleFilterModel(string findText, bool matchCase, bool useRegEx)
		{
			FilterModel fm = new FilterModel(FilterTypes.TextLog);
			TextLogFilterModel tfm = fm.TypeModel as TextLogFilterModel;
			if (tfm != null)
			{
				tfm.Type = FilterSubTypes.Simple;
				TextLogSimpleFilterModel tsfm = (TextLogSimpleFilterModel)tfm.TypeModel;
				TextLogFilterCriteriaModel tfcm = new TextLogFilterCriteriaModel { Text = findText, MatchCase = matchCase, UseRegEx = useRegEx };
				tsfm.CriteriaModels.Add(tfcm, true);
			}
			return fm;
		}

		/// <summary>
		/// Wraps Model.TypeModel in its view model. The type parameter, not Model.Type, picks the
		/// class, so the two must agree or the cast throws.
		/// </summary>
		public static BaseSubTypeFilterViewModel CreateTypeViewModel(FilterModel Model, FilterTypes type)
		{
			switch (type)
			{
				case FilterTypes.EventLog:
					return new EventLogFilterViewModel((EventLogFilterModel)Model.TypeModel);
				case FilterTypes.Syslog:
					return new SyslogFilterViewModel((SyslogFilterModel)Model.TypeModel);
				case FilterTypes.TextLog:
					return new TextLogFilterViewModel((TextLogFilterModel)Model.TypeModel);
				case FilterTypes.GraphAuditLog:
					return new GraphAuditLogFilterViewModel((GraphAuditLogFilterModel)Model.TypeModel);
				case FilterTypes.DirectoryService:
				case FilterTypes.Process:
				case FilterTypes.HttpResponse:
				case FilterTypes.RegistryValue:
				case FilterTypes.PowerShell:
					return new GenericFilterViewModel((GenericFilterModel)Model.TypeModel);
				case FilterTypes.SnmpTrap:
					return new SnmpTrapFilterViewModel((SnmpTrapFilterModel)Model.TypeModel);
			}
			return null;
		}

		/// <summary>
		/// Builds the three-criterion event-log search model and hands it to a new
		/// EventLogFilterService.
		/// </summary>
		public static IFilterService<CBEventLogEntry> CreateEventLogService(string findText, bool matchCase, bool useRegEx)
		{
			return new EventLogFilterService(CreateEventLogSimpleFilterModel(findText, matchCase, useRegEx));
		}

		public static IFilterService<GraphAuditLogEntry> CreateGraphAuditLogService(string findText, bool matchCase, bool useRegEx)
		{
			return new GraphAuditLogFilterService(CreateGraphAuditLogFilterModel(findText, matchCase, useRegEx));
		}

		/// <summary>
		/// Uses the Complex subtype instead of Simple: three Criteria test Status, CorrelationId
		/// and Message, each with Operand "Contains" and the same text and options. The first
		/// leaves Logical at its default, while the second and third set it to "OR".
		/// </summary>
		public static FilterModel CreateGraphAuditLogFilterModel(string findText, bool matchCase, bool useRegEx)
		{
			FilterModel filterModel = new FilterModel(FilterTypes.GraphAuditLog);
			GraphAuditLogFilterModel graphAuditLogFilterModel = filterModel.TypeModel as GraphAuditLogFilterModel;
			if (graphAuditLogFilterModel != null)
			{
				graphAuditLogFilterModel.Type = FilterSubTypes.Complex;
				BaseComplexFilterModel baseComplexFilterModel = graphAuditLogFilterModel.TypeModel as BaseComplexFilterModel;
				// If the subtype model is not a BaseComplexFilterModel, the FilterModel is
				// returned without any criteria.
				if (baseComplexFilterModel != null)
				{
					Criteria criteria = new Criteria()
					{
						CriteriaType = CriteriaType.Status,
						Operand = "Contains",
						Value = findText,
						MatchCase = matchCase,
						UseRegEx = useRegEx
					};
					// Each criterion names the group as its Parent and is also added to the
					// group's children, so the link runs in both directions.
					criteria.Parent = baseComplexFilterModel.Group;
					baseComplexFilterModel.Group.AddChild(criteria);
					criteria = new Criteria()
					{
						CriteriaType = CriteriaType.CorrelationId,
						Logical = "OR",
						Operand = "Contains",
						Value = findText,
						MatchCase = matchCase,
						UseRegEx = useRegEx
					};
					criteria.Parent = baseComplexFilterModel.Group;
					baseComplexFilterModel.Group.AddChild(criteria);
					criteria = new Criteria()
					{
						CriteriaType = CriteriaType.Message,
						Logical = "OR",
						Operand = "Contains",
						Value = findText,
						MatchCase = matchCase,
						UseRegEx = useRegEx
					};
					criteria.Parent = baseComplexFilterModel.Group;
					baseComplexFilterModel.Group.AddChild(criteria);
				}
			}
			return filterModel;
		}

		public static IFilterService<SyslogEntry> CreateSyslogService(string findText, bool matchCase, bool useRegEx)
		{
			return new SyslogFilterService(CreateSyslogSimpleFilterModel(findText, matchCase, useRegEx));
		}

		public static IFilterService<TextLogEntry> CreateTextLogService(string findText, bool matchCase, bool useRegEx)
		{
			// TextLogFilterService is generic over the entry type, so the same TextLog model
			// serves both TextLogEntry and RealTimeTextLogEntry.
			return new TextLogFilterService<TextLogEntry>(CreateTextLogSimpleFilterModel(findText, matchCase, useRegEx));
		}

		public static IFilterService<RealTimeTextLogEntry> CreateRealTimeTextLogService(string findText, bool matchCase, bool useRegEx)
		{
			return new TextLogFilterService<RealTimeTextLogEntry>(CreateTextLogSimpleFilterModel(findText, matchCase, useRegEx));
		}
		/// <summary>
		/// Create new filter service based on the created filterModel
		/// </summary>
		public static IFilterService<CBEventLogEntry> CreateEventLogService(FilterModel filterModel)
		{
			// The overloads that take a FilterModel build nothing and pass the given model to the
			// service unchanged.
			return new EventLogFilterService(filterModel);
		}

		public static IFilterService<SyslogEntry> CreateSyslogService(FilterModel filterModel)
		{
			return new SyslogFilterService(filterModel);
		}

		public static IFilterService<TextLogEntry> CreateTextLogService(FilterModel filterModel)
		{
			return new TextLogFilterService<TextLogEntry>(filterModel);
		}

		public static IFilterService<RealTimeTextLogEntry> CreateRealTimeTextLogService(FilterModel filterModel)
		{
			return new TextLogFilterService<RealTimeTextLogEntry>(filterModel);
		}
	}
}
