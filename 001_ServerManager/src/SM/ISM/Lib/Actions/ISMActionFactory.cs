using System;
using System.IO;
using SM.Actions;

namespace SM.ISM.Lib.Actions
{
	/// <summary>
	/// Builds the actions of Internet Server Monitor from their stored type names.
	/// </summary>
	public class ISMActionFactory : IActionFactory
	{
		/// <summary>
		/// An unknown type name gives null, and nothing of the action's data is read.
		/// </summary>
		public BaseActionCfg CreateCfgInstance(uint id, string type, byte version, BinaryReader br)
		{
			Type cfgType = GetActionCfgType(type);
			if (cfgType != null)
				return (BaseActionCfg)Activator.CreateInstance(cfgType, new object[] { id, version, br });
			return null;
		}

		public Type GetActionCfgType(string type)
		{
			switch (type)
			{
				case Email.EmailCfg.EMAIL: return typeof(Email.EmailCfg);
				case EventLogEntry.EventLogEntryCfg.EVENT_LOG_ENTRY: return typeof(EventLogEntry.EventLogEntryCfg);
				case MessageBox.MessageBoxCfg.MESSAGE_BOX: return typeof(MessageBox.MessageBoxCfg);
				case Sms.SmsCfg.SMS: return typeof(Sms.SmsCfg);
				case SnmpTrap.SnmpTrapCfg.SNMP_TRAP: return typeof(SnmpTrap.SnmpTrapCfg);
				case Sound.SoundCfg.SOUND: return typeof(Sound.SoundCfg);
				case StartProcess.StartProcessCfg.START_PROCESS: return typeof(StartProcess.StartProcessCfg);
				case Syslog.SyslogCfg.SYSLOG: return typeof(Syslog.SyslogCfg);
				case TrayPopup.TrayPopupCfg.TRAY_POPUP: return typeof(TrayPopup.TrayPopupCfg);
			}
			return null;
		}
	}
}
