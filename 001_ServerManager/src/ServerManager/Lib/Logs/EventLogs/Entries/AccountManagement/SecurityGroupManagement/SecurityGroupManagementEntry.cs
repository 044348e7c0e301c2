/*
 * Folds security-group events into one record: the group name and domain, a description, the
 * caller's user and domain, the member account, and the underlying CBEventLogEntry. Each typed
 * constructor copies what its event carries. Creation events take the new group, deletion events
 * take the deleted group, and membership events also take the member; all others set
 * MemberUserName to String.Empty. The BinaryReader constructor and SerializeOut read and write the
 * same six strings in the same order, group name first, followed by the wrapped entry. CompareTo
 * sorts by generation time, then group domain, then group name.
 */
using System;
using System.IO;
using ServerManager.Lib.Logs.EventLogs.Entries.Security;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.LogRepository.FileSystem;


namespace ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement
{
	public class SecurityGroupManagementEntry : IEventLogEntry, IComparable
	{
		/// <summary>
		/// Wrapped raw event. It supplies the time for sorting and the host, level and ID for
		/// ToString, and it is serialized last.
		/// </summary>
		private CBEventLogEntry entry;

		public string Description;
		public string CallerUserName;
		public string CallerDomain;
		public string GroupName;
		public string GroupDomain;
		/// <summary>
		/// Empty, not null, for events that name no member. For membership events it holds the
		/// typed entry's MemberAccountName value.
		/// </summary>
		public string MemberUserName;

		public const byte VERSION_1 = 1; // Initial version

		/// <summary>
		/// Group creation: the group fields come from the new-group properties, as in the 4731 and
		/// 4754 constructors.
		/// </summary>
		public SecurityGroupManagementEntry(SecurityEntry4727 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			GroupName = secEntry.NewGroupName;
			GroupDomain = secEntry.NewGroupDomain;
			MemberUserName = String.Empty;	// Not applicable
		}

		/// <summary>
		/// Membership change: the member comes from the typed entry's MemberAccountName, as in
		/// 4729, 4732, 4733, 4756 and 4757.
		/// </summary>
		public SecurityGroupManagementEntry(SecurityEntry4728 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			GroupName = secEntry.GroupName;
			GroupDomain = secEntry.GroupDomain;
			MemberUserName = secEntry.MemberAccountName;
		}

		public SecurityGroupManagementEntry(SecurityEntry4729 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			GroupName = secEntry.GroupName;
			GroupDomain = secEntry.GroupDomain;
			MemberUserName = secEntry.MemberAccountName;
		}

		/// <summary>
		/// Group deletion: the group fields come from the deleted-group properties, as in 4734 and
		/// 4758.
		/// </summary>
		public SecurityGroupManagementEntry(SecurityEntry4730 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			GroupName = secEntry.DeletedGroupName;
			GroupDomain = secEntry.DeletedGroupDomain;
			MemberUserName = String.Empty;	// Not applicable
		}

		public SecurityGroupManagementEntry(SecurityEntry4731 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			GroupName = secEntry.NewGroupName;
			GroupDomain = secEntry.NewGroupDomain;
			MemberUserName = String.Empty; // Not applicable
		}

		public SecurityGroupManagementEntry(SecurityEntry4732 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			GroupName = secEntry.GroupName;
			GroupDomain = secEntry.GroupDomain;
			MemberUserName = secEntry.MemberAccountName;
		}

		public SecurityGroupManagementEntry(SecurityEntry4733 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			GroupName = secEntry.GroupName;
			GroupDomain = secEntry.GroupDomain;
			MemberUserName = secEntry.MemberAccountName;
		}

		public SecurityGroupManagementEntry(SecurityEntry4734 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			GroupName = secEntry.DeletedGroupName;
			GroupDomain = secEntry.DeletedGroupDomain;
			MemberUserName = String.Empty; // Not applicable
		}

		/// <summary>
		/// Group change events (this one, 4737, 4755 and 4764) keep only the group name and domain
		/// and carry no member. Any changed attributes or change type are not kept.
		/// </summary>
		public SecurityGroupManagementEntry(SecurityEntry4735 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			GroupName = secEntry.GroupName;
			GroupDomain = secEntry.GroupDomain;
			MemberUserName = String.Empty;
		}

		public SecurityGroupManagementEntry(SecurityEntry4737 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			GroupName = secEntry.GroupName;
			GroupDomain = secEntry.GroupDomain;
			MemberUserName = String.Empty;
		}

