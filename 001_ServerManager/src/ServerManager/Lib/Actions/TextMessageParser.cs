/*
 * Renders notification text from a message template for each kind of action data that monitors and
 * reports produce. The constructor splits the template once into an optional header, an item
 * section between <ITEM> and </ITEM>, and an optional footer, and every ReplaceTags overload reads
 * those three fields. The overload is chosen at compile time by the declared type of the argument.
 * Without item tags the whole template is filled once. With item tags the header and footer are
 * filled from the action as a whole, and the item section is filled once per result item, log
 * entry, table or variable and joined in between. All tag substitution is delegated to
 * ReplacementTag; this class only decides which section is filled, from which object, how many
 * times and in which order.
 */
using System;
using System.Text;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.Syslog;
using ServerManager.Lib.Monitors.LogMonitors.EventLog;
using ServerManager.Lib.Monitors.LogMonitors.TextLog;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using System.Management;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Backup;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Consolidation;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.Consolidation;
using ServerManager.Lib.Monitors.DiskMonitors.FileCount;
using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;
using ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner;
using ServerManager.Lib.Monitors.DiskMonitors.Defrag;
using ServerManager.Lib.Monitors.DiskMonitors.Smart;
using Lextm.SharpSnmpLib;
using ServerManager.Lib.Monitors.SnmpTraps;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Monitors.WindowsSslCertExpiration;
using ServerManager.Lib.Monitors.DigitalSignatureExpiration;
using ServerManager.Lib.Monitors.LogMonitors.FileConsolidation;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Reports.DiskMonitors.LargestFiles;
using ServerManager.Lib.Reports.DiskMonitors;
using ServerManager.Lib.Reports.DiskMonitors.FileExtension;
using ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles;
using ServerManager.Lib.Reports.DiskMonitors.AccessPermissions;
using ServerManager.Lib.Reports.DiskMonitors.LeastAccessedFiles;
using ServerManager.Lib.Reports.DiskMonitors.RecentlyAccessedFiles;
using ServerManager.Lib.Monitors.LogMonitors;
using ServerManager.Lib.Reports.LogMonitors;
using ServerManager.Lib.Reports.LogMonitors.FailedLogons;
using ServerManager.Lib.Reports.LogMonitors.SuccessLogons;
using ServerManager.Lib.Reports.LogMonitors.AccountLockout;
using ServerManager.Lib.Reports.LogMonitors.EventLogs.Standard;
using ServerManager.Lib.Reports.LogMonitors.Syslogs.Standard;
using ServerManager.Lib.Reports.LogMonitors.TextLogs.Standard;
using ServerManager.Lib.Reports.LogMonitors.AccountManagement;
using ServerManager.Lib.Reports.LogMonitors.ObjectAccess;
using ServerManager.Lib.Reports.LogMonitors.LogonSessions;
using ServerManager.Lib.Reports.LogMonitors.NewAccounts;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountLockout;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement;
using System.Data;
using ServerManager.Lib.Logs.EventLogs.Entries.ObjectAccess;
using ServerManager.Lib.Logs.EventLogs.Entries.NewAccount;
using ServerManager.Lib.Logs.EventLogs.Entries.LogonSession;
using ServerManager.Lib.Reports.LogMonitors.AccountManagement.SecurityGroupManagement;

namespace ServerManager.Lib.Actions
{
    /// <summary>
    /// The fields are written only by the constructor and only read afterwards, so one instance can
    /// render any number of action data objects, one after another, with the same template.
    /// </summary>
    public class TextMessageParser
    {
        #region Public Constants

        /// <summary>
        /// Opening marker of the repeated section. It is found by plain substring search, so it
        /// must appear exactly as written, in upper case and without spaces.
        /// </summary>
        public const string ITEM_BEGIN = "<ITEM>";
        /// <summary>
        /// Closing marker. Its length of 7 is skipped when the footer is cut out, in the same way
        /// as the 6 characters of ITEM_BEGIN are skipped before the item section.
        /// </summary>
        public const string ITEM_END = "</ITEM>";

        #endregion

        #region Ctor

