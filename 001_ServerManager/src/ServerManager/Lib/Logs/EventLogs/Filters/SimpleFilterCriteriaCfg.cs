/*
 * Holds one set of event log filter criteria, reads and writes it in a fixed binary field order,
 * and tests event log entries against it. Host, log, source, category and user hold
 * comma-separated wildcard masks that are compiled into cached case-insensitive regexes, the event
 * field holds comma-separated ids and ranges, and the message is matched as plain text or as a raw
 * regex. IsMatch applies its checks in turn and rejects at the first one that fails, so an empty
 * text criterion imposes no restriction. The cached regexes are rebuilt by the reading and copying
 * constructors and by Serialize, and IsMatch reads them as they stand.
 */
namespace ServerManager.Lib.Logs.EventLogs.Filters {
   using System;
   using System.IO;
   using System.Diagnostics;
   using System.Text;
   using System.Text.RegularExpressions;

   using ServerManager.Lib.Logs;
   using ServerManager.Lib.Logs.Entries;
   using ServerManager.Lib.Logs.Filters;
   using ServerManager.Lib.Logs.EventLogs.Entries;

   [Serializable()]
   public class SimpleFilterCriteriaCfg{
      #region constructors
      /// <summary>
      /// Leaves the text criteria empty and the regex caches null; IsMatch skips the host, log,
      /// source, category and user checks while their regex is null.
      /// </summary>
      public SimpleFilterCriteriaCfg() {
         Host = String.Empty;;
         Log = String.Empty;;
         Event = String.Empty;;
         Message = String.Empty;;
         Source = String.Empty;
         Category = String.Empty;
         User = String.Empty;
      }
      /// <summary>
      /// Reads fields in exactly the order Serialize writes them, so any change to one method must
      /// be mirrored in the other or later fields are read from the wrong bytes.
      /// </summary>
      public SimpleFilterCriteriaCfg(byte version, BinaryReader br) {
         Host = br.ReadString();
         Log = br.ReadString();
         Visibility = (CriteriaVisibility) br.ReadByte();
         // Storing the level mask in one byte holds, since the five standard entry type values
         // combined reach at most 31.
         EventLogEntryTypes = (EventLogEntryType) br.ReadByte();
         Message = br.ReadString();
         MatchCase = br.ReadBoolean();
         UseRegEx = br.ReadBoolean();
         Source = br.ReadString();
         Category = br.ReadString();
         User = br.ReadString();
         Event = br.ReadString();
         Flag = (CriteriaFlag)br.ReadByte();

         // For format version 0, doubled backslashes in every string field are collapsed, so a
         // stored host made of srv, two backslashes and name is read back with a single backslash.
         if (version == 0) {
            Host = Host.Replace("\\\\", "\\");
            Log = Log.Replace("\\\\", "\\");
            Message = Message.Replace("\\\\", "\\");
            Source = Source.Replace("\\\\", "\\");
            Category = Category.Replace("\\\\", "\\");
            User = User.Replace("\\\\", "\\");
            Event = Event.Replace("\\\\", "\\");
         }
         // The regexes are built only after all strings are final, including the version 0
         // clean-up above.
         InitializeRegExVariables();
      }
      /// <summary>
      /// Copies field values and then compiles its own regexes from the copied strings, so the copy
      /// does not hold the source's regex objects.
      /// </summary>
      public SimpleFilterCriteriaCfg(SimpleFilterCriteriaCfg cfg) {
         Host = cfg.Host;
         Log = cfg.Log;
         Visibility = cfg.Visibility;
         EventLogEntryTypes = cfg.EventLogEntryTypes;
         Message = cfg.Message;
         MatchCase = cfg.MatchCase;
         UseRegEx = cfg.UseRegEx;
         Source = cfg.Source;
         Category = cfg.Category;
         User = cfg.User;
         Event = cfg.Event;
         Flag = cfg.Flag;
         InitializeRegExVariables();
      }
      #endregion


