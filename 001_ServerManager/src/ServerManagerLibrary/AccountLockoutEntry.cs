/*
 * Folds account-lockout (4740) and unlock (4767) security events into one running record per
 * account, then turns that record into report rows or filled-in text templates. A record starts
 * from either kind of event through its constructor. Each later event for the same account goes
 * through the matching Append, which bumps a counter, keeps the latest lock or unlock time and may
 * flip LockedOut. ToDataTable builds the report table from the column model and then asks each
 * record's ToRow for a row. ReplaceTags puts the same values into a message template.
 */
using System;
using System.Collections.Generic;

using EvriVio;
using EvriVio.EventLogEntryModels;

using XPlatformShared.Data;

namespace ServerManagerLibrary
{
	public class AccountLockoutEntry : ICBEventLogEntry, IBaseCBEventLogEntry
	{
		/// <summary>
		/// The most recently appended event's log entry, not necessarily the newest by time; the
		/// date, host, level and event id values all read from it.
		/// </summary>
		private CBEventLogEntry entry;

		public string Account;
		/// <summary>
		/// TimeLocked and LastTimeUnlocked hold TimeGenerated values, which the DT properties read
		/// as DateTime ticks; 0 means no such event has been seen yet.
		/// </summary>
		public long TimeLocked;
		public string CallerComputerName;
		public int TimesLocked;
		public int TimesUnlocked;
		public long LastTimeUnlocked;
		public bool LockedOut;
		public string LastUnlockedBy;

		public AccountLockoutEntry(SecurityEntry4740 secEntry)
		{
			entry = secEntry.Entry;
			Account = secEntry.AccountName;
			LockedOut = true;
			TimeLocked = secEntry.Entry.TimeGenerated;
			CallerComputerName = secEntry.CallerComputerName;
			TimesLocked = 1;
			LastUnlockedBy = String.Empty;
		}

		/// <summary>
		/// Starting from an unlock leaves TimeLocked at 0, TimesLocked at 0 and LockedOut false
		/// until a lockout is appended.
		/// </summary>
		public AccountLockoutEntry(SecurityEntry4767 secEntry)
		{
			entry = secEntry.Entry;
			Account = secEntry.AccountName;
			LastTimeUnlocked = secEntry.Entry.TimeGenerated;
			TimesUnlocked = 1;
			LastUnlockedBy = secEntry.SubjectAccountName;
		}

		public void Append(SecurityEntry4740 secEntry)
		{
			entry = secEntry.Entry;

			// Only a newer lock moves TimeLocked forward, so events can be appended in any order.
			if (secEntry.Entry.TimeGenerated > TimeLocked)
			{
				TimeLocked = secEntry.Entry.TimeGenerated;
			}

			// The first non-empty caller computer name is kept, and later ones do not replace it.
			if (String.IsNullOrEmpty(CallerComputerName))
			{
				CallerComputerName = secEntry.CallerComputerName;
			}

			TimesLocked++;

			// Example: locked at 100 and unlocked at 200, then a lock at 300 is later than 200 and
			// marks the account locked again, while a lock at 150 leaves LockedOut false.
			if (secEntry.Entry.TimeGenerated > LastTimeUnlocked)
			{
				LockedOut = true;
			}
		}

		public void Append(SecurityEntry4767 secEntry)
		{
			entry = secEntry.Entry;

			if (secEntry.Entry.TimeGenerated > LastTimeUnlocked)
			{
				LastTimeUnlocked = secEntry.Entry.TimeGenerated;
			}

			TimesUnlocked++;

			// Unlike the times, this takes the subject of whichever unlock was appended last,
			// whatever its time.
			LastUnlockedBy = secEntry.SubjectAccountName;

			// Example: with TimeLocked at 300, an unlock at 400 clears LockedOut, while an unlock
			// at 250 only adds to the count.
			if (secEntry.Entry.TimeGenerated > TimeLocked)
			{
				LockedOut = false;
			}
		}

		public DateTime? TimeLockedDT
		{
			get
			{
				// A value of 0 gives null, so the matching columns and tags stay empty.
				if (TimeLocked > 0)
				{
					return new DateTime(TimeLocked);
				}

				return null;
			}
		}

		public DateTime? LastTimeUnlockedDT
		{
			get
			{
				if (LastTimeUnlocked > 0)
				{
					return new DateTime(LastTimeUnlocked);
				}

				return null;
			}
		}

