namespace ServerManager.Lib.Templates.AccountLockout
{
    /// <summary>
    /// Editor of account lockout monitor templates: schedule, error actions and advanced settings.
    /// </summary>
    public class TemplateCfgCtrl : TypeTemplateCfgCtrl<AccountLockoutTemplateCfg>
    {
        public TemplateCfgCtrl()
            : base(false)
        {
        }
    }
}
