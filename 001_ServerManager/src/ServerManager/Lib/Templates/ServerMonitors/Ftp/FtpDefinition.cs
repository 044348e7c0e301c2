/*
 * Describes the FTP monitor template with a fixed display name, a short description and the Ftp
 * template type, all as constant values.
 */
using System;

namespace ServerManager.Lib.Templates.ServerMonitors.Ftp
{
    public class FtpDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        public override string Name
        {
            get { return "FTP Monitor"; }
        }

        public string Description
        {
            get { return "Verify the availability of an FTP server."; }
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.Ftp; }
        }
    }
}