        /// <summary>
        /// Only the first &lt;ITEM&gt; and the first &lt;/ITEM&gt; are located. For
        /// "H&lt;ITEM&gt;I&lt;/ITEM&gt;F" the begin index is 1 and the end index is 8, so the
        /// header is "H". The begin index moves to 7, so the item is Substring(7, 1) = "I", and the
        /// footer starts at 8 + 7 = 15, giving "F". A null template throws NullReferenceException
        /// at the first IndexOf.
        /// </summary>
        public TextMessageParser(string template)
        {
            //find item start tag
            int itemBeginPos = template.IndexOf(ITEM_BEGIN);
            //find item end tag
            int itemEndPos = template.IndexOf(ITEM_END);
            // With no tags at all, the full template becomes the item section and header and
            // footer stay null. That null pair is what switches every overload into single-pass
            // mode.
            if (itemBeginPos == -1 && itemEndPos == -1)
            {
                this.item = template;
            }
            else if (itemBeginPos == -1 && itemEndPos > -1)
            {
                // A closing tag without an opening tag is rejected at construction, so a parser
                // never holds a half-split template.
                throw new Exception("Invalid message template.  Missing <ITEM> tag.");
            }
            else if (itemEndPos == -1 && itemBeginPos > -1)
            {
                // An opening tag without a closing tag is rejected in the same way.
                throw new Exception("Invalid message template.  Missing </ITEM> tag.");
            }
            else if (itemEndPos < itemBeginPos)
            {
                // Because only first occurrences are compared, a template such as
                // "</ITEM>x<ITEM>y</ITEM>" fails here even though a valid pair follows later.
                throw new Exception("Invalid message template.  The </ITEM> section tag is before the <ITEM> section tag.");
            }
            else
            {
                //get the header
                this.header = template.Substring(0, itemBeginPos);

                //get the item
                itemBeginPos = itemBeginPos + TextMessageParser.ITEM_BEGIN.Length;
                // The substring length is the distance from just after <ITEM> to the start of
                // </ITEM>. Adjacent tags therefore give an empty item section rather than an
                // error.
                this.item = template.Substring(itemBeginPos, itemEndPos - itemBeginPos);

                //get the footer
                itemEndPos = itemEndPos + TextMessageParser.ITEM_END.Length;
                // The footer is everything after the first </ITEM>. Any further <ITEM>…</ITEM>
                // pair stays in the footer as literal text and is passed to tag replacement
                // unchanged.
                this.footer = template.Substring(itemEndPos);
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Text before the item section. It is null only when the template had no tags, and empty
        /// when &lt;ITEM&gt; is the first thing in the template.
        /// </summary>
        private string header;
        /// <summary>
        /// Text after the item section. It follows the same null rule as header, so header and
        /// footer are either both null or both set.
        /// </summary>
        private string footer;
        /// <summary>
        /// The repeated section, or the whole template when no tags were present. It is never null
        /// after successful construction.
        /// </summary>
        private string item;

        #endregion

        #region Public Methods

        /// <summary>
        /// True only when the constructor took the tag branch, which sets header and footer
        /// together. Empty header or footer strings still count as iterating.
        /// </summary>
        private bool IterateItems
        {
            get { return this.header != null && this.footer != null; }
        }

        /// <summary>
        /// Base action data has no collection to iterate over. In iterating mode the item section
        /// is therefore filled exactly once, and only the common tags are replaced in all three
        /// parts.
        /// </summary>
        public string ReplaceTags(ActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceCommonTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceCommonTags(ad, this.header, false);
                string newi = ReplacementTag.ReplaceCommonTags(ad, this.item, false);
                string newf = ReplacementTag.ReplaceCommonTags(ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Auto-config data is rendered from the item section alone. If the template had item tags,
        /// the header and footer are dropped from the output rather than filled.
        /// </summary>
        public string ReplaceTags(AutoConfigActionData ad)
        {
            return ReplacementTag.ReplaceTags(ad, this.item, false);
        }

        /// <summary>
        /// Generic monitor data has no item list, so all three sections are filled once from the
        /// same object and joined without added line breaks.
        /// </summary>
        public string ReplaceTags(MonitorActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = ReplacementTag.ReplaceTags(ad, this.item, false);
                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Defrag results follow the shared monitor-result pattern. The header and footer come from
        /// the action as a whole, and each selected result item gets its own copy of the item
        /// section followed by Environment.NewLine.
        /// </summary>
        public string ReplaceTags(DefragActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                // newi starts as null. String concatenation treats null as empty, so when nothing
                // is appended the result is just the header followed by the footer.
                string newi = null;

                // With no result items, the item section is filled once from the result object
                // itself, so the output still contains a line for the run.
                if (ad.Result.Items.Count == 0)
                {
                    newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, ad.Result, this.item, false)
                        + System.Environment.NewLine;
                }
                foreach (DefragResultItem di in ad.Result.Items)
                {
                    // When the overall state is OK every item is listed. Otherwise only items
                    // whose state ranks above OK are listed. For example, with items A at OK and B
                    // above OK and the monitor above OK, only B's line appears.
                    if (ad.MonitorState == MonitorStates.OK
                        || di.MonitorState > MonitorStates.OK)
                    {
                        newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, di, this.item, false)
                            + System.Environment.NewLine;
                    }
                }

                // The footer uses the action-level overload like the header, so totals or state
                // tags can appear both before and after the item lines.
                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Directory cleaner output uses the same item selection as defrag. The action-level parts
        /// are rendered through the MonitorActionData overload.
        /// </summary>
        public string ReplaceTags(DirectoryCleanerActionData ad)
        {
            if (!this.IterateItems)
            {
                // The cast makes overload resolution pick ReplacementTag's MonitorActionData
                // overload, whatever more specific overloads may exist for this type.
                return ReplacementTag.ReplaceTags((MonitorActionData)ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.header, false);
                // Starts null on purpose, for the same reason as in the defrag overload:
                // concatenation turns it into nothing if no item qualifies.
                string newi = null;

                // An empty item list falls back to one rendering of the whole result.
                if (ad.Result.Items.Count == 0)
                {
                    newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, ad.Result, this.item, false)
                        + System.Environment.NewLine;
                }
                foreach (DirectoryCleanerResultItem di in ad.Result.Items)
                {
                    // All items are listed when the monitor is OK; otherwise only items above OK
                    // are listed.
                    if (ad.MonitorState == MonitorStates.OK
                        || di.MonitorState > MonitorStates.OK)
                    {
                        newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, di, this.item, false)
                            + System.Environment.NewLine;
                    }
                }

                // The footer is filled with action-level tags only, through the same cast as the
                // header.
                string newf = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// In single-pass mode the one template is filled first with action-level tags and then
        /// with the tags of at most one result item, chosen as the item most relevant to the
        /// current state or to a change of state.
        /// </summary>
        public string ReplaceTags(DirectorySizeActionData ad)
        {
            if (!this.IterateItems)
            {
                // Action-level tags are replaced first. Item-level replacement then runs on the
                // partly filled string m, not on the raw template.
                string m = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.item, false);

                foreach (DirectorySizeResultItem di in ad.Result.Items)
                {
                    // While the monitor is above OK, the first item that is itself above OK
                    // supplies the item tags. The break keeps later items from overwriting them.
                    if (ad.MonitorState > MonitorStates.OK)
                    {
                        if (di.MonitorState > MonitorStates.OK)
                        {
                            m = ReplacementTag.ReplaceTags(ad.Container.HostCfg, di, m, false);
                            break;
                        }
                    }
                    else
                    {
                        // In the else branch, without a previous result there is nothing to
                        // compare against, so no item is chosen and the loop runs on without
                        // change.
                        if (ad.PreviousResult != null)
                        {
                            // Recovery from Error: the first item supplies the tags regardless of
                            // its own history, and the loop stops.
                            if (ad.MonitorState == MonitorStates.OK
                                && ad.PreviousResult.MonitorState == MonitorStates.Error)
                            {
                                //include all information on recovery
                                m = ReplacementTag.ReplaceTags(ad.Container.HostCfg, di, m, false);
                                break;
                            }

                            // The previous run's item is looked up by the same Key. The as-cast
                            // yields null when the key is missing or the stored item has another
                            // type.
                            DirectorySizeResultItem pdi = ad.PreviousResult.GetResult(di.Key)
                                as DirectorySizeResultItem;

                            if (pdi != null)
                            {
                                // An item that was above OK last time and is now under an OK
                                // monitor is the one that recovered, so its details fill the
                                // message.
                                if (pdi.MonitorState > MonitorStates.OK)
                                {
                                    m = ReplacementTag.ReplaceTags(ad.Container.HostCfg, di, m, false);
                                    break;
                                }
                            }
                        }
                    }
                }

                // If no item matched, m carries only the action-level replacements and item-level
                // tags remain as they were left by that first pass.
                return m;
            }
            else
            {
                // Iterating mode uses the same selection and empty-list fallback as defrag and
                // directory cleaner.
                string newh = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.header, false);
                string newi = null;

                // No items: the whole directory-size result is rendered once in place of item
                // lines.
                if (ad.Result.Items.Count == 0)
                {
                    newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, ad.Result, this.item, false)
                        + System.Environment.NewLine;
                }
                foreach (DirectorySizeResultItem di in ad.Result.Items)
                {
                    // Every item is listed when OK; otherwise only items above OK are listed.
                    if (ad.MonitorState == MonitorStates.OK
                        || di.MonitorState > MonitorStates.OK)
                    {
                        newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, di, this.item, false)
                            + System.Environment.NewLine;
                    }
                }

                // Footer filled with action-level tags.
                string newf = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Directory watcher data goes through a four-argument ReplacementTag overload. The fourth
        /// argument is false when the whole template is filled and true when only the item section
        /// is filled. Header and footer use the plain MonitorActionData overload instead.
        /// </summary>
        public string ReplaceTags(DirectoryWatcherActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false, false);
            }
            else
            {
                // The header is cast down so it gets only monitor-level tags, leaving the
                // watcher-specific overload to the item section.
                string newh = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.header, false);
                string newi = ReplacementTag.ReplaceTags(ad, this.item, false, true);
                string newf = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Disk space data uses the same single-item selection as directory size in single-pass
        /// mode and the same item filtering in iterating mode.
        /// </summary>
        public string ReplaceTags(DiskSpaceActionData ad)
        {
            if (!this.IterateItems)
            {
                // Action-level tags first; the chosen disk item then fills the remaining tags in
                // m.
                string m = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.item, false);

                foreach (DiskSpaceResultItem di in ad.Result.Items)
                {
                    // While the monitor is above OK, the first disk item above OK is used and the
                    // loop ends.
                    if (ad.MonitorState > MonitorStates.OK)
                    {
                        if (di.MonitorState > MonitorStates.OK)
                        {
                            m = ReplacementTag.ReplaceTags(ad.Container.HostCfg, di, m, false);
                            break;
                        }
                    }
                    else
                    {
                        // Recovery logic needs a previous result to compare with; without one no
                        // item is applied.
                        if (ad.PreviousResult != null)
                        {
                            // After coming back from Error, the first item is applied
                            // unconditionally.
                            if (ad.MonitorState == MonitorStates.OK
                                && ad.PreviousResult.MonitorState == MonitorStates.Error)
                            {
                                //include all information on recovery
                                m = ReplacementTag.ReplaceTags(ad.Container.HostCfg, di, m, false);
                                break;
                            }

                            // The previous run's item with the same Key, or null if it is absent
                            // or of another type.
                            DiskSpaceResultItem pdi = ad.PreviousResult.GetResult(di.Key)
                                as DiskSpaceResultItem;

                            if (pdi != null)
                            {
                                // An item that was above OK before is the recovered one and fills
                                // the message.
                                if (pdi.MonitorState > MonitorStates.OK)
                                {
                                    m = ReplacementTag.ReplaceTags(ad.Container.HostCfg, di, m, false);
                                    break;
                                }
                            }
                        }
                    }
                }

                // Returns the template with at most one item's tags applied.
                return m;
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.header, false);
                string newi = null;

                // Empty item list: one rendering of the whole result.
                if (ad.Result.Items.Count == 0)
                {
                    newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, ad.Result, this.item, false)
                        + System.Environment.NewLine;
                }
                foreach (DiskSpaceResultItem di in ad.Result.Items)
                {
                    // All items when OK; only items above OK otherwise.
                    if (ad.MonitorState == MonitorStates.OK
                        || di.MonitorState > MonitorStates.OK)
                    {
                        newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, di, this.item, false)
                            + System.Environment.NewLine;
                    }
                }

