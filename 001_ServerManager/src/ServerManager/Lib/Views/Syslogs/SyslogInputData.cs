/*
 * Carries the syslog viewer's request settings (severity toggles, an optional filter and a start
 * time) across a binary stream, after the base input fields. The argument constructor builds it
 * for sending, and the reader constructor rebuilds it. SerializeOut must write its fields in
 * exactly the order that constructor reads them.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Filters;

namespace ServerManager.Lib.Views.Syslogs
{
    public class SyslogInputData : BaseInputData
    {
        public bool ShowInfo, ShowWarning, ShowCritical;
        public FilterCfg FilterCfg;
        public DateTime StartDateTime;

        public SyslogInputData(Cmds cmd, int moveToPage, int daysPerPage, bool autoAdvance, bool showInfo, bool showWarning, bool showCritical, FilterCfg filterCfg, DayTimeXCfg dayTimeXCfg) : base(cmd, moveToPage, daysPerPage, autoAdvance, dayTimeXCfg)
        {
            ShowInfo = showInfo;
            ShowWarning = showWarning;
            ShowCritical = showCritical;
            FilterCfg = filterCfg;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <remarks>This constructor is used when receiving input data into from the viewer.</remarks>
        public SyslogInputData(Dats dats, BinaryReader br) : base(br)
        {
            ShowInfo = br.ReadBoolean();
            ShowWarning = br.ReadBoolean();
            ShowCritical = br.ReadBoolean();
            // A flag precedes the filter so that a null FilterCfg survives the round trip: false
            // means no filter bytes follow, and FilterCfg stays null.
            bool loadFilter = br.ReadBoolean();

            if (loadFilter)
                FilterCfg = new FilterCfg(dats, br);

            // Stored as raw ticks. The argument constructor does not set StartDateTime, so it
            // travels as 0 ticks unless it is assigned first.
            StartDateTime = new DateTime(br.ReadInt64());
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(ShowInfo);
            bw.Write(ShowWarning);
            bw.Write(ShowCritical);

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
