using System;
using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Odbc;
using SM.ISM.Lib.Monitors9.Odbc;

namespace ServerManager.Lib.Templates.ServerMonitors.Odbc
{
    /// <summary>
    /// Template that opens an ODBC connection and, when SqlCommand is set, runs it. The connection
    /// string can hold credentials, so it is stored encrypted.
    /// </summary>
    [Serializable]
    public class OdbcTemplateCfg : BaseServerMonitorTemplateCfg
    {
        private const byte VERSION_1 = 1;

        string connectionString;
        int connectionTimeout;
        int commandTimeout;
        string sqlCommand;

        public OdbcTemplateCfg(TemplateCfg templateCfg)
            : base(templateCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public OdbcTemplateCfg(TemplateCfg templateCfg, OdbcTemplateCfg cfg)
            : base(templateCfg, cfg)
        {
            connectionString = cfg.connectionString;
            connectionTimeout = cfg.connectionTimeout;
            commandTimeout = cfg.commandTimeout;
            sqlCommand = cfg.sqlCommand;
        }

        public OdbcTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
            : base(templateCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0) throw new Exception("OdbcTemplateCfg: Invalid version");

            connectionString = CryptographyHelper.Decrypt(br.ReadString());
            connectionTimeout = br.ReadInt32();
            commandTimeout = br.ReadInt32();
            sqlCommand = br.ReadString();
        }

        /// <summary>
        /// The older setting named a DSN and its credentials; they become the connection string.
        /// </summary>
        public OdbcTemplateCfg(TemplateCfg templateCfg, OdbcCfg legacyCfg, TemplatesDat templatesDat, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> triggerActionMappings, Dictionary<uint, ActionCfg> recoveryActionMappings)
            : base(templateCfg, legacyCfg, schedulesDat, scheduleGroupCfg, triggerActionMappings, recoveryActionMappings)
        {
            connectionString = String.Format("DSN={0};UID={1};PWD={2}", legacyCfg.Dsn, legacyCfg.UserName, legacyCfg.Password);
            connectionTimeout = legacyCfg.ConnectionTimeout;
            commandTimeout = legacyCfg.CommandTimeout;
            sqlCommand = legacyCfg.SqlCommand;
        }

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            connectionString = String.Empty;
            connectionTimeout = 15;
            commandTimeout = 30;
            sqlCommand = String.Empty;
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.Odbc; }
        }

        public override ITemplateDefinition Definition
        {
            get { return new OdbcDefinition(); }
        }

        public string ConnectionString
        {
            get { return connectionString; }
            set { if (connectionString != value) { connectionString = value; isDirty = true; } }
        }

        /// <summary>
        /// Seconds to wait for the connection.
        /// </summary>
        public int ConnectionTimeout
        {
            get { return connectionTimeout; }
            set { if (connectionTimeout != value) { connectionTimeout = value; isDirty = true; } }
        }

        /// <summary>
        /// Seconds to wait for SqlCommand.
        /// </summary>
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
            return new OdbcTemplateCfgCtrl();
        }

        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return new OdbcMonitor(hostCfg, templateCfg, startDateTime, observer);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);
            bw.Write(CryptographyHelper.Encrypt(connectionString));
            bw.Write(connectionTimeout);
            bw.Write(commandTimeout);
            bw.Write(sqlCommand);

            isNew = false;
            isDirty = false;
        }

        public override void ValidateMonitor()
        {
            if (String.IsNullOrEmpty(connectionString))
                throw new Exception("Please specify a connection string.");
            if (connectionTimeout < 0)
                throw new Exception("The connection timeout cannot be negative.");
            if (commandTimeout < 0)
                throw new Exception("The command timeout cannot be negative.");
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;

            OdbcTemplateCfg cfg = obj as OdbcTemplateCfg;
            return cfg != null && connectionString == cfg.connectionString && connectionTimeout == cfg.connectionTimeout
                && commandTimeout == cfg.commandTimeout && sqlCommand == cfg.sqlCommand;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
