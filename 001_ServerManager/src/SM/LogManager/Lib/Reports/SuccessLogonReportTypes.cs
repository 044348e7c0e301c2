/*
 * One-bit uint flags that select success-logon reports, plus a table-name string for each flag.
 * Account-logon bits take bits 0 to 2, and logon bits take bits 16 to 20 and 24 to 26, leaving 21
 * to 23 unused.
 */
namespace SM.LogManager.Lib.Reports
{
  public static class SuccessLogonReportTypes
  {
    public const uint ACCOUNT_LOGON_SUMMARY = 0x00000001;
    public const uint ACCOUNT_LOGON_672 = 0x00000002;
    public const uint ACCOUNT_LOGON_4768 = 0x00000004;

    public const uint LOGON_SUMMARY = 0x00010000;
    public const uint LOGON_528 = 0x00020000;
    public const uint LOGON_538 = 0x00040000;
    public const uint LOGON_540 = 0x00080000;
    public const uint LOGON_551 = 0x00100000;
    public const uint LOGON_4624 = 0x01000000;
    public const uint LOGON_4634 = 0x02000000;
    public const uint LOGON_4647 = 0x04000000;

    /// <summary>
    /// The three groups give 0x00000007 | 0x001F0000 | 0x07000000 = 0x071F0007.
    /// </summary>
    public const uint ALL = ACCOUNT_LOGON_SUMMARY | ACCOUNT_LOGON_672 | ACCOUNT_LOGON_4768
      | LOGON_SUMMARY | LOGON_528 | LOGON_538 | LOGON_540 | LOGON_551
      | LOGON_4624 | LOGON_4634 | LOGON_4647;
  
    /// <summary>
    /// Each table name pairs with the flag of the same name; the numbered names are the digits that
    /// end that flag's name, for example LOGON_4624 pairs with the string 4624.
    /// </summary>
    public const string ACCOUNT_LOGON_SUMMARY_TABLE = @"AccountLogonSummary";
    public const string ACCOUNT_LOGON_672_TABLE = @"672";
    public const string ACCOUNT_LOGON_4768_TABLE = @"4768";

    public const string LOGON_SUMMARY_TABLE = @"LogonSummary";
    public const string LOGON_528_TABLE = @"528";
    public const string LOGON_538_TABLE = @"538";
    public const string LOGON_540_TABLE = @"540";
    public const string LOGON_551_TABLE = @"551";
    public const string LOGON_4624_TABLE = @"4624";
    public const string LOGON_4634_TABLE = @"4634";
    public const string LOGON_4647_TABLE = @"4647";
  }
}
