/*
 * Tests one filter criterion against a syslog entry. Facility and priority are compared as byte
 * values, the text fields and host through the string matcher, and column values through the
 * column matcher, with anything else going to the base class. IsMatch then inverts the result when
 * Not is set.
 */
using XPlatformShared;

namespace ServerManagerLibrary
{
	public class SyslogFilterService : BaseFilterService<SyslogFilterCriteriaModel, SyslogEntry>
	{
		public SyslogFilterService(FilterModel model) : base(model)
		{
		}

		public override bool IsMatch(Criteria c, SyslogEntry e)
		{
			bool result = IsMatchEx(c, e);
			return c.Not ? !result : result;
		}

		protected bool IsMatchEx(Criteria c, SyslogEntry e)
		{
			switch (c.CriteriaType)
			{
				case CriteriaType.Facility:
					return MatchByte(c, (byte) e.Facility);

				case CriteriaType.Priority:
					return MatchByte(c, (byte)e.Priority);

				case CriteriaType.Application:
					return MatchString(c, e.Application);

				case CriteriaType.ProcessId:
					return MatchString(c, e.ProcessId);

				case CriteriaType.MessageId:
					return MatchString(c, e.MessageId);

				case CriteriaType.Data:
					return MatchString(c, e.Data);

				case CriteriaType.Host:
					return MatchString(c, e.Host);

				case CriteriaType.Kvps:
					return MatchKvps(c, e.ColumnValueModels);

				default:
					return base.IsMatchEx(c, e);
			}
		}

	}
}
