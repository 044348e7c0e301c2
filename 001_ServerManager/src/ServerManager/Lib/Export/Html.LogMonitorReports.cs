/*
 * Renders text log entries and log-monitor reports as HTML into the shared writer sw, filling
 * template sections with ReplacementTag. Each report Export writes the page header (report tags
 * plus a status image), then its entries or data tables, then the footer (common tags only). Entry
 * writers pick the odd or even entry template from the shared isOdd flag and flip it after every
 * call, so row styling carries on across groups and reports unless it is reset. Text log entries
 * can be grouped by host, by log, or by both, nested in the order the pageSection child chain
 * gives. Failed and successful logon reports are written instead as HTML tables built straight
 * from DataTables.
 */
using System;
using System.Data;
using System.Linq;
using System.Net;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountLockout;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement;
using ServerManager.Lib.Logs.EventLogs.Entries.LogonSession;
using ServerManager.Lib.Logs.EventLogs.Entries.NewAccount;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.LogMonitors;
using ServerManager.Lib.Reports.LogMonitors.FailedLogons;
using ServerManager.Lib.Reports.LogMonitors.SuccessLogons;
using ServerManager.Lib.Reports.LogMonitors.AccountLockout;
using ServerManager.Lib.Reports.LogMonitors.AccountManagement;
using ServerManager.Lib.Reports.LogMonitors.AccountManagement.SecurityGroupManagement;
using ServerManager.Lib.Reports.LogMonitors.NewAccounts;
using ServerManager.Lib.Reports.LogMonitors.LogonSessions;

namespace ServerManager.Lib.Export;

