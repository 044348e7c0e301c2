using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.IO
{
    /// <summary>
    /// File helpers: opening with retries, file-name and mask rules, temp files, zipping, and the
    /// open/save dialogs the client shows for files.
    /// </summary>
    public static partial class CBFile
    {
        /// <summary>
        /// 600,000,000 ticks is 60 seconds of retrying.
        /// </summary>
        private const long RETRY_TICKS = 600000000L;

        private static readonly char[] MaskCharacters = { '*', '?' };
        private static readonly char[] ReservedCharacters = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };

        #region open, read, write
        /// <summary>
        /// A missing file or directory fails at once. Other IO errors, such as a sharing violation,
        /// are retried every 100 ms for up to 60 s, and then the first exception is rethrown.
        /// </summary>
        public static FileStream Open(string fileName, FileMode mode, FileAccess access, FileShare share)
        {
            try
            {
                return new FileStream(fileName, mode, access, share);
            }
            catch (DirectoryNotFoundException)
            {
                throw;
            }
            catch (FileNotFoundException)
            {
                throw;
            }
            catch (IOException)
            {
                long start = DateTime.Now.Ticks;
                while (DateTime.Now.Ticks - start < RETRY_TICKS)
                {
                    Thread.Sleep(100);
                    try
                    {
                        return new FileStream(fileName, mode, access, share);
                    }
                    catch (DirectoryNotFoundException)
                    {
                        throw;
                    }
                    catch (FileNotFoundException)
                    {
                        throw;
                    }
                    catch (IOException)
                    {
                    }
                }
                throw;
            }
        }

        public static StreamReader OpenStreamReader(string fileName)
        {
            return new StreamReader(Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        }

        /// <summary>
        /// With readHeader, a little-endian UTF-16 byte-order mark (FF FE) selects Unicode.
        /// </summary>
        public static StreamReader OpenStreamReader(string fileName, bool readHeader)
        {
            FileStream stream = Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            if (readHeader && stream.Length > 1L)
            {
                bool unicode = stream.ReadByte() == 0xff && stream.ReadByte() == 0xfe;
                stream.Seek(0L, SeekOrigin.Begin);
                if (unicode)
                {
                    return new StreamReader(stream, Encoding.Unicode);
                }
            }
            return new StreamReader(stream);
        }

        public static string FileToString(string fileName)
        {
            using (StreamReader reader = OpenStreamReader(fileName, true))
            {
                return reader.ReadToEnd();
            }
        }

        public static void StringToFile(string text, string fileName)
        {
            CreateDirectory(Path.GetDirectoryName(fileName));
            using (FileStream fs = Open(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
            using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
            {
                sw.Write(text);
            }
        }

        public static void BytesToFile(byte[] bytes, string fileName)
        {
            CreateDirectory(Path.GetDirectoryName(fileName));
            using (FileStream fs = Open(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                fs.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// Opens a writer as an export asks: overwrite, keep the old file as a backup first, or
        /// append. Unicode writes UTF-16, else UTF-8. The directory is created when missing.
        /// </summary>
        public static StreamWriter GetStreamWriter(string fileName, SaveOptions saveOption, bool unicode, IStatus observer)
        {
            CreateDirectory(Path.GetDirectoryName(fileName));
            Encoding encoding = unicode ? Encoding.Unicode : Encoding.UTF8;
            switch (saveOption)
            {
                case SaveOptions.BACKUP:
                    BackupPreviousFile(fileName, observer);
                    return new StreamWriter(fileName, false, encoding);
                case SaveOptions.APPEND:
                    return new StreamWriter(fileName, true, encoding);
                default:
                    return new StreamWriter(fileName, false, encoding);
            }
        }

        /// <summary>
        /// Renames an existing file to name.yyyyMMddHHmmss.ext so a new one can take its place.
        /// </summary>
        public static void BackupPreviousFile(string fileName, IStatus observer)
        {
            if (!File.Exists(fileName))
            {
                return;
            }
            string backup = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(fileName)),
                String.Format("{0}.{1:yyyyMMddHHmmss}{2}", Path.GetFileNameWithoutExtension(fileName),
                    File.GetLastWriteTime(fileName), Path.GetExtension(fileName)));
            Move(fileName, backup);
            if (observer != null)
            {
                observer.Status(Priority.Info, String.Format("Previous file saved as '{0}'.", backup));
            }
        }
        #endregion

        #region files and directories
        /// <summary>
        /// Returns false when there was no file to delete.
        /// </summary>
        public static bool Delete(string fileName)
        {
            if (String.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                return false;
            }
            File.SetAttributes(fileName, FileAttributes.Normal);
            File.Delete(fileName);
            return true;
        }

        /// <summary>
        /// Moves the file, replacing one already at the destination.
        /// </summary>
        public static void Move(string source, string dest)
        {
            CreateDirectory(Path.GetDirectoryName(dest));
            if (File.Exists(dest))
            {
                Delete(dest);
            }
            File.Move(source, dest);
        }

        public static void CreateDirectory(string path)
        {
            if (!String.IsNullOrEmpty(path) && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// A new empty directory under the system temp path; the caller deletes it.
        /// </summary>
        public static string GetTempPath()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        public static string GetTempFileName(string extension)
        {
            return GetTempFileName(Path.GetTempPath(), extension);
        }

        /// <summary>
        /// A unique name in path with the given extension (with or without its dot).
        /// </summary>
        public static string GetTempFileName(string path, string extension)
        {
            if (!String.IsNullOrEmpty(extension) && !extension.StartsWith("."))
            {
                extension = "." + extension;
            }
            return Path.Combine(path, Guid.NewGuid().ToString("N") + extension);
        }
        #endregion

        #region names and masks
        /// <summary>
        /// A mask is a name with a wildcard ('*' or '?').
        /// </summary>
        public static bool IsMask(string name)
        {
            return name != null && name.IndexOfAny(MaskCharacters) >= 0;
        }

        /// <summary>
        /// Replaces each character a file name cannot hold (\ / : * ? " &lt; &gt; |) with '_', so a key
        /// such as a path or drive can be used in a file name.
        /// </summary>
        public static string ReplaceReservedCharacters(string name)
        {
            if (name == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder(name);
            for (int i = 0; i < sb.Length; i++)
            {
                if (Array.IndexOf(ReservedCharacters, sb[i]) >= 0 || sb[i] < ' ')
                {
                    sb[i] = '_';
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// One case-insensitive expression that matches a whole name against any of the masks
        /// ('*' any run of characters, '?' one character). Null or no masks give null.
        /// </summary>
        public static Regex CreateRegEx(List<string> masks)
        {
            if (masks == null || masks.Count == 0)
            {
                return null;
            }
            List<string> parts = new List<string>();
            foreach (string mask in masks)
            {
                if (String.IsNullOrEmpty(mask))
                {
                    continue;
                }
                parts.Add(Regex.Escape(mask.Trim()).Replace(@"\*", ".*").Replace(@"\?", "."));
            }
            return new Regex("^(?:" + String.Join("|", parts.ToArray()) + ")$", RegexOptions.IgnoreCase);
        }
        #endregion

        #region zip
        /// <summary>
        /// Zips the file into fileName.zip beside it, deletes the original and returns the zip name.
        /// </summary>
        public static string Compress(string fileName)
        {
            return Compress(fileName, Path.GetFileName(fileName));
        }

        public static string Compress(string fileName, string entryName)
        {
            string zipFileName = fileName + ".zip";
            using (ZipFile zip = new ZipFile())
            {
                zip.AddEntry(entryName, File.ReadAllBytes(fileName));
                zip.Save(zipFileName);
            }
            Delete(fileName);
            return zipFileName;
        }

        /// <summary>
        /// Zips the files into outputFileName (".zip" is added when missing) and returns its name.
        /// </summary>
        public static string Compress(List<string> fileNames, string outputFileName)
        {
            string zipFileName = outputFileName.EndsWith(".zip", StringComparison.OrdinalIgnoreCase)
                ? outputFileName : outputFileName + ".zip";
            using (ZipFile zip = new ZipFile())
            {
                foreach (string fileName in fileNames)
                {
                    zip.AddFile(fileName, String.Empty);
                }
                zip.Save(zipFileName);
            }
            return zipFileName;
        }

        /// <summary>
        /// Zips fileName as entryName together with the images its HTML refers to (each under its
        /// key, the path the page uses), deletes the original and returns the zip name. images may be null.
        /// </summary>
        public static string Compress(string fileName, string entryName, IDictionary<string, FileInfo> images)
        {
            string zipFileName = fileName + ".zip";
            using (ZipFile zip = new ZipFile())
            {
                zip.AddEntry(entryName, File.ReadAllBytes(fileName));
                if (images != null)
                {
                    foreach (KeyValuePair<string, FileInfo> image in images)
                    {
                        if (!zip.ContainsEntry(image.Key))
                            zip.AddEntry(image.Key, File.ReadAllBytes(image.Value.FullName));
                    }
                }
                zip.Save(zipFileName);
            }
            Delete(fileName);
            return zipFileName;
        }

        /// <summary>
        /// Zips the attachments, each under its EntryName, into outputFileName (".zip" is added
        /// when missing; null gives a temporary file) and returns its name.
        /// </summary>
        public static string Compress(List<Email.FileAttachment> files, string outputFileName)
        {
            if (String.IsNullOrEmpty(outputFileName))
                outputFileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string zipFileName = outputFileName.EndsWith(".zip", StringComparison.OrdinalIgnoreCase)
                ? outputFileName : outputFileName + ".zip";
            using (ZipFile zip = new ZipFile())
            {
                foreach (Email.FileAttachment file in files)
                {
                    if (!zip.ContainsEntry(file.EntryName))
                        zip.AddEntry(file.EntryName, File.ReadAllBytes(file.FileInfo.FullName));
                }
                zip.Save(zipFileName);
            }
            return zipFileName;
        }
        #endregion

        #region dialogs
        private static OpenFileDialog CreateOpenDialog(string fileOrPath, string filter)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = filter;
            if (!String.IsNullOrEmpty(fileOrPath))
            {
                if (Directory.Exists(fileOrPath))
                {
                    ofd.InitialDirectory = fileOrPath;
                }
                else
                {
                    string dir = Path.GetDirectoryName(fileOrPath);
                    if (!String.IsNullOrEmpty(dir) && Directory.Exists(dir))
                    {
                        ofd.InitialDirectory = dir;
                    }
                    ofd.FileName = Path.GetFileName(fileOrPath);
                }
            }
            return ofd;
        }

        public static OpenFileDialog CreateHtmlTemplateDialog(string fileName)
        {
            return CreateOpenDialog(fileName, "HTML templates (*.htm;*.html)|*.htm;*.html|All files (*.*)|*.*");
        }

        public static OpenFileDialog CreateCsvDialog(string path)
        {
            return CreateOpenDialog(path, "CSV files (*.csv)|*.csv|All files (*.*)|*.*");
        }

        public static OpenFileDialog CreateSignedFileDialog(string fileName)
        {
            return CreateOpenDialog(fileName, "Signed files (*.signed)|*.signed|All files (*.*)|*.*");
        }

        public static OpenFileDialog CreateFilterDialog(string path)
        {
            return CreateOpenDialog(path, "Filter files (*.dat)|*.dat|All files (*.*)|*.*");
        }

        public static OpenFileDialog CreateCertificateDialog(string fileName)
        {
            return CreateOpenDialog(fileName, "Certificates (*.pfx;*.p12)|*.pfx;*.p12|All files (*.*)|*.*");
        }

        /// <summary>
        /// Lets the user pick a program; returns the chosen name, or the given one when cancelled.
        /// </summary>
        public static string GetExecutableFileName(string fileName)
        {
            using (OpenFileDialog ofd = CreateOpenDialog(fileName, "Programs (*.exe;*.bat;*.cmd)|*.exe;*.bat;*.cmd|All files (*.*)|*.*"))
            {
                return ofd.ShowDialog() == DialogResult.OK ? ofd.FileName : fileName;
            }
        }

        private static string ShowSaveDialog(string filter, string initialDirectory, string fileName, IWin32Window owner)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = filter;
                if (!String.IsNullOrEmpty(initialDirectory))
                {
                    sfd.InitialDirectory = initialDirectory;
                }
                sfd.FileName = fileName;
                return sfd.ShowDialog(owner) == DialogResult.OK ? sfd.FileName : null;
            }
        }

        /// <summary>
        /// Asks where to save an export of the given type; null when cancelled.
        /// </summary>
        public static string GetFileName(FileTypes fileType)
        {
            string ext = fileType.ToString().ToLowerInvariant();
            return ShowSaveDialog(String.Format("{0} files (*.{1})|*.{1}|All files (*.*)|*.*", fileType, ext), null, null, null);
        }

        /// <summary>
        /// Asks where to save exported log entries, offering the types FileExportFactory writes for
        /// a log view: CSV, text, HTML, PDF and the view's own log file type (ELF for event logs,
        /// SLF for syslog); null when cancelled. A type picked in the list with no extension typed
        /// gives the name that type's extension (AddExtension takes the filter's first pattern).
        /// </summary>
        public static string GetExportFileName(params FileTypes[] logFileTypes)
        {
            string filter = "CSV files (*.csv)|*.csv|Text files (*.txt)|*.txt|HTML files (*.html;*.htm)|*.html;*.htm|PDF files (*.pdf)|*.pdf";
            foreach (FileTypes fileType in logFileTypes)
            {
                filter += String.Format("|{0} files (*.{1})|*.{1}", fileType, fileType.ToString().ToLowerInvariant());
            }
            return ShowSaveDialog(filter + "|All files (*.*)|*.*", null, null, null);
        }

        /// <summary>
        /// Asks where to back up an event log, offering host_log_yyyyMMddHHmmss with the extension
        /// of the log's own file (.evt when it has none) in path; null when cancelled.
        /// </summary>
        public static string GetEventLogBackupFilename(string host, string log, string logFileName, string path, IWin32Window owner)
        {
            string ext = String.IsNullOrEmpty(logFileName) ? null : Path.GetExtension(logFileName);
            if (String.IsNullOrEmpty(ext))
            {
                ext = ".evt";
            }
            string name = ReplaceReservedCharacters(String.Format("{0}_{1}_{2:yyyyMMddHHmmss}{3}", host, log, DateTime.Now, ext));
            return ShowSaveDialog(String.Format("Event log files (*{0})|*{0}|All files (*.*)|*.*", ext), path, name, owner);
        }
        #endregion
    }
}
