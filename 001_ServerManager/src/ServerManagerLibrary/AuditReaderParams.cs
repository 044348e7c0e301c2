/*
 * Request parameters for reading audit entries: the base paging settings plus an optional
 * DataTableFilterModel. On the stream a boolean saying whether the filter is present comes first,
 * so a null filter costs one flag and stays null after reading.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    public class AuditReaderParams : BaseLogReaderParams
    {
        public DataTableFilterModel FilterModel;
        public AuditReaderParams() : base()
        {
        }

        public AuditReaderParams(
            LogReaderStates state,
            LogViewerPageTypes type,
            int moveToPage,
            int daysPerPage,
            bool? autoAdvance,
            DataTableFilterModel filterModel,
            DateTime? startDate = null) : base(state, type, moveToPage, daysPerPage, autoAdvance, startDate)
        {
            FilterModel = filterModel;
        }

        public AuditReaderParams(BinaryReader br) : base(br)
        {
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // When the flag is false, FilterModel keeps its current value, which is null on a new
            // instance.
            var flag = br.ReadBoolean();
            if(flag == true)
            {
                FilterModel = new DataTableFilterModel(br);
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            if (this.FilterModel == null)
            {
                bw.Write(false);
            }
            else
            {
                bw.Write(true);
                this.FilterModel.SerializeOut(bw);
            }
        }
    }
}