public partial class Html : BaseExport
{
    /// <summary>
    /// Writes the header as stored, with no tag replacement, and then the entries. Grouping follows
    /// pageSection.Child: group keys are sorted ascending and de-duplicated, and entries inside a
    /// group run newest first by DateTime.Ticks. This method writes no page footer.
    /// </summary>
    private void Export(TextLogEntry[] entries)
    {
        #region Header
        sw.WriteLine(pageSection.HeaderValue);
        #endregion

        #region Entries
        // A null array writes only the header.
        if (entries != null)
        {
            // With no child section, entries are written ungrouped. If the child is neither HOST
            // nor LOG, neither branch below matches and no entries are written.
            if (pageSection.Child != null)
            {
                // HOST is the outer group. A LOG section nested under it adds an inner group per
                // log; any other grandchild gives host-only grouping.
                if (pageSection.Child.SectionTagType == SectionTagType.HOST)
                {
                    //Group by host
                    HtmlSection hostSection = pageSection.Child;

                    if(hostSection.Child != null && hostSection.Child.SectionTagType == SectionTagType.LOG)
                    {
                        //Group by log as well
                        HtmlSection logSection = hostSection.Child;

                        // Each distinct HostEx in ascending order. For example, hosts B, A, B give
                        // the groups A, then B.
                        foreach(string entryHost in entries.OrderBy(e => e.HostEx).Select(e => e.HostEx).Distinct())
                        {
                            // Deferred query: it runs again for Count() and again for the foreach
                            // below. It filters to this host and yields its distinct logs in
                            // ascending order.
                            var distinctLogs = entries.OrderBy(e => e.Log).Where(e => e.HostEx == entryHost).Select(e => e.Log).Distinct();

                            if(distinctLogs.Count() > 0)
                            {
                                // The outer header fills only the host tag. The inner log section
                                // uses ReplaceGroupTags, which receives both host and log.
                                sw.Write(hostSection.HeaderValue.Replace(GROUP_BY_HOST_TAG, entryHost));

                                foreach(string entryLog in distinctLogs)
                                {
                                    // Entries matching both this host and this log, newest first.
                                    var sortedEntities = from e in entries
                                                         where e.HostEx == entryHost
                                                         && e.Log == entryLog
                                                         orderby e.DateTime.Ticks descending
                                                         select e;
                                    sw.Write(ReplaceGroupTags(logSection.HeaderValue, entryHost, entryLog));

                                    foreach (TextLogEntry item in sortedEntities)
                                    {
                                        // Once the entry cap is reached, WriteEntry drops entries
                                        // silently. Group headers and footers are still written,
                                        // so later groups can appear with no rows.
                                        WriteEntry(item);
                                    }

                                    sw.Write(ReplaceGroupTags(logSection.FooterValue, entryHost, entryLog));
                                }

                                sw.Write(hostSection.FooterValue.Replace(GROUP_BY_HOST_TAG, entryHost));
                            }
                        }
                    }
                    else
                    {
                        //Only group by host
                        foreach (string entryHost in entries.OrderBy(e => e.HostEx).Select(e => e.HostEx).Distinct())
                        {
                            // Host-only grouping: every entry for the host, newest first, between
                            // the host header and footer.
                            var sortedEntities = from e in entries
                                                 where e.HostEx == entryHost
                                                 orderby e.DateTime.Ticks descending
                                                 select e;
                            sw.Write(hostSection.HeaderValue.Replace(GROUP_BY_HOST_TAG, entryHost));

                            foreach (TextLogEntry item in sortedEntities)
                            {
                                WriteEntry(item);
                            }

                            sw.Write(hostSection.FooterValue.Replace(GROUP_BY_HOST_TAG, entryHost));
                        }
                    }
                }
                else if (pageSection.Child.SectionTagType == SectionTagType.LOG)
                {
                    //Group by log
                    HtmlSection logSection = pageSection.Child;

                    // Mirror of the HOST branch: log is the outer group, and a HOST grandchild
                    // adds inner host groups.
                    if (logSection.Child != null && logSection.Child.SectionTagType == SectionTagType.HOST)
                    {
                        //Group by host as well
                        HtmlSection hostSection = logSection.Child;

                        foreach (string entryLog in entries.OrderBy(e => e.Log).Select(e => e.Log).Distinct())
                        {
                            // Filtering before ordering gives the same distinct, ascending host
                            // list as the host-first branch does for logs.
                            var distinctHosts = entries.Where(e => e.Log == entryLog).OrderBy(e => e.HostEx).Select(e => e.HostEx).Distinct();

                            if(distinctHosts.Count() > 0)
                            {
                                sw.Write(logSection.HeaderValue.Replace(GROUP_BY_LOG_TAG, entryLog));

                                foreach (string entryHost in distinctHosts)
                                {
                                    var sortedEntities = from e in entries
                                                         where e.HostEx == entryHost
                                                         && e.Log == entryLog
                                                         orderby e.DateTime.Ticks descending
                                                         select e;
                                    sw.Write(ReplaceGroupTags(hostSection.HeaderValue, entryHost, entryLog));

                                    foreach (TextLogEntry item in sortedEntities)
                                    {
                                        WriteEntry(item);
                                    }

                                    sw.Write(ReplaceGroupTags(hostSection.FooterValue, entryHost, entryLog));
                                }

                                sw.Write(logSection.FooterValue.Replace(GROUP_BY_LOG_TAG, entryLog));
                            }
                        }

                    }
                    else
                    {
                        //Only group by log
                        foreach (string entryLog in entries.OrderBy(e => e.Log).Select(e => e.Log).Distinct())
                        {
                            // Log-only grouping: every entry for the log, newest first.
                            var sortedEntities = from e in entries
                                                 where e.Log == entryLog
                                                 orderby e.DateTime.Ticks descending
                                                 select e;
                            sw.Write(logSection.HeaderValue.Replace(GROUP_BY_LOG_TAG, entryLog));

                            foreach (TextLogEntry item in sortedEntities)
                            {
                                WriteEntry(item);
                            }

                            sw.Write(logSection.FooterValue.Replace(GROUP_BY_LOG_TAG, entryLog));
                        }
                    }
                }
            }
            else
            {
                // Ungrouped output keeps the array's own order, with no date sort.
                foreach (TextLogEntry item in entries)
                {
                    WriteEntry(item);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Don't use this for managing group by - need to have all the entities
    /// This is just for writing and managing max entry count.
    /// </summary>
    private void WriteEntry(TextLogEntry entry)
    {
        // Only this entry writer enforces the cap. When currentEntryCount equals MAX_ENTRY_COUNT,
        // this entry and every later one are dropped. The equality test depends on the counter
        // rising by exactly one per call.
        if (EnforceMaxEntryCount && currentEntryCount == MAX_ENTRY_COUNT)
        {
            // maxEntryCountLogged keeps the notice to a single status message however many entries
            // are dropped after the cap.
            if (!maxEntryCountLogged)
            {
                observer.Status(Priority.Notice, string.Format("The HTML formatted email was truncated because more than {0} entries passed the filter criteria.  Please try narrowing your filter criteria.", MAX_ENTRY_COUNT));
                maxEntryCountLogged = true;
            }
            return;
        }

        string entryValueTemp = null;
        #region isOdd (light/dark)
        // Chooses the odd or even template from isOdd. If the matching template is null, nothing
        // is written for this entry, but isOdd still flips and the counter still rises. With only
        // an odd template, for example, entries are written on alternate calls only.
        if (isOdd && oddEntrySection != null)
        {
            entryValueTemp = oddEntrySection.Value;
        }
        else if (!isOdd && evenEntrySection != null)
        {
            entryValueTemp = evenEntrySection.Value;
        }
        #endregion

        #region Replace Tags
        if (entryValueTemp != null)
        {
            // Fills the template's tags from this entry together with dats.
            entryValueTemp = ReplacementTag.ReplaceTags(dats, entry, entryValueTemp, true);
            sw.WriteLine(entryValueTemp);
        }
        #endregion

        // Flipping after every call is what alternates the light and dark rows.
        isOdd = !isOdd;
        // The counter also counts entries that produced no output because their template was null.
        currentEntryCount++;
    }

    #region Reports
    #region LogMonitors
    #region FailedLogons
    /// <summary>
    /// The filled header is stored back into pageSection.HeaderValue, so the shared section keeps
    /// the replaced text and the added image after this call. The header is written without a null
    /// check, whereas a null footer is skipped.
    /// </summary>
    public void Export(FailedLogonsReportActionData ad)
    {
        #region Header
        pageSection.HeaderValue = ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true);
        pageSection.HeaderValue = AddReportStatusImage(pageSection.HeaderValue);
        sw.WriteLine(pageSection.HeaderValue);
        #endregion

        #region Entries
        // Each DataTable in ad.Items becomes its own HTML table, and empty tables are skipped.
        foreach(DataTable dt in ad.Items)
        {
            WriteEntry(ad, dt);
        }
        #endregion

        #region Footer
        if (pageSection.FooterValue != null)
        {
            pageSection.FooterValue = ReplacementTag.ReplaceCommonTags(ad, pageSection.FooterValue, true);
            sw.Write(pageSection.FooterValue);
        }
        #endregion
    }

    /// <summary>
    /// Sorts the rows and writes one table. When the configuration's ShowCount is set, rows go by
    /// Count descending, then Host and Event ascending. Otherwise they go by the Date/Time column
    /// ascending. The sort expressions name columns that dt is expected to contain.
    /// </summary>
    private void WriteEntry(FailedLogonsReportActionData ad, DataTable dt)
    {
        if (dt.Rows.Count == 0)
            return;

        DataRow[] drs = null;
        if (ad.FailedLogonsReportCfg.ShowCount)
            drs = dt.Select("", "Count desc, Host asc, Event asc", DataViewRowState.CurrentRows);
        else
            drs = dt.Select("", "Date/Time", DataViewRowState.CurrentRows);


        // Opens the table and adds a title row spanning every column. WriteDataTable writes the
        // rest and closes it.
        sw.WriteLine("<table class=\"cbRow\">");
        sw.WriteLine(string.Format("<tr class=\"tableName\"><td colspan=\"{0}\">{1}</td></tr>", dt.Columns.Count, FailedLogonReportTypesDescription.GetDescriptionFromTableName(dt.TableName)));
        WriteDataTable(dt, drs);
    }
    #endregion
    #region SuccessLogons
    /// <summary>
    /// Same header, table and footer sequence as the failed-logons report.
    /// </summary>
    public void Export(SuccessLogonsReportActionData ad)
    {
        #region Header
        pageSection.HeaderValue = ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true);
        pageSection.HeaderValue = AddReportStatusImage(pageSection.HeaderValue);
        sw.WriteLine(pageSection.HeaderValue);
        #endregion

        #region Entries
        foreach (DataTable dt in ad.Items)
        {
            WriteEntry(ad, dt);
        }
        #endregion

        #region Footer
        if (pageSection.FooterValue != null)
        {
            pageSection.FooterValue = ReplacementTag.ReplaceCommonTags(ad, pageSection.FooterValue, true);
            sw.Write(pageSection.FooterValue);
        }
        #endregion
    }

    /// <summary>
    /// The sort here depends on whether dt has a Count column, not on a configuration flag. A table
    /// with Count is ordered by Count descending, then Host and Event.
    /// </summary>
    private void WriteEntry(SuccessLogonsReportActionData ad, DataTable dt)
    {
        if (dt.Rows.Count == 0)
            return;

        DataRow[] drs = null;
        if (dt.Columns.Contains("Count"))
            drs = dt.Select("", "Count desc, Host asc, Event asc", DataViewRowState.CurrentRows);
        else
            drs = dt.Select("", "Date/Time", DataViewRowState.CurrentRows);


        sw.WriteLine("<table class=\"cbRow\">");
        sw.WriteLine(string.Format("<tr class=\"tableName\"><td colspan=\"{0}\">{1}</td></tr>", dt.Columns.Count, SuccessLogonReportTypesDescription.GetDescriptionFromTableName(dt.TableName)));
        WriteDataTable(dt, drs);
    }
    #endregion
    #region AccountLockout
    /// <summary>
    /// Account lockout entries are written one template row each, in the order of ad.Entries, with
    /// no grouping. A null Entries list writes only the header and footer.
    /// </summary>
    public void Export(AccountLockoutReportActionData ad)
    {
        #region Header
        pageSection.HeaderValue = ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true);
        pageSection.HeaderValue = AddReportStatusImage(pageSection.HeaderValue);
        sw.WriteLine(pageSection.HeaderValue);
        #endregion

        #region Entries
        if (ad.Entries != null)
        {
            foreach(AccountLockoutEntry item in ad.Entries)
            {
                WriteEntry(item);
            }
        }
        #endregion

        #region Footer
        if (pageSection.FooterValue != null)
        {
            pageSection.FooterValue = ReplacementTag.ReplaceCommonTags(ad, pageSection.FooterValue, true);
            sw.Write(pageSection.FooterValue);
        }
        #endregion
    }

    /// <summary>
    /// Same odd/even template choice as the text-log writer, but with no entry cap and no counter,
    /// so every entry that has a template is written.
    /// </summary>
    private void WriteEntry(AccountLockoutEntry item)
    {
        string entryValueTemp = null;
        #region isOdd (light/dark)
        if (isOdd && oddEntrySection != null)
        {
            entryValueTemp = oddEntrySection.Value;
        }
        else if (!isOdd && evenEntrySection != null)
        {
            entryValueTemp = evenEntrySection.Value;
        }
        #endregion

        #region Replace Tags
        if (entryValueTemp != null)
        {
            entryValueTemp = ReplacementTag.ReplaceTags(item, entryValueTemp, true);
            sw.WriteLine(entryValueTemp);
        }
        #endregion

        isOdd = !isOdd;
    }
    #endregion
    #region AccountManagement
    /// <summary>
    /// Same pattern as the lockout report, for account management entries.
    /// </summary>
    public void Export(AccountManagementReportActionData ad)
    {
        #region Header
        pageSection.HeaderValue = ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true);
        pageSection.HeaderValue = AddReportStatusImage(pageSection.HeaderValue);
        sw.WriteLine(pageSection.HeaderValue);
        #endregion

        #region Entries
        if (ad.Entries != null)
        {
            foreach (AccountManagementEntry item in ad.Entries)
            {
                WriteEntry(item);
            }
        }
        #endregion

        #region Footer
        if (pageSection.FooterValue != null)
        {
            pageSection.FooterValue = ReplacementTag.ReplaceCommonTags(ad, pageSection.FooterValue, true);
            sw.Write(pageSection.FooterValue);
        }
        #endregion
    }

