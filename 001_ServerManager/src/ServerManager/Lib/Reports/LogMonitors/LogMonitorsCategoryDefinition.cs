/*
 * Defines the always-available "Log Monitors" report category, which only groups the event log,
 * syslog and text log subcategories and holds no reports of its own.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using ServerManager.Lib.Reports.LogMonitors.EventLogs;
using ServerManager.Lib.Reports.LogMonitors.Syslogs;
using ServerManager.Lib.Reports.LogMonitors.TextLogs;

namespace ServerManager.Lib.Reports.LogMonitors {
	public class LogMonitorsCategoryDefinition : IReportCategoryDefinition {
		public string Name {
			get { return "Log Monitors"; }
		}

		public string Description {
			get { return "Contains various Event Log, Syslog and Text Log related reports."; }
		}

		public bool IsAvailable {
			get { return true; }
		}

		public List<IReportCategoryDefinition> SubCategoryDefinitions {
			get {
				// A new list is built on every read, so changing a returned list does not affect
				// later reads.
				List<IReportCategoryDefinition> reportCategoryDefinitions = new List<IReportCategoryDefinition>();
				reportCategoryDefinitions.Add( new EventLogs.CategoryDefinition());
				reportCategoryDefinitions.Add( new Syslogs.CategoryDefinition());
				reportCategoryDefinitions.Add( new TextLogs.CategoryDefinition());
				return reportCategoryDefinitions;
			}
		}

		public List<IReportDefinition> Definitions {
			get { return new List<IReportDefinition>(); }
		}
	}
}
