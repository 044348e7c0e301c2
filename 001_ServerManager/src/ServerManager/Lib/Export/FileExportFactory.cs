/*
 * Chooses and runs a file exporter for a target path. Each entry point first expands replacement
 * tags in the file name, using either action data or the repository log. It then creates the
 * exporter from the expanded name's extension, makes sure the folder exists and runs the export.
 * The expanded name is returned so the caller knows which file was written. An unrecognised
 * extension throws inside GetFileType.
 */
using System;
using System.IO;

using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.Syslogs;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Logs.TextLogs;
using ServerManager.Lib.Actions;
using System.Windows.Forms;
using System.Data.Common;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.TextLogs.Entries;

namespace ServerManager.Lib.Export {
    public static class FileExportFactory {
        #region Actions

        public static string Export(string fileName, SaveOptions saveOptions, ActionData actionData, object overrideData, IStatus observer) {
            return (Export(fileName, false, saveOptions, actionData, overrideData, observer));
        }

        public static string Export(string fileName, bool unicode, SaveOptions saveOptions, ActionData actionData, object overrideData, IStatus observer) {
            // Tags are replaced before the exporter is chosen, so the format comes from the
            // extension of the expanded name.
            string expandedFileName = FileNameReplacementTag.ReplaceTags(actionData, fileName);

            BaseExport be = CreateInstance(actionData.Dats, expandedFileName, observer);

            FileInfo fi = new FileInfo(expandedFileName);
            if (!fi.Directory.Exists)
                fi.Directory.Create();

            // unicode and overrideData are passed through unchanged; Csv, for instance, lets a
            // bool overrideData replace unicode.
            be.Export(unicode, saveOptions, actionData, overrideData);

            return (expandedFileName);
        }

        #endregion

        public static string Export(Dats dats, string fileName, IRepositoryLog repLog, object overrideData, IStatus observer) {
            string expandedFileName = FileNameReplacementTag.ReplaceTags(dats, repLog, fileName);

            BaseExport be = CreateInstance(dats, expandedFileName, observer);

            FileInfo fi = new FileInfo(expandedFileName);
            if (!fi.Directory.Exists)
                fi.Directory.Create();

            be.Export(repLog, overrideData);

            return (expandedFileName);
        }

        /// <summary>
        /// Html and Pdf also receive dats. FileTypes.XML, which GetFileType can return, has no case
        /// here and ends in NotImplementedException.
        /// </summary>
        private static BaseExport CreateInstance(Dats dats, string fileName, IStatus observer) {
            switch (GetFileType(fileName)) {
                case FileTypes.CSV:
                    return (new Csv(fileName, observer));
                case FileTypes.HTML:
                    return (new Html(dats, fileName, observer));
                case FileTypes.TXT:
                    return (new Txt(fileName, observer));
                case FileTypes.ELF:
                    return (new Elf(fileName, observer));
                case FileTypes.SLF:
                    return (new Slf(fileName, observer));
                case FileTypes.PDF:
                    return (new Pdf(dats, fileName, observer));
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Compares the extension case-insensitively, so Report.HTM maps to HTML. An unknown
        /// extension throws, with that extension in the message.
        /// </summary>
        public static FileTypes GetFileType(string fileName) {
            FileInfo fi = new FileInfo(fileName);

            if (string.Compare(fi.Extension, ".csv", true) == 0)
                return (FileTypes.CSV);

            if (string.Compare(fi.Extension, ".xml", true) == 0)
                return (FileTypes.XML);

            if (string.Compare(fi.Extension, ".html", true) == 0 || string.Compare(fi.Extension, ".htm", true) == 0)
                return (FileTypes.HTML);

            if (string.Compare(fi.Extension, ".txt", true) == 0)
                return (FileTypes.TXT);

            if (string.Compare(fi.Extension, ".elf", true) == 0)
                return (FileTypes.ELF);

            if (string.Compare(fi.Extension, ".slf", true) == 0)
                return (FileTypes.SLF);

            if (string.Compare(fi.Extension, ".pdf", true) == 0)
                return (FileTypes.PDF);

            throw new Exception(string.Format("'{0}' format not supported.", fi.Extension));
        }

    }
}