    /// <summary>
    /// Uncapped odd/even writer. Tags are filled from the entry alone, without dats.
    /// </summary>
    private void WriteEntry(AccountManagementEntry item)
    {
        string entryValueTemp = null;
        #region isOdd (light/dark)
        if (isOdd && oddEntrySection != null)
        {
            entryValueTemp = oddEntrySection.Value;
        }
        else if (!isOdd && evenEntrySection != null)
        {
            entryValueTemp = evenEntrySection.Value;
        }
        #endregion

        #region Replace Tags
        if (entryValueTemp != null)
        {
            entryValueTemp = ReplacementTag.ReplaceTags(item, entryValueTemp, true);
            sw.WriteLine(entryValueTemp);
        }
        #endregion

        isOdd = !isOdd;
    }
    #region SecurityGroupManagement
    /// <summary>
    /// Security group changes follow the same header, entries and footer sequence.
    /// </summary>
    public void Export(SecurityGroupManagementReportActionData ad)
    {
        #region Header
        pageSection.HeaderValue = ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true);
        pageSection.HeaderValue = AddReportStatusImage(pageSection.HeaderValue);
        sw.WriteLine(pageSection.HeaderValue);
        #endregion

        #region Entries
        if (ad.Entries != null)
        {
            foreach (SecurityGroupManagementEntry item in ad.Entries)
            {
                WriteEntry(item);
            }
        }
        #endregion

