/*
 * Supplies the fixed display name, description text and TemplateTypes value for the Windows
 * performance counter template kind, and keeps no state of its own.
 */
using System;

namespace ServerManager.Lib.Templates.ServerMonitors.PerformanceCounter
{
	public class PerformanceCounterDefinition : BaseTemplateDefinition, ITemplateDefinition
	{
		#region ITemplateDefinition

		public override string Name
		{
			get { return "Performance Counter"; }
		}

		public string Description
		{
			get { return "Monitor Windows Performance Counter values.  For example, monitor % Processor Time."; }
		}

		public override TemplateTypes Type
		{
			get { return TemplateTypes.PerformanceCounter; }
		}

		#endregion

		public PerformanceCounterDefinition() : base()
		{
		}
	}
}
