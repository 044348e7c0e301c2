using System;
using System.IO;

namespace SM.LogManager.Lib.Filters
{
	/// <summary>
	/// Reads a filter of filters.dat by its type code. The subtype (0 in version 1 files) does not
	/// change the layout of the kinds read here. Kinds this product cannot import are refused.
	/// </summary>
	public static class FilterFactory
	{
		public static BaseFilterCfg CreateCfgInstance(uint id, FilterType type, byte subType, BinaryReader br)
		{
			switch (type)
			{
				case FilterType.EVENT_LOG_SIMPLE: return new EventLog.SimpleFilterCfg(id, br);
				case FilterType.EVENT_LOG_COMPLEX: return new EventLog.ComplexFilterCfg(id, br);
				case FilterType.EVENT_LOG_SUCCESS_LOGON: return new EventLog.SuccessLogonFilterCfg(id, br);
				case FilterType.SYSLOG: return new Syslog.ComplexFilterCfg(id, br);
				case FilterType.TEXT_LOG_TABLE: return new TextLog.TableFilterCfg(id, br);
				default: throw new NotSupportedException(string.Format("Filters of type {0} cannot be read.", type));
			}
		}
	}
}