      #region public functions
      public void Serialize(BinaryWriter bw) {
         bw.Write(Host);
         bw.Write(Log);
         bw.Write((byte)Visibility);
         bw.Write((byte)EventLogEntryTypes);
         bw.Write(Message);
         bw.Write(MatchCase);
         bw.Write(UseRegEx);
         bw.Write(Source);
         bw.Write(Category);
         bw.Write(User);
         bw.Write(Event);
         bw.Write((byte)Flag);

         // Rebuilds the cached regexes from the current field values, so edits made to the public
         // fields since construction take effect in IsMatch.
         InitializeRegExVariables();
      }

      public bool IsMatch(CBEventLogEntry e) {
         // The entry level must be one of the five standard types and enabled in the mask; any
         // other level value rejects the entry.
         switch(e.Level) {
           case EventLogEntryType.Information: if (!this.Information) { return false; } break;
           case EventLogEntryType.Warning: if (!this.Warning) { return false; } break;
           case EventLogEntryType.Error: if (!this.Error) { return false; } break;
           case EventLogEntryType.FailureAudit: if (!this.FailureAudit) { return false; } break;
           case EventLogEntryType.SuccessAudit: if (!this.SuccessAudit) { return false; } break;
           default: return false;
         }
         // An empty event criterion matches every id; otherwise the id must hit one of the listed
         // ids or ranges.
         if (!String.IsNullOrEmpty(Event) && !EventIdMatchesPattern(e.EventId)) {
            return false;
         }

         // Unlike the other text criteria, the message is not wildcard-converted: with UseRegEx it
         // is used as a raw regex, otherwise as a substring.
         if (!String.IsNullOrEmpty(Message)) {
            if (MatchCase) {
               if (UseRegEx) {
                  if (!Regex.IsMatch(e.Message, Message)) { return false; }
               } else {
                  if (e.Message.IndexOf(Message) == -1) { return false; }
               }
            } else {
               if (UseRegEx) {
                  if (!Regex.IsMatch(e.Message, Message, RegexOptions.IgnoreCase)) { return false; }
               } else {
                  // Lowercasing both sides gives the case-insensitive substring test.
                  if (e.Message.ToLower().IndexOf(Message.ToLower()) == -1) { return false; }
               }
            }
         }

         // These masks are matched case-insensitively through the cached regexes, whatever
         // MatchCase says.
         if (! String.IsNullOrEmpty(Host) && regExHost != null && !regExHost.IsMatch(e.Host)) {
            return false;
         }

         if (! String.IsNullOrEmpty(Log) && regExLog != null && !regExLog.IsMatch(e.Log)) {
            return false;
         }

         if (! String.IsNullOrEmpty(Source) && regExSource != null && !regExSource.IsMatch(e.Source)) {
            return false;
         }

         if (! String.IsNullOrEmpty(Category) && regExCategory != null && !regExCategory.IsMatch(e.Category)) {
            return false;
         }

         if (! String.IsNullOrEmpty(User) && regExUser != null && !regExUser.IsMatch(e.User)) {
            return false;
         }

         // Any Flag value other than the three listed skips the flag check entirely.
         switch (Flag) {
            case CriteriaFlag.Flagged: {
                  if (e.Flag != EntryFlags.Flag) {
                     return false;
                  }
                  break;
               }
            case CriteriaFlag.FlagComplete: {
                  if (e.Flag != EntryFlags.FlagComplete) {
                     return false;
                  }
                  break;
               }
            case CriteriaFlag.NotFlagged: {
                  // NotFlagged requires the entry to carry no flag bits at all.
                  if (e.Flag != 0) {
                     return false;
                  }
                  break;
               }
         }

         return true;
      }

      /// <summary>
      /// Accepts parts such as "100, 200-300": each comma part with one dash is an inclusive range,
      /// anything else is compared as trimmed text against the id. For id 250, "100" fails and "
      /// 200-300" gives min 200, max 300, so it matches.
      /// </summary>
      private bool EventIdMatchesPattern(int actualEventId) {
         bool match = false;
        
         foreach (string mask in Event.Split(',')) {
            string[] minMax = mask.Split('-');
            if (minMax.Length == 2) {
               try {
                  int min = Convert.ToInt32(minMax[0].Trim());
                  int max = Convert.ToInt32(minMax[1].Trim());
                  if (actualEventId >= min && actualEventId <= max) {
                     match = true;
                     break;
                  }
               } catch (Exception) { }
            } else if (mask.Trim() == actualEventId.ToString()) {
               match = true;
               break;
            }
         }

         return match;
      }
      #endregion

