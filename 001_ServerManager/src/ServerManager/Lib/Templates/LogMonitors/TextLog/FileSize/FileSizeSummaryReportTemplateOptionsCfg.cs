using System;
using System.IO;

using ServerManager.Lib.History;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize
{
	/// <summary>
	/// Summary report options for the file size monitor: whether to show a chart and the date range
	/// it covers.
	/// </summary>
	[Serializable]
	public class FileSizeSummaryReportTemplateOptionsCfg : BaseSummaryReportTemplateOptionsCfg
	{
		private const byte VERSION_1 = 1;
		private bool showChart;
		private DateCriteriaCfg dateCriteriaCfg;

		//
		// Constructors
		//

		/// <summary>
		/// Constructor, used by UI tier to create empty instance of this configuration class.
		/// </summary>
		public FileSizeSummaryReportTemplateOptionsCfg() : base()
		{
			SetDefaultValues();
			isNew = true;
			isDirty = true;
		}
		/// <summary>
		/// Copy constructor.
		/// </summary>
		public FileSizeSummaryReportTemplateOptionsCfg(FileSizeSummaryReportTemplateOptionsCfg cfg)
			: base(cfg)
		{
			showChart = cfg.ShowChart;
			dateCriteriaCfg = new DateCriteriaCfg(cfg.DateCriteriaCfg);
		}
		/// <summary>
		/// Deserialization Constructor.  Constructor used to create an instance from the disk
		/// readers.
		/// </summary>
		/// <param name="br">binary reader to fill values of the object from.</param>
		public FileSizeSummaryReportTemplateOptionsCfg(BinaryReader br)
		{
			byte version = br.ReadByte();
			// Zero is never written, so it and anything above VERSION_1 mean invalid data.
			if (version > VERSION_1 || version == 0)
				throw new Exception("FileSizeSummaryReportTemplateOptionsCfg: Invalid version");

			// Date criteria are stored only when the chart is shown; otherwise defaults are
			// created so the property is never null after loading.
			showChart = br.ReadBoolean();
			if (showChart)
				dateCriteriaCfg = new DateCriteriaCfg(br);
			else
				dateCriteriaCfg = new DateCriteriaCfg();
		}
		/// <summary>
		/// Sets the default values of this configuration.
		/// </summary>
		public void SetDefaultValues()
		{
			ShowChart = false;
			DateCriteriaCfg = new DateCriteriaCfg();
		}

		public override TemplateTypes Type
		{
			get { return TemplateTypes.FileSize; }
		}

		//
		// Properties
		//

		/// <summary>
		/// Get or sets flag determining if the chart should be displayed.
		/// </summary>
		public bool ShowChart
		{
			get
			{
				return showChart;
			}
			set
			{
				if (showChart != value)
				{
					showChart = value;
					isDirty = true;
				}

				//Autocreate date criteria if not created by this point
				if (showChart && dateCriteriaCfg == null)
					dateCriteriaCfg = new DateCriteriaCfg();
			}
		}
		/// <summary>
		/// Gets or sets the date criteria cfg.
		/// </summary>
		public DateCriteriaCfg DateCriteriaCfg
		{
			get
			{
				return dateCriteriaCfg;
			}
			set
			{
				// Setting null while the chart is shown makes SerializeOut throw.
				dateCriteriaCfg = value;
				isDirty = true;
			}
		}
		//
		// Serialization/Deserialization Methods
		//

		/// <summary>
		/// Serialize out
		/// </summary>
		/// <param name="bw">The binarywriter to write to.</param>
		public override void SerializeOut(BinaryWriter bw)
		{
			// Layout must match the deserialization constructor: version, flag, then date criteria
			// only when the flag is true.
			bw.Write(VERSION_1);

			bw.Write(showChart);
			if (showChart)
				dateCriteriaCfg.SerializeOut(bw);

			isNew = false;
			isDirty = false;
		}
	}
}
