using System;
using System.IO;

using ZalroTro;

namespace ServerManager.Lib.Licensing
{
	/// <summary>
	/// One installed licence, as the service applies it and the console shows it: a registered
	/// serial number (ITALicense), a licence imported from an older product (LegacyLicense) or the
	/// trial (DemoLicense). The members answer for whichever of the three it holds.
	/// </summary>
	public class License
	{
		const byte VERSION_1 = 1;

		/// <summary>
		/// The registered licence, or null. The service hands it back to the licensing calls.
		/// </summary>
		public readonly ITALicense license;
		readonly LegacyLicense legacyLicense;
		readonly DemoLicense demoLicense;
		readonly LicenseTypes type;
		string fileName;

		/// <summary>
		/// Set by the service while the licence is used past its grace period.
		/// </summary>
		public bool IsViolating;

		public License(ITALicense license)
		{
			this.license = license;
			type = LicenseTypes.Foobar;
			fileName = license.FileName;
		}

		public License(string fileName, LegacyLicense license)
		{
			legacyLicense = license;
			type = LicenseTypes.EvriVio;
			this.fileName = fileName;
		}

		/// <summary>
		/// The trial for this machine, counted from the date of installation.
		/// </summary>
		public License(DateTime installDate, string mac)
		{
			demoLicense = new DemoLicense(installDate, mac);
			type = LicenseTypes.Demo;
		}

		/// <summary>
		/// Reads what SerializeOut writes: version, type, the licence itself, file name.
		/// </summary>
		public License(BinaryReader br)
		{
			byte version = br.ReadByte();
			if (version == 0 || version > VERSION_1)
			{
				throw new Exception("License: Invalid version");
			}

			type = (LicenseTypes)br.ReadByte();
			switch (type)
			{
				case LicenseTypes.Foobar:
					license = new ITALicense(br);
					break;
				case LicenseTypes.EvriVio:
					legacyLicense = new LegacyLicense(br);
					break;
				case LicenseTypes.Demo:
					demoLicense = new DemoLicense(br);
					break;
				default:
					throw new Exception("License: Invalid type");
			}
			fileName = br.ReadString();
			IsViolating = br.ReadBoolean();
		}

		public void SerializeOut(BinaryWriter bw)
		{
			bw.Write(VERSION_1);
			bw.Write((byte)type);
			switch (type)
			{
				case LicenseTypes.Foobar:
					license.SerializeOut(bw);
					break;
				case LicenseTypes.EvriVio:
					legacyLicense.SerializeOut(bw);
					break;
				default:
					demoLicense.SerializeOut(bw);
					break;
			}
			bw.Write(fileName ?? string.Empty);
			bw.Write(IsViolating);
		}

		public LicenseTypes Type
		{
			get { return type; }
		}

		public bool IsDemo
		{
			get { return type == LicenseTypes.Demo; }
		}

		public string FileName
		{
			get { return fileName; }
		}

		/// <summary>
		/// The serial number or key; the trial has none.
		/// </summary>
		public string Key
		{
			get
			{
				switch (type)
				{
					case LicenseTypes.Foobar:
						return license.SerialNumber;
					case LicenseTypes.EvriVio:
						return legacyLicense.Key;
					default:
						return string.Empty;
				}
			}
		}

		public string Email
		{
			get
			{
				switch (type)
				{
					case LicenseTypes.Foobar:
						return license.Customer != null ? license.Customer.Email : null;
					case LicenseTypes.EvriVio:
						return legacyLicense.Email;
					default:
						return null;
				}
			}
		}

		/// <summary>
		/// The trial is one of the full product.
		/// </summary>
		public Product Product
		{
			get
			{
				switch (type)
				{
					case LicenseTypes.Foobar:
						return license.Product;
					case LicenseTypes.EvriVio:
						return legacyLicense.Product;
					default:
						return Product.ServerManager;
				}
			}
		}

		public string ProductName
		{
			get
			{
				if (type == LicenseTypes.EvriVio && !string.IsNullOrEmpty(legacyLicense.ProductName))
				{
					return legacyLicense.ProductName;
				}
				return Product.ToString();
			}
		}

		public int OrderId
		{
			get
			{
				switch (type)
				{
					case LicenseTypes.Foobar:
						return license.OrderId;
					case LicenseTypes.EvriVio:
						return legacyLicense.OrderId;
					default:
						return 0;
				}
			}
		}

		/// <summary>
		/// A registered evaluation ends on its evaluation date, any other registered licence on its
		/// expiry date.
		/// </summary>
		public DateTime DateExpires
		{
			get
			{
				switch (type)
				{
					case LicenseTypes.Foobar:
						return license.IsEval ? license.EvalExpires : license.ExpDate;
					case LicenseTypes.EvriVio:
						return legacyLicense.DateExpires;
					default:
						return demoLicense.DateExpires;
				}
			}
		}

