/*
 * Describes the process-resources monitor template to the template framework. Each property
 * returns a constant, so the class holds no state. Name gives the display title, Description gives
 * the explanatory text, and Type gives the ProcessResources template kind.
 */
#region Imported Types

using System;

#endregion// Imported Types

namespace ServerManager.Lib.Templates.ServerMonitors.ProcessResources
{
    public class ProcessResourcesDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        #region Public Properties...

        public override string Name
        {
            get
            {
                return "Process Resources Monitor";
            }
        }

        public string Description
        {
            get
            {
                return "Monitor a process's resources over time.  For example, monitor SQL Server for excessive memory use.  When triggered, restart SQL Server.";
            }
        }

        /// <summary>
        /// Returning ProcessResources tells any code that switches on TemplateTypes to treat this
        /// definition as the process-resources kind.
        /// </summary>
        public override TemplateTypes Type
        {
            get
            {
                return TemplateTypes.ProcessResources;
            }
        }

        #endregion// Public Properties...
    }// ProcessResourcesDefinition
}// ServerManager.Lib.Templates.ServerMonitors.ProcessResources
