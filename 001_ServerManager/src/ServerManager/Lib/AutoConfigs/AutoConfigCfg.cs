/*
 * Holds one Active Directory auto-configuration job and runs it. The settings say which directory
 * container to scan, how to turn computer entries into host names, what to assign each host to
 * (host groups, template groups, templates, report groups, reports), and which actions to fire
 * after a run. Settings go through a versioned binary format: SerializeOut always writes version
 * 4, and the BinaryReader constructor reads versions 1 through 4. Property setters and the nested
 * configs' own flags feed IsDirty. At run time an Initialize overload picks where status messages
 * go; then Execute(object) walks the directory, creates or updates hosts and links, saves the
 * changed stores, writes history and state, and fires actions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.DirectoryServices;
using System.Threading;
using System.Linq;
using SM.AutoConfig;
using SM.DiskMonitor.Lib.AutoConfig;
using SM.LogManager.Lib.AutoConfig;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Actions.Email;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.DirectoryServices.Filters;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.IO;
using ServerManager.Lib.Legacy;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Templates;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.History;

namespace ServerManager.Lib.AutoConfigs
{
	/// <summary>
	/// Configuration lives in the plain fields that SerializeOut writes. The run-time fields in the
	/// execute regions are marked NonSerialized, so .NET formatter serialization skips them.
	/// </summary>
	[Serializable]
	public class AutoConfigCfg : BaseGroupAssignmentCfg, IHostAssignmentContainer, IStatus
	{
		#region Config Parameters

		/// <summary>
		/// These are the format versions the BinaryReader constructor accepts. Version 2 added the
		/// append-domain fields, version 3 added dropEmptyOnCompleteActions, and version 4 added
		/// removeHostsNotFound.
		/// </summary>
		private const byte VERSION_1 = 1;
		private const byte VERSION_2 = 2;
		private const byte VERSION_3 = 3;
		private const byte VERSION_4 = 4;

		private uint directoryServiceId;
		private string path;
		private bool recurse;
		/// <summary>
		/// When set, HandleComputerEntry appends domainName to each discovered name. It inserts a
		/// dot first unless domainName already starts with one.
		/// </summary>
		private bool appendDomainName;
		private string domainName;
		/// <summary>
		/// When set, completion actions are skipped for a run with zero hosts added, updated or
		/// removed and zero errors.
		/// </summary>
		private bool dropEmptyOnCompleteActions;
		/// <summary>
		/// When set, Execute() calls RemoveComputers after a full enumeration. That deletes managed
		/// hosts the directory no longer has.
		/// </summary>
		private bool removeHostsNotFound;

		private EnableDisableCfg enableDisableCfg;

		/// <summary>
		/// 0 means no schedule. ValidateSchedule rejects 0 for an enabled config, and SaveState
		/// then stores an empty next-run time.
		/// </summary>
		private uint scheduleId;

		private bool retainHistory;
		private ushort retainHistoryDays;
		private const ushort DEFAULT_RETAIN_HISTORY_DAYS = 30;

		/// <summary>
		/// Foreign-key id lists of what every discovered host is assigned to. When the config is
		/// enabled, ValidateTemplates requires at least one of the five to be non-empty.
		/// </summary>
		private FkIdsCfg hostGroupsCfg;
		private FkIdsCfg templateGroupsCfg;
		private FkIdsCfg templatesCfg;
		private FkIdsCfg reportGroupsCfg;
		private FkIdsCfg reportsCfg;

		/// <summary>
		/// Id into FiltersDat. Only a filter whose BaseCfg is a DirectoryServiceFilterCfg screens
		/// computers. An id that finds no filter lets every computer through.
		/// </summary>
		private uint filterId;
		/// <summary>
		/// AddExclusion stores names upper-cased and trimmed. SerializeOut writes the count as a
		/// ushort, which is why AddExclusion stops at ushort.MaxValue entries.
		/// </summary>
		private List<string> exclusions;

		/// <summary>
		/// Holds the action ids fired after a successful run. errorActionsCfg holds the ids fired
		/// after a failed run, plus rules such as SuppressActions.
		/// </summary>
		private FkIdsCfg completeActionIdsCfg;
		private ActionsCfg errorActionsCfg;

		#endregion

		/// <summary>
		/// Creates a new config with parent id 0.
		/// </summary>
		public AutoConfigCfg(Dats dats)
			: this(dats, 0)
		{ }

		/// <summary>
		/// Takes a free default name, then applies SetDefaultValues. Because the setters run there,
		/// Path starts as null, and string.Compare(null, "", true) is non-zero, so the empty string
		/// is actually stored. The exclusion list, assignment lists and action configs then start
		/// empty, and isNew and isDirty mark the config as unsaved.
		/// </summary>
		public AutoConfigCfg(Dats dats, uint parentId)
			: base(dats, dats.AutoConfigGroupsDat, parentId)
		{
			name = dats.AutoConfigsDat.GetNextAvailableName("My Auto Configurator");
			SetDefaultValues();

			exclusions = new List<string>();

			hostGroupsCfg = new FkIdsCfg();
			templateGroupsCfg = new FkIdsCfg();
			templatesCfg = new FkIdsCfg();
			reportGroupsCfg = new FkIdsCfg();
			reportsCfg = new FkIdsCfg();

			completeActionIdsCfg = new FkIdsCfg();
			errorActionsCfg = new ActionsCfg();

			isNew = true;
			isDirty = true;
		}

		/// <summary>
		/// Builds a copy with copy set to false, so the name is not checked against existing names.
		/// </summary>
		public AutoConfigCfg(Dats dats, AutoConfigCfg cfg)
			: this(dats, cfg, false)
		{ }

		/// <summary>
		/// With copy set, the name is checked against AutoConfigsDat and a free variant is taken
		/// when it is already used. Nested configs are rebuilt through their constructors that take
		/// the source. The exclusion list is a new List from ToList, so adding or removing
		/// exclusions here does not change cfg's list.
		/// </summary>
		public AutoConfigCfg(Dats dats, AutoConfigCfg cfg, bool copy)
			: base(dats, dats.AutoConfigGroupsDat, cfg, copy)
		{
			if (copy)
			{
				if (dats.AutoConfigsDat.Contains(name))
				{
					name = dats.AutoConfigsDat.GetNextAvailableName(name);
				}
			}

			enableDisableCfg = new EnableDisableCfg(cfg.EnableDisableCfg);
			scheduleId = cfg.ScheduleId;

			retainHistory = cfg.RetainHistory;
			retainHistoryDays = cfg.RetainHistoryDays;

			directoryServiceId = cfg.DirectoryServiceId;
			path = cfg.Path;
			recurse = cfg.Recurse;

			filterId = cfg.FilterId;
			exclusions = cfg.Exclusions.ToList();

			hostGroupsCfg = new FkIdsCfg(cfg.HostGroupsCfg);
			templateGroupsCfg = new FkIdsCfg(cfg.TemplateGroupsCfg);
			templatesCfg = new FkIdsCfg(cfg.TemplatesCfg);
			reportGroupsCfg = new FkIdsCfg(cfg.ReportGroupsCfg);
			reportsCfg = new FkIdsCfg(cfg.ReportsCfg);

			completeActionIdsCfg = new FkIdsCfg(cfg.CompleteActionIdsCfg);
			errorActionsCfg = new ActionsCfg(cfg.ErrorActionsCfg);

			appendDomainName = cfg.AppendDomainName;
			domainName = cfg.DomainName;
			dropEmptyOnCompleteActions = cfg.DropEmptyOnCompleteActions;
			removeHostsNotFound = cfg.RemoveHostsNotFound;
		}

		/// <summary>
		/// Reads the fields in the order SerializeOut writes them, after the base constructor has
		/// consumed the base fields. Fields that a stream's version lacks keep their default
		/// values. For example, a version 2 stream supplies appendDomainName and domainName, but
		/// removeHostsNotFound and dropEmptyOnCompleteActions stay false. This constructor does not
		/// call SetDefaultValues.
		/// </summary>
		public AutoConfigCfg(Dats dats, BinaryReader br)
			: base(dats, dats.AutoConfigGroupsDat, br)
		{
			// Version
			byte ver = br.ReadByte();
			// Rejects version 0 and anything above 4, so a stream from a newer writer fails here
			// instead of being misread.
			if (ver > VERSION_4 || ver == 0)
				throw new Exception("AutoConfigCfg: Invalid version");

			enableDisableCfg = new EnableDisableCfg(br);
			scheduleId = br.ReadUInt32();

			retainHistory = br.ReadBoolean();
			retainHistoryDays = br.ReadUInt16();

			directoryServiceId = br.ReadUInt32();
			path = br.ReadString();
			recurse = br.ReadBoolean();

			// In version 4 streams removeHostsNotFound sits right after recurse and before the
			// domain fields, which is the same position SerializeOut uses.
			if (ver > VERSION_3)
			{
				removeHostsNotFound = br.ReadBoolean();
			}

			if (ver > VERSION_1)
			{
				appendDomainName = br.ReadBoolean();
				domainName = br.ReadString();
			}
			else
			{
				// Version 1 streams have no domain fields. The empty string keeps domainName
				// non-null after loading.
				domainName = string.Empty;
			}

			filterId = br.ReadUInt32();

			exclusions = new List<string>();
			// The count is read as a ushort, matching the cast in SerializeOut.
			ushort numExclusions = br.ReadUInt16();
			for (int k = 0; k < numExclusions; k++)
			{
				exclusions.Add(br.ReadString());
			}

			hostGroupsCfg = new FkIdsCfg(br);
			templateGroupsCfg = new FkIdsCfg(br);
			templatesCfg = new FkIdsCfg(br);
			reportGroupsCfg = new FkIdsCfg(br);
			reportsCfg = new FkIdsCfg(br);

			completeActionIdsCfg = new FkIdsCfg(br);

			if (ver > VERSION_2)
			{
				dropEmptyOnCompleteActions = br.ReadBoolean();
			}

			errorActionsCfg = new ActionsCfg(br);
		}

		/// <summary>
		/// Converts a legacy disk-monitor auto-config, whose templates are keyed by numeric id. It
		/// throws when the legacy directory service id has no mapping, and the legacy path becomes
		/// both the name and the path. Each mapped template adds its template group, and its host
		/// group when there is one. If legacyCfg is not a disk-monitor config, no assignments are
		/// added.
		/// </summary>
		public AutoConfigCfg(Dats dats, AutoConfigGroupCfg autoConfigGroupCfg, BaseAutoConfigCfg legacyCfg, SchedulesDat schedulesDat,
			ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, DirectoryServiceCfg> dsMappings, Dictionary<uint, FilterCfg> dsFilterMappings,
			HostGroupsDat hostGroupsDat, Dictionary<uint, AutoConfigTemplateMap> templateMappings, ActionsDat actionsDat, ActionGroupCfg actionGroupCfg)
			: this(dats, autoConfigGroupCfg.Id)
		{
			if (!dsMappings.ContainsKey(legacyCfg.DSCfgId))
			{
				throw new Exception("Invalid directory service ID.");
			}
			name = path = legacyCfg.Path;
			directoryServiceId = dsMappings[legacyCfg.DSCfgId].Id;
			enableDisableCfg.Enabled = legacyCfg.Enabled;
			recurse = legacyCfg.Recurse;

			ScheduleCfg schedCfg = new ScheduleCfg(dats, scheduleGroupCfg, legacyCfg.ScheduleCfg);
			// The schedule built from the legacy settings is named after its configuration string.
			// If schedulesDat already holds an equivalent schedule, that stored one is used, so no
			// duplicate is added.
			schedCfg.Name = schedulesDat.GetNextAvailableName(schedCfg.ConfigurationString());
			ScheduleCfg findSched = schedulesDat.GetEquivelent(schedCfg);
			if (findSched != null)
			{
				schedCfg = findSched;
			}
			else
			{
				schedulesDat.SetItem(schedCfg, false);
			}
			// In either branch scheduleId now refers to a schedule held in schedulesDat.
			scheduleId = schedCfg.Id;

			// Templates
			var legacyCfgAsDmCfg = legacyCfg as SM.DiskMonitor.Lib.AutoConfig.AutoConfigCfg;
			if (legacyCfgAsDmCfg != null)
			{
				foreach (var templateId in legacyCfgAsDmCfg.Templates)
				{
					if (templateMappings.ContainsKey(templateId))
					{
						var hgCfg = templateMappings[templateId].HostGroupCfg;
						if (hgCfg != null)
						{
							hostGroupsCfg.AddId(hgCfg.Id);
						}

						templateGroupsCfg.AddId(templateMappings[templateId].TemplateGroupCfg.Id);
					}
				}
			}

			// Filter
			if ((legacyCfg.FilterId > 0) && dsFilterMappings.ContainsKey(legacyCfg.FilterId))
			{
				// A legacy filter id of 0 means no filter. An id with no mapping leaves filterId
				// unchanged.
				filterId = dsFilterMappings[legacyCfg.FilterId].Id;
			}

			exclusions = legacyCfg.Exclusions.ToList();

			// Builds an email action from the legacy address and subject and reuses an equivalent
			// stored action when GetEquivelent finds one. A subject containing "Disk Monitor" is
			// rewritten, so "Disk Monitor alert" becomes "Server Manager alert".
			if (legacyCfg.EmailEnabled)
			{
				ActionCfg actionCfg = new ActionCfg(dats, ActionTypes.Email, actionGroupCfg.Id);
				EmailCfg emailCfg = new EmailCfg(actionCfg);
				emailCfg.AddAddress(legacyCfg.EmailAddress);
				emailCfg.Subject = legacyCfg.EmailSubject;

				if (emailCfg.Subject.Contains(DISK_MONITOR))
					emailCfg.Subject = emailCfg.Subject.Replace(DISK_MONITOR, SERVER_MANAGER);

				ActionCfg findActionCfg = actionsDat.GetEquivelent(actionCfg);
				if (findActionCfg == null)
				{
					actionsDat.SetItem(actionCfg, false);
				}
				else
				{
					actionCfg = findActionCfg;
				}

				// The same action id goes into both lists, so the converted email fires after
				// successful and failed runs alike.
				completeActionIdsCfg.AddId(actionCfg.Id);
				errorActionsCfg.ActionIdsCfg.AddId(actionCfg.Id);
			}
		}

		/// <summary>
		/// These strings are only used by the two legacy constructors to rewrite email subjects.
		/// </summary>
		private const string DISK_MONITOR = "Disk Monitor";
		private const string SERVER_MANAGER = "Server Manager";
		/// <summary>
		/// Performs the same conversion as the constructor above, but for legacy log-manager
		/// configs. Their four template kinds (event log, syslog, text log, text log directory) are
		/// looked up by template name. Each kind that is set and has a mapping adds its template
		/// group, and its host group when there is one. AddId is called once per matching kind,
		/// even when two kinds map to the same group.
		/// </summary>
		public AutoConfigCfg(Dats dats, AutoConfigGroupCfg autoConfigGroupCfg, BaseAutoConfigCfg legacyCfg, SchedulesDat schedulesDat,
			ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, DirectoryServiceCfg> dsMappings, Dictionary<uint, FilterCfg> dsFilterMappings, HostGroupsDat hostGroupsDat,
			Dictionary<string, AutoConfigTemplateMap> templateMappings, ActionsDat actionsDat, ActionGroupCfg actionGroupCfg)
			: this(dats, autoConfigGroupCfg.Id)
		{
			if (!dsMappings.ContainsKey(legacyCfg.DSCfgId))
			{
				throw new Exception("Invalid directory service ID.");
			}
			name = path = legacyCfg.Path;
			directoryServiceId = dsMappings[legacyCfg.DSCfgId].Id;
			enableDisableCfg.Enabled = legacyCfg.Enabled;
			recurse = legacyCfg.Recurse;

			ScheduleCfg schedCfg = new ScheduleCfg(dats, scheduleGroupCfg, legacyCfg.ScheduleCfg);
			schedCfg.Name = schedulesDat.GetNextAvailableName(schedCfg.ConfigurationString());
			ScheduleCfg findSched = schedulesDat.GetEquivelent(schedCfg);
			if (findSched != null)
			{
				schedCfg = findSched;
			}
			else
			{
				schedulesDat.SetItem(schedCfg, false);
			}
			scheduleId = schedCfg.Id;

			// Templates
			var legacyCfgAsLogMan = legacyCfg as SM.LogManager.Lib.AutoConfig.AutoConfigCfg;
			if (legacyCfgAsLogMan != null)
			{
				if (legacyCfgAsLogMan.EventLogTemplate != null && templateMappings.ContainsKey(legacyCfgAsLogMan.EventLogTemplate.Name))
				{
					var hgCfg = templateMappings[legacyCfgAsLogMan.EventLogTemplate.Name].HostGroupCfg;
					if (hgCfg != null)
					{
						hostGroupsCfg.AddId(hgCfg.Id);
					}
					templateGroupsCfg.AddId(templateMappings[legacyCfgAsLogMan.EventLogTemplate.Name].TemplateGroupCfg.Id);
				}
				if (legacyCfgAsLogMan.SyslogTemplate != null && templateMappings.ContainsKey(legacyCfgAsLogMan.SyslogTemplate.Name))
				{
					var hgCfg = templateMappings[legacyCfgAsLogMan.SyslogTemplate.Name].HostGroupCfg;
					if (hgCfg != null)
					{
						hostGroupsCfg.AddId(hgCfg.Id);
					}
					templateGroupsCfg.AddId(templateMappings[legacyCfgAsLogMan.SyslogTemplate.Name].TemplateGroupCfg.Id);
				}
				if (legacyCfgAsLogMan.TextLogTemplate != null && templateMappings.ContainsKey(legacyCfgAsLogMan.TextLogTemplate.Name))
				{
					var hgCfg = templateMappings[legacyCfgAsLogMan.TextLogTemplate.Name].HostGroupCfg;
					if (hgCfg != null)
					{
						hostGroupsCfg.AddId(hgCfg.Id);
					}
					templateGroupsCfg.AddId(templateMappings[legacyCfgAsLogMan.TextLogTemplate.Name].TemplateGroupCfg.Id);
				}
				if (legacyCfgAsLogMan.TextLogDirectoryTemplate != null && templateMappings.ContainsKey(legacyCfgAsLogMan.TextLogDirectoryTemplate.Name))
				{
					var hgCfg = templateMappings[legacyCfgAsLogMan.TextLogDirectoryTemplate.Name].HostGroupCfg;
					if (hgCfg != null)
					{
						hostGroupsCfg.AddId(hgCfg.Id);
					}
					templateGroupsCfg.AddId(templateMappings[legacyCfgAsLogMan.TextLogDirectoryTemplate.Name].TemplateGroupCfg.Id);
				}
			}

			if (legacyCfg.FilterId > 0 && dsFilterMappings.ContainsKey(legacyCfg.FilterId))
			{
				filterId = dsFilterMappings[legacyCfg.FilterId].Id;
			}

			exclusions = legacyCfg.Exclusions.ToList();

			if (legacyCfg.EmailEnabled)
			{
				ActionCfg actionCfg = new ActionCfg(dats, ActionTypes.Email, actionGroupCfg.Id);
				EmailCfg emailCfg = new EmailCfg(actionCfg);
				emailCfg.AddAddress(legacyCfg.EmailAddress);
				emailCfg.Subject = legacyCfg.EmailSubject;

				if (emailCfg.Subject.Contains(DISK_MONITOR))
					emailCfg.Subject = emailCfg.Subject.Replace(DISK_MONITOR, SERVER_MANAGER);

				ActionCfg findActionCfg = actionsDat.GetEquivelent(actionCfg);
				if (findActionCfg == null)
				{
					actionsDat.SetItem(actionCfg, false);
				}
				else
				{
					actionCfg = findActionCfg;
				}

				completeActionIdsCfg.AddId(actionCfg.Id);
				errorActionsCfg.ActionIdsCfg.AddId(actionCfg.Id);
			}
		}

		/// <summary>
		/// Gives the per-config state file path. For example, id 7 gives
		/// &lt;CommonApplicationDataPath&gt;\State\auto-configurator-7.state.
		/// </summary>
		public string StateFileName { get { return GetStateFileName(id); } }

		public static string GetStateFileName(uint autoConfigId)
		{
			return string.Format(@"{0}\State\auto-configurator-{1}.state", FileSystemHelper.CommonApplicationDataPath, autoConfigId);
		}

		/// <summary>
		/// Returns true as soon as the base, any nested config or the local flag is dirty. The
		/// setter only changes the local flag, so setting false still returns true while a nested
		/// config reports dirty.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				if (base.IsDirty)
				{
					return true;
				}
				if (enableDisableCfg.IsDirty)
				{
					return true;
				}
				if (hostGroupsCfg.IsDirty)
				{
					return true;
				}
				if (templateGroupsCfg.IsDirty)
				{
					return true;
				}
				if (templatesCfg.IsDirty)
				{
					return true;
				}
				if (reportGroupsCfg.IsDirty)
				{
					return true;
				}
				if (reportsCfg.IsDirty)
				{
					return true;
				}
				if (completeActionIdsCfg.IsDirty)
				{
					return true;
				}
				if (errorActionsCfg.IsDirty)
				{
					return true;
				}

				return isDirty;
			}
			set
			{
				isDirty = value;
			}
		}

		/// <summary>
		/// Marks the config dirty on every assignment, even when the same object is assigned again.
		/// </summary>
		public EnableDisableCfg EnableDisableCfg
		{
			get { return enableDisableCfg; }
			set
			{
				enableDisableCfg = value;
				isDirty = true;
			}
		}

		public uint ScheduleId
		{
			get { return scheduleId; }
			set
			{
				if (scheduleId != value)
				{
					scheduleId = value;
					isDirty = true;
				}
			}
		}

		public bool RetainHistory
		{
			get { return retainHistory; }
			set
			{
				if (retainHistory != value)
				{
					retainHistory = value;
					isDirty = true;
				}
			}
		}

		public ushort RetainHistoryDays
		{
			get { return retainHistoryDays; }
			set
			{
				if (retainHistoryDays != value)
				{
					retainHistoryDays = value;
					isDirty = true;
				}
			}
		}

		public uint DirectoryServiceId
		{
			get { return directoryServiceId; }
			set
			{
				if (directoryServiceId != value)
				{
					directoryServiceId = value;
					isDirty = true;
				}
			}
		}

		/// <summary>
		/// Compares ignoring case. Changing only the letter case, for example "OU=Servers" to
		/// "ou=servers", keeps the old value and leaves the config clean.
		/// </summary>
		public string Path
		{
			get { return path; }
			set
			{
				if (string.Compare(path, value, true) != 0)
				{
					path = value;
					isDirty = true;
				}
			}
		}

		public bool Recurse
		{
			get { return recurse; }
			set
			{
				if (recurse != value)
				{
					recurse = value;
					isDirty = true;
				}
			}
		}

		public bool RemoveHostsNotFound
		{
			get { return removeHostsNotFound; }
			set
			{
				if (removeHostsNotFound != value)
				{
					removeHostsNotFound = value;
					isDirty = true;
				}
			}
		}

		public bool AppendDomainName
		{
			get { return appendDomainName; }
			set
			{
				if (appendDomainName != value)
				{
					appendDomainName = value;
					isDirty = true;
				}
			}
		}

		public string DomainName
		{
			get { return domainName; }
			set
			{
				if (domainName != value)
				{
					domainName = value;
					isDirty = true;
				}
			}
		}

		/// <summary>
		/// Marks the config dirty even when the value is unchanged.
		/// </summary>
		public uint FilterId
		{
			get { return filterId; }
			set
			{
				filterId = value;
				isDirty = true;
			}
		}

		/// <summary>
		/// Normalises the input the same way AddExclusion does, so " pc1 " matches a stored "PC1".
		/// A null argument throws at ToUpper.
		/// </summary>
		public bool ContainsExclusion(string exclusion)
		{
			exclusion = exclusion.ToUpper().Trim();
			return exclusions.Contains(exclusion);
		}

		/// <summary>
		/// A name already present after normalising is ignored and does not mark the config dirty.
		/// The cap keeps the count writable as the ushort that SerializeOut uses.
		/// </summary>
		public void AddExclusion(string exclusion)
		{
			exclusion = exclusion.ToUpper().Trim();
			if (!exclusions.Contains(exclusion))
			{
				if (exclusions.Count == ushort.MaxValue)
				{
					throw new Exception("Maximum number of exclusions already in use.");
				}
				exclusions.Add(exclusion);
				isDirty = true;
			}
		}

		/// <summary>
		/// Normalises before removing, so any casing or outer spaces of a stored name remove it.
		/// </summary>
		public void RemoveExclusion(string exclusion)
		{
			exclusion = exclusion.ToUpper().Trim();
			if (exclusions.Contains(exclusion))
			{
				exclusions.Remove(exclusion);
				isDirty = true;
			}
		}

		/// <summary>
		/// Clearing an already empty list leaves the dirty flag alone.
		/// </summary>
		public void RemoveAllExclusions()
		{
			if (exclusions.Count > 0)
			{
				exclusions.Clear();
				isDirty = true;
			}
		}

		/// <summary>
		/// Returns the live list. Callers that add to it directly skip normalisation and dirty
		/// marking.
		/// </summary>
		public List<string> Exclusions { get { return exclusions; } }

		public bool ContainsExclusions { get { return (exclusions.Count > 0); } }
		/// <summary>
		/// These getters return the live id lists. Changes made through them show up in IsDirty
		/// through each list's own flag.
		/// </summary>
		public FkIdsCfg HostGroupsCfg { get { return hostGroupsCfg; } }

		public FkIdsCfg TemplateGroupsCfg { get { return templateGroupsCfg; } }

		public FkIdsCfg TemplatesCfg { get { return templatesCfg; } }

		public FkIdsCfg ReportGroupsCfg { get { return reportGroupsCfg; } }

		public FkIdsCfg ReportsCfg { get { return reportsCfg; } }

		public FkIdsCfg CompleteActionIdsCfg
		{
			get { return completeActionIdsCfg; }
			set
			{
				completeActionIdsCfg = value;
				isDirty = true;
			}
		}

		public bool DropEmptyOnCompleteActions
		{
			get { return dropEmptyOnCompleteActions; }
			set
			{
				dropEmptyOnCompleteActions = value;
				isDirty = true;
			}
		}

		public ActionsCfg ErrorActionsCfg
		{
			get { return errorActionsCfg; }
			set
			{
				errorActionsCfg = value;
				isDirty = true;
			}
		}




		public override BaseTreeNode CreateTreeNode(IMainForm mainForm, BaseTreeNode parentTN)
		{
			return new AutoConfigTreeNode(mainForm, this);
		}

		// save the rest of the config settings
		public override void SerializeOut(BinaryWriter bw)
		{
			// The order here must match the BinaryReader constructor field for field. Base fields
			// come first because the base reader constructor reads them before this class reads
			// its version byte.
			base.SerializeOut(bw);

			bw.Write(VERSION_4);

			enableDisableCfg.SerializeOut(bw);
			bw.Write(scheduleId);

			bw.Write(retainHistory);
			bw.Write(retainHistoryDays);

			bw.Write(directoryServiceId);
			bw.Write(path);
			bw.Write(recurse);

			bw.Write(removeHostsNotFound);

			bw.Write(appendDomainName);
			bw.Write(domainName);

			bw.Write(filterId);
			// The count is cast to ushort. AddExclusion keeps the list within that range.
			bw.Write((ushort)exclusions.Count);
			foreach (string exclusion in exclusions)
			{
				bw.Write(exclusion);
			}
			hostGroupsCfg.SerializeOut(bw);
			templateGroupsCfg.SerializeOut(bw);
			templatesCfg.SerializeOut(bw);
			reportGroupsCfg.SerializeOut(bw);
			reportsCfg.SerializeOut(bw);

			completeActionIdsCfg.SerializeOut(bw);

			bw.Write(dropEmptyOnCompleteActions);

			errorActionsCfg.SerializeOut(bw);

			// Writing clears both flags, so a config that has been serialized counts as saved.
			isNew = false;
			isDirty = false;
		}

		/// <summary>
		/// Runs through the property setters, so the config is dirty afterwards. Schedule,
		/// directory service, filter, exclusions, assignment lists and dropEmptyOnCompleteActions
		/// are not reset here.
		/// </summary>
		public override void SetDefaultValues()
		{
			EnableDisableCfg = new EnableDisableCfg();

			RetainHistory = true;
			RetainHistoryDays = DEFAULT_RETAIN_HISTORY_DAYS;

			Recurse = true;
			RemoveHostsNotFound = false;

			CompleteActionIdsCfg = new FkIdsCfg();
			ErrorActionsCfg = new ActionsCfg();

			AppendDomainName = false;
			DomainName = string.Empty;
			Path = string.Empty;
		}

		/// <summary>
		/// Checks the action id against both the completion list and the error list.
		/// </summary>
		public bool References(ActionCfg actionCfg)
		{
			if (completeActionIdsCfg.ContainsId(actionCfg.Id))
			{
				return true;
			}

			if (errorActionsCfg.ActionIdsCfg.ContainsId(actionCfg.Id))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Drops the action id from both the completion list and the error list.
		/// </summary>
		public void RemoveReferences(ActionCfg actionCfg)
		{
			completeActionIdsCfg.RemoveId(actionCfg.Id);
			errorActionsCfg.ActionIdsCfg.RemoveId(actionCfg.Id);
		}

		public bool References(ScheduleCfg scheduleCfg)
		{
			return (scheduleId == scheduleCfg.Id);
		}

		/// <summary>
		/// Uses the ScheduleId setter so the change marks the config dirty. ValidateSchedule then
		/// fails while the config is enabled.
		/// </summary>
		public void RemoveReferences(ScheduleCfg scheduleCfg)
		{
			if (scheduleId == scheduleCfg.Id)
			{
				ScheduleId = 0;
			}
		}

		/// <summary>
		/// Runs the base checks, then the schedule and assignment checks. The domain-name check in
		/// ValidateGeneral is not part of this method.
		/// </summary>
		public override void ValidateConfiguration()
		{
			base.ValidateConfiguration();

			ValidateSchedule();
			ValidateTemplates();
		}

		/// <summary>
		/// Throws when appending is on and domainName is null or empty.
		/// </summary>
		public void ValidateGeneral()
		{
			base.ValidateConfiguration();

			if (appendDomainName && string.IsNullOrEmpty(domainName))
			{
				throw new Exception("Please type the domain name to append to each discovered computer.");
			}
		}

		/// <summary>
		/// A disabled config may have no schedule.
		/// </summary>
		public void ValidateSchedule()
		{
			if (enableDisableCfg.Enabled && (scheduleId == 0))
			{
				throw new Exception("Please select the frequency to scan Active Directory.");
			}
		}

		/// <summary>
		/// Only applies to an enabled config. For example, an enabled config with all five id lists
		/// empty throws, while one report id alone passes.
		/// </summary>
		public void ValidateTemplates()
		{
			if (enableDisableCfg.Enabled &&
				(hostGroupsCfg.Ids.Count == 0) && (templateGroupsCfg.Ids.Count == 0) && (templatesCfg.Ids.Count == 0) &&
				(reportGroupsCfg.Ids.Count == 0) && (reportsCfg.Ids.Count == 0))
			{
				throw new Exception("Please assign at least one host group, template group, template, report group or report.");
			}
		}

		/// <summary>
		/// Compares the settings field by field and stops at the first difference. path uses !=, so
		/// case matters here, unlike in the Path setter. Exclusions are compared as sets: the
		/// counts must match, then each side must contain every entry of the other through
		/// ContainsExclusion. For example, {A, B} and {B, A} are equal.
		/// </summary>
		public bool IsEquivelent(AutoConfigCfg cfg)
		{
			if (directoryServiceId != cfg.directoryServiceId)
			{
				return false;
			}
			if (path != cfg.path)
			{
				return false;
			}
			if (recurse != cfg.recurse)
			{
				return false;
			}
			if (!enableDisableCfg.Equals(cfg.enableDisableCfg))
			{
				return false;
			}
			if (scheduleId != cfg.scheduleId)
			{
				return false;
			}
			if (retainHistory != cfg.retainHistory)
			{
				return false;
			}
			if (retainHistoryDays != cfg.retainHistoryDays)
			{
				return false;
			}
			if (!hostGroupsCfg.Equals(cfg.hostGroupsCfg))
			{
				return false;
			}
			if (!templateGroupsCfg.Equals(cfg.templateGroupsCfg))
			{
				return false;
			}
			if (!templatesCfg.Equals(cfg.templatesCfg))
			{
				return false;
			}
			if (!reportGroupsCfg.Equals(cfg.reportGroupsCfg))
			{
				return false;
			}
			if (!reportsCfg.Equals(cfg.reportsCfg))
			{
				return false;
			}
			if (filterId != cfg.filterId)
			{
				return false;
			}

			if (exclusions.Count != cfg.exclusions.Count)
			{
				return false;
			}
			foreach (string exclusion in exclusions)
			{
				if (!cfg.ContainsExclusion(exclusion))
				{
					return false;
				}
			}
			foreach (string exclusion in cfg.exclusions)
			{
				if (!ContainsExclusion(exclusion))
				{
					return false;
				}
			}

			if (!completeActionIdsCfg.Equals(cfg.completeActionIdsCfg))
			{
				return false;
			}
			if (dropEmptyOnCompleteActions != cfg.dropEmptyOnCompleteActions)
			{
				return false;
			}
			if (!errorActionsCfg.Equals(cfg.errorActionsCfg))
			{
				return false;
			}
			if (removeHostsNotFound != cfg.RemoveHostsNotFound)
			{
				return false;
			}

			return true;
		}



		/// <summary>
		/// Returns early when GetDocumentView finds an AutoConfigCfgDocumentViewCtrl under
		/// PropertiesDocumentViewKey. Otherwise a new view is added under the config's name and is
		/// initialised only after it has been added.
		/// </summary>
		public void ViewProperties()
		{
			BaseDocumentViewCtrl documentView = null;

			documentView = MainFormHelper.IMainForm.GetDocumentView(PropertiesDocumentViewKey, true) as AutoConfigCfgDocumentViewCtrl;
			if (documentView != null)
			{
				return;
			}
			documentView = new AutoConfigCfgDocumentViewCtrl();
			MainFormHelper.IMainForm.AddDocumentView(PropertiesDocumentViewKey, name, Resources.template, documentView);
			documentView.Initialize(dats, this);
		}

		// used by Service Manager
		#region Auto Config Execute

		[NonSerialized]
		private DirectoryServiceCfg dsCfg;
		/// <summary>
		/// SignalStop sets this flag. The enumeration loops and RemoveComputers check it between
		/// entries, so a stop takes effect at the next entry, never in the middle of one.
		/// </summary>
		[NonSerialized]
		private bool cancel;

		[NonSerialized]
		private DateTime startTime;

		/// <summary>
		/// Run logs. sts records hosts added, updated and removed; err records per-computer
		/// failures. Execute() recreates both on every run, and they are attached to the result
		/// passed to actions.
		/// </summary>
		[NonSerialized]
		private StringBuilder sts;
		[NonSerialized]
		private StringBuilder err;

		/// <summary>
		/// Per-run counters that Execute() resets. They feed the summary message and the
		/// dropEmptyOnCompleteActions test.
		/// </summary>
		[NonSerialized]
		private int numberOfHostsAdded;
		[NonSerialized]
		private int numberOfHostsUpdated;
		[NonSerialized]
		private int numberOfHostsRemoved;
		[NonSerialized]
		private int numberOfErrors;

		/// <summary>
		/// Set by the scheduler-side Initialize. When it is present, Status also logs through
		/// Logger, and Execute calls observer.Complete after a run.
		/// </summary>
		[NonSerialized]
		private IAutoConfigObserver observer;

		/// <summary>
		/// The caller supplies startTime, and SaveState computes the next run from it.
		/// </summary>
		public void Initialize(IAutoConfigObserver observer, DateTime startTime)
		{
			this.observer = observer;
			this.startTime = startTime;
		}

		#endregion

		// use by Service Tester
		#region Status Destination

		[NonSerialized]
		private IStatus testObserver;

		/// <summary>
		/// After this call, every Status message is passed to testObserver as well.
		/// </summary>
		public void Initialize(IStatus testObserver, DateTime startTime)
		{
			this.testObserver = testObserver;
			this.startTime = startTime;
		}

		#endregion

		// used by Server Manager
		#region Client Observer

		[NonSerialized]
		private IClientObserver clientObserver;
		[NonSerialized]
		private ushort commandId;

		/// <summary>
		/// Messages to clientObserver are tagged with commandId. startTime is taken as the current
		/// time.
		/// </summary>
		public void Initialize(IClientObserver clientObserver, ushort commandId)
		{
			this.clientObserver = clientObserver;
			this.commandId = commandId;

			startTime = DateTime.Now;
		}

		#endregion

		#region Main

		/// <summary>
		/// Only raises the flag. The running pass stops when its loops next check it.
		/// </summary>
		public void SignalStop()
		{
			this.cancel = true;
		}

		public bool Canceled
		{
			get { return cancel; }
		}

		/// <summary>
		/// Runs one pass and records the outcome. On success it saves the changed stores, builds
		/// the summary and fires completion actions unless the run was empty and
		/// dropEmptyOnCompleteActions is set. It then saves state and history and notifies
		/// listeners. Any failure goes to the inner catch, which still saves partial changes,
		/// records the error and decides on error actions. The outer catch only logs exceptions
		/// that escape both paths.
		/// </summary>
		public void Execute(object userData)
		{
			try
			{
				AutoConfigStateDat state = null;
				AutoConfigResult result = new AutoConfigResult();

				try
				{
					Status(Priority.Info, "Executing...");
					NotifyListeners(AutoConfigStates.Running, "Running...");

					// Setup and enumeration failures are rethrown by Execute(). An exception
					// carried in the result is rethrown here, so it takes the same error path.
					result = Execute();
					if (result.Exception != null)
					{
						throw result.Exception;
					}

					// Hosts and links changed during the pass are written before the summary, the
					// actions and the state.
					Save();

					result.AutoConfigState = AutoConfigStates.Idle;
					result.EndTime = DateTime.Now;
					result.Message = string.Format("Hosts Added: {0}  Hosts Updated: {1}  Hosts Removed: {2}  Errors: {3}",
						numberOfHostsAdded, numberOfHostsUpdated, numberOfHostsRemoved, numberOfErrors);
					Status(Priority.Info, result.Message);

					// Example: with dropEmptyOnCompleteActions set, a run with 0 added, 0 updated,
					// 0 removed and 0 errors skips the actions. A single error makes them fire.
					if (completeActionIdsCfg.Ids.Count > 0)
					{
						if (dropEmptyOnCompleteActions && numberOfHostsAdded == 0 && numberOfHostsUpdated == 0 && numberOfHostsRemoved == 0 && numberOfErrors == 0)
						{
							Status(Priority.Info, "No updates made.  Dropping on complete actions.");
						}
						else
						{
							AutoConfigActionData actionData = new AutoConfigActionData(this, result);
							result.sts = sts;
							result.err = err;
							FireActions(actionData);
						}
					}

					state = SystemStatus.GetState(this);
					SaveState(state, result, false);

					NotifyListeners(AutoConfigStates.Idle, result.Message);

					// kick the scheduler so it can calculate the next start time (requires threading)
					if (observer != null)
						observer.Complete(this);
				}
				catch (Exception ex)
				{
					// Changes made before the failure are still saved.
					Save();

					result.Exception = ex;
					result.AutoConfigState = AutoConfigStates.Error;
					// The counters are added to the message only when the run changed or failed on
					// something. Otherwise result.Message keeps the value it already had.
					if ((numberOfHostsAdded > 0) || (numberOfHostsUpdated > 0) || (numberOfHostsRemoved > 0) || (numberOfErrors > 0))
					{
						result.Message = string.Format("Hosts Added: {0}  Hosts Updated: {1}  Hosts Removed: {2}  Errors: {3}\r\nException: {4}",
							numberOfHostsAdded, numberOfHostsUpdated, numberOfHostsRemoved, numberOfErrors, ex.Message);
					}

					Status(Priority.Error, result.Message);

					state = SystemStatus.GetState(this);

					bool doActions = false;
					// With SuppressActions set, actions are skipped when the state just read is
					// already Error or above. SaveState records this failure afterwards, and
					// doActions is stored with it as pending actions.
					if (errorActionsCfg.ActionRulesCfg.SuppressActions && ((byte)state.AutoConfigState >= (byte)AutoConfigStates.Error))
					{
						Status(Priority.Debug, "Suppressing actions.");
					}
					else
					{
						Status(Priority.Debug, "Firing actions...");
						doActions = true;
					}

					SaveState(state, result, doActions);

					// pending actions need result for date/time/status variables
					if (doActions && (errorActionsCfg.ActionIdsCfg.Ids.Count > 0))
					{
						AutoConfigActionData actionData = new AutoConfigActionData(this, result);
						result.sts = sts;
						result.err = err;
						FireErrorActions(actionData);
					}

					NotifyListeners(AutoConfigStates.Error, result.Message);

					// kick the scheduler so it can calculate the next start time (requires threading)
					if (observer != null)
						observer.Complete(this);
				}

				// Completion subscribers receive the state object that either branch read and
				// saved.
				NotifyListeners(state);
			}
			catch (Exception ex)
			{
				Logger.LogUnhandledException(ex);
			}
		}

		/// <summary>
		/// Saves every link or host store that the run changed and notifies its subscribers. Clean
		/// stores are skipped. Host deletions from RemoveComputers are persisted through HostsDat
		/// here.
		/// </summary>
		private void Save()
		{
			if (dats.HostsDat.IsDirty)
			{
				dats.HostsDat.Save();

				DatSubscriptions.Fire(dats.HostsDat);
			}

			if (dats.HostTemplateGroupLinksDat.IsDirty)
			{
				dats.HostTemplateGroupLinksDat.Save();

				DatSubscriptions.Fire(dats.HostTemplateGroupLinksDat);
			}

			if (dats.HostTemplateLinksDat.IsDirty)
			{
				dats.HostTemplateLinksDat.Save();

				DatSubscriptions.Fire(dats.HostTemplateLinksDat);
			}

			if (dats.HostReportGroupLinksDat.IsDirty)
			{
				dats.HostReportGroupLinksDat.Save();

				DatSubscriptions.Fire(dats.HostReportGroupLinksDat);
			}

			if (dats.HostReportLinksDat.IsDirty)
			{
				dats.HostReportLinksDat.Save();

				DatSubscriptions.Fire(dats.HostReportLinksDat);
			}
		}

		/// <summary>
		/// Resets the logs and counters, opens the root entry, and handles each direct child.
		/// Computers go to HandleComputerEntry, and other entries are descended only when recurse
		/// is set. A cancel returns the partial result before RemoveComputers, so removal only
		/// follows a full scan.
		/// </summary>
		private AutoConfigResult Execute()
		{
			AutoConfigResult result = new AutoConfigResult();

			sts = new StringBuilder(4096);
			err = new StringBuilder(4096);
			numberOfHostsAdded = 0;
			numberOfHostsUpdated = 0;
			numberOfHostsRemoved = 0;
			numberOfErrors = 0;

			DirectoryEntry de = null;
			try
			{
				de = GetDirectoryEntry();
			}
			catch (Exception ex)
			{
				// The DirectoryEntry constructor does not contact the server. Binding failures
				// therefore usually surface during enumeration and are reported as "Error
				// enumerating".
				throw new Exception(string.Format("Unable to open '{0}'.  {1}", path, ex.Message));
			}

			try
			{
				foreach (DirectoryEntry child in de.Children)
				{
					if (cancel)
					{
						return result;
					}

					// Only objects of class "computer" become hosts. Any other entry, such as an
					// OU, is only a place to descend into.
					if (child.SchemaClassName == "computer")
					{
						HandleComputerEntry(child);
					}
					else if (recurse)
					{
						RecurseDirectoryEntry(child);
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Error enumerating '{0}'.  {1}", path, ex.Message));
			}

			if (removeHostsNotFound)
			{
				RemoveComputers(de);
			}

			return result;
		}

		private DirectoryEntry GetDirectoryEntry()
		{
			DirectoryEntry de = null;

			if (directoryServiceId > 0)
			{
				dsCfg = dats.DirectoryServicesDat.GetItem(directoryServiceId);
				if (dsCfg == null)
				{
					throw new Exception("Unable to load Active Directory configuration.");
				}
			}

			if (path.StartsWith("LDAP://"))
			{
				Status(Priority.Info, string.Format("Opening Active Directory: {0}...", path));

				if (dsCfg != null && dsCfg.authenticate)
				{
					de = new DirectoryEntry(path, dsCfg.FormatUserName(), dsCfg.Pswd);
				}
				else
				{
					de = new DirectoryEntry(path);
				}
			}
			else if (dsCfg == null)
			{
				Status(Priority.Info, "Discovering Active Directory...");

				DirectoryEntry rootEntry = new DirectoryEntry("LDAP://rootDSE");
				string defaultNC = (string)rootEntry.Properties["defaultNamingContext"].Value;

				string connectionString = "LDAP://" + path + "," + defaultNC;
				Status(Priority.Info, string.Format("Opening Active Directory: {0}...", connectionString));
				de = new DirectoryEntry(connectionString);
			}
			else
			{
				string connectionString = dsCfg.GetConnectionString(path);

				Status(Priority.Info, string.Format("Opening Active Directory: {0}...", connectionString));

				if (dsCfg.authenticate)
				{
					de = new DirectoryEntry(connectionString, dsCfg.FormatUserName(), dsCfg.Pswd);
				}
				else
				{
					de = new DirectoryEntry(connectionString);
				}
			}

			return de;
		}

		/// <summary>
		/// Turns one computer entry into a host. In order, it strips the CN= prefix, optionally
		/// appends the domain, skips excluded names, and skips entries that fail a directory
		/// filter. It then looks the host up by name. Existing hosts not flagged
		/// ManagedByAutoConfigurator are left alone. Any exception counts as one error for this
		/// computer and does not stop the run.
		/// </summary>
		private void HandleComputerEntry(DirectoryEntry child)
		{
			try
			{
				string name = child.Name;
				// Entry names look like "CN=PC1" (or "cn=PC1": attribute names ignore case), and the
				// host name is "PC1".
				if (name.StartsWith("CN=", StringComparison.OrdinalIgnoreCase))
				{
					name = name.Remove(0, 3);
				}

				// Example: "PC1" with domainName "example.com" or ".example.com" gives
				// "PC1.example.com" either way.
				if (appendDomainName)
				{
					if (!domainName.StartsWith("."))
					{
						name += ".";
					}

					name += domainName;
				}

				// The check uses the final name. With appending on, exclusions must include the
				// domain suffix to match.
				if (ContainsExclusion(name))
				{
					Status(Priority.Debug, string.Format("Skipping excluded host.  Host: {0}", name));
					return;
				}

				FilterCfg findFilterCfg = dats.FiltersDat.GetItem(filterId);
				if (findFilterCfg != null)
				{
					var findDirectoryFilterCfg = findFilterCfg.BaseCfg as DirectoryServiceFilterCfg;
					if (findDirectoryFilterCfg != null)
					{
						if (!findDirectoryFilterCfg.IsMatch(child))
						{
							Status(Priority.Debug, string.Format("Skipping filtered host.  Host: {0}", name));
							return;
						}
					}
				}

				HostCfg findCfg = dats.HostsDat.GetItem(name);
				HostCfg hostCfg = null;
				if (findCfg == null)
				{
					hostCfg = new HostCfg(dats, name);
					// A new host is flagged as managed, so later runs may update or remove it. It
					// takes its credentials from the directory service config when there is one.
					hostCfg.ManagedByAutoConfigurator = true;

					if (dsCfg != null)
					{
						hostCfg.User = dsCfg.User;
						hostCfg.Pswd = dsCfg.Pswd;
						hostCfg.Domain = dsCfg.Domain;
					}
				}
				else
				{
					if (findCfg.ManagedByAutoConfigurator == false)
					{
						Status(Priority.Debug, string.Format("Skipping host.  Reason:  Host not managed by Auto Configurator.  Host: {0}", name));
						return;
					}

					// A new HostCfg built from findCfg is what gets edited below and, if dirty,
					// stored by SetItem.
					hostCfg = new HostCfg(Dats, findCfg);
				}

				// assign host to host group(s)
				int numHostGroupsAssigned = 0;
				bool assignmentsChanged = false;
				var hostGroupCfgsToAssign = dats.HostGroupsDat.GetItems(hostGroupsCfg.Ids);
				foreach (var hostGroupCfg in hostGroupCfgsToAssign)
				{
					// A new host gets its first host group through MoveGroup and any later ones
					// through AddId. An existing host only gets groups added, so it keeps its
					// current groups. For example, groups [A, B] on a new host give MoveGroup(A),
					// then AddId(B).
					if (hostCfg.IsNew && numHostGroupsAssigned == 0)
					{
						if (hostCfg.GroupAssignmentsCfg.MoveGroup(hostGroupCfg.Id))
						{
							assignmentsChanged = true;
							Status(Priority.Info, string.Format("Assigned.  Host: {0}  Host Group: {1}", name, hostGroupCfg.Name));
						}
					}
					else
					{
						if (hostCfg.GroupAssignmentsCfg.AddId(hostGroupCfg.Id))
						{
							assignmentsChanged = true;
							Status(Priority.Info, string.Format("Assigned.  Host: {0}  Host Group: {1}", name, hostGroupCfg.Name));
						}
					}
					numHostGroupsAssigned++;
				}

				// A scratch HostsDat holding only this host is checked against licences together
				// with the live stores. If CheckLicenses throws, the catch below counts an error
				// and the host is not stored.
				if (hostCfg.IsDirty)
				{
					HostsDat checkHostsDat = new HostsDat(Dats);
					checkHostsDat.SetItem(hostCfg, false);
					dats.CheckLicenses(checkHostsDat, Dats.TemplatesDat, Dats.HostGroupsDat, Dats.TemplateGroupsDat,
						Dats.HostTemplateLinksDat, Dats.HostTemplateExclusionLinksDat, Dats.HostTemplateGroupLinksDat,
						Dats.HostGroupTemplateLinksDat, Dats.HostGroupTemplateGroupLinksDat);

					dats.HostsDat.SetItem(hostCfg, false);
					if (findCfg == null)
					{
						numberOfHostsAdded++;
						sts.AppendLine(string.Format("Added '{0}'", name));
					}
				}

				// Template group links are first added to a throwaway store and checked for
				// licences with the live stores. Only then are they added to the live store.
				// Template links follow the same pattern, while report links below are added
				// without a licence check.
				var templateGroupLinksToCheck = new HostTemplateGroupLinksDat(Dats);
				var templateGroupCfgsToAssign = dats.TemplateGroupsDat.GetItems(templateGroupsCfg.Ids);
				foreach (TemplateGroupCfg templateGroupCfg in templateGroupCfgsToAssign)
				{
					templateGroupLinksToCheck.AddItem(hostCfg, templateGroupCfg, false);
				}
				dats.CheckLicenses(dats.HostsDat, dats.TemplatesDat, dats.HostGroupsDat, dats.TemplateGroupsDat,
					dats.HostTemplateLinksDat, dats.HostTemplateExclusionLinksDat, templateGroupLinksToCheck,
					dats.HostGroupTemplateLinksDat, dats.HostGroupTemplateGroupLinksDat);

				// assign host to template group(s)
				foreach (TemplateGroupCfg templateGroupCfg in templateGroupCfgsToAssign)
				{
					// A true return from AddItem is counted as an assignment change.
					if (dats.HostTemplateGroupLinksDat.AddItem(hostCfg, templateGroupCfg, false))
					{
						assignmentsChanged = true;
						Status(Priority.Info, string.Format("Assigned.  Host: {0}  Template Group: {1}", name, templateGroupCfg.Name));
					}
				}

				var templateLinksToCheck = new HostTemplateLinksDat(Dats);
				var templateCfgsToAssign = dats.TemplatesDat.GetItems(templatesCfg.Ids);
				foreach (var templateCfg in templateCfgsToAssign)
				{
					templateLinksToCheck.AddItem(hostCfg, templateCfg, false);
				}
				dats.CheckLicenses(dats.HostsDat, dats.TemplatesDat, dats.HostGroupsDat, dats.TemplateGroupsDat,
					templateLinksToCheck, dats.HostTemplateExclusionLinksDat, dats.HostTemplateGroupLinksDat,
					dats.HostGroupTemplateLinksDat, dats.HostGroupTemplateGroupLinksDat);

				// assign host to template(s)
				foreach (var templateCfg in templateCfgsToAssign)
				{
					if (dats.HostTemplateLinksDat.AddItem(hostCfg, templateCfg, false))
					{
						assignmentsChanged = true;
						Status(Priority.Info, string.Format("Assigned.  Host: {0}  Template: {1}", name, templateCfg.Name));
					}
				}

				// assign host to report group(s)
				var reportGroupCfgsToAssign = dats.ReportGroupsDat.GetItems(reportGroupsCfg.Ids);
				foreach (ReportGroupCfg reportGroupCfg in reportGroupCfgsToAssign)
				{
					if (dats.HostReportGroupLinksDat.AddItem(hostCfg, reportGroupCfg, false))
					{
						assignmentsChanged = true;
						Status(Priority.Info, string.Format("Assigned.  Host: {0}  Report Group: {1}", name, reportGroupCfg.Name));
					}
				}

				// assign host to report(s)
				var reportCfgsToAssign = dats.ReportsDat.GetItems(reportsCfg.Ids);
				foreach (var reportCfg in reportCfgsToAssign)
				{
					if (dats.HostReportLinksDat.AddItem(hostCfg, reportCfg, false))
					{
						assignmentsChanged = true;
						Status(Priority.Info, string.Format("Assigned.  Host: {0}  Report: {1}", name, reportCfg.Name));
					}
				}

				// New hosts were already counted as added. An existing host counts as updated only
				// when a group or link was newly assigned.
				if ((!hostCfg.IsNew) && assignmentsChanged)
				{
					numberOfHostsUpdated++;
					sts.AppendLine(string.Format("Updated '{0}'", name));
				}
			}
			catch (Exception ex)
			{
				numberOfErrors++;
				// Logs the raw entry name, such as "CN=PC1", not the final host name.
				err.AppendLine(string.Format("{0} - {1}", child.Name, ex.Message));
			}
		}

		/// <summary>
		/// Applies Execute()'s per-child logic to a sub-container. A failure to enumerate a
		/// sub-container is only reported through Status and does not add to numberOfErrors, so
		/// scanning continues elsewhere. A cancel ends this level, and the caller's loop checks the
		/// flag again.
		/// </summary>
		private void RecurseDirectoryEntry(DirectoryEntry de)
		{
			try
			{
				Status(Priority.Debug, string.Format("Querying: {0}...", de.Path));
				foreach (DirectoryEntry child in de.Children)
				{
					if (cancel)
					{
						break;
					}

					if (child.SchemaClassName == "computer")
					{
						HandleComputerEntry(child);
					}
					else if (recurse)
					{
						RecurseDirectoryEntry(child);
					}
				}
			}
			catch (Exception ex)
			{
				Status(Priority.Error, string.Format("Unable to enumerate '{0}'.  {1}", de.Path, ex.Message));
			}
		}

		/// <summary>
		/// Checks every managed host in HostsDat, not only hosts found in this run, by searching
		/// for it under the root entry. A null result deletes the host. Hosts not flagged
		/// ManagedByAutoConfigurator are never removed.
		/// </summary>
		private void RemoveComputers(DirectoryEntry de)
		{
			sts.AppendLine();

			foreach (HostCfg hostCfg in dats.HostsDat.Items)
			{
				if (cancel)
				{
					return;
				}

				if (hostCfg.ManagedByAutoConfigurator)
				{
					DirectoryEntry childDE = DirectoryServicesHelper.GetHostEntry(dats, hostCfg.Name, de);
					if (childDE == null)
					{
						dats.HostsDat.DeleteItem(hostCfg, false);
						numberOfHostsRemoved++;
						sts.AppendLine(string.Format("Removed '{0}'", hostCfg.ToString()));
						Status(Priority.Notice, string.Format("Removed host.  Reason: Host not found in Active Directory  Host: {0}", hostCfg.ToString()));
					}
				}
			}
		}

		/// <summary>
		/// Fires each completion action with the complete-run HTML template. An id with no stored
		/// action is skipped. A failing action is reported without stopping the rest, and ActionId
		/// is set before each call.
		/// </summary>
		private void FireActions(AutoConfigActionData actionData)
		{
			foreach (uint actionId in completeActionIdsCfg.Ids)
			{
				try
				{
					actionData.ActionId = actionId;

					ActionCfg actionCfg = dats.ActionsDat.GetItem(actionId);
					if (actionCfg != null)
					{
						actionCfg.Execute(actionData, actionData.AutoConfigCfg.Dats.CommonHtmlTemplatesDat.AutoConfiguratorComplete.FullPath, this);
					}
				}
				catch (Exception ex)
				{
					Status(Priority.Error, string.Format("Unable to fire action.  Error: {0}", ex.Message));
				}
			}
		}

		/// <summary>
		/// Fires the error actions in the same way as FireActions, but with the error-alert HTML
		/// template.
		/// </summary>
		private void FireErrorActions(AutoConfigActionData actionData)
		{
			foreach (uint actionId in errorActionsCfg.ActionIdsCfg.Ids)
			{
				try
				{
					actionData.ActionId = actionId;

					ActionCfg actionCfg = dats.ActionsDat.GetItem(actionId);
					if (actionCfg != null)
					{
						actionCfg.Execute(actionData, actionData.AutoConfigCfg.Dats.CommonHtmlTemplatesDat.ErrorAlert.FullPath, this);
					}
				}
				catch (Exception ex)
				{
					Status(Priority.Error, string.Format("Unable to fire action.  Error: {0}", ex.Message));
				}
			}
		}

		#endregion

		#region History and State Files

		/// <summary>
		/// Sends the config id, the new state and the message to state-update subscribers. Execute
		/// uses it for Running, Idle and Error.
		/// </summary>
		private void NotifyListeners(AutoConfigStates state, string message)
		{
			AutoConfigStateSubscriptions.Fire(new AutoConfigStateUpdateData(id, state, message));
		}

		private void NotifyListeners(AutoConfigStateDat state)
		{
			AutoConfigCompleteSubscriptions.Fire(state);
		}

		/// <summary>
		/// Appends to history first, then writes the state file. The next run time stays at
		/// default(DateTime) when the schedule is missing or is neither Fixed nor Range. Otherwise
		/// it is computed from this run's startTime, not from when the run ended.
		/// </summary>
		private void SaveState(AutoConfigStateDat state, AutoConfigResult result, bool pendingActions)
		{
			// first save result to history
			SaveToHistory(result);

			// now save to state file
			ScheduleCfg scheduleCfg = dats.SchedulesDat.GetItem(scheduleId);
			if (scheduleCfg == null)
			{
				state.SaveState(startTime, new DateTime(), result, pendingActions);
				return;
			}

			DateTime nextTime = new DateTime();
			switch (scheduleCfg.Type)
			{
				case ScheduleTypes.Fixed:
					{
						nextTime = scheduleCfg.FixedCfg.CalculateNextTime(startTime);
						break;
					}
				case ScheduleTypes.Range:
					{
						nextTime = scheduleCfg.RangeCfg.CalculateNextTime(startTime);
						break;
					}
			}

			state.SaveState(startTime, nextTime, result, pendingActions);
		}

		/// <summary>
		/// A history failure is only reported, so SaveState still writes the state file.
		/// </summary>
		private void SaveToHistory(AutoConfigResult result)
		{
			try
			{
				// set up the history
				var history = HistoryFactory.Create(this, this);

				history.Append(result);
			}
			catch (Exception ex)
			{
				Status(Priority.Error, string.Format("Unable to save results.  Error: {0}", ex.Message));
			}
		}

		#endregion

		/// <summary>
		/// Sends the message to each observer that an Initialize call has set. Only the scheduled
		/// path, with observer set, writes through Logger, prefixed with the config name, for
		/// example "Auto Configurator (Servers) - Executing...".
		/// </summary>
		public void Status(Priority pri, string msg)
		{
			// to file or event viewer
			if (observer != null)
			{
				Logger.Log(pri, string.Format("Auto Configurator ({0}) - {1}", name, msg));
			}

			// to testform
			if (testObserver != null)
			{
				testObserver.Status(pri, msg);
			}

			// to server manager
			if (clientObserver != null)
			{
				clientObserver.ClientStatus(pri, msg, commandId);
			}
		}
	}
}
