/*
 * Holds a host's inventory and monitoring snapshot and converts it to and from a versioned binary
 * stream. SerializeOut always writes the version 4 layout. SerializeIn accepts versions 0 to 4 and
 * skips fields that are newer than the recorded version. For versions 0 and 1 it wraps the stored
 * single CPU and memory results in the newer result models. Copy and CopyInventory both take
 * values from another instance, reset the refresh request and set the dirty flag.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
	[Serializable]
	public class HostInventoryModel : BasePkIdModel
	{
		/// <summary>
		/// As SerializeIn reads them, version 1 added Locale, version 2 switched CPU and memory to
		/// full result models, version 3 added the MAC and IP strings, and version 4 added
		/// TemplateCount.
		/// </summary>
		const byte VERSION_0 = 0;
		const byte VERSION_1 = 1;
		const byte VERSION_2 = 2;
		const byte VERSION_3 = 3;
		const byte VERSION_4 = 4;

		public string OSVersion;
		public string OSBulidNumber;
		public string Locale; // *Added in version 1
		public CpuMonitorResultModel CpuMonitorRM;
		public MemoryMonitorResultModel MemoryMonitorRM;
		public DiskSpaceMonitorResultModel DiskSpaceMonitorRM;
		/// <summary>
		/// Not serialized; both copy methods reset it to false.
		/// </summary>
		public bool RefreshRequested { get; set; }
		public DateTime? LastConnection;
		public string ClientProduct;
		public string ClientVersion;
		public DateTime? LastInventory;
		public string LastError;
		public string MacAddress;
		public string LocalIp; // *Local
		public string RemoteIp;  // *External
		public int TemplateCount;

		public HostInventoryModel()
		{
		}

		/// <summary>
		/// Only the Id is taken from the host, and every inventory field keeps its default until
		/// filled.
		/// </summary>
		public HostInventoryModel(HostModel hostModel)
		{
			Id = hostModel.Id;
		}

		public HostInventoryModel(BinaryReader br)
			: base(br)
		{
		}

		public override void Copy(BaseModel baseModel)
		{
			base.Copy(baseModel);
			if (baseModel is HostInventoryModel srcModel)
			{
				OSVersion = srcModel.OSVersion;
				OSBulidNumber = srcModel.OSBulidNumber;
				Locale = srcModel.Locale;
				CpuMonitorRM = srcModel.CpuMonitorRM;
				MemoryMonitorRM = srcModel.MemoryMonitorRM;
				DiskSpaceMonitorRM = srcModel.DiskSpaceMonitorRM;
				MacAddress = srcModel.MacAddress;
				LocalIp = srcModel.LocalIp;
				RemoteIp = srcModel.RemoteIp;
				TemplateCount = srcModel.TemplateCount;
				ClientProduct = srcModel.ClientProduct;
				ClientVersion = srcModel.ClientVersion;
				LastConnection = srcModel.LastConnection;
				LastInventory = srcModel.LastInventory;
				LastError = srcModel.LastError;
				// Every copy clears any pending refresh request and sets the dirty flag, even when
				// no value changed.
				RefreshRequested = false;
				isDirty = true;
			}
		}
		/// <summary>
		/// Like Copy, but RemoteIp, ClientProduct, ClientVersion and LastConnection keep their
		/// current values. LastInventory is stamped with the current time instead of the source's
		/// value.
		/// </summary>
		public void CopyInventory(BaseModel baseModel)
		{
			base.Copy(baseModel);
			if (baseModel is HostInventoryModel srcModel)
			{
				OSVersion = srcModel.OSVersion;
				OSBulidNumber = srcModel.OSBulidNumber;
				Locale = srcModel.Locale;
				CpuMonitorRM = srcModel.CpuMonitorRM;
				MemoryMonitorRM = srcModel.MemoryMonitorRM;
				DiskSpaceMonitorRM = srcModel.DiskSpaceMonitorRM;
				MacAddress = srcModel.MacAddress;
				LocalIp = srcModel.LocalIp;
				TemplateCount = srcModel.TemplateCount;
				// Local time from DateTime.Now, not UTC.
				LastInventory = DateTime.Now;
				LastError = srcModel.LastError;
				RefreshRequested = false;
				isDirty = true;
			}
		}

		public override void SerializeIn(BinaryReader br)
		{
			base.SerializeIn(br);

			// For example, a version 2 record has Locale and full monitor results but no MAC or IP
			// block and no TemplateCount.
			var version = br.ReadByte();
			if (version < VERSION_0 || version > VERSION_4)
			{
				throw new VersionException(this, version);
			}

			// The read order must match SerializeOut field for field; the MAC and IP block comes
			// before Locale even though it was added later.
			LastError = br.ReadString();
			OSVersion = br.ReadString();
			OSBulidNumber = br.ReadString();

			if (version > VERSION_2)
			{
				MacAddress = br.ReadString();
				LocalIp = br.ReadString();
				RemoteIp = br.ReadString();
			}

			if (version > VERSION_0)
			{
				// Version 0 records carry no Locale, so the field keeps its previous value.
				Locale = br.ReadString();
			}

			ClientProduct = br.ReadString();
			ClientVersion = br.ReadString();
			LastConnection = br.ReadNullableDateTime();
			LastInventory = br.ReadNullableDateTime();
			if (version > VERSION_3)
			{
				// Records older than version 4 leave TemplateCount unchanged.
				TemplateCount = br.ReadInt32();
			}

			// A presence flag written by SerializeOut comes before each monitor result; when the
			// flag is false, no payload follows and the field is left as it was.
			if (br.ReadBoolean())
			{
				if (version > VERSION_1)
				{
					CpuMonitorRM = new CpuMonitorResultModel(br);
				}
				else
				{
					// Versions 0 and 1 stored a single result, which is wrapped here in the
					// current result model.
					var cpuResults = new CpuMonitorSingleResultModel(br);
					CpuMonitorRM = new CpuMonitorResultModel(cpuResults);
				}
			}

			if (br.ReadBoolean())
			{
				if (version > VERSION_1)
				{
					MemoryMonitorRM = new MemoryMonitorResultModel(br);
				}
				else
				{
					var memoryResults = new MemoryMonitorSingleResultModel(br);
					MemoryMonitorRM = new MemoryMonitorResultModel(memoryResults);
				}
			}

			if (br.ReadBoolean())
			{
				// The disk space result is read the same way for every version.
				DiskSpaceMonitorRM = new DiskSpaceMonitorResultModel(br);
			}
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);
			// Always writes the newest version, so this field order defines what SerializeIn reads
			// for version 4.
			bw.Write(VERSION_4);
			bw.WriteString(LastError);
			bw.WriteString(OSVersion);
			bw.WriteString(OSBulidNumber);
			bw.WriteString(MacAddress);
			bw.WriteString(LocalIp);
			bw.WriteString(RemoteIp);
			bw.WriteString(Locale);
			bw.WriteString(ClientProduct);
			bw.WriteString(ClientVersion);
			bw.Write(LastConnection);
			bw.Write(LastInventory);
			bw.Write(TemplateCount);

			// A null result is written as a false flag with no payload.
			if (CpuMonitorRM == null)
			{
				bw.Write(false);
			}
			else
			{
				bw.Write(true);
				CpuMonitorRM.SerializeOut(bw);
			}

			if (MemoryMonitorRM == null)
			{
				bw.Write(false);
			}
			else
			{
				bw.Write(true);
				MemoryMonitorRM.SerializeOut(bw);
			}

			if (DiskSpaceMonitorRM == null)
			{
				bw.Write(false);
			}
			else
			{
				bw.Write(true);
				DiskSpaceMonitorRM.SerializeOut(bw);
			}
		}
	}
}
