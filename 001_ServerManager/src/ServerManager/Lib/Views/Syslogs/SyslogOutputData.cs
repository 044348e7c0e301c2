/*
 * Holds one page of syslog results, or an error, to send back to the viewer, serialized after the
 * base output fields. SerializeOut writes a presence flag and the repository id, the total entry
 * count, the item count, a version byte and then each item. The reader constructor consumes them
 * in the same order. Each item is read using the repository id and version read before it, so
 * those must come ahead of the items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.LogRepository;

namespace ServerManager.Lib.Views.Syslogs
{
    public class SyslogOutputData : BaseOutputData
    {
        public int TotalEntryCount;
        public List<MyListItem> Items;
        public RepositorySyslogId RepLogId;

        public SyslogOutputData(RepositorySyslogId repLogId, Cmds cmdResponse, long pageLatestDT, long pageOldestDT, int currentPage, int totalPages, bool clear, bool autoAdvance, int totalEntryCount, List<MyListItem> items) : base(cmdResponse, pageLatestDT, pageOldestDT, currentPage, totalPages, clear, autoAdvance)
        {
            RepLogId = repLogId;
            TotalEntryCount = totalEntryCount;
            Items = items;
        }

        /// <summary>
        /// On the error path only the base keeps the exception. RepLogId and Items stay null, so
        /// SerializeOut writes a false flag and a zero count.
        /// </summary>
        public SyslogOutputData(Exception ex) : base(ex)
        {
        }

        public SyslogOutputData(Dats dats, BinaryReader br) : base(br)
        {
            if (br.ReadBoolean())
            {
                RepLogId = new RepositorySyslogId(dats, br);
            }

            TotalEntryCount = br.ReadInt32();

            // Read the Itmes
            int itemCount = br.ReadInt32();
            // With a count of 0 no version byte is read, and Items stays null rather than becoming
            // an empty list.
            if (itemCount > 0)
            {
                ServerManager.Lib.LogRepository.FileSystem.SLFVersion readSLFVersion = (ServerManager.Lib.LogRepository.FileSystem.SLFVersion)br.ReadByte();
                Items = new List<MyListItem>();
                for (int rowPosition = 0; rowPosition < itemCount; rowPosition++)
                {
                    Items.Add(new MyListItem (RepLogId, readSLFVersion, br));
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
                // A null list is written as count 0, so it also reads back as null.
                bw.Write((Int32)0);
            }
            else
            {
                bw.Write(Items.Count);
                // The reader expects this byte only when the count is non-zero. An empty list
                // writes only the count.
                if (Items.Count > 0)
                    bw.Write((byte)ServerManager.Lib.LogRepository.FileSystem.SLFVersion.Version_1); // MyListItem constructor version byte version
                foreach (MyListItem myListItem in Items)
                {
                    myListItem.SerializeOut(bw);
                }
            }
        }
    }
}
