/*
 * Holds the settings and result rows of one object-access report and renders them three ways: as a
 * plain-text message, as a CSV file, and as HTML through the Html exporter. Entries is a public
 * field filled from outside. Message and the CSV export both treat a null Entries as no rows, but
 * they still write their header lines, and the CSV export still writes its footer. The CSV layout
 * depends on two settings: GroupBy splits the rows into sections keyed by one column, and
 * ShowCount replaces the Date and Time columns with a single Count column. ReplaceTags hands tag
 * substitution to TextMessageParser, using this object as the data source.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.IO;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries.ObjectAccess;
using ServerManager.Lib.Reports;

namespace ServerManager.Lib.Reports.LogMonitors.ObjectAccess
{
    public class ObjectAccessReportActionData : ReportActionData
    {
        //
        // ----------------------------------------
        //  Properties
        // ----------------------------------------
        //
        public ObjectAccessReportCfg ObjectAccessReportCfg;
        
        /// <summary>
        /// Result rows; may stay null, in which case Message and the CSV export produce only their
        /// headers and footer.
        /// </summary>
        public ObjectAccessEntry[] Entries;

        //
        // ----------------------------------------
        //  Methods
        // ----------------------------------------
        //
        public ObjectAccessReportActionData(ObjectAccessReportCfg cfg) :
            base(cfg.ReportCfg, ReportStates.Idle)
        {
            // The base call has already read cfg.ReportCfg, so a null cfg throws before this line,
            // and the report always starts in the Idle state.
            ObjectAccessReportCfg = cfg;
        }

        public override string HostsString
        {
            get { return ObjectAccessReportCfg.HostArrayToString(); }
        }

        public override string HtmlHostsString
        {
            get { return ObjectAccessReportCfg.HostArrayToHtmlString(); }
        }

        public override string Message
        {
            get
            {
                // The text is rebuilt on every read of the property, so it reflects the current
                // Entries and the current time.
                StringBuilder buf = new StringBuilder();

                buf.AppendLine("EvriVio Server Manager - " + ObjectAccessDefinition.NAME);
                // The time stamp is DateTime.Now at the moment of the read, formatted with the
                // current culture, so two reads can differ.
                buf.AppendLine("Time:       " + DateTime.Now.ToString());
                buf.AppendLine("Report:     " + ObjectAccessReportCfg.ReportCfg.Name);
                buf.AppendLine("Date Range: " + ObjectAccessReportCfg.DateCriteriaCfg.ToString());
                buf.AppendLine("Computers:  " + HostsString);

                buf.AppendLine();

                // A null Entries leaves the message with just the header lines and one blank line.
                if (Entries != null)
                {
                    foreach (ObjectAccessEntry e in Entries)
                    {
                        // Each entry contributes one line from its own ToString, in array order;
                        // no grouping or count setting applies here.
                        buf.AppendLine(e.ToString());
                    }
                }

                return buf.ToString();
            }
        }

        public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            // The writer comes from the Csv helper with the chosen encoding and save options; the
            // using block disposes it even if writing throws.
            using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
            {
                sw.WriteLine("EvriVio Server Manager - " + ObjectAccessDefinition.NAME);
                sw.WriteLine("Time," + DateTime.Now.ToString());
                sw.WriteLine("Report," + ObjectAccessReportCfg.ReportCfg.Name);
                sw.WriteLine("Date Range," + ObjectAccessReportCfg.DateCriteriaCfg.ToString());
                sw.Write("Computers,");
                // Write followed by WriteLine keeps the label and the host list on one CSV row.
                sw.WriteLine(ObjectAccessReportCfg.HostArrayToCsvString());

                sw.WriteLine();

                string line;

                if (Entries != null)
                {
                    // GroupBy values other than the five handled cases write no column header and
                    // no rows, but the trailing blank line and the footer still follow.
                    switch (ObjectAccessReportCfg.GroupBy)
                    {
                        case GroupBy.None:
                            // The column header must match the rows below it. With ShowCount there
                            // are 9 columns (Count plus 8); without it there are 10, because Date
                            // and Time take two columns.
                            if (ObjectAccessReportCfg.ShowCount)
                            {
                                sw.WriteLine("Count,Computer,Type,Description,User,Domain,Object,Process,Accesses");
                            }
                            else
                            {
                                sw.WriteLine("Date,Time,Computer,Type,Description,User,Domain,Object,Process,Accesses");
                            }
                            
                            foreach (ObjectAccessEntry oa in Entries)
                            {
                                CBEventLogEntry el = oa.Entry;

                                if (ObjectAccessReportCfg.ShowCount)
                                {
                                    // The count is written unescaped, straight from the entry.
                                    sw.Write(oa.Count);
                                }
                                else
                                {
                                    // Date and time go in separate columns, using the current
                                    // culture's short date and long time formats, so the text
                                    // varies with the machine's locale.
                                    sw.Write(CsvHelper.Escape(el.DateTime.ToShortDateString()));
                                    sw.Write("," + CsvHelper.Escape(el.DateTime.ToLongTimeString()));
                                }

                                sw.Write("," + CsvHelper.Escape(el.Host));
                                sw.Write("," + CsvHelper.Escape(el.Level.ToString()));
                                sw.Write("," + CsvHelper.Escape(oa.Description));
                                sw.Write("," + CsvHelper.Escape(oa.UserName));
                                sw.Write("," + CsvHelper.Escape(oa.Domain));
                                sw.Write("," + CsvHelper.Escape(oa.ObjectName));
                                sw.Write("," + CsvHelper.Escape(oa.Process));
                                sw.Write("," + CsvHelper.Escape(oa.Accesses));

                                // The row ends with an explicit CR LF, while the grouped cases end
                                // rows with the writer's WriteLine.
                                sw.Write("\r\n");
                            }

                            break;

                        case GroupBy.AccessMask:
                            // LINQ grouping keeps the groups in the order each key first appears,
                            // and keeps the rows in their original order within a group. For
                            // example, rows whose Accesses values are A, B, A produce section A
                            // (rows 1 and 3) followed by section B (row 2). A null key forms a
                            // group of its own.
                            foreach (var g in from i in Entries group i by i.Accesses into g select new { Accesses = g.Key, Entries = g })
                            {
                                // Each section opens with a label row naming its key, then a
                                // column header and the rows.
                                sw.WriteLine(String.Format("Accesses,{0}", CsvHelper.Escape(g.Accesses)));

                                if (ObjectAccessReportCfg.ShowCount)
                                {
                                    // The Accesses column is left out here because the whole
                                    // section shares it, giving 8 columns with Count or 9 with
                                    // Date and Time.
                                    sw.WriteLine("Count,Computer,Type,Description,User,Domain,Object,Process");
                                }
                                else
                                {
                                    sw.WriteLine("Date,Time,Computer,Type,Description,User,Domain,Object,Process");
                                }
                            
                                foreach (ObjectAccessEntry oa in g.Entries)
                                {
                                    CBEventLogEntry el = oa.Entry;

                                    if (ObjectAccessReportCfg.ShowCount)
                                    {
                                        sw.Write(oa.Count);
                                    }
                                    else
                                    {
                                        sw.Write(CsvHelper.Escape(el.DateTime.ToShortDateString()));
                                        sw.Write("," + CsvHelper.Escape(el.DateTime.ToLongTimeString()));
                                    }

                                    sw.Write("," + CsvHelper.Escape(el.Host));
                                    sw.Write("," + CsvHelper.Escape(el.Level.ToString()));
                                    sw.Write("," + CsvHelper.Escape(oa.Description));
                                    sw.Write("," + CsvHelper.Escape(oa.UserName));
                                    sw.Write("," + CsvHelper.Escape(oa.Domain));
                                    sw.Write("," + CsvHelper.Escape(oa.ObjectName));
                                    sw.Write("," + CsvHelper.Escape(oa.Process));

                                    // Row order here must match the header above: Accesses is the
                                    // only field skipped.
                                    sw.WriteLine();
                                }

                                // A blank line separates each section from the next.
                                sw.WriteLine();
                            }

                            break;

                        case GroupBy.Object:
                            // Same section layout as the Accesses grouping, keyed by ObjectName in
                            // order of first appearance.
                            foreach (var g in from i in Entries group i by i.ObjectName into g select new { ObjectName = g.Key, Entries = g })
                            {
                                sw.WriteLine(String.Format("Object,{0}", CsvHelper.Escape(g.ObjectName)));

                                if (ObjectAccessReportCfg.ShowCount)
                                {
                                    // The Object column is omitted because the section label
                                    // already carries it.
                                    sw.WriteLine("Count,Computer,Type,Description,User,Domain,Process,Accesses");
                                }
                                else
                                {
                                    sw.WriteLine("Date,Time,Computer,Type,Description,User,Domain,Process,Accesses");
                                }
                            
                                foreach (ObjectAccessEntry oa in g.Entries)
                                {
                                    CBEventLogEntry el = oa.Entry;

                                    if (ObjectAccessReportCfg.ShowCount)
                                    {
                                        sw.Write(oa.Count);
                                    }
                                    else
                                    {
                                        sw.Write(CsvHelper.Escape(el.DateTime.ToShortDateString()));
                                        sw.Write("," + CsvHelper.Escape(el.DateTime.ToLongTimeString()));
                                    }

                                    sw.Write("," + CsvHelper.Escape(el.Host));
                                    sw.Write("," + CsvHelper.Escape(el.Level.ToString()));
                                    sw.Write("," + CsvHelper.Escape(oa.Description));
                                    sw.Write("," + CsvHelper.Escape(oa.UserName));
                                    sw.Write("," + CsvHelper.Escape(oa.Domain));
                                    sw.Write("," + CsvHelper.Escape(oa.Process));
                                    // Accesses moves to the last column in place of Object,
                                    // matching the header order.
                                    sw.Write("," + CsvHelper.Escape(oa.Accesses));

                                    sw.WriteLine();
                                }

                                sw.WriteLine();
                            }

                            break;

                        case GroupBy.Process:
                            // Same section layout, keyed by Process; the Process column is dropped
                            // from the header and the rows.
                            foreach (var g in from i in Entries group i by i.Process into g select new { Process = g.Key, Entries = g })
                            {
                                sw.WriteLine(String.Format("Process,{0}", CsvHelper.Escape(g.Process)));

                                if (ObjectAccessReportCfg.ShowCount)
                                {
                                    sw.WriteLine("Count,Computer,Type,Description,User,Domain,Object,Accesses");
                                }
                                else
                                {
                                    sw.WriteLine("Date,Time,Computer,Type,Description,User,Domain,Object,Accesses");
                                }
                            
                                foreach (ObjectAccessEntry oa in g.Entries)
                                {
                                    CBEventLogEntry el = oa.Entry;

                                    if (ObjectAccessReportCfg.ShowCount)
                                    {
                                        sw.Write(oa.Count);
                                    }
                                    else
                                    {
                                        sw.Write(CsvHelper.Escape(el.DateTime.ToShortDateString()));
                                        sw.Write("," + CsvHelper.Escape(el.DateTime.ToLongTimeString()));
                                    }

                                    sw.Write("," + CsvHelper.Escape(el.Host));
                                    sw.Write("," + CsvHelper.Escape(el.Level.ToString()));
                                    sw.Write("," + CsvHelper.Escape(oa.Description));
                                    sw.Write("," + CsvHelper.Escape(oa.UserName));
                                    sw.Write("," + CsvHelper.Escape(oa.Domain));
                                    sw.Write("," + CsvHelper.Escape(oa.ObjectName));
                                    sw.Write("," + CsvHelper.Escape(oa.Accesses));
                                    
                                    sw.WriteLine();
                                }

                                sw.WriteLine();
                            }

                            break;

                        case GroupBy.UserName:
                            // Same section layout, keyed by UserName; the label row says User, and
                            // the User column is dropped.
                            foreach (var g in from i in Entries group i by i.UserName into g select new { UserName = g.Key, Entries = g })
                            {
                                sw.WriteLine(String.Format("User,{0}", CsvHelper.Escape(g.UserName)));

                                if (ObjectAccessReportCfg.ShowCount)
                                {
                                    // Domain still appears, since only the user name is shared
                                    // within a section.
                                    sw.WriteLine("Count,Computer,Type,Description,Domain,Object,Process,Accesses");
                                }
                                else
                                {
                                    sw.WriteLine("Date,Time,Computer,Type,Description,Domain,Object,Process,Accesses");
                                }
                            
                                foreach (ObjectAccessEntry oa in g.Entries)
                                {
                                    CBEventLogEntry el = oa.Entry;

                                    if (ObjectAccessReportCfg.ShowCount)
                                    {
                                        sw.Write(oa.Count);
                                    }
                                    else
                                    {
                                        sw.Write(CsvHelper.Escape(el.DateTime.ToShortDateString()));
                                        sw.Write("," + CsvHelper.Escape(el.DateTime.ToLongTimeString()));
                                    }

                                    sw.Write("," + CsvHelper.Escape(el.Host));
                                    sw.Write("," + CsvHelper.Escape(el.Level.ToString()));
                                    sw.Write("," + CsvHelper.Escape(oa.Description));
                                    sw.Write("," + CsvHelper.Escape(oa.Domain));
                                    sw.Write("," + CsvHelper.Escape(oa.ObjectName));
                                    sw.Write("," + CsvHelper.Escape(oa.Process));
                                    sw.Write("," + CsvHelper.Escape(oa.Accesses));
                                    
                                    sw.WriteLine();
                                }

                                sw.WriteLine();
                            }

                            break;
                    }

                    // This closing blank line is written only when Entries is not null.
                    sw.WriteLine();
                }

                // The footer is written in every case, including when Entries is null, and records
                // the machine name of the process doing the export.
                line = "This report was automatically generated by EvriVio Server Manager.\r\n" +
                    "Installation location: " + Environment.MachineName;
                sw.WriteLine(line);
            }
        }

        public override void Export(Html html)
        {
            // The HTML layout is decided entirely by the Html exporter, which receives this whole
            // object.
            html.Export(this);
        }

        //
        // ----------------------------------------
        //  Methods
        // ----------------------------------------
        //        
        public override string ReplaceTags(string buf)
        {
            // A new parser is built over the given text on each call, and it fills the tags from
            // this object's properties, so the result depends on the current Entries and settings.
            TextMessageParser p = new TextMessageParser(buf);
            return p.ReplaceTags(this);
        }
    }
}
