/*
 * Maps an action type label to its configuration class and builds an instance of that class from a
 * binary stream. GetActionCfgType does the label lookup. CreateCfgInstance then calls the matching
 * constructor through reflection, passing the shared action id, version and reader, so every
 * mapped class needs an (id, version, reader) constructor.
 */
#region Using directives

using System;
using System.IO;
using System.Net.Mail;

using SM;
using SM.Actions;
using SM.Schedule;
using SM.Dat;
using SM.Cfg;
using SM.IO;
using SM.Actions.Email;
using SM.Actions.File;
using SM.Actions.MessageBox;
using SM.Actions.Sound;
using SM.Actions.Syslog;
using SM.Actions.TrayPopup;
using SM.Actions.Sms;
using SM.Actions.StartProcess;
using SM.Actions.EventLogEntry;
using SM.Actions.SnmpTrap;
using SM.LogManager.Lib.Actions.Database;

	
#endregion

namespace SM.LogManager.Lib.Actions
{
    public class LMActionFactory : IActionFactory
	{
        /// <summary>
        /// The only label kept as a public constant, so other code can compare against the database
        /// action's label.
        /// </summary>
        public const string DATABASE = "Database";
        public BaseActionCfg CreateCfgInstance(uint id, string strType, byte version, BinaryReader br)
        {
            Type actionCfgType = GetActionCfgType(strType);
            // Activator picks the constructor whose parameters fit (uint, byte, BinaryReader). An
            // unknown label returns null, and no bytes are read from br.
            return (actionCfgType != null) ? (BaseActionCfg)Activator.CreateInstance(actionCfgType, id, version, br) : null;
        }

        public Type GetActionCfgType(string item)
        {
            // Labels are compared with ==, which is exact and case-sensitive. The only exception
            // is the longer SMS label, which String.Compare with ignoreCase matches regardless of
            // case, so "sms (clickatell)" also maps to SmsCfg.
            if (item == "Email") return typeof(EmailCfg);
            else if (item == "File") return typeof(FileCfg);
            else if (item == "Message Box") return typeof(MessageBoxCfg);
            else if (item == "Sound") return typeof(SoundCfg);
            else if (item == DATABASE) return typeof(DatabaseCfg);
            else if (item == "Syslog") return typeof(SyslogCfg);
            else if (item == "Tray Popup") return typeof(TrayPopupCfg);
            //.11.5.0
            else if (String.Compare(item, "SMS (ClickaTell)", true) == 0 || item == "SMS") return typeof(SmsCfg);
            else if (item == "Start Process") return typeof(StartProcessCfg);
            //.8.7
            else if (item == "Event Log Entry") return typeof(EventLogEntryCfg);
            else if (item == "SNMP Trap") return typeof(SnmpTrapCfg);
            // Reached for a null label or any label not listed above. A null label fails every ==
            // test and every String.Compare test.
            return null;
        }
    }
}
