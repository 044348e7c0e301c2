/*
 * Turns a stored action type name into an action configuration object. GetActionCfgType maps the
 * name to a configuration class, and CreateCfgInstance builds that class by reflection, handing it
 * the id, version and reader so the new object reads its own record from the stream. A name that
 * matches no entry yields null from both methods. In that case nothing is read from the reader.
 */
using System;
using System.IO;
using SM.Actions;
using SM.Actions.Email;
using SM.Actions.File;
using SM.Actions.EventLogEntry;
using SM.Actions.MessageBox;
using SM.Actions.Sms;
using SM.Actions.Sound;
using SM.Actions.StartProcess;
using SM.Actions.Syslog;
using SM.Actions.TrayPopup;
using SM.Actions.SnmpTrap;

namespace SM.DiskMonitor.Lib.Actions
{
  //==============================================================================
  /// <summary>
  /// DMActionFactory.
  /// </summary>
  public class DMActionFactory : IActionFactory
  {
    #region IActionFactory Interface Support
    /// <summary>
    /// Create the ActionCfg instance given the specified strType and
    /// BinaryReader.
    /// </summary>
    public SM.Actions.BaseActionCfg CreateCfgInstance(uint id, string strType, byte version, BinaryReader br)
    {
      Type type = GetActionCfgType(strType);
      if (type != null)
      {
        // Activator looks for a public constructor taking (uint, byte, BinaryReader) on the chosen
        // type and throws if none fits; that constructor is what advances br past the record.
        return (BaseActionCfg) Activator.CreateInstance(type,
          new object[] { id, version, br });
      }
      // Unknown type names return null without touching br, so the caller must deal with both the
      // null and the unread record body.
      return null;
    }

    /// <summary>
    /// Get the type of ActionCfg given a string itemType.
    /// </summary>
    public Type GetActionCfgType(string item)
    {
      // Every comparison is exact and case-sensitive except the SMS entry: "sms (clickatell)"
      // matches SmsCfg through the case-insensitive Compare, while "sms" does not, because the
      // short form must be exactly "SMS".
      if (item == "Email")
        return typeof(EmailCfg);
      else if (item == "File")
        return typeof(FileCfg);
      else if (item == "Message Box")
        return typeof(MessageBoxCfg);
      else if (item == "Sound")
        return typeof(SoundCfg);
      else if (item == "Syslog")
        return typeof (SyslogCfg);
      else if (item == "Tray Popup")
        return typeof (TrayPopupCfg);
      else if (string.Compare(item, "SMS (ClickaTell)",true) == 0 || item == "SMS")
        return typeof (SmsCfg);
      else if (item == "Start Process")
        return typeof (StartProcessCfg);
      else if (item == "Event Log Entry")
        return typeof(EventLogEntryCfg);
      else if (item == "SNMP Trap")
        return typeof(SnmpTrapCfg);
      return null;
    }
    #endregion IActionFactory Interface Support

  }
}
