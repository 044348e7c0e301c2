/*
 * Turns account-management security events of several kinds into one flat record of who was
 * affected and who acted, for use in a report table or a message template. Each constructor maps
 * its event type's fields onto the same user, domain and caller fields, and leaves null any field
 * that the event does not supply. ToDataTable copies the column model into a new table and then
 * adds one row per record from ToRow. ReplaceTags fills the same values into text. CompareTo
 * orders records by event time, then domain, then user name.
 */
using System;
using System.Collections.Generic;
using System.Net;

using EvriVio;
using EvriVio.EventLogEntryModels;

using XPlatformShared.Data;

namespace ServerManagerLibrary
{
	public class AccountManagementEntry : ICBEventLogEntry, IBaseCBEventLogEntry, IComparable
	{
		/// <summary>
		/// Set once by the constructor; every date, host, level and event id value comes from it.
		/// </summary>
		private readonly CBEventLogEntry entry;

		public string UserName;
		public string Domain;
		public string Description;
		public string CallerUserName;
		public string CallerDomain;
		public string CallerWorkstation;

		public const byte VERSION_1 = 1;

		/// <summary>
		/// For a lockout event, the locked account is the user and the computer it was locked from
		/// is the caller host; no user domain is taken.
		/// </summary>
		public AccountManagementEntry(SecurityEntry4740 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;

			UserName = secEntry.AccountName;
			Domain = null;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			CallerWorkstation = secEntry.CallerComputerName;
		}

		/// <summary>
		/// For this event, the user is taken from the account's old name.
		/// </summary>
		public AccountManagementEntry(SecurityEntry4781 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;

			UserName = secEntry.OldAccountName;
			Domain = secEntry.AccountDomain;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			CallerWorkstation = null;
		}

		/// <summary>
		/// For this constructor and the 5376 and 5377 ones, the acting subject is recorded as both
		/// the user and the caller.
		/// </summary>
		public AccountManagementEntry(SecurityEntry4794 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;

			UserName = secEntry.SubjectAccountName;
			Domain = null;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			CallerWorkstation = secEntry.CallerWorkstation;
		}

		public AccountManagementEntry(SecurityEntry5376 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;

			UserName = secEntry.SubjectAccountName;
			Domain = null;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			CallerWorkstation = null;
		}

		public AccountManagementEntry(SecurityEntry5377 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;

			UserName = secEntry.SubjectAccountName;
			Domain = null;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			CallerWorkstation = null;
		}

		public AccountManagementEntry(SecurityEntryAccountManagement2008 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;

			UserName = secEntry.AccountName;
			Domain = secEntry.AccountDomain;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			CallerWorkstation = null;
		}

		/// <summary>
		/// Uses Level's own ToString, whereas the LEVEL column uses ToCurrentCultureString.
		/// </summary>
		public string DisplayLevel
		{
			get { return entry.Level.ToString(); }
		}

		public CBEventLogEntry Entry
		{
			get { return entry; }
		}

		/// <summary>
		/// obj must be an AccountManagementEntry: any other type throws InvalidCastException, and
		/// null throws NullReferenceException at comp.entry.
		/// </summary>
		public int CompareTo(object obj)
		{
			AccountManagementEntry comp = (AccountManagementEntry) obj;

			// The tick difference is reduced to its sign rather than cast to int, so gaps beyond
			// int range still order correctly; for example, 5,000,000,000 ticks apart gives +1.
			long cmp = entry.TimeGenerated - comp.entry.TimeGenerated;

			if (cmp > 0)
			{
				return +1;
			}
			
			if (cmp < 0)
			{
				return -1;
			}

			// For equal times, String.Compare is culture-sensitive and puts null before any
			// string, so a null domain sorts before a domain that has a value.
			int result = String.Compare(Domain, comp.Domain);

			if (result != 0)
			{
				return result;
			}

			result = String.Compare(UserName, comp.UserName);

			if (result != 0)
			{
				return result;
			}

			return 0;
		}

		/// <summary>
		/// Cells follow dt.Columns order by key. A key with no branch contributes no cell, and null
		/// fields are added as null.
		/// </summary>
		public object[] ToRow(DataTableEx dt)
		{
			List<object> row = new List<object>();

