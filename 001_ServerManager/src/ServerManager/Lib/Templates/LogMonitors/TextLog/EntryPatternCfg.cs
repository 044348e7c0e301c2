/*
 * Holds the settings that decide how text log lines are grouped into entries: whether to group at
 * all, whether a start or end pattern marks a boundary, the two patterns, and whether they are
 * regular expressions. Instances come from defaults, a copy, a versioned binary stream or one of
 * four legacy settings types. Setters mark the object dirty only on change, and SerializeOut
 * writes fields in the order the stream constructor reads them, then clears the new and dirty
 * flags. Test applies the settings to the first file matching a mask, reached over SFTP or
 * impersonated file access, and returns up to ten entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

using Renci.SshNet;
using SM.LogManager.Lib.Logs.TextLogs;
using SM.LogManager.Lib.Logs.TextLogs.Templates;
using SM.LogManager.Lib.Logs.TextLogDirectories;
using SM.LogManager.Lib.Logs.TextLogDirectories.Templates;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Security;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog
{
    /// <summary>
    /// Persisted in two ways. The runtime serializer enabled by this attribute skips the Dats
    /// reference, so that reference is null on restore. The hand-written format of SerializeOut and
    /// the BinaryReader constructor stores only the five grouping fields.
    /// </summary>
    [Serializable]
    public class EntryPatternCfg: BaseCfg
    {
        #region Private Data
        //*********************************************************************
        //
        [NonSerialized]
        private Dats dats;
        //
        //*********************************************************************

        //*********************************************************************
        //
        private bool delimitLines;
        //
        //*********************************************************************
        //
        private DelimiterTypes delimiterType;
        //
        //*********************************************************************
        //
        private string delimiter;
        //
        //*********************************************************************
        //
        private string endDelimiter;
        //
        //*********************************************************************
        //
        private bool useRegEx;
        //
        //*********************************************************************

        private const byte VERSION_1 = 1;
        /// <summary>
        /// Test stops reading once the underlying stream position reaches 1 MiB (1024 * 1024 =
        /// 1,048,576 bytes), except in the ENDS_WITH_NO_CRLF case, which reads the whole file.
        /// </summary>
        private const Int32 MAX_TEST_LENGTH = 1024 * 1024;
        /// <summary>
        /// Test returns as soon as this many entries are collected, so at most ten are ever
        /// returned.
        /// </summary>
        private const Int32 MAX_ENTRIES = 10;
        #endregion


        //*************************************************************************
        //
        public EntryPatternCfg(Dats dats)
        {
            // Defaults go through the property setters, and the object is then flagged as new and
            // dirty so it counts as unsaved until SerializeOut runs.
            this.dats = dats;
            SetDefaultValues();
            this.isNew = true;
            this.isDirty = true;
        }
        //
        //*************************************************************************

        //*************************************************************************
        //
        public EntryPatternCfg(Dats dats, EntryPatternCfg cfg) :
            base(cfg)
        {
            // The Dats reference comes from the caller rather than from cfg; the five grouping
            // fields are copied directly, bypassing the setters and the dirty flag.
            this.dats = dats;
            this.delimitLines = cfg.delimitLines;
            this.delimiterType = cfg.delimiterType;
            this.delimiter = cfg.delimiter;
            this.endDelimiter = cfg.endDelimiter;
            this.useRegEx = cfg.useRegEx;
        }
        //
        //*************************************************************************

        //*************************************************************************
        //
        public EntryPatternCfg(Dats dats, BinaryReader br)
        {
            this.dats = dats;

            // The version byte comes first; 0 and anything above VERSION_1 are rejected, so a
            // stream whose version byte is 2 or more fails here instead of being misread.
            byte version = br.ReadByte();

            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("EntryPatternCfg: Invalid version");
            }

            // Fields are read in exactly the order SerializeOut writes them: flag, type byte,
            // start pattern, end pattern, regex flag. Changing one side without the other corrupts
            // every later read from the stream.
            this.delimitLines = br.ReadBoolean();
            this.delimiterType = (DelimiterTypes)br.ReadByte();
            this.delimiter = br.ReadString();
            this.endDelimiter = br.ReadString();
            this.useRegEx = br.ReadBoolean();
        }
        //
        //*************************************************************************

        //*************************************************************************
        //
        public EntryPatternCfg(Dats dats, LogCfg legacyCfg)
            : this(dats)
        {
            // Calling this(dats) first applies defaults and marks the object new and dirty, then
            // the legacy settings overwrite all five fields, so a converted config counts as
            // unsaved.
            this.delimitLines = legacyCfg.DelimitLines;
            this.delimiterType = legacyCfg.DelimiterType;
            this.delimiter = legacyCfg.Delimiter;
            this.endDelimiter = legacyCfg.EndDelimiter;
            this.useRegEx = legacyCfg.UseRegEx;
        }
        //
        //*************************************************************************

        //*************************************************************************
        //
        public EntryPatternCfg(Dats dats, LogTemplateCfg legacyCfg)
            : this(dats)
        {
            // Same conversion as the LogCfg overload, from a legacy log template's settings.
            this.delimitLines = legacyCfg.DelimitLines;
            this.delimiterType = legacyCfg.DelimiterType;
            this.delimiter = legacyCfg.Delimiter;
            this.endDelimiter = legacyCfg.EndDelimiter;
            this.useRegEx = legacyCfg.UseRegEx;
        }
        //
        //*************************************************************************

        //*************************************************************************
        //
        public EntryPatternCfg(Dats dats, MaskCfg legacyCfg)
            : this(dats)
        {
            // Same conversion, from a legacy mask's settings.
            this.delimitLines = legacyCfg.DelimitLines;
            this.delimiterType = legacyCfg.DelimiterType;
            this.delimiter = legacyCfg.Delimiter;
            this.endDelimiter = legacyCfg.EndDelimiter;
            this.useRegEx = legacyCfg.UseRegEx;
        }
        //
        //*************************************************************************

        //*************************************************************************
        //
        public EntryPatternCfg(Dats dats, MaskTemplateCfg legacyCfg)
            : this(dats)
        {
            // Same conversion, from a legacy mask template's settings.
            this.delimitLines = legacyCfg.DelimitLines;
            this.delimiterType = legacyCfg.DelimiterType;
            this.delimiter = legacyCfg.Delimiter;
            this.endDelimiter = legacyCfg.EndDelimiter;
            this.useRegEx = legacyCfg.UseRegEx;
        }
        //
        //*************************************************************************


        #region Public Properties
        //*************************************************************************
        //
        public bool DelimitLines
        {
            get { return this.delimitLines; }
            set
            {
                // Each setter marks the object dirty only when the value actually changes, so
                // assigning the current value leaves a clean object clean; the other four setters
                // follow the same rule.
                if (this.delimitLines != value)
                {
                    this.delimitLines = value;
                    this.isDirty = true;
                }
            }
        }
        //
        //*************************************************************************

        //*************************************************************************
        //
        public DelimiterTypes DelimiterType
        {
            get { return this.delimiterType; }
            set
            {
                if (this.delimiterType != value)
                {
                    this.delimiterType = value;
                    this.isDirty = true;
                }
            }
        }
        //
        //*************************************************************************

        //*************************************************************************
        //
        public string Delimiter
        {
            get { return this.delimiter; }
            set
            {
                // String != compares contents, so assigning an equal pattern held in a different
                // string object does not mark the object dirty.
                if (this.delimiter != value)
                {
                    this.delimiter = value;
                    this.isDirty = true;
                }
            }
        }
        //
        //*************************************************************************

        //*************************************************************************
        //
        public string EndDelimiter
        {
            get { return this.endDelimiter; }
            set
            {
                if (this.endDelimiter != value)
                {
                    this.endDelimiter = value;
                    this.isDirty = true;
                }
            }
        }
        //
        //*************************************************************************

        //*************************************************************************
        //
        public bool UseRegEx
        {
            get { return this.useRegEx; }
            set
            {
                if (this.useRegEx != value)
                {
                    this.useRegEx = value;
                    this.isDirty = true;
                }
            }
        }
        //
        //*************************************************************************
        #endregion


        #region Public Methods
        //*************************************************************************
        //
        public override void SerializeOut(BinaryWriter bw)
        {
            // Writes the version byte first, then the five fields in the order the BinaryReader
            // constructor expects; the strings go out through WriteString and come back through
            // ReadString.
            bw.Write(VERSION_1);
            bw.Write(this.delimitLines);
            bw.Write((byte)this.delimiterType);
            bw.WriteString(this.delimiter);
            bw.WriteString(this.endDelimiter);
            bw.Write(this.useRegEx);

            // After a write the object counts as saved: no longer new and not dirty.
            this.isNew = false;
            this.isDirty = false;
        }
        //
        //*************************************************************************

        //*************************************************************************
        //
        public void SetDefaultValues()
        {
            // Goes through the setters, so on a fresh instance, whose string fields start null,
            // setting them to empty strings marks the object dirty.
            this.DelimitLines = false;
            this.DelimiterType = DelimiterTypes.STARTS_WITH;
            this.Delimiter = string.Empty;
            this.EndDelimiter = string.Empty;
            this.UseRegEx = false;
        }
        //
        //*************************************************************************

        //*************************************************************************
        //
        public override void ValidateConfiguration()
        {
            // only need to check if we're delimiting lines. In this case the only
            // thing we have to check is the start delimiter has to say something.
            if (this.delimitLines)
            {
                // Both end-pattern types pass with an empty end pattern; for ENDS_WITH, Test then
                // treats a blank line as the boundary.
                switch (this.delimiterType)
                {
                    case DelimiterTypes.ENDS_WITH:
                        break;

                    case DelimiterTypes.ENDS_WITH_NO_CRLF:
                        break;

                    case DelimiterTypes.STARTS_WITH:
                        if (string.IsNullOrEmpty(this.delimiter))
                        {
                            throw new Exception("Please specify the entry pattern.");
                        }
                        break;

                    // Any other value, including an undefined byte read from a stream, passes
                    // validation.
                    default:
                        break;
                }
            }
        }
        //
        //*************************************************************************

        //*************************************************************************
        //
        public List<string> Test(string mask, out string fileName)
        {
            // Returns up to MAX_ENTRIES entries from the first file that matches mask and sets
            // fileName to that file. It throws when no file matches, the file is empty or no entry
            // can be formed, so callers get either a non-empty list or an exception.
            List<string> entryList = new List<string>();

            string currentEntry = null;
            string line = null;

            // setup something so we get to the file stream. We'll look for the first
            // file that matches the mask.
            Share share = new Share(mask);

            // The server part of the mask selects the host settings; for a server not in HostsDat
            // a HostCfg is built on the spot, and the test runs with whatever that constructor
            // sets up.
            HostCfg hostCfg = this.dats.HostsDat.GetItem(share.Server);

            if (hostCfg == null)
            {
                hostCfg = new HostCfg(this.dats, share.Server);
            }

            Impersonation impersonation = null;
            SftpClient sftpClient = null;

            try
            {
                // Exactly one of the SFTP client and the impersonation is created, chosen by the
                // host's SFTP setting; the outer finally disconnects whichever exists, also when
                // listing or reading throws.
                if (hostCfg.SftpClientCfg.Enabled)
                {
                    sftpClient = hostCfg.CreateSftpClient();
                }
                else
                {
                    impersonation = new Impersonation(hostCfg);
                }


                // SFTP matching uses only the share's NetName, while the other path passes the
                // full mask together with the host settings.
                List<string> files = hostCfg.SftpClientCfg.Enabled ? BaseMaskCfg.GetMatchingFiles(sftpClient, share.NetName, true) : BaseMaskCfg.GetMatchingFiles(hostCfg, mask, true);

                if (files != null && files.Count != 0)
                {
                    // Only the first file in the returned list is sampled; with several matches,
                    // which one that is depends on the order GetMatchingFiles returns.
                    fileName = files[0];

                    StreamReader streamReader = null;

                    try
                    {
                        if (hostCfg.SftpClientCfg.Enabled)
                        {
                            streamReader = sftpClient.OpenText(fileName);
                        }
                        else
                        {
                            streamReader = CBFile.OpenStreamReader(fileName, true);
                        }

                        // Zero and negative lengths are rejected before any reading, so the loops
                        // below never start on an empty file.
                        if (streamReader.BaseStream.Length == 0)
                        {
                            throw new Exception(Lib.Properties.Resources.STR_FILE_IS_EMPTY);
                        }

                        if (streamReader.BaseStream.Length < 0)
                        {
                            throw new Exception(Lib.Properties.Resources.STR_FILE_LENGTH_IS_NEGATIVE);
                        }

                        // Without grouping, each line is its own entry, so the result is simply
                        // the first lines of the file, up to ten.
                        if (this.delimitLines == false)
                        {
                            // The position checked belongs to the underlying stream, which
                            // StreamReader fills in buffered blocks. It can therefore run ahead of
                            // the lines handed back, so the 1 MiB limit is approximate.
                            while (!streamReader.EndOfStream && streamReader.BaseStream.Position < MAX_TEST_LENGTH)
                            {
                                entryList.Add(streamReader.ReadLine());

                                if (entryList.Count >= MAX_ENTRIES)
                                {
                                    return entryList;
                                }
                            }

                            if (entryList.Count > 0)
                            {
                                return entryList;
                            }
                            else
                            {
                                throw new Exception(Lib.Properties.Resources.STR_NO_ENTRIES_FOUND);
                            }
                        }

                        switch (this.delimiterType)
                        {
                            case DelimiterTypes.STARTS_WITH:
                                // Start-pattern grouping: lines collect in sb until a line that
                                // opens a new entry arrives, then the collected text is emitted
                                // and the opening line starts the next buffer. With pattern "ERR"
                                // and lines "ERR a", "  x", "ERR b", the third line emits the
                                // first two as one entry, and "ERR b" is added as the last entry
                                // when the file ends.
                                bool firstTime = true;
                                StringBuilder sb = new StringBuilder(4096);

                                while (!streamReader.EndOfStream && streamReader.BaseStream.Position < MAX_TEST_LENGTH)
                                {
                                    line = streamReader.ReadLine();

                                    // The first line never closes an entry, so a file that opens
                                    // with the pattern does not produce an empty leading entry.
                                    if (firstTime)
                                    {
                                        firstTime = false;

                                        // this would sort of be a special case here. Skip a blank
                                        // first line before our start delimiter.
                                        if (!String.IsNullOrEmpty(line))
                                        {
                                            sb.AppendLine(line);
                                        }

                                        continue;
                                    }

                                    // With an empty pattern a blank line is the boundary; because
                                    // that blank line is still appended below, the next entry
                                    // begins with a line break. ValidateConfiguration rejects this
                                    // setting, but Test does not call it.
                                    if (this.delimiter == string.Empty)
                                    {
                                        if (line == string.Empty)
                                        {
                                            entryList.Add(sb.ToString());

                                            if (entryList.Count >= MAX_ENTRIES)
                                            {
                                                return entryList;
                                            }

                                            sb.Length = 0;
                                        }
                                    }
                                    else if (this.useRegEx)
                                    {
                                        // Regex.IsMatch finds the pattern anywhere in the line
                                        // unless it is anchored, and an invalid pattern throws
                                        // ArgumentException out of Test.
                                        if (Regex.IsMatch(line, this.delimiter))
                                        {
                                            entryList.Add(sb.ToString());

                                            if (entryList.Count >= MAX_ENTRIES)
                                            {
                                                return entryList;
                                            }

                                            sb.Length = 0;
                                        }
                                    }
                                    else if (line.StartsWith(this.delimiter))
                                    {
                                        // Plain mode uses StartsWith, which without a comparison
                                        // argument compares with the current culture. In any of
                                        // the three branches, if the first line was blank and
                                        // skipped, the buffer is empty at the first boundary and
                                        // an empty entry is added.
                                        entryList.Add(sb.ToString());

                                        if (entryList.Count >= MAX_ENTRIES)
                                        {
                                            return entryList;
                                        }

                                        sb.Length = 0;
                                    }

                                    // Every line is appended after the boundary check, so a
                                    // matching line becomes the first line of the entry it opens.
                                    // AppendLine adds Environment.NewLine, so each entry ends with
                                    // a line break.
                                    sb.AppendLine(line);
                                }

                                // Whatever is left in the buffer when reading stops is the last
                                // entry, possibly cut short by the read limit; it is dropped only
                                // if empty.
                                currentEntry = sb.ToString();

                                if (!string.IsNullOrEmpty(currentEntry))
                                {
                                    entryList.Add(currentEntry);
                                }

                                if (entryList.Count > 0)
                                {
                                    return entryList;
                                }
                                else
                                {
                                    throw new Exception(Lib.Properties.Resources.STR_NO_ENTRIES_FOUND);
                                }

                            // End-pattern grouping: lines are joined with "\r\n", and the line
                            // that matches closes the entry and belongs to it. With end pattern
                            // ";" and lines "a", "b;", "c", the entries are "a\r\nb;" and then the
                            // leftover "c".
                            case DelimiterTypes.ENDS_WITH:
                                while (!streamReader.EndOfStream && streamReader.BaseStream.Position < MAX_TEST_LENGTH)
                                {
                                    line = streamReader.ReadLine();

                                    // A null currentEntry means no entry is open, so the line
                                    // starts one without a leading separator.
                                    if (currentEntry == null)
                                    {
                                        currentEntry = line;
                                    }
                                    else
                                    {
                                        currentEntry = currentEntry + "\r\n" + line;
                                    }

                                    // With an empty end pattern a blank line closes the entry,
                                    // leaving it ending in "\r\n". A blank line that arrives while
                                    // no entry is open becomes an empty entry of its own.
                                    if (this.endDelimiter == string.Empty)
                                    {
                                        if (line == string.Empty)
                                        {
                                            entryList.Add(currentEntry);

                                            if (entryList.Count >= MAX_ENTRIES)
                                            {
                                                return entryList;
                                            }

                                            currentEntry = null;
                                        }
                                    }
                                    else if (this.useRegEx)
                                    {
                                        if (Regex.IsMatch(line, this.endDelimiter))
                                        {
                                            entryList.Add(currentEntry);

                                            if (entryList.Count >= MAX_ENTRIES)
                                            {
                                                return entryList;
                                            }

                                            currentEntry = null;
                                        }
                                    }
                                    else if (line.EndsWith(this.endDelimiter))
                                    {
                                        // Plain mode uses EndsWith, which is also
                                        // culture-sensitive without a comparison argument.
                                        entryList.Add(currentEntry);

                                        if (entryList.Count >= MAX_ENTRIES)
                                        {
                                            return entryList;
                                        }

                                        currentEntry = null;
                                    }
                                }

                                // An entry still open at the end, with no closing line, is added
                                // as the last entry if it has any text.
                                if (!string.IsNullOrEmpty(currentEntry))
                                {
                                    entryList.Add(currentEntry);
                                }

                                if (entryList.Count > 0)
                                {
                                    return entryList;
                                }
                                else
                                {
                                    throw new Exception(Lib.Properties.Resources.STR_NO_ENTRIES_FOUND);
                                }

                            // The rest of the file is read at once, without the MAX_TEST_LENGTH
                            // limit, and split on the end pattern, which is removed from the
                            // results. Matching here is literal even when UseRegEx is set. With
                            // "|" and contents "a|b|", the pieces are "a", "b" and an empty last
                            // piece.
                            case DelimiterTypes.ENDS_WITH_NO_CRLF:
                                string contents = streamReader.ReadToEnd();

                                if (contents.Length == 0)
                                {
                                    throw new Exception(Lib.Properties.Resources.STR_FILE_IS_EMPTY);
                                }

                                string[] entries = contents.Split(new string[] { this.endDelimiter }, StringSplitOptions.None);

                                // Split always returns at least one piece, so at least one entry
                                // is added here.
                                foreach (string entry in entries)
                                {
                                    entryList.Add(entry);

                                    if (entryList.Count >= MAX_ENTRIES)
                                    {
                                        return entryList;
                                    }
                                }

                                if (entryList.Count > 0)
                                {
                                    return entryList;
                                }
                                else
                                {
                                    throw new Exception(Lib.Properties.Resources.STR_NO_ENTRIES_FOUND);
                                }
                        }
                    }
                    finally
                    {
                        // Closing in finally covers every return and throw inside the switch, so
                        // the file or SFTP stream is released before the outer finally tears down
                        // the connection.
                        if (streamReader != null)
                        {
                            streamReader.Close();
                        }
                    }
                }
                else
                {
                    throw new Exception("No files found that match your search criteria.");
                }
            }
            finally
            {
                // Runs after the reader is closed and disconnects the impersonation or the SFTP
                // client, whichever was created.
                if (impersonation != null)
                {
                    impersonation.Disconnect();
                }

                if (sftpClient != null)
                {
                    sftpClient.Disconnect();
                }
            }

            // Reached only when delimiterType is none of the three handled values. The switch has
            // no default, so control leaves both try blocks, running their finally clauses, and
            // ends here.
            throw new Exception(Lib.Properties.Resources.STR_NO_ENTRIES_FOUND);
        }
        //
        //*************************************************************************
        #endregion

        #region Private Methods
        //*************************************************************************
        //
        private FileInfo GetFileInfo(HostCfg hostCfg, string mask)
        {
            // Resolves a mask to one FileInfo. The mask is escaped and turned into a UNC path for
            // the host, then either split into folder and wildcard or checked as a plain file
            // path; both cases throw when nothing is found.
            string fixedMask = FileSystemHelper.EscapePath(mask);
            fixedMask = FileSystemHelper.GetUncPathFromGenericPath(hostCfg, fixedMask);

            if (CBFile.IsMask(fixedMask))
            {
                int lastBackSlash = fixedMask.LastIndexOf('\\');

                // A mask without any backslash has no folder part and is rejected.
                if (lastBackSlash == -1)
                {
                    throw new Exception("Invalid mask.");
                }

                // The post-increment takes the folder up to the last backslash, then moves the
                // index past it for the wildcard part: \\srv\logs\*.log gives folder \\srv\logs
                // and wildcard *.log.
                string pathWithOutMask = fixedMask.Substring(0, lastBackSlash++);

                string maskOnly = fixedMask.Substring(lastBackSlash, fixedMask.Length - lastBackSlash);

                DirectoryInfo dirInfo = new DirectoryInfo(pathWithOutMask);

                if (dirInfo.Exists)
                {
                    FileInfo[] fileInfos = dirInfo.GetFiles(maskOnly);

                    // The loop returns on its first pass, so this yields the first file GetFiles
                    // reports, in an order the file system decides; an empty result falls through
                    // to the exception.
                    for (int i = 0; i < fileInfos.Length; i++)
                    {
                        return fileInfos[i];
                    }
                }

                throw new Exception(string.Format("The mask '{0}' does not contain any files that match the '{1}' filter.", pathWithOutMask, maskOnly));
            }

            FileInfo fileInfo = new FileInfo(fixedMask);

            if (fileInfo.Exists)
            {
                return fileInfo;
            }

            throw new Exception(string.Format("The file '{0}' was not found.", fixedMask));
        }
        //
        //*************************************************************************
        #endregion

        #region Comparison
        //*************************************************************************
        //
        public override bool Equals(object obj)
        {
            // Reference equality short-circuits. Otherwise only the five grouping settings are
            // compared, so the Dats reference and base-class state play no part.
            if (this == obj)
            {
                return true;
            }

            EntryPatternCfg cfg = obj as EntryPatternCfg;

            if (cfg == null)
            {
                return false;
            }

            if (this.delimitLines != cfg.delimitLines)
            {
                return false;
            }

            if (this.delimiterType != cfg.delimiterType)
            {
                return false;
            }

            if (this.delimiter != cfg.delimiter)
            {
                return false;
            }

            if (this.endDelimiter != cfg.endDelimiter)
            {
                return false;
            }

            if (this.useRegEx != cfg.useRegEx)
            {
                return false;
            }

            return true;
        }
        //
        //******************************************************************************

        //******************************************************************************
        //
        public override int GetHashCode()
        {
            // The hash comes from the base class, not from the five compared fields.
            return base.GetHashCode();
        }
        //
        //******************************************************************************
        #endregion
    }
}
