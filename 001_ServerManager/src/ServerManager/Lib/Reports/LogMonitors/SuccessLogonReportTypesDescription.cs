using SM.LogManager.Lib.Reports;

namespace ServerManager.Lib.Reports.LogMonitors
{
    /// <summary>
    /// Display texts of the success logon report's tables (SuccessLogonReportTypes flags and the
    /// table names paired with them). An unknown name or flag is shown as it is.
    /// </summary>
    public static class SuccessLogonReportTypesDescription
    {
        public static string GetDescription(uint type)
        {
            switch (type)
            {
                case SuccessLogonReportTypes.ACCOUNT_LOGON_SUMMARY: return "Account Logon Summary";
                case SuccessLogonReportTypes.ACCOUNT_LOGON_672: return "Authentication Ticket Granted (672)";
                case SuccessLogonReportTypes.ACCOUNT_LOGON_4768: return "Authentication Ticket Granted (4768)";
                case SuccessLogonReportTypes.LOGON_SUMMARY: return "Logon Summary";
                case SuccessLogonReportTypes.LOGON_528: return "Successful Logon (528)";
                case SuccessLogonReportTypes.LOGON_538: return "User Logoff (538)";
                case SuccessLogonReportTypes.LOGON_540: return "Successful Network Logon (540)";
                case SuccessLogonReportTypes.LOGON_551: return "User Initiated Logoff (551)";
                case SuccessLogonReportTypes.LOGON_4624: return "Successful Logon (4624)";
                case SuccessLogonReportTypes.LOGON_4634: return "Logoff (4634)";
                case SuccessLogonReportTypes.LOGON_4647: return "User Initiated Logoff (4647)";
                default: return type.ToString();
            }
        }

        public static string GetLongDescription(uint type)
        {
            switch (type)
            {
                case SuccessLogonReportTypes.ACCOUNT_LOGON_SUMMARY: return "Number of Kerberos tickets granted per user and client (events 672 and 4768).";
                case SuccessLogonReportTypes.ACCOUNT_LOGON_672: return "Kerberos authentication tickets granted by a Windows 2000/2003 domain controller.";
                case SuccessLogonReportTypes.ACCOUNT_LOGON_4768: return "Kerberos authentication tickets granted by a Windows 2008 or later domain controller.";
                case SuccessLogonReportTypes.LOGON_SUMMARY: return "Number of successful logons per user and workstation (events 528, 540 and 4624).";
                case SuccessLogonReportTypes.LOGON_528: return "Successful logons on Windows 2000/XP/2003.";
                case SuccessLogonReportTypes.LOGON_538: return "Logoffs on Windows 2000/XP/2003.";
                case SuccessLogonReportTypes.LOGON_540: return "Successful network logons on Windows 2000/XP/2003.";
                case SuccessLogonReportTypes.LOGON_551: return "User initiated logoffs on Windows 2000/XP/2003.";
                case SuccessLogonReportTypes.LOGON_4624: return "Successful logons on Windows Vista/2008 or later.";
                case SuccessLogonReportTypes.LOGON_4634: return "Logoffs on Windows Vista/2008 or later.";
                case SuccessLogonReportTypes.LOGON_4647: return "User initiated logoffs on Windows Vista/2008 or later.";
                default: return string.Empty;
            }
        }

        public static string GetDescriptionFromTableName(string tableName)
        {
            switch (tableName)
            {
                case SuccessLogonReportTypes.ACCOUNT_LOGON_SUMMARY_TABLE: return GetDescription(SuccessLogonReportTypes.ACCOUNT_LOGON_SUMMARY);
                case SuccessLogonReportTypes.ACCOUNT_LOGON_672_TABLE: return GetDescription(SuccessLogonReportTypes.ACCOUNT_LOGON_672);
                case SuccessLogonReportTypes.ACCOUNT_LOGON_4768_TABLE: return GetDescription(SuccessLogonReportTypes.ACCOUNT_LOGON_4768);
                case SuccessLogonReportTypes.LOGON_SUMMARY_TABLE: return GetDescription(SuccessLogonReportTypes.LOGON_SUMMARY);
                case SuccessLogonReportTypes.LOGON_528_TABLE: return GetDescription(SuccessLogonReportTypes.LOGON_528);
                case SuccessLogonReportTypes.LOGON_538_TABLE: return GetDescription(SuccessLogonReportTypes.LOGON_538);
                case SuccessLogonReportTypes.LOGON_540_TABLE: return GetDescription(SuccessLogonReportTypes.LOGON_540);
                case SuccessLogonReportTypes.LOGON_551_TABLE: return GetDescription(SuccessLogonReportTypes.LOGON_551);
                case SuccessLogonReportTypes.LOGON_4624_TABLE: return GetDescription(SuccessLogonReportTypes.LOGON_4624);
                case SuccessLogonReportTypes.LOGON_4634_TABLE: return GetDescription(SuccessLogonReportTypes.LOGON_4634);
                case SuccessLogonReportTypes.LOGON_4647_TABLE: return GetDescription(SuccessLogonReportTypes.LOGON_4647);
                default: return tableName;
            }
        }
    }
}