        #region Footer
        if (pageSection.FooterValue != null)
        {
            pageSection.FooterValue = ReplacementTag.ReplaceCommonTags(ad, pageSection.FooterValue, true);
            sw.Write(pageSection.FooterValue);
        }
        #endregion
    }

    /// <summary>
    /// Uncapped odd/even writer for security group entries; isOdd flips even when no template is
    /// present.
    /// </summary>
    private void WriteEntry(SecurityGroupManagementEntry item)
    {
        string entryValueTemp = null;
        #region isOdd (light/dark)
        if (isOdd && oddEntrySection != null)
        {
            entryValueTemp = oddEntrySection.Value;
        }
        else if (!isOdd && evenEntrySection != null)
        {
            entryValueTemp = evenEntrySection.Value;
        }
        #endregion

        #region Replace Tags
        if (entryValueTemp != null)
        {
            entryValueTemp = ReplacementTag.ReplaceTags(item, entryValueTemp, true);
            sw.WriteLine(entryValueTemp);
        }
        #endregion

        isOdd = !isOdd;
    }
    #endregion SecurityGroupManagement
    #endregion
    #region NewAccounts
    /// <summary>
    /// New account entries are written in list order between the header and the footer.
    /// </summary>
    public void Export(NewAccountsReportActionData ad)
    {
        #region Header
        pageSection.HeaderValue = ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true);
        pageSection.HeaderValue = AddReportStatusImage(pageSection.HeaderValue);
        sw.WriteLine(pageSection.HeaderValue);
        #endregion

        #region Entries
        if (ad.Entries != null)
        {
            foreach (NewAccountEntry item in ad.Entries)
            {
                WriteEntry(item);
            }
        }
        #endregion

        #region Footer
        if (pageSection.FooterValue != null)
        {
            pageSection.FooterValue = ReplacementTag.ReplaceCommonTags(ad, pageSection.FooterValue, true);
            sw.Write(pageSection.FooterValue);
        }
        #endregion
    }

    /// <summary>
    /// Uncapped odd/even writer for new account entries.
    /// </summary>
    private void WriteEntry(NewAccountEntry item)
    {
        string entryValueTemp = null;
        #region isOdd (light/dark)
        if (isOdd && oddEntrySection != null)
        {
            entryValueTemp = oddEntrySection.Value;
        }
        else if (!isOdd && evenEntrySection != null)
        {
            entryValueTemp = evenEntrySection.Value;
        }
        #endregion

        #region Replace Tags
        if (entryValueTemp != null)
        {
            entryValueTemp = ReplacementTag.ReplaceTags(item, entryValueTemp, true);
            sw.WriteLine(entryValueTemp);
        }
        #endregion

        isOdd = !isOdd;
    }
    #endregion
    #region LogonSessions
    /// <summary>
    /// Logon sessions can be grouped by user name when the page's child section is USER. Any other
    /// child type writes no entries, and no child gives ungrouped output in list order.
    /// </summary>
    public void Export(LogonSessionsReportActionData ad)
    {
        #region Header
        pageSection.HeaderValue = ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true);
        pageSection.HeaderValue = AddReportStatusImage(pageSection.HeaderValue);
        sw.WriteLine(pageSection.HeaderValue);
        #endregion

        #region Entries
        if (ad.Entries != null)
        {
            if (pageSection.Child != null)
            {
                if (pageSection.Child.SectionTagType == SectionTagType.USER)
                {
                    //Group by user
                    HtmlSection userSection = pageSection.Child;

                    // Distinct user names in ascending order, with each user's sessions listed
                    // newest first by Entry.DateTime.Ticks.
                    foreach (string user in ad.Entries.OrderBy(e => e.UserName).Select(e => e.UserName).Distinct())
                    {
                        // reset to the first color
                        isOdd = false;
                        var sortedEntities = from e in ad.Entries
                                             where e.UserName == user
                                             orderby e.Entry.DateTime.Ticks descending
                                             select e;
                        // The user name is HTML-encoded before it goes into the group header and
                        // footer.
                        sw.Write(userSection.HeaderValue.Replace(GROUP_BY_USER_TAG, WebUtility.HtmlEncode(user)));

                        foreach (LogonSessionEntry item in sortedEntities)
                        {
                            WriteEntry(item);
                        }

                        sw.Write(userSection.FooterValue.Replace(GROUP_BY_USER_TAG, WebUtility.HtmlEncode(user)));
                    }
                }
            }
            else
            {
                // No grouping: entries are written in list order and isOdd is never reset.
                foreach (LogonSessionEntry item in ad.Entries)
                {
                    WriteEntry(item);
                }
            }
        }
        #endregion

        #region Footer
        if (pageSection.FooterValue != null)
        {
            pageSection.FooterValue = ReplacementTag.ReplaceCommonTags(ad, pageSection.FooterValue, true);
            sw.Write(pageSection.FooterValue);
        }
        #endregion
    }

    /// <summary>
    /// Uncapped odd/even writer for logon session entries.
    /// </summary>
    private void WriteEntry(LogonSessionEntry item)
    {
        string entryValueTemp = null;
        #region isOdd (light/dark)
        if (isOdd && oddEntrySection != null)
        {
            entryValueTemp = oddEntrySection.Value;
        }
        else if (!isOdd && evenEntrySection != null)
        {
            entryValueTemp = evenEntrySection.Value;
        }
        #endregion

        #region Replace Tags
        if (entryValueTemp != null)
        {
            entryValueTemp = ReplacementTag.ReplaceTags(item, entryValueTemp, true);
            sw.WriteLine(entryValueTemp);
        }
        #endregion

        isOdd = !isOdd;
    }
    #endregion
    #endregion
    #endregion

    /// <summary>
    /// Writes a header row of HTML-encoded column names, then one row per entry in dataRows, in the
    /// order given. It closes the table that the calling WriteEntry opened.
    /// </summary>
    private void WriteDataTable(DataTable dt, DataRow[] dataRows)
    {
        sw.Write("<tr class=\"hdr\">");
        foreach(DataColumn dc in dt.Columns)
        {
            sw.WriteLine(string.Format("<td>{0}</td>", WebUtility.HtmlEncode(dc.ColumnName)));
        }

        sw.WriteLine("</tr>");

        // This local flag hides the isOdd field, so table shading always starts with a light row
        // and leaves the template writers' alternation untouched.
        bool isOdd = true;

        foreach(DataRow dr in dataRows)
        {
            if (isOdd) sw.Write("<tr class=\"light\">");
            else sw.Write("<tr class=\"dark\">");
            foreach (object o in dr.ItemArray)
            {
                // Every cell is HTML-encoded. DBNull values become empty strings through ToString.
                sw.Write(string.Format("<td>{0}</td>", WebUtility.HtmlEncode(o.ToString())));
            }
            sw.WriteLine("</tr>");
            isOdd = !isOdd;
        }
        // Closes the table and adds a line break so consecutive tables stay separated.
        sw.WriteLine("</table>");
        sw.WriteLine("<br />");
        sw.WriteLine();
    }
}
