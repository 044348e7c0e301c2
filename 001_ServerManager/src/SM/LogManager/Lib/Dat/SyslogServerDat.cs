/*
 * Loads syslog listener settings from "syslogserver.dat" into static fields exposed as read-only
 * properties. The settings cover UDP and TCP enable flags, ports and bind addresses, the TCP idle
 * timeout and message delimiter, and the save-all and DNS-lookup switches. Initialize creates the
 * instance IsNew reads. Synchronize reloads under synchObject, but the properties read their
 * fields without that lock. SerializeIn understands a short version 1 layout, a full version 2
 * layout, and version 3, which appends a DNS-lookup flag.
 */
using System;
using SM.IO;
using ServerManager.Lib.Logging;

namespace SM.LogManager.Lib.Dat
{
    public class SyslogServerDat : SM.Dat.BaseDat
    {
        protected static object synchObject = new object();
        protected static SyslogServerDat instance = null;

        /// <summary>
        /// Fields a file does not carry keep their current values. A version 1 file sets only the
        /// UDP flag, UDP port and save-all, so on first load TCP stays disabled with port 2000,
        /// idle timeout 120 and delimiter ALL.
        /// </summary>
        private static bool udpEnabled = false;
        private static ushort udpPort;
        private static string udpBindAddress;

        private static bool tcpEnabled = false;
        private static ushort tcpPort = 2000;
        private static string tcpBindAddress;
        private static ushort tcpIdleTimeout = 120;
        private static TcpSyslogMessageDelimiters tcpMessageDelimiter = TcpSyslogMessageDelimiters.ALL;

        private static bool saveAll = false;
        private static bool dnsLookup = false;

        private static string FILE_TYPE = "B58655344116408D99B09CF18AA8B4DA";
        private static byte VERSION_1 = 1;
        private static byte VERSION_3 = 3;

        public static void Initialize(LegacyApplication legacyApplication)
        {
            lock (synchObject)
            {
                instance = new SyslogServerDat(legacyApplication);
            }
        }

        private SyslogServerDat(LegacyApplication legacyApplication)
            : base("syslogserver.dat", legacyApplication)
        {

        }

        public static SyslogServerDat Instance
        {
            get
            {
                return SyslogServerDat.instance;
            }
        }

        protected override byte Version
        {
            get
            {
                // The version reported to the base class as current. Reads accept 1 through 3.
                return SyslogServerDat.VERSION_3;
            }
        }

        protected override string FileType
        {
            get
            {
                return SyslogServerDat.FILE_TYPE;
            }

        }

        protected override void Synchronize()
        {
            lock (synchObject)
            {
                SerializeIn();
            }
        }

        public static bool IsNew
        {
            get
            {
                return instance._IsNew;
            }
        }

        public static bool UdpEnabled
        {
            get
            {
                return udpEnabled;
            }
        }

        public static ushort UdpPort
        {
            get
            {
                return udpPort;
            }
        }

        public static string UdpBindAddress
        {
            get
            {
                return udpBindAddress;
            }
        }

        public static bool TcpEnabled
        {
            get
            {
                return tcpEnabled;
            }
        }

        public static ushort TcpPort
        {
            get
            {
                return tcpPort;
            }
        }

        public static string TcpBindAddress
        {
            get
            {
                return tcpBindAddress;
            }
        }

        public static ushort TcpIdleTimeout
        {
            get
            {
                return tcpIdleTimeout;
            }
        }

        public static TcpSyslogMessageDelimiters TcpMessageDelimiter
        {
            get
            {
                return tcpMessageDelimiter;
            }
        }

        public static bool SaveAll
        {
            get
            {
                return saveAll;
            }
        }

        public static bool DnsLookup
        {
            get
            {
                return dnsLookup;
            }
        }

        protected override void SerializeIn()
        {
            try
            {
                BeginReadTransaction();

                // Version 2 has no named constant but passes this check and takes the else branch
                // below.
                if ((version < VERSION_1) || (version > VERSION_3))
                    throw new Exception("Invalid version.");
                if (fileType != FILE_TYPE)
                    throw new Exception("Invalid file type.");

                // Version 1 layout: UDP flag, an Int32 that is read and thrown away, UDP port,
                // then save-all only if bytes remain.
                if (version == VERSION_1)
                {
                    udpEnabled = br.ReadBoolean();
                    br.ReadInt32(); // no one cares abount receive buffers anymore
                    udpPort = br.ReadUInt16();
                    // When the file ends early, saveAll keeps its previous value, false on first
                    // load.
                    if (br.BaseStream.Position < br.BaseStream.Length)
                        saveAll = br.ReadBoolean();
                }
                else
                {
                    // Versions 2 and 3 share this fixed field order. The bind addresses use
                    // BinaryReader's length-prefixed string format.
                    udpEnabled = br.ReadBoolean();
                    udpPort = br.ReadUInt16();
                    udpBindAddress = br.ReadString();
                    tcpEnabled = br.ReadBoolean();
                    tcpPort = br.ReadUInt16();
                    tcpBindAddress = br.ReadString();
                    tcpIdleTimeout = br.ReadUInt16();
                    // The byte is cast straight to the enum, so its value must follow the
                    // numbering of TcpSyslogMessageDelimiters.
                    tcpMessageDelimiter = (TcpSyslogMessageDelimiters)br.ReadByte();
                    saveAll = br.ReadBoolean();
                }
                
                // Only version 3 stores the DNS flag. Older files switch lookup on, so a version 2
                // file yields DnsLookup true whatever it was before.
                if (version == VERSION_3)
                    dnsLookup = br.ReadBoolean();
                else
                    dnsLookup = true;
            }
            finally
            {
                ReleaseReadTransaction();
            }
        }

    }
}
