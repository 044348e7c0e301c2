/*
 * Keeps the history of one monitor host/template pair, one report or one auto-configuration as
 * binary records appended to a single .hst file; the constructor used decides which. Append and
 * Import write records with BinaryWriter. The GetHistory overloads read them back one after
 * another through the virtual ReadResult, so a subclass writing another result type must read the
 * same type, as PingHistoryFileSystem does. Writing and reading share the encoding chosen by the
 * data provider's Unicode flag. A read that fails part way cuts the file at the failing record,
 * and Truncate rewrites the file through a temporary copy without the records older than a given
 * time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.IO;

using ServerManager.Lib.IO;
using ServerManager.Lib.Data.FileSystem;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Reports;
using ServerManager.Lib.AutoConfigs;

namespace ServerManager.Lib.History.FileSystem
{
    /// <summary>
    /// File System HistoryFileSystem.
    /// </summary>
    public class HistoryFileSystem : IHistory
    {
        /// <summary>
        /// Each constructor fills only its own config: container comes from the host/template
        /// constructor, reportCfg from the report one and autoConfigCfg from the auto-config one.
        /// The others stay null.
        /// </summary>
        protected FileSystemDataProviderCfg dataProviderCfg;
        protected AutoConfigCfg autoConfigCfg;
        protected HostTemplateContainer container;
        protected ReportCfg reportCfg;

        /// <summary>
        /// Set once at construction and exposed through Location; every read and write below uses
        /// this one path.
        /// </summary>
        protected string fileName;

        protected IStatus observer;

        public HistoryFileSystem(FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer htc, IStatus observer)
        {
            this.dataProviderCfg = dataProviderCfg;
            this.container = htc;
            this.observer = observer;
            // Path, host Id and template Id are joined with a backslash, so a Path of Data with
            // Ids 3 and 7 gives Data\M3-7.hst. The report and auto-config forms below are
            // RPT{Id}.hst and AC{Id}.hst.
            this.fileName = string.Format("{0}\\M{1}-{2}.hst", dataProviderCfg.Path, htc.HostCfg.Id, htc.TemplateCfg.Id);
        }

        public HistoryFileSystem(FileSystemDataProviderCfg dataProviderCfg, ReportCfg reportCfg, IStatus observer)
        {
            this.dataProviderCfg = dataProviderCfg;
            this.reportCfg = reportCfg;
            this.observer = observer;
            this.fileName = string.Format("{0}\\RPT{1}.hst", dataProviderCfg.Path, reportCfg.Id);
        }

        public HistoryFileSystem(FileSystemDataProviderCfg dataProviderCfg, AutoConfigCfg autoConfigCfg, IStatus observer)
        {
            this.dataProviderCfg = dataProviderCfg;
            this.autoConfigCfg = autoConfigCfg;
            this.observer = observer;
            this.fileName = string.Format("{0}\\AC{1}.hst", dataProviderCfg.Path, autoConfigCfg.Id);
        }

        public string Location
        {
            get { return fileName; }
        }

        #region IHistory Members

        /// <summary>
        /// Appends new result.
        /// </summary>
        /// <param name="result">Result to append.</param>
        public virtual void Append(BaseResult result)
        {
            try
            {
                System.IO.FileInfo fi;

                fi = new FileInfo(fileName);
                // The folder is created on demand. FileMode.Append then creates the file if it is
                // missing and writes after any existing records.
                if (!fi.Directory.Exists)
                    fi.Directory.Create();

                using (System.IO.FileStream fs = CBFile.Open(fileName, FileMode.Append, FileAccess.Write, FileShare.None))
                {
                    // The readers below make the same Unicode choice; BinaryWriter and
                    // BinaryReader encode strings with it, so both sides must agree.
                    System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs, dataProviderCfg.Unicode ? System.Text.Encoding.Unicode : System.Text.Encoding.UTF8);

                    // A collection result is not stored as itself. Each item becomes its own
                    // record, so readers see the items as separate rows.
                    if (result is BaseCollectionMonitorResult)
                    {
                        BaseCollectionMonitorResult bcmr = (BaseCollectionMonitorResult)result;
                        foreach (MonitorResult mr in bcmr.ResultItems)
                            mr.SerializeOut(bw);

                        //-- Special:  Flag each processed file so they won't be processed again.
                        ServerManager.Lib.Monitors.LogMonitors.FileConsolidation.FileConsolidationResult fcr = bcmr as ServerManager.Lib.Monitors.LogMonitors.FileConsolidation.FileConsolidationResult;
                        // The consolidation target is written after the items, as one more record
                        // in the same file.
                        if (fcr != null)
                            fcr.Target.SerializeOut(bw);
                    }
                    else
                        result.SerializeOut(bw);
                }
            }
            catch (Exception e)
            {
                // Failures are reported to the observer rather than thrown, so the call itself
                // does not show whether the record was written.
                this.observer.Status(Priority.Error, string.Format("Unable to append to history file.  Error: {0}", e.Message));
            }
        }

        /// <summary>
        /// Logs one MonitorResult entry.
        /// </summary>
        /// <param name="monitorState">Monitor State</param>
        /// <param name="message">Text message.</param>
        public void Log(MonitorStates monitorState, string message)
        {
            // container is set only by the host/template constructor, so this overload needs such
            // an instance. Start and end both get the current local time.
            MonitorResult mr = container.TemplateCfg.BaseCfg.CreateResult();
            mr.EndTime = mr.StartTime = DateTime.Now;
            mr.MonitorState = monitorState;
            mr.Message = message;
            Append(mr);
        }

        /// <summary>
        /// Logs report entry.
        /// </summary>
        /// <param name="reportState">Report State</param>
        /// <param name="message">Text message.</param>
        public void Log(ReportStates reportState, string message)
        {
            // Report and auto-config entries are built directly and do not use container.
            ReportResult reportResult = new ReportResult(reportState, message);
            Append(reportResult);
        }

        /// <summary>
        /// Logs auto config entry.
        /// </summary>
        /// <param name="autoConfigState">Auto Config State</param>
        /// <param name="message">Text message.</param>
        public void Log(AutoConfigStates autoConfigState, string message)
        {
            AutoConfigResult ar = new AutoConfigResult(autoConfigState, message);
            Append(ar);
        }

        /// <summary>
        /// Clear history file contents.
        /// </summary>
        public void Clear()
        {
            // Removes the whole file; the next Append starts a new one.
            CBFile.Delete(fileName);
        }

        /// <summary>
        /// Retrieve file contents.
        /// </summary>
        /// <returns>List of objects.</returns>
        public List<BaseResult> GetHistory()
        {
            List<BaseResult> results = new List<BaseResult>();

            // A missing file counts as an empty history, not an error.
            if (!File.Exists(fileName))
                return results;

            long end = -1;
            try
            {
                using (FileStream fs = CBFile.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    BinaryReader br = new BinaryReader(fs, dataProviderCfg.Unicode ? System.Text.Encoding.Unicode : System.Text.Encoding.UTF8);
                    // end holds the position before each record, so when ReadResult throws it
                    // marks the start of the failed record. For example, with records at 0, 120
                    // and 250 and a bad one at 250, end is 250, two results are returned and the
                    // file is cut to 250 bytes.
                    while ((end = fs.Position) < fs.Length)
                        results.Add(this.ReadResult(br));
                }
            }
            catch (Exception e)
            {
                // A read failure returns the records read up to that point. A file held elsewhere
                // is kept as it is; a record that does not parse is cut off with the rest of the
                // file behind it, so the records read and the ones appended later stay readable.
                Logger.Log(Priority.Critical, string.Format("Unable to read history file.  Error:  {0}  File: {1}", e.Message, fileName));
                CutUnreadableTail(end);
                return results;
            }

            return results;
        }

        /// <summary>
        /// Retrieve file contents.
        /// </summary>
        /// <returns>List of objects.</returns>
        public List<BaseResult> GetHistory(bool hideInfoResults, int maxRowCount)
        {
            // With no filter and no limit (-1), the plain read is used.
            if (!hideInfoResults && maxRowCount == -1)
                return GetHistory();

            List<BaseResult> results = new List<BaseResult>();

            if (!File.Exists(fileName))
                return results;

            long end = -1;
            try
            {
                using (FileStream fs = CBFile.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    BinaryReader br = new BinaryReader(fs, dataProviderCfg.Unicode ? System.Text.Encoding.Unicode : System.Text.Encoding.UTF8);
                    while ((end = fs.Position) < fs.Length)
                    {
                        BaseResult result = this.ReadResult(br);
                        // Info rows hidden: a monitor's (or report's) OK results, an auto configurator's
                        // successful (Idle) runs.
                        if (hideInfoResults && result.State == (autoConfigCfg != null ? (byte)AutoConfigStates.Idle : (byte)MonitorStates.OK))
                            continue;

                        results.Add(result);
                        // A limit keeps only the newest rows by dropping the first one once the
                        // count passes it. With maxRowCount 3 and records r1 to r5 the result is
                        // r3, r4, r5, and a limit of 0 returns nothing.
                        if (maxRowCount != -1 && results.Count > maxRowCount)
                            results.RemoveAt(0);
                    }
                }
            }

            catch (Exception e)
            {
                Logger.Log(Priority.Critical, string.Format("Unable to read history file.  Error:  {0}  File: {1}", e.Message, fileName));
                CutUnreadableTail(end);
                return results;

            }

            return results;
        }

        /// <summary>
        /// Retrieve query results.
        /// </summary>
        /// <param name="dtCfg">Date criteria.</param>
        /// <returns>List of objects.</returns>
        public List<BaseResult> GetHistory(DateCriteriaCfg dtCfg)
        {
            List<BaseResult> results = new List<BaseResult>();

            if (!File.Exists(fileName))
                return results;

            long end = -1;
            try
            {
                using (FileStream fs = CBFile.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    BinaryReader br = new BinaryReader(fs, dataProviderCfg.Unicode ? System.Text.Encoding.Unicode : System.Text.Encoding.UTF8);
                    while ((end = fs.Position) < fs.Length)
                    {
                        BaseResult br2 = this.ReadResult(br);
                        // Every record is still read; the date criteria decide only which ones are
                        // returned.
                        if (dtCfg.IsMatch(br2.StartTime))
                            results.Add(br2);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log(Priority.Critical, string.Format("Unable to read history file.  Error:  {0}  File: {1}", e.Message, fileName));
                CutUnreadableTail(end);
                return results;
            }


            return results;
        }

        /// <summary>
        /// Cuts the file at end, the start of the record that did not parse. -1 (the file could not
        /// be opened) leaves it as it is, as does a file that cannot be opened for writing now; the
        /// next read tries again.
        /// </summary>
        private void CutUnreadableTail(long end)
        {
            if (end < 0)
                return;
            try
            {
                // FileMode.Open does not create the file, and SetLength to a smaller value
                // discards everything from end onward.
                using (FileStream fs = CBFile.Open(fileName, FileMode.Open, FileAccess.Write, FileShare.None))
                    fs.SetLength(end);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads only the first record, which Truncate treats as the oldest. A missing or empty
        /// file gives null.
        /// </summary>
        private BaseResult GetOldestResult()
        {
            BaseResult br = null;

            if (!File.Exists(fileName))
                return br;

            long end = -1;
            try
            {
                using (FileStream fs = CBFile.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    BinaryReader reader = new BinaryReader(fs, dataProviderCfg.Unicode ? System.Text.Encoding.Unicode : System.Text.Encoding.UTF8);
                    if ((end = fs.Position) < fs.Length)
                        return this.ReadResult(reader);
                }
            }
            catch (Exception e)
            {
                Logger.Log(Priority.Critical, string.Format("Unable to read history file.  Error:  {0}  File: {1}", e.Message, fileName));
                // If the first record fails to parse, end is 0, so the file is cut to zero length.
                CutUnreadableTail(end);
            }

            return br;
        }

        /// <summary>
        /// Import old history file.
        /// </summary>
        /// <param name="records">List of records.</param>
        public void Import(List<BaseResult> records)
        {
            try
            {
                // Records are appended exactly as given, without the collection expansion Append
                // does. Unlike Append, this does not create a missing folder, and an open failure
                // goes to the observer.
                using (FileStream fs = CBFile.Open(fileName, FileMode.Append, FileAccess.Write, FileShare.None))
                {
                    BinaryWriter bw = new System.IO.BinaryWriter(fs, dataProviderCfg.Unicode ? System.Text.Encoding.Unicode : System.Text.Encoding.UTF8);
                    foreach (BaseResult br in records)
                        br.SerializeOut(bw);
                }
            }
            catch (Exception e)
            {
                this.observer.Status(Priority.Error, string.Format("Unable to import history file.  Error: {0}", e.Message));
            }
        }

        /// <summary>
        /// Read result from stream.
        /// </summary>
        /// <param name="br">Binary reader.</param>
        /// <returns>Monitor results.</returns>
        public virtual BaseResult ReadResult(BinaryReader br)
        {
            // Subclasses override this to read their own result type. Each call must consume
            // exactly one record so that the reading loops stay aligned with the file.
            return new BaseResult(br);
        }

        /// <summary>
        /// Truncate the history periodically.
        /// 
        /// Remove only the rows which exceed the specified maximum age.
        /// </summary>
        /// <param name="minDT">Minimum data/time</param>
        /// <returns>Number of rows deleted.</returns>
        public int Truncate(DateTime minDT)
        {
            int count = 0;

            string newFileName = null;
            try
            {
                // The first record is taken as the oldest. If it is missing or starts after minDT,
                // the method returns 0 without rewriting the file.
                BaseResult br = this.GetOldestResult();
                if (br == null)
                    return 0;

                //-- Return if the oldest item is too young to be deleted.
                if (br.StartTime > minDT)
                    return 0;

                if (!File.Exists(fileName))
                    return 0;

                // Kept records go to a temporary file, which then replaces the original.
                newFileName = System.IO.Path.GetTempFileName();
                using (FileStream fi = CBFile.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    using (FileStream fo = CBFile.Open(newFileName, FileMode.Append, FileAccess.Write, FileShare.None))
                    {
                        BinaryWriter bw = new BinaryWriter(fo, dataProviderCfg.Unicode ? System.Text.Encoding.Unicode : System.Text.Encoding.UTF8);
                        BinaryReader reader = new BinaryReader(fi, dataProviderCfg.Unicode ? System.Text.Encoding.Unicode : System.Text.Encoding.UTF8);

                        while (fi.Position < fi.Length)
                        {
                            BaseResult brr;

                            try
                            {
                                brr = this.ReadResult(reader);
                            }
                            catch (Exception e)
                            {
                                Logger.Log(Priority.Critical, string.Format("Unable to read history file.  Error:  {0}  File: {1}", e.Message, fileName));
                                // A record that fails to parse ends the copy. The file is still
                                // replaced, so that record and everything after it are dropped and
                                // not counted.
                                break;
                            }

                            // Records at exactly minDT are kept. If the first record starts
                            // exactly at minDT, the check above lets the rewrite run but nothing
                            // is removed.
                            if (brr.StartTime.Ticks < minDT.Ticks)
                                count++;
                            else
                                brr.SerializeOut(bw);
                        }
                    }
                }

                // The original is deleted before the move because File.Move throws when the
                // destination exists. Clearing newFileName stops the finally block from deleting
                // the file now in place.
                CBFile.Delete(fileName);
                System.IO.File.Move(newFileName, fileName);
                newFileName = null;
            }
            finally
            {
                // If anything throws before the move, the temporary file is removed here and the
                // exception still reaches the caller, since there is no catch.
                if (newFileName != null)
                    CBFile.Delete(newFileName);
            }

            return count;
        }
        #endregion
    }

    /// <summary>
    /// Ping history stores every record as a PingResult, so each record in the file has the one
    /// shape ReadResult reads.
    /// </summary>
    public class PingHistoryFileSystem : HistoryFileSystem, IHistory
    {
        public PingHistoryFileSystem(FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer) : base(dataProviderCfg, container, observer) { }

        public override void Append(BaseResult result)
        {
            // Any other result, including those built by Log, is converted by the
            // PingResult(BaseResult) constructor before the base write.
            if (result is ServerManager.Lib.Monitors.ServerMonitors.Ping.PingResult)
                base.Append((ServerManager.Lib.Monitors.ServerMonitors.Ping.PingResult)result);
            else
                base.Append(new ServerManager.Lib.Monitors.ServerMonitors.Ping.PingResult(result));
        }

        public override BaseResult ReadResult(System.IO.BinaryReader br)
        {
            // Reads every record as a PingResult, matching what Append writes.
            return new ServerManager.Lib.Monitors.ServerMonitors.Ping.PingResult(br);
        }
    }
}
