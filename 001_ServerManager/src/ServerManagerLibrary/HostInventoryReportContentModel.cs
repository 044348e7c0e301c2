/*
 * Holds a list of host inventory report results and writes it to or reads it from a binary stream.
 * The base class data comes first, then a one-byte format version, then a four-byte item count,
 * then each result in order. Reading must follow the same order as writing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ServerManagerLibrary
{
    public class HostInventoryReportContentModel : BaseModel
    {
        public List<HostInventoryReportResultModel> ResultModels { get; private set; }

        private const byte VERSION_0 = 0x00;

        public HostInventoryReportContentModel() : base()
        {
            ResultModels = new List<HostInventoryReportResultModel>();
        }


        /// <summary>
        /// Keeps the caller's list reference rather than copying it, so a null argument leaves
        /// ResultModels null.
        /// </summary>
        public HostInventoryReportContentModel(List<HostInventoryReportResultModel> resultModels)
        {
            this.ResultModels = resultModels;
        }



        /// <summary>
        /// Items read here are added after any results already in the list, since the list is not
        /// cleared first.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            byte version = br.ReadByte();
            switch(version)
            {
                case VERSION_0:
                    uint size = br.ReadUInt32();
                    for (int i = 0; i < size; i++)
                    {
                        ResultModels.Add(new HostInventoryReportResultModel(br));
                    }
                    break;
                default:
                    // Any version byte other than VERSION_0 stops the read with a
                    // VersionException.
                    throw new VersionException(this, version);    
            }                    
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_0);

            // The int Count takes four bytes, which matches the ReadUInt32 in SerializeIn; for
            // example, three results are written as the count 3 followed by three result records.
            bw.Write(ResultModels.Count);
            foreach (HostInventoryReportResultModel szModel in ResultModels)
            {
                szModel.SerializeOut(bw);
            }           
        }
    }
}
