/*
 * Maps each action kind to its settings control and its configuration object. CreateCfgCtrl builds
 * a control, calls SetDpi on it and returns it. Three CreateCfg overloads build a configuration by
 * copying an existing one, from defaults, or by reading from a BinaryReader, and any kind they do
 * not handle throws NotImplementedException. Two more overloads convert configuration objects from
 * legacy namespaces by trying casts one after another, and they return null when nothing matches.
 */
using ServerManager.Lib.Actions.Database;
using ServerManager.Lib.Actions.Email;
using ServerManager.Lib.Actions.EventLogEntry;
using ServerManager.Lib.Actions.File;
using ServerManager.Lib.Actions.ManageProcess;
using ServerManager.Lib.Actions.ManageService;
using ServerManager.Lib.Actions.MessageBox;
using ServerManager.Lib.Actions.Sms;
using ServerManager.Lib.Actions.SnmpTrap;
using ServerManager.Lib.Actions.Sound;
using ServerManager.Lib.Actions.Syslog;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using System;
using System.IO;

namespace ServerManager.Lib.Actions
{
	public static class ActionFactory
	{
		//
		//Create a new configuration ctrl for a particular action type
		//
		public static BaseActionCfgCtrl CreateCfgCtrl(ActionTypes type)
		{
			// Stays null until a case below assigns it. An unhandled type never gets past the
			// default case.
			BaseActionCfgCtrl ctrl = null;
			switch (type) {
				case ActionTypes.Email:
					ctrl = new EmailCfgCtrl();
					break;
				case ActionTypes.EventLog:
					ctrl = new EventLogEntryCfgCtrl();
					break;
				case ActionTypes.File:
					ctrl = new FileCfgCtrl();
					break;
				case ActionTypes.MessageBox:
					ctrl = new MessageBoxCfgCtrl();
					break;
				case ActionTypes.SMS:
					ctrl = new SmsCfgCtrl();
					break;
				case ActionTypes.SnmpTrap:
					ctrl = new SnmpTrapCfgCtrl();
					break;
				case ActionTypes.Sound:
					ctrl = new SoundCfgCtrl();
					break;
				case ActionTypes.ManageProcess:
					ctrl = new ManageProcessCfgCtrl();
					break;
				case ActionTypes.ManageService:
					ctrl = new ManageServiceCfgCtrl();
					break;
				case ActionTypes.Syslog:
					ctrl = new SyslogCfgCtrl();
					break;
				case ActionTypes.Database:
					ctrl = new DatabaseCfgCtrl();
					break;
				default:
					throw new NotImplementedException();
			}
			if (ctrl == null)
				throw new NotImplementedException();
			// Every control gets SetDpi before it is returned, so callers receive it already
			// scaled.
			ctrl.SetDpi();
			return ctrl;
		}
		
		//
		//Create a new configuration for a particular action type
		//
		public static BaseActionCfg CreateCfg(ActionCfg targetCfg, ActionCfg srcCfg, bool copy)
		{
			// The switch uses srcCfg.Type, not targetCfg. srcCfg.BaseCfg must really be the
			// matching class, or the cast throws InvalidCastException. For example, a source whose
			// Type is Email must hold an EmailCfg.
			switch (srcCfg.Type) {
				case ActionTypes.Email:
					// The new configuration is attached to targetCfg, while its settings come from
					// the source's BaseCfg. The copy flag is passed on unchanged.
					return new EmailCfg(targetCfg, (EmailCfg)srcCfg.BaseCfg, copy);
				case ActionTypes.EventLog:
					return new EventLogEntryCfg(targetCfg, (EventLogEntryCfg)srcCfg.BaseCfg, copy);
				case ActionTypes.File:
					return new FileCfg(targetCfg, (FileCfg)srcCfg.BaseCfg, copy);
				case ActionTypes.MessageBox:
					return new MessageBoxCfg(targetCfg, (MessageBoxCfg)srcCfg.BaseCfg, copy);
				case ActionTypes.SMS:
					return new SmsCfg(targetCfg, (SmsCfg)srcCfg.BaseCfg, copy);
				case ActionTypes.SnmpTrap:
					return new SnmpTrapCfg(targetCfg, (SnmpTrapCfg)srcCfg.BaseCfg, copy);
				case ActionTypes.Sound:
					return new SoundCfg(targetCfg, (SoundCfg)srcCfg.BaseCfg, copy);
				case ActionTypes.ManageProcess:
					return new ManageProcessCfg(targetCfg, (ManageProcessCfg)srcCfg.BaseCfg, copy);
				case ActionTypes.ManageService:
					return new ManageServiceCfg(targetCfg, (ManageServiceCfg)srcCfg.BaseCfg, copy);
				case ActionTypes.Syslog:
					return new SyslogCfg(targetCfg, (SyslogCfg)srcCfg.BaseCfg, copy);
				case ActionTypes.Database:
					return new DatabaseCfg(targetCfg, (DatabaseCfg)srcCfg.BaseCfg, copy);
				default:
					throw new NotImplementedException();
			}
		}

