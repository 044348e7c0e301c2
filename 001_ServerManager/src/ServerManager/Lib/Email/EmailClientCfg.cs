using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Cryptography;

namespace ServerManager.Lib.Email
{
    /// <summary>
    /// The mail server the actions send through: host, port, security, sign-in (stored encrypted),
    /// sender, and a limit of ThrottleCount mails per ThrottlePeriod. Written field by field after
    /// the version of the EmailDat holding it; the limit exists from version 2 of that file.
    /// </summary>
    [Serializable]
    public partial class EmailClientCfg : BaseCfg
    {
        private const byte VERSION_2 = 2;

        private string host = String.Empty;
        private ushort port = 25;
        private SecurityTypes securityType = SecurityTypes.None;
        private string user = String.Empty;
        private string pswd = String.Empty;
        private string fromName = String.Empty;
        private string fromAddr = String.Empty;
        private bool throttle;
        private ushort throttleCount = 10;
        private ushort throttlePeriod = 1;
        private ThrottlePeriodUnits throttlePeriodUnits = ThrottlePeriodUnits.minutes;

        [NonSerialized]
        private Queue<DateTime> sentTimes = new Queue<DateTime>();

        public EmailClientCfg()
        {
        }

        public EmailClientCfg(EmailClientCfg cfg) : base(cfg)
        {
            host = cfg.host;
            port = cfg.port;
            securityType = cfg.securityType;
            user = cfg.user;
            pswd = cfg.pswd;
            fromName = cfg.fromName;
            fromAddr = cfg.fromAddr;
            throttle = cfg.throttle;
            throttleCount = cfg.throttleCount;
            throttlePeriod = cfg.throttlePeriod;
            throttlePeriodUnits = cfg.throttlePeriodUnits;
        }

        public EmailClientCfg(byte version, BinaryReader br)
        {
            host = br.ReadString();
            port = br.ReadUInt16();
            securityType = (SecurityTypes)br.ReadByte();
            user = CryptographyHelper.Decrypt(br.ReadString());
            pswd = CryptographyHelper.Decrypt(br.ReadString());
            fromName = br.ReadString();
            fromAddr = br.ReadString();
            if (version >= VERSION_2)
            {
                throttle = br.ReadBoolean();
                throttleCount = br.ReadUInt16();
                throttlePeriod = br.ReadUInt16();
                throttlePeriodUnits = (ThrottlePeriodUnits)br.ReadByte();
            }
        }

        public string Host
        {
            get { return host; }
            set { if (host != value) { host = value; isDirty = true; } }
        }

        public ushort Port
        {
            get { return port; }
            set { if (port != value) { port = value; isDirty = true; } }
        }

        public SecurityTypes SecurityType
        {
            get { return securityType; }
            set { if (securityType != value) { securityType = value; isDirty = true; } }
        }

        public string User
        {
            get { return user; }
            set { if (user != value) { user = value; isDirty = true; } }
        }

        public string Pswd
        {
            get { return pswd; }
            set { if (pswd != value) { pswd = value; isDirty = true; } }
        }

        public string FromName
        {
            get { return fromName; }
            set { if (fromName != value) { fromName = value; isDirty = true; } }
        }

        public string FromAddr
        {
            get { return fromAddr; }
            set { if (fromAddr != value) { fromAddr = value; isDirty = true; } }
        }

        public bool Throttle
        {
            get { return throttle; }
            set { if (throttle != value) { throttle = value; isDirty = true; } }
        }

        public ushort ThrottleCount
        {
            get { return throttleCount; }
            set { if (throttleCount != value) { throttleCount = value; isDirty = true; } }
        }

        public ushort ThrottlePeriod
        {
            get { return throttlePeriod; }
            set { if (throttlePeriod != value) { throttlePeriod = value; isDirty = true; } }
        }

        public ThrottlePeriodUnits ThrottlePeriodUnits
        {
            get { return throttlePeriodUnits; }
            set { if (throttlePeriodUnits != value) { throttlePeriodUnits = value; isDirty = true; } }
        }

        private TimeSpan ThrottleSpan
        {
            get
            {
                switch (throttlePeriodUnits)
                {
                    case ThrottlePeriodUnits.seconds:
                        return TimeSpan.FromSeconds(throttlePeriod);
                    case ThrottlePeriodUnits.hours:
                        return TimeSpan.FromHours(throttlePeriod);
                    default:
                        return TimeSpan.FromMinutes(throttlePeriod);
                }
            }
        }

        /// <summary>
        /// Counts a mail about to be sent against the limit: false when ThrottleCount mails were
        /// already sent within the last ThrottlePeriod (the mail is then not counted).
        /// </summary>
        public bool CheckThrottle()
        {
            if (!throttle)
            {
                return true;
            }
            lock (this)
            {
                if (sentTimes == null)
                {
                    sentTimes = new Queue<DateTime>();
                }
                DateTime now = DateTime.Now;
                DateTime since = now - ThrottleSpan;
                while (sentTimes.Count > 0 && sentTimes.Peek() <= since)
                {
                    sentTimes.Dequeue();
                }
                if (sentTimes.Count >= throttleCount)
                {
                    return false;
                }
                sentTimes.Enqueue(now);
                return true;
            }
        }

        public override void ValidateConfiguration()
        {
            if (String.IsNullOrEmpty(host))
            {
                throw new Exception("Please specify the mail server.");
            }
            if (String.IsNullOrEmpty(fromAddr))
            {
                throw new Exception("Please specify the sender's email address.");
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(host ?? String.Empty);
            bw.Write(port);
            bw.Write((byte)securityType);
            bw.Write(CryptographyHelper.Encrypt(user));
            bw.Write(CryptographyHelper.Encrypt(pswd));
            bw.Write(fromName ?? String.Empty);
            bw.Write(fromAddr ?? String.Empty);
            bw.Write(throttle);
            bw.Write(throttleCount);
            bw.Write(throttlePeriod);
            bw.Write((byte)throttlePeriodUnits);
            isDirty = false;
            isNew = false;
        }

        public override bool Equals(object obj)
        {
            EmailClientCfg cfg = obj as EmailClientCfg;
            return cfg != null && cfg.host == host && cfg.port == port && cfg.securityType == securityType &&
                cfg.user == user && cfg.pswd == pswd && cfg.fromName == fromName && cfg.fromAddr == fromAddr &&
                cfg.throttle == throttle && cfg.throttleCount == throttleCount && cfg.throttlePeriod == throttlePeriod &&
                cfg.throttlePeriodUnits == throttlePeriodUnits;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The mail server settings of an older product; user and password only when it signed in.
        /// </summary>
        public EmailClientCfg(SM.EMail.EmailServerCfg legacyCfg)
        {
            host = legacyCfg.Host;
            port = (ushort)legacyCfg.Port;
            if (legacyCfg.Authenticate)
            {
                user = legacyCfg.User;
                pswd = legacyCfg.Pswd;
            }
            fromName = legacyCfg.FromName;
            fromAddr = legacyCfg.FromAddr;
        }
    }
}