                string newf = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// File count data repeats the directory-size pattern: one chosen item in single-pass mode,
        /// filtered item lines in iterating mode.
        /// </summary>
        public string ReplaceTags(FileCountActionData ad)
        {
            if (!this.IterateItems)
            {
                // Monitor-level tags are applied before the loop so they survive whichever item is
                // chosen.
                string m = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.item, false);

                foreach (FileCountResultItem fci in ad.Result.Items)
                {
                    // While the monitor is above OK, the first count item above OK fills the item
                    // tags.
                    if (ad.MonitorState > MonitorStates.OK)
                    {
                        if (fci.MonitorState > MonitorStates.OK)
                        {
                            m = ReplacementTag.ReplaceTags(ad.Container.HostCfg, fci, m, false);
                            break;
                        }
                    }
                    else
                    {
                        // Without a previous result, no item is picked while the monitor is not
                        // above OK.
                        if (ad.PreviousResult != null)
                        {
                            // Recovery from Error uses the first item directly.
                            if (ad.MonitorState == MonitorStates.OK
                                && ad.PreviousResult.MonitorState == MonitorStates.Error)
                            {
                                //include all information on recovery
                                m = ReplacementTag.ReplaceTags(ad.Container.HostCfg, fci, m, false);
                                break;
                            }

                            // Matching previous-run item by Key, or null.
                            FileCountResultItem pfci = ad.PreviousResult.GetResult(fci.Key)
                                as FileCountResultItem;

                            if (pfci != null)
                            {
                                // An item that was above OK in the previous run fills the tags,
                                // since it is the one that cleared.
                                if (pfci.MonitorState > MonitorStates.OK)
                                {
                                    m = ReplacementTag.ReplaceTags(ad.Container.HostCfg, fci, m, false);
                                    break;
                                }
                            }
                        }
                    }
                }

                // Returns m, which still holds only action-level replacements if no item
                // qualified.
                return m;
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.header, false);
                string newi = null;

