/*
 * Describes the directory size monitor template: a fixed display name, a description of checking a
 * directory's total size on a schedule, and the DirectorySize template type it maps to.
 */
using System;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Cfgs;

namespace ServerManager.Lib.Templates.DiskMonitors.DirectorySize
{
	public class DirectorySizeDefinition : BaseTemplateDefinition, ITemplateDefinition
	{
      public override string Name
      { get { return "Directory Size Monitor"; } }
      
      public string Description
      { get { return "Monitor a directory's size.  For example, every hour, check the total size of a directory."; } }

      public override TemplateTypes Type
      { get { return TemplateTypes.DirectorySize; } }
	}
}
