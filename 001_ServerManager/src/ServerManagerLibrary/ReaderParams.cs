/*
 * Extends the base log reader parameters with three severity toggles (info, warning, critical) and
 * an optional FilterModel. In the binary stream these follow the base fields: the three toggles as
 * booleans, then a presence flag, then the FilterModel if there is one.
 */
using System.IO;

namespace ServerManagerLibrary
{
    public class ReaderParams : BaseLogReaderParams
    {
        public bool ShowInfo;
        public bool ShowWarning;
        public bool ShowCritical;
        public FilterModel FilterModel;
        
        public ReaderParams() { }
        public ReaderParams(LogReaderStates state, LogViewerPageTypes type, int moveToPage,
            int daysPerPage, bool? autoAdvance, bool showInfo, bool showWarning,
            bool showCritical, FilterModel filterModel, System.DateTime? startDate = null)
            : base(state, type, moveToPage, daysPerPage, autoAdvance, startDate)
        {
            ShowInfo = showInfo;
            ShowWarning = showWarning;
            ShowCritical = showCritical;
            FilterModel = filterModel;
        }
        public ReaderParams(BinaryReader br) : base(br) { }

        /// <summary>
        /// Reads the three toggles in the order SerializeOut wrote them, then the presence flag.
        /// FilterModel is read only when the flag is true; otherwise it keeps whatever value it
        /// already had.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            ShowInfo = br.ReadBoolean();
            ShowWarning = br.ReadBoolean();
            ShowCritical = br.ReadBoolean();
            if (br.ReadBoolean())
                this.FilterModel = new FilterModel(br);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(ShowInfo);
            bw.Write(ShowWarning);
            bw.Write(ShowCritical);
            // Writing false for a null FilterModel tells SerializeIn not to read one, which keeps
            // the stream aligned for any data that follows.
            if (FilterModel == null)
                bw.Write(false);
            else
            {
                bw.Write(true);
                FilterModel.SerializeOut(bw);
            }
        }
    }
}
