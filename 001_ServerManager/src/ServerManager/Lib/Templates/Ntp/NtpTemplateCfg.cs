/*
 * Holds the NTP-specific part of a monitoring template, which is a single server name, and builds
 * the editor control, state records and NtpMonitor instances from the owning templateCfg. There
 * are three ways to construct it. A new config applies defaults and is marked new and dirty. A
 * copy duplicates another config. A stored config is read from a BinaryReader after the base reads
 * its own fields. SerializeOut writes the same layout the reader expects, then clears both flags.
 */
using System;
using System.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.Ntp;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Templates.Ntp
{
	[Serializable]
	public class NtpTemplateCfg : BaseTemplateTypeCfg
	{
		#region Fields

		#region Private

		private string ntpServer;

		#endregion

		#region Const

		/// <summary>
		/// Version byte written after the base fields; the reader accepts only this value.
		/// </summary>
		private const byte VERSION_1 = 1;
		private const string DEFAULT_NTP_SERVER = "utcnist.colorado.edu";

		#endregion

		#endregion

		#region Properties

		#region Public

		public string[] AVAILABLE_NTP_SERVERS = new string[]
			{
				"time-a.nist.gov",
				"time-b.nist.gov",
				"time-a.timefreq.bldrdoc.gov",
				"time-b.timefreq.bldrdoc.gov",
				"time-c.timefreq.bldrdoc.gov",
				"utcnist.colorado.edu",
				"time.nist.gov",
				"time-nw.nist.gov",
				"nist1.datum.com",
				"nist1.dc.certifiedtime.com",
				"nist1.nyc.certifiedtime.com",
				"nist1.sjc.certifiedtime.com"
			};
		
		#endregion

		#endregion

		#region Constructor

		/// <summary>
		/// A fresh config takes defaults through the property setters and is flagged so that it
		/// gets saved.
		/// </summary>
		public NtpTemplateCfg(TemplateCfg templateCfg) : base(templateCfg)
		{
			SetDefaultValues();

			isNew = true;
			isDirty = true;
		}
		
		/// <summary>
		/// The base copies the shared fields; only the server name is copied here.
		/// </summary>
		public NtpTemplateCfg(TemplateCfg templateCfg, NtpTemplateCfg cfg)
			: base(templateCfg, cfg)
		{
			ntpServer = cfg.ntpServer;
		}

		public NtpTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
			: base(templateCfg, br)
		{
			byte version = br.ReadByte();
			// Both 0 and anything above 1 are rejected. For example, a stream carrying version 2
			// throws before the server name is read.
			if (version > VERSION_1 || version == 0)
			{
				throw new Exception("NtpTemplateCfg: Invalid version");
			}

			ntpServer = br.ReadString();
		}

		#endregion

		#region Properties

		#region Public

		#region Abstract Class Implementation

		public override TemplateTypes Type
		{
			get { return TemplateTypes.Ntp; }
		}

		public override ITemplateDefinition Definition
		{
			get { return new NtpDefinition(); }
		}

		public string NtpServer
		{
			get { return ntpServer; }
			set
			{
				// Only a real change marks the config dirty, so assigning the current name leaves
				// it clean.
				if (ntpServer != value)
				{
					ntpServer = value;

					isDirty = true;
				}
			}
		}

		#endregion

		#endregion

		#endregion
		
		#region Methods

		#region Public

		public override BaseTemplateCfgCtrl CreateCfgCtrl()
		{
			return new TemplateCfgCtrl();
		}

		public override ServerManager.Lib.Forms.BaseDocumentViewCtrl CreateMonitorDetailCtrl()
		{
			return new ServerManager.Lib.Monitors.ServerMonitors.ServerMonitorDocumentViewCtrl();
		}

		public override BaseMonitorStateDat GetState(HostCfg hostCfg)
		{
			return new StateDat(hostCfg, templateCfg);
		}

		public override BaseMonitorStateDat GetState(ServerManager.Lib.Hosts.HostCfg hostCfg, byte version, BinaryReader br)
		{
			return new StateDat(hostCfg, templateCfg, version, br);
		}

		public override BaseMonitor CreateMonitor(ServerManager.Lib.Hosts.HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
		{
			return new NtpMonitor(hostCfg, templateCfg, startDateTime, observer);
		}

		public override void SetDefaultValues()
		{
			base.SetDefaultValues();
			
			NtpServer = DEFAULT_NTP_SERVER;

			// SetDefaultValues runs from the constructor, so this relies on templateCfg already
			// being set by the base constructor. If no "Daily" schedule exists, the schedule id
			// set by the base defaults stays.
			ScheduleCfg scheduleCfg = templateCfg.Dats.SchedulesDat.GetItem("Daily");
			if (scheduleCfg != null)
			{
				this.SchedulesCfg.ScheduleId = scheduleCfg.Id;
			}
		}

		#region Serialization

		public override void SerializeOut(BinaryWriter bw)
		{
			// Order must match the BinaryReader constructor: base fields, then the version byte,
			// then the server string.
			base.SerializeOut(bw);

			bw.Write(VERSION_1);
			
			bw.Write(ntpServer);

			// Writing counts as saving, so both flags are cleared.
			isNew = false;
			isDirty = false;
		}

		#endregion

		#endregion

		#endregion
	}
}
