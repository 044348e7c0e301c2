using System;

namespace ServerManager.Lib.Templates.LogMonitors.FileConsolidation
{
    /// <summary>
    /// File Consolidation Definition
    /// </summary>
    public class FileConsolidationDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        /// <summary>
        /// Template name.
        /// </summary>
        public const string NAME = "File Consolidation";

        /// <summary>
        /// Gets the unique template name.
        /// </summary>
        public override string Name
        {
            // Template identity is this constant, and it is also returned by Name.
            get { return NAME; }
        }

        /// <summary>
        /// Gets the template description.
        /// </summary>
        public string Description
        {
            // Display text only. The described options are not implemented in this class.
            get { return "Copies or moves files from one directory to another.  Includes options to stop and restart " +
                "services and processes, compress, encrypt and sign.  For example, every night at 2:00 AM copy an IIS " +
                "website's log files to a central file server."; }
        }      
       
        /// <summary>
        /// Gets the template type.
        /// </summary>
        public override TemplateTypes Type
        {
            // Must stay paired with NAME, because the type value identifies this template kind.
            get { return TemplateTypes.FileConsolidation; }
        }

        /// <summary>
        /// Template constructor.
        /// </summary>
        public FileConsolidationDefinition()
        {
            // nothing
        }
    }
}
