/*
 * Decides whether one event log entry satisfies one filter criterion. IsMatch runs the
 * type-specific test in IsMatchEx and then inverts the outcome when the criterion's Not flag is
 * set. Levels are tested as flag masks and event IDs as comma-separated lists of numbers and
 * ranges. Text fields, message key-value pairs and column values go to the base class matchers,
 * and unknown criterion types fall through to the base class.
 */
using System;
using XPlatformShared;

namespace ServerManagerLibrary
{
	public class EventLogFilterService : BaseFilterService<EventLogFilterCriteriaModel, CBEventLogEntry>
	{
		public EventLogFilterService(FilterModel model) : base(model)
		{
		}

		/// <summary>
		/// Reads the ID list through KeyValueDictionary and tests membership. A token "a-b" matches
		/// IDs a to b inclusive, and any other token must equal the ID's decimal text after
		/// trimming. The first hit stops the scan, and a range that fails to parse is skipped.
		/// </summary>
		private bool EventIdMatchesPattern(EventLogFilterCriteriaModel c, int actualEventId)
		{
			string eventsString = KeyValueDictionary.Get(c.Events);
			bool retVal = false;
			string[] events = eventsString.Split(',');

			foreach (string s in events)
			{
				string[] x = s.Split('-');
				if (x.Length == 2)
				{
					try
					{
						int startEvent = Convert.ToInt32(x[0].Trim());
						int endEvent = Convert.ToInt32(x[1].Trim());

						if (actualEventId >= startEvent && actualEventId <= endEvent)
						{	// Matched
							retVal = true;
							break;
						}
					}
					catch (Exception)
					{
					}
				}
				else if (s.Trim() == actualEventId.ToString())
				{	// Matched
					retVal = true;
					break;
				}
			}
			return retVal;
		}

		public override bool IsMatch(Criteria c, CBEventLogEntry e)
		{
			bool result = IsMatchEx(c, e);
			return c.Not ? !result : result;
		}

		private bool IsMatchEx(Criteria c, CBEventLogEntry e)
		{
			switch (c.CriteriaType)
			{
				case CriteriaType.Level:
					return MatchType(c, e);

				case CriteriaType.Event:
					// Without RegEx the value is parsed as an ID list; with it, the ID is turned
					// into decimal text and handed to the string matcher.
					if (!c.UseRegEx)
					{
						return MatchEventId(c, e.EventId);
					}
					else
					{
						return MatchString(c, e.EventId.ToString());
					}

				case CriteriaType.Host:
					return MatchString(c, e.Host);

				case CriteriaType.Log:
					return MatchString(c, e.Log);

				case CriteriaType.Source:
					return MatchString(c, e.Source);

				case CriteriaType.Category:
					return MatchString(c, e.Category);

				case CriteriaType.User:
					return MatchString(c, e.User);

				case CriteriaType.GroupKvps:
					return MatchGroupKvps(c, e.Message);

				case CriteriaType.Kvps:
					return MatchKvps(c, e.ColumnValueModels);

				default:
					return base.IsMatchEx(c, e);
			}
		}

		private bool MatchType(Criteria c, CBEventLogEntry e)
		{
			// The entry's level bits must all lie inside the criterion mask: with mask 6, level 2
			// gives 2 & 6 == 2 and matches, while level 1 gives 0 and does not. "!=" inverts this,
			// and any other operand never matches.
			if (c.Operand == "=")
			{
				return ((e.Level & (EntryType)c.IntValue) == e.Level);
			}
			else if (c.Operand == "!=")
			{
				return ((e.Level & (EntryType)c.IntValue) != e.Level);
			}
			else
			{
				return false;
			}
		}

		private bool MatchEventId(Criteria c, int actualEventId)
		{
			string[] events = c.Value.Split(',');
			string operand = c.Operand;

			// Relational operands collapse the whole list to one bound. Each range (reversed ends
			// are swapped) and each single ID widens the min and max, 0 means not yet set, and
			// unparseable tokens are skipped. For "100-200, 50" min is 50 and max is 200, so "<"
			// and "<=" compare against 50 and ">" and ">=" against 200.
			if (operand == "<" || operand == "<=" || operand == ">" || operand == ">=")
			{
				int minEvent = 0, maxEvent = 0;
				foreach (string s in events)
				{
					string[] x = s.Split('-');
					if (x.Length == 2)
					{
						try
						{
							int startEvent = Convert.ToInt32(x[0].Trim());
							int endEvent = Convert.ToInt32(x[1].Trim());

							if (startEvent > endEvent)
							{
								int tmp = endEvent;
								endEvent = startEvent;
								startEvent = tmp;
							}

							if (minEvent == 0)
								minEvent = startEvent;
							else
								minEvent = Math.Min(startEvent, minEvent);

							if (maxEvent == 0)
								maxEvent = endEvent;
							else
								maxEvent = Math.Max(endEvent, maxEvent);
						}
						catch (Exception)
						{
						}
					}
					else
					{
						try
						{
							int value = Convert.ToInt32(s);
							if (minEvent == 0)
								minEvent = value;
							else
								minEvent = Math.Min(value, minEvent);

							if (maxEvent == 0)
								maxEvent = value;
							else
								maxEvent = Math.Max(value, maxEvent);
						}
						catch (Exception)
						{
						}
					}
				}

				// When only one value was found, or nothing parsed and both stay 0, that single
				// value is used for every operand.
				if (minEvent == maxEvent)
					return MatchInt32(c, minEvent, actualEventId);

				if (operand == "<" || operand == "<=")
					return MatchInt32(c, minEvent, actualEventId);

				if (operand == ">" || operand == ">=")
					return MatchInt32(c, maxEvent, actualEventId);

				return false;
			}
			else
			{
				// Other operands test membership, and "!=" inverts it. With "4624-4634, 1102" and
				// ID 1102, the range fails but the trimmed second token equals "1102", so the
				// result is true, or false under "!=".
				bool retVal = false;
				foreach (string s in events)
				{
					string[] x = s.Split('-');
					if (x.Length == 2)
					{
						try
						{
							int startEvent = Convert.ToInt32(x[0].Trim());
							int endEvent = Convert.ToInt32(x[1].Trim());

							if (actualEventId >= startEvent && actualEventId <= endEvent)
							{	// Matched
								retVal = true;
								break;
							}
						}
						catch (Exception)
						{
						}
					}
					else if (String.Compare(s.Trim(), actualEventId.ToString()) == 0)
					{
						retVal = true;
						break;
					}
				}

				if (operand == "!=")
					return !retVal;

				return retVal;
			}
		}
	}
}
