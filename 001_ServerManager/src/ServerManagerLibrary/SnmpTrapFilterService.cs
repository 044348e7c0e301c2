using System;
using XPlatformShared;

namespace ServerManagerLibrary
{
	// Example SNMP Trap Event.
	// System Time: 11/17/2020 9:11:47 AM, Remote Host: 192.168.1.148, TrapOid: 1.3.6.1.6.3.1.1.5.4, Variable: , OID: 1.3.6.1.2.1.1.3.0, Data Type: TimeTicks, Value: 12315245
	// System Time: 11/17/2020 9:11:47 AM, Remote Host: 192.168.1.148, TrapOid: 1.3.6.1.6.3.1.1.5.4, Variable: , OID: 1.3.6.1.6.3.1.1.4.3.0, Data Type: ObjectIdentifier, Value: 1.3.6.1.4.1.232.0.1
	// System Time: 11/17/2020 9:11:47 AM, Remote Host: 192.168.1.148, TrapOid: 1.3.6.1.6.3.1.1.5.4, Variable: TrapOid, OID: 1.3.6.1.6.3.1.1.4.1.0, Data Type: ObjectIdentifier, Value: 1.3.6.1.4.1.232.0.1
	// System Time: 11/17/2020 9:11:47 AM, Remote Host: 192.168.1.148, TrapOid: 1.3.6.1.6.3.1.1.5.4, Variable: , OID: 1.3.6.1.4.1.232.11.2.8.1.1.999, Data Type: String, Value: Critical

	public class SnmpTrapFilterService : BaseFilterService<BaseFilterCriteriaModel, SnmpTrapEntry>
	{
		public SnmpTrapFilterService(FilterModel model) : base(model)
		{
		}

		public override bool IsMatch(Criteria c, SnmpTrapEntry e)
		{
			bool result = IsMatchEx(c, e);
			return c.Not ? !result : result;
		}

		/// <summary>
		/// The numeric value criteria parse both the criteria value and the entry value on every
		/// call; a criteria value that is not a number of the chosen type throws, while an entry
		/// value that is not one does not match.
		/// </summary>
		private bool IsMatchEx(Criteria c, SnmpTrapEntry e)
		{
			switch (c.CriteriaType)
			{
				case CriteriaType.Host:
					return MatchString(c, e.Host);

				case CriteriaType.TrapOid:
					return MatchString(c, e.TrapOid);

				case CriteriaType.Oid:
					return MatchString(c, e.Oid);

				case CriteriaType.SnmpDataType:
					// Data type is compared as its byte code, so the criteria value must hold that
					// code.
					return MatchByte(c, (byte)e.DataType);

				case CriteriaType.SnmpObjectIdentifierValue:
				case CriteriaType.SnmpStringValue:
				case CriteriaType.SnmpIPAddressValue:
					return MatchString(c, e.Value);

				case CriteriaType.SnmpIntValue:
					return Int32.TryParse(e.Value, out Int32 intEntryValue) && MatchInt32(c, Int32.Parse(c.Value), intEntryValue);

				case CriteriaType.SnmpUIntValue:
					return UInt32.TryParse(e.Value, out UInt32 uintEntryValue) && MatchUInt32(c, UInt32.Parse(c.Value), uintEntryValue);

				case CriteriaType.SnmpULongValue:
					return UInt64.TryParse(e.Value, out UInt64 ulongEntryValue) && MatchUInt64(c, UInt64.Parse(c.Value), ulongEntryValue);

				case CriteriaType.SnmpTimeSpanValue:
					// Time spans compare by tick count, so values in different text formats but
					// equal duration match.
					return TimeSpan.TryParse(e.Value, out TimeSpan timeSpanEntryValue) && MatchInt64(c, TimeSpan.Parse(c.Value).Ticks, timeSpanEntryValue.Ticks);

				default:
					return base.IsMatchEx(c, e);
			}
		}
	}
}
