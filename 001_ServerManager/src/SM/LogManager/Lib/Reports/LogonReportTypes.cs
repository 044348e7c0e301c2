/*
 * One-bit uint flags for failed-logon reports, which combine with | and are tested with &;
 * account-logon bits sit in the low 16 bits and logon bits in the high 16.
 */
namespace SM.LogManager.Lib.Reports
{
  public static class LogonReportTypes
  {
    public const uint ACCOUNT_LOGON_FAILURE_SUMMARY = 0x00000001;
    public const uint ACCOUNT_LOGON_FAILURE_672 = 0x00000002;
    public const uint ACCOUNT_LOGON_FAILURE_675 = 0x00000004;
    public const uint ACCOUNT_LOGON_FAILURE_680 = 0x00000008;

    public const uint LOGON_FAILURE_SUMMARY = 0x00010000;
    public const uint LOGON_FAILURE_XP = 0x00020000;
    public const uint LOGON_FAILURE_4625 = 0x00040000;

    /// <summary>
    /// 0x1 | 0x2 | 0x4 | 0x8 gives 0x0000000F.
    /// </summary>
    public const uint ACCOUNT_LOGON_FAILURE_ALL = ACCOUNT_LOGON_FAILURE_SUMMARY | ACCOUNT_LOGON_FAILURE_672 | ACCOUNT_LOGON_FAILURE_675 | ACCOUNT_LOGON_FAILURE_680;
    public const uint LOGON_FAILURE_ALL = LOGON_FAILURE_SUMMARY | LOGON_FAILURE_XP | LOGON_FAILURE_4625;
    /// <summary>
    /// 0x0000000F | 0x00070000 gives 0x0007000F.
    /// </summary>
    public const uint ALL = ACCOUNT_LOGON_FAILURE_ALL | LOGON_FAILURE_ALL;
  }
}
