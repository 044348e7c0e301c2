/*
 * Holds the performance-counter options for a summary report, which are whether to show a chart
 * and, if so, its date criteria, and reads and writes them as a versioned binary block. The date
 * criteria are carried in copies and in the stream only while ShowChart is true; otherwise each
 * constructor substitutes a fresh default DateCriteriaCfg.
 */
using System;
using System.IO;
using ServerManager.Lib.Templates.ServerMonitors;
using ServerManager.Lib.History;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Reports.Summary;

namespace ServerManager.Lib.Templates.ServerMonitors.PerformanceCounter
{
	[Serializable]
	public class PerformanceCounterSummaryReportTemplateOptionsCfg : BaseSummaryReportTemplateOptionsCfg
	{
		const byte VERSION_1 = 1;

		bool showChart;
		DateCriteriaCfg dateCriteriaCfg;

		public PerformanceCounterSummaryReportTemplateOptionsCfg()
			: base()
		{
			SetDefaultValues();
			this.isNew = true;
			this.isDirty = true;
		}

		public PerformanceCounterSummaryReportTemplateOptionsCfg(PerformanceCounterSummaryReportTemplateOptionsCfg cfg)
			: base(cfg)
		{
			this.showChart = cfg.showChart;
			if (showChart)
			{
				dateCriteriaCfg = new DateCriteriaCfg(cfg.DateCriteriaCfg);
			}
			else
			{
				dateCriteriaCfg = new DateCriteriaCfg();
			}
		}

		public PerformanceCounterSummaryReportTemplateOptionsCfg(BinaryReader br)
			: base()
		{
			byte version = br.ReadByte();
			// Only version 1 is accepted; a 0 or any later byte throws before anything else is
			// read.
			if (version > VERSION_1 || version == 0)
			{
				throw new Exception("PerformanceCounterSummaryReportTemplateOptionsCfg: Invalid version");
			}

			this.showChart = br.ReadBoolean();
			// Mirrors SerializeOut, where the date criteria follow only when the flag was written
			// true, so with ShowChart false the block is just two bytes: the version 1 and a false
			// boolean.
			if (showChart)
			{
				dateCriteriaCfg = new DateCriteriaCfg(br);
			}
			else
			{
				dateCriteriaCfg = new DateCriteriaCfg();
			}
		}

		public void SetDefaultValues()
		{
			ShowChart = false;
			DateCriteriaCfg = new DateCriteriaCfg();
		}

		public override TemplateTypes Type
		{
			get { return TemplateTypes.PerformanceCounter; }
		}

		public bool ShowChart
		{
			get { return this.showChart; }
			set
			{
				if (this.showChart != value)
				{
					this.showChart = value;
					this.isDirty = true;
				}
			}
		}

		public DateCriteriaCfg DateCriteriaCfg
		{
			get { return this.dateCriteriaCfg; }
			set
			{
				this.dateCriteriaCfg = value;
				this.isDirty = true;
			}
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			bw.Write(VERSION_1);

			bw.Write(this.showChart);
			if (showChart)
			{
				this.dateCriteriaCfg.SerializeOut(bw);
			}

			isNew = false;
			this.isDirty = false;
		}
	}
}