		/// <summary>
		/// Whole days left, counting a started day; 0 or less once expired.
		/// </summary>
		public int DaysRemaining
		{
			get { return (int)Math.Ceiling((DateExpires - DateTime.Now).TotalDays); }
		}

		public bool IsUnlimited
		{
			get
			{
				switch (type)
				{
					case LicenseTypes.Foobar:
						return license.IsUnlimited;
					case LicenseTypes.EvriVio:
						return legacyLicense.IsUnlimited;
					default:
						return false;
				}
			}
		}

		/// <summary>
		/// The number of nodes the licence allows over all its registrations.
		/// </summary>
		public int MaxNodeCount
		{
			get
			{
				switch (type)
				{
					case LicenseTypes.Foobar:
						return license.MaxNodeCount;
					case LicenseTypes.EvriVio:
						return legacyLicense.ResourceCount;
					default:
						return demoLicense.MaxNodes;
				}
			}
		}

		/// <summary>
		/// The number of nodes this installation may monitor: the node count registered for this
		/// machine's address (none if it has no registration).
		/// </summary>
		public int MaxInstanceNodeCount
		{
			get
			{
				switch (type)
				{
					case LicenseTypes.Foobar:
						RegistrationItem ri = license.GetRegistrationItem();
						return ri != null ? ri.NodeCount : 0;
					case LicenseTypes.EvriVio:
						return legacyLicense.ResourceCount;
					default:
						return demoLicense.MaxNodes;
				}
			}
		}

		public bool IsInGracePeriod
		{
			get { return license != null && license.IsInGracePeriod; }
		}

		/// <summary>
		/// The grace period has a real end date after its start.
		/// </summary>
		public bool IsGracePeriodValid
		{
			get
			{
				return license != null && license.GracePeriodItem != null
					&& license.GracePeriodItem.End > license.GracePeriodItem.Start;
			}
		}

		public DateTime GracePeriodExpiration
		{
			get { return license != null ? license.GracePeriodExpiration : new DateTime(); }
		}

		/// <summary>
		/// The registration of the machine with the given address, or null.
		/// </summary>
		public LicenseHostRegistration GetRegistration(string mac)
		{
			switch (type)
			{
				case LicenseTypes.Foobar:
					RegistrationItem ri = license.GetRegistrationItem(mac);
					return ri != null ? new LicenseHostRegistration(ri.Mac, ri.NodeCount) : null;
				case LicenseTypes.EvriVio:
					return legacyLicense.GetRegistrationFromMAC(mac);
				default:
					return string.Compare(demoLicense.Registration.Mac, mac, true) == 0 ? demoLicense.Registration : null;
			}
		}

		/// <summary>
		/// Fills the licence's tags in a notice text: &lt;product /&gt;, &lt;key /&gt;,
		/// &lt;maxnodes /&gt;, &lt;expires /&gt; and &lt;graceexpires /&gt;.
		/// </summary>
		public string ReplaceTags(string text)
		{
			if (text == null)
			{
				return null;
			}
			return text.Replace("<product />", ProductName)
				.Replace("<key />", Key)
				.Replace("<maxnodes />", MaxNodeCount.ToString())
				.Replace("<expires />", DateExpires.ToShortDateString())
				.Replace("<graceexpires />", GracePeriodExpiration.ToShortDateString());
		}

		/// <summary>
		/// As ReplaceTags(text), and &lt;nodes /&gt; becomes the number of nodes in use. In html
		/// the values are encoded.
		/// </summary>
		public string ReplaceTags(string text, int nodeCount, bool isHtml)
		{
			if (text == null)
			{
				return null;
			}
			if (isHtml)
			{
				return text.Replace("<product />", System.Net.WebUtility.HtmlEncode(ProductName))
					.Replace("<key />", System.Net.WebUtility.HtmlEncode(Key))
					.Replace("<maxnodes />", MaxNodeCount.ToString())
					.Replace("<expires />", DateExpires.ToShortDateString())
					.Replace("<graceexpires />", GracePeriodExpiration.ToShortDateString())
					.Replace("<nodes />", nodeCount.ToString());
			}
			return ReplaceTags(text).Replace("<nodes />", nodeCount.ToString());
		}

		public string ToShortString()
		{
			if (IsDemo)
			{
				return string.Format("{0} - {1}", ProductName, demoLicense);
			}
			return string.Format("{0} - {1}", ProductName, Key);
		}

		public override string ToString()
		{
			return string.Format("{0}  Nodes: {1}  Expires: {2}", ToShortString(), MaxNodeCount, DateExpires.ToShortDateString());
		}
	}
}
