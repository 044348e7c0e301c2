/*
 * Tests one filter criterion against a graph audit log entry, inverting the outcome when the
 * criterion's Not flag is set and passing unknown criterion types to the base class.
 */
using Newtonsoft.Json;
using XPlatformShared.AuditLog;

namespace ServerManagerLibrary
{
	public class GraphAuditLogFilterService : BaseFilterService<BaseFilterCriteriaModel, GraphAuditLogEntry>
	{
		public GraphAuditLogFilterService(FilterModel model) : base(model)
		{
		}

		public override bool IsMatch(Criteria c, GraphAuditLogEntry e)
		{
			bool result = IsMatchEx(c, e);
			return c.Not ? !result : result;
		}

		private bool IsMatchEx(Criteria c, GraphAuditLogEntry e)
		{
			switch (c.CriteriaType)
			{
				case CriteriaType.Log:
					return MatchString(c, e.Log);

				case CriteriaType.Status:
					return MatchString(c, e.Status);

				case CriteriaType.CorrelationId:
					return MatchString(c, e.CorrelationId);

				case CriteriaType.GroupKvps:
					return MatchGroupKvps(c, e.MetaDataToString());

				case CriteriaType.Json:
					return MatchString(c, e.Json);
					
				case CriteriaType.Kvps:
					return MatchKvps(c, e.ColumnValueModels);

				// A message matches when either the JSON form of its key-value pairs or the plain
				// message text matches. With Not set, IsMatch turns this into neither of them
				// matching.
				case CriteriaType.Message:
					if (MatchString(c, JsonConvert.SerializeObject(e.ListOfKeyValuePairs)))
						return true;

					if (MatchString(c, e.ActualMessage))
						return true;

					return false;

				default:
					return base.IsMatchEx(c, e);
			}
		}
	}
}
