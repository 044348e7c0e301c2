/*
 * Holds a batch of syslog items based on row positions, or an error, for the viewer. It sits on
 * top of the base fields that carry the latest and oldest positions. Its stream layout matches the
 * page-based output: a repository id behind a presence flag, the total entry count, the item
 * count, one version byte when items follow, then each item. The reader constructor must consume
 * the fields in the same order SerializeOut writes them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.LogRepository;

namespace ServerManager.Lib.Views.Syslogs
{
    public class SyslogOutputMaxRowData : BaseOutputMaxRowData
    {
        public int TotalEntryCount;
        public List<MyListItem> Items;
        public RepositorySyslogId RepLogId;

        public SyslogOutputMaxRowData(RepositorySyslogId repLogId, Cmds cmdResponse, int latestPosition, int oldestPosition, bool clear, bool autoAdvance, int totalEntryCount, List<MyListItem> items) : base(cmdResponse, latestPosition, oldestPosition, clear, autoAdvance)
        {
            RepLogId = repLogId;
            TotalEntryCount = totalEntryCount;
            Items = items;
        }

        public SyslogOutputMaxRowData(Exception ex) : base(ex)
        {
        }

        /// <summary>
        /// Reads the base fields first, then this class's own. RepLogId may stay null when the flag
        /// is false, and it is still passed to every item.
        /// </summary>
        public SyslogOutputMaxRowData(Dats dats, BinaryReader br) : base(br)
        {
            if (br.ReadBoolean())
            {
                RepLogId = new RepositorySyslogId(dats, br);
            }

            TotalEntryCount = br.ReadInt32();

            // Read the Itmes
            int itemCount = br.ReadInt32();
            if (itemCount > 0)
            {
                // The version byte is read once and applied to every item in the batch. The writer
                // always sends Version_1.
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
                // Both a null Items list and the exception constructor end up here. They produce a
                // zero count, which reads back as null Items.
                bw.Write((Int32)0);
            }
            else
            {
                bw.Write(Items.Count);
                // This byte is written only when items follow, matching the reader, which skips it
                // when the count is 0.
                if (Items.Count > 0)
                {
                    bw.Write((byte)ServerManager.Lib.LogRepository.FileSystem.SLFVersion.Version_1); // MyListItem constructor version byte version
                }
                foreach (MyListItem myListItem in Items)
                {
                    myListItem.SerializeOut(bw);
                }
            }
        }
    }
}
