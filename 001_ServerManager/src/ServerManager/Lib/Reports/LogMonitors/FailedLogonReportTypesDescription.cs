using System;

namespace ServerManager.Lib.Reports.LogMonitors
{
    /// <summary>
    /// Display texts of the failed logons report's tables. Table names that are no failed logon
    /// type are looked up as success logon tables, so both reports' tables get their titles here.
    /// </summary>
    public static class FailedLogonReportTypesDescription
    {
        public static string GetDescription(uint type)
        {
            switch ((FailedLogonReportTypes)type)
            {
                case FailedLogonReportTypes.Security: return "Failed Logons";
                case FailedLogonReportTypes.Attempt_NonExistentAccount: return "Logon Attempts - Non-Existent Account";
                case FailedLogonReportTypes.Attempt_WrongPassword: return "Logon Attempts - Wrong Password";
                case FailedLogonReportTypes.Attempt_AccountExpired: return "Logon Attempts - Account Expired";
                case FailedLogonReportTypes.Terminal_NonExistentAccount: return "Terminal Services - Non-Existent Account";
                case FailedLogonReportTypes.Terminal_CorrectLogon: return "Terminal Services - Successful Logons";
                case FailedLogonReportTypes.Terminal_WrongPassword: return "Terminal Services - Wrong Password";
                default: return type.ToString();
            }
        }

        public static string GetLongDescription(uint type)
        {
            switch ((FailedLogonReportTypes)type)
            {
                case FailedLogonReportTypes.Security: return "Every failed logon and domain authentication recorded in the Security event log.";
                case FailedLogonReportTypes.Attempt_NonExistentAccount: return "Kerberos and NTLM authentications a domain controller refused because the account does not exist.";
                case FailedLogonReportTypes.Attempt_WrongPassword: return "Kerberos and NTLM authentications a domain controller refused because of a wrong password.";
                case FailedLogonReportTypes.Attempt_AccountExpired: return "Kerberos and NTLM authentications a domain controller refused because the account expired or was revoked.";
                case FailedLogonReportTypes.Terminal_NonExistentAccount: return "Failed Terminal Services (remote interactive) logons that name an unknown user.";
                case FailedLogonReportTypes.Terminal_CorrectLogon: return "Successful Terminal Services (remote interactive) logons.";
                case FailedLogonReportTypes.Terminal_WrongPassword: return "Failed Terminal Services (remote interactive) logons with a bad password.";
                default: return string.Empty;
            }
        }

        public static string GetDescriptionFromTableName(string tableName)
        {
            FailedLogonReportTypes type;
            if (Enum.TryParse(tableName, false, out type) && type != FailedLogonReportTypes.All)
            {
                return GetDescription((uint)type);
            }
            return SuccessLogonReportTypesDescription.GetDescriptionFromTableName(tableName);
        }
    }
}
