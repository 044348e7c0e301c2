/*
 * Holds the syslog server settings and reads and writes them as a versioned binary record through
 * the BaseDat base: whether UDP and TCP listening are on, their ports and bind addresses, the TCP
 * idle timeout and message delimiter, a save-all flag, a default consolidation template id and a
 * DNS lookup flag. Each public setter marks the object dirty only when the value really changes.
 * SerializeIn and SerializeOut must keep the same field order, and the dnsLookup field is read
 * only from version 2 records. InitializeAndSave fills in a default consolidation template when
 * none is set.
 */
using System.IO;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Logging;
using System;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Dat
{
    public class SyslogServerDat : BaseDat
    {
        private bool tcpEnabled;
        /// <summary>
        /// Id of a template in TemplatesDat; 0 means no template is chosen, which is what the
        /// DefaultConsolidationCfg setter stores for null.
        /// </summary>
        private uint defaultConsolidationCfgId;
        private bool udpEnabled = true;
        private ushort udpPort = 514;
        private string udpBindAddress = "0.0.0.0";
        private ushort tcpPort = 514;
        private string tcpBindAddress = "0.0.0.0";
        private ushort tcpIdleTimeout = 120;
        private TcpSyslogMessageDelimiters tcpMessageDelimiter = TcpSyslogMessageDelimiters.ALL;
        private bool saveAll = true;
        private bool dnsLookup = true;

        /// <summary>
        /// Version 1: Initial version.
        /// Version 2: Added dnsLookup
        /// </summary>
        private readonly byte VERSION_2 = 2;

        public SyslogServerDat(IpcClient ipcClient, Dats dats) : base(ipcClient, dats)
        {
        }
        public SyslogServerDat(Dats dats) : base(dats, "syslogserver.dat")
        {
        }

        /// <summary>
        /// Copies all eleven setting fields from the given instance and shares its ipcClient and
        /// dats.
        /// </summary>
        public SyslogServerDat(SyslogServerDat dat) : base(dat.ipcClient, dat.dats)
        {
            this.udpEnabled = dat.udpEnabled;
            this.udpPort = dat.udpPort;
            this.udpBindAddress = dat.udpBindAddress;
            this.tcpEnabled = dat.tcpEnabled;
            this.tcpPort = dat.tcpPort;
            this.tcpBindAddress = dat.tcpBindAddress;
            this.tcpIdleTimeout = dat.tcpIdleTimeout;
            this.tcpMessageDelimiter = dat.tcpMessageDelimiter;
            this.saveAll = dat.saveAll;
            this.defaultConsolidationCfgId = dat.defaultConsolidationCfgId;
            this.dnsLookup = dat.dnsLookup;
        }

        protected override byte Version => VERSION_2;
        public override DatFileTypes FileType => DatFileTypes.SyslogServerDat;


        public bool UdpEnabled
        {
            get { return udpEnabled; }
            set
            {
                // The value is compared first, so assigning the current value again leaves isDirty
                // as it was; every other setter below follows the same pattern.
                if (udpEnabled != value)
                {
                    udpEnabled = value;
                    isDirty = true;
                }
            }
        }

        public UInt16 UdpPort
        {
            get { return udpPort; }
            set
            {
                if (udpPort != value)
                {
                    udpPort = value;
                    isDirty = true;
                }
            }
        }

        public String UdpBindAddress
        {
            get { return udpBindAddress; }
            set
            {
                if (udpBindAddress != value)
                {
                    udpBindAddress = value;
                    isDirty = true;
                }
            }
        }

        public bool TcpEnabled
        {
            get { return tcpEnabled; }
            set
            {
                if (tcpEnabled != value)
                {
                    tcpEnabled = value;
                    isDirty = true;
                }
            }
        }

        public UInt16 TcpPort
        {
            get { return tcpPort; }
            set
            {
                if (tcpPort != value)
                {
                    tcpPort = value;
                    isDirty = true;
                }
            }
        }

        public String TcpBindAddress
        {
            get { return tcpBindAddress; }
            set
            {
                if (tcpBindAddress != value)
                {
                    tcpBindAddress = value;
                    isDirty = true;
                }
            }
        }

        public UInt16 TcpIdleTimeout
        {
            get { return tcpIdleTimeout; }
            set
            {
                if (tcpIdleTimeout != value)
                {
                    tcpIdleTimeout = value;
                    isDirty = true;
                }
            }
        }

        public TcpSyslogMessageDelimiters TcpMessageDelimiter
        {
            get { return tcpMessageDelimiter; }
            set
            {
                if (tcpMessageDelimiter != value)
                {
                    tcpMessageDelimiter = value;
                    isDirty = true;
                }
            }
        }

        public bool SaveAll
        {
            get { return saveAll; }
            set
            {
                if (saveAll != value)
                {
                    saveAll = value;
                    isDirty = true;
                }
            }
        }

        public UInt32 DefaultConsolidationCfgId
        {
            get { return defaultConsolidationCfgId; }
            set
            {
                if (defaultConsolidationCfgId != value)
                {
                    defaultConsolidationCfgId = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// The getter resolves the stored id through TemplatesDat on each read. The setter stores 0
        /// for null, and for a template whose BaseCfg.Type is SyslogConsolidation it stores its Id.
        /// Any other template is ignored and the previous id stays. It writes through
        /// DefaultConsolidationCfgId, so the dirty flag is handled there.
        /// </summary>
        public TemplateCfg DefaultConsolidationCfg
        {
            get { return dats.TemplatesDat.GetItem(defaultConsolidationCfgId); }
            set
            {
                if (value == null)
                {
                    DefaultConsolidationCfgId = 0;
                }
                else if (value.BaseCfg.Type == TemplateTypes.SyslogConsolidation)
                {
                    DefaultConsolidationCfgId = value.Id;
                }
            }
        }

        public bool DnsLookup
        {
            get { return dnsLookup; }
            set
            {
                if (dnsLookup != value)
                {
                    dnsLookup = value;
                    isDirty = true;
                }
            }
        }

        public string UdpSyslogToString(bool isRunning)
        {
            if (isRunning)
            {
                if (String.IsNullOrEmpty(UdpBindAddress))
                {
                    return String.Format("Listening on UDP port {0}", UdpPort);
                }
                else
                {
                    return String.Format("Listening on {0} UDP port {1}", UdpBindAddress, UdpPort);
                }
            }
            else
            {
                if (udpEnabled)
                {
                    return "UDP Syslog server stopped.";
                }
                return "UDP Syslog server disabled.";
            }
        }

        /// <summary>
        /// Mirrors UdpSyslogToString for the TCP listener, using TcpBindAddress, TcpPort and
        /// tcpEnabled.
        /// </summary>
        public string TcpSyslogToString(bool isRunning)
        {
            if (isRunning)
            {
                if (String.IsNullOrEmpty(TcpBindAddress))
                {
                    return String.Format("Listening on TCP port {0}", TcpPort);
                }
                else
                {
                    return String.Format("Listening on {0} TCP port {1}", TcpBindAddress, TcpPort);
                }
            }
            else
            {
                if (tcpEnabled)
                {
                    return "TCP Syslog server stopped.";
                }
                return "TCP Syslog server disabled.";
            }
        }

        /// <summary>
        /// Reads the fields in exactly the order SerializeOut writes them, under synchObject, so a
        /// reader cannot see a half-loaded set.
        /// </summary>
        protected override void SerializeIn(BinaryReader br)
        {
            lock (synchObject)
            {
                udpEnabled = br.ReadBoolean();
                udpPort = br.ReadUInt16();
                udpBindAddress = br.ReadString();
                tcpEnabled = br.ReadBoolean();
                tcpPort = br.ReadUInt16();
                tcpBindAddress = br.ReadString();
                tcpIdleTimeout = br.ReadUInt16();
                tcpMessageDelimiter = (TcpSyslogMessageDelimiters)br.ReadByte();
                saveAll = br.ReadBoolean();
                defaultConsolidationCfgId = br.ReadUInt32();

                // Only an exact match with version 2 reads the extra byte. A version 1 record ends
                // after the template id, so dnsLookup falls back to true, the same as the field's
                // initial value.
                if (version == VERSION_2)
                {
                    dnsLookup = br.ReadBoolean();
                }
                else
                {
                    dnsLookup = true;
                }
            }
        }

        protected override void SerializeOut(BinaryWriter bw)
        {
            lock (synchObject)
            {
                bw.Write(udpEnabled);
                bw.Write(udpPort);

                // BinaryWriter.Write(string) throws on null, so a null address is replaced by an
                // empty string. This also changes the field itself, which UdpSyslogToString then
                // treats as having no address.
                if (udpBindAddress == null)
                {
                    udpBindAddress = String.Empty;
                }

                bw.Write(udpBindAddress);
                bw.Write(tcpEnabled);
                bw.Write(tcpPort);

                // Same null guard as for the UDP address, for the same reason.
                if (tcpBindAddress == null)
                {
                    tcpBindAddress = String.Empty;
                }

                bw.Write(tcpBindAddress);
                bw.Write(tcpIdleTimeout);
                bw.Write((byte)tcpMessageDelimiter);
                bw.Write(saveAll);
                bw.Write(defaultConsolidationCfgId);
                // Always written, so the record matches the VERSION_2 read path in SerializeIn.
                bw.Write(dnsLookup);
            }
        }

        /// <summary>
        /// Runs only when no template id is set. It looks up the template named "Syslog
        /// Consolidation" and adopts its Id only if it exists and its type is SyslogConsolidation;
        /// otherwise the id stays 0. It assigns the field directly rather than the property, so
        /// isDirty is not changed here.
        /// </summary>
        protected override void InitializeAndSave()
        {
            if (defaultConsolidationCfgId == 0)
            {
                TemplateCfg syslogTemplate = dats.TemplatesDat.GetItem("Syslog Consolidation");

                if (syslogTemplate != null && syslogTemplate.BaseCfg.Type == TemplateTypes.SyslogConsolidation)
                {
                    defaultConsolidationCfgId = syslogTemplate.Id;
                }
            }
        }
    }
}
