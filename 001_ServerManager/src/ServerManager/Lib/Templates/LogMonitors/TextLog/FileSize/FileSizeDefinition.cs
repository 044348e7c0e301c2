/*
 * Describes the file size monitor template with a fixed name and description, and the
 * TemplateTypes.FileSize tag that the file size summary report options also return.
 */
namespace ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize
{
	using System;
	using System.IO;

	using LibFilters = Lib.Filters;
	using LibActions = Lib.Actions;
	using Lib.Cfgs;
	using Lib.Dat;
	using Lib.Properties;

	/// <summary>
	/// Summary description for FileSizeDefinition.
	/// </summary>
	
	public class FileSizeDefinition : BaseTemplateDefinition, ITemplateDefinition
	{
		public override string Name
		{ 
			get { return "File Size Monitor"; } 
		}

		/// <summary>
		/// Declared without override, unlike Name and Type.
		/// </summary>
		public string Description
		{
			get { return "Monitor a file's size.  For example, every hour, verify a file has not exceeded 1 GB in size.";}
		}

		public override TemplateTypes Type
		{
			get { return TemplateTypes.FileSize; }
		}
	}
}
