using System;
using System.IO;
namespace ServerManager.Lib.Licensing {
	/// <summary>
	/// One machine a licence is registered on: its MAC address and the number of nodes (hosts) it
	/// may monitor.
	/// </summary>
	public class LicenseHostRegistration {
		private string mac;
		private int maxNodes;

		public LicenseHostRegistration(string mac, int maxNodes) {
			this.mac = mac;
			this.maxNodes = maxNodes;
		}
		/// <summary>
		/// An older licence is bound to one MAC and allows its resource count.
		/// </summary>
		public LicenseHostRegistration(LegacyLicense license) : this(license.MacAddress, license.ResourceCount) {
		}
		/// <summary>
		/// Reads the MAC, then the node count, as SerializeOut writes them.
		/// </summary>
		public LicenseHostRegistration(BinaryReader br) {
			this.mac = br.ReadString();
			this.maxNodes = br.ReadInt32();
		}
		public void SerializeOut(BinaryWriter bw) {
			bw.Write(this.mac ?? string.Empty);
			bw.Write(this.maxNodes);
		}
		public string Mac {
			get { return this.mac; }
		}
		public int MaxNodes {
			get { return this.maxNodes; }
		}
	}
}
