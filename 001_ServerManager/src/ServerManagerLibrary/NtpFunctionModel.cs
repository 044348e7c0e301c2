/*
 * Defines a serializable template type for monitoring an NTP server, storing a single server host
 * name. The host name is offered from a sorted list of well-known public servers, kept in the
 * ntpServer field, validated through the column-name indexer and persisted with a version byte
 * after the base class's own data. SerializeIn and SerializeOut must stay in step: base data, then
 * the version byte, then the host name.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using XPlatformShared;
using XPlatformShared.Control;
using XPlatformShared.Data;
using XPlatformShared.ErrorHandling;
using XPlatformShared.Network;
using XPlatformShared.Util;
using XPlatformShared.LongTask;

namespace ServerManagerLibrary
{
	/// <summary>
	/// Template model for an NTP monitor. It supports scans and tests but no real-time view, report
	/// execution, error rate or triggers, and it holds exactly one configurable value, the server
	/// host name.
	/// </summary>
	[Serializable]
	public class NtpFunctionModel : BaseTemplateTypeModel
	{
		#region Constants
		/// <summary>
		/// Format version written after the base data. SerializeIn rejects any other value, so
		/// adding a field means adding a new version and reading it explicitly.
		/// </summary>
		private const byte VERSION_0 = (byte)0;
		/// <summary>
		/// Host name assigned by SetDefaultValues. It also appears in the available-server list, so
		/// the default is one of the offered choices.
		/// </summary>
		private const string DEFAULT_NTP_SERVER = "time.windows.com";
		#endregion

		#region Private Variables
		/// <summary>
		/// Host name of the NTP server. It stays null until SetDefaultValues, the copy constructor
		/// or SerializeIn assigns it.
		/// </summary>
		private string ntpServer;
		#endregion
				
		#region Static Properties
		/// <summary>
		/// Candidate host names offered for selection.
		/// </summary>
		public static string[] AVAILABLE_NTPSERVERS
		{
			get
			{
				// Each read builds and sorts a new array with the default string comparer, so
				// callers may modify the result without affecting later reads; callers that read
				// it often should cache it.
				return (new []
					{
"0.amazon.pool.ntp.org",
"0.arch.pool.ntp.org",
"0.asia.pool.ntp.org",
"0.askozia.pool.ntp.org",
"0.centos.pool.ntp.org",
"0.debian.pool.ntp.org",
"0.dragonfly.pool.ntp.org",
"0.europe.pool.ntp.org",
"0.fedora.pool.ntp.org",
"0.freebsd.pool.ntp.org",
"0.gentoo.pool.ntp.org",
"0.netbsd.pool.ntp.org",
"0.openbsd.pool.ntp.org",
"0.opensuse.pool.ntp.org",
"0.opnsense.pool.ntp.org",
"0.pfsense.pool.ntp.org",
"0.pool.ntp.org",
"1.amazon.pool.ntp.org",
"1.arch.pool.ntp.org",
"1.asia.pool.ntp.org",
"1.askozia.pool.ntp.org",
"1.centos.pool.ntp.org",
"1.debian.pool.ntp.org",
"1.dragonfly.pool.ntp.org",
"1.europe.pool.ntp.org",
"1.fedora.pool.ntp.org",
"1.freebsd.pool.ntp.org",
"1.gentoo.pool.ntp.org",
"1.netbsd.pool.ntp.org",
"1.openbsd.pool.ntp.org",
"1.opensuse.pool.ntp.org",
"1.opnsense.pool.ntp.org",
"1.pfsense.pool.ntp.org",
"1.pool.ntp.org",
"2.amazon.pool.ntp.org",
"2.arch.pool.ntp.org",
"2.asia.pool.ntp.org",
"2.askozia.pool.ntp.org",
"2.centos.pool.ntp.org",
"2.debian.pool.ntp.org",
"2.dragonfly.pool.ntp.org",
"2.europe.pool.ntp.org",
"2.fedora.pool.ntp.org",
"2.freebsd.pool.ntp.org",
"2.gentoo.pool.ntp.org",
"2.netbsd.pool.ntp.org",
"2.openbsd.pool.ntp.org",
"2.opensuse.pool.ntp.org",
"2.opnsense.pool.ntp.org",
"2.pfsense.pool.ntp.org",
"2.pool.ntp.org",
"3.amazon.pool.ntp.org",
"3.arch.pool.ntp.org",
"3.asia.pool.ntp.org",
"3.askozia.pool.ntp.org",
"3.centos.pool.ntp.org",
"3.debian.pool.ntp.org",
"3.dragonfly.pool.ntp.org",
"3.europe.pool.ntp.org",
"3.fedora.pool.ntp.org",
"3.freebsd.pool.ntp.org",
"3.gentoo.pool.ntp.org",
"3.netbsd.pool.ntp.org",
"3.openbsd.pool.ntp.org",
"3.opensuse.pool.ntp.org",
"3.opnsense.pool.ntp.org",
"3.pfsense.pool.ntp.org",
"3.pool.ntp.org",
"asia.pool.ntp.org",
"asynchronos.iiss.at",
"atom.uhr.de",
"chime1.surfnet.nl",
"clepsydra.dec.com",
"clepsydra.labs.hp.com",
"clepsydra.hpl.hp.com",
"clock.isc.org",
"clock.nyc.he.net",
"clock.sjc.he.net",
"clock.uregina.ca",
"cronos.cenam.mx",
"europe.pool.ntp.org",
"gbg1.ntp.se",
"gbg2.ntp.se",
"gnomon.cc.columbia.edu",
"gps.layer42.net",
"hora.roa.es",
"minuto.roa.es",
"mizbeaver.udel.edu",
"mmo1.ntp.se",
"mmo2.ntp.se",
"navobs1.gatech.edu",
"navobs1.oar.net",
"navobs1.wustl.edu",
"nist1.symmetricom.com",
"now.okstate.edu",
"ntp.atomki.mta.hu",
"ntp.colby.edu",
"ntp.dianacht.de",
"ntp.fizyka.umk.pl",
"ntp.gsu.edu",
"ntp.i2t.ehu.eus",
"ntp.lcf.mx",
"ntp.neel.ch",
"ntp.neu.edu.cn",
"ntp.nic.cz",
"ntp.nict.jp",
"ntp.nict.jp",
"ntp.ripe.net",
"ntp.se",
"ntp.shoa.cl",
"ntp.time.nl",
"ntp1.time.nl",
"ntp.vsl.nl",
"ntp.yycix.ca",
"ntp0.as34288.net",
"ntp0.nl.uu.net",
"ntp1.as34288.net",
"ntp1.fau.de",
"ntp1.inrim.it",
"ntp1.jst.mfeed.ad.jp",
"ntp1.net.berkeley.edu",
"ntp1.nl.uu.net",
"ntp1.oma.be",
"ntp1.ona.org",
"ntp1.usv.ro",
"ntp2.fau.de",
"ntp2.inrim.it",
"ntp2.jst.mfeed.ad.jp",
"ntp2.net.berkeley.edu",
"ntp2.oma.be",
"ntp2.usno.navy.mil",
"ntp3.jst.mfeed.ad.jp",
"ntp3.usv.ro",
"ntp-ca.stygium.net",
"ntp-galway.hea.net",
"ntp-s1.cise.ufl.edu",
"ntps1.pads.ufrj.br",
"ntps1-0.cs.tu-berlin.de",
"ntps1-0.uni-erlangen.de",
"ntps1-1.cs.tu-berlin.de",
"ntps1-1.uni-erlangen.de",
"ntpstm.netbone-digital.com",
"otc1.psu.edu",
"pool.ntp.org",
"ptbtime1.ptb.de",
"ptbtime2.ptb.de",
"rackety.udel.edu",
"rustime01.rus.uni-stuttgart.de",
"rustime02.rus.uni-stuttgart.de",
"sesku.planeacion.net",
"sth1.ntp.se",
"sth2.ntp.se",
"stratum1.net",
"svl1.ntp.se",
"svl2.ntp.se",
"t2.timegps.net",
"tempus1.gum.gov.pl",
"tempus2.gum.gov.pl",
"tick.usask.ca",
"tick.usno.navy.mil",
"time.apple.com",
"time.cloudflare.com",
"time.esa.int",
"time.euro.apple.com",
"time.fu-berlin.de",
"time.google.com",
"time.nist.gov",
"time.nrc.ca",
"time.ufe.cz",
DEFAULT_NTP_SERVER,
"time1.esa.int",
"time1.google.com",
"time1.stupi.se",
"time2.google.com",
"time3.google.com",
"time4.google.com",
"time-a.as43289.net",
"time-a-b.nist.gov",
"time-a-g.nist.gov",
"time-a-wwv.nist.gov",
"time-b.as43289.net",
"time-b-b.nist.gov",
"time-b-g.nist.gov",
"time-b-wwv.nist.gov",
"time-c.as43289.net",
"time-c-b.nist.gov",
"time-c-g.nist.gov",
"time-c-wwv.nist.gov",
"time-d-b.nist.gov",
"time-d-g.nist.gov",
"time-d-wwv.nist.gov",
"timehost.lysator.liu.se",
"timekeeper.isi.edu",
"tock.usask.ca",
"tock.usno.navy.mil",
"ts1.aco.net",
"ts2.aco.net",
"utcnist.colorado.edu",
"utcnist2.colorado.edu",
"utcnist2.colorado.edu",
"zeit.fu-berlin.de"
					}.OrderBy(i => i)).ToArray();
			}
		}
		#endregion

		/// <summary>
		/// Get the type of template
		/// </summary>
		public override TemplateTypes Type
		{
			get { return TemplateTypes.NtpFunction; }
		}

		/// <summary>
		/// Get the sub-type of template
		/// </summary>
		public override TemplateSubTypes SubType
		{
			get { return TemplateSubTypes.NtpFunction; }
		}

		/// <summary>
		/// Gets the type of results this template object has
		/// </summary>
		public override ResultTypes ResultType
		{
			get { return ResultTypes.Monitor; }
		}
		
		/// <summary>
		/// Gets the display type name
		/// </summary>
		public override string DisplayParentType
		{
			get { return DisplayType; }
		}

		/// <summary>
		/// Gets the display type name
		/// </summary>
		public override string DisplayType
		{
			get { return Resources.TEMPLATE_NTP_MONITOR; }
		}

		/// <summary>
		/// Gets the display type description
		/// </summary>
		public override string Description
		{
			get { return Resources.TEMPLATE_NTP_MONITOR_DESC; }
		}

		/// <summary>
		/// Scanning and testing are the only execution modes this template enables; every other
		/// Supports flag below returns false.
		/// </summary>
		public override bool SupportsScan
		{
			get { return true; }
		}

		public override bool SupportsRealTime
		{
			get { return false ; }
		}

		public override bool SupportsReportExecution
		{
			get { return false; }
		}

		public override bool SupportsErrorRate
		{
			get { return false; }
		}

		public override bool SupportsWarningTrigger
		{
			get { return false; }
		}

		public override bool SupportsCriticalTrigger
		{
			get { return false; }
		}

        public override bool SupportsTest
        {
            get { return true; }
        }

		public override bool AutoSelectLocalHost
		{
			get { return false; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public NtpFunctionModel() { }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parent"></param>
		public NtpFunctionModel(TemplateModel parent)
			: base(parent)
		{
			// Defaults go through the NtpServer setter, so a freshly created model starts dirty:
			// the field is null before the call, which differs from the default host name.
			this.SetDefaultValues();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="br"></param>
		public NtpFunctionModel(TemplateModel parent, BinaryReader br)
			: base(parent, br) { }

		/// <summary>
		/// Copy Constructor Initializes a new instance of the NtpFunctionModel class
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="model"></param>
		public NtpFunctionModel(TemplateModel parent, NtpFunctionModel model)
			: base(parent, model)
		{
			// The field is copied directly rather than through the property, so copying does not
			// mark the new instance dirty.
			this.ntpServer = model.ntpServer;
		}

        /// <summary>
        /// Set the default values for members
        /// </summary>
        private void SetDefaultValues()
        {
            // Runs only from the parent-only constructor; the parameterless constructor leaves
            // ntpServer null.
            this.NtpServer = DEFAULT_NTP_SERVER;
        }
		#region Properties
		/// <summary>
		/// Gets or sets the address of the ntpserver
		/// </summary>
		public string NtpServer
		{
			get { return this.ntpServer; }
			set
			{
				// Assigning the same string again leaves isDirty unchanged, so only real edits
				// flag the model as modified.
				if (this.ntpServer != value)
				{
					this.ntpServer = value;
					this.isDirty = true;
				}
			}
		}
		#endregion

        #region Serialization
        /// <summary>
        /// Serializes in the instance based on the BinaryReader
        /// </summary>
        /// <param name="br"></param>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // The version byte is read only after the base class has consumed its part of the
            // stream, mirroring the write order in SerializeOut.
            int version = br.ReadByte();
            if (version != VERSION_0)
                throw new VersionException(this, version);

            // Assigned to the field directly, so loading does not mark the model dirty.
            this.ntpServer = br.ReadString();
        }

        /// <summary>
        /// Serializes out the instance based on the BinaryWriter
        /// </summary>
        /// <param name="bw"></param>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // The version byte must precede the host name; SerializeIn reads them in this order.
            bw.Write(VERSION_0);

            bw.WriteString(this.ntpServer);
        }
        #endregion

		#region Validations
		/// <summary>
		/// Validate values
		/// </summary>
		/// <param name="columnName"></param>
		/// <returns></returns>
		public override string this[string columnName]
		{
			get
			{
				// Column names are matched exactly, with case sensitivity; an unknown name falls
				// through to null, meaning no validation error.
				switch (columnName)
				{
					case "NtpServer":
						return this.ValidateNtpServer();
				}
				// Null is the "no error" result for every property this model does not validate.
				return null;
			}

		}

		/// <summary>
		/// Validates the address property
		/// </summary>
		/// <returns></returns>
		public string ValidateNtpServer()
		{
			// Translates the boolean check into a user-facing message, or null when the value is
			// acceptable.
			if (!this.IsNtpServerValid())
				return Resources.VALIDATION_ERROR_SERVER;

			return null;
		}

		/// <summary>
		/// Returns a value indicating if the address is valid
		/// </summary>
		/// <returns></returns>
		public bool IsNtpServerValid()
		{
			// Only null and empty are rejected; a value such as " " or an unresolvable name still
			// counts as valid here.
			if (string.IsNullOrEmpty(this.ntpServer))
				return false;

			return true;
		}
		#endregion

		#region Equals
		/// <summary>
		/// Returns a value indicating if the objects are equal
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// Same instance short-circuits to true before the type check.
			if (ReferenceEquals(this, obj))
				return true;

			// An object of another type, or null, makes the cast yield null, so Equals returns
			// false.
			NtpFunctionModel model = obj as NtpFunctionModel;
			if (model == null)
				return false;

			// Equality compares only the host name, using case-sensitive string comparison, and
			// ignores any state held by the base class; "Time.Windows.com" and "time.windows.com"
			// are therefore unequal.
			return this.ntpServer == model.ntpServer;
		}

		public override int GetHashCode()
		{
			// The hash comes from the base class and does not include ntpServer.
			return base.GetHashCode();
		}

		#endregion
	}
}
