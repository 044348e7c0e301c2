using ServerManager.Lib.Reports.LogMonitors;
using Xunit;

namespace ServerManager.Tests.Reports
{
    public class LogonReportTableTests
    {
        // The failed and success logons exports title every table through the failed logons
        // lookup: its own table names, the success report's table names, anything else as is.
        [Fact]
        public void Table_titles_of_both_logon_reports_come_from_the_failed_logons_lookup()
        {
            Assert.Equal(FailedLogonReportTypesDescription.GetDescription((uint)FailedLogonReportTypes.Attempt_WrongPassword),
                FailedLogonReportTypesDescription.GetDescriptionFromTableName("Attempt_WrongPassword"));
            Assert.Equal("Successful Logon (4624)", FailedLogonReportTypesDescription.GetDescriptionFromTableName("4624"));
            Assert.Equal("Logon Summary", FailedLogonReportTypesDescription.GetDescriptionFromTableName("LogonSummary"));
            Assert.Equal("All", FailedLogonReportTypesDescription.GetDescriptionFromTableName("All"));
            Assert.Equal("Unknown", FailedLogonReportTypesDescription.GetDescriptionFromTableName("Unknown"));
        }
    }
}
