#region

using System;
using System.IO;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement;

#endregion

namespace ServerManager.Lib.Logs.EventLogs.Filters.AccountManagement.SecurityGroup
{
	#region Account Management

	/// <summary>
	/// Settings for the security-group filter: an optional group name and whether entries are
	/// grouped by group. Saved as a version byte followed by the fields.
	/// </summary>
	[Serializable]
	public class AccountManagementSecurityGroupFilterCfg : BaseFilterCfg
	{
		#region Declarations

		private string groupName;
		private bool groupBy;

		private const byte VERSION_1 = 1;

		#endregion

		#region Constructors

		public AccountManagementSecurityGroupFilterCfg(FilterCfg filterCfg) : base(filterCfg)
		{
			SetDefaultValues();

			// Set explicitly because the setters only flag a value that differs; a new filter
			// counts as unsaved.
			isNew = true;
			isDirty = true;
		}

		public AccountManagementSecurityGroupFilterCfg(FilterCfg filterCfg, AccountManagementSecurityGroupFilterCfg cfg, bool copy) : base(filterCfg, cfg)
		{
			groupName = cfg.groupName;
			groupBy = cfg.groupBy;
		}

		public AccountManagementSecurityGroupFilterCfg(FilterCfg filterCfg, BinaryReader br) : base(filterCfg)
		{
			Byte version = br.ReadByte();
			// Only version 1 is accepted; 0 and any newer version throw rather than being misread.
			if (version > VERSION_1 || version == 0) { throw new Exception("SecurityGroupManagementFilterCfg: Invalid version"); }

			// Fields are read in the order SerializeOut writes them: name, then flag.
			groupName = br.ReadString();
			groupBy = br.ReadBoolean();
		}

		#endregion

		#region Properties

		public override FilterTypes Type
		{
			get
			{
				return FilterTypes.EventLogAccountManagementSecurityGroup;
			}
		}

		public string GroupName
		{
			get
			{
				return groupName;
			}
			set
			{
				if (groupName != value)
				{
					groupName = value;

					isDirty = true;
				}
			}
		}

		public bool GroupBy
		{
			get
			{
				return groupBy;
			}
			set
			{
				if (groupBy != value)
				{
					groupBy = value;

					isDirty = true;
				}
			}
		}

		#endregion

		#region Serialization

		public override void SerializeOut(BinaryWriter bw)
		{
			bw.Write(VERSION_1);
			// groupName must not be null here; BinaryWriter.Write(string) throws on null.
			bw.Write(groupName);
			bw.Write(groupBy);

			// After a write the settings count as stored and unchanged.
			isNew = false;
			isDirty = false;
		}

		#endregion

		#region Functions

		public override void SetDefaultValues()
		{
			GroupName = String.Empty;
			GroupBy = false;
		}

		/// <summary>
		/// Checks the event id only, without parsing the message.
		/// </summary>
		public override bool IsShallowMatch(CBEventLogEntry entry)
		{
			return (IsEventIdMatch(entry));
		}

		public override bool IsMatch(CBEventLogEntry entry)
		{
			if (IsEventIdMatch(entry) == false) { return (false); }

			// With no group name, every listed group event matches and the message is never
			// parsed.
			if (String.IsNullOrEmpty(groupName)) { return (true); }

			return (IsMessageMatch(entry));
		}

		#endregion

		#region Event Helper Functions

		/// <summary>
		/// Keep this list in step with the cases in IsMessageMatch; an id listed here but not there
		/// never matches once a group name is set.
		/// </summary>
		private bool IsEventIdMatch(CBEventLogEntry entry)
		{
			switch (entry.EventId)
			{
				case 4727:		// A security-enabled global group was created
				case 4728:		// A member was added to a security-enabled global group
				case 4729:		// A member was removed from a security-enabled global group
				case 4730:		// A security-enabled global group was deleted
				case 4731:		// A security-enabled local group was created
				case 4732:		// A member was added to a security-enabled local group
				case 4733:		// A member was removed from a security-enabled local group
				case 4734:		// A security-enabled local group was deleted
				case 4735:		// A security-enabled local group was changed
				case 4737:		// A security-enabled global group was changed
				case 4754:		// A security-enabled universal group was created
				case 4755:		// A security-enabled universal group was changed
				case 4756:		// A member was added to a security-enabled universal group
				case 4757:		// A member was removed from a security-enabled universal group
				case 4758:		// A security-enabled universal group was deleted
				case 4764:		// A group's type was changed
					return (true);
				default:
					return(false);
			}
		}

