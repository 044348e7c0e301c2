/*
 * Holds the DNS blocklist settings of a server monitor template: a list of DNS zone names that can
 * be edited, checked, copied, and written to or read from a binary stream. The reading constructor
 * expects exactly the layout SerializeOut writes after the base data: a version byte, a one-byte
 * count, then each zone string. Add, remove and clear set isDirty only when the list actually
 * changes. IsDirty is true if either this object or the base is dirty.
 * CreateServerMonitorTemplateCfgCtrl supplies the editor control for these settings, and
 * CreateMonitor builds the DnsblMonitor that runs them.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Templates.ServerMonitors.Dnsbl
{
	[Serializable]
	public class DnsblTemplateCfg : BaseServerMonitorTemplateCfg
	{
		/// <summary>
		/// Written to the stream as the format version; the reader accepts only this value and
		/// rejects 0 or anything higher.
		/// </summary>
		private const byte VERSION_1 = 1;
		private const string DEFAULT_DNSZONE = "zen.spamhaus.org";
		public static string[] AVAILABLE_DNSZONES = {"zen.spamhaus.org" , "dnsbl.sorbs.net" };

		/// <summary>
		/// Zone names in insertion order; the count is stored as one byte, so the list is capped at
		/// 255.
		/// </summary>
		private List<string> dnsZones = new List<string>();

		#region constructor's

		public DnsblTemplateCfg( TemplateCfg templateCfg )
			: base( templateCfg )
		{
            // Defaults come first, so the zone list starts with the default zone and the "Daily"
            // schedule if one exists.
            SetDefaultValues();
            isNew = true;
			isDirty = true;
		}

        public DnsblTemplateCfg(TemplateCfg templateCfg, DnsblTemplateCfg cfg)
			: base( templateCfg , cfg )
		{
            // Copies the names into this object's own list, so later edits to one copy do not
            // change the other.
            foreach ( string dnsZone in cfg.dnsZones )
				dnsZones.Add( dnsZone );
        }

        public DnsblTemplateCfg(TemplateCfg templateCfg, System.IO.BinaryReader br)
			: base( templateCfg ,br )
		{
			byte version = br.ReadByte();
			if ( version > VERSION_1 || version == 0 )
				throw new Exception( "DnsblTemplateCfg: Invalid version" );

			// One byte, matching the (byte) cast in SerializeOut, so a stream holds 0 to 255
			// zones.
			byte count = br.ReadByte();
			for ( int i = 0; i < count; i++ )
				dnsZones.Add( br.ReadString() );
		}

		#endregion

		#region this[]

		public override bool IsDirty
		{
			get
			{
				if ( base.IsDirty )
					return true;

				return isDirty;
			}
		}

		#endregion

		#region abstract override's
		public override TemplateTypes Type
		{
			get { return TemplateTypes.Dnsbl; }
		}

		public override ITemplateDefinition Definition
		{
			get { return new DnsblDefinition(); }
		}

		#endregion

		#region DnsZones

		public bool ContainsDnsZone(string dnsZone)
		{
			// The trimmed input is compared ignoring case, so " ZEN.Spamhaus.org" matches a stored
			// "zen.spamhaus.org".
			dnsZone = dnsZone.Trim();

			foreach (string dnsZone2 in dnsZones)
			{
				if (String.Compare(dnsZone2, dnsZone, true) == 0)
					return true;
			}

			return false;
		}

		public void AddDnsZone(string dnsZone)
		{
			dnsZone = dnsZone.Trim();

			// This check, like the one in RemoveDnsZone, matches the trimmed name exactly, case
			// included; a duplicate is ignored without marking the object dirty.
			if (dnsZones.Contains(dnsZone) == false)
			{
				// 255 is the largest count that the single length byte written by SerializeOut can
				// hold.
				if (dnsZones.Count == 255)
					throw new Exception("Maximum number of Block Lists already in use.");

				dnsZones.Add(dnsZone);

				isDirty = true;
			}
		}

		public void RemoveDnsZone(string dnsZone)
		{
			dnsZone = dnsZone.Trim();

			if (dnsZones.Contains(dnsZone) == true)
			{
				dnsZones.Remove(dnsZone);

				isDirty = true;
			}
		}

		/// <summary>
		/// Returns the list itself, not a copy; changes made directly to it do not set isDirty.
		/// </summary>
		public List<string> DnsZones
		{
			get { return dnsZones; }
		}

		public void ClearDnsZones()
		{
			if (dnsZones.Count > 0)
			{
				dnsZones.Clear();

				isDirty = true;
			}
		}
		#endregion

		#region Method's

		/// <summary>
		/// Returns a BaseServerMonitorTemplateCfgCtrl
		/// </summary>
		public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
		{
			return new DnsblTemplateCfgCtrl();
		}

		/// <summary>
		/// Returns a Monitor object
		/// </summary>
		public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
		{
			// The monitor receives the owning templateCfg rather than this object.
			return new ServerManager.Lib.Monitors.ServerMonitors.Dnsbl.DnsblMonitor(hostCfg, templateCfg, startDateTime, observer);
		}

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            // Clearing before adding leaves exactly one zone, DEFAULT_DNSZONE, whatever the list
            // held before.
            ClearDnsZones();
            AddDnsZone(DEFAULT_DNSZONE);

            // The schedule is looked up by the name "Daily"; if none exists, the schedule set by
            // the base defaults is kept.
            ServerManager.Lib.Schedules.ScheduleCfg scheduleCfg1 = templateCfg.Dats.SchedulesDat.GetItem("Daily");
            if (scheduleCfg1 != null)
                SchedulesCfg.ScheduleId = scheduleCfg1.Id;
        }

        /// <summary>
        /// Writes this object out to a stream.
        /// </summary>
		public override void SerializeOut(System.IO.BinaryWriter bw)
		{
            base.SerializeOut(bw);

			// The version goes after the base data and before the zones, the order the reading
			// constructor expects.
			bw.Write(VERSION_1);

			bw.Write((byte)dnsZones.Count);
			foreach (string dnsZone in dnsZones)
				bw.Write(dnsZone);

            // After a write, this object's own flags count it as saved: no longer new and no
            // longer dirty.
            isNew = false;
			isDirty = false;

		}

		public override void ValidateMonitor()
		{
			if (dnsZones.Count == 0)
				throw new Exception("Please select at least one blacklist to check.");
		}

		#endregion
    }
}