      #region public variables
      /// <summary>
      /// IsMatch does not read this; callers decide what an include or exclude criterion means.
      /// </summary>
      public CriteriaVisibility Visibility = CriteriaVisibility.Include;

      public string Host;
      public string Log;
      /// <summary>
      /// Every level is enabled by default, so a new criterion accepts any standard level.
      /// </summary>
      public EventLogEntryType EventLogEntryTypes = EventLogEntryType.Error | EventLogEntryType.Warning | EventLogEntryType.Information | EventLogEntryType.FailureAudit | EventLogEntryType.SuccessAudit;
      public bool Information
      {
         get { return (EventLogEntryType.Information == (EventLogEntryType.Information & EventLogEntryTypes)); }
         set
         {
            if (value)
            {
               this.EventLogEntryTypes = this.EventLogEntryTypes | EventLogEntryType.Information;
            }
            else
            {
               // XOR clears the bit only after checking it is set; XOR on an unset bit would turn
               // it on instead.
               if ((this.EventLogEntryTypes & EventLogEntryType.Information) == EventLogEntryType.Information) this.EventLogEntryTypes = this.EventLogEntryTypes ^ EventLogEntryType.Information;
            }
         }
      }
      public bool Warning
      {
         get { return (EventLogEntryType.Warning == (EventLogEntryType.Warning & EventLogEntryTypes)); }
         set
         {
            if (value)
            {
               this.EventLogEntryTypes = this.EventLogEntryTypes | EventLogEntryType.Warning;
            }
            else
            {
               if ((this.EventLogEntryTypes & EventLogEntryType.Warning) == EventLogEntryType.Warning) this.EventLogEntryTypes = this.EventLogEntryTypes ^ EventLogEntryType.Warning;
            }
         }
      }
      public bool Error
      {
         get { return (EventLogEntryType.Error == (EventLogEntryType.Error & EventLogEntryTypes)); }
         set
         {
            if (value)
            {
               this.EventLogEntryTypes = this.EventLogEntryTypes | EventLogEntryType.Error;
            }
            else
            {
               if ((this.EventLogEntryTypes & EventLogEntryType.Error) == EventLogEntryType.Error) this.EventLogEntryTypes = this.EventLogEntryTypes ^ EventLogEntryType.Error;
            }
         }
      }
      public bool SuccessAudit
      {
         get { return (EventLogEntryType.SuccessAudit == (EventLogEntryType.SuccessAudit & EventLogEntryTypes)); }
         set
         {
            if (value)
            {
               this.EventLogEntryTypes = this.EventLogEntryTypes | EventLogEntryType.SuccessAudit;
            }
            else
            {
               if ((this.EventLogEntryTypes & EventLogEntryType.SuccessAudit) == EventLogEntryType.SuccessAudit) this.EventLogEntryTypes = this.EventLogEntryTypes ^ EventLogEntryType.SuccessAudit;
            }
         }
      }
      public bool FailureAudit
      {
         get { return (EventLogEntryType.FailureAudit == (EventLogEntryType.FailureAudit & EventLogEntryTypes)); }
         set
         {
            if (value)
            {
               this.EventLogEntryTypes = this.EventLogEntryTypes | EventLogEntryType.FailureAudit;
            }
            else
            {
               if ((this.EventLogEntryTypes & EventLogEntryType.FailureAudit) == EventLogEntryType.FailureAudit) this.EventLogEntryTypes = this.EventLogEntryTypes ^ EventLogEntryType.FailureAudit;
            }
         }
      }
      public string Event;
      public string Message;
      public bool MatchCase = false;
      public bool UseRegEx = false;
      public string Source;
      public string Category;
      public string User;
      public CriteriaFlag Flag;
      #endregion

      #region private variables
      private Regex regExHost = null;
      private Regex regExLog = null;
      private Regex regExSource = null;
      private Regex regExCategory = null;
      private Regex regExUser = null;
      #endregion

