/*
 * Maps between the display strings shown in the date/time range combo box and the DateTimeRanges
 * enum. Items lists the strings in the order the combo box shows them. GetDateTimeRange turns a
 * string back into an enum value. GetDateTimeRangeItem turns an enum value into its string.
 * Anything unrecognised falls back to IGNORE in either direction, except NOTSET, which becomes an
 * empty string.
 */
#region Using directives


#endregion

namespace ServerManager.Lib.DateTimeRange
{
    public static class DateTimeRangeItems
    {
		public const string IGNORE = "Ignore";
		/// <summary>
		/// The trailing space is part of the value: a lookup string must include it to match.
		/// </summary>
		public const string LAST_7_DAYS = "Within the last 7 days ";
		public const string LAST_30_DAYS = "Within the last 30 days ";
		public const string LAST_90_DAYS = "Within the last 90 days";
		public const string TODAY = "Today";
		public const string YESTERDAY = "Yesterday";
		public const string THIS_WEEK = "This week";
		public const string LAST_WEEK = "Last week";
		public const string THIS_MONTH = "This month";
		public const string LAST_MONTH = "Last month";
		public const string THIS_YEAR = "Year to date";
		public const string LAST_YEAR = "Last year";
		public const string LAST_X_HOURS = "Last X hours";
		public const string CUSTOM = "Custom";
        
		/// <summary>
		/// Uses exact, case-sensitive comparison against each constant in turn.
		/// </summary>
		public static DateTimeRanges GetDateTimeRange(string val)
		{
			if (val == IGNORE)
			{
				return DateTimeRanges.IGNORE;
			}	
			else if (val == LAST_7_DAYS)
			{
				return DateTimeRanges.LAST_7_DAYS;
			}	
			else if (val == LAST_30_DAYS)
			{
				return DateTimeRanges.LAST_30_DAYS;
			}	
			else if (val == LAST_90_DAYS)
			{
				return DateTimeRanges.LAST_90_DAYS;
			}	
			else if (val == TODAY)
			{
				return DateTimeRanges.TODAY;
			}	
			else if (val == YESTERDAY)
			{
				return DateTimeRanges.YESTERDAY;
			}	
			else if (val == THIS_WEEK)
			{
				return DateTimeRanges.THIS_WEEK;
			}	
			else if (val == LAST_WEEK)
			{
				return DateTimeRanges.LAST_WEEK;
			}	
			else if (val == THIS_MONTH)
			{
				return DateTimeRanges.THIS_MONTH;
			}	
			else if (val == LAST_MONTH)
			{
				return DateTimeRanges.LAST_MONTH;
			}	
			else if (val == THIS_YEAR)
			{
				return DateTimeRanges.THIS_YEAR;
			}	
			else if (val == LAST_YEAR)
			{
				return DateTimeRanges.LAST_YEAR;
			}
		    else if (val == LAST_X_HOURS)
		    {
		        return DateTimeRanges.LAST_X_HOURS;
		    }
			else if (val == CUSTOM)
			{
				return DateTimeRanges.CUSTOM;
			}
			// Null, empty or unknown text all end here and are treated as IGNORE.
			return DateTimeRanges.IGNORE;
		}
        public static string GetDateTimeRangeItem(DateTimeRanges val)
		{
			switch (val)
			{
				case DateTimeRanges.IGNORE:
					return IGNORE;
				case DateTimeRanges.LAST_7_DAYS:
					return LAST_7_DAYS;
				case DateTimeRanges.LAST_30_DAYS:
					return LAST_30_DAYS;
				case DateTimeRanges.LAST_90_DAYS:
					return LAST_90_DAYS;
				case DateTimeRanges.TODAY:
					return TODAY;
				case DateTimeRanges.YESTERDAY:
					return YESTERDAY;
				case DateTimeRanges.THIS_WEEK:
					return THIS_WEEK;
				case DateTimeRanges.LAST_WEEK:
					return LAST_WEEK;
				case DateTimeRanges.THIS_MONTH:
					return THIS_MONTH;
				case DateTimeRanges.LAST_MONTH:
					return LAST_MONTH;
				case DateTimeRanges.THIS_YEAR:
					return THIS_YEAR;
				case DateTimeRanges.LAST_YEAR:
					return LAST_YEAR;
                case DateTimeRanges.LAST_X_HOURS:
		            return LAST_X_HOURS;
				case DateTimeRanges.CUSTOM:
					return CUSTOM;
                // NOTSET gives an empty string, and GetDateTimeRange maps that back to IGNORE
                // rather than NOTSET.
                case DateTimeRanges.NOTSET:
                    return string.Empty;
				// Covers any enum value without its own case, including numeric values cast to the
				// enum.
				default:
					return IGNORE;
			};
		}
        /// <summary>
        /// This order is the order of entries in the combo box; NOTSET has no entry here.
        /// </summary>
        public static string[] Items =
			{
				IGNORE, 
				LAST_7_DAYS, 
				LAST_30_DAYS,
				LAST_90_DAYS,
				TODAY,
				YESTERDAY,
				THIS_WEEK,
				LAST_WEEK,
				THIS_MONTH,
				LAST_MONTH,
				THIS_YEAR,
				LAST_YEAR,
                LAST_X_HOURS,
				CUSTOM
			};
    }
}
