/*
 * Writes timestamped, priority-tagged lines to one append-only text file, can echo them to the
 * console, and raises an event for each message passed on. Start opens the shared writer, and
 * lines reach the file only after it has run; Close releases the writer. Log, Start, Close and
 * TruncateLogFile all serialize on one lock. TruncateLogFile closes the writer, rewrites the file
 * with its newest part, then reopens it. GetLogMessages reads the file back, regroups multi-line
 * entries and filters them. The remaining members turn priorities and exceptions into colors,
 * icons and display text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Properties;
using ServerManager.Lib.IO;


namespace ServerManager.Lib.Logging {
    public static class Logger {
        public delegate void LogMessageReceivedDelegate(LogMessage logMessage);

        public static event LogMessageReceivedDelegate OnLogMessageReceived;

        /// <summary>
        /// Guards the writer and the file. Monitor locks are reentrant, so Start, TruncateLogFile
        /// and the LogDebug setter can call Log while already holding it.
        /// </summary>
        private static object syncObj = new object();
        /// <summary>
        /// A fixed culture keeps the "/" date separator and digits the same whatever the machine's
        /// regional settings are, so GetLogEntries and LogMessage see one format.
        /// </summary>
        private static CultureInfo usCulture = new CultureInfo(1033); // US English

        public static void Start(string fileName) {
            lock (syncObj) {
                FileName = fileName;

                // File.AppendText creates a missing file but not a missing folder, so the folder
                // is created first.
                FileInfo fi = new FileInfo(fileName);
                if (!fi.Directory.Exists)
                    fi.Directory.Create();

                // If opening fails, the writer is not assigned and logging still reaches the
                // console and event subscribers.
                try {
                    w = File.AppendText(fileName);
                }
                catch (Exception) {
                }

                if (LogDebug)
                {
                    Log(Priority.Info, String.Format("{0} {1} started by {2} (VERBOSE)", Application.ProductName, Application.ProductVersion, Environment.UserName));
                }
                else
                {
                    Log(Priority.Info, String.Format("{0} {1} started by {2}", Application.ProductName, Application.ProductVersion, Environment.UserName));
                }
            }
        }

        public static void Close() {
            lock (syncObj) {
                if (w != null) {
                    w.Close();
                    w = null;
                }
            }
        }

        public static string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public static bool LogDebug
        {
            get { return logDebug; }
            // The notice goes through Log, so it reaches the file only if Start has already opened
            // it.
            set {
                logDebug = value;
                if (logDebug)
                    Log(Priority.Notice, "Running in verbose mode...");
            }
        }

        public static bool LogIpcPackets
        {
            get { return logIpcPackets; }
            set {
                logIpcPackets = value;
                if (logIpcPackets)
                    Log(Priority.Notice, "Logging IPC packets.");
            }
        }

        public static bool LogToConsole {
            set { logToConsole = value; }
        }

        /// <summary>
        /// Read by TruncateLogFile. For example, 1 becomes 1048576 bytes.
        /// </summary>
        public static int MaxSizeInMBs
        {
            get { return maxSizeInMBs; }
            set { maxSizeInMBs = value; }
        }

        public static void Log(Priority pri, string msg) {
            Log(pri, msg, true);
        }

        public static void Log(Priority pri, string msg, bool notifyClient) {
            try {
                lock (syncObj) {
                    // This return leaves the whole method, so filtered Debug messages also skip
                    // the event. Every other priority always passes.
                    if (pri == Priority.Debug && !logDebug && !logIpcPackets)
                        return;

                    DateTime dt = System.DateTime.Now;
                    // Produces lines such as "<Error> MM/dd/yyyy HH:mm:ss text". The enum name in
                    // angle brackets is what GetLogEntries uses to find where an entry starts.
                    string line = string.Format("<{0}> {1} {2}",
                        pri,
                        dt.ToString("MM/dd/yyyy HH:mm:ss", usCulture),
                        msg);

                    if (logToConsole)
                        Console.WriteLine(line);

                    if (w != null) {
                        w.WriteLine(line);
                        // Flushing each line keeps the file current for readers such as
                        // GetLogMessages, which opens it with FileShare.ReadWrite.
                        w.Flush();
                    }
                }
            }
            catch (Exception ex) {
                // If writing fails, the failure and the original message go to Error.log in the
                // common application data folder. Errors there are swallowed, so a failed write
                // never throws to the caller.
                try {
                    string fileName = string.Format(@"{0}\Error.log", FileSystemHelper.CommonApplicationDataPath);
                    DateTime dt = System.DateTime.Now;
                    string line = string.Format("<{0}> {1} [Logger] {2}\r\n{3}", Priority.Error, dt.ToString("MM/dd/yyyy HH:mm:ss", usCulture), ex.Message, msg);
                    using (StreamWriter sw = File.AppendText(fileName)) {
                        sw.WriteLine(line);
                    }
                }
                catch (Exception) {
                    // do nothing
                }
            }

            // Notify the client that a new LogMessage event has occurred.
            if (notifyClient) {
                // Raised outside the lock and the try, even when no file is open. Handler
                // exceptions therefore reach the caller of Log.
                if (OnLogMessageReceived != null)
                    OnLogMessageReceived(new LogMessage(pri, msg));
            }
        }

        public static void LogUnhandledException(Exception ex) {
            // Appends the throw site's method and line from GetSourceLocation after the stack
            // trace.
            Log(Priority.Error, String.Format("Unhandled exception. {0}\r\n{1}\r\n   at {2}", ex.Message, ex.StackTrace, GetSourceLocation(ex)));
        }

        // Truncate the log file if it exceeds some size.
        public static void TruncateLogFile() {
            // Worked example with a 1 MB limit: maxSizeInBytes is 1048576 and newSize is 734003. A
            // 1200000-byte file keeps its last 734003 bytes, minus the partial first line.
            lock (syncObj) {
                int bytesRemoved = 0;
                Exception lastException = null;
                FileStream inStream = null;
                FileStream outStream = null;

                try {
                    // With no writer open, this returns from the method, so the file is not
                    // reopened below.
                    if (w == null)
                        return;

                    // The writer holds the file open, so it is closed before the file is
                    // rewritten. It is reopened after the finally block.
                    w.Close();
                    w = null;

                    inStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    int maxSizeInBytes = maxSizeInMBs * BYTES_PER_MEGABYTE;
                    if (inStream.Length >= maxSizeInBytes) {
                        int newSize = (int)(maxSizeInBytes * TRUNCATE_PERCENT);
                        bytesRemoved = (int)(inStream.Length - newSize);
                        inStream.Close();
                        // Reopening with FileShare.None fails while another handle, such as a
                        // reader, has the file open. The exception is reported after the writer is
                        // reopened.
                        inStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.None);

                        byte[] data = new byte[newSize];
                        inStream.Seek(bytesRemoved, SeekOrigin.Begin);
                        int bytesRead = inStream.Read(data, 0, data.Length);  // second param sets the location we which to read the data into.
                        inStream.Close();
                        inStream = null;

                        // If Read returns fewer bytes than requested, the file is left as it is.
                        if (bytesRead == newSize) {
                            // We need to truncate at the record boundary.
                            int startIndex = 0;
                            // Skips up to and including the first newline so the kept data starts
                            // on a whole line. If there is no newline, nothing is copied.
                            for (; startIndex < data.Length; startIndex++) {
                                if (data[startIndex] == '\n') {
                                    startIndex++;
                                    bytesRemoved++;
                                    break;
                                }
                            }

                            // The kept bytes go to a temp file first, and that file then replaces
                            // the log by a delete and a move.
                            string tempFileName = Path.GetTempFileName();
                            outStream = File.Create(tempFileName, newSize);
                            outStream.Write(data, startIndex, data.Length-startIndex);
                            outStream.Close();
                            outStream = null;

                            File.Delete(fileName);
                            File.Move(tempFileName, fileName);
                        }
                    }
                }
                catch (Exception ex) {
                    lastException = ex;
                }
                finally {
                    if (inStream != null)
                        inStream.Close();

                    if (outStream != null)
                        outStream.Close();

                }

                // We need to reopen the log file, even if there is an exception.
                try {
                    // Runs whether or not truncation succeeded. It logs through the reopened
                    // writer, so the outcome is written into the new file.
                    if (w == null) {
                        w = File.AppendText(fileName);
                        if (lastException != null)
                            Log(Priority.Info, "Unable to truncate log file.\r\n" + lastException.Message + "\r\nThis message is normal when the user interface is open.");
                        else if (bytesRemoved > 0) {
                            string size = BinarySize.Format(Convert.ToUInt64(bytesRemoved));
                            Log(Priority.Notice, "Truncated log file. " + size + "(s) removed.");
                        }
                    }
                }
                catch (Exception) {
                    // Ignore
                }
            }
        }

        /// <summary>
        /// Error and every higher priority share red. Unknown values fall back to black.
        /// </summary>
        public static Color GetColor(Priority pri) {
            switch (pri) {
                case Priority.Debug:
                    return Color.Gray;

                case Priority.Info:
                    return Color.Black;

                case Priority.Notice:
                    return Color.DarkBlue;

                case Priority.Warning:
                    return Color.Blue;

                case Priority.Error:
                    return Color.Red;

                case Priority.Critical:
                    return Color.Red;

                case Priority.Alert:
                    return Color.Red;

                case Priority.Emergency:
                    return Color.Red;

                default:
                    return Color.Black;
            };
        }

        /// <summary>
        /// Notice shares the warning icon, and Error through Emergency share the critical icon.
        /// </summary>
        public static Icon GetIcon(Priority pri) {
            switch (pri) {
                case Priority.Debug:
                    return Resources.debug;

                case Priority.Info:
                    return Resources.information;

                case Priority.Warning:
                case Priority.Notice:
                    return Resources.warning;

                case Priority.Error:
                case Priority.Critical:
                case Priority.Alert:
                case Priority.Emergency:
                    return Resources.critical;

                default:
                    return Resources.information;
            }
        }

        /// <summary>
        /// Frame 0 of an exception's trace is the throw site. The result is "Method.Line", and the
        /// line is 0 when no symbol file supplies line numbers.
        /// </summary>
        private static string GetSourceLocation(Exception ex) {
            try {
                StackTrace st = new StackTrace(ex, true);
                if (st.FrameCount > 0) {
                    return string.Format("{0}.{1}", st.GetFrame(0).GetMethod().Name, st.GetFrame(0).GetFileLineNumber());
                }
            }
            catch (Exception) {
                // Ignore
            }

            // Returned when the trace has no frames or reading it throws.
            return (NA);
        }

        /// <summary>
        /// A SoapException goes to the overload below. Any other exception with an inner exception
        /// yields only the inner exception's message, without type or stack.
        /// </summary>
        public static string FormatException(Exception ex) {
            if (ex is SoapException) {
                return (FormatException((SoapException)ex));
            }
            else {
                if (ex.InnerException != null)
                    return (ex.InnerException.Message);
                else {
                    return (string.Format("Error: {0}\r\n  Type: {1}\r\n  Stack: {2}\r\n  Location: {3}", ex.Message, ex.GetType().ToString(), ex.StackTrace, GetSourceLocation(ex)));
                }
            }
        }

        /// <summary>
        /// Prefers the non-empty text of the fault's detail element and otherwise uses the
        /// exception message.
        /// </summary>
        public static string FormatException(SoapException sex) {
            string msg;

            if ((sex.Detail != null) && (sex.Detail.InnerText != null) && (sex.Detail.InnerText.Length > 0))
                msg = sex.Detail.InnerText;
            else
                msg = sex.Message;

            return (msg);
        }

        /// <summary>
        /// A regex is used whenever useRegEx is set, even with an empty filter, and an invalid
        /// pattern throws ArgumentException. Otherwise a non-empty filter is a case-insensitive
        /// substring test, and an empty filter returns everything.
        /// </summary>
        public static List<LogMessage> GetLogMessages(bool useRegEx, string filter) {
            List<LogMessage> lst = new List<LogMessage>();
            Regex regex = null;
            if (useRegEx)
                regex = new Regex(filter, RegexOptions.IgnoreCase);

            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
                using (StreamReader sr = new StreamReader(fs)) {
                    // Group the log entries, looking for the start of an entry which
                    // always starts with <Priority> For example: <Error>.

                    List<string> entries = GetLogEntries(sr);
                    // The filter is applied to the whole entry text, including the priority tag
                    // and timestamp, so "error" matches any "<Error>" entry.
                    foreach (string entry in entries) {
                        LogMessage lm = null;

                        if (regex != null) {
                            if (regex.IsMatch(entry))
                                lm = LogMessage.CreateInstance(entry);
                        }
                        else if (!string.IsNullOrEmpty(filter)) {
                            // Check for a match, ignoring case (ToLower).
                            if (entry.ToLower().Contains(filter.ToLower()))
                                lm = LogMessage.CreateInstance(entry);
                        }
                        else {
                            lm = LogMessage.CreateInstance(entry);
                        }

                        if (lm != null)
                            lst.Add(lm);
                    }
                }
            }

            return (lst);
        }

        /// <summary>
        /// Joins continuation lines to the entry before them with CRLF. For example, an
        /// unhandled-exception entry, its stack lines and its "at" line become one string. The
        /// first line always opens an entry, and any later line starting with "&lt;" opens a new
        /// one.
        /// </summary>
        private static List<string> GetLogEntries(StreamReader sr) {
            List<string> entries = new List<string>();
            string lastEntry = string.Empty;

            int nLines = 0;
            while (!sr.EndOfStream) {
                string line = sr.ReadLine();
                if (nLines == 0) {
                    lastEntry = line;
                }
                else {
                    // Is this the beginning of a new entry?
                    if (line.StartsWith("<")) {
                        entries.Add(lastEntry);
                        lastEntry = string.Empty;
                    }

                    if (string.IsNullOrEmpty(lastEntry))
                        lastEntry = line;
                    else
                        lastEntry += "\r\n" + line;
                }
                nLines++;
            }

            // The last entry is only added after the loop, since no following "<" line closes it.
            // An empty file yields an empty list.
            if (!string.IsNullOrEmpty(lastEntry))
                entries.Add(lastEntry);

            return (entries);
        }

        /// <summary>
        /// Verbose mode returns the full formatted details, and otherwise only the exception
        /// message.
        /// </summary>
        public static string GetMessage(System.Exception ex) {
            if (LogDebug) {
                return (FormatException(ex));
            }
            else {
                return(ex.Message);
            }
        }

        #region Private Data Members

        /// <summary>
        /// Truncation keeps 70% of the size limit, so about 30% is dropped.
        /// </summary>
        private const double TRUNCATE_PERCENT = 0.7; // Remove 30%
        private const int BYTES_PER_MEGABYTE = 1048576; // 1 MB = 1048576 bytes
        private static int maxSizeInMBs = 1;
        private const string NA = "N/A";

        private static bool logDebug = false;
        private static bool logIpcPackets = false;
        private static bool logToConsole = false;
        /// <summary>
        /// Null before Start, after Close, when opening failed, and while TruncateLogFile is
        /// rewriting the file.
        /// </summary>
        private static StreamWriter w = null;
        private static string fileName = null;

        #endregion
    }
}
