using System;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.Views.TextLogs
{
    /// <summary>
    /// Request for a page of consolidated text log entries: the page, the filter and, for the
    /// newest-rows view, the day to start from.
    /// </summary>
    public class TextLogInputData : BaseInputData
    {
        public FilterCfg FilterCfg;
        public DateTime StartDateTime;

        public TextLogInputData(Cmds cmd, int moveToPage, int daysPerPage, bool autoAdvance, FilterCfg filterCfg, DayTimeXCfg dayTimeXCfg) : base(cmd, moveToPage, daysPerPage, autoAdvance, dayTimeXCfg)
        {
            FilterCfg = filterCfg;
        }

        public TextLogInputData(Dats dats, BinaryReader br) : base(br)
        {
            if (br.ReadBoolean())
            {
                FilterCfg = new FilterCfg(dats, br);
            }

            StartDateTime = new DateTime(br.ReadInt64());
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            if (FilterCfg == null)
            {
                bw.Write(false);
            }
            else
            {
                bw.Write(true);
                FilterCfg.SerializeOut(bw);
            }

            bw.Write(StartDateTime.Ticks);
        }
    }
}
