using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

using Renci.SshNet;

using ServerManager.Lib.Export;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Security;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.TextLog;
using ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation;

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.Consolidation
{
    /// <summary>
    /// Reads the new part of every file of each mask, from the length recorded in the file's last
    /// result item, splits it into entries by the mask's entry pattern, drops the entries the
    /// consolidation filter refuses, writes the rest to the log repository (under the logical
    /// file name when the mask uses one) and hands them to the mask's filters.
    /// </summary>
    public class TextLogConsolidationMonitor : BaseFunctionMonitor
    {
        private TextLogConsolidationTemplateCfg typeCfg;
        private StateDat typeState;
        private MaskCfg currentMaskCfg;
        private string currentFileName;
        private TextLogConsolidationResultItem resultItem;
        private IRepositoryTextLog rel;
        private SftpClient sftpClient;
        private Impersonation imp;
        private int msgInc;
        private int msgTotal;
        private const int MESSAGE_OUTPUT_FREQ = 1000;

        public TextLogConsolidationMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer)
        {
        }

        protected override void Initialize(bool controlThread)
        {
            base.Initialize(controlThread);
            typeCfg = (TextLogConsolidationTemplateCfg)templateCfg.BaseCfg;
            typeState = (StateDat)state;
        }

        /// <summary>
        /// Every file of every mask, under the state lock; the timer rules run after the lock is
        /// released.
        /// </summary>
        protected override MonitorResult Execute()
        {
            typeState.Lock(true);

            try
            {
                TextLogConsolidationResult result = new TextLogConsolidationResult();
                typeState.SynchronizeObjectPointer(true, this);
                Connect();

                foreach (MaskCfg maskCfg in typeCfg.MaskCfgs)
                {
                    currentMaskCfg = maskCfg;

                    try
                    {
                        Execute(maskCfg, new List<string>(typeState.GetMatchingFiles(maskCfg)), result);
                    }
                    finally
                    {
                        currentMaskCfg = null;
                    }
                }

                result.SetMonitorState();
                return result;
            }
            finally
            {
                Disconnect();
                typeState.UnLock();
                typeState.OnTimerCallback(DateTime.Now, this);
            }
        }

        public override MonitorResult ExecuteCollectionItem(object item)
        {
            typeState.Lock(true);

            try
            {
                return base.ExecuteCollectionItem(item);
            }
            finally
            {
                typeState.UnLock();
            }
        }

        /// <summary>
        /// item is object[] { MaskCfg, string or List&lt;string&gt; }: the files of the mask to read
        /// once more (the state asks for this before it forgets a vanished file). The previous
        /// result is copied and only the items of those files are replaced.
        /// </summary>
        protected override MonitorResult ExecuteCollectionItemImpl(object item)
        {
            object[] itemTypes = (object[])item;
            MaskCfg maskCfg = (MaskCfg)itemTypes[0];
            List<string> fileNames = itemTypes[1] as List<string> ?? new List<string> { (string)itemTypes[1] };

            TextLogConsolidationResult result = (TextLogConsolidationResult)state.Result;
            result = result == null ? new TextLogConsolidationResult() : new TextLogConsolidationResult(result);

            try
            {
                Connect();
                currentMaskCfg = maskCfg;
                Execute(maskCfg, fileNames, result);
            }
            finally
            {
                currentMaskCfg = null;
                Disconnect();
            }

            result.Message = null;
            result.SetMonitorState();
            return result;
        }

        private void Connect()
        {
            if (hostCfg.SftpClientCfg.Enabled)
            {
                sftpClient = hostCfg.CreateSftpClient();
            }
            else
            {
                imp = new Impersonation(hostCfg);
            }
        }

        private void Disconnect()
        {
            if (imp != null)
            {
                imp.Disconnect();
                imp = null;
            }

            if (sftpClient != null)
            {
                sftpClient.Disconnect();
                sftpClient = null;
            }
        }

        /// <summary>
        /// A mask that matches no file gets one item of its own, an error unless missing files are
        /// ignored. Each file read replaces the item of that mask and file.
        /// </summary>
        private void Execute(MaskCfg maskCfg, List<string> fileNames, TextLogConsolidationResult result)
        {
            if (fileNames.Count == 0)
            {
                TextLogConsolidationResultItem item = typeCfg.IgnoreFileNotFoundErrors
                    ? new TextLogConsolidationResultItem(maskCfg.Name, MonitorStates.OK, Properties.Resources.STR_PATH_OR_FILE_NOT_FOUND)
                    : new TextLogConsolidationResultItem(maskCfg.Name, new Exception(Properties.Resources.STR_PATH_OR_FILE_NOT_FOUND));
                item.EndTime = DateTime.Now;
                result.RemoveItem(maskCfg.Name);
                result.Add(item);
                return;
            }

            foreach (string fileName in fileNames)
            {
                if (signalStop)
                {
                    throw new Exception(CANCELED_MSG);
                }

                Status(Priority.Debug, string.Format("Scanning '{0}'...", fileName));
                TextLogConsolidationResultItem item = Execute(maskCfg, typeState.GetMaskCfgFilterImpls(maskCfg, fileName), fileName);

                foreach (BaseCollectionMonitorResultItem old in result.GetResults(maskCfg.Name))
                {
                    if (((TextLogConsolidationResultItem)old).FileName == fileName || string.IsNullOrEmpty(((TextLogConsolidationResultItem)old).FileName))
                    {
                        result.RemoveItem(old);
                    }
                }

                result.Add(item);
            }
        }

        /// <summary>
        /// Reads one file from its last known length (from its start when it is new, or all of it
        /// with READALL); a file shorter than that length was truncated and is read again after
        /// the last entry stored. Errors are stored on the item.
        /// </summary>
        private TextLogConsolidationResultItem Execute(MaskCfg maskCfg, MaskCfgFilterImpls maskCfgFilterImpls, string fileName)
        {
            currentFileName = fileName;
            resultItem = new TextLogConsolidationResultItem(maskCfg.Name, fileName);
            StreamReader sr = null;

            try
            {
                Status(Priority.Debug, "Downloading...");
                sr = hostCfg.SftpClientCfg.Enabled ? sftpClient.OpenText(fileName) : CBFile.OpenStreamReader(fileName, true);

                if (sr.BaseStream.CanSeek == false)
                {
                    throw new Exception("Unable to consolidate file.  File seek not supported.");
                }

                long lastKnownLength = 0;
                TextLogConsolidationResultItem lastItem = (TextLogConsolidationResultItem)typeState.GetLastItemResult(maskCfg.Name, fileName);

                if (maskCfg.ReadMethod != ReadMethods.READALL && lastItem != null && lastItem.MonitorState != MonitorStates.Initialized)
                {
                    lastKnownLength = lastItem.LastKnownLength;
                    resultItem.PendingSingleLineData = lastItem.PendingSingleLineData;
                    resultItem.LastEntry = lastItem.LastEntry;
                }
                else if (maskCfg.ReadMethod == ReadMethods.EOF)
                {
                    // A file first seen in EOF mode is only skipped to its end; later reads pick
                    // up the text written after that.
                    lastKnownLength = sr.BaseStream.Length;
                }

                if (sr.BaseStream.Length < lastKnownLength)
                {
                    Status(Priority.Notice, string.Format("File truncated.  Last Known Length: {0}  Current Length: {1}", lastKnownLength, sr.BaseStream.Length));
                    resultItem.PendingSingleLineData = null;

                    if (lastItem.LastEntry != null)
                    {
                        sr = TruncateHelper.AdvanceToLastPosition(maskCfg.EntryPatternCfg, fileName, sr, lastItem.LastEntry.Message, this);
                    }
                }
                else
                {
                    sr.BaseStream.Seek(lastKnownLength, SeekOrigin.Begin);
                }

                resultItem.From = sr.BaseStream.Position;

                OpenRepository(maskCfg);
                ReadLines(maskCfg, maskCfgFilterImpls, sr);
                resultItem.LastKnownLength = sr.BaseStream.Position;

                if (resultItem.NumberOfEntriesWritten > 0)
                {
                    Status(Priority.Debug, string.Format("Committing {0} entries...", resultItem.NumberOfEntriesWritten));
                    rel.CommitSession(ref signalStop);
                }

                if (resultItem.NumberOfEntriesWritten > 0 && maskCfgFilterImpls != null)
                {
                    MonitorStatus monitorStatus = null;

                    foreach (FilterImpl filterImpl in maskCfgFilterImpls.FilterImpls)
                    {
                        MonitorStatus ms = filterImpl.Execute(this);

                        if (ms != null && (monitorStatus == null || ms.MonitorState > monitorStatus.MonitorState))
                        {
                            monitorStatus = ms;
                        }
                    }

                    if (monitorStatus != null)
                    {
                        resultItem.MonitorState = monitorStatus.MonitorState;
                        resultItem.Message = monitorStatus.Message;
                        resultItem.StartTime = resultItem.EndTime = DateTime.Now;
                        return resultItem;
                    }
                }

                resultItem.SetDownloadMessage();
                Status(Priority.Info, resultItem.Message);
            }
            catch (Exception ex)
            {
                resultItem.Exception = ex.InnerException != null ? ex.InnerException : ex;
                Status(Priority.Error, resultItem.Exception.Message);
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }

                if (rel != null)
                {
                    rel.CloseSession();
                    rel.Close();
                    rel = null;
                }

                currentFileName = null;
            }

            return resultItem;
        }

        /// <summary>
        /// Opens the repository log of the file: the logical file name when the mask uses one,
        /// otherwise the file's own name.
        /// </summary>
        private void OpenRepository(MaskCfg maskCfg)
        {
            string log = maskCfg.UseLogicalFileName ? maskCfg.LogicalFileName : currentFileName;
            rel = TextLogRepositoryFactory.Create(Dats, hostCfg.Host, log);
            rel.StartSession();
        }

        /// <summary>
        /// Splits the rest of the stream into entries by the mask's entry pattern: one line per
        /// entry, or several lines that a delimiter starts or ends; ENDS_WITH_NO_CRLF keeps the text
        /// after the last delimiter pending for the next read.
        /// </summary>
        private void ReadLines(MaskCfg maskCfg, MaskCfgFilterImpls impls, StreamReader sr)
        {
            EntryPatternCfg pattern = maskCfg.EntryPatternCfg;
            string currentLine;

            if (!pattern.DelimitLines)
            {
                while (!sr.EndOfStream)
                {
                    if (signalStop) throw new Exception(CANCELED_MSG);
                    HandleEntry(maskCfg, impls, sr.ReadLine());
                }
                return;
            }

            switch (pattern.DelimiterType)
            {
                case DelimiterTypes.STARTS_WITH:
                    StringBuilder sb = new StringBuilder(4096);
                    while (!sr.EndOfStream)
                    {
                        if (signalStop) throw new Exception(CANCELED_MSG);
                        currentLine = sr.ReadLine();

                        bool starts = pattern.Delimiter == string.Empty ? currentLine == string.Empty
                            : pattern.UseRegEx ? Regex.IsMatch(currentLine, pattern.Delimiter) : currentLine.StartsWith(pattern.Delimiter);
                        if (starts && sb.Length > 0)
                        {
                            HandleEntry(maskCfg, impls, sb.ToString());
                            sb.Length = 0;
                        }
                        if (sb.Length > 0 || !string.IsNullOrEmpty(currentLine))
                        {
                            sb.AppendLine(currentLine);
                        }
                    }
                    if (sb.Length > 0) HandleEntry(maskCfg, impls, sb.ToString());
                    break;

                case DelimiterTypes.ENDS_WITH:
                    string multiLine = null;
                    while (!sr.EndOfStream)
                    {
                        if (signalStop) throw new Exception(CANCELED_MSG);
                        currentLine = sr.ReadLine();
                        multiLine = multiLine == null ? currentLine : multiLine + "\r\n" + currentLine;

                        bool ends = pattern.EndDelimiter == string.Empty ? currentLine == string.Empty
                            : pattern.UseRegEx ? Regex.IsMatch(currentLine, pattern.EndDelimiter) : currentLine.EndsWith(pattern.EndDelimiter);
                        if (ends)
                        {
                            HandleEntry(maskCfg, impls, multiLine);
                            multiLine = null;
                        }
                    }
                    if (!string.IsNullOrEmpty(multiLine)) HandleEntry(maskCfg, impls, multiLine);
                    break;

                case DelimiterTypes.ENDS_WITH_NO_CRLF:
                    string allData = resultItem.PendingSingleLineData + sr.ReadToEnd();
                    string[] parts = allData.Split(new string[] { pattern.EndDelimiter }, StringSplitOptions.None);
                    for (int i = 0; i < parts.Length - 1; i++)
                    {
                        HandleEntry(maskCfg, impls, parts[i] + pattern.EndDelimiter);
                    }
                    resultItem.PendingSingleLineData = parts.Length > 0 && parts[parts.Length - 1].Length > 0 ? parts[parts.Length - 1] : null;
                    break;
            }
        }

        /// <summary>
        /// Counts the entry; one the consolidation filter refuses is counted as filtered and goes
        /// no further, the others are written and offered to the mask's filters.
        /// </summary>
        private void HandleEntry(MaskCfg maskCfg, MaskCfgFilterImpls impls, string entry)
        {
            if (entry == null)
            {
                return;
            }

            resultItem.NumberOfEntriesDownloaded++;
            msgTotal++;

            if (++msgInc == MESSAGE_OUTPUT_FREQ)
            {
                Status(Priority.Info, string.Format("Reading...  Entries: {0}", msgTotal));
                msgInc = 0;
            }

            if (entry.EndsWith("\r\n"))
            {
                entry = entry.Remove(entry.Length - 2);
            }

            TextLogEntry logEntry = new TextLogEntry(hostCfg.Host, entry);
            resultItem.LastEntry = logEntry;

            if (maskCfg.ConsolidationFilterCfg != null && !maskCfg.ConsolidationFilterCfg.BaseCfg.IsMatch(logEntry))
            {
                resultItem.NumberOfEntriesFiltered++;
                return;
            }

            if (impls != null)
            {
                foreach (FilterImpl filterImpl in impls.FilterImpls)
                {
                    filterImpl.HandleEntry(logEntry);
                }
            }

            rel.WriteToSession(logEntry);
            resultItem.NumberOfEntriesWritten++;
        }

        protected override MonitorActionData CreateCompleteActionData(MonitorResult result)
        {
            return new TextLogConsolidationActionData(this, (TextLogConsolidationResult)result);
        }

        protected override MonitorActionData CreateErrorActionData(MonitorResult result)
        {
            return new TextLogConsolidationActionData(this, (TextLogConsolidationResult)result);
        }

        protected override HtmlTemplateCfg GetCompleteHtmlTemplate()
        {
            return templateCfg.Dats.CommonHtmlTemplatesDat.TextLogConsolidationComplete;
        }

        /// <summary>
        /// The file being read, or else the mask, prefixes the message.
        /// </summary>
        public override void Status(Priority pri, string msg)
        {
            if (!string.IsNullOrEmpty(currentFileName))
            {
                msg = string.Format("{0} - {1}", currentFileName, msg);
            }
            else if (currentMaskCfg != null)
            {
                msg = string.Format("{0} - {1}", currentMaskCfg, msg);
            }

            base.Status(pri, msg);
        }
    }
}
