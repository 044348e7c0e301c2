/*
 * Text log report model: it fixes the report type, resource-backed name and description and help
 * topic, and supplies a six-column default layout. Building from a report model applies that
 * layout, reading from a binary stream applies it only when needed, and copying keeps the source
 * columns.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace ServerManagerLibrary
{
	[Serializable]
	public class TextLogReportModel : BaseStandardLogReportModel
	{
		#region Properties

		public override ReportTypes Type
		{
			get { return ReportTypes.TextLog; }
		}

		public override string DefaultName
		{
			get { return Resources.REPORT_NAME_TEXTLOG; }
		}

		public override string Description
		{
			get { return Resources.REPORT_NAME_TEXTLOG_DESC; }
		}

		public override string HelpTopic
		{
			get { return "Report Text Log";}
		}

		#endregion

		#region Constructors

		public TextLogReportModel()
			: base()
		{
		}

		public TextLogReportModel(ReportModel reportModel)
			: base(reportModel)
		{
			Initialize();
		}

		public TextLogReportModel(ReportModel parent, BinaryReader br)
			: base(parent, br)
		{
			// Default columns replace a loaded layout that is empty or has no FLAG column.
			if (this.ColumnsModel.Columns.Count == 0)
			{
				Initialize();
			}
			else if (this.ColumnsModel.GetFromKey("FLAG") == null)
			{
				Initialize();
			}
		}

		/// <summary>
		/// Accepts any BaseLogReportModel as a source, so its columns are kept even if they came
		/// from another log report kind.
		/// </summary>
		public TextLogReportModel(ReportModel parent, BaseLogReportModel model)
			: base(parent, model)
		{
			// Don't reset columns since this model will be mapped to the view
		}

		private void Initialize()
		{
			// No group-by column is set here; rows are sorted by DATE, newest first.
			ColumnsModel.Columns = new ListModel<ColumnModel>(new[] {
				new ColumnModel("COUNT", DataTableDataTypes.COUNT, false),
				new ColumnModel("DATE", "TIME", DataTableDataTypes.DateTime),
				new ColumnModel("HOST", DataTableDataTypes.String, false),
				new ColumnModel("LOG", DataTableDataTypes.String, false),
				new ColumnModel("FLAG", DataTableDataTypes.UnsignedLong),
				new ColumnModel("MESSAGE")
			});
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

		#endregion

		public override bool Equals(object obj)
		{
			// Requires a TextLogReportModel on the other side before base equality is checked.
			return obj is TextLogReportModel && base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
