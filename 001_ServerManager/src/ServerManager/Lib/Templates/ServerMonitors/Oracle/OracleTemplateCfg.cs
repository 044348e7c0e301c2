using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Oracle;
using ServerManager.Lib.Data.Oracle;

namespace ServerManager.Lib.Templates.ServerMonitors.Oracle
{
    /// <summary>
    /// Template that connects to an Oracle database (EZCONNECT on the host, or a TNS name) and, when SqlCommand is set, runs it. Credentials are stored encrypted.
    /// </summary>
    [Serializable]
    public class OracleTemplateCfg : BaseServerMonitorTemplateCfg
    {
        private const byte VERSION_1 = 1;

        ConnectionTypes connectionType;
        string database;
        bool integratedSecurity;
        string userName;
        string password;
        int commandTimeout;
        string sqlCommand;

        public OracleTemplateCfg(TemplateCfg templateCfg)
            : base(templateCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public OracleTemplateCfg(TemplateCfg templateCfg, OracleTemplateCfg cfg)
            : base(templateCfg, cfg)
        {
            connectionType = cfg.connectionType;
            database = cfg.database;
            integratedSecurity = cfg.integratedSecurity;
            userName = cfg.userName;
            password = cfg.password;
            commandTimeout = cfg.commandTimeout;
            sqlCommand = cfg.sqlCommand;
        }

        /// <summary>
        /// Reads the fields in the order SerializeOut writes them.
        /// </summary>
        public OracleTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
            : base(templateCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0) throw new Exception("OracleTemplateCfg: Invalid version");

            connectionType = (ConnectionTypes)br.ReadByte();
            database = br.ReadString();
            integratedSecurity = br.ReadBoolean();
            userName = CryptographyHelper.Decrypt(br.ReadString());
            password = CryptographyHelper.Decrypt(br.ReadString());
            commandTimeout = br.ReadInt32();
            sqlCommand = br.ReadString();
        }

        /// <summary>
        /// The older Oracle monitor kept its database, credentials, command timeout and command.
        /// </summary>
        public OracleTemplateCfg(TemplateCfg templateCfg, SM.ISM.Lib.Monitors9.Oracle.OracleCfg legacyCfg, TemplatesDat templatesDat, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> triggerActionMappings, Dictionary<uint, ActionCfg> recoveryActionMappings)
            : base(templateCfg, legacyCfg, schedulesDat, scheduleGroupCfg, triggerActionMappings, recoveryActionMappings)
        {
            connectionType = ConnectionTypes.EZCONNECT;
            database = legacyCfg.Database;
            integratedSecurity = false;
            userName = legacyCfg.UserName;
            password = legacyCfg.Password;
            commandTimeout = legacyCfg.CommandTimeout;
            sqlCommand = legacyCfg.SqlCommand;
        }

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            connectionType = ConnectionTypes.EZCONNECT;
            database = String.Empty;
            integratedSecurity = false;
            userName = String.Empty;
            password = String.Empty;
            commandTimeout = 30;
            sqlCommand = String.Empty;
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.Oracle; }
        }

        public override ITemplateDefinition Definition
        {
            get { return new OracleDefinition(); }
        }

        public ConnectionTypes ConnectionType
        {
            get { return connectionType; }
            set { if (connectionType != value) { connectionType = value; isDirty = true; } }
        }

        /// <summary>
        /// The service name (EZCONNECT) or the TNS alias.
        /// </summary>
        public string Database
        {
            get { return database; }
            set { if (database != value) { database = value; isDirty = true; } }
        }

        public bool IntegratedSecurity
        {
            get { return integratedSecurity; }
            set { if (integratedSecurity != value) { integratedSecurity = value; isDirty = true; } }
        }

        public string UserName
        {
            get { return userName; }
            set { if (userName != value) { userName = value; isDirty = true; } }
        }

        public string Password
        {
            get { return password; }
            set { if (password != value) { password = value; isDirty = true; } }
        }

        public int CommandTimeout
        {
            get { return commandTimeout; }
            set { if (commandTimeout != value) { commandTimeout = value; isDirty = true; } }
        }

        /// <summary>
        /// The command run after connecting; empty to only connect.
        /// </summary>
        public string SqlCommand
        {
            get { return sqlCommand; }
            set { if (sqlCommand != value) { sqlCommand = value; isDirty = true; } }
        }

        public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
        {
            return new OracleTemplateCfgCtrl();
        }

        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return new OracleMonitor(hostCfg, templateCfg, startDateTime, observer);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);
            bw.Write((byte)connectionType);
            bw.Write(database);
            bw.Write(integratedSecurity);
            bw.Write(CryptographyHelper.Encrypt(userName));
            bw.Write(CryptographyHelper.Encrypt(password));
            bw.Write(commandTimeout);
            bw.Write(sqlCommand);

            isNew = false;
            isDirty = false;
        }

        public override void ValidateMonitor()
        {
            if (connectionType == ConnectionTypes.TNS && String.IsNullOrEmpty(database))
                throw new Exception("Please specify the TNS name.");
            if (!integratedSecurity && String.IsNullOrEmpty(userName))
                throw new Exception("Please specify a username.");
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;

            OracleTemplateCfg cfg = obj as OracleTemplateCfg;
            return cfg != null
                && connectionType == cfg.connectionType
                && database == cfg.database
                && integratedSecurity == cfg.integratedSecurity
                && userName == cfg.userName
                && password == cfg.password
                && commandTimeout == cfg.commandTimeout
                && sqlCommand == cfg.sqlCommand;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Name and description for the Oracle Monitor type; Type must match OracleTemplateCfg.Type.
    /// </summary>
    public class OracleDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        public override string Name
        {
            get { return "Oracle Monitor"; }
        }

        public string Description
        {
            get { return "Verify an Oracle database accepts connections and runs a command."; }
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.Oracle; }
        }
    }
}
