/*
 * Holds the memory summary report options: sort column, sort order, whether to include a history
 * chart, and that chart's date range. It tracks unsaved edits through the inherited isNew and
 * isDirty flags and reads and writes the options in a versioned binary form. Each property setter
 * marks the object dirty only when the value actually changes, except DateCriteriaCfg, which marks
 * it on every assignment. SerializeOut writes a version byte, the two enums as single bytes, the
 * history flag and, only when that flag is true, the date criteria. The BinaryReader constructor
 * reads the same fields in the same order, so both must change together.
 */
using System;
using System.IO;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.History;
using ServerManager.Lib.Reports.Summary;

namespace ServerManager.Lib.Templates.ServerMonitors.Memory
{
	[Serializable]
	public class MemorySummaryReportTemplateOptionsCfg : BaseSummaryReportTemplateOptionsCfg
	{
		private const byte VERSION_1 = 1;
		private MemorySummarySortableColumns sortBy;
		private SortOrders sortOrder;
		private bool showHistory;
		private DateCriteriaCfg dateCriteriaCfg;

		public MemorySummaryReportTemplateOptionsCfg()
		{
			SetDefaultValues();
			// isNew marks an object that SerializeOut has not yet written; it is set after
			// SetDefaultValues so the object starts out as new and unsaved.
			isNew = true;
			isDirty = true;
		}

		public MemorySummaryReportTemplateOptionsCfg(MemorySummaryReportTemplateOptionsCfg cfg)
			: base(cfg)
		{
			sortBy = cfg.SortBy;
			sortOrder = cfg.SortOrder;
			showHistory = cfg.ShowHistory;
			// A new DateCriteriaCfg is built from the source's one, so the copy and the source
			// never share the same date criteria instance.
			dateCriteriaCfg = new DateCriteriaCfg(cfg.DateCriteriaCfg);
		}

		public MemorySummaryReportTemplateOptionsCfg(BinaryReader br)
		{
			// version
			byte version = br.ReadByte();
			// Only version 1 is known, so 0 and anything newer are rejected before any option
			// bytes are read.
			if (version > VERSION_1 || version == 0)
			{
				throw new Exception("MemorySummaryReportTemplateOptionsCfg: Invalid version");
			}

			// version 1
			sortBy = (MemorySummarySortableColumns)br.ReadByte();
			sortOrder = (SortOrders)br.ReadByte();
			showHistory = br.ReadBoolean();
			if (showHistory)
			{
				dateCriteriaCfg = new DateCriteriaCfg(br);
			}
			// When the history flag was false, no date criteria were stored, so a default one is
			// created; dateCriteriaCfg is therefore never null after reading.
			if (dateCriteriaCfg == null)
			{
				dateCriteriaCfg = new DateCriteriaCfg();
			}
		}

		public void SetDefaultValues()
		{
			SortBy = MemorySummarySortableColumns.Name;
			SortOrder = SortOrders.Ascending;
			ShowHistory = false;
			DateCriteriaCfg = new DateCriteriaCfg();
		}

		public override TemplateTypes Type
		{
			get { return TemplateTypes.Memory; }
		}

		public MemorySummarySortableColumns SortBy
		{
			get { return sortBy; }
			set
			{
				if (sortBy != value)
				{
					sortBy = value;
					isDirty = true;
				}
			}
		}

		public SortOrders SortOrder
		{
			get { return sortOrder; }
			set
			{
				if (sortOrder != value)
				{
					sortOrder = value;
					isDirty = true;
				}
			}
		}

		public bool ShowHistory
		{
			get { return showHistory; }
			set
			{
				if (showHistory != value)
				{
					showHistory = value;
					isDirty = true;
				}
				// This runs even when the value did not change, so turning history on always
				// leaves a date criteria object for SerializeOut to write.
				if (showHistory && (dateCriteriaCfg == null))
				{
					dateCriteriaCfg = new DateCriteriaCfg();
				}
			}
		}

		public DateCriteriaCfg DateCriteriaCfg
		{
			get { return dateCriteriaCfg; }
			set
			{
				dateCriteriaCfg = value;
				isDirty = true;
			}
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			// version 1
			bw.Write(VERSION_1);

			bw.Write((byte)sortBy);
			bw.Write((byte)sortOrder);
			bw.Write(showHistory);
			if (showHistory)
			{
				dateCriteriaCfg.SerializeOut(bw);
			}

			// Writing clears both flags, so an object that has just been written counts as saved.
			isNew = false;
			isDirty = false;
		}
	}
}
