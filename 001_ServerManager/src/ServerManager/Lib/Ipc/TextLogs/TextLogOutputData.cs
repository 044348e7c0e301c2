using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.LogRepository;

namespace ServerManager.Lib.Views.TextLogs
{
    /// <summary>
    /// Response with one page of text log entries. The field order must match between the stream
    /// reader and SerializeOut.
    /// </summary>
    public class TextLogOutputData : BaseOutputData
    {
        public int TotalEntryCount;
        public List<MyListItem> Items;
        public RepositoryTextLogId RepLogId;

        public TextLogOutputData(RepositoryTextLogId repLogId, Cmds cmdResponse, long pageLatestDT, long pageOldestDT, int currentPage, int totalPages, bool clear, bool autoAdvance, int totalEntryCount, List<MyListItem> items) : base(cmdResponse, pageLatestDT, pageOldestDT, currentPage, totalPages, clear, autoAdvance)
        {
            RepLogId = repLogId;
            TotalEntryCount = totalEntryCount;
            Items = items;
        }

        public TextLogOutputData(Exception ex) : base(ex)
        {
        }

        public TextLogOutputData(Dats dats, BinaryReader br) : base(br)
        {
            // A null RepLogId is sent as a false flag and read back as null. Items are still built
            // with it.
            if (br.ReadBoolean())
            {
                RepLogId = new RepositoryTextLogId(dats, br);
            }

            TotalEntryCount = br.ReadInt32();

            // Read the Itmes
            int itemCount = br.ReadInt32();
            if (itemCount > 0)
            {
                ServerManager.Lib.LogRepository.FileSystem.TLFVersion readTLFVersion = (ServerManager.Lib.LogRepository.FileSystem.TLFVersion)br.ReadByte();
                Items = new List<MyListItem>();
                for (int rowPosition = 0; rowPosition < itemCount; rowPosition++)
                {
                    Items.Add(new MyListItem (RepLogId, readTLFVersion, br));
                }
            }
        }

        public override void SerializeOut(System.IO.BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Write the RepLogId:
            if (RepLogId == null)
            {
                bw.Write(false);
            }
            else
            {
                bw.Write(true);
                RepLogId.SerializeOut(bw);
            }

            bw.Write(TotalEntryCount);

            // Write the Items:
            if (Items == null)
            {
                // A null list is sent as count 0 with no version byte, which matches the reader's
                // itemCount > 0 check.
                bw.Write((Int32)0);
            }
            else
            {
                bw.Write(Items.Count);
                if (Items.Count > 0)
                {
                    bw.Write((byte)0); // MyListItem constructor version byte
                }
                foreach (MyListItem myListItem in Items)
                {
                    myListItem.SerializeOut(bw);
                }
            }
        }
    }
}
