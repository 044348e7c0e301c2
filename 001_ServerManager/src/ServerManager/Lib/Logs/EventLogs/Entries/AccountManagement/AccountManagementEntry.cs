/*
 * Collects account-management security events of several kinds into one record: a target user and
 * domain, a description, the caller's user, domain and workstation, and the underlying
 * CBEventLogEntry. Each typed constructor copies the fields its event provides and sets the slots
 * it lacks to null. The BinaryReader constructor and SerializeOut handle the same six strings in
 * the same order, followed by the wrapped entry, so a change to one must be mirrored in the other.
 * CompareTo sorts by generation time, then domain, then user name.
 */
using System;
using System.IO;
using ServerManager.Lib.Logs.EventLogs.Entries.Security;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.LogRepository.FileSystem;

namespace ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement
{
	public class AccountManagementEntry : IEventLogEntry, IComparable
	{
		/// <summary>
		/// Wrapped raw event. It supplies the time used by CompareTo and the host, level and ID
		/// shown by ToString, and it is serialized after the six strings.
		/// </summary>
		private CBEventLogEntry entry;

		public string UserName;
		public string Domain;
		public string Description;
		public string CallerUserName;
		public string CallerDomain;
		public string CallerWorkstation;

		/// <summary>
		/// The reader constructor accepts only this format version and rejects 0 and anything above
		/// it.
		/// </summary>
		public const byte VERSION_1 = 1; // Initial version

		/// <summary>
		/// The target is the event's target account. No domain is available, so Domain stays null,
		/// and the caller's machine name fills CallerWorkstation.
		/// </summary>
		public AccountManagementEntry(SecurityEntry644 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;
			UserName = secEntry.TargetAccountName;
			Domain = null;

			CallerUserName = secEntry.CallerUserName;
			CallerDomain = secEntry.CallerDomain;
			CallerWorkstation = secEntry.CallerMachineName;
		}

		/// <summary>
		/// For this rename event, UserName takes the old account name, not the new one.
		/// </summary>
		public AccountManagementEntry(SecurityEntry685 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;
			UserName = secEntry.OldAccountName;
			Domain = secEntry.TargetDomain;

			CallerUserName = secEntry.CallerUserName;
			CallerDomain = secEntry.CallerDomain;
			CallerWorkstation = null; // Workstation not provided by event ID 685
		}

		public AccountManagementEntry(SecurityEntryAccountManagement2003 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;
			UserName = secEntry.TargetAccountName;
			Domain = secEntry.TargetDomain;

			CallerUserName = secEntry.CallerUserName;
			CallerDomain = secEntry.CallerDomain;
			CallerWorkstation = null;
		}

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
		/// For this event, and for 5376 and 5377 below, the subject is both the target and the
		/// caller, so UserName and CallerUserName hold the same value.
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
			CallerWorkstation = null; // Workstation not provided by event ID 5376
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
		/// Reads the layout written by SerializeOut: six strings in field order, then the event
		/// body read as a Security-log entry in the given ELF format. The version check runs before
		/// any read, so a rejected version (0, or 2 and up) leaves the stream untouched.
		/// </summary>
		public AccountManagementEntry(byte version, ELFVersion elfVersion, BinaryReader br)
		{
			if (version > VERSION_1 || version == 0)
			{
				throw new Exception("AccountManagementEntry: Invalid version");
			}

			UserName = br.ReadString();
			Domain = br.ReadString();
			Description = br.ReadString();
			CallerUserName = br.ReadString();
			CallerDomain = br.ReadString();
			CallerWorkstation = br.ReadString();

			entry = new CBEventLogEntry("Security", elfVersion, br);
		}

		public CBEventLogEntry Entry
		{
			get { return entry; }
		}

		/// <summary>
		/// The cast throws if obj is another type. The time difference is reduced to its sign
		/// rather than cast to int, so a gap wider than an int cannot flip the result. For example,
		/// times 100 and 250 give -150, hence -1. Equal times fall through to String.Compare on
		/// Domain and then on UserName, where null sorts before any string.
		/// </summary>
		public int CompareTo(object obj)
		{
			AccountManagementEntry compare = (AccountManagementEntry)obj;

			long ret = entry.TimeGenerated - compare.entry.TimeGenerated;

			if(ret > 0)
			{
				return 1;
			}
			else if(ret < 0)
			{
				return -1;
			}

			int result = String.Compare(Domain, compare.Domain);
			if(result != 0)
			{
				return result;
			}

			result = String.Compare(UserName, compare.UserName);
			if(result != 0)
			{
				return result;
			}
			return 0;
		}

		/// <summary>
		/// The order must match the BinaryReader constructor. No version number is written here, so
		/// whoever reads the data back must supply it.
		/// </summary>
		public void SerializeOut(BinaryWriter bw)
		{
			bw.WriteString(UserName);
			bw.WriteString(Domain);
			bw.WriteString(Description);

			bw.WriteString(CallerUserName);
			bw.WriteString(CallerDomain);
			bw.WriteString(CallerWorkstation);

			entry.SerializeOut(bw);
		}

		/// <summary>
		/// Lists the host, level, time, event ID, description and both accounts with CRLF line
		/// endings; CallerWorkstation is not included.
		/// </summary>
		public override string ToString()
		{
			return String.Format("Computer: {0}\r\nLevel: {1}\r\nTime: {2}" +
				"\r\nEvent ID: {3}\r\nDescription: {4}\r\nAccount Name: {5}" +
				"\r\nAccount Domain: {6}\r\nCaller Account Name: {7}\r\nCaller Account Domain: {8}\r\n",
				Entry.DisplayHost, Entry.Level, Entry.DateTime, Entry.EventId, Description, UserName, Domain,
				CallerUserName, CallerDomain);
		}
	}
}
