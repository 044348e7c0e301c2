/*
 * Maps each AuditExecutableTypes value to its localized display text from Resources; any value
 * without a case yields an empty string.
 */
namespace ServerManagerLibrary
{
    public static class AuditExecutableTypeExtensions
    {
        public static string ToCurrentCultureString(this AuditExecutableTypes type)
        {
            switch (type)
            {
                case AuditExecutableTypes.Report: return Resources.REPORT;
                case AuditExecutableTypes.Template: return Resources.TEMPLATE;
                case AuditExecutableTypes.AutoConfig: return Resources.AUTO_CONFIG_EX;
                case AuditExecutableTypes.User: return Resources.USER;
                default: return string.Empty;
            }
        }
    }
}
