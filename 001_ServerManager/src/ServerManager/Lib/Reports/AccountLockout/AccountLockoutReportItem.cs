using System;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Reports.AccountLockout
{
    /// <summary>
    /// One row of the account lockout (AD/WMI) report: a locked domain account (Domain, UserName,
    /// LockoutTime), a locked local account (HostCfg, UserName) or a host that could not be asked
    /// (HostCfg, Exception). Sent from the service to the client with SerializeOut.
    /// </summary>
    public class AccountLockoutReportItem
    {
        private const byte VERSION_1 = 1;

        public HostCfg HostCfg;
        public string Domain;
        public string UserName;
        public DateTime? LockoutTime;
        public Exception Exception;

        public AccountLockoutReportItem(HostCfg hostCfg, Exception ex)
        {
            this.HostCfg = hostCfg;
            this.Exception = ex;
        }

        public AccountLockoutReportItem(HostCfg hostCfg, string userName)
        {
            this.HostCfg = hostCfg;
            this.UserName = userName;
        }

        public AccountLockoutReportItem(string domain, string userName, DateTime lockoutTime)
        {
            this.Domain = domain;
            this.UserName = userName;
            this.LockoutTime = lockoutTime;
        }

        /// <summary>
        /// Reads what SerializeOut writes. A host id the client does not know leaves HostCfg null;
        /// an error comes back as an Exception holding the service's message.
        /// </summary>
        public AccountLockoutReportItem(Dats dats, BinaryReader br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("AccountLockoutReportItem: Invalid version");
            }

            uint hostId = br.ReadUInt32();
            if (hostId != 0)
            {
                this.HostCfg = dats.HostsDat.GetItem(hostId);
            }
            this.Domain = ReadString(br);
            this.UserName = ReadString(br);
            if (br.ReadBoolean())
            {
                this.LockoutTime = new DateTime(br.ReadInt64());
            }
            if (br.ReadBoolean())
            {
                this.Exception = new Exception(br.ReadString());
            }
        }

        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(this.HostCfg != null ? this.HostCfg.Id : 0u);
            WriteString(bw, this.Domain);
            WriteString(bw, this.UserName);
            bw.Write(this.LockoutTime.HasValue);
            if (this.LockoutTime.HasValue)
            {
                bw.Write(this.LockoutTime.Value.Ticks);
            }
            bw.Write(this.Exception != null);
            if (this.Exception != null)
            {
                bw.Write(this.Exception.Message ?? string.Empty);
            }
        }

        public string HostName
        {
            get { return this.HostCfg != null ? this.HostCfg.ShortDisplay : string.Empty; }
        }

        public string ErrorMessage
        {
            get { return this.Exception != null ? this.Exception.Message : string.Empty; }
        }

        private static string ReadString(BinaryReader br)
        {
            return br.ReadBoolean() ? br.ReadString() : null;
        }

        private static void WriteString(BinaryWriter bw, string value)
        {
            bw.Write(value != null);
            if (value != null)
            {
                bw.Write(value);
            }
        }
    }
}