			foreach (DataColumnEx column in dt.Columns)
			{
				if (column.Key == "LEVEL_IMAGE")
				{
					row.Add(Entry.Level.ToLevel());
				}
				else if (column.Key == "LEVEL")
				{
					row.Add(Entry.Level.ToCurrentCultureString());
				}
				else if (column.Key == "DATE" || column.Key == "TIME")
				{
					row.Add(Entry.DateTime);
				}
				else if (column.Key == "HOST")
				{
					row.Add(Entry.Host); 
				}
				else if (column.Key == "EVENT")
				{
					row.Add(Entry.EventId); 
				}
				else if (column.Key == "DESCRIPTION")
				{
					row.Add(Description);
				}
				else if (column.Key == "EVT_ACCOUNT_NAME")
				{
					row.Add(UserName); 
				}
				else if (column.Key == "EVT_ACCOUNT_DOMAIN")
				{
					row.Add(Domain);
				}
				else if (column.Key == "EVT_CALLER_ACCOUNT_NAME")
				{
					row.Add(CallerUserName);
				}
				else if (column.Key == "EVT_CALLER_ACCOUNT_DOMAIN")
				{
					row.Add(CallerDomain); 
				}
				else if (column.Key == "EVT_CALLER_HOST")
				{
					row.Add(CallerWorkstation);
				}
			}

			return row.ToArray();
		}

		public static DataTableEx ToDataTable(AccountManagementReportModel model, List<AccountManagementEntry> entries)
		{
			DataTableEx dt = new DataTableEx(Resources.REPORT_NAME_EVT_ACCOUNT_MANAGEMENT);

			dt.SetExtendedProperty("DATE_RANGE", model.DateCriteriaModel.ToString());

			// The columns must be in place before rows are added, because ToRow walks dt.Columns.
			model.ColumnsModel.CopyDataTableDefinition(dt);

			foreach (AccountManagementEntry entry in entries)
			{
				dt.AddRow(entry.ToRow(dt));
			}

			return dt;
		}

		/// <summary>
		/// When escapeForHtml is set, text values are HTML-encoded before insertion, and a null field
		/// makes its tag disappear.
		/// </summary>
		public string ReplaceTags(string buf, bool escapeForHtml)
		{
			if (buf == null)
			{
				return null;
			}

			if (buf.Contains("{DATE}"))
			{
				// The date and time tags use the event entry's own time.
				buf = buf.Replace("{DATE}", Entry.DateTime.ToShortDateString());
			}

			if (buf.Contains("{TIME}"))
			{
				buf = buf.Replace("{TIME}", Entry.DateTime.ToLongTimeString());
			}

			if (buf.Contains("{HOST}"))
			{
				buf = buf.Replace("{HOST}", Encode(Entry.DisplayHost, escapeForHtml));
			}

			if (buf.Contains("{EVENT}"))
			{
				// The event id is numeric, so it is inserted without encoding.
				buf = buf.Replace("{EVENT}", Entry.EventId.ToString());
			}

			if (buf.Contains("{DESCRIPTION}"))
			{
				buf = buf.Replace("{DESCRIPTION}", Encode(Description, escapeForHtml));
			}

			if (buf.Contains("{USER}"))
			{
				buf = buf.Replace("{USER}", Encode(UserName, escapeForHtml));
			}

			if (buf.Contains("{DOMAIN}"))
			{
				buf = buf.Replace("{DOMAIN}", Encode(Domain, escapeForHtml));
			}

			if (buf.Contains("{CALLER_USER}"))
			{
				buf = buf.Replace("{CALLER_USER}", Encode(CallerUserName, escapeForHtml));
			}

			if (buf.Contains("{CALLER_DOMAIN}"))
			{
				buf = buf.Replace("{CALLER_DOMAIN}", Encode(CallerDomain, escapeForHtml));
			}

			if (buf.Contains("{CALLER_HOST}"))
			{
				buf = buf.Replace("{CALLER_HOST}", Encode(CallerWorkstation, escapeForHtml));
			}

			return buf;
		}

		/// <summary>
		/// A null value passes through in both modes, so its tag is also removed when nothing is
		/// escaped.
		/// </summary>
		private static string Encode(string value, bool escapeForHtml)
		{
			return escapeForHtml ? WebUtility.HtmlEncode(value) : value;
		}
	}
}
