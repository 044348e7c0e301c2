/*
 * Describes one machine's registration under a license: MAC, node count, host, local IP, active
 * and offline flags and last check-in time. New registrations start active, with no stored id,
 * stamped with local current time. Others come from a database row or the license's binary stream.
 * SerializeOut writes the order the BinaryReader constructor reads: Int32 id, then the strings and
 * Int32 in field order, two Booleans, then check-in ticks.
 */
using System;
using System.Data;
using ZalroTro.Data;
using System.IO;

namespace ZalroTro
{
    public class RegistrationItem
    {
        private int id;
        public string Mac;
        public int NodeCount;
        public string Host;
        public string LocalIp;
        public bool IsActive;
        public bool IsOffLine;
        public DateTime LastCheckIn;

        public RegistrationItem(string mac, int nodeCount, string host, string localIp, bool isOffLine)
        {
            // -1 means the registration has no row id yet; rows and streams supply real ids.
            this.id = -1;
            this.Mac = mac;
            this.NodeCount = nodeCount;
            this.Host = host;
            this.LocalIp = localIp;
            this.IsActive = true;
            this.IsOffLine = isOffLine;
            // DateTime.Now is local time, and the serialized ticks keep no kind.
            this.LastCheckIn = DateTime.Now;
        }

        public RegistrationItem(DataRow dr)
        {
            int i = 0;
            id = DBBase.GetInt(dr, i++);
            // Column 1 is skipped, and most fields are then read by name. LastCheckIn, however, is
            // read by position from column 2, so that column must hold the check-in time.
            i++;
            NodeCount = DBBase.GetInt(dr, "NodeCount");
            Host = DBBase.GetString(dr, "Host");
            Mac = DBBase.GetString(dr, "Mac");
            // TrimEnd removes trailing whitespace from the stored address.
            LocalIp = DBBase.GetString(dr, "LocalIp").TrimEnd();
            IsOffLine = DBBase.GetBool(dr, "IsOffline");
            IsActive = DBBase.GetBool(dr, "IsValid");
            LastCheckIn = DBBase.GetDateTime(dr, i++);
        }

        public RegistrationItem(BinaryReader br)
        {
            this.id = br.ReadInt32();
            this.Mac = br.ReadString();
            this.NodeCount = br.ReadInt32();
            this.Host = br.ReadString();
            this.LocalIp = br.ReadString();
            this.IsActive = br.ReadBoolean();
            this.IsOffLine = br.ReadBoolean();
            this.LastCheckIn = new DateTime(br.ReadInt64());
        }

        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(id);
            bw.WriteString(Mac);
            bw.Write(NodeCount);
            bw.WriteString(Host);
            bw.WriteString(LocalIp);
            bw.Write(IsActive);
            bw.Write(IsOffLine);
            bw.Write(LastCheckIn.Ticks);
        }
    }
}
