/*
 * Holds one filter condition (a criteria type, an operand string, a payload and case and regex
 * switches) and tests event log, syslog and text log entries against it. Each public IsMatch
 * overload calls a private isMatch that switches on the criteria type and hands the entry field to
 * a typed matcher: string, event id, int, decimal, byte set, flag, time of day or day of week. The
 * result is inverted when the inherited not flag is set. The binary reading constructor and
 * SerializeOut use the same field order, and the payload after the common fields depends on the
 * criteria type, so the two must be changed together. ToString renders a readable description, and
 * Equals compares every stored field after the base comparison.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Diagnostics;

using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Filters.Complex;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Logs.TextLogs.Filters;

namespace ServerManager.Lib.Logs.Filters
{
    [Serializable()]
    public class Criteria : BaseCriteria
    {
        /// <summary>
        /// Operand strings that MatchString tests with ordinal equality. Any other operand sends
        /// MatchString down its equality path. TWELVE_AM is compared with value in MatchTimeOfDay.
        /// </summary>
        public const string CONTAINS = "Contains";
        public const string DOES_NOT_CONTAIN = "Does Not Contain";
        public const string TWELVE_AM = "00:00:00";

        /// <summary>
        /// Selects which of value, iValue, btValues and column carry the payload, both when
        /// serialising and when matching.
        /// </summary>
        private CriteriaType criteriaType;
        /// <summary>
        /// Compared as exact strings ("=", "!=", "&lt;", "&lt;=", "&gt;", "&gt;=", CONTAINS,
        /// DOES_NOT_CONTAIN). Each matcher handles only its own subset and either returns a fixed
        /// result or throws for the rest.
        /// </summary>
        private string operand;
        /// <summary>
        /// Text payload: the search text or regex, a comma list of event ids and ranges, decimal
        /// text, or a time in "HH:MM:SS" form.
        /// </summary>
        private string value;
        /// <summary>
        /// Bit mask for Level and DayOfWeek, or a CriteriaFlag value for Flag.
        /// </summary>
        private int iValue;
        /// <summary>
        /// Facility or priority codes for the Facility and Priority types. MatchByte calls Contains
        /// on it, so the list must exist before such a criterion is matched.
        /// </summary>
        private List<Byte> btValues = null;
        private bool matchCase;
        private bool useRegEx;
        /// <summary>
        /// Column index passed to TextLogEntry.GetString or GetDecimal for the StringColumn and
        /// DecimalColumn types.
        /// </summary>
        private byte column;

        /// <summary>
        /// Set only by the constructor that takes just a parent.
        /// </summary>
        public bool IsNew = false;

        /// <summary>
        /// The base constructor reads the common fields first. Then the type byte, operand and the
        /// two switches are read, and finally a payload whose shape depends on the type. The
        /// leading marker byte 1 that SerializeOut writes is not read by this constructor itself.
        /// </summary>
        public Criteria(BaseCriteriaGroup parent, BinaryReader br) : base(parent, br)
        {
            this.criteriaType = (CriteriaType)br.ReadByte();
            this.operand = br.ReadString();
            this.matchCase = br.ReadBoolean();
            this.useRegEx = br.ReadBoolean();
            switch (this.criteriaType)
            {
                case CriteriaType.Level:
                    this.iValue = br.ReadInt32();
                    break;
                case CriteriaType.Facility:
                case CriteriaType.Priority:
                    // A count byte followed by that many codes. A count of 0 gives an empty list
                    // rather than null, so a criterion saved with a null list comes back with an
                    // empty one.
                    byte val = br.ReadByte();
                    btValues = new List<Byte>();
                    btValues.AddRange(br.ReadBytes(val));
                    break;
                case CriteriaType.DayOfWeek:
                    this.iValue = br.ReadInt32();
                    break;
                case CriteriaType.Flag:
                    this.iValue = br.ReadInt32();
                    break;
                case CriteriaType.StringColumn:
                case CriteriaType.DecimalColumn:
                    this.column = br.ReadByte();
                    this.value = br.ReadString();
                    break;
                // Every other type, including Message, Event, Host and TimeOfDay, stores its
                // payload as a single string.
                default:
                    this.value = br.ReadString();
                    break;
            }
        }

        /// <summary>
        /// Fields keep their defaults (null operand and value, the zero criteria type) until the
        /// caller fills them in.
        /// </summary>
        public Criteria(BaseCriteriaGroup parent) : base(parent)
        {
            IsNew = true;
        }

        /// <summary>
        /// The byte list is copied element by element, so the new criterion never shares or changes
        /// the source's list.
        /// </summary>
        public Criteria(BaseCriteriaGroup parent, Criteria cfg) : base(parent, cfg)
        {
            this.criteriaType = cfg.CriteriaType;
            this.operand = cfg.Operand;
            this.matchCase = cfg.MatchCase;
            this.useRegEx = cfg.UseRegEx;
            this.iValue = cfg.IntValue;
            this.column = cfg.Column;
            if (cfg.ByteValues != null)
            {
                btValues = new List<Byte>();
                foreach (byte b in cfg.ByteValues)
                {
                    btValues.Add(b);
                }
            }
            this.value = cfg.Value;
        }

        public CriteriaType CriteriaType
        {
            get
            {
                return criteriaType;
            }
            set
            {
                criteriaType = value;
            }
        }

        public string Operand
        {
            get
            {
                return operand;
            }
            set
            {
                operand = value;
            }
        }

        public string Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }

        public int IntValue
        {
            get
            {
                return iValue;
            }
            set
            {
                iValue = value;
            }
        }

        public List<byte> ByteValues
        {
            get
            {
                return btValues;
            }
            set
            {
                btValues = value;
            }
        }

        public byte Column
        {
            get
            {
                return column;
            }
            set
            {
                this.column = value;
            }
        }

        public bool MatchCase
        {
            get
            {
                return matchCase;
            }
            set
            {
                matchCase = value;
            }
        }

        public bool UseRegEx
        {
            get
            {
                return useRegEx;
            }
            set
            {
                useRegEx = value;
            }
        }

        /// <summary>
        /// The base class calls this whenever it needs a group object, so groups built under this
        /// criterion are CriteriaGroup instances.
        /// </summary>
        protected override BaseCriteriaGroup CreateCriteriaGroup(BaseCriteriaGroup p, bool isEndOfGroup)
        {
            return new CriteriaGroup(p, isEndOfGroup);
        }

        /// <summary>
        /// Writes the marker byte 1, then the base fields, then this class's fields in the order
        /// the reading constructor expects. BinaryWriter.Write(string) throws on null, so operand
        /// must be set, and value too for string-payload types, before saving.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write((byte)1);
            base.SerializeOut(bw);

            bw.Write((byte)this.criteriaType);
            bw.Write(this.operand);
            bw.Write(this.matchCase);
            bw.Write(this.useRegEx);

            switch (this.criteriaType)
            {
                case CriteriaType.Level:
                    bw.Write(this.iValue);
                    break;
                case CriteriaType.Facility:
                case CriteriaType.Priority:
                    if (btValues == null)
                    {
                        bw.Write((byte)0);
                    }
                    else
                    {
                        // The count is stored in one byte, so the list must hold at most 255 codes
                        // for the reader to stay in step with the bytes that follow.
                        bw.Write((byte)btValues.Count);
                        bw.Write(btValues.ToArray());
                    }
                    break;
                case CriteriaType.DayOfWeek:
                    bw.Write(this.iValue);
                    break;
                case CriteriaType.Flag:
                    bw.Write(this.iValue);
                    break;
                case CriteriaType.StringColumn:
                case CriteriaType.DecimalColumn:
                    bw.Write(this.column);
                    bw.Write(this.value);
                    break;
                default:
                    bw.Write(this.value);
                    break;
            }
        }

        /// <summary>
        /// The inherited not flag is applied after the type-specific test, so a NOT criterion
        /// passes exactly the entries the plain test rejects.
        /// </summary>
        public override bool IsMatch(CBEventLogEntry e)
        {
            bool match = isMatch(e);
            //
            //  IF "NOT", THEN REVERSE THE RESULTS
            //
            if (not == true)
            {
                return !match;
            }
            else
            {
                return match;
            }
        }

        /// <summary>
        /// Only the types listed here apply to event log entries. Any other type, such as Facility
        /// or StringColumn, throws.
        /// </summary>
        private bool isMatch(CBEventLogEntry e)
        {
            switch (this.criteriaType)
            {
                case CriteriaType.Level:
                    return MatchType(e);
                case CriteriaType.Message:
                    return MatchString(e.Message);
                case CriteriaType.Event:
                    // Without regex, value is read as a list of ids and ranges. With regex, the
                    // id's decimal text is matched like any string field.
                    if (!useRegEx)
                        return MatchEventId(e.EventId);
                    else
                        return MatchString(e.EventId.ToString());
                case CriteriaType.Host:
                    return MatchString(e.Host);
                case CriteriaType.Log:
                    return MatchString(e.Log);
                case CriteriaType.Source:
                    return MatchString(e.Source);
                case CriteriaType.Category:
                    return MatchString(e.Category);
                case CriteriaType.User:
                    return MatchString(e.User);
                case CriteriaType.TimeOfDay:
                    return MatchTimeOfDay(e.DateTime);
                case CriteriaType.DayOfWeek:
                    return MatchDayOfWeek(e.DateTime);
                case CriteriaType.Flag:
                    return MatchFlag(e.Flag);
                case CriteriaType.Notes:
                    return MatchString(e.Notes);
                default:
                    throw new System.Exception("Invalid criteria type specified.");
            }
        }

        /// <summary>
        /// iValue is a mask of level bits. "=" holds when every bit of the entry's level lies
        /// inside the mask. With mask 3 and level 2, 2 &amp; 3 = 2, so it matches; with level 4, 4
        /// &amp; 3 = 0, which differs from 4, so it does not. Any other operand returns false.
        /// </summary>
        private bool MatchType(CBEventLogEntry e)
        {
            if (operand == "=")
            {
                return (int)e.Level == ((int)e.Level & iValue);
            }
            else if (operand == "!=")
            {
                return (int)e.Level != ((int)e.Level & iValue);
            }
            return false;
        }

        public override bool IsMatch(SyslogEntry e)
        {
            bool match = isMatch(e);
            //
            //  IF "NOT", THEN REVERSE THE RESULTS
            //
            if (not == true)
            {
                return !match;
            }
            else
            {
                return match;
            }
        }

        /// <summary>
        /// Syslog entries support Facility and Priority instead of the event log fields. Unlisted
        /// types throw.
        /// </summary>
        private bool isMatch(SyslogEntry e)
        {
            switch (this.criteriaType)
            {
                case CriteriaType.Facility:
                    return MatchByte((byte)e.Facility);
                case CriteriaType.Priority:
                    return MatchByte((byte)e.Priority);
                case CriteriaType.Message:
                    return MatchString(e.Message);
                case CriteriaType.Host:
                    return MatchString(e.Host);
                case CriteriaType.TimeOfDay:
                    return MatchTimeOfDay(e.DateTime);
                case CriteriaType.DayOfWeek:
                    return MatchDayOfWeek(e.DateTime);
                case CriteriaType.Flag:
                    return MatchFlag(e.Flag);
                case CriteriaType.Notes:
                    return MatchString(e.Notes);
                default:
                    throw new System.Exception("Invalid criteria type specified.");
            }
        }

        /// <summary>
        /// Set membership: "=" needs the entry's code to be in btValues, "!=" needs it to be
        /// absent, and any other operand returns false.
        /// </summary>
        private bool MatchByte(byte value)
        {
            if (operand == "=")
            {
                return btValues.Contains(value);
            }
            else if (operand == "!=")
            {
                return !btValues.Contains(value);
            }
            return false;
        }

        public override bool IsMatch(TextLogEntry e)
        {
            bool match = isMatch(e);
            //
            //  IF "NOT", THEN REVERSE THE RESULTS
            //
            if (not == true)
            {
                return !match;
            }
            else
            {
                return match;
            }
        }

        /// <summary>
        /// The column types read the entry through this criterion's column index. StringColumn goes
        /// through MatchString and DecimalColumn through MatchDecimal.
        /// </summary>
        private bool isMatch(TextLogEntry e)
        {
            switch (this.criteriaType)
            {
                case CriteriaType.Message:
                    return MatchString(e.Message);
                case CriteriaType.TimeOfDay:
                    return MatchTimeOfDay(e.DateTime);
                case CriteriaType.DayOfWeek:
                    return MatchDayOfWeek(e.DateTime);
                case CriteriaType.Flag:
                    return MatchFlag(e.Flag);
                case CriteriaType.Notes:
                    return MatchString(e.Notes);
                case CriteriaType.StringColumn:
                    return MatchString(e.GetString(this.column));
                case CriteriaType.DecimalColumn:
                    return MatchDecimal(e.GetDecimal(this.column));
                default:
                    throw new System.Exception("Invalid criteria type specified.");
            }
        }

        /// <summary>
        /// value is split on commas, and each piece is either "min-max" or a single id. Pieces that
        /// fail to parse are skipped silently. Comparison operands reduce the list to one bound.
        /// "=", "!=" and any other operand instead test whether the id falls inside a range or
        /// equals a single piece.
        /// </summary>
        private bool MatchEventId(int actualEventId)
        {
            string[] eventIds = value.Split(',');

            if (operand == "<" || operand == "<=" || operand == ">" || operand == ">=")
            {
                // 0 doubles as "not yet set" for both bounds while pieces are folded in.
                int largest = 0;
                int smallest = 0;
                foreach (string eventIdStr in eventIds)
                {
                    string[] iRange = eventIdStr.Split(new char[1] { '-' });
                    if (iRange.Length == 2)
                    {
                        try
                        {
                            int min = Convert.ToInt32(iRange[0].Trim());
                            int max = Convert.ToInt32(iRange[1].Trim());
                            // Reversed ranges such as "200-100" are swapped so that min never
                            // exceeds max.
                            if (min > max)
                            {
                                int tmp = max;
                                max = min;
                                min = tmp;
                            }
                            smallest = smallest == 0 ? min : Math.Min(min, smallest);
                            largest = largest == 0 ? max : Math.Max(max, largest);
                        }
                        catch (Exception)
                        {
                            //
                            //  DID NOT PARSE THIS VALUE
                            //
                        }
                    }
                    else
                    {
                        try
                        {
                            int iEventId = Convert.ToInt32(eventIdStr);
                            smallest = smallest == 0 ? iEventId : Math.Min(iEventId, smallest);
                            largest = largest == 0 ? iEventId : Math.Max(iEventId, largest);
                        }
                        catch (Exception)
                        {
                            //
                            //  DID NOT PARSE THIS VALUE
                            //
                        }
                    }
                }
                // Example: value "100-200,50". With "<", smallest is 50 and the test becomes id <
                // 50. With ">=", largest is 200 and the test becomes id >= 200. When the bounds
                // coincide (one id, or nothing parsed, leaving both at 0), either bound serves.
                if (smallest == largest)
                {
                    return MatchInt(smallest, actualEventId);
                }
                else if (operand == "<" || operand == "<=")
                {
                    return MatchInt(smallest, actualEventId);
                }
                else if (operand == ">" || operand == ">=")
                {
                    return MatchInt(largest, actualEventId);
                }
            }
            else
            {
                // Range ends are inclusive. Example: "4624, 4625-4630" and id 4627 gives found.
                bool eventFound = false;
                foreach (string eventIdStr in eventIds)
                {
                    string[] iRange = eventIdStr.Split(new char[1] { '-' });
                    if (iRange.Length == 2)
                    {
                        try
                        {
                            int min = Convert.ToInt32(iRange[0].Trim());
                            int max = Convert.ToInt32(iRange[1].Trim());
                            if (actualEventId >= min && actualEventId <= max)
                            {
                                eventFound = true;
                                break;
                            }
                        }
                        catch (Exception)
                        {
                            //
                            //  DID NOT PARSE THIS VALUE
                            //
                        }
                    }
                    else if (string.Compare(eventIdStr.Trim(), actualEventId.ToString()) == 0)
                    {
                        eventFound = true;
                        break;
                    }
                }
                // Only "!=" inverts the result. Every other operand in this branch behaves like
                // "=".
                if (operand == "!=")
                {
                    return !eventFound;
                }
                else
                {
                    return eventFound;
                }
            }

            //
            //  THE OPERAND WAS INVALID
            //
            return false;
        }

        /// <summary>
        /// iValue is read as a CriteriaFlag and compared with the entry's flag under "=" or "!=".
        /// An operand or flag value not handled here falls through to true, so such a criterion
        /// passes every entry.
        /// </summary>
        private bool MatchFlag(EntryFlags entryFlag)
        {
            if (operand == "=")
            {
                switch ((CriteriaFlag)iValue)
                {
                    case CriteriaFlag.Flagged:
                        return entryFlag == EntryFlags.Flag;
                    case CriteriaFlag.FlagComplete:
                        return entryFlag == EntryFlags.FlagComplete;
                    case CriteriaFlag.NotFlagged:
                        return entryFlag == EntryFlags.None;
                }
            }
            else if (operand == "!=")
            {
                switch ((CriteriaFlag)iValue)
                {
                    case CriteriaFlag.Flagged:
                        return entryFlag != EntryFlags.Flag;
                    case CriteriaFlag.FlagComplete:
                        return entryFlag != EntryFlags.FlagComplete;
                    case CriteriaFlag.NotFlagged:
                        return entryFlag != EntryFlags.None;
                }
            }
            return true;
        }

        /// <summary>
        /// value is parsed on every call with Convert.ToDecimal under the current culture, so
        /// non-numeric text throws here. An unknown operand also throws.
        /// </summary>
        private bool MatchDecimal(decimal entryVal)
        {
            decimal parsedValue = Convert.ToDecimal(value);
            if (operand == "=")
            {
                return entryVal == parsedValue;
            }
            else if (operand == "!=")
            {
                return entryVal != parsedValue;
            }
            else if (operand == "<=")
            {
                return entryVal <= parsedValue;
            }
            else if (operand == ">=")
            {
                return entryVal >= parsedValue;
            }
            else if (operand == "<")
            {
                return entryVal < parsedValue;
            }
            else if (operand == ">")
            {
                return entryVal > parsedValue;
            }
            throw new System.Exception("Invalid operand specified.");
        }

        /// <summary>
        /// The first argument is the criterion's number and the second the entry's, and each test
        /// reads "entry operand criterion". Example: with "&lt;", (50, 30) gives 30 &lt; 50, which
        /// is true.
        /// </summary>
        private bool MatchInt(int parsedValue, int entryVal)
        {
            if (operand == "=")
            {
                return entryVal == parsedValue;
            }
            else if (operand == "!=")
            {
                return entryVal != parsedValue;
            }
            else if (operand == "<=")
            {
                return entryVal <= parsedValue;
            }
            else if (operand == ">=")
            {
                return entryVal >= parsedValue;
            }
            else if (operand == "<")
            {
                return entryVal < parsedValue;
            }
            else if (operand == ">")
            {
                return entryVal > parsedValue;
            }
            throw new System.Exception("Invalid operand specified.");
        }

        /// <summary>
        /// matchCase chooses between case-sensitive matching and lower-cased or IgnoreCase
        /// matching. CONTAINS and DOES_NOT_CONTAIN search by substring or regex. Any other operand
        /// uses whole-string equality without regex, or "pattern found" for "=" and "pattern not
        /// found" otherwise. The regex branches return false on a rejection and fall through to
        /// true. A null entry value throws on every path except case-sensitive equality.
        /// </summary>
        private bool MatchString(string entryVal)
        {
            if (matchCase)
            {
                if (operand == CONTAINS || operand == DOES_NOT_CONTAIN)
                {
                    if (useRegEx)
                    {
                        // Regex.IsMatch is unanchored, so the pattern may match anywhere in the
                        // field. Example: pattern "fail" matches "Logon failed".
                        if (Regex.IsMatch(entryVal, value))
                        {
                            if (operand == DOES_NOT_CONTAIN)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (operand == CONTAINS)
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // String.IndexOf(string) compares under the current culture. An empty
                        // value is found in every entry.
                        if (entryVal.IndexOf(value) != -1)
                        {
                            if (operand == DOES_NOT_CONTAIN)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (operand == CONTAINS)
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    // With regex, "=" means the pattern is found somewhere in the field, and every
                    // other operand, including "!=", means it is not found.
                    if (useRegEx)
                    {
                        if (Regex.IsMatch(entryVal, value))
                        {
                            if (operand != "=")
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (operand == "=")
                            {
                                return false;
                            }
                        }
                    }
                    else if (operand == "=")
                    {
                        return entryVal == value;
                    }
                    else
                    {
                        return !(entryVal == value);
                    }
                }
            }
            else
            {
                // Case-insensitive matching: regex uses IgnoreCase, and plain text lower-cases
                // both sides with the current culture.
                if (operand == CONTAINS || operand == DOES_NOT_CONTAIN)
                {
                    if (useRegEx)
                    {
                        if (Regex.IsMatch(entryVal, value, RegexOptions.IgnoreCase))
                        {
                            if (operand == DOES_NOT_CONTAIN)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (operand == CONTAINS)
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        if (entryVal.ToLower().IndexOf(value.ToLower()) != -1)
                        {
                            if (operand == DOES_NOT_CONTAIN)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (operand == CONTAINS)
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    if (useRegEx)
                    {
                        if (Regex.IsMatch(entryVal, value, RegexOptions.IgnoreCase))
                        {
                            if (operand != "=")
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (operand == "=")
                            {
                                return false;
                            }
                        }
                    }
                    else if (operand == "=")
                    {
                        return entryVal.ToLower() == value.ToLower();
                    }
                    else
                    {
                        return !(entryVal.ToLower() == value.ToLower());
                    }
                }
            }
            // Reached only when no branch above has rejected the entry.
            return true;
        }

        /// <summary>
        /// value must be "HH:MM:SS" with two-digit fields at offsets 0, 3 and 6. Shorter or
        /// non-numeric text throws. The time is placed on the entry's own date, so only the time of
        /// day is compared. Example: "17:30:00" against an entry at 09:15 on any day passes "&lt;".
        /// Ticks are compared, so "=" needs the entry to fall exactly on that second with no
        /// fractional part.
        /// </summary>
        private bool MatchTimeOfDay(DateTime entryDT)
        {
            DateTime parsedDayTime = new DateTime(
                entryDT.Year,
                entryDT.Month,
                entryDT.Day,
                Convert.ToInt32(value.Substring(0, 2)),
                Convert.ToInt32(value.Substring(3, 2)),
                Convert.ToInt32(value.Substring(6, 2)));

            // operand.Contains("<") catches both "<" and "<=", so either operand with midnight
            // covers the entry's whole day.
            if (this.value == TWELVE_AM && operand.Contains("<"))
            {
                //
                //  WHEN THEY SELECT 12:00:00 AM, THIS DOES NOT MATCH ANY LOG ENTRIES
                //  BECAUSE IT SEARCHES FOR LESS THAN 12 AM, WHICH IS MIDNIGHT TODAY.
                //  IF LESS THAN 12 AM, ADDING ONE DAY TO THE PARSED DATE...
                //
                parsedDayTime = parsedDayTime.AddDays(1);
            }

            if (operand == "=")
            {
                return entryDT.Ticks == parsedDayTime.Ticks;
            }
            else if (operand == "!=")
            {
                return entryDT.Ticks != parsedDayTime.Ticks;
            }
            else if (operand == "<=")
            {
                return entryDT.Ticks <= parsedDayTime.Ticks;
            }
            else if (operand == ">=")
            {
                return entryDT.Ticks >= parsedDayTime.Ticks;
            }
            else if (operand == "<")
            {
                return entryDT.Ticks < parsedDayTime.Ticks;
            }
            else if (operand == ">")
            {
                return entryDT.Ticks > parsedDayTime.Ticks;
            }
            throw new System.Exception("Invalid operand specified.");
        }

        /// <summary>
        /// Only "=" and "!=" are supported for days. Any other operand throws.
        /// </summary>
        private bool MatchDayOfWeek(DateTime entryDT)
        {
            if (operand == "=")
            {
                return MatchDayOfWeek(entryDT.DayOfWeek);
            }
            else if (operand == "!=")
            {
                return !MatchDayOfWeek(entryDT.DayOfWeek);
            }
            throw new System.Exception("Invalid operand specified.");
        }

        /// <summary>
        /// iValue is a DaysOfWeek mask. An empty mask never matches, so "!=" with an empty mask
        /// passes every entry. Example: with Saturday|Sunday selected, a Sunday entry gives (mask
        /// &amp; Sunday) == Sunday, a match, while a Monday entry gives None, which differs from
        /// Monday.
        /// </summary>
        private bool MatchDayOfWeek(DayOfWeek entryDayOfWeek)
        {
            DaysOfWeek selectedDays = (DaysOfWeek)iValue;
            if (selectedDays == DaysOfWeek.None)
                return false;
            DaysOfWeek entryDays = DaysOfWeek.None;
            switch (entryDayOfWeek)
            {
                case DayOfWeek.Saturday:
                    entryDays = DaysOfWeek.Saturday;
                    break;
                case DayOfWeek.Sunday:
                    entryDays = DaysOfWeek.Sunday;
                    break;
                case DayOfWeek.Monday:
                    entryDays = DaysOfWeek.Monday;
                    break;
                case DayOfWeek.Tuesday:
                    entryDays = DaysOfWeek.Tuesday;
                    break;
                case DayOfWeek.Wednesday:
                    entryDays = DaysOfWeek.Wednesday;
                    break;
                case DayOfWeek.Thursday:
                    entryDays = DaysOfWeek.Thursday;
                    break;
                case DayOfWeek.Friday:
                    entryDays = DaysOfWeek.Friday;
                    break;
                default:
                    break;
            }
            return (selectedDays & entryDays) == entryDays;
        }

        /// <summary>
        /// Builds "[logical ][NOT ]Type operand payload". For example, logical "AND", not set,
        /// Message, Contains and "error" give "AND NOT Message Contains error". Level is shown as
        /// EventLogEntryType flag names, and Facility and Priority as code names joined by ", ".
        /// Column types show their index.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (this.logical != null && this.logical.Length > 0)
            {
                sb.Append(this.logical);
                sb.Append(" ");
            }
            if (this.not == true)
            {
                sb.Append("NOT ");
            }
            
            switch (this.criteriaType)
            {
                case CriteriaType.StringColumn:
                    sb.Append(String.Format("Column({0}, string)", this.column));
                    break;
                case CriteriaType.DecimalColumn:
                    sb.Append(String.Format("Column({0}, decimal)", this.column));
                    break;
                default:
                    sb.Append(this.criteriaType.ToString());
                    break;
            }
            sb.Append(" ");
            sb.Append(operand);
            sb.Append(" ");
            switch(this.criteriaType)
            {
                case CriteriaType.Level:
                    sb.Append(Enum.Format(typeof(EventLogEntryType), iValue, "f"));
                    break;
                case CriteriaType.Facility:
                    if (btValues != null)
                    {
                        for (int i = 0; i < btValues.Count; i++)
                        {
                            sb.Append(((Facility)btValues[i]).ToString());
                            if (i + 1 < btValues.Count)
                            {
                                sb.Append(", ");
                            }
                        }
                    }
                    break;
                case CriteriaType.Priority:
                    if (btValues != null)
                    {
                        for (int i = 0; i < btValues.Count; i++)
                        {
                            sb.Append(((Lib.Logging.Priority)btValues[i]).ToString());
                            if (i + 1 < btValues.Count)
                            {
                                sb.Append(", ");
                            }
                        }
                    }
                    break;
                case CriteriaType.TimeOfDay:
                    try
                    {
                        // The fixed calendar date only carries the time so that ToLongTimeString
                        // can format it in the current culture. On a parse failure the raw text is
                        // shown instead.
                        DateTime dtParsed = new DateTime(
                            2012, 1, 1,
                            Convert.ToInt32(value.Substring(0, 2)),
                            Convert.ToInt32(value.Substring(3, 2)),
                            Convert.ToInt32(value.Substring(6, 2)));
                        sb.Append(dtParsed.ToLongTimeString());
                    }
                    catch (Exception)
                    {
                        sb.Append(value);
                    }
                    break;
                case CriteriaType.DayOfWeek:
                    try
                    {
                        sb.Append(DayOfWeekHelper.GetLocalizedDaysOfWeek((DaysOfWeek)iValue));
                    }
                    catch (Exception)
                    {
                        sb.Append(value);
                    }
                    break;
                case CriteriaType.Flag:
                    try
                    {
                        sb.Append(((CriteriaFlag)iValue).ToString());
                    }
                    catch (Exception)
                    {
                        sb.Append(value);
                    }
                    break;
                default:
                    sb.Append(value);
                    break;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Same layout as ToString(), except that column criteria show cfg.Name instead of the
        /// index. Level, Facility and Priority have no case here and fall to the default, which
        /// prints value.
        /// </summary>
        public string ToString(ColumnFilterCfg cfg)
        {
            StringBuilder sb = new StringBuilder();
            if (this.logical != null && this.logical.Length > 0)
            {
                sb.Append(this.logical);
                sb.Append(" ");
            }
            if (this.not == true)
            {
                sb.Append("NOT ");
            }

            switch (this.criteriaType)
            {
                case CriteriaType.StringColumn:
                    sb.Append(cfg.Name);
                    break;
                case CriteriaType.DecimalColumn:
                    sb.Append(cfg.Name);
                    break;
                default:
                    sb.Append(this.criteriaType.ToString());
                    break;
            }
            sb.Append(" ");
            sb.Append(operand);
            sb.Append(" ");
            switch (this.criteriaType)
            {
                case CriteriaType.TimeOfDay:
                    try
                    {
                        DateTime dtParsed = new DateTime(
                            2012, 1, 1,
                            Convert.ToInt32(value.Substring(0, 2)),
                            Convert.ToInt32(value.Substring(3, 2)),
                            Convert.ToInt32(value.Substring(6, 2)));
                        sb.Append(dtParsed.ToLongTimeString());
                    }
                    catch (Exception)
                    {
                        sb.Append(value);
                    }
                    break;
                case CriteriaType.DayOfWeek:
                    try
                    {
                        sb.Append(DayOfWeekHelper.GetLocalizedDaysOfWeek((DaysOfWeek)iValue));
                    }
                    catch (Exception)
                    {
                        sb.Append(value);
                    }
                    break;
                case CriteriaType.Flag:
                    try
                    {
                        sb.Append(((CriteriaFlag)iValue).ToString());
                    }
                    catch (Exception)
                    {
                        sb.Append(value);
                    }
                    break;
                default:
                    sb.Append(value);
                    break;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Column is compared too, so two column criteria that differ only by column are not
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            // base.Equals is checked first, then every field of this class, including payload
            // fields the current type does not use. Two Message criteria that differ only in a
            // leftover iValue are therefore unequal.
            if(!base.Equals(obj))
            {
                return false;
            }

            if (obj == this)
                return true;

            Criteria rhs = obj as Criteria;
            if (rhs == null)
                return false;

            if(this.criteriaType != rhs.CriteriaType)
            {
                return false;
            }
            if(this.operand != rhs.operand)
            {
                return false;
            }
            if(this.value != rhs.value)
            {
                return false;
            }
            if (this.iValue != rhs.iValue)
            {
                return false;
            }
            // ByteHelper.IsEquivelent decides equality of the two byte lists, which may be null.
            if(!ByteHelper.IsEquivelent(this.btValues, rhs.ByteValues))
            {
                return false;
            }
            if(matchCase != rhs.matchCase)
            {
                return false;
            }
            if(useRegEx != rhs.useRegEx)
            {
                return false;
            }
            if(this.column != rhs.column)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Equals requires base.Equals, so criteria it calls equal also get equal hashes, provided
        /// the base hash agrees with base equality.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
