/*
 * Describes the text log consolidation template with a fixed name, a description read from the
 * resource strings, and the TemplateTypes.TextLogConsolidation tag.
 */
namespace ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation
{
	using System;

	using Lib.Cfgs;
	using Lib.Dat;
	using Lib.Properties;

	/// <summary>
	/// Summary description for TextLogConsolidationDefinition.
	/// </summary>
	
	public class TextLogConsolidationDefinition : BaseTemplateDefinition, ITemplateDefinition
	{
		/// <summary>
		/// Name returns this constant, so callers can compare against it without an instance.
		/// </summary>
		public const string NAME = "Text Log Consolidation";

		public override string Name
		{
			get
			{
				return NAME;
			}
		}

		public string Description
		{
			get
			{
				return Resources.TEMPLATE_DESC_TEXT_LOG_CONSOLIDATION;
			}
		}

		public override TemplateTypes Type
		{
			get { return TemplateTypes.TextLogConsolidation; }
		}
	}
}
