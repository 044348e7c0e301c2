using System;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountLockout;
using ServerManager.Lib.Logs.EventLogs.Entries.LogonSession;
using ServerManager.Lib.Logs.EventLogs.Entries.Security;
using Xunit;

namespace ServerManager.Tests.Reports
{
  // The account lockout and logon sessions reports turn Security log events into rows (jobs:
  // security event log reports).
  public class SecurityReportEntryTests
  {
    private static readonly DateTime T0 = new DateTime(2024, 3, 1, 8, 0, 0);

    private static CBEventLogEntry Event(uint id, int minutes, string message)
    {
      var e = new CBEventLogEntry("Security", "dc1", message.Replace("|", "\r\n"));
      e.EventIdentifier = id;
      e.TimeGenerated = T0.AddMinutes(minutes).Ticks;
      return e;
    }

    private static SecurityEntry4740 Lock(int minutes, string caller)
    {
      return new SecurityEntry4740(Event(4740, minutes,
        "A user account was locked out.|Subject:|\tAccount Name:\tDC1$|Account That Was Locked Out:|\tAccount Name:\tbob|Additional Information:|\tCaller Computer Name:\t" + caller));
    }

    private static SecurityEntry4767 Unlock(int minutes)
    {
      return new SecurityEntry4767(Event(4767, minutes,
        "A user account was unlocked.|Subject:|\tAccount Name:\tadmin|\tAccount Domain:\tCORP|Target Account:|\tAccount Name:\tbob"));
    }

    [Fact]
    public void LockoutsAndUnlocksOfOneAccountMergeByTime()
    {
      // Events arrive out of order: the latest lockout and unlock decide the row.
      var row = new AccountLockoutEntry(Lock(30, "PC2"));
      row.Append(Lock(0, "PC1"));
      row.Append(Unlock(10));

      Assert.Equal("bob", row.Account);
      Assert.Equal(2, row.TimesLocked);
      Assert.Equal(1, row.TimesUnlocked);
      Assert.True(row.LockedOut);
      Assert.Equal("PC2", row.CallerComputerName);
      Assert.Equal(T0.AddMinutes(30), row.TimeLocked);
      Assert.Equal("CORP\\admin", row.LastUnlockedBy);

      row.Append(Unlock(40));
      Assert.False(row.LockedOut);
      Assert.Equal(T0.AddMinutes(40), row.LastTimeUnlockedDT);
    }

    [Fact]
    public void LogonSessionTakesUserProcessAndDurationFromItsEvents()
    {
      var logon = new SecurityEntry4624(Event(4624, 0,
        "An account was successfully logged on.|Subject:|\tAccount Name:\tDC1$|Logon Type:\t10|New Logon:|\tAccount Name:\tbob|\tAccount Domain:\tCORP|\tLogon ID:\t0x3E7|Process Information:|\tProcess Name:\tC:\\Windows\\System32\\winlogon.exe|Network Information:|\tWorkstation Name:\tPC1|\tSource Network Address:\t10.0.0.5"));
      var logoff = Event(4634, 95, "An account was logged off.");

      var session = new LogonSessionEntry(logon, logoff);
      Assert.Equal("bob", session.UserName);
      Assert.Equal("CORP", session.Domain);
      Assert.Equal(10, session.LogonType);
      Assert.Equal(@"C:\Windows\System32\winlogon.exe", session.ProcessName);
      Assert.Equal(TimeSpan.FromMinutes(95), session.Duration);

      var open = new LogonSessionEntry(logon);
      Assert.Equal(TimeSpan.Zero, open.Duration);
      Assert.Equal(string.Empty, open.LogoffDTString);
    }
  }
}
