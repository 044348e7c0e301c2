/*
 * Holds the settings for an SNMP trap template: the OID to match, a display name, whether child
 * OIDs also match, and the actions run when a trap arrives. An instance is built fresh with
 * defaults, copied from another instance, or read back from a binary stream in the same order that
 * SerializeOut writes it. The property setters mark the config dirty, and serializing clears the
 * new and dirty flags. At run time IsMatch decides whether an incoming trap OID belongs to this
 * template, and GetNameFromOid picks the label shown for it. The other overrides supply the
 * monitor, state, result and editor objects for this template type.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ServiceProcess;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.SnmpTraps;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Dat;
using System.Linq;

namespace ServerManager.Lib.Templates.SnmpTraps
{
	[Serializable]
	public class SnmpTrapTemplateCfg : BaseTemplateTypeCfg
	{
		#region Fields

		/// <summary>
		/// Dotted numeric OID to match. An empty value makes every trap match, as IsMatch shows.
		/// </summary>
		string oid;
		string name;
		/// <summary>
		/// When true, a trap whose OID is longer than oid and starts with all of its parts also
		/// matches.
		/// </summary>
		bool recurse;

		/// <summary>
		/// Actions run when a matching trap arrives. This list's own dirty flag feeds into IsDirty.
		/// </summary>
		ActionsCfg triggerActionsCfg;

		/// <summary>
		/// Version byte written after the base data. The reading constructor accepts only this
		/// value.
		/// </summary>
		const byte VERSION_1 = 1;

		#endregion /Fields

		#region Constructors

		/// <summary>
		/// Defaults are applied through the property setters. The config is then marked new and
		/// dirty so that it will be saved.
		/// </summary>
		public SnmpTrapTemplateCfg(TemplateCfg templateCfg) : base(templateCfg)
		{
			SetDefaultValues();

			isNew = true;
			isDirty = true;
		}

		public SnmpTrapTemplateCfg(TemplateCfg templateCfg, SnmpTrapTemplateCfg cfg) : base(templateCfg, cfg)
		{
			oid = cfg.oid;
			name = cfg.name;
			recurse = cfg.recurse;
			// A new ActionsCfg is built from the source's list, so the copy holds its own action
			// list object instead of sharing the same instance.
			triggerActionsCfg = new ActionsCfg(cfg.triggerActionsCfg);
		}

		public SnmpTrapTemplateCfg(TemplateCfg templateCfg, BinaryReader br) : base(templateCfg, br)
		{
			byte version;

			/* Version Check
			 * */
			version = br.ReadByte();

			// Zero and any value above 1 are rejected, so only streams written with VERSION_1 will
			// load.
			if (version > VERSION_1 || version == 0)
			{
				throw new Exception("SnmpTrapMonitorTemplateCfg: Invalid version");
			}

			// Fields are read in exactly the order SerializeOut writes them, so a change to one
			// side needs the same change to the other.
			oid = br.ReadString();
			name = br.ReadString();
			recurse = br.ReadBoolean();

			triggerActionsCfg = new ActionsCfg(br);
		}

		#endregion /Constructors

		#region Template Methods

		public override TemplateTypes Type
		{
			get
			{
				return TemplateTypes.SnmpTrap;
			}
		}

		public override ITemplateDefinition Definition
		{
			get
			{
				return new SnmpTrapDefinition();
			}
		}

		public override bool SupportsScan
		{
			get
			{
				return false;
			}
		}

		public override bool SupportsReportExecution
		{
			get
			{
				return false;
			}
		}

		public override bool IsDirty
		{
			get
			{
				// Also reports dirty when only the trigger action list has changed, because those
				// edits do not set this class's own flag.
				if (base.IsDirty)
				{
					return true;
				}

				if (triggerActionsCfg.IsDirty)
				{
					return true;
				}

				return false;
			}
		}

		#endregion /Template Methods

		#region Properties

		public string Oid
		{
			get
			{
				return oid;
			}
			set
			{
				if (oid != value)
				{
					oid = value;
					isDirty = true;
				}
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				if (name != value)
				{
					name = value;
					isDirty = true;
				}
			}
		}

		public bool Recurse
		{
			get
			{
				return recurse;
			}
			set
			{
				if (recurse != value)
				{
					recurse = value;
					isDirty = true;
				}
			}
		}

		public ActionsCfg TriggerActionsCfg
		{
			get
			{
				return triggerActionsCfg;
			}
			set
			{
				// Replacing the list always marks the config dirty, without the equality check
				// that the other setters use.
				triggerActionsCfg = value;
				isDirty = true;
			}
		}

		#endregion /Properties

		#region References

		public override bool References(ActionCfg actionCfg)
		{
			if (base.References(actionCfg))
			{
				return true;
			}

			if (triggerActionsCfg.References(actionCfg))
			{
				return true;
			}

			return false;
		}

		/* This removes the action from all non null lists
		 * */
		public override void RemoveReferences(ActionCfg actionCfg)
		{
			base.RemoveReferences(actionCfg);

			// Base lists are cleaned first, then the trigger action list.
			triggerActionsCfg.RemoveReference(actionCfg);
		}

		#endregion /References

		#region Control Methods

		public override BaseTemplateCfgCtrl CreateCfgCtrl()
		{
			return new TemplateCfgCtrl();
		}
		
		#endregion /Control Methods

		#region State Methods

		public override BaseMonitorStateDat GetState(HostCfg hostCfg)
		{
			return new ServerManager.Lib.Monitors.SnmpTraps.StateDat(hostCfg, templateCfg);
		}

		public override BaseMonitorStateDat GetState(HostCfg hostCfg, byte version, BinaryReader br)
		{
			return new ServerManager.Lib.Monitors.SnmpTraps.StateDat(hostCfg, templateCfg, version, br);
		}
		
		public override MonitorResult ReadResult(BinaryReader br)
		{
			return new SnmpTrapResult(br);
		}

		public override MonitorResult ReadResultFromPacket(BinaryReader br)
		{
			return new SnmpTrapResult(br, true);
		}
		
		#endregion /State Methods

		#region Monitor Methods

		public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
		{
			return new SnmpTrapMonitor(hostCfg, templateCfg, startDateTime, observer);
		}
		
		public override MonitorResult CreateResult()
		{
			return new SnmpTrapResult();
		}
		
		#endregion /Monitor Methods

		#region Serialisation

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(VERSION_1);
			bw.WriteString(oid);
			bw.WriteString(name);
			bw.Write(recurse);

			triggerActionsCfg.SerializeOut(bw);

			// Writing the config out counts as saving it: it is no longer new and has no pending
			// changes.
			isNew = false;
			isDirty = false;
		}

		#endregion /Serialisation

		#region Defaults

		public override void SetDefaultValues()
		{
			base.SetDefaultValues();

			// Scan is turned off, in line with SupportsScan returning false.
			Scan = false;
			Oid = string.Empty;
			Name = string.Empty;
			Recurse = true;
			// A fresh trigger action list starts with action suppression switched off.
			TriggerActionsCfg = new ActionsCfg();
			TriggerActionsCfg.ActionRulesCfg.SuppressActions = false;
		}
		#endregion /Defaults

		#region Validation

		public void ValidateOid()
		{
			foreach (char c in oid.ToCharArray())
			{
				if (c != '.')
				{
					if (c < '0' || c > '9')
					{
						string msg = string.Format(Lib.Properties.Resources.SNMP_VALIDATE_ERROR_2, oid);
						throw new Exception(msg);
					}
				}
			}
		}
		
		public override void ValidateMonitor()
		{
			ValidateOid();
		}
		
		#endregion /Validate

		#region Comparisons

		/// <summary>
		/// Compares the base fields, then oid, name and recurse. The trigger action lists take no
		/// part in equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!base.Equals(obj))
			{
				return false;
			}

			SnmpTrapTemplateCfg result = obj as SnmpTrapTemplateCfg;

			if (result == null)
			{
				return false;
			}

			if (oid != result.oid)
			{
				return false;
			}

			if (name != result.name)
			{
				return false;
			}

			if (recurse != result.recurse)
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		#endregion /Comparisons

		#region Trap Methods

		/// <summary>
		/// Worked case: with recurse on, oid "1.3.6.1.4" matches trap "1.3.6.1.4.1" because all
		/// five configured parts equal the trap's first five. With recurse off, or against trap
		/// "1.3.6.1.5.1", it returns false.
		/// </summary>
		public bool IsMatch(Lextm.SharpSnmpLib.ObjectIdentifier objectIdentifier)
		{
			// An empty OID acts as a wildcard and matches every trap.
			if (string.IsNullOrEmpty(oid))
			{
				return true;
			}

			/* Exact match?
			 * */
			if (string.Compare(oid, objectIdentifier.ToString()) == 0)
			{
				return true;
			}

			/* How about matching a parent oid? 1.3.6.1.4 will match 1.3.6.1.4.1
			 * */

			uint[] cfgOid = Lextm.SharpSnmpLib.ObjectIdentifier.Convert(oid);
			uint[] trapOid = objectIdentifier.ToNumerical();

			// The configured OID must be strictly shorter than the trap OID, so an OID of the same
			// length that differs as text never counts as a parent.
			if (recurse && cfgOid.Length < trapOid.Length)
			{
				for (int i = 0; i < cfgOid.Length; i++)
				{
					if (cfgOid[i] != trapOid[i])
					{
						return false;
					}
				}

				return true;
			}

			return false;
		}

		public string GetNameFromOid(Lextm.SharpSnmpLib.ObjectIdentifier objectIdentifier)
		{
			// A name mapping stored in the SNMP server data for this exact OID takes priority over
			// every other rule.
			string value = templateCfg.Dats.SnmpServerDat.GetMapping(objectIdentifier.ToString());

			if (!string.IsNullOrEmpty(value))
			{
				return value;
			}

			if (string.IsNullOrEmpty(name))
			{
				return objectIdentifier.ToString();
			}

			if (string.IsNullOrEmpty(oid))
			{
				return objectIdentifier.ToString();
			}

			// Cuts the configured OID's characters off the front of the trap OID text. For
			// example, oid "1.3.6.1.4", name "Disk" and trap "1.3.6.1.4.1" give the suffix ".1"
			// and the label "Disk .1".
			string trapSuffix = objectIdentifier.ToString().Remove(0, oid.Length);

			if (!string.IsNullOrEmpty(trapSuffix))
			{
				return name + " " + trapSuffix;
			}

			// An exact match leaves an empty suffix, so only the display name is shown.
			return name;
		}

		#endregion /Trap Methods
	}
}