      #region constructor helpers
      /// <summary>
      /// Rebuilds all five cached regexes; a field that is null or empty gets a null regex.
      /// </summary>
      private void InitializeRegExVariables() {
         regExHost = CreateRegEx(Host);
         regExLog = CreateRegEx(Log);
         regExSource = CreateRegEx(Source);
         regExCategory = CreateRegEx(Category);
         regExUser = CreateRegEx(User);
      }
      private Regex CreateRegEx(string pattern) {
         if (!String.IsNullOrEmpty(pattern)) {
            // Splitting on commas always yields at least one part, so the joined pattern is never
            // empty. The parts are not trimmed, so a space after a comma becomes part of that
            // mask.
            return new Regex(CreateRegEx(pattern.Split(',')), RegexOptions.IgnoreCase);
         }
         return null;
      }
      /// <summary>
      /// Joins converted masks into one alternation, e.g. "web*" and "db?" give "(\Aweb.*|\Adb.)";
      /// a null or empty array yields an empty string.
      /// </summary>
      internal static string CreateRegEx(string[] vals) {
         StringBuilder regEx = new StringBuilder();
         if (vals != null && vals.Length > 0) {
            regEx.Append("(");
            for (int i = 0; i < vals.Length; i++) {
               regEx.Append(ConvertToRegEx(vals[i]));
               if (i + 1 < vals.Length) {
                  regEx.Append("|");
               }
            }
            regEx.Append(")");
         }
         return regEx.ToString();
      }
      private static string ConvertToRegEx(string mask) {
         // Backslashes are escaped first so the backslashes added by the following escapes are not
         // doubled again.
         mask = mask.Replace(@"\", @"\\"); //make any instances of \ a literal \
         mask = mask.Replace("[", @"\["); //etc...
         mask = mask.Replace("]", @"\]");
         mask = mask.Replace("$", @"\$");
         mask = mask.Replace(".", @"\.");
         mask = mask.Replace("+", @"\+");
         mask = mask.Replace("(", @"\(");
         mask = mask.Replace(")", @"\)");

         // Anchoring is decided before wildcards are expanded, while a leading or trailing * can
         // still be seen as such.
         if (!mask.StartsWith("*")) {
            mask = @"\A" + mask; //"string must start with characters like" unless starts with *
         }
         // A trailing ? leaves the end unanchored, so "db?" matches "db1" and also "db12".
         if (!mask.EndsWith("*") && !mask.EndsWith("?")) {
            mask = mask + "$"; //"string must end with characters like" unless ends with *  or ?
         }
         // Expansion runs after the escapes, so the inserted . and * stay regex operators rather
         // than literals.
         mask = mask.Replace("*", ".*"); //change all wildcards to .NET Regexp equivalent
         mask = mask.Replace('?', '.'); // same

         return mask;
      }
      #endregion

      #region overrides
      /// <summary>
      /// Compares every persisted field; the cached regexes are derived from them and are not
      /// compared.
      /// </summary>
      public override bool Equals(object obj) {
         if (obj == this) { return true; }
         SimpleFilterCriteriaCfg cfg = obj as SimpleFilterCriteriaCfg;
         if (cfg == null) { return false; }
         
         // String fields compare ordinally and case-sensitively, so "Srv" and "srv" are unequal
         // criteria even though host matching ignores case.
         if(Host != cfg.Host) { return false; }
         if(Log != cfg.Log) { return false; }
         if(Visibility != cfg.Visibility) { return false; }
         if(EventLogEntryTypes != cfg.EventLogEntryTypes) { return false; }
         if(Event != cfg.Event) { return false; }
         if(Message != cfg.Message) { return false; }
         if(MatchCase != cfg.MatchCase) { return false; }
         if(UseRegEx != cfg.UseRegEx) { return false; }
         if(Source != cfg.Source) { return false; }
         if(Category != cfg.Category) { return false; }
         if(User != cfg.User) { return false; }
         if(Flag != cfg.Flag) { return false; }

         return true;
      }

      /// <summary>
      /// Returns the default object hash and does not combine the fields that Equals compares.
      /// </summary>
      public override int GetHashCode() {
         return base.GetHashCode();
      }
      #endregion
   }
}
