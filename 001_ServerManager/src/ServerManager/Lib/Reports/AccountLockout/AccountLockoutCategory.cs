using System.Collections.Generic;

namespace ServerManager.Lib.Reports.AccountLockout
{
    /// <summary>
    /// The account lockout report that asks the domain and the hosts directly (AD/WMI).
    /// </summary>
    public class AccountLockoutCategory : IReportCategoryDefinition
    {
        public string Name
        {
            get { return "Account Lockout"; }
        }

        public string Description
        {
            get { return "Contains reports of the user accounts locked out in the domain and on the computers."; }
        }

        public bool IsAvailable
        {
            get { return true; }
        }

        public List<IReportCategoryDefinition> SubCategoryDefinitions
        {
            get { return new List<IReportCategoryDefinition>(); }
        }

        public List<IReportDefinition> Definitions
        {
            get { return new List<IReportDefinition> { new AccountLockoutDefinition() }; }
        }
    }
}
