using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Views.Syslogs
{
	/*==========================================================================================================================
	|	CLASS:	Filter
	|
	==========================================================================================================================*/ 	
	public class Filter : BaseFilter
	{
		// Field(s)
		public List<Facility>				Facilities = new List<Facility>();
		public List<Priority>				Priorities = new List<Priority>();
		public string						Message;
		public bool							MatchCase;
		public bool							UseRegEx;


		// Constructor(s)
		/*===========================================================================
		|	METHOD:	Filter()
		|	
		|	PURPOSE:	Constructor for the filter.
		|	
		===========================================================================*/
		public Filter()
		{
		}


		// Method(s)
		/*===========================================================================
		|	METHOD:	Update()
		|	
		|	PURPOSE:	Update the items props
		|	
		===========================================================================*/
		public void Update()
		{
			// Update the times
			UpdateTimes();
		}


		/*===========================================================================
		|	METHOD:	IsMatch()
		|	
		|	PURPOSE:	Determines if a Syslog entry matches a specified filter
		|	
		===========================================================================*/
		public bool IsMatch(ServerManager.Lib.Logs.Syslogs.Entries.SyslogEntry e)
		{
			// Figure out how we match
			if (Facilities != null && Facilities.Count > 0 && Facilities.Contains(e.Facility) == false)
				return false;
			// A null or empty list puts no restriction on that field; the same holds for
			// facilities above.
			if (Priorities != null && Priorities.Count > 0 && Priorities.Contains(e.Priority) == false)
				return false;
			// An empty message matches everything. With UseRegEx, Message is a pattern, and an
			// invalid one throws ArgumentException from Regex.IsMatch. Otherwise it is a substring
			// test, lower-cased with the current culture when case is ignored.
			if (string.IsNullOrEmpty(Message) == false)
			{
				// See if we're matching case
				if (MatchCase == true)
				{
					// Use RegEx
					if (UseRegEx == true)
					{
						// Match
						if (Regex.IsMatch(e.Message, Message) == false)
							return false;
					}

					// Use index of the string
					else if (e.Message.IndexOf(Message) == -1)
						return false;
				}

				// No case
				else
				{
					// Use RegEx
					if (UseRegEx == true)
					{
						// Match
						if (Regex.IsMatch(e.Message, Message, RegexOptions.IgnoreCase) == false)
							return false;
					}

					// Use index of the string
					else if (e.Message.ToLower().IndexOf(Message.ToLower()) == -1)
						return false;
				}
			}

			// Check times after
			if (UseAfter == true)
			{
				// Both bounds are inclusive: an entry stamped exactly at After or Before passes.
				if (After.Ticks > e.DateTime.Ticks)
					return false;
			}

			// Check times before
			if (UseBefore == true)
			{
				if (Before.Ticks < e.DateTime.Ticks)
					return false;
			}

			// Return success
			return true;
		}
	}
}
