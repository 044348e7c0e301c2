/*
 * Carries a syslog report request after the base input fields: severity toggles, a list of report
 * filter items, a start time and a filter option. SerializeOut and the reader constructor must
 * agree exactly on field order, because nothing in the stream marks where each field begins.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Reports.LogMonitors;
using ServerManager.Lib.Filters;
using ServerManager.Lib.LogRepository;

namespace ServerManager.Lib.Views.Syslogs
{
    public class SyslogReportInputData : BaseInputData
    {
        public bool ShowInfo, ShowWarning, ShowError;
        public List<ReportFilterItemCfg> FilterItemCfgs;
        public DateTime StartDateTime;
        public FilterOptionTypes FilterOption;

        public SyslogReportInputData(Cmds cmd, int moveToPage, int daysPerPage, bool autoAdvance, bool showInfo, bool showWarning, bool showError, List<ReportFilterItemCfg> filterItemCfgs, DayTimeXCfg dayTimeXCfg, FilterOptionTypes filterOption)
            : base(cmd, moveToPage, daysPerPage, autoAdvance, dayTimeXCfg)
        {
            ShowInfo = showInfo;
            ShowWarning = showWarning;
            ShowError = showError;
            FilterItemCfgs = filterItemCfgs;
            FilterOption = filterOption;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <remarks>This constructor is used when receiving input data into from the viewer.</remarks>
        public SyslogReportInputData(Dats dats, BinaryReader br) : base(br)
        {
            ShowInfo = br.ReadBoolean();
            ShowWarning = br.ReadBoolean();
            ShowError = br.ReadBoolean();

            // The count is a single byte, so the list must hold at most 255 entries to survive the
            // round trip. The reader always creates a list, which is empty when the count is 0.
            byte itemCount = br.ReadByte();
            FilterItemCfgs = new List<ReportFilterItemCfg>();
            for (int i = 0; i < itemCount; i++)
            {
                FilterItemCfgs.Add(new ReportFilterItemCfg(dats, br));
            }

            StartDateTime = new DateTime(br.ReadInt64());
            // The enum travels as one byte, so its values must fit in the range 0 to 255.
            FilterOption = (FilterOptionTypes)br.ReadByte();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(ShowInfo);
            bw.Write(ShowWarning);
            bw.Write(ShowError);

            // FilterItemCfgs must be non-null here. Unlike the single filter in the plain input
            // data, no presence flag is written for it.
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
