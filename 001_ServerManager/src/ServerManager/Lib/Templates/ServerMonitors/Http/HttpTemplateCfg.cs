/*
 * Holds the settings of an HTTP/HTTPS server monitor template and builds its settings control,
 * monitor and display definition. A config is made with defaults, copied from another, read from a
 * binary stream, or converted from a legacy HttpCfg. Every property setter marks the config dirty
 * only when the value changes. SerializeOut clears the new and dirty flags. Its field order must
 * match the stream constructor. GetUrl joins protocol, host, port and document into the address to
 * check.
 */
using System;
using System.Collections.Generic;
using System.Net;

using SM.ISM.Lib.Monitors9;
using SM.ISM.Lib.Monitors9.Http;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Dat;
using SM.ISM.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Monitors.ServerMonitors.Http;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Templates.ServerMonitors.Http
{
	#region Cfg

	/// <summary>
	/// Template config for the HTTP monitor type. The base class reads and writes the shared
	/// template state before this class handles its own fields.
	/// </summary>
	[Serializable]
	public class HttpTemplateCfg : BaseServerMonitorTemplateCfg
	{
		#region Fields - Constants

		/// <summary>
		/// Initial timeout for every new config, used both by the field initializer and by
		/// SetDefaultValues.
		/// </summary>
		private const int DEFAULT_TIMEOUT = 100000;

		// Version

		private const byte VERSION_1 = 1;
		private const byte VERSION_2 = 2;
		/// <summary>
		/// Only VERSION_3 is written, but the stream constructor also reads versions 1 and 2 and
		/// fills in the fields those versions lack.
		/// </summary>
		private const byte VERSION_3 = 3;

		/// <summary>
		/// Port that GetUrl leaves out of the address, and the port given to data written before
		/// version 3.
		/// </summary>
		public const ushort DEFAULT_PORT = 80;

		#endregion

		#region Fields - Member

		HttpProtocols protocol;
		string document;
		int timeout = DEFAULT_TIMEOUT;
		string userName;
		string password;
		bool matchCase;
		bool useRegEx;
		string contains;
		string doesNotContain;
		bool ignoreHttpResponseCode;
		bool validateSslCertificate;
		ushort port;

		#endregion

		#region Constructors - Public

		/// <summary>
		/// Builds a fresh config for the given template; it starts as new and dirty, so it is saved
		/// on the next write.
		/// </summary>
		public HttpTemplateCfg(TemplateCfg templateCfg)
			: base(templateCfg)
		{
			SetDefaultValues();

			isNew = true;
			isDirty = true;
		}

		/// <summary>
		/// Copies every HTTP field from another config, reading the fields directly rather than
		/// through the properties, so the dirty flag is not touched here.
		/// </summary>
		public HttpTemplateCfg(TemplateCfg templateCfg, HttpTemplateCfg cfg)
			: base(templateCfg, cfg)
		{
			protocol = cfg.protocol;
			document = cfg.document;
			userName = cfg.userName;
			password = cfg.password;
			matchCase = cfg.matchCase;
			useRegEx = cfg.useRegEx;
			contains = cfg.contains;
			doesNotContain = cfg.doesNotContain;
			timeout = cfg.timeout;
			ignoreHttpResponseCode = cfg.ignoreHttpResponseCode;
			validateSslCertificate = cfg.validateSslCertificate;
			port = cfg.port;
		}

		/// <summary>
		/// Reads the layout written by SerializeOut, after the base class has read its own part, so
		/// the order of reads must match the order of writes exactly.
		/// </summary>
		public HttpTemplateCfg(TemplateCfg templateCfg, System.IO.BinaryReader br)
			: base(templateCfg, br)
		{
			byte version = br.ReadByte();
			// A version byte of 0, or one newer than VERSION_3, stops loading with an exception
			// instead of misreading the following fields.
			if (version > VERSION_3 || version == 0) throw new Exception("HttpCfg: Invalid version");

			protocol = (HttpProtocols)br.ReadByte();
			document = br.ReadString();

			// Credentials are stored encrypted and are decrypted here, matching the Encrypt calls
			// in SerializeOut.
			userName = CryptographyHelper.Decrypt(br.ReadString());
			password = CryptographyHelper.Decrypt(br.ReadString());

			matchCase = br.ReadBoolean();
			useRegEx = br.ReadBoolean();
			contains = br.ReadString();
			doesNotContain = br.ReadString();
			timeout = br.ReadInt32();
			ignoreHttpResponseCode = br.ReadBoolean();

			// Version 1 streams have no SSL flag, so certificate validation defaults to on for
			// them.
			if (version > VERSION_1)
			{
				validateSslCertificate = br.ReadBoolean();
			}
			else
			{
				validateSslCertificate = true;
			}

			// Streams before version 3 have no port, so DEFAULT_PORT is used. For example, a
			// version 2 record always loads with port 80.
			if (version > VERSION_2)
			{
				port = br.ReadUInt16();
			}
			else
			{
				port = DEFAULT_PORT;
			}
		}

		/// <summary>
		/// Converts a legacy HttpCfg by splitting its Url into protocol, path and port. It also
		/// renames the template to a free name built from that URL. The legacy user name and
		/// password are copied as they are.
		/// </summary>
		public HttpTemplateCfg(TemplateCfg templateCfg, HttpCfg legacyCfg, TemplatesDat templatesDat, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> triggerActionMappings, Dictionary<uint, ActionCfg> recoveryActionMappings)
			: base(templateCfg, legacyCfg, schedulesDat, scheduleGroupCfg, triggerActionMappings, recoveryActionMappings)
		{
			WebRequest webRequest = WebRequest.Create(legacyCfg.Url);

			// The scheme test ignores case, and anything other than https is treated as http.
			protocol = legacyCfg.Url.ToLower().StartsWith(HttpProtocols.https.ToString()) ? HttpProtocols.https : HttpProtocols.http;
			document = webRequest.RequestUri.AbsolutePath;

			port = (ushort)webRequest.RequestUri.Port;

			if (String.IsNullOrEmpty(document))
			{
				templateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0}://{1}", protocol, (legacyCfg.Host)));
			}
			else
			{
				templateCfg.Name = templatesDat.GetNextAvailableName(legacyCfg.Url);
			}

			userName = legacyCfg.UserName;
			password = legacyCfg.Password;
			matchCase = legacyCfg.MatchCase;
			useRegEx = legacyCfg.UseRegEx;
			contains = legacyCfg.Contains;
			doesNotContain = legacyCfg.DoesNotContain;
			timeout = legacyCfg.Timeout;
			ignoreHttpResponseCode = legacyCfg.IgnoreHttpResponseCode;
			validateSslCertificate = legacyCfg.ValidateSslCertificate;
		}

		#endregion

		#region Methods - Defaults

		/// <summary>
		/// Defaults are assigned through the properties, so any value that differs from the current
		/// one also sets isDirty.
		/// </summary>
		public override void SetDefaultValues()
		{
			base.SetDefaultValues();

			RetainHistoryDays = 30;

			Protocol = HttpProtocols.http;
			Document = String.Empty;

			UserName = String.Empty;
			Password = String.Empty;

			MatchCase = false;
			UseRegEx = false;
			Contains = String.Empty;
			DoesNotContain = String.Empty;

			Timeout = DEFAULT_TIMEOUT;

			IgnoreHttpResponseCode = false;
			ValidateSslCertificate = true;

			Port = DEFAULT_PORT;

			// Error Rate
			errorRateCfg.ErrorRateEnabled = true;
			errorRateCfg.ErrorRatePeriodValue = 5;
			errorRateCfg.ErrorRateThresholdValue = 2;
			errorRateCfg.ErrorRateUnits = ErrorRateUnits.Minutes;

			// Error Actions
			errorActionsCfg.ActionRulesCfg.SuppressActions = true;
			errorActionsCfg.ActionRulesCfg.AutoClear = true;
			errorActionsCfg.ActionRulesCfg.Units = ClearFrequencyUnits.Hours;

			// Schedules are looked up by name; if either is missing, the matching schedule setting
			// keeps its base default.
			ScheduleCfg schedule1 = templateCfg.Dats.SchedulesDat.GetItem("Every 01 Minutes");
			ScheduleCfg schedule2 = templateCfg.Dats.SchedulesDat.GetItem("Every 15 Seconds");

			if (schedule1 != null)
			{
				SchedulesCfg.ScheduleId = schedule1.Id;
			}

			if (schedule2 != null)
			{
				SchedulesCfg.FailureFrequencyEnabled = true;
				SchedulesCfg.FailureScheduleId = schedule2.Id;
			}
		}

		#endregion

		#region Properties - Abstract

		public override TemplateTypes Type
		{
			get { return TemplateTypes.Http; }
		}

		public override ITemplateDefinition Definition
		{
			get { return new HttpDefinition(); }
		}

		#endregion

		#region Properties - Public

		/// <summary>
		/// Each property below follows the same pattern: assign and set isDirty only when the new
		/// value differs.
		/// </summary>
		public HttpProtocols Protocol
		{
			get { return protocol; }
			set
			{
				if (protocol != value)
				{
					protocol = value;
					isDirty = true;
				}
			}
		}

		public string Document
		{
			get { return document; }
			set
			{
				if (document != value)
				{
					document = value;
					isDirty = true;
				}
			}
		}

		public int Timeout
		{
			get { return timeout; }
			set
			{
				if (timeout != value)
				{
					timeout = value;
					isDirty = true;
				}
			}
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

		public string Password
		{
			get { return password; }
			set
			{
				if (password != value)
				{
					password = value;
					isDirty = true;
				}
			}
		}

		public bool MatchCase
		{
			get { return matchCase; }
			set
			{
				if (matchCase != value)
				{
					matchCase = value;
					isDirty = true;
				}
			}
		}

		public bool UseRegEx
		{
			get { return useRegEx; }
			set
			{
				if (useRegEx != value)
				{
					useRegEx = value;
					isDirty = true;
				}
			}
		}

		public string Contains
		{
			get { return contains; }
			set
			{
				if (contains != value)
				{
					contains = value;
					isDirty = true;
				}
			}
		}

		public string DoesNotContain
		{
			get { return doesNotContain; }
			set
			{
				if (doesNotContain != value)
				{
					doesNotContain = value;
					isDirty = true;
				}
			}
		}

		public bool IgnoreHttpResponseCode
		{
			get { return ignoreHttpResponseCode; }
			set
			{
				if (ignoreHttpResponseCode != value)
				{
					ignoreHttpResponseCode = value;
					isDirty = true;
				}
			}
		}

		public bool ValidateSslCertificate
		{
			get { return validateSslCertificate; }
			set
			{
				if (validateSslCertificate != value)
				{
					validateSslCertificate = value;
					isDirty = true;
				}
			}
		}

		public ushort Port
		{
			get { return port; }
			set
			{
				if (port != value)
				{
					port = value;
					isDirty = true;
				}
			}
		}

		#endregion

		#region Methods - CFG

		public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
		{
			return new HttpTemplateCfgCtrl();
		}

		#endregion

		#region Methods - Factory

		public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
		{
			return new HttpMonitor(hostCfg, templateCfg, startDateTime, observer);
		}

		#endregion

		#region Methods - Serialize

		/// <summary>
		/// Writes the base part, then the version byte, then the HTTP fields in the exact order the
		/// stream constructor reads them.
		/// </summary>
		public override void SerializeOut(System.IO.BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(VERSION_3);

			bw.Write((byte)protocol);
			bw.Write(document);

			bw.Write(CryptographyHelper.Encrypt(userName));
			bw.Write(CryptographyHelper.Encrypt(password));

			bw.Write(matchCase);
			bw.Write(useRegEx);
			bw.Write(contains);
			bw.Write(doesNotContain);
			bw.Write(timeout);
			bw.Write(ignoreHttpResponseCode);
			bw.Write(validateSslCertificate);
			bw.Write(port);

			// Once written, the config counts as saved, so both flags are cleared.
			isNew = false;
			isDirty = false;
		}

		#endregion

		#region Methods - ValidateMonitor

		public override void ValidateMonitor()
		{
		}

		#endregion

		#region Methods - Comparison

		/// <summary>
		/// Two configs are equal only if the base considers them equal and every HTTP field
		/// matches, including the stored password.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!base.Equals(obj)) return false;

			HttpTemplateCfg cfg = obj as HttpTemplateCfg;

			if (cfg == null) return false;
			if (this == obj) return true;

			if (protocol != cfg.Protocol) return false;
			if (document != cfg.Document) return false;

			if (userName != cfg.UserName) return false;
			if (password != cfg.Password) return false;

			if (matchCase != cfg.MatchCase) return false;
			if (useRegEx != cfg.UseRegEx) return false;
			if (contains != cfg.Contains) return false;
			if (doesNotContain != cfg.DoesNotContain) return false;
			if (timeout != cfg.Timeout) return false;
			if (ignoreHttpResponseCode != cfg.IgnoreHttpResponseCode) return false;
			if (validateSslCertificate != cfg.validateSslCertificate) return false;
			if (port != cfg.port) return false;

			return true;
		}

		/// <summary>
		/// The hash comes only from the base class, so the HTTP fields do not change it.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion

		#region Methods - Query

		public string GetUrl(string host)
		{
			if (port != DEFAULT_PORT)
			{
				return String.Format("{0}://{1}:{2}{3}", protocol, host, port, document);
			}
			else
			{
				return String.Format("{0}://{1}{2}", protocol, host, document);
			}
		}

		#endregion
	}

	#endregion

	#region Definition

	/// <summary>
	/// Fixed name, description and type of the HTTP template, returned as a new instance by
	/// HttpTemplateCfg.Definition.
	/// </summary>
	public class HttpDefinition : BaseTemplateDefinition, ITemplateDefinition
	{
		#region Constructors - Public

		public HttpDefinition()
		{
		}

		#endregion

		#region Properties - Over-ridden

		public override string Name
		{
			get { return "HTTP/S Monitor"; }
		}

		public string Description
		{
			get { return "Verify a website is available and returning the expected content.  Supports HTTP and HTTPS."; }
		}

		public override TemplateTypes Type
		{
			get { return TemplateTypes.Http; }
		}

		#endregion
	}

	#endregion
}
