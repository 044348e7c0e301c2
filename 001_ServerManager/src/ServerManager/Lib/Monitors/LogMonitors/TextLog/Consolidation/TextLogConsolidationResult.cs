/*
 * Holds the result of one text log consolidation run and one item per consolidated log file, with
 * the item's download, filter and save counts and its read position in the file. The result builds
 * its text outputs from the items: a full message, a short one that shows at most three items, a
 * trigger message that keeps only items above Unknown, text table rows, and a long per-log report
 * whose layout depends on the overall state. Each item saves and restores its counters, positions,
 * pending partial line and last entry through BinaryWriter/BinaryReader in a fixed field order,
 * and can also load from a DataRow. An item's message is either text set explicitly, for example
 * by SetDownloadMessage, or a summary built from the counters when the data is valid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation;

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.Consolidation
{
    public class TextLogConsolidationResult : BaseCollectionMonitorResult
    {
        public TextLogConsolidationResult() {}

        public TextLogConsolidationResult(DateTime startTime)
            : base(startTime)
        {
        }

        public TextLogConsolidationResult(BinaryReader br)
            : base(br)
        {
        }

        /// <summary>
        /// Items are copied one by one through the item copy constructor only when the source is a
        /// TextLogConsolidationResult; any other BaseResult gives only the base state and no items.
        /// </summary>
        public TextLogConsolidationResult(BaseResult result)
            : base(result)
        {
            TextLogConsolidationResult r = result as TextLogConsolidationResult;
            if (r != null)
            {
                foreach (TextLogConsolidationResultItem item in r.Items)
                {
                    this.items.Add(new TextLogConsolidationResultItem(item));
                }
            }
        }

        public override MonitorResult CreateCopy() { return new TextLogConsolidationResultItem(this); }
        public override ResultTypes Type { get { return ResultTypes.TextLogConsolidation; } }

        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, Exception ex)
        {
            return new TextLogConsolidationResultItem(key, ex);
        }

        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, MonitorStates monitorState, string message)
        {
            // The state and message passed in are ignored; the item is always built with
            // Unknown and no message.
            return new TextLogConsolidationResultItem(key, MonitorStates.Unknown, null);
        }

        /// <summary>
        /// Both overloads build the item the same way; readFromPacket does not change how it is
        /// read.
        /// </summary>
        public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br)
        {
            return new TextLogConsolidationResultItem(br);
        }

        public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br, bool readFromPacket)
        {
            return new TextLogConsolidationResultItem(br);
        }

        /// <summary>
        /// An explicitly set message wins. With no items, the text depends on whether the monitor
        /// is still Initialized. Otherwise each item takes one line, prefixed with its LogId in
        /// quotes unless already prefixed that way, and the whole property returns null as soon as
        /// any item's message is null.
        /// </summary>
        public override string Message
        {
            get
            {
                if (!string.IsNullOrEmpty(message))
                {
                    return message;
                }
                if (items == null || items.Count == 0)
                {
                    if (MonitorState == MonitorStates.Initialized)
                    {
                        return base.Message;
                    }
                    else
                    {
                        return "File not found.";
                    }
                }
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < items.Count; i++)
                {
                    TextLogConsolidationResultItem itemResult = (TextLogConsolidationResultItem)items[i];
                    if (sb.Length > 0) { sb.AppendLine(); }
                    string msg = itemResult.Message;
                    if (msg == null)
                    {
                        return null;
                    }
                    if (msg.StartsWith(string.Format("'{0}':", itemResult.LogId)))
                    {
                        sb.Append(msg);
                    }
                    else
                    {
                        sb.Append(string.Format("'{0}': {1}", itemResult.LogId, msg));
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Shows at most three items: when i reaches 2 and there are more than 3, a "..." line ends
        /// the list. For example, 5 items give items 0, 1 and 2 followed by "...", while exactly 3
        /// items are shown in full with no "...". With no items and no message it returns the
        /// message field unchanged, which may be null or empty.
        /// </summary>
        public override string ShortMessage
        {
            get
            {
                if (!string.IsNullOrEmpty(message))
                {
                    return message;
                }
                if (items == null || items.Count == 0)
                {
                    return message;
                }
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < items.Count; i++)
                {
                    TextLogConsolidationResultItem itemResult = (TextLogConsolidationResultItem)items[i];
                    if (sb.Length > 0) { sb.AppendLine(); }
                    sb.Append(string.Format("'{0}': {1}", itemResult.LogId, itemResult.Message));
                    if (i == 2 && items.Count > 3)
                    {
                        sb.AppendLine("\r\n...");
                        break;
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Only items whose MonitorState is above Unknown are listed, so an all-Unknown result
        /// gives an empty string. A message that already contains the item Key is used as it is;
        /// any other message is prefixed with the LogId.
        /// </summary>
        public override string TriggerMessage
        {
            get
            {
                if (!string.IsNullOrEmpty(message))
                {
                    return message;
                }
                if (items == null || items.Count == 0)
                {
                    return message;
                }
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < items.Count; i++)
                {
                    TextLogConsolidationResultItem itemResult = (TextLogConsolidationResultItem)items[i];
                    if (itemResult.MonitorState > MonitorStates.Unknown)
                    {
                        if (sb.Length > 0) { sb.AppendLine(); }
                        string msg = itemResult.Message;
                        if (msg.Contains(itemResult.Key))
                        {
                            sb.Append(msg);
                        }
                        else
                        {
                            sb.Append(string.Format("'{0}': {1}", itemResult.LogId, msg));
                        }
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Only the first row shows the template name and start time; later rows leave those cells
        /// empty so they read as continuation rows of the same result.
        /// </summary>
        public override void ToTxt(TemplateCfg templateCfg, AsciiTable tbl)
        {
            if (items == null || items.Count == 0)
            {
                tbl.AddRow(MonitorState.ToString(), templateCfg.Name, message, StartTimeString);
                return;
            }
            for (int i = 0; i < items.Count; i++)
            {
                TextLogConsolidationResultItem result = items[i] as TextLogConsolidationResultItem;
                if (i == 0)
                {
                    tbl.AddRow(result.MonitorState.ToString(), templateCfg.Name, result.ItemMessage, StartTimeString);
                }
                else
                {
                    tbl.AddRow(result.MonitorState.ToString(), string.Empty, result.ItemMessage, string.Empty);
                }
            }
        }

        /// <summary>
        /// Unlike the template form, every row repeats the host and start time and adds the LogId
        /// column.
        /// </summary>
        public override void ToTxt(HostCfg hostCfg, AsciiTable tbl)
        {
            if (items.Count == 0)
            {
                tbl.AddRow(MonitorState.ToString(), hostCfg.LongDisplay, string.Empty, message, StartTimeString);
                return;
            }
            foreach (TextLogConsolidationResultItem result in items)
            {
                tbl.AddRow(result.MonitorState.ToString(), hostCfg.LongDisplay, result.LogId, result.Message, StartTimeString);
            }
        }


        /// <summary>
        /// Builds one of three layouts: an alert block listing every mask name of the template when
        /// there are no items, a per-log table when the overall state is OK, and otherwise a
        /// per-log table where Error items show their message in place of the counters. All rows
        /// are joined with CRLF.
        /// </summary>
        public string LongMessage(HostTemplateContainer container)
        {
            StringBuilder sb = new StringBuilder(4096);
            if (items.Count == 0)
            {
                sb.Append("----------------------------------------\r\n");
                sb.AppendFormat("{0} Alert\r\n", MonitorState.ToString());
                sb.Append("----------------------------------------\r\n");
                sb.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
                sb.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
                sb.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
                string masks = null;
                // The template's BaseCfg is cast to TextLogConsolidationTemplateCfg, so any other
                // configuration type throws InvalidCastException. Mask names are joined with ", ";
                // with no masks the string stays null and the line is printed with nothing after
                // the label.
                foreach (MaskCfg mc in ((TextLogConsolidationTemplateCfg)container.TemplateCfg.BaseCfg).MaskCfgs)
                {
                    if (masks == null)
                    {
                        masks = mc.Name;
                    }
                    else
                    {
                        masks = masks + ", " + mc.Name;
                    }
                }
                sb.AppendFormat("Masks:     {0}\r\n", masks);
                sb.AppendFormat("Message:   {0}", Message);
            }
            else if (MonitorState == MonitorStates.OK)
            {
                sb.Append("----------------------------------------\r\n");
                sb.Append("Text Log Consolidation Complete\r\n");
                sb.Append("----------------------------------------\r\n");
                sb.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
                sb.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
                sb.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
                sb.Append("----------------------------------------\r\n");

                foreach (TextLogConsolidationResultItem result in items)
                {
                    AsciiTable itemTbl = new AsciiTable();
                    itemTbl.ShowHeader = false;
                    itemTbl.ShowBoarders = false;
                    itemTbl.AddColumn(string.Empty, Alignment.LEFT);
                    itemTbl.AddColumn(string.Empty, Alignment.LEFT);
                    // In the OK layout an item is labelled with its FileName; the other layout
                    // uses LogId.
                    itemTbl.AddRow("Log:", result.FileName);
                    itemTbl.AddRow("Status:", result.MonitorState.ToString());
                    itemTbl.AddRow("Downloaded:", result.NumberOfEntriesDownloadedString);
                    itemTbl.AddRow("Filtered:", result.NumberOfEntriesFilteredString);
                    itemTbl.AddRow("Saved:", result.NumberOfEntriesWrittenString);
                    itemTbl.AddRow("From:", result.FromString);
                    itemTbl.AddRow("To:", result.LastKnownLengthString);
                    // The Mask row appears only when the item key (the mask) differs from the file
                    // name, so an item keyed by its own file name does not show the same name
                    // twice.
                    if (result.Key != result.FileName)
                    {
                        itemTbl.AddRow("Mask:", result.Key);
                    }
                    sb.AppendLine(itemTbl.Generate());
                    sb.AppendLine("----------------------------------------");
                }
            }
            else
            {
                sb.Append("----------------------------------------\r\n");
                sb.Append("Text Log Consolidation Complete\r\n");
                sb.Append("----------------------------------------\r\n");
                sb.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
                sb.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
                sb.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
                sb.Append("----------------------------------------\r\n");

                foreach (TextLogConsolidationResultItem result in items)
                {
                    AsciiTable itemTbl = new AsciiTable();
                    itemTbl.ShowHeader = false;
                    itemTbl.ShowBoarders = false;
                    itemTbl.AddColumn(string.Empty, Alignment.LEFT);
                    itemTbl.AddColumn(string.Empty, Alignment.LEFT);
                    itemTbl.AddRow("Log:", result.LogId);
                    itemTbl.AddRow("Status:", result.MonitorState.ToString());
                    if (result.MonitorState == MonitorStates.Error)
                    {
                        itemTbl.AddRow("Error:", result.Message);
                    }
                    else
                    {
                        itemTbl.AddRow("Downloaded:", result.NumberOfEntriesDownloadedString);
                        itemTbl.AddRow("Filtered:", result.NumberOfEntriesFilteredString);
                        itemTbl.AddRow("Saved:", result.NumberOfEntriesWrittenString);
                        itemTbl.AddRow("From:", result.FromString);
                        itemTbl.AddRow("To:", result.LastKnownLengthString);
                    }
                    if (result.Key != result.FileName)
                    {
                        itemTbl.AddRow("Mask:", result.Key);
                    }
                    sb.AppendLine(itemTbl.Generate());
                    sb.AppendLine("----------------------------------------");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Items are compared by position, so the same items in a different order count as a
        /// change. A pair counts as different only when both Key and FileName differ, so a match on
        /// either one is enough before the states are compared.
        /// </summary>
        public override bool ItemStatesEqual(BaseCollectionMonitorResult result)
        {
            if (this.items.Count != result.Items.Count)
            {
                return false;
            }
            for (int ctr = 0; ctr < this.items.Count; ctr++)
            {
                if (this.items[ctr].Key != result.Items[ctr].Key && ((TextLogConsolidationResultItem)this.items[ctr]).FileName != ((TextLogConsolidationResultItem)result.Items[ctr]).FileName)
                {
                    return false;
                }
                if (this.items[ctr].MonitorState != result.Items[ctr].MonitorState)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Removes the first item whose key and file name both match. The method returns right
        /// after Remove, so the foreach never continues over the changed list.
        /// </summary>
        public void RemoveItem(string key, string fileName)
        {
            foreach (TextLogConsolidationResultItem resultItem in this.items)
            {
                if (resultItem.Key == key && resultItem.FileName == fileName)
                {
                    this.items.Remove(resultItem);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Per-file state for one consolidation pass: entry counts, the read start position (From) and
    /// the last known file length, plus the unfinished line and last entry that carry over into the
    /// next read.
    /// </summary>
    public class TextLogConsolidationResultItem : BaseFileResultItem
    {
        public uint NumberOfEntriesDownloaded;
        public uint NumberOfEntriesFiltered;
        public uint NumberOfEntriesWritten;
        public long From;
        public long LastKnownLength;

        public string PendingSingleLineData;
        public TextLogEntry LastEntry;

        public TextLogConsolidationResultItem() { }

        public TextLogConsolidationResultItem(string mask) : base(mask) { }
        public TextLogConsolidationResultItem(string mask, Exception ex) : base(mask, ex) { }
        public TextLogConsolidationResultItem(string mask, MonitorStates monitorState, string message) : base(mask ,monitorState, message) { }

        public TextLogConsolidationResultItem(string mask, string fileName) : base(mask, fileName) { }
        public TextLogConsolidationResultItem(string mask, string fileName, Exception ex) : base(mask, fileName, ex) { }
        public TextLogConsolidationResultItem(string mask, string fileName, MonitorStates monitorState, string message) : base(mask, fileName, monitorState, message) { }

        /// <summary>
        /// Reads the fields in the same order SerializeOut writes them, after the base fields. The
        /// last entry is present only when a true flag follows the pending line, and then a version
        /// byte comes first that selects how the entry is parsed.
        /// </summary>
        public TextLogConsolidationResultItem(BinaryReader br) : base(br)
        {
            NumberOfEntriesDownloaded = br.ReadUInt32();
            NumberOfEntriesFiltered = br.ReadUInt32();
            NumberOfEntriesWritten = br.ReadUInt32();
            From = br.ReadInt64();
            LastKnownLength = br.ReadInt64();

            PendingSingleLineData = br.ReadString();
            bool containsTLE = br.ReadBoolean();
            if (containsTLE)
            {
                LogRepository.FileSystem.TLFVersion tlfVersion = (LogRepository.FileSystem.TLFVersion)br.ReadByte();
                LastEntry = new TextLogEntry(tlfVersion, br);
            }
        }

        /// <summary>
        /// The five counters are read from consecutive DataRow columns starting at index 7, in this
        /// order; the row layout must place them exactly there.
        /// </summary>
        public TextLogConsolidationResultItem(DataRow dr)
            : base(dr)
        {
            int index = 7;
            NumberOfEntriesDownloaded = DBBase.GetUInt(dr, index++);
            NumberOfEntriesFiltered = DBBase.GetUInt(dr, index++);
            NumberOfEntriesWritten = DBBase.GetUInt(dr, index++);
            From = DBBase.GetInt(dr, index++);
            LastKnownLength = DBBase.GetInt(dr, index++);
        }

        public TextLogConsolidationResultItem(TextLogConsolidationResultItem itemResult) : base(itemResult)
        {
            NumberOfEntriesDownloaded = itemResult.NumberOfEntriesDownloaded;
            NumberOfEntriesFiltered = itemResult.NumberOfEntriesFiltered;
            NumberOfEntriesWritten = itemResult.NumberOfEntriesWritten;
            From = itemResult.From;
            LastKnownLength = itemResult.LastKnownLength;

            PendingSingleLineData = itemResult.PendingSingleLineData;
            // LastEntry is assigned, not cloned, so the copy and the source refer to the same
            // entry object.
            LastEntry = itemResult.LastEntry;
        }

        public TextLogConsolidationResultItem(BaseCollectionMonitorResult result) : base(result) { }

        /// <summary>
        /// The short name of the file, without its directory.
        /// </summary>
        public string Name { get { return Path.GetFileName(FileName ?? string.Empty); } }

        public override MonitorResult CreateCopy() { return new TextLogConsolidationResultItem(this); }
        public override ResultTypes Type { get { return ResultTypes.TextLogConsolidationItem; } }

        /// <summary>
        /// Field order must stay in step with the BinaryReader constructor, or later fields are
        /// read from the wrong bytes. When a last entry exists, the flag is followed by a version
        /// byte and then the entry itself.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(NumberOfEntriesDownloaded);
            bw.Write(NumberOfEntriesFiltered);
            bw.Write(NumberOfEntriesWritten);
            bw.Write(From);
            bw.Write(LastKnownLength);
            bw.WriteString(PendingSingleLineData);
            if (LastEntry != null)
            {
                bw.Write(true);
                bw.Write((byte)0);
                LastEntry.SerializeOut(bw);
            }
            else
            {
                bw.Write(false);
            }
        }

        /// <summary>
        /// Text set explicitly, for example by SetDownloadMessage, wins. Otherwise valid data gives
        /// the computed download summary and invalid data falls back to the base message.
        /// </summary>
        public override string Message
        {
            get
            {
                if (!string.IsNullOrEmpty(message))
                {
                    return message;
                }
                if (IsDataValid)
                {
                    return DownloadMessage;
                }
                else
                {
                    return base.Message;
                }
            }
        }

        /// <summary>
        /// In the OK state the path-or-file-not-found resource text is kept as the saved message
        /// instead of whatever the base class would save.
        /// </summary>
        public override string SaveMessage
        {
            get
            {
                if (MonitorState == MonitorStates.OK && message == Properties.Resources.STR_PATH_OR_FILE_NOT_FOUND)
                {
                    return message;
                }
                else
                {
                    return base.SaveMessage;
                }
            }
        }

        /// <summary>
        /// Sets the state to OK, stamps the end time and stores the summary text. After this,
        /// Message returns that stored text, and later changes to the counters do not alter it.
        /// </summary>
        public void SetDownloadMessage()
        {
            MonitorState = MonitorStates.OK;
            EndTime = DateTime.Now;
            message = DownloadMessage;
        }

        /// <summary>
        /// Filtered appears only when its count is above zero. For example, 1200 downloaded, 0
        /// filtered and 1200 saved gives "Downloaded: 1,200  Saved: 1,200  From: ...  To: ...",
        /// with number grouping from the current culture.
        /// </summary>
        private string DownloadMessage
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("Downloaded: " + NumberOfEntriesDownloadedString);
                if (NumberOfEntriesFiltered > 0)
                {
                    sb.Append("  Filtered: " + NumberOfEntriesFilteredString);
                }
                sb.Append("  Saved: " + NumberOfEntriesWrittenString);
                sb.Append("  From: " + FromString);
                sb.Append("  To: " + LastKnownLengthString);
                return sb.ToString();
            }
        }

        /// <summary>
        /// This and the other counter strings use the "n0" format, which adds group separators and
        /// no decimals (1234567 gives "1,234,567" under en-US). They return an empty string when
        /// the data is not valid, so tables show blank cells instead of zeros.
        /// </summary>
        public string NumberOfEntriesDownloadedString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }
                return string.Format("{0:n0}", NumberOfEntriesDownloaded);
            }
        }

        public string NumberOfEntriesFilteredString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }
                return string.Format("{0:n0}", NumberOfEntriesFiltered);
            }
        }

        public string NumberOfEntriesWrittenString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }
                return string.Format("{0:n0}", NumberOfEntriesWritten);
            }
        }

        public string FromString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }
                return string.Format("{0:n0}", From);
            }
        }

        public string LastKnownLengthString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }
                return string.Format("{0:n0}", LastKnownLength);
            }
        }
    }

    /// <summary>
    /// Holds a mask configuration together with a FileSystemWatcher; the class has no logic of its
    /// own.
    /// </summary>
    public class DWData
    {
        public MaskCfg MaskCfg;
        public System.IO.FileSystemWatcher Watcher;
    }
}