		private bool IsMessageMatch(CBEventLogEntry entry)
		{
			SecurityGroupManagementEntry tmp = null;

			switch (entry.EventId)
			{
				case 4727:	// A security-enabled global group was created
					tmp = new SecurityGroupManagementEntry(new SecurityEntry4727(entry));
					break;
				case 4728:	// A member was added to a security-enabled global group
					tmp = new SecurityGroupManagementEntry(new SecurityEntry4728(entry));
					break;
				case 4729:	// A member was removed from a security-enabled global group
					tmp = new SecurityGroupManagementEntry(new SecurityEntry4729(entry));
					break;
				case 4730:	// A security-enabled global group was deleted
					tmp = new SecurityGroupManagementEntry(new SecurityEntry4730(entry));
					break;
				case 4731:	// A security-enabled local group was created
					tmp = new SecurityGroupManagementEntry(new SecurityEntry4731(entry));
					break;
				case 4732:	// A member was added to a security-enabled local group
					tmp = new SecurityGroupManagementEntry(new SecurityEntry4732(entry));
					break;
				case 4733:	// A member was removed from a security-enabled local group
					tmp = new SecurityGroupManagementEntry(new SecurityEntry4733(entry));
					break;
				case 4734:	// A security-enabled local group was deleted
					tmp = new SecurityGroupManagementEntry(new SecurityEntry4734(entry));
					break;
				case 4735:	// A security-enabled local group was changed
					tmp = new SecurityGroupManagementEntry(new SecurityEntry4735(entry));
					break;
				case 4737:	// A security-enabled global group was changed
					tmp = new SecurityGroupManagementEntry(new SecurityEntry4737(entry));
					break;
				case 4754:	// A security-enabled universal group was created
					tmp = new SecurityGroupManagementEntry(new SecurityEntry4754(entry));
					break;
				case 4755:	// A security-enabled universal group was changed
					tmp = new SecurityGroupManagementEntry(new SecurityEntry4755(entry));
					break;
				case 4756:	// A member was added to a security-enabled universal group
					tmp = new SecurityGroupManagementEntry(new SecurityEntry4756(entry));
					break;
				case 4757:	// A member was removed from a security-enabled universal group
					tmp = new SecurityGroupManagementEntry(new SecurityEntry4757(entry));
					break;
				case 4758:	// A security-enabled universal group was deleted
					tmp = new SecurityGroupManagementEntry(new SecurityEntry4758(entry));
					break;
				case 4764:	// A group's type was changed
					tmp = new SecurityGroupManagementEntry(new SecurityEntry4764(entry));
					break;
			}

			if (tmp != null)
			{
				// Case-insensitive, so "administrators" matches a group reported as
				// "Administrators".
				if (String.IsNullOrEmpty(groupName) || (String.Compare(tmp.GroupName, groupName, true) == 0))
				{
					return (true);
				}
			}

			return (false);
		}

		public override bool Equals(object obj)
		{
			if (obj == this) return (true);

			AccountManagementSecurityGroupFilterCfg target = obj as AccountManagementSecurityGroupFilterCfg;
			if (target == null) return (false);

			// Case-sensitive, unlike matching: "Admins" and "admins" are unequal settings that
			// match the same entries.
			if (String.Compare(groupName, target.groupName) != 0) { return (false); }
			if (groupBy != target.groupBy) { return (false); }

			return (true);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion
	}

	#endregion
}
