/*
 * Reads, holds and writes an older license record: customer contact details, order data, product
 * identifiers, a level, a resource count, the bound MAC address and an expiry. The byte-array
 * constructor reads data with no leading application byte. The stream constructor reads that byte
 * first, and SerializeOut always writes it, so SerializeOut's output matches the stream
 * constructor. Read-only properties expose the fields. Helpers test for unlimited licenses, map
 * the application name to a product, build a host registration when the MAC matches and format the
 * customer address.
 */
using System;
using System.IO;
using System.Text;
namespace ServerManager.Lib.Licensing {
	public class LegacyLicense {
		private int orderId;
		private DateTime datePlaced;
		/// <summary>
		/// Every constructor overwrites these defaults through SerializeIn.
		/// </summary>
		private string email = string.Empty;
		private string salutation = string.Empty;
		private string fName = string.Empty;
		private string lName = string.Empty;
		private string company = string.Empty;
		private string addr1 = string.Empty;
		private string addr2 = string.Empty;
		private string city = string.Empty;
		private string state = string.Empty;
		private string zip = string.Empty;
		private string country = string.Empty;
		private string phone = string.Empty;
		private string ext = string.Empty;
		private string fax = string.Empty;

		private string productSKU = string.Empty;
		private string productKey = string.Empty;
		private string productName = string.Empty;
		private string key = string.Empty;
		private LicenseLevels level;
		private int resourceCount;
		private string macAddress = string.Empty;
		private DateTime dateExpires;

		/// <summary>
		/// SerializeIn does not read this; it comes from the caller or from a stream's leading
		/// byte, and SerializeOut writes it first.
		/// </summary>
		private ServerManager.Lib.RegistrationWS.ApplicationName appName;
		/// <summary>
		/// Set only by the byte-array constructor or the setter and never serialized, so a license
		/// read from a stream has no file name until one is assigned.
		/// </summary>
		private string fileName;

        /// <summary>
        /// Creates a license from the file data.
        /// </summary>
        public LegacyLicense(ServerManager.Lib.RegistrationWS.ApplicationName appName, string fileName, byte[] data) {
			this.appName = appName;
			this.fileName = fileName;
			// A shorter or truncated array makes SerializeIn throw EndOfStreamException.
			MemoryStream ms = new System.IO.MemoryStream(data);
			BinaryReader br = new System.IO.BinaryReader(ms);
			this.SerializeIn(br);
			br.Close();
			ms.Close();
		}
		public LegacyLicense(BinaryReader br) {
			// The cast accepts any byte value; a value with no case in Product falls back to the
			// ServerManager product.
			this.appName = (ServerManager.Lib.RegistrationWS.ApplicationName)br.ReadByte();
			this.SerializeIn(br);
		}
		/// <summary>
		/// Reads 14 contact strings, the order id as Int32, the placed date as Int64 ticks, four
		/// product strings, the level byte, the resource count as Int32, the MAC string and the
		/// expiry ticks. This order must match SerializeOut after its leading application byte.
		/// </summary>
		private void SerializeIn(BinaryReader br) {
			this.email = br.ReadString();
			this.salutation = br.ReadString();
			this.fName = br.ReadString();
			this.lName = br.ReadString();
			this.company = br.ReadString();
			this.addr1 = br.ReadString();
			this.addr2 = br.ReadString();
			this.city = br.ReadString();
			this.state = br.ReadString();
			this.zip = br.ReadString();
			this.country = br.ReadString();
			this.phone = br.ReadString();
			this.ext = br.ReadString();
			this.fax = br.ReadString();
			this.orderId = br.ReadInt32();
			// Rebuilding from raw ticks gives DateTimeKind.Unspecified, since Ticks carries no
			// kind.
			this.datePlaced = new DateTime(br.ReadInt64());
			this.productSKU = br.ReadString();
			this.productKey = br.ReadString();
			this.productName = br.ReadString();
			this.key = br.ReadString();
			this.level = (LicenseLevels)br.ReadByte();
			this.resourceCount = br.ReadInt32();
			this.macAddress = br.ReadString();
			this.dateExpires = new DateTime(br.ReadInt64());
		}
		/// <summary>
		/// The record holds no field names, only length-prefixed strings and fixed-size numbers, so
		/// adding, dropping or reordering a write here without the same change in SerializeIn
		/// misreads every later field.
		/// </summary>
		public void SerializeOut(BinaryWriter bw) {
			bw.Write((byte)this.appName);
			bw.Write(this.email);
			bw.Write(this.salutation);
			bw.Write(this.fName);
			bw.Write(this.lName);
			bw.Write(this.company);
			bw.Write(this.addr1);
			bw.Write(this.addr2);
			bw.Write(this.city);
			bw.Write(this.state);
			bw.Write(this.zip);
			bw.Write(this.country);
			bw.Write(this.phone);
			bw.Write(this.ext);
			bw.Write(this.fax);
			bw.Write(this.orderId);
			bw.Write(this.datePlaced.Ticks);
			bw.Write(this.productSKU);
			bw.Write(this.productKey);
			bw.Write(this.productName);
			bw.Write(this.key);
			bw.Write((byte)this.level);
			bw.Write(this.resourceCount);
			bw.Write(this.macAddress);
			bw.Write(this.dateExpires.Ticks);
		}

		// **************************************************************************
		// **************************************************************************
		// ******************  P U B L I C   P R O P E R T I E S  *******************
		// **************************************************************************
		// **************************************************************************
		public ServerManager.Lib.RegistrationWS.ApplicationName ApplicationName {
			get { return this.appName; }
		}
		
