/*
 * Renders event log, syslog and text log entries into an HTML page built from template sections. A
 * page section's header and footer surround the output. An optional child section groups entries
 * by host or log, and event logs may nest host and log two levels deep. Odd and even entry
 * sections are used alternately for rows. Public Export overloads take viewer or report action
 * data, fill tags in the page header, write the entries, then fill and write the page footer.
 * Every entry goes through a WriteEntry overload that shares the row-parity flag and the running
 * entry count, so striping and the size cap carry across groups.
 */
using System;
using System.Linq;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Views.Syslogs;
using ServerManager.Lib.Views.TextLogs;
using ServerManager.Lib.Reports.LogMonitors.Syslogs.Standard;
using ServerManager.Lib.Reports.LogMonitors.TextLogs.Standard;

namespace ServerManager.Lib.Export {
    public partial class Html : BaseExport {

        #region Export Event Logs

        /// <summary>
        /// Writes the page header, then groups entries according to the page section's child: host
        /// then log, log then host, host only, or log only. Group keys are sorted ascending, and
        /// entries within a group are sorted newest first by tick count. With no child section,
        /// entries keep the caller's array order. A null array produces only the header.
        /// </summary>
        private void Export(CBEventLogEntry[] entries) {
            sw.WriteLine(pageSection.HeaderValue);
            if (entries != null) {
                if(pageSection.Child != null) {
                    if(pageSection.Child.SectionTagType == SectionTagType.HOST) {
                        HtmlSection host = pageSection.Child;
                        if(host.Child != null && host.Child.SectionTagType == SectionTagType.LOG) {
                            HtmlSection log = host.Child;
                            // Host names are sorted and de-duplicated. Each host header and footer
                            // has only its host tag replaced, while each nested log header and
                            // footer gets both host and log tags through ReplaceGroupTags.
                            foreach(var entryHost in entries.OrderBy(e => e.Host).Select(e => e.Host).Distinct().ToArray()) {
                                // This is a deferred query, so the filter, sort and distinct run
                                // again for Count and again for the foreach.
                                var logGroupsForHost = entries.OrderBy(e => e.Log).Where(e => e.Host == entryHost).Select(e => e.Log).Distinct();
                                if(logGroupsForHost.Count() > 0) {
                                    sw.Write(host.HeaderValue.Replace(GROUP_BY_HOST_TAG, entryHost));
                                    foreach(var entryLog in logGroupsForHost) {
                                        var groupEntries = entries.Where(e => e.Host == entryHost && e.Log == entryLog)
                                                        .OrderByDescending(e => e.DateTime.Ticks);
                                        sw.Write(ReplaceGroupTags(log.HeaderValue, entryHost, entryLog));
                                        foreach(var entry in groupEntries) {
                                            WriteEntry(entry);
                                        }
                                        sw.Write(ReplaceGroupTags(log.FooterValue, entryHost, entryLog));
                                    }
                                    sw.Write(host.FooterValue.Replace(GROUP_BY_HOST_TAG, entryHost));
                                }
                            }
                        } else {
                            // When the log child is absent or is not a LOG section, only host
                            // grouping applies, so the host header and footer wrap all of that
                            // host's entries directly.
                            foreach(var entryHost in entries.OrderBy(e => e.Host).Select(e => e.Host).Distinct().ToArray()) {
                                var groupEntries = entries.Where(e => e.Host == entryHost).OrderByDescending(e => e.DateTime.Ticks);
                                sw.Write(host.HeaderValue.Replace(GROUP_BY_HOST_TAG, entryHost));
                                foreach(var entry in groupEntries) {
                                    WriteEntry(entry);
                                }
                                sw.Write(host.FooterValue.Replace(GROUP_BY_HOST_TAG, entryHost));
                            }
                        }
                    } else if(pageSection.Child.SectionTagType == SectionTagType.LOG) {
                        HtmlSection log = pageSection.Child;
                        if(log.Child != null && log.Child.SectionTagType == SectionTagType.HOST) {
                            HtmlSection host = log.Child;
                            foreach(var entryLog in entries.OrderBy(e => e.Log).Select(e => e.Log).Distinct()) {
                                var hostGroupsForLog = entries.OrderBy(e => e.Host).Where(e => e.Log == entryLog).Select(e => e.Host).Distinct();
                                if(hostGroupsForLog.Count() > 0) {
                                    sw.Write(log.HeaderValue.Replace(GROUP_BY_LOG_TAG, entryLog));
                                    foreach(var entryHost in hostGroupsForLog) {
                                        var groupEntries = entries.Where(e => e.Host == entryHost && e.Log == entryLog)
                                                        .OrderByDescending(e => e.DateTime.Ticks);
                                        sw.Write(ReplaceGroupTags(host.HeaderValue, entryHost, entryLog));
                                        foreach(var entry in groupEntries) {
                                            WriteEntry(entry);
                                        }
                                        sw.Write(ReplaceGroupTags(host.FooterValue, entryHost, entryLog));
                                    }
                                    sw.Write(log.FooterValue.Replace(GROUP_BY_LOG_TAG, entryLog));
                                }
                            }
                        } else {
                            foreach(var entryLog in entries.OrderBy(e => e.Log).Select(e => e.Log).Distinct()) {
                                var groupEntries = entries.Where(e => e.Log == entryLog).OrderByDescending(e => e.DateTime.Ticks);
                                sw.Write(log.HeaderValue.Replace(GROUP_BY_LOG_TAG, entryLog));
                                foreach(var entry in groupEntries) {
                                    WriteEntry(entry);
                                }
                                sw.Write(log.FooterValue.Replace(GROUP_BY_LOG_TAG, entryLog));
                            }
                        }
                    }
                } else {
                    // With no grouping section, entries are written in the order the caller
                    // supplied.
                    foreach(var entry in entries) {
                        WriteEntry(entry);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one row using the odd or even entry template, and writes nothing once the cap is
        /// reached.
        /// </summary>
        private void WriteEntry(CBEventLogEntry entry) {
            // With a cap of 500, entries 1 to 500 are written and the count then stays at 500, so
            // every later call returns here. The logged flag keeps the notice from repeating.
            if(EnforceMaxEntryCount && currentEntryCount == MAX_ENTRY_COUNT) {
                if(!maxEntryCountLogged) {
                    observer.Status(Priority.Notice, string.Format("The HTML formatted email was truncated because more than {0} entries passed the filter criteria.  Please try narrowing your filter criteria.", MAX_ENTRY_COUNT));
                    maxEntryCountLogged = true;
                }
                return;
            }
            string s = null;
            // If the template for the current parity is missing, the row is skipped but parity and
            // count still advance, so striping stays tied to entry position.
            if(isOdd && oddEntrySection != null) {
                s = oddEntrySection.Value;
            } else if(!isOdd && evenEntrySection != null) {
                s = evenEntrySection.Value;
            }

            if(s != null) {
                // Strings are immutable, so the section template is unchanged for the next row.
                s = ReplacementTag.ReplaceTags(dats, entry, s, true);
                sw.WriteLine(s);
            }
            isOdd = !isOdd;
            currentEntryCount++;
        }

        #endregion

        #region Export Syslogs

        /// <summary>
        /// Replaces action-data tags in the page header and stores the result back, so the entries
        /// Export writes the filled-in header. If a footer is present, it gets only the common tags
        /// and is written after the entries.
        /// </summary>
        public void Export(SyslogViewerActionData ad) {
            pageSection.HeaderValue = ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true);
            Export(ad.Entries);
            if(pageSection.FooterValue != null) {
                pageSection.FooterValue = ReplacementTag.ReplaceCommonTags(ad, pageSection.FooterValue, true);
                sw.Write(pageSection.FooterValue);
            }
        }

        /// <summary>
        /// Same as the viewer variant, but a report status image is added to the header after tag
        /// replacement.
        /// </summary>
        public void Export(SyslogReportActionData ad) {
            pageSection.HeaderValue = ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true);
            pageSection.HeaderValue = AddReportStatusImage(pageSection.HeaderValue);
            Export(ad.Entries);
            if(pageSection.FooterValue != null) {
                pageSection.FooterValue = ReplacementTag.ReplaceCommonTags(ad, pageSection.FooterValue, true);
                sw.Write(pageSection.FooterValue);
            }
        }

        /// <summary>
        /// Syslog entries support only host grouping, and a child section of any other type writes
        /// the header but no entries. Hosts are sorted ascending, and entries within a host are
        /// sorted newest first.
        /// </summary>
        public void Export(SyslogEntry[] entries) {
            sw.WriteLine(pageSection.HeaderValue);
            if(entries != null) {
                if(pageSection.Child != null) {
                    if(pageSection.Child.SectionTagType == SectionTagType.HOST) {
                        HtmlSection host = pageSection.Child;
                        foreach(var entryHost in entries.OrderBy(e => e.Host).Select(e => e.Host).Distinct()) {
                            var entryHostGroup = entries.Where(e => e.Host == entryHost)
                                                        .OrderByDescending(e => e.DateTime.Ticks);
                            sw.Write(host.HeaderValue.Replace(GROUP_BY_HOST_TAG, entryHost));
                            foreach(var entry in entryHostGroup) {
                                WriteEntry(entry);
                            }
                            sw.Write(host.FooterValue.Replace(GROUP_BY_HOST_TAG, entryHost));
                        }
                    }
                } else {
                    foreach(SyslogEntry entry in entries) {
                        WriteEntry(entry);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same capping and striping as the event log WriteEntry and shares the same
        /// count and parity fields, so mixed calls stay consistent.
        /// </summary>
        private void WriteEntry(SyslogEntry entry) {
            if(EnforceMaxEntryCount && currentEntryCount == MAX_ENTRY_COUNT) {
                if(!maxEntryCountLogged) {
                    observer.Status(Priority.Notice, string.Format("The HTML formatted email was truncated because more than {0} entries passed the filter criteria.  Please try narrowing your filter criteria.", MAX_ENTRY_COUNT));
                    maxEntryCountLogged = true;
                }
                return;
            }
            string s = null;
            if(isOdd && oddEntrySection != null) {
                s = oddEntrySection.Value;
            } else if(!isOdd && evenEntrySection != null) {
                s = evenEntrySection.Value;
            }

            if(s != null) {
                s = ReplacementTag.ReplaceTags(dats, entry, s, true);
                sw.WriteLine(s);
            }
            isOdd = !isOdd;
            currentEntryCount++;
        }

        #endregion

        #region Export Text Logs

        /// <summary>
        /// Text log viewer data follows the same header, entries and footer sequence as the syslog
        /// overloads. The entries go to whichever Export overload matches their type.
        /// </summary>
        public void Export(TextLogViewerActionData ad) {
            pageSection.HeaderValue = ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true);
            Export(ad.Entries);
            if(pageSection.FooterValue != null) {
                pageSection.FooterValue = ReplacementTag.ReplaceCommonTags(ad, pageSection.FooterValue, true);
                sw.Write(pageSection.FooterValue);
            }
        }

        /// <summary>
        /// The report variant adds the status image to the header before the entries are written.
        /// </summary>
        public void Export(TextLogReportActionData ad) {
            pageSection.HeaderValue = ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true);
            pageSection.HeaderValue = AddReportStatusImage(pageSection.HeaderValue);
            Export(ad.Entries);
            if(pageSection.FooterValue != null) {
                pageSection.FooterValue = ReplacementTag.ReplaceCommonTags(ad, pageSection.FooterValue, true);
                sw.Write(pageSection.FooterValue);
            }
        }

        #endregion
    }
}