		public CBEventLogEntry Entry
		{
			get { return entry; }
		}

		/// <summary>
		/// Cells follow dt.Columns order by matching each column key, and a key with no branch adds
		/// no cell.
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
				else if (column.Key == "LOCKED")
				{
					row.Add(LockedOut);
				}
				else if (column.Key == "ACCOUNT")
				{
					row.Add(Account); 
				}
				else if (column.Key == "TIME_LOCKED")
				{
					row.Add(TimeLockedDT);
				}
				else if (column.Key == "EVT_CALLER_COMPUTER_NAME")
				{
					row.Add(CallerComputerName);
				}
				else if (column.Key == "LAST_TIME_UNLOCKED")
				{
					row.Add(LastTimeUnlockedDT);
				}
				else if (column.Key == "LOCKOUT_LAST_UNLOCKED_BY")
				{
					row.Add(LastUnlockedBy);
				}
				else if (column.Key == "TIMES_LOCKED")
				{
					row.Add(TimesLocked);
				}
				else if (column.Key == "TIMES_UNLOCKED")
				{
					row.Add(TimesUnlocked);
				}
			}

			return row.ToArray();
		}

		public static DataTableEx ToDataTable(EventLogAccountLockoutReportModel model, List<AccountLockoutEntry> entries)
		{
			DataTableEx dt = new DataTableEx(Resources.REPORT_NAME_EVT_ACCOUNT_LOCKOUT);

			dt.SetExtendedProperty("DATE_RANGE", model.DateCriteriaModel.ToString());

			// The column definitions must be copied in before any row is built, because ToRow
			// walks dt.Columns.
			model.ColumnsModel.CopyDataTableDefinition(dt);

			foreach (AccountLockoutEntry entry in entries)
			{
				dt.AddRow(entry.ToRow(dt));
			}

			return dt;
		}

		/// <summary>
		/// The date and time tags use the lock time rather than the entry time, and text fields are
		/// HTML-encoded when isHtml is set. A tag whose value is null, such as when there is no
		/// lock or unlock time yet, is removed by String.Replace.
		/// </summary>
		public string ReplaceTags(string buf, bool isHtml)
		{
			if (buf == null)
			{
				return null;
			}

			if (buf.Contains("{DATE}"))
			{
				buf = buf.Replace("{DATE}", TimeLockedDT?.ToShortDateString());
			}

			if (buf.Contains("{TIME}"))
			{
				buf = buf.Replace("{TIME}", TimeLockedDT?.ToLongTimeString());
			}

			if (buf.Contains("{HOST}"))
			{
				buf = buf.Replace("{HOST}", isHtml ? System.Net.WebUtility.HtmlEncode(Entry.DisplayHost) : Entry.DisplayHost);
			}

			if (buf.Contains("{LOCKED}"))
			{
				// Produces X for a locked account and an empty string otherwise.
				buf = buf.Replace("{LOCKED}", LockedOut ? "X" : String.Empty);
			}

			if (buf.Contains("{USER}"))
			{
				buf = buf.Replace("{USER}", isHtml ? System.Net.WebUtility.HtmlEncode(Account) : Account);
			}

			if (buf.Contains("{CALLER_HOST}"))
			{
				buf = buf.Replace("{CALLER_HOST}", isHtml ? System.Net.WebUtility.HtmlEncode(CallerComputerName) : CallerComputerName);
			}

			if (buf.Contains("{UNLOCKED_BY}"))
			{
				buf = buf.Replace("{UNLOCKED_BY}", isHtml ? System.Net.WebUtility.HtmlEncode(LastUnlockedBy) : LastUnlockedBy);
			}

			if (buf.Contains("{UNLOCK_DATE_TIME}"))
			{
				buf = buf.Replace("{UNLOCK_DATE_TIME}", LastTimeUnlockedDT?.ToString());
			}

			if (buf.Contains("{LOCK_COUNT}"))
			{
				buf = buf.Replace("{LOCK_COUNT}", TimesLocked.ToString());
			}

			if (buf.Contains("{UNLOCK_COUNT}"))
			{
				buf = buf.Replace("{UNLOCK_COUNT}", TimesUnlocked.ToString());
			}
			
			return buf;
		}
	}
}
