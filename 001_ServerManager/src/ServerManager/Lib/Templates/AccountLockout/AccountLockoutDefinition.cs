/*
 * Describes the account lockout monitor template: a fixed display name, a description read from
 * the resource strings, and the AccountLockout template type, on top of BaseTemplateDefinition.
 */
using System;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Templates.AccountLockout
{
    public class AccountLockoutDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        public const string NAME = "Account Lockout Monitor";

        public override string Name
        {
            get { return NAME; }
        }

        public string Description
        {
            get { return Resources.TEMPLATE_DESC_ACCOUNT_LOCKOUT_MONITOR; }
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.AccountLockout; }
        }
    }
}
