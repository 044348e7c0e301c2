using System;

namespace ServerManager.Lib.Reports.LogMonitors
{
    /// <summary>
    /// The tables of the failed logons report, stored together as a uint bit mask
    /// (FailedLogonsReportCfg.Types). Each table's name is the member's name.
    /// </summary>
    [Flags]
    public enum FailedLogonReportTypes : uint
    {
        /// <summary>Every failed logon or authentication event of the Security log.</summary>
        Security = 0x01,
        /// <summary>Domain authentications (Kerberos, NTLM) refused for an unknown account.</summary>
        Attempt_NonExistentAccount = 0x02,
        /// <summary>Domain authentications refused for a wrong password.</summary>
        Attempt_WrongPassword = 0x04,
        /// <summary>Domain authentications refused for an expired or revoked account.</summary>
        Attempt_AccountExpired = 0x08,
        /// <summary>Failed Terminal Services logons naming an unknown user.</summary>
        Terminal_NonExistentAccount = 0x10,
        /// <summary>Successful Terminal Services logons.</summary>
        Terminal_CorrectLogon = 0x20,
        /// <summary>Failed Terminal Services logons with a bad password.</summary>
        Terminal_WrongPassword = 0x40,

        All = Security | Attempt_NonExistentAccount | Attempt_WrongPassword | Attempt_AccountExpired |
            Terminal_NonExistentAccount | Terminal_CorrectLogon | Terminal_WrongPassword
    }
}
