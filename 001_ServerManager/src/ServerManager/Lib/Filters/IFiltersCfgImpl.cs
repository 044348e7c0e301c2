/*
 * Filter option and filter kind enums, plus a contract for an owner of filter selections: it adds
 * or removes a filter by uint id, lists the current items and hears of selection changes, with
 * each call naming its sender.
 */
using System.Collections.Generic;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Schedules;
using SM;
using ServerManager.Lib.Filters.Complex;

namespace ServerManager.Lib.Filters
{
  /// <summary>
  /// Explicit numbers 0 to 3: Any, All, None, Ignore.
  /// </summary>
  public enum FilterOptionTypes : byte
  {
    Any = 0,
    All = 1,
    None = 2,
    Ignore = 3
  }

  /// <summary>
  /// Implicit numbers 0 to 9; the security-group kind comes last at 9, apart from its user-account
  /// sibling at 3.
  /// </summary>
  public enum FilterTypes : byte
  {
    ActiveDirectory,
    EventLogSimple,
    EventLogComplex,
    EventLogAccountManagementUserAccount,
    EventLogFailedLogon,
    EventLogSuccessLogon,
    Syslog,
    TextLog,
    CSV,
    EventLogAccountManagementSecurityGroup,
  }

  public interface IFiltersCfgImpl
  {
    void AddFilter(object sender, uint id);
    void RemoveFilter(object sender, uint id);
    List<FilterCfgItem> GetFilterCfgItems(object sender);
    void OnSelectedFilteredChanged(object sender, List<FilterCfgItem> selectedItem);
  };
}
