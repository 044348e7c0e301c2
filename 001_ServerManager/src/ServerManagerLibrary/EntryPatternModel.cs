/*
 * Holds the settings that decide how a monitored text log is split into entries: whether lines are
 * grouped, the delimiter kind and text, and regex, case and Unicode flags. Each setter marks the
 * model dirty only when the value really changes. SerializeOut and SerializeIn write and read the
 * fields in one fixed order behind a version byte. IsDelimiterTypeValid backs the indexer's
 * validation message. Two static helpers build a preset regex pattern from the Level names and
 * test whether a line opens with a timestamp.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using XPlatformShared;

namespace ServerManagerLibrary
{
    [Serializable]
    public class EntryPatternModel : BaseModel
    {
        private bool delimitLines;
        private DelimiterTypes delimiterType;
        private string delimiter;
        private string endDelimiter;
        private bool useRegEx;
        private bool matchCase;
        private bool unicode;

        private const byte VERSION_0 = 0;

        public EntryPatternModel()
        {
            DelimiterType = DelimiterTypes.StartsWith;
        }

        /// <summary>
        /// Copies the seven fields declared here and none of the base model's state.
        /// </summary>
        public EntryPatternModel(EntryPatternModel model)
        {
            delimitLines = model.delimitLines;
            delimiterType = model.delimiterType;
            delimiter = model.delimiter;
            endDelimiter = model.endDelimiter;
            useRegEx = model.useRegEx;
            matchCase = model.matchCase;
            unicode = model.unicode;
        }

        public EntryPatternModel(BinaryReader br)
            : base(br)
        {
        }
        public bool DelimitLines
        {
            get { return delimitLines; }
            set
            {
                if (delimitLines == value)
                    return;

                delimitLines = value;
                isDirty = true;
            }
        }

        public DelimiterTypes DelimiterType
        {
            get { return delimiterType; }
            set
            {
                if (delimiterType == value)
                    return;

                delimiterType = value;
                isDirty = true;
            }
        }

        /// <summary>
        /// Setting Delimiter also sets EndDelimiter to the same text, and the EndDelimiter setter
        /// does the reverse, so through these properties the two always hold equal values. Only
        /// SerializeIn and the copy constructor can load them with different values.
        /// </summary>
        public string Delimiter
        {
            get { return delimiter; }
            set
            {
                if (delimiter == value)
                    return;

                endDelimiter = delimiter = value;
                isDirty = true;
            }
        }

        public string EndDelimiter
        {
            get { return endDelimiter; }
            set
            {
                if (endDelimiter == value)
                    return;

                delimiter = endDelimiter = value;
                isDirty = true;
            }
        }

        public bool UseRegEx
        {
            get { return useRegEx; }
            set
            {
                if (useRegEx == value)
                    return;

                useRegEx = value;
                isDirty = true;
            }
        }

        public bool MatchCase
        {
            get { return matchCase; }
            set
            {
                if (matchCase == value)
                    return;

                matchCase = value;
                isDirty = true;
            }
        }

        public bool Unicode
        {
            get { return unicode; }
            set
            {
                if (unicode == value)
                    return;

                unicode = value;
                isDirty = true;
            }
        }

        /// <summary>
        /// Accepts only version 0; any other byte throws VersionException before a field is read.
        /// The reads must stay in the same order and types as SerializeOut writes them.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            byte input = br.ReadByte();
            if (input < VERSION_0 || input > VERSION_0)
                throw new VersionException(this, input);

            delimitLines = br.ReadBoolean();
            delimiterType = (DelimiterTypes)br.ReadByte();
            delimiter = br.ReadString();
            endDelimiter = br.ReadString();
            useRegEx = br.ReadBoolean();
            matchCase = br.ReadBoolean();
            unicode = br.ReadBoolean();
        }

        /// <summary>
        /// Writes the base data, then the version byte, then each field. The enum goes out as a
        /// single byte, so its values must fit 0 to 255.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
            bw.Write(delimitLines);
            bw.Write((byte)delimiterType);
            bw.WriteString(delimiter);
            bw.WriteString(endDelimiter);
            bw.Write(useRegEx);
            bw.Write(matchCase);
            bw.Write(unicode);
        }

        /// <summary>
        /// Returns a message for the named property when it fails validation and null otherwise;
        /// only DelimiterType is checked.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == "DelimiterType")
                    return ValidateDelimiterType();
                return null;
            }
        }

        public string ValidateDelimiterType()
        {
            if (!IsDelimiterTypeValid())
                return Properties.Resources.VALIDATION_ERROR_DELIMITER_TYPE;

            return null;
        }

        /// <summary>
        /// Delimiter text is required only when lines are delimited and the type is StartsWith or
        /// StartsWithDateTime. Every other combination counts as valid, including an empty
        /// delimiter with delimitLines off.
        /// </summary>
        public bool IsDelimiterTypeValid()
        {
            if (delimitLines)
                switch (delimiterType)
                {
                    case DelimiterTypes.StartsWith:
                    case DelimiterTypes.StartsWithDateTime:
                        return !string.IsNullOrEmpty(delimiter);
                }
            return true;
        }

        /// <summary>
        /// Compares the seven fields declared here; base state takes no part.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
                return true;

            EntryPatternModel model = obj as EntryPatternModel;
            if ((object)model == null)
                return false;

            if (delimitLines != model.delimitLines)
                return false;

            if (delimiterType != model.delimiterType)
                return false;

            if (delimiter != model.delimiter)
                return false;

            if (endDelimiter != model.endDelimiter)
                return false;

            if (useRegEx != model.useRegEx)
                return false;

            if (matchCase != model.matchCase)
                return false;

            if (unicode != model.unicode)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Builds a regex alternation with one &lt;name&gt; branch per Level name, wrapped in
        /// parentheses. For names A, B and C the loop yields (&lt;A&gt;|&lt;B&gt;|&lt;C&gt;), and
        /// index keeps the pipe off the last branch. Each += goes through the Delimiter setter, so
        /// EndDelimiter ends up equal to the full pattern.
        /// </summary>
        public static EntryPatternModel GetServiceLogFileEntryPatternModel()
        {
            EntryPatternModel model = new EntryPatternModel()
            {
                DelimitLines = true,
                DelimiterType = DelimiterTypes.StartsWith,
                UseRegEx = true,
                Delimiter = @"("
            };
            string[] levelNames = Enum.GetNames(typeof(Level));

            int index = 0;
            foreach (string levelName in levelNames)
            {
                model.Delimiter += @"<" + levelName + @">";
                if (index < levelNames.Count() - 1)
                    model.Delimiter += @"|";
                index++;
            }
            model.Delimiter += @")";
            return model;
        }

        /// <summary>
        /// Treats each trimmed delimiter as an exact DateTime format and tries to parse the line's
        /// prefix of the same length as the format text, using the invariant culture. For format
        /// HH:mm:ss (8 characters), a line starting 13:05:09 parses and returns true. This only
        /// matches where a format's output has the format's own length. A null or empty array, or
        /// no match, gives false.
        /// </summary>
        public static bool IsNewLogEntry(string[] delimiters, string line)
        {
            if (delimiters != null && delimiters.Length > 0)
                foreach (string delimiter in delimiters)
                {
                    string d = delimiter.Trim();

                    DateTime dt;
                    if (line.Length >= d.Length && DateTime.TryParseExact(line.Substring(0, d.Length), d, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                        return true;
                }
            return false;
        }
    }
}
