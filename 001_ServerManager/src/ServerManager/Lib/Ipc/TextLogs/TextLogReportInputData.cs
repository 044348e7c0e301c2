using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Reports.LogMonitors;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.Views.TextLogs
{
    /// <summary>
    /// Request for a page of a text log report: the page, the report's filter items and how they
    /// combine.
    /// </summary>
    public class TextLogReportInputData : BaseInputData
    {
        public List<ReportFilterItemCfg> FilterItemCfgs;
        public DateTime StartDateTime;
        public FilterOptionTypes FilterOption;

        public TextLogReportInputData(Cmds cmd, int moveToPage, int daysPerPage, bool autoAdvance, List<ReportFilterItemCfg> filterItemCfgs, DayTimeXCfg dayTimeXCfg, FilterOptionTypes filterOption)
            : base(cmd, moveToPage, daysPerPage, autoAdvance, dayTimeXCfg)
        {
            FilterItemCfgs = filterItemCfgs;
            FilterOption = filterOption;
        }

        public TextLogReportInputData(Dats dats, BinaryReader br) : base(br)
        {
            byte itemCount = br.ReadByte();
            FilterItemCfgs = new List<ReportFilterItemCfg>();
            for (int i = 0; i < itemCount; i++)
            {
                FilterItemCfgs.Add(new ReportFilterItemCfg(dats, br));
            }

            StartDateTime = new DateTime(br.ReadInt64());
            FilterOption = (FilterOptionTypes)br.ReadByte();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write((byte)FilterItemCfgs.Count);
            foreach (ReportFilterItemCfg filterItemCfg in FilterItemCfgs)
            {
                filterItemCfg.SerializeOut(bw);
            }

            bw.Write(StartDateTime.Ticks);
            bw.Write((byte)FilterOption);
        }
    }
}
