/*
 * Reader parameters for service logs. They add info, warning and critical toggles and an optional
 * FilterModel to the base fields and carry them through the binary stream after those fields.
 */
using System.IO;

namespace ServerManagerLibrary
{
    public class ServiceLogReaderParams : BaseLogReaderParams
    {
        public bool ShowInfo;
        public bool ShowWarning;
        public bool ShowCritical;
        public FilterModel FilterModel;
        
        public ServiceLogReaderParams() { }

        public ServiceLogReaderParams(LogReaderStates state, LogViewerPageTypes type, int moveToPage,
            int daysPerPage, bool? autoAdvance, bool showInfo, bool showWarning,
            bool showCritical, FilterModel filterModel, System.DateTime? startDate = null)
            : base(state, type, moveToPage, daysPerPage, autoAdvance, startDate)
        {
            ShowInfo = showInfo;
            ShowWarning = showWarning;
            ShowCritical = showCritical;
            FilterModel = filterModel;
        }

        public ServiceLogReaderParams(BinaryReader br) : base(br) { }

        /// <summary>
        /// After the base fields it reads three booleans and then a flag that says whether a
        /// FilterModel follows. When the flag is false, the current FilterModel is left as it was.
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
            // A null FilterModel is written as a single false flag and nothing more; otherwise
            // true is written, followed by the model's own serialized data.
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