		public SecurityGroupManagementEntry(SecurityEntry4754 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			GroupName = secEntry.NewGroupName;
			GroupDomain = secEntry.NewGroupDomain;
			MemberUserName = String.Empty; // Not Applicable
		}

		public SecurityGroupManagementEntry(SecurityEntry4755 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			GroupName = secEntry.GroupName;
			GroupDomain = secEntry.GroupDomain;
			MemberUserName = String.Empty;
		}

		public SecurityGroupManagementEntry(SecurityEntry4756 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			GroupName = secEntry.GroupName;
			GroupDomain = secEntry.GroupDomain;
			MemberUserName = secEntry.MemberAccountName;
		}

		public SecurityGroupManagementEntry(SecurityEntry4757 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			GroupName = secEntry.GroupName;
			GroupDomain = secEntry.GroupDomain;
			MemberUserName = secEntry.MemberAccountName;
		}

		public SecurityGroupManagementEntry(SecurityEntry4758 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			GroupName = secEntry.DeletedGroupName;
			GroupDomain = secEntry.DeletedGroupDomain;
			MemberUserName = String.Empty;
		}

		public SecurityGroupManagementEntry(SecurityEntry4764 secEntry)
		{
			entry = secEntry.Entry;
			Description = secEntry.Description;
			CallerUserName = secEntry.SubjectAccountName;
			CallerDomain = secEntry.SubjectAccountDomain;
			GroupName = secEntry.GroupName;
			GroupDomain = secEntry.GroupDomain;
			MemberUserName = String.Empty;
		}

		/// <summary>
		/// Reads the SerializeOut layout: group name, group domain, description, caller user,
		/// caller domain, member, then the event body as a Security-log entry in the given ELF
		/// format. A version of 0 or above 1 throws before any byte is read.
		/// </summary>
		public SecurityGroupManagementEntry(byte version, ELFVersion elfVersion, BinaryReader br)
		{
			if (version > VERSION_1 || version == 0)
			{
				throw new Exception("SecurityGroupManagementEntry: Invalid version");
			}

			GroupName = br.ReadString();
			GroupDomain = br.ReadString();
			Description = br.ReadString();
			CallerUserName = br.ReadString();
			CallerDomain = br.ReadString();
			MemberUserName = br.ReadString();

			entry = new CBEventLogEntry("Security", elfVersion, br);
		}

		public CBEventLogEntry Entry
		{
			get { return entry; }
		}

		/// <summary>
		/// Used for sorting security group management entries.
		/// </summary>
		public int CompareTo(object obj)
		{
			// The cast throws for any other type. The time difference is reduced to its sign, so a
			// long gap never overflows an int result. For example, 500 against 200 gives 300,
			// hence 1. Ties fall back to String.Compare on GroupDomain, then GroupName. Entries at
			// the same time in the same group compare equal even if their members or callers
			// differ.
			SecurityGroupManagementEntry compare = (SecurityGroupManagementEntry)obj;

			long ret = entry.TimeGenerated - compare.entry.TimeGenerated;

			if(ret > 0)
			{
				return 1;
			}
			else if(ret < 0)
			{
				return -1;
			}

			int result = String.Compare(GroupDomain, compare.GroupDomain);
			if(result != 0)
			{
				return result;
			}

			result = String.Compare(GroupName, compare.GroupName);
			if(result != 0)
			{
				return result;
			}
			return 0;
		}

		/// <summary>
		/// The field order must match the BinaryReader constructor. The version is not written, so
		/// readers must obtain it elsewhere.
		/// </summary>
		public void SerializeOut(BinaryWriter bw)
		{
			bw.WriteString(GroupName);
			bw.WriteString(GroupDomain);
			bw.WriteString(Description);

			bw.WriteString(CallerUserName);
			bw.WriteString(CallerDomain);
			bw.WriteString(MemberUserName);

			entry.SerializeOut(bw);
		}

		/// <summary>
		/// Ten-field CRLF text listing the host, level, time, event ID, description, group, member
		/// and caller.
		/// </summary>
		public override string ToString()
		{
			return String.Format("Computer: {0}\r\nLevel: {1}\r\nTime: {2}" +
				"\r\nEvent ID: {3}\r\nDescription: {4}\r\nGroup Name: {5}" +
				"\r\nGroup Domain: {6}\r\nMember Account Name: {7}\r\nCaller Account Name: {8}\r\nCaller Account Domain: {9}\r\n",
				Entry.DisplayHost, Entry.Level, Entry.DateTime, Entry.EventId, Description, GroupName, GroupDomain,
				MemberUserName, CallerUserName, CallerDomain);
		}
	}
}
