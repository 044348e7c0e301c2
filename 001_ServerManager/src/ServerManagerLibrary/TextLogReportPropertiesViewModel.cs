/*
 * Properties page for text log reports that supplies its help topic and log type on top of the
 * shared standard log report behavior.
 */
using System.Collections.Generic;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
	public class TextLogReportPropertiesViewModel : BaseStandardLogReportViewModel<TextLogReportModel>
	{
		public override string HelpTopic { get { return "Report Text Log"; } }
		public override LogTypes LogType { get { return LogTypes.TextLog; } }


		public TextLogReportPropertiesViewModel(ReportPropertiesDocViewModel vm, List<TextLogReportModel> models) : base(vm, models)
		{
		}
	}
}
