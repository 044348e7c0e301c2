/*
 * Event-log form of the simple filter, holding EventLogFilterCriteriaModel criteria. Each
 * constructor passes its arguments unchanged to the base class, and a new filter's default name is
 * a fixed resource string.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
	[Serializable]
	public class EventLogSimpleFilterModel : BaseSimpleFilterModel<EventLogFilterCriteriaModel>
	{
		public EventLogSimpleFilterModel()
		{
		}

		public EventLogSimpleFilterModel(FilterModel parent)
			: base(parent)
		{
		}

		public EventLogSimpleFilterModel(FilterModel parent, BinaryReader br)
			: base(parent, br)
		{
		}

		public EventLogSimpleFilterModel(FilterModel parent, EventLogSimpleFilterModel model)
			: base(parent, model)
		{
		}
		#region Overrides
		public override string GenerateNameFromValues()
		{
			return Resources.NEW_EVENT_LOG_FILTER;
		}
		#endregion
	}
}
