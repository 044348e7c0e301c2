using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.SqlServer;

namespace ServerManager.Lib.Templates.ServerMonitors.SqlServer
{
    /// <summary>
    /// Template that connects to a SQL Server instance on the host and, when SqlCommand is set, runs it. Credentials are stored encrypted.
    /// </summary>
    [Serializable]
    public class SqlServerTemplateCfg : BaseServerMonitorTemplateCfg
    {
        private const byte VERSION_1 = 1;

        string instance;
        string database;
        bool integratedSecurity;
        string userName;
        string password;
        int connectionTimeout;
        int commandTimeout;
        bool encrypt;
        string sqlCommand;

        public SqlServerTemplateCfg(TemplateCfg templateCfg)
            : base(templateCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public SqlServerTemplateCfg(TemplateCfg templateCfg, SqlServerTemplateCfg cfg)
            : base(templateCfg, cfg)
        {
            instance = cfg.instance;
            database = cfg.database;
            integratedSecurity = cfg.integratedSecurity;
            userName = cfg.userName;
            password = cfg.password;
            connectionTimeout = cfg.connectionTimeout;
            commandTimeout = cfg.commandTimeout;
            encrypt = cfg.encrypt;
            sqlCommand = cfg.sqlCommand;
        }

        /// <summary>
        /// Reads the fields in the order SerializeOut writes them.
        /// </summary>
        public SqlServerTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
            : base(templateCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0) throw new Exception("SqlServerTemplateCfg: Invalid version");

            instance = br.ReadString();
            database = br.ReadString();
            integratedSecurity = br.ReadBoolean();
            userName = CryptographyHelper.Decrypt(br.ReadString());
            password = CryptographyHelper.Decrypt(br.ReadString());
            connectionTimeout = br.ReadInt32();
            commandTimeout = br.ReadInt32();
            encrypt = br.ReadBoolean();
            sqlCommand = br.ReadString();
        }

        /// <summary>
        /// The older SQL Server monitor kept its database, credentials, timeouts and command.
        /// </summary>
        public SqlServerTemplateCfg(TemplateCfg templateCfg, SM.ISM.Lib.Monitors9.SqlServer.SqlServerCfg legacyCfg, TemplatesDat templatesDat, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> triggerActionMappings, Dictionary<uint, ActionCfg> recoveryActionMappings)
            : base(templateCfg, legacyCfg, schedulesDat, scheduleGroupCfg, triggerActionMappings, recoveryActionMappings)
        {
            instance = String.Empty;
            database = legacyCfg.Database;
            integratedSecurity = legacyCfg.IntegratedSecurity;
            userName = legacyCfg.UserName;
            password = legacyCfg.Password;
            connectionTimeout = legacyCfg.ConnectionTimeout;
            commandTimeout = legacyCfg.CommandTimeout;
            encrypt = false;
            sqlCommand = legacyCfg.SqlCommand;
        }

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            instance = String.Empty;
            database = String.Empty;
            integratedSecurity = true;
            userName = String.Empty;
            password = String.Empty;
            connectionTimeout = 15;
            commandTimeout = 30;
            encrypt = false;
            sqlCommand = String.Empty;
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.SqlServer; }
        }

        public override ITemplateDefinition Definition
        {
            get { return new SqlServerDefinition(); }
        }

        /// <summary>
        /// The instance name; empty for the default instance.
        /// </summary>
        public string Instance
        {
            get { return instance; }
            set { if (instance != value) { instance = value; isDirty = true; } }
        }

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

        public int ConnectionTimeout
        {
            get { return connectionTimeout; }
            set { if (connectionTimeout != value) { connectionTimeout = value; isDirty = true; } }
        }

        public int CommandTimeout
        {
            get { return commandTimeout; }
            set { if (commandTimeout != value) { commandTimeout = value; isDirty = true; } }
        }

        public bool Encrypt
        {
            get { return encrypt; }
            set { if (encrypt != value) { encrypt = value; isDirty = true; } }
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
            return new SqlServerTemplateCfgCtrl();
        }

        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return new SqlServerMonitor(hostCfg, templateCfg, startDateTime, observer);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);
            bw.Write(instance);
            bw.Write(database);
            bw.Write(integratedSecurity);
            bw.Write(CryptographyHelper.Encrypt(userName));
            bw.Write(CryptographyHelper.Encrypt(password));
            bw.Write(connectionTimeout);
            bw.Write(commandTimeout);
            bw.Write(encrypt);
            bw.Write(sqlCommand);

            isNew = false;
            isDirty = false;
        }

        public override void ValidateMonitor()
        {
            if (!integratedSecurity && String.IsNullOrEmpty(userName))
                throw new Exception("Please specify a username.");
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;

            SqlServerTemplateCfg cfg = obj as SqlServerTemplateCfg;
            return cfg != null
                && instance == cfg.instance
                && database == cfg.database
                && integratedSecurity == cfg.integratedSecurity
                && userName == cfg.userName
                && password == cfg.password
                && connectionTimeout == cfg.connectionTimeout
                && commandTimeout == cfg.commandTimeout
                && encrypt == cfg.encrypt
                && sqlCommand == cfg.sqlCommand;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Name and description for the SQL Server Monitor type; Type must match SqlServerTemplateCfg.Type.
    /// </summary>
    public class SqlServerDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        public override string Name
        {
            get { return "SQL Server Monitor"; }
        }

        public string Description
        {
            get { return "Verify a SQL Server database accepts connections and runs a command."; }
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.SqlServer; }
        }
    }
}