		///
		/// <summary>
		/// <para>
		/// Creates a new action configuration for a particular action type.</para>
		///
		/// <example>
		/// <para>
		/// Example of how to use this method:</para>
		/// <code>
		/// ActionCfg actionCfg = ...;
		/// ActionTypes actionType = ActionTypes.EventLog;
		/// ActionFactory.CreateCfg(actionCfg, actionType);
		/// </code>
		/// </example>
		/// </summary>
		///
		public static BaseActionCfg CreateCfg(ActionCfg cfg, ActionTypes type)
		{
			// Each branch calls the single-argument constructor of that kind with the owning
			// ActionCfg.
			switch (type) {
				case ActionTypes.Email:
					return new EmailCfg(cfg);
				case ActionTypes.EventLog:
					return new EventLogEntryCfg(cfg);
				case ActionTypes.File:
					return new FileCfg(cfg);
				case ActionTypes.MessageBox:
					return new MessageBoxCfg(cfg);
				case ActionTypes.SMS:
					return new SmsCfg(cfg);
				case ActionTypes.SnmpTrap:
					return new SnmpTrapCfg(cfg);
				case ActionTypes.Sound:
					return new SoundCfg(cfg);
				case ActionTypes.ManageProcess:
					return new ManageProcessCfg(cfg);
				case ActionTypes.ManageService:
					return new ManageServiceCfg(cfg);
				case ActionTypes.Syslog:
					return new SyslogCfg(cfg);
				case ActionTypes.Database:
					return new DatabaseCfg(cfg);
				default:
					throw new NotImplementedException();
			}
		}
		
