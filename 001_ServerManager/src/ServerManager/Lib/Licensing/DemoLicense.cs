/*
 * Holds an evaluation license that is bound to one host's MAC address and capped at
 * DEMO_NODE_COUNT nodes, and round-trips it through a binary stream. One constructor starts a new
 * trial from an install time. The other rebuilds a stored license, reading the registration and
 * then two tick counts in the same order SerializeOut writes them.
 */
using System;
using System.IO;
namespace ServerManager.Lib.Licensing {
	public class DemoLicense {
		public const int DEMO_PERIOD = 30;
		public const int DEMO_NODE_COUNT = 50;

		private LicenseHostRegistration registration;

		private DateTime dateInstalled;
		private DateTime dateExpires;

		public DemoLicense(DateTime dateInstalled, string mac) {
			this.registration = new LicenseHostRegistration(mac, DEMO_NODE_COUNT);
			this.dateInstalled = dateInstalled;
			// Cutting the install time back to midnight and then adding DEMO_PERIOD + 1 days means
			// an install at any hour of day 1 expires at the start of day 32, which leaves 30 full
			// days after the install day.
			this.dateExpires = new DateTime(dateInstalled.Year, dateInstalled.Month, dateInstalled.Day);
			this.dateExpires = this.dateExpires.AddDays(DEMO_PERIOD + 1);
		}
		public DemoLicense(BinaryReader br) {
			this.registration = new LicenseHostRegistration(br);
			this.dateInstalled = new DateTime(br.ReadInt64());
			this.dateExpires = new DateTime(br.ReadInt64());
		}
		public void SerializeOut(BinaryWriter bw) {
			this.registration.SerializeOut(bw);
			bw.Write(this.dateInstalled.Ticks);
			bw.Write(this.dateExpires.Ticks);
		}
		public LicenseHostRegistration Registration {
			get { return registration; }
		}
		public int MaxNodes {
			get { return this.registration.MaxNodes; }
		}
		public DateTime DateExpires {
			get { return this.dateExpires; }
		}
		public DateTime DateInstalled {
			get { return this.dateInstalled; }
		}

		public override string ToString() {
			return string.Format("{0} Day Evaluation", DEMO_PERIOD);
		}
	}
}