		/// <summary>
		/// The only settable property; everything else is fixed by the serialized data.
		/// </summary>
		public string FileName {
			get { return fileName; }
			set { fileName = value; }
		}

		public string Email {
			get { return this.email; }
		}
		public string Salutation {
			get { return this.salutation; }
		}
		public string FName {
			get { return this.fName; }
		}
		public string LName {
			get { return this.lName; }
		}
		public string Company {
			get { return this.company; }
		}
		public string Addr1 {
			get { return this.addr1; }
		}
		public string Addr2 {
			get { return this.addr2; }
		}
		public string City {
			get { return this.city; }
		}
		public string State {
			get { return this.state; }
		}
		public string Zip {
			get { return this.zip; }
		}
		public string Country {
			get { return this.country; }
		}
		public string Phone {
			get { return this.phone; }
		}
		public string Ext {
			get { return this.ext; }
		}
		public string Fax {
			get { return this.fax; }
		}
		public string ProductSKU {
			get { return this.productSKU; }
		}
		public string ProductKey {
			get { return this.productKey; }
		}
		public string ProductName {
			get { return this.productName; }
		}
		public int OrderId {
			get { return this.orderId; }
		}
		public DateTime DatePlaced {
			get { return this.datePlaced; }
		}
		public string Key {
			get { return this.key; }
		}
		public LicenseLevels Level {
			get { return this.level; }
		}
		public int ResourceCount {
			get { return this.resourceCount; }
		}
		public string MacAddress {
			get { return this.macAddress; }
		}
		public DateTime DateExpires {
			get { return this.dateExpires; }
		}
		public bool IsUnlimited {
			get {
				// A count of 1000 or more makes the license unlimited at any level; a count of 999
				// is unlimited only with one of the three listed levels.
				if(this.resourceCount >= 1000 || this.level == LicenseLevels.LegacyUnlimited
					|| this.level == LicenseLevels.Unlimited || this.level == LicenseLevels.UpgradeUnlimited)
				{
					return true;
				}
				return false;
			}
		}

		public LicenseHostRegistration GetRegistrationFromMAC(string macAddress) {
			// The comparison ignores case, so a stored aa-bb matches AA-BB; on a mismatch this
			// returns null, and callers must check for it.
			if(string.Compare(this.MacAddress, macAddress, true) == 0) {
				return new LicenseHostRegistration(this);
			}
			return null;
		}
		public ZalroTro.Product Product {
			get {
				// Only three application names map to their own product; every other value,
				// including unknown bytes, maps to ServerManager.
				switch(this.appName) {
					case ServerManager.Lib.RegistrationWS.ApplicationName.DiskMonitor:
						return ZalroTro.Product.DiskMonitor;
					case ServerManager.Lib.RegistrationWS.ApplicationName.InternetServerMonitor:
						return ZalroTro.Product.InternetServerMonitor;
                    case ServerManager.Lib.RegistrationWS.ApplicationName.CBLogManager:
                        return ZalroTro.Product.LogManager;
					default:
						return ZalroTro.Product.ServerManager;
				}
			}
		}

		/// <summary>
		/// Builds an address block in which each present part starts with a space. The name line
		/// and the city line always end with CRLF, even when all their parts are empty; every other
		/// line appears only when its field is non-empty.
		/// </summary>
		public void AppendCustomerDetail(StringBuilder strBldr) {
			if(this.salutation != null && this.salutation.Length > 0) {
				strBldr.Append(" " + this.salutation);
			}
			if(this.fName != null && this.fName.Length > 0) {
				strBldr.Append(" " + this.fName);
			}
			if(this.lName != null && this.lName.Length > 0) {
				strBldr.Append(" " + this.lName);
			}
			strBldr.Append("\r\n");
			if(this.company != null && this.company.Length > 0) {
				strBldr.Append(" " + this.company + "\r\n");
			}
			if(this.addr1 != null && this.addr1.Length > 0) {
				strBldr.Append(" " + this.addr1 + "\r\n");
			}
			if(this.addr2 != null && this.addr2.Length > 0) {
				strBldr.Append(" " + this.addr2 + "\r\n");
			}
			if(this.city != null && this.city.Length > 0) {
				// City, state and zip share one line, so city A, state B and zip C give " A, B C".
				strBldr.Append(" " + this.city + ",");
			}
			if(this.state != null && this.state.Length > 0) {
				strBldr.Append(" " + this.state);
			}
			if(this.zip != null && this.zip.Length > 0) {
				strBldr.Append(" " + this.zip);
			}
			strBldr.Append("\r\n");
			if(this.country != null && this.country.Length > 0) {
				strBldr.Append(" " + this.country + "\r\n");
			}
			if(this.email != null && this.email.Length > 0) {
				strBldr.Append(" Email: " + this.email + "\r\n");
			}
			if(this.phone != null && this.phone.Length > 0) {
				strBldr.Append(" Phone: " + this.phone);
				// The extension is printed only with a phone number, so phone 123 with ext 45
				// gives " Phone: 123 x45".
				if(this.ext != null && this.ext.Length > 0) {
					strBldr.Append(" x" + this.ext);
				}
				strBldr.Append("\r\n");
			}
			if(this.fax != null && this.fax.Length > 0) {
				strBldr.Append(" Fax:   " + this.fax + "\r\n");
			}
		}
	}
}