                // No items: the result object is rendered once.
                if (ad.Result.Items.Count == 0)
                {
                    newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, ad.Result, this.item, false)
                        + System.Environment.NewLine;
                }
                foreach (FileCountResultItem fci in ad.Result.Items)
                {
                    // All items when OK; only items above OK otherwise.
                    if (ad.MonitorState == MonitorStates.OK
                        || fci.MonitorState > MonitorStates.OK)
                    {
                        newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, fci, this.item, false)
                            + System.Environment.NewLine;
                    }
                }

                string newf = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// SMART data gets no per-item tags in single-pass mode; only the action-level overload is
        /// applied to the whole template.
        /// </summary>
        public string ReplaceTags(SmartActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags((MonitorActionData)ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.header, false);
                string newi = null;

                // Empty item list: the result as a whole is rendered once.
                if (ad.Result.Items.Count == 0)
                {
                    newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, ad.Result, this.item, false)
                        + System.Environment.NewLine;
                }
                foreach (SmartResultItem ri in ad.Result.Items)
                {
                    // All items when OK; otherwise only items above OK are listed.
                    if (ad.MonitorState == MonitorStates.OK
                        || ri.MonitorState > MonitorStates.OK)
                    {
                        newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, ri, this.item, false)
                            + System.Environment.NewLine;
                    }
                }

                string newf = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Report overloads have no state filter and no empty-list fallback: every report item is
        /// rendered, and with no items only the header and footer remain.
        /// </summary>
        public string ReplaceTags(SummaryReportActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;

                foreach (SummaryReportItem i in ad.Items)
                {
                    // Each item is filled through the item's own ReplaceTags overload and ends
                    // with Environment.NewLine, so the last line is followed by a newline before
                    // the footer.
                    newi += ReplacementTag.ReplaceTags(i, this.item, false) + System.Environment.NewLine;
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);

                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Access permission report: one item-section copy per report item, in the order of
        /// ad.Items.
        /// </summary>
        public string ReplaceTags(AccessPermissionsReportActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;

                // No filtering; an empty list leaves the item section out entirely.
                foreach (AccessPermissionsReportItem i in ad.Items)
                {
                    newi += ReplacementTag.ReplaceTags(i, this.item, false) + System.Environment.NewLine;
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);

                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Duplicate files report, rendered like the other report types: header, one line per item,
        /// footer.
        /// </summary>
        public string ReplaceTags(DuplicateFilesReportActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;

                // Every duplicate-file item is rendered; nothing is skipped.
                foreach (DuplicateFilesReportItem i in ad.Items)
                {
                    newi += ReplacementTag.ReplaceTags(i, this.item, false) + System.Environment.NewLine;
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);

                return newh + newi + newf;
            }
        }

        /// <summary>
        /// File consolidation passes its own type to ReplacementTag for header and footer, and adds
        /// a line for the consolidation target besides the per-item lines.
        /// </summary>
        public string ReplaceTags(FileConsolidationActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;


                // Empty item list: the result is rendered once, in addition to the target line
                // that may follow.
                if (ad.Result.Items.Count == 0)
                {
                    newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, ad.Result, this.item, false)
                        + System.Environment.NewLine;
                }
                // The target line is added only when the target's state equals OK, and it comes
                // before all item lines. With no items and an OK target, two lines are produced.
                if (ad.Result.Target.MonitorState == MonitorStates.OK)
                {
                    newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, ad.Result.Target, this.item, false)
                        + System.Environment.NewLine;
                }
                foreach (FileConsolidationResultItem ri in ad.Result.Items)
                {
                    // Items use the usual rule: all when OK, only those above OK otherwise.
                    if (ad.MonitorState == MonitorStates.OK
                        || ri.MonitorState > MonitorStates.OK)
                    {
                        newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, ri, this.item, false)
                            + System.Environment.NewLine;
                    }
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// File extension reports share the one item section across three collections. Items come
        /// first, then ListItems, then DetailListItems, each through its own ReplacementTag
        /// overload.
        /// </summary>
        public string ReplaceTags(FileExtensionReportActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;

                // Summary rows come first.
                foreach (FileExtensionReportItem i in ad.Items)
                {
                    newi += ReplacementTag.ReplaceTags(i, this.item, false) + System.Environment.NewLine;
                }
                // List rows are appended after summary rows with the same template text.
                foreach (FileExtensionListItem i in ad.ListItems)
                {
                    newi += ReplacementTag.ReplaceTags(i, this.item, false) + System.Environment.NewLine;
                }
                // Detail rows come last.
                foreach (FileExtensionDetailListItem i in ad.DetailListItems)
                {
                    newi += ReplacementTag.ReplaceTags(i, this.item, false) + System.Environment.NewLine;
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);

                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Largest files report: one item-section copy per item, no filtering.
        /// </summary>
        public string ReplaceTags(LargestFilesReportActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;

                // Every item is rendered in ad.Items order.
                foreach (LargestFilesReportItem i in ad.Items)
                {
                    newi += ReplacementTag.ReplaceTags(i, this.item, false) + System.Environment.NewLine;
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);

                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Least accessed files report, rendered the same way.
        /// </summary>
        public string ReplaceTags(LeastAccessedFilesReportActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;

                // Every item is rendered, each followed by a newline.
                foreach (LeastAccessedFilesReportItem i in ad.Items)
                {
                    newi += ReplacementTag.ReplaceTags(i, this.item, false) + System.Environment.NewLine;
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);

                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Recently accessed files report, rendered the same way.
        /// </summary>
        public string ReplaceTags(RecentlyAccessedFilesReportActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;

                // Every item is rendered, each followed by a newline.
                foreach (RecentlyAccessedFilesReportItem i in ad.Items)
                {
                    newi += ReplacementTag.ReplaceTags(i, this.item, false) + System.Environment.NewLine;
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);

                return newh + newi + newf;
            }
        }

        /// <summary>
        /// SSL certificate expiration uses the single-item selection of disk space, but without the
        /// recovery-from-Error shortcut. When not above OK, only an item that was above OK in the
        /// previous run can fill the tags.
        /// </summary>
        public string ReplaceTags(WindowsSslCertExpirationActionData ad)
        {
            if (!this.IterateItems)
            {
                string m = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.item, false);

                foreach (WindowsSslCertExpirationResultItem rfni in ad.Result.Items)
                {
                    // While the monitor is above OK, the first certificate item above OK is used.
                    if (ad.MonitorState > MonitorStates.OK)
                    {
                        if (rfni.MonitorState > MonitorStates.OK)
                        {
                            m = ReplacementTag.ReplaceTags(ad.Container.HostCfg, rfni, m, false);
                            break;
                        }
                    }
                    else
                    {
                        // With a previous result, each item is matched by Key against the prior
                        // run.
                        if (ad.PreviousResult != null)
                        {
                            WindowsSslCertExpirationResultItem prfni = ad.PreviousResult.GetResult(rfni.Key)
                                as WindowsSslCertExpirationResultItem;
                            if (prfni != null)
                            {
                                // A certificate that was above OK last time supplies the item
                                // tags, and the loop stops.
                                if (prfni.MonitorState > MonitorStates.OK)
                                {
                                    m = ReplacementTag.ReplaceTags(ad.Container.HostCfg, rfni, m, false);
                                    break;
                                }
                            }
                        }
                    }
                }

                // Returns m, which holds only action-level tags if no certificate qualified.
                return m;
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.header, false);
                string newi = null;

                // No items: the result is rendered once.
                if (ad.Result.Items.Count == 0)
                {
                    newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, ad.Result, this.item, false)
                        + System.Environment.NewLine;
                }
                foreach (WindowsSslCertExpirationResultItem di in ad.Result.Items)
                {
                    // All items when OK; only those above OK otherwise.
                    if (ad.MonitorState == MonitorStates.OK
                        || di.MonitorState > MonitorStates.OK)
                    {
                        newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, di, this.item, false)
                            + System.Environment.NewLine;
                    }
                }

                string newf = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Digital signature expiration follows the same rules as SSL certificates: the first item
        /// above OK, or the first item that was above OK in the previous run, and no Error recovery
        /// case.
        /// </summary>
        public string ReplaceTags(DigitalSignatureExpirationActionData ad)
        {
            if (!this.IterateItems)
            {
                string m = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.item, false);

                foreach (DigitalSignatureExpirationResultItem dsei in ad.Result.Items)
                {
                    // While the monitor is above OK, the first signature item above OK fills the
                    // tags.
                    if (ad.MonitorState > MonitorStates.OK)
                    {
                        if (dsei.MonitorState > MonitorStates.OK)
                        {
                            m = ReplacementTag.ReplaceTags(ad.Container.HostCfg, dsei, m, false);
                            break;
                        }
                    }
                    else
                    {
                        // Otherwise the previous run is consulted item by item.
                        if (ad.PreviousResult != null)
                        {
                            DigitalSignatureExpirationResultItem pdsei = ad.PreviousResult.GetResult(dsei.Key)
                                as DigitalSignatureExpirationResultItem;

                            if (pdsei != null)
                            {
                                // The first signature that was above OK before is used.
                                if (pdsei.MonitorState > MonitorStates.OK)
                                {
                                    m = ReplacementTag.ReplaceTags(ad.Container.HostCfg, dsei, m, false);
                                    break;
                                }
                            }
                        }
                    }
                }

                // Returns the template with at most one signature's tags applied.
                return m;
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.header, false);
                string newi = null;

                // No items: the result is rendered once.
                if (ad.Result.Items.Count == 0)
                {
                    newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, ad.Result, this.item, false)
                        + System.Environment.NewLine;
                }
                foreach (DigitalSignatureExpirationResultItem di in ad.Result.Items)
                {
                    // All items when OK; only those above OK otherwise.
                    if (ad.MonitorState == MonitorStates.OK
                        || di.MonitorState > MonitorStates.OK)
                    {
                        newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, di, this.item, false)
                            + System.Environment.NewLine;
                    }
                }

                string newf = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Event log backup uses only action-level tags in single-pass mode, and the standard
        /// filtered item lines in iterating mode.
        /// </summary>
        public string ReplaceTags(EventLogBackupActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags((MonitorActionData)ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.header, false);
                string newi = null;

                // Empty item list: one rendering of the result.
                if (ad.Result.Items.Count == 0)
                {
                    newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, ad.Result, this.item, false)
                        + System.Environment.NewLine;
                }
                foreach (EventLogBackupResultItem i in ad.Result.Items)
                {
                    // All backup items when OK; only items above OK otherwise.
                    if (ad.MonitorState == MonitorStates.OK
                        || i.MonitorState > MonitorStates.OK)
                    {
                        newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, i, this.item,
                            false)
                            + System.Environment.NewLine;
                    }
                }

                string newf = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Event log consolidation is handled the same way as backup.
        /// </summary>
        public string ReplaceTags(EventLogConsolidationActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags((MonitorActionData)ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.header, false);
                string newi = null;

                // Empty item list: one rendering of the result.
                if (ad.Result.Items.Count == 0)
                {
                    newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, ad.Result, this.item, false)
                        + System.Environment.NewLine;
                }
                foreach (EventLogConsolidationResultItem i in ad.Result.Items)
                {
                    // All items when OK; only items above OK otherwise.
                    if (ad.MonitorState == MonitorStates.OK
                        || i.MonitorState > MonitorStates.OK)
                    {
                        newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, i, this.item,
                            false)
                            + System.Environment.NewLine;
                    }
                }

                string newf = ReplacementTag.ReplaceTags((MonitorActionData)ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Event log alerts in single-pass mode look for special placeholders in the template.
        /// {ENTRY} repeats the template once per entry, {LATEST_ENTRY} or {OLDEST_ENTRY} picks one
        /// entry, and without either only the first entry's tags are filled.
        /// </summary>
        public string ReplaceTags(EventLogActionData ad)
        {
            if (!this.IterateItems)
            {
                // {ENTRY} is checked first, so a template holding both {ENTRY} and {LATEST_ENTRY}
                // is treated as a per-entry template.
                if (this.item.Contains("{ENTRY}"))
                {
                    if (ad.Entries != null && ad.Entries.Length > 0)
                    {
                        StringBuilder e = new StringBuilder();

                        foreach (CBEventLogEntry entry in ad.Entries)
                        {
                            // The entry's ToString text is inserted before the action-level pass,
                            // so that pass also runs over the inserted entry text.
                            string itm = this.item.Replace("{ENTRY}", entry.ToString());
                            itm = ReplacementTag.ReplaceTags(ad, itm, false);
                            // AppendLine puts a newline after every copy, including the last.
                            e.AppendLine(itm);
                        }

                        return e.ToString();
                    }
                    else
                    {
                        // A null or empty entry array returns this fixed text instead of the
                        // template.
                        return "Action contains no entries.";
                    }
                }
                else if (this.item.Contains("{LATEST_ENTRY}") || this.item.Contains("{OLDEST_ENTRY}"))
                {
                    // The entry checks are repeated here because this branch is reached only when
                    // {ENTRY} is absent.
                    if (ad.Entries != null && ad.Entries.Length > 0)
                    {
                        CBEventLogEntry latestEntry;
                        CBEventLogEntry oldestEntry;
                        // Only the first and last entries are compared, so the array is assumed to
                        // be ordered one way or the other. If the first is at 10:00 and the last
                        // at 09:00, the first is the latest. With equal ticks or a single entry,
                        // the last element counts as latest.
                        if (ad.Entries[0].DateTime.Ticks > ad.Entries[ad.Entries.Length - 1].DateTime.Ticks)
                        {
                            latestEntry = ad.Entries[0];
                            oldestEntry = ad.Entries[ad.Entries.Length - 1];
                        }
                        else
                        {
                            latestEntry = ad.Entries[ad.Entries.Length - 1];
                            oldestEntry = ad.Entries[0];
                        }

                        // One of the two inner branches always returns, since the outer test
                        // guarantees one of the tags. If both tags are present, only
                        // {LATEST_ENTRY} is substituted and {OLDEST_ENTRY} is left for the
                        // action-level pass.
                        if (this.item.Contains("{LATEST_ENTRY}"))
                        {
                            string itm = this.item.Replace("{LATEST_ENTRY}", latestEntry.ToString());
                            itm = ReplacementTag.ReplaceTags(ad, itm, false);
                            return itm;
                        }
                        else if (this.item.Contains("{OLDEST_ENTRY}"))
                        {
                            string itm = this.item.Replace("{OLDEST_ENTRY}", oldestEntry.ToString());
                            itm = ReplacementTag.ReplaceTags(ad, itm, false);
                            return itm;
                        }
                    }
                    else
                    {
                        // Same fixed text as the {ENTRY} branch when there is nothing to pick
                        // from.
                        return "Action contains no entries.";
                    }
                }

                // Without any special placeholder, entry-level tags come from the first entry
                // together with ad.Dats, and action-level tags are applied after that.
                string ret = this.item;
                if (ad.Entries != null && ad.Entries.Length > 0)
                {
                    // Only Entries[0] is used; any other entries do not contribute to the message
                    // in this path.
                    ret = ReplacementTag.ReplaceTags(ad.Dats, ad.Entries[0], ret, false);
                }
                ret = ReplacementTag.ReplaceTags(ad, ret, false);

                return ret;
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi;
                // A null array renders the item section once with action-level tags. An empty but
                // non-null array produces no item lines at all.
                if (ad.Entries != null)
                {
                    StringBuilder entries = new StringBuilder();
                    foreach (CBEventLogEntry entry in ad.Entries)
                    {
                        // Each entry gets a full copy of the item section filled through the
                        // entry-aware overload, followed by a newline.
                        entries.AppendLine(ReplacementTag.ReplaceTags(ad, entry, this.item, false));
                    }
                    newi = entries.ToString();
                }
                else
                {
                    newi = ReplacementTag.ReplaceTags(ad, this.item, false);
                }
                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Renders a single given entry. The header and footer get only common tags, because the
        /// ActionData cast selects ReplaceCommonTags' base overload, while the item section gets
        /// entry-aware replacement.
        /// </summary>
        public string ReplaceTags(EventLogActionData ad, CBEventLogEntry entry)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, entry, this.item, false);
            }
            else
            {
                // Header filled with common tags only.
                string newh = ReplacementTag.ReplaceCommonTags((ActionData)ad, this.header, false);
                string newi = ReplacementTag.ReplaceTags(ad, entry, this.item, false);
                // Footer filled with common tags only, so the entry appears only in the item
                // section.
                string newf = ReplacementTag.ReplaceCommonTags((ActionData)ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Syslog alerts use the same placeholder rules as event log alerts, except that the
        /// fallback path fills action-level tags only, without taking the first entry's tags.
        /// </summary>
        public string ReplaceTags(SyslogActionData ad)
        {
            if (!this.IterateItems)
            {
                // {ENTRY} takes priority over {LATEST_ENTRY} and {OLDEST_ENTRY}.
                if (this.item.Contains("{ENTRY}"))
                {
                    if (ad.Entries != null && ad.Entries.Length > 0)
                    {
                        StringBuilder e = new StringBuilder();

                        foreach (SyslogEntry entry in ad.Entries)
                        {
                            // The entry text is inserted first and then goes through the
                            // action-level pass with the rest of the copy.
                            string itm = this.item.Replace("{ENTRY}", entry.ToString());
                            itm = ReplacementTag.ReplaceTags(ad, itm, false);
                            e.AppendLine(itm);
                        }

                        return e.ToString();
                    }
                    else
                    {
                        // Fixed text for a null or empty entry array.
                        return "Action contains no entries.";
                    }
                }
                else if (this.item.Contains("{LATEST_ENTRY}") || this.item.Contains("{OLDEST_ENTRY}"))
                {
                    if (ad.Entries != null && ad.Entries.Length > 0)
                    {
                        SyslogEntry latestEntry;
                        SyslogEntry oldestEntry;
                        // Latest and oldest are chosen by comparing only the first and last
                        // entries' ticks; equal ticks make the last element the latest.
                        if (ad.Entries[0].DateTime.Ticks > ad.Entries[ad.Entries.Length - 1].DateTime.Ticks)
                        {
                            latestEntry = ad.Entries[0];
                            oldestEntry = ad.Entries[ad.Entries.Length - 1];
                        }
                        else
                        {
                            latestEntry = ad.Entries[ad.Entries.Length - 1];
                            oldestEntry = ad.Entries[0];
                        }

                        // If both tags are present, only {LATEST_ENTRY} is substituted.
                        if (this.item.Contains("{LATEST_ENTRY}"))
                        {
                            string itm = this.item.Replace("{LATEST_ENTRY}", latestEntry.ToString());
                            itm = ReplacementTag.ReplaceTags(ad, itm, false);
                            return itm;
                        }
                        else if (this.item.Contains("{OLDEST_ENTRY}"))
                        {
                            string itm = this.item.Replace("{OLDEST_ENTRY}", oldestEntry.ToString());
                            itm = ReplacementTag.ReplaceTags(ad, itm, false);
                            return itm;
                        }
                    }
                    else
                    {
                        // Fixed text when no entries exist to choose from.
                        return "Action contains no entries.";
                    }
                }

                // No special placeholder: only action-level tags are filled and no entry's fields
                // are used.
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi;
                // Null entries give one action-level rendering of the item section; an empty array
                // gives no item lines.
                if (ad.Entries != null)
                {
                    StringBuilder entries = new StringBuilder();
                    foreach (SyslogEntry entry in ad.Entries)
                    {
                        // One filled copy per syslog entry, each followed by a newline.
                        entries.AppendLine(ReplacementTag.ReplaceTags(ad, entry, this.item, false));
                    }
                    newi = entries.ToString();
                }
                else
                {
                    newi = ReplacementTag.ReplaceTags(ad, this.item, false);
                }
                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Single-entry syslog rendering: common tags only in header and footer, entry-aware tags
        /// in the item section.
        /// </summary>
        public string ReplaceTags(SyslogActionData ad, SyslogEntry entry)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, entry, this.item, false);
            }
            else
            {
                // Header filled with common tags only.
                string newh = ReplacementTag.ReplaceCommonTags((ActionData)ad, this.header, false);
                string newi = ReplacementTag.ReplaceTags(ad, entry, this.item, false);
                string newf = ReplacementTag.ReplaceCommonTags((ActionData)ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Text log consolidation passes its own type to ReplacementTag for header and footer,
        /// without a cast, and otherwise uses the standard item filter.
        /// </summary>
        public string ReplaceTags(TextLogConsolidationActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;

                // Empty item list: one rendering of the result.
                if (ad.Result.Items.Count == 0)
                {
                    newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, ad.Result, this.item, false)
                        + System.Environment.NewLine;
                }
                foreach (TextLogConsolidationResultItem i in ad.Result.Items)
                {
                    // All items when OK; only items above OK otherwise.
                    if (ad.MonitorState == MonitorStates.OK
                        || i.MonitorState > MonitorStates.OK)
                    {
                        newi += ReplacementTag.ReplaceTags(ad.Container.HostCfg, i, this.item,
                            false)
                            + System.Environment.NewLine;
                    }
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Text log alerts follow the syslog rules: {ENTRY} repeats the template, {LATEST_ENTRY} or
        /// {OLDEST_ENTRY} picks one entry, and otherwise only action-level tags are filled.
        /// </summary>
        public string ReplaceTags(TextLogActionData ad)
        {
            if (!this.IterateItems)
            {
                // {ENTRY} is tested first and wins if several placeholders are present.
                if (this.item.Contains("{ENTRY}"))
                {
                    if (ad.Entries != null && ad.Entries.Length > 0)
                    {
                        StringBuilder e = new StringBuilder();

                        foreach (TextLogEntry entry in ad.Entries)
                        {
                            // The entry text is substituted before the action-level pass.
                            string itm = this.item.Replace("{ENTRY}", entry.ToString());
                            itm = ReplacementTag.ReplaceTags(ad, itm, false);
                            e.AppendLine(itm);
                        }

                        return e.ToString();
                    }
                    else
                    {
                        // Fixed text for a null or empty entry array.
                        return "Action contains no entries.";
                    }
                }
                else if (this.item.Contains("{LATEST_ENTRY}") || this.item.Contains("{OLDEST_ENTRY}"))
                {
                    if (ad.Entries != null && ad.Entries.Length > 0)
                    {
                        TextLogEntry latestEntry;
                        TextLogEntry oldestEntry;
                        // Latest and oldest come from comparing only the two ends of the array; on
                        // equal ticks the last element is treated as latest.
                        if (ad.Entries[0].DateTime.Ticks > ad.Entries[ad.Entries.Length - 1].DateTime.Ticks)
                        {
                            latestEntry = ad.Entries[0];
                            oldestEntry = ad.Entries[ad.Entries.Length - 1];
                        }
                        else
                        {
                            latestEntry = ad.Entries[ad.Entries.Length - 1];
                            oldestEntry = ad.Entries[0];
                        }

                        // With both tags present, only {LATEST_ENTRY} is replaced.
                        if (this.item.Contains("{LATEST_ENTRY}"))
                        {
                            string itm = this.item.Replace("{LATEST_ENTRY}", latestEntry.ToString());
                            itm = ReplacementTag.ReplaceTags(ad, itm, false);
                            return itm;
                        }
                        else if (this.item.Contains("{OLDEST_ENTRY}"))
                        {
                            string itm = this.item.Replace("{OLDEST_ENTRY}", oldestEntry.ToString());
                            itm = ReplacementTag.ReplaceTags(ad, itm, false);
                            return itm;
                        }
                    }
                    else
                    {
                        // Fixed text when no entries are available.
                        return "Action contains no entries.";
                    }
                }

                // Fallback: action-level tags only.
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi;
                // Null entries give one action-level rendering of the item section; an empty array
                // gives none.
                if (ad.Entries != null)
                {
                    StringBuilder entries = new StringBuilder();
                    foreach (TextLogEntry entry in ad.Entries)
                    {
                        // One filled item copy per text log entry, each followed by a newline.
                        entries.AppendLine(ReplacementTag.ReplaceTags(ad, entry, this.item, false));
                    }
                    newi = entries.ToString();
                }
                else
                {
                    newi = ReplacementTag.ReplaceTags(ad, this.item, false);
                }
                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Single-entry text log rendering: common tags in header and footer, entry-aware tags in
        /// the item section.
        /// </summary>
        public string ReplaceTags(TextLogActionData ad, TextLogEntry entry)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, entry, this.item, false);
            }
            else
            {
                // Header filled with common tags only.
                string newh = ReplacementTag.ReplaceCommonTags((ActionData)ad, this.header, false);
                string newi = ReplacementTag.ReplaceTags(ad, entry, this.item, false);
                string newf = ReplacementTag.ReplaceCommonTags((ActionData)ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Entry-not-found data has nothing to iterate, so each section is filled once with the
        /// same overload.
        /// </summary>
        public string ReplaceTags(EntryNotFoundActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = ReplacementTag.ReplaceTags(ad, this.item, false);
                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);
                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Failed logon reports ignore the item section text in iterating mode. Each DataTable in
        /// ad.Items is written as an ASCII table between header and footer.
        /// </summary>
        public string ReplaceTags(FailedLogonsReportActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;

                foreach (System.Data.DataTable dt in ad.Items)
                {
                    // Tables without rows are skipped, so an all-empty report prints only the
                    // header and footer.
                    if (dt.Rows.Count > 0)
                    {
                        newi += dt.ToAsciiTable() + System.Environment.NewLine;
                    }
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);

                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Success logon reports are built the same way: non-empty tables printed as ASCII tables,
        /// and the item section text unused.
        /// </summary>
        public string ReplaceTags(SuccessLogonsReportActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;

                foreach (System.Data.DataTable dt in ad.Items)
                {
                    // Empty tables are left out.
                    if (dt.Rows.Count > 0)
                    {
                        newi += dt.ToAsciiTable() + System.Environment.NewLine;
                    }
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);

                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Account lockout entries from the event log reports: one item-section copy per entry,
        /// filled through the entry's own overload.
        /// </summary>
        public string ReplaceTags(AccountLockoutReportActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;

                // Every entry is rendered in ad.Entries order, with no filter.
                foreach (AccountLockoutEntry e in ad.Entries)
                {
                    newi += ReplacementTag.ReplaceTags(e, this.item, false) + System.Environment.NewLine;
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);

                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Account management report: one item-section copy per entry.
        /// </summary>
        public string ReplaceTags(AccountManagementReportActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;

                // Every entry is rendered, each followed by a newline.
                foreach (AccountManagementEntry e in ad.Entries)
                {
                    newi += ReplacementTag.ReplaceTags(e, this.item, false) + System.Environment.NewLine;
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);

                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Security group management report: one item-section copy per entry.
        /// </summary>
        public string ReplaceTags(SecurityGroupManagementReportActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;

                // Every entry is rendered in order.
                foreach (SecurityGroupManagementEntry e in ad.Entries)
                {
                    newi += ReplacementTag.ReplaceTags(e, this.item, false) + System.Environment.NewLine;
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);

                return newh + newi + newf;
            }
        }

        /// <summary>
        /// New accounts report: one item-section copy per entry.
        /// </summary>
        public string ReplaceTags(NewAccountsReportActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;

                // Every entry is rendered, each followed by a newline.
                foreach (NewAccountEntry e in ad.Entries)
                {
                    newi += ReplacementTag.ReplaceTags(e, this.item, false) + System.Environment.NewLine;
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);

                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Logon sessions report: one item-section copy per entry.
        /// </summary>
        public string ReplaceTags(LogonSessionsReportActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;

                // Every session entry is rendered in order.
                foreach (LogonSessionEntry e in ad.Entries)
                {
                    newi += ReplacementTag.ReplaceTags(e, this.item, false) + System.Environment.NewLine;
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);

                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Object access report: one item-section copy per entry.
        /// </summary>
        public string ReplaceTags(ObjectAccessReportActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;

                // Every entry is rendered, each followed by a newline.
                foreach (ObjectAccessEntry e in ad.Entries)
                {
                    newi += ReplacementTag.ReplaceTags(e, this.item, false) + System.Environment.NewLine;
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);

                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Standard event log report: each entry is filled together with ad.Dats, the same pairing
        /// the event log alert uses for its first entry.
        /// </summary>
        public string ReplaceTags(EventLogReportActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;

                // Every entry is rendered with the report's Dats, one line each.
                foreach (CBEventLogEntry e in ad.Entries)
                {
                    newi += ReplacementTag.ReplaceTags(ad.Dats, e, this.item, false) + System.Environment.NewLine;
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);

                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Standard syslog report: each entry is filled together with ad.Dats.
        /// </summary>
        public string ReplaceTags(SyslogReportActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;

                // Every syslog entry is rendered, one line each.
                foreach (SyslogEntry e in ad.Entries)
                {
                    newi += ReplacementTag.ReplaceTags(ad.Dats, e, this.item, false) + System.Environment.NewLine;
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);

                return newh + newi + newf;
            }
        }

        /// <summary>
        /// Standard text log report: each entry is filled together with ad.Dats.
        /// </summary>
        public string ReplaceTags(TextLogReportActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;

                // Every text log entry is rendered, one line each.
                foreach (TextLogEntry e in ad.Entries)
                {
                    newi += ReplacementTag.ReplaceTags(ad.Dats, e, this.item, false) + System.Environment.NewLine;
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);

                return newh + newi + newf;
            }
        }

        /// <summary>
        /// This account lockout type comes from the Reports.AccountLockout namespace and is
        /// distinct from the log monitor report of the same name. Only the ReportActionData tags
        /// are applied, through the cast.
        /// </summary>
        public string ReplaceTags(ServerManager.Lib.Reports.AccountLockout.AccountLockoutReportActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags((ReportActionData)ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags((ReportActionData)ad, this.header, false);
                string newi = null;

                // In iterating mode the item section text is ignored and replaced by the report's
                // own MessageContents output.
                newi += ad.MessageContents();

                string newf = ReplacementTag.ReplaceTags((ReportActionData)ad, this.footer, false);

                return newh + newi + newf;
            }
        }

        /// <summary>
        /// SNMP trap data repeats the item section once per trap variable. Header and footer are
        /// filled from the trap as a whole.
        /// </summary>
        public string ReplaceTags(SnmpTrapActionData ad)
        {
            if (!this.IterateItems)
            {
                return ReplacementTag.ReplaceTags(ad, this.item, false);
            }
            else
            {
                string newh = ReplacementTag.ReplaceTags(ad, this.header, false);
                string newi = null;

                // Each variable is filled together with the trap data, so an item copy can mix
                // trap-level and variable-level tags.
                foreach (Variable v in ad.Variables)
                {
                    newi += ReplacementTag.ReplaceTags(ad, v, this.item, false) + System.Environment.NewLine;
                }

                string newf = ReplacementTag.ReplaceTags(ad, this.footer, false);

                return newh + newi + newf;
            }
        }

        #endregion
    }
}
