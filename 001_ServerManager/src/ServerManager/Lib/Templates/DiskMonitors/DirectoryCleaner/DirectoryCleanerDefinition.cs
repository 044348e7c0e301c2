/*
 * Describes the Directory Cleaner template type, giving its display name, its description text and
 * the TemplateTypes value that also appears on DirectoryCleanerTemplateCfg.
 */
namespace ServerManager.Lib.Templates.DiskMonitors.DirectoryCleaner
{
	public class DirectoryCleanerDefinition : BaseTemplateDefinition, ITemplateDefinition
	{
        public override string Name
        {
            get
            {
                return "Directory Cleaner";
            }
        }

        public string Description
        {
            get
            {
                return "Delete old files.  For example, once a week delete database backups and IIS log files that are older than 30 days.";
            }
        }

        public override TemplateTypes Type
		{
			get
			{
				return TemplateTypes.DirectoryCleaner;
			}
		}
	}
}