		///
		/// <summary>
		/// <para>
		/// Creates a new action configuration for a particular action type from a binary reader</para>
		///
		/// <example>
		/// <para>
		/// Example of how to use this method:</para>
		/// <code>
		/// ActionTypes actionType = ActionTypes.EventLog;
		/// BinaryReader br = ...;
		/// ActionFactory.CreateCfg(cfg, actionType, br);
		/// </code>
		/// </example>
		/// </summary>
		///
		public static BaseActionCfg CreateCfg(ActionCfg cfg, ActionTypes type, BinaryReader br)
		{
			// The type is not read here, so the caller must already have read it and left the
			// reader positioned at the kind-specific data. Each constructor then reads that data
			// from br, so a wrong type leaves the stream misread for everything after it.
			switch (type) {
				case ActionTypes.Email:
					return new EmailCfg(cfg, br);
				case ActionTypes.EventLog:
					return new EventLogEntryCfg(cfg, br);
				case ActionTypes.File:
					return new FileCfg(cfg, br);
				case ActionTypes.MessageBox:
					return new MessageBoxCfg(cfg, br);
				case ActionTypes.SMS:
					return new SmsCfg(cfg, br);
				case ActionTypes.SnmpTrap:
					return new SnmpTrapCfg(cfg, br);
				case ActionTypes.Sound:
					return new SoundCfg(cfg, br);
				case ActionTypes.ManageProcess:
					return new ManageProcessCfg(cfg, br);
				case ActionTypes.ManageService:
					return new ManageServiceCfg(cfg, br);
				case ActionTypes.Syslog:
					return new SyslogCfg(cfg, br);
				case ActionTypes.Database:
					return new DatabaseCfg(cfg, br);
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Tries each legacy class in turn with an "as" cast, and the first cast that succeeds
		/// decides the result. Two legacy kinds are renamed along the way: StartProcessCfg becomes
		/// ManageProcessCfg and TrayPopupCfg becomes MessageBoxCfg. MessageBox and Sound also
		/// receive hostsDat and hostGroupCfg; ManageProcess receives only hostsDat.
		/// </summary>
		public static BaseActionCfg CreateCfg(HostsDat hostsDat, HostGroupCfg hostGroupCfg, ActionCfg actionCfg, SM.Actions.BaseActionCfg legacyCfg)
		{
			SM.Actions.Email.EmailCfg email = legacyCfg as SM.Actions.Email.EmailCfg;
			if (email != null)
				return new ServerManager.Lib.Actions.Email.EmailCfg(actionCfg, email);

			SM.Actions.EventLogEntry.EventLogEntryCfg eventLogEntry = legacyCfg as SM.Actions.EventLogEntry.EventLogEntryCfg;
			if (eventLogEntry != null)
				return new ServerManager.Lib.Actions.EventLogEntry.EventLogEntryCfg(actionCfg, eventLogEntry);

			SM.Actions.MessageBox.MessageBoxCfg messageBox = legacyCfg as SM.Actions.MessageBox.MessageBoxCfg;
			if (messageBox != null)
				return new ServerManager.Lib.Actions.MessageBox.MessageBoxCfg(hostsDat, hostGroupCfg, actionCfg, messageBox);

			SM.Actions.Sms.SmsCfg sms = legacyCfg as SM.Actions.Sms.SmsCfg;
			if (sms != null)
				return new ServerManager.Lib.Actions.Sms.SmsCfg(actionCfg, sms);

			SM.Actions.SnmpTrap.SnmpTrapCfg snmpTrap = legacyCfg as SM.Actions.SnmpTrap.SnmpTrapCfg;
			if (snmpTrap != null)
				return new ServerManager.Lib.Actions.SnmpTrap.SnmpTrapCfg(actionCfg, snmpTrap);

			SM.Actions.Sound.SoundCfg sound = legacyCfg as SM.Actions.Sound.SoundCfg;
			if (sound != null)
				return new ServerManager.Lib.Actions.Sound.SoundCfg(hostsDat, hostGroupCfg, actionCfg, sound);

			SM.Actions.StartProcess.StartProcessCfg startProcess = legacyCfg as SM.Actions.StartProcess.StartProcessCfg;
			if (startProcess != null)
				return new ServerManager.Lib.Actions.ManageProcess.ManageProcessCfg(hostsDat, actionCfg, startProcess);

			SM.Actions.Syslog.SyslogCfg syslog = legacyCfg as SM.Actions.Syslog.SyslogCfg;
			if (syslog != null)
				return new ServerManager.Lib.Actions.Syslog.SyslogCfg(actionCfg, syslog);
				
			// A legacy tray popup becomes a MessageBoxCfg, so after conversion it has no separate
			// action kind.
			SM.Actions.TrayPopup.TrayPopupCfg trayPopup = legacyCfg as SM.Actions.TrayPopup.TrayPopupCfg;
			if (trayPopup != null)
				return new ServerManager.Lib.Actions.MessageBox.MessageBoxCfg(hostsDat, hostGroupCfg, actionCfg, trayPopup);
				
			SM.Actions.File.FileCfg file = legacyCfg as SM.Actions.File.FileCfg;
			if(file != null)
				return new ServerManager.Lib.Actions.File.FileCfg(actionCfg, file);
				
			// The database legacy class comes from a different legacy namespace than the other
			// kinds tried here.
			SM.LogManager.Lib.Actions.Database.DatabaseCfg db = legacyCfg as SM.LogManager.Lib.Actions.Database.DatabaseCfg;
			if(db != null)
				return new ServerManager.Lib.Actions.Database.DatabaseCfg(actionCfg, db);
				
			// A legacy object of any other class ends up here, so callers must handle null.
			return null;
		}

		/// <summary>
		/// Works like the previous overload but takes the other legacy base type and passes
		/// createRecoveryActionCfg to each constructor. It has no File or Database branch, so
		/// legacy objects of those kinds return null.
		/// </summary>
		public static BaseActionCfg CreateCfg(HostsDat hostsDat, HostGroupCfg hostGroupCfg, ActionCfg actionCfg, SM.ISM.Lib.Actions.BaseISMActionCfg legacyCfg, bool createRecoveryActionCfg)
		{
			SM.ISM.Lib.Actions.Email.EmailCfg email = legacyCfg as SM.ISM.Lib.Actions.Email.EmailCfg;
			if (email != null)
				return new ServerManager.Lib.Actions.Email.EmailCfg(actionCfg, email, createRecoveryActionCfg);

			SM.ISM.Lib.Actions.EventLogEntry.EventLogEntryCfg eventLogEntry = legacyCfg as SM.ISM.Lib.Actions.EventLogEntry.EventLogEntryCfg;
			if (eventLogEntry != null)
				return new ServerManager.Lib.Actions.EventLogEntry.EventLogEntryCfg(actionCfg, eventLogEntry, createRecoveryActionCfg);

			SM.ISM.Lib.Actions.MessageBox.MessageBoxCfg messageBox = legacyCfg as SM.ISM.Lib.Actions.MessageBox.MessageBoxCfg;
			if (messageBox != null)
				return new ServerManager.Lib.Actions.MessageBox.MessageBoxCfg(hostsDat, hostGroupCfg, actionCfg, messageBox, createRecoveryActionCfg);

			SM.ISM.Lib.Actions.Sms.SmsCfg sms = legacyCfg as SM.ISM.Lib.Actions.Sms.SmsCfg;
			if (sms != null)
				return new ServerManager.Lib.Actions.Sms.SmsCfg(actionCfg, sms, createRecoveryActionCfg);

			SM.ISM.Lib.Actions.SnmpTrap.SnmpTrapCfg snmpTrap = legacyCfg as SM.ISM.Lib.Actions.SnmpTrap.SnmpTrapCfg;
			if (snmpTrap != null)
				return new ServerManager.Lib.Actions.SnmpTrap.SnmpTrapCfg(actionCfg, snmpTrap, createRecoveryActionCfg);

			SM.ISM.Lib.Actions.Sound.SoundCfg sound = legacyCfg as SM.ISM.Lib.Actions.Sound.SoundCfg;
			if (sound != null)
				return new ServerManager.Lib.Actions.Sound.SoundCfg(hostsDat, hostGroupCfg, actionCfg, sound, createRecoveryActionCfg);

			SM.ISM.Lib.Actions.StartProcess.StartProcessCfg startProcess = legacyCfg as SM.ISM.Lib.Actions.StartProcess.StartProcessCfg;
			if (startProcess != null)
				return new ServerManager.Lib.Actions.ManageProcess.ManageProcessCfg(hostsDat, actionCfg, startProcess, createRecoveryActionCfg);

			SM.ISM.Lib.Actions.Syslog.SyslogCfg syslog = legacyCfg as SM.ISM.Lib.Actions.Syslog.SyslogCfg;
			if (syslog != null)
				return new ServerManager.Lib.Actions.Syslog.SyslogCfg(actionCfg, syslog, createRecoveryActionCfg);
				
			// Tray popups again become a MessageBoxCfg, this time with the recovery flag passed
			// along.
			SM.ISM.Lib.Actions.TrayPopup.TrayPopupCfg trayPopup = legacyCfg as SM.ISM.Lib.Actions.TrayPopup.TrayPopupCfg;
			if (trayPopup != null)
				return new ServerManager.Lib.Actions.MessageBox.MessageBoxCfg(hostsDat, hostGroupCfg, actionCfg, trayPopup, createRecoveryActionCfg);
				
			// Null means no legacy class above matched the object.
			return null;
		}
	}
}
