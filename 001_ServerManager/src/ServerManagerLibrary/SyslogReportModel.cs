/*
 * Syslog report model: it fixes the report type, resource-backed name and description, help topic
 * and log name, and supplies a default column layout. Constructors differ in whether that layout
 * is applied: building from a report model applies it, reading from a binary stream applies it
 * only when needed, copying keeps the source columns, and the parameterless constructor sets
 * nothing here.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace ServerManagerLibrary
{
	[Serializable]
	public class SyslogReportModel : BaseStandardLogReportModel
	{
		#region Properties

		public override ReportTypes Type
		{
			get { return ReportTypes.Syslog; }
		}

		public override string DefaultName
		{
			get { return Resources.REPORT_NAME_SYSLOG; }
		}

		public override string Description
		{
			get { return Resources.REPORT_NAME_SYSLOG_DESC; }
		}

		public override string HelpTopic
		{
			get { return "Report Syslog"; }
		}

		#endregion

		#region Constructors

		public SyslogReportModel()
			: base()
		{
		}

		public SyslogReportModel(ReportModel reportModel)
			: base(reportModel)
		{
			Initialize();
		}

		public SyslogReportModel(ReportModel parent, BinaryReader br)
			: base(parent, br)
		{
			// A loaded layout with no columns, or one lacking a FLAG column, is replaced by the
			// default; a layout that has FLAG is kept as read.
			if (this.ColumnsModel.Columns.Count == 0)
			{
				Initialize();
			}
			else if (this.ColumnsModel.GetFromKey("FLAG") == null)
			{
				Initialize();
			}
		}

		public SyslogReportModel(ReportModel parent, SyslogReportModel model)
			: base(parent, (BaseLogReportModel)model)
		{
			// Don't reset columns since this model will be mapped to the view
		}

		private void Initialize()
		{
			// Default layout of twelve columns, grouped by HOST and sorted by DATE, newest first.
			ColumnsModel.Columns = new ListModel<ColumnModel>(new[] {
				new ColumnModel("COUNT", DataTableDataTypes.COUNT, false),
				new ColumnModel("LEVEL_IMAGE", null, DataTableDataTypes.Image),
				new ColumnModel("PRIORITY"),
				new ColumnModel("DATE", "TIME", DataTableDataTypes.DateTime),
				new ColumnModel("HOST"),
				new ColumnModel("FACILITY"),
				new ColumnModel("APPLICATION"),
				new ColumnModel("PROCESS_ID"),
				new ColumnModel("MESSAGE_ID"),
				new ColumnModel("DATA"),
				new ColumnModel("FLAG", DataTableDataTypes.UnsignedLong),
				new ColumnModel("MESSAGE")
			});
			ColumnsModel.GroupByColumn = "HOST";
			ColumnsModel.SortByColumn = "DATE";
			ColumnsModel.SortDirection = ListSortDirection.Descending;
		}

		public override string DisplayType
		{
			get
			{
				return DefaultName;
			}
		}

		public override string Logs
		{
			get
			{
				return "Syslog";
			}
		}

		#endregion

		public override bool Equals(object obj)
		{
			// The type test makes a text log model with matching base state unequal to this one.
			return obj is SyslogReportModel && base.Equals(obj);
		}

		public override int GetHashCode()
		{
			// Delegating to the base hash is consistent with Equals, which only narrows base
			// equality.
			return base.GetHashCode();
		}
	}
}
