/*
 * Byte action kinds, byte units for how often to clear, and two contracts: one lets an owner add,
 * remove and list actions by uint id with each call naming its sender, and the other exposes a
 * tag's item strings.
 */
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Dat;
using SM.Actions;

namespace ServerManager.Lib.Actions
{
  /// <summary>
  /// Numbering starts at 1, so a zero byte, which is the enum's default value, matches no named
  /// action.
  /// </summary>
  public enum ActionTypes : byte
  {
    Email = 1,
    EventLog = 2,
    File = 3,
    MessageBox = 4,
    SMS = 5,
    SnmpTrap = 6,
    Sound = 7,
    ManageProcess = 8,
    ManageService = 9,
    Syslog = 10,
    Database = 11,
  }

  public enum ClearFrequencyUnits : byte
  {
    Minutes,
    Hours,
    Days,
    Weeks,
  }

  public interface IActionsCfgImpl
  {
    void AddAction(object sender, uint id);
    void RemoveAction(object sender, uint id);
    List<ActionCfgItem> GetActionCfgItems(object sender);
  }

  public interface IReplacementTag
  {
    string[] Items { get; }
  }

}
