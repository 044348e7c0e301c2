namespace ServerManager.Lib.Views.EventLogs
{
	using System;
	using System.Diagnostics;
	using System.Text;
	using System.Text.RegularExpressions;

	using ServerManager.Lib.Logs.EventLogs.Entries;

	/// <summary>
	/// Define a simple filter
	/// </summary>
	public class Filter : BaseFilter
	{
		/// <summary>
		/// Host name pattern
		/// </summary>
		public string Host;

		/// <summary>
		/// Event id pattern
		/// </summary>
		public string Event;

		/// <summary>
		/// Message pattern
		/// </summary>
		public string Message;

		/// <summary>
		/// Should the pattern be case sensative?
		/// </summary>
		public bool MatchCase;

		/// <summary>
		/// Is the search term regular expression
		/// </summary>
		public bool UseRegEx;

		/// <summary>
		/// Source filter pattern
		/// </summary>
		public string Source;

		/// <summary>
		/// Category filter pattern
		/// </summary>
		public string Category;

		/// <summary>
		/// User filter pattern
		/// </summary>
		public string User;

		/// <summary>
		/// These are built from the patterns by Update. IsMatch skips a field whose regex is still
		/// null, so changing Host, Source, Category or User without calling Update leaves the old
		/// check in force.
		/// </summary>
		private Regex regExHost;
		private Regex regExSource;
		private Regex regExCategory;
		private Regex regExUser;

		/// <summary>
		/// Constructs a new filter
		/// </summary>
		public Filter()
		{
		}

		/// <summary>
		/// This must be called to rebuild the patterns and time checks after the criteria change
		/// </summary>
		public void Update()
		{
			// Create the individual regular expressions if supplied
			UpdateRegExVariables();

			// Update time checking
			UpdateTimes();
		}

		/// <summary>
		/// Returns True if the EventLogEntry e meets the filter criteria
		/// </summary>
		/// <param name="e">The entry to test</param>
		/// <returns>True if the EventLogEntry meets the filter criteria</returns>
		public bool IsMatch(CBEventLogEntry e)
		{
			// Event ID
			if (Event != null && Event != "")
			{
				// Event holds comma-separated ids or "low-high" ranges, e.g. "100, 200-210"
				// matches 205 but not 150.
				if (!EventIdMatchesPattern(e.EventId)) return false;
			}

			// MESSAGE
			if (Message != null && Message != "")
			{
				if (MatchCase)
				{
					if (UseRegEx)
					{
						// Unlike the other fields, the message pattern is used as typed rather
						// than as a wildcard list, and MatchCase applies only here.
						if (!Regex.IsMatch(e.Message, Message)) return false;
					}
					else
					{
						if (e.Message.IndexOf(Message) == -1) return false;
					}
				}
				else
				{
					if (UseRegEx)
					{
						if (!Regex.IsMatch(e.Message, Message, RegexOptions.IgnoreCase)) return false;
					}
					else
					{
						if (e.Message.ToLower().IndexOf(Message.ToLower()) == -1) return false;
					}
				}
			}

			// HOST
			if (Host != null && Host != "")
			{
				if (regExHost != null)
				{
					if (!regExHost.IsMatch(e.Host)) return false;
				}
			}

			// SOURCE
			if (Source != null && Source != "")
			{
				if (regExSource != null)
				{
					if (!regExSource.IsMatch(e.Source)) return false;
				}
			}

			// CATEGORY 
			if (Category != null && Category != "")
			{
				if (regExCategory != null)
				{
					if (!regExCategory.IsMatch(e.Category)) return false;
				}
			}

			// USER
			if (User != null && User != "")
			{
				if (regExUser != null)
				{
					if (!regExUser.IsMatch(e.User)) return false;
				}
			}

			// AFTER
			if (UseAfter)
			{
				// Both time bounds are inclusive, so an entry stamped exactly at After or Before
				// still matches.
				if(After.Ticks > e.DateTime.Ticks)
				{
					return false;
				}
			}

			// BEFORE
			if (UseBefore)
			{
				if(Before.Ticks < e.DateTime.Ticks)
				{
					return false;
				}
			}
	
			// SUCCESS
			return true;
		}

		/// <summary>
		/// Determine if the eventId is acceptable with the supplied pattern
		/// </summary>
		/// <param name="actualEventId">The id to determine if it is acceptable</param>
		/// <returns>True if the eventId is acceptable with the supplied pattern</returns>
		private bool EventIdMatchesPattern(int actualEventId)
		{
			bool found = false;

			// Loop through each criteria
			string[] eventIdsSplit = this.Event.Split(',');
			foreach (string eventIdSplit in eventIdsSplit)
			{
				// Split it into the begin and end ranges
				string[] idRange = eventIdSplit.Split('-');
				// Only a part with exactly one dash is a range, and both of its ends are
				// inclusive. A part whose ends do not parse is skipped rather than failing the
				// filter.
				if (idRange.Length == 2)
				{
					try
					{
						int begRange = System.Convert.ToInt32(idRange[0].Trim());
						int endRange = System.Convert.ToInt32(idRange[1].Trim());
						if (actualEventId >= begRange && actualEventId <= endRange)
						{
							found = true;
							break;
						}
					}
					catch (Exception)
					{
					}
				}
				else if (eventIdSplit.Trim() == actualEventId.ToString())
				{
					found = true;
					break;
				}
			}
			return found;
		}
		
		// Create the individual regular expressions if supplied
		private void UpdateRegExVariables()
		{
			// HOST
			regExHost = CreateRegEx(Host);

			// SOURCE
			regExSource = CreateRegEx(Source);

			// CATEGORY 
			regExCategory = CreateRegEx(Category);

			// USER
			regExUser = CreateRegEx(User);
		}

		private Regex CreateRegEx(string pattern)
		{
			if(!string.IsNullOrEmpty(pattern))
			{
				// Host, Source, Category and User always match case-insensitively. Commas separate
				// wildcard masks, which are joined as alternatives, e.g. "web*,db01" becomes
				// "(\Aweb.*|\Adb01$)". Masks are not trimmed, so a space after a comma becomes
				// part of the mask.
				return new Regex(CreateRegEx(pattern.Split(',')), RegexOptions.IgnoreCase);
			}
			return(null);
		}

		private string CreateRegEx(string[] vals)
		{
			StringBuilder sb = new StringBuilder();
			if(vals != null && vals.Length > 0)
			{
				sb.Append("(");
				for (int i = 0; i < vals.Length; i++)
				{
					sb.Append(ConvertToRegEx(vals[i]));
					if (i+1 < vals.Length) sb.Append("|");
				}
				sb.Append(")");
			}

			return(sb.ToString());
		}

		private string ConvertToRegEx(string mask)
		{
			// For the most part assume that this is a 'normal' wildcard string and convert into 
			//	a Regex string
            
			// Replace '\' with '\\' (this must come first)
			mask = mask.Replace("\\","\\\\");

			// Change the '[' to indicate just that (But don't
			//	allow a character range)
			mask = mask.Replace("[","\\[");

			// Replace ']' with '\]'
			mask = mask.Replace("]","\\]");

			// Replace '$' with '\$'
			mask = mask.Replace("$","\\$");

			// Replace '.' with '\.'
			mask = mask.Replace(".","\\.");

			// Replace '+' with '\+'
			mask = mask.Replace("+","\\+");

			// Replace '(' with '\('
			mask = mask.Replace("(","\\(");

			// Replace ')' with '\)'
			mask = mask.Replace(")","\\)");

			// The anchors must be added before '*' becomes ".*", since the start and end checks
			// look for the raw '*'. A mask without a leading '*' must match from the start of the
			// value.
			if(!mask.StartsWith("*"))
			{
				mask = "\\A" + mask;
			}

			if(!mask.EndsWith("*"))
			{
                if (!mask.EndsWith("?"))
                {
                    mask += "$";
                }
			}

			// Replace '*' with '.*'
			mask = mask.Replace("*",".*");

			// Replace '?' with '.'
			mask = mask.Replace('?','.');

            return (mask);
		}
	}
}
