using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Actions.SnmpTrap
{
    /// <summary>
    /// Action that sends an SNMP v2c trap to a trap receiver: host, port and community, the trap's
    /// OID (its snmpTrapOID.0, which also names the one variable) and a message whose tags are
    /// filled from the action data. Written as a version byte, host, port, community, OID and
    /// message.
    /// </summary>
    [Serializable]
    public class SnmpTrapCfg : BaseActionCfg
    {
        private const byte VERSION_1 = 1;

        private string host;
        private ushort port;
        private string community;
        private string oid;
        private string message;

        public SnmpTrapCfg(ActionCfg actionCfg)
            : base(actionCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public SnmpTrapCfg(ActionCfg actionCfg, SnmpTrapCfg cfg, bool copy)
            : base(actionCfg, cfg)
        {
            host = cfg.host;
            port = cfg.port;
            community = cfg.community;
            oid = cfg.oid;
            message = cfg.message;
        }

        public SnmpTrapCfg(ActionCfg actionCfg, BinaryReader br)
            : base(actionCfg)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("SnmpTrapCfg: Invalid version");
            }
            host = br.ReadString();
            port = br.ReadUInt16();
            community = br.ReadString();
            oid = br.ReadString();
            message = br.ReadString();
        }

        /// <summary>
        /// The older products kept only the message (the trap went out through the Windows SNMP
        /// service); the receiver and the OID have to be given.
        /// </summary>
        public SnmpTrapCfg(ActionCfg actionCfg, SM.Actions.SnmpTrap.SnmpTrapCfg legacyCfg)
            : this(actionCfg)
        {
            message = ReplacementTag.ReplaceLegacyTags(legacyCfg.Message);
        }

        /// <summary>
        /// The older monitor product kept an error and an OK message in one action; the recovery
        /// action takes the OK one.
        /// </summary>
        public SnmpTrapCfg(ActionCfg actionCfg, SM.ISM.Lib.Actions.SnmpTrap.SnmpTrapCfg legacyCfg, bool createRecoveryActionCfg)
            : this(actionCfg)
        {
            message = ReplacementTag.ReplaceISMTags(createRecoveryActionCfg ? legacyCfg.OkMessage : legacyCfg.ErrorMessage);
        }

        /// <summary>
        /// Stand-in: on Windows the service registered its SNMP extension agent with the Windows
        /// SNMP service here. Nothing is registered: this action sends its traps itself.
        /// </summary>
        public static void InstallSnmpAgent()
        {
        }

        public override void SetDefaultValues()
        {
            Host = "localhost";
            Port = 162;
            Community = "public";
            Oid = string.Empty;
            Message = ReplacementTag.SHORT_MESSAGE;
        }

        public override ActionTypes Type
        {
            get { return ActionTypes.SnmpTrap; }
        }

        public override string DefaultName
        {
            get { return String.Format("SNMP trap to {0}", host); }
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

        public string Community
        {
            get { return community; }
            set { if (community != value) { community = value; isDirty = true; } }
        }

        public string Oid
        {
            get { return oid; }
            set { if (oid != value) { oid = value; isDirty = true; } }
        }

        public string Message
        {
            get { return message; }
            set { if (message != value) { message = value; isDirty = true; } }
        }

        public override void ValidateConfiguration()
        {
            if (String.IsNullOrEmpty(host))
            {
                throw new Exception("Please specify the trap receiver.");
            }
            if (String.IsNullOrEmpty(oid))
            {
                throw new Exception("Please specify the trap OID.");
            }
            new ObjectIdentifier(oid);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(host ?? String.Empty);
            bw.Write(port);
            bw.Write(community ?? String.Empty);
            bw.Write(oid ?? String.Empty);
            bw.Write(message ?? String.Empty);
            isNew = false;
            isDirty = false;
        }

        public override bool Equals(object obj)
        {
            SnmpTrapCfg cfg = obj as SnmpTrapCfg;
            return cfg != null && cfg.host == host && cfg.port == port && cfg.community == community &&
                cfg.oid == oid && cfg.message == message;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string Test()
        {
            ValidateConfiguration();
            Execute(null, null, null);
            return String.Format("Sent a test trap to {0}:{1}.", host, port);
        }

        public override void Execute(ActionData actionData, object overrideData, IStatus observer)
        {
            try
            {
                ValidateConfiguration();
                string text = actionData != null ? actionData.ReplaceTags(message) : ReplacementTag.ReplaceCommonTags(message);
                IPAddress[] addresses = Dns.GetHostAddresses(host);
                IPAddress address = addresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) ?? addresses[0];
                ObjectIdentifier trapOid = new ObjectIdentifier(oid);
                // sysUpTime counts hundredths of a second.
                uint upTime = (uint)(Environment.TickCount & int.MaxValue) / 10;
                Messenger.SendTrapV2(Messenger.NextRequestId, VersionCode.V2, new IPEndPoint(address, port),
                    new OctetString(community ?? String.Empty), trapOid, upTime,
                    new List<Variable> { new Variable(trapOid, new OctetString(text)) });
                if (observer != null)
                {
                    observer.Status(Priority.Notice, String.Format("Sent SNMP trap to {0}:{1}.  Action: {2}", host, port, actionCfg.Name));
                }
            }
            catch (Exception e)
            {
                if (observer == null)
                {
                    throw;
                }
                observer.Status(Priority.Error, String.Format("Failed to send SNMP trap to {0}:{1}.  Action: {2}  Error: {3}", host, port, actionCfg.Name, e.Message));
            }
        }
    }
}
