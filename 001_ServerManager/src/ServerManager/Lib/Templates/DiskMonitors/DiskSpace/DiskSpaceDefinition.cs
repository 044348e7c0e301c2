/*
 * Describes the disk space monitor template type: a fixed display name, a help description and the
 * TemplateTypes.DiskSpace tag.
 */
using System;

namespace ServerManager.Lib.Templates.DiskMonitors.DiskSpace
{
    public class DiskSpaceDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        /// <summary>
        /// Public, so other code can use the same text that Name returns.
        /// </summary>
        public const string NAME = "Disk Space Monitor";

        public string Description
        {
            get
            {
                return "Monitor free disk space.  For example, every hour check the available disk space on all administrator disk shares.";
            }
        }

        public override string Name
        {
            get
            {
                return NAME;
            }
        }

        public override TemplateTypes Type
        {
            get
            {
                return TemplateTypes.DiskSpace;
            }
        }

        public DiskSpaceDefinition()
        {
        }
    }
}
