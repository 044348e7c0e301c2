#region

using System;
using System.IO;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement;
using ServerManager.Lib.Logs.EventLogs.Entries.Security;

#endregion

namespace ServerManager.Lib.Logs.EventLogs.Filters.AccountManagement.UserAccount
{
	/// <summary>
	/// Settings for the user account filter: an optional user name and whether entries are grouped
	/// by user. It matches the user account events of the account management report. Saved as a
	/// version byte followed by the fields.
	/// </summary>
	[Serializable]
	public class AccountManagementUserAccountFilterCfg : BaseFilterCfg
	{
		private string userName;
		private bool groupBy;

		private const byte VERSION_1 = 1;

		public AccountManagementUserAccountFilterCfg(FilterCfg filterCfg) : base(filterCfg)
		{
			SetDefaultValues();
			isNew = true;
			isDirty = true;
		}

		public AccountManagementUserAccountFilterCfg(FilterCfg filterCfg, AccountManagementUserAccountFilterCfg cfg, bool copy) : base(filterCfg, cfg)
		{
			userName = cfg.userName;
			groupBy = cfg.groupBy;
		}

		public AccountManagementUserAccountFilterCfg(FilterCfg filterCfg, BinaryReader br) : base(filterCfg)
		{
			byte version = br.ReadByte();
			if (version > VERSION_1 || version == 0) { throw new Exception("AccountManagementUserAccountFilterCfg: Invalid version"); }

			userName = br.ReadString();
			groupBy = br.ReadBoolean();
		}

		public override FilterTypes Type
		{
			get { return FilterTypes.EventLogAccountManagementUserAccount; }
		}

		public string UserName
		{
			get { return userName; }
			set
			{
				if (userName != value)
				{
					userName = value;
					isDirty = true;
				}
			}
		}

		public bool GroupBy
		{
			get { return groupBy; }
			set
			{
				if (groupBy != value)
				{
					groupBy = value;
					isDirty = true;
				}
			}
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			bw.Write(VERSION_1);
			bw.Write(userName);
			bw.Write(groupBy);

			isNew = false;
			isDirty = false;
		}

		public override void SetDefaultValues()
		{
			UserName = String.Empty;
			GroupBy = false;
		}

		/// <summary>
		/// With no user name every user account event matches; otherwise the account the event is
		/// about, ignoring case.
		/// </summary>
		public override bool IsMatch(CBEventLogEntry entry)
		{
			AccountManagementEntry tmp = CreateEntry(entry);
			return tmp != null && (String.IsNullOrEmpty(userName) || String.Compare(tmp.UserName, userName, true) == 0);
		}

		/// <summary>
		/// The user account events the account management report reads; null for any other event.
		/// </summary>
		private static AccountManagementEntry CreateEntry(CBEventLogEntry entry)
		{
			switch (entry.EventId)
			{
				case 624: return new AccountManagementEntry(new SecurityEntry624(entry));
				case 626: return new AccountManagementEntry(new SecurityEntry626(entry));
				case 627: return new AccountManagementEntry(new SecurityEntry627(entry));
				case 628: return new AccountManagementEntry(new SecurityEntry628(entry));
				case 629: return new AccountManagementEntry(new SecurityEntry629(entry));
				case 630: return new AccountManagementEntry(new SecurityEntry630(entry));
				case 642: return new AccountManagementEntry(new SecurityEntry642(entry));
				case 644: return new AccountManagementEntry(new SecurityEntry644(entry));
				case 671: return new AccountManagementEntry(new SecurityEntry671(entry));
				case 684: return new AccountManagementEntry(new SecurityEntry684(entry));
				case 685: return new AccountManagementEntry(new SecurityEntry685(entry));
				case 4720: return new AccountManagementEntry(new SecurityEntry4720(entry));
				case 4722: return new AccountManagementEntry(new SecurityEntry4722(entry));
				case 4723: return new AccountManagementEntry(new SecurityEntry4723(entry));
				case 4724: return new AccountManagementEntry(new SecurityEntry4724(entry));
				case 4725: return new AccountManagementEntry(new SecurityEntry4725(entry));
				case 4726: return new AccountManagementEntry(new SecurityEntry4726(entry));
				case 4738: return new AccountManagementEntry(new SecurityEntry4738(entry));
				case 4740: return new AccountManagementEntry(new SecurityEntry4740(entry));
				case 4765: return new AccountManagementEntry(new SecurityEntry4765(entry));
				case 4766: return new AccountManagementEntry(new SecurityEntry4766(entry));
				case 4767: return new AccountManagementEntry(new SecurityEntry4767(entry));
				case 4780: return new AccountManagementEntry(new SecurityEntry4780(entry));
				case 4781: return new AccountManagementEntry(new SecurityEntry4781(entry));
				case 4794: return new AccountManagementEntry(new SecurityEntry4794(entry));
				case 5376: return new AccountManagementEntry(new SecurityEntry5376(entry));
				case 5377: return new AccountManagementEntry(new SecurityEntry5377(entry));
				default: return null;
			}
		}

		public override bool Equals(object obj)
		{
			if (obj == this) return true;

			AccountManagementUserAccountFilterCfg target = obj as AccountManagementUserAccountFilterCfg;
			if (target == null) return false;

			return String.Compare(userName, target.userName) == 0 && groupBy == target.groupBy;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
