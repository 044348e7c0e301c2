using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.Smart
{
    /// <summary>
    /// The S.M.A.R.T. data of the drive that holds a disk: the failure prediction and each
    /// attribute with its current and worst value, threshold and raw value. The attributes come
    /// from MSStorageDriver_FailurePredictData (12-byte records after a 2-byte revision) and the
    /// thresholds from MSStorageDriver_FailurePredictThresholds.
    /// </summary>
    public class SmartDetail
    {
        private const byte VERSION_1 = 1;
        private const int RECORD_LEN = 12;
        private const int RECORD_COUNT = 30;

        public class Attribute
        {
            public byte Id;
            public byte Current;
            public byte Worst;
            public byte Threshold;
            public long Raw;
        }

        public string DiskName;
        public string Model;
        public string Status;
        public List<Attribute> Attributes = new List<Attribute>();

        public SmartDetail(HostCfg hostCfg, string diskName)
        {
            DiskName = diskName;

            ManagementScope scope = WmiHelper.GetManagementScope(hostCfg);
            Share share = new Share(hostCfg, diskName);
            Status = SmartHelper.Status(hostCfg, share, ref scope, true);

            ManagementObject drive = SmartHelper.GetDiskDrive(scope, share.GetLogicalDisk(hostCfg, ref scope, false));
            if (drive == null)
            {
                return;
            }

            Model = drive["Model"] as string;

            ManagementObject data = SmartHelper.GetInstance(hostCfg, "MSStorageDriver_FailurePredictData", drive);
            ManagementObject thresholds = SmartHelper.GetInstance(hostCfg, "MSStorageDriver_FailurePredictThresholds", drive);
            byte[] values = data == null ? null : data["VendorSpecific"] as byte[];
            byte[] limits = thresholds == null ? null : thresholds["VendorSpecific"] as byte[];

            if (values == null)
            {
                return;
            }

            for (int i = 0; i < RECORD_COUNT; i++)
            {
                int pos = 2 + i * RECORD_LEN;
                if (pos + RECORD_LEN > values.Length || values[pos] == 0)
                {
                    continue;
                }

                Attribute attribute = new Attribute();
                attribute.Id = values[pos];
                attribute.Current = values[pos + 3];
                attribute.Worst = values[pos + 4];
                for (int b = 5; b >= 0; b--)
                {
                    attribute.Raw = (attribute.Raw << 8) | values[pos + 5 + b];
                }

                // The thresholds file lists the same ids in the same places: id, then threshold.
                if (limits != null && pos + 1 < limits.Length && limits[pos] == attribute.Id)
                {
                    attribute.Threshold = limits[pos + 1];
                }

                Attributes.Add(attribute);
            }
        }

        public SmartDetail(BinaryReader br)
        {
            byte version = br.ReadByte();
            if (version == 0 || version > VERSION_1)
            {
                throw new Exception("SmartDetail: Invalid version");
            }

            DiskName = br.ReadString();
            Model = br.ReadString();
            Status = br.ReadString();

            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                Attribute attribute = new Attribute();
                attribute.Id = br.ReadByte();
                attribute.Current = br.ReadByte();
                attribute.Worst = br.ReadByte();
                attribute.Threshold = br.ReadByte();
                attribute.Raw = br.ReadInt64();
                Attributes.Add(attribute);
            }
        }

        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(DiskName ?? string.Empty);
            bw.Write(Model ?? string.Empty);
            bw.Write(Status ?? string.Empty);
            bw.Write(Attributes.Count);
            foreach (Attribute attribute in Attributes)
            {
                bw.Write(attribute.Id);
                bw.Write(attribute.Current);
                bw.Write(attribute.Worst);
                bw.Write(attribute.Threshold);
                bw.Write(attribute.Raw);
            }
        }
    }
}
