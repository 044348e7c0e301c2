/*
 * Carries file extension results to configured actions and renders them as a text message or CSV.
 * It holds three optional views: the whole report in Items, one directory's extension totals in
 * ListItems with FullPath, and one extension's files in DetailListItems with Extension. Message
 * and the CSV Export each write a header, then a section for every view that is not null, in that
 * order, so a caller sets only the view it wants shown. HTML output and tag replacement are handed
 * to Html and TextMessageParser.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Reports.DiskMonitors.FileExtension
{
  public class FileExtensionReportActionData : BaseDirectoriesReportActionData
  {
    /// <summary>
    /// Source of the report name and the configured directory list written into every header.
    /// </summary>
    public FileExtensionReportCfg FileExtensionReportCfg;
    public List<FileExtensionReportItem> Items;

    /* individual dir */

    public string FullPath;
    /// <summary>
    /// Set together with FullPath when a single directory is reported; PathsString then returns
    /// FullPath.
    /// </summary>
    public List<FileExtensionListItem> ListItems;

    /* individual extension */

    public string Extension;
    /// <summary>
    /// Set together with Extension when the files of one extension are reported.
    /// </summary>
    public List<FileExtensionDetailListItem> DetailListItems;

    public FileExtensionReportActionData(FileExtensionReportCfg cfg)
      : base(cfg)
    {
      this.FileExtensionReportCfg = cfg;
    }

    public override string Message
    {
      get
      {
        StringBuilder msg = new StringBuilder();

        msg.AppendLine("EvriVio Server Manager - File Extension");
        // The time shown is the moment Message is read, not when the scan ran.
        msg.AppendLine("Time:      " + DateTime.Now);
        msg.AppendLine("Report:    " + FileExtensionReportCfg.ReportCfg.Name);

        if( Items != null)
        {
          msg.AppendLine("Directories:");

          foreach( string dir in FileExtensionReportCfg.DirectoriesCfg.Directories)
          {
            msg.AppendLine("  " + dir);
          }

          msg.AppendLine();

          foreach( FileExtensionReportItem dirItem in Items)
          {
            // A directory whose Extensions table is null is left out entirely, including its name.
            if( dirItem.Extensions != null)
            {
              msg.AppendLine(dirItem.Name);

              AsciiTable tbl = FileExtensionListItem.CreateAsciiTable();

              foreach (FileExtensionListItem item in dirItem.Extensions.Values)
              {
                item.ToString(tbl);
              }

              msg.AppendLine(tbl.Generate());
            }
          }
        }

        if( ListItems != null)
        {
          msg.AppendLine("Directory: " + FullPath);
          msg.AppendLine();

          AsciiTable tbl = FileExtensionListItem.CreateAsciiTable();

          foreach( FileExtensionListItem item in ListItems)
          {
            item.ToString(tbl);
          }

          msg.AppendLine(tbl.Generate());
        }

        if( DetailListItems != null)
        {
          msg.AppendLine("Extension: " + Extension);
          msg.AppendLine();

          AsciiTable tbl = FileExtensionDetailListItem.CreateAsciiTable();

          foreach( FileExtensionDetailListItem item in DetailListItems)
          {
            item.ToString(tbl);
          }

          msg.AppendLine(tbl.Generate());
        }

        return msg.ToString();
      }
    }

    public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
    {
      using( System.IO.StreamWriter writer = csv.GetStreamWriter(unicode, saveOptions))
      {
        // The writer may append to an existing file; a blank line then separates this report from
        // the earlier content.
        if( writer.BaseStream.Length > 0)
        {
          writer.WriteLine();
        }

        writer.WriteLine("EvriVio Server Manager - File Extension");
        writer.WriteLine("Time," + DateTime.Now);
        writer.WriteLine("Report," + FileExtensionReportCfg.ReportCfg.Name);

        if( Items != null)
        {
          writer.Write("Directories,");

          // All configured directories go into one CSV cell, joined by newlines; for example, C:\a
          // and D:\b become "C:\a\nD:\b" before escaping.
          string directories = null;

          foreach( string dir in FileExtensionReportCfg.DirectoriesCfg.Directories)
          {
            if( directories == null)
            {
              directories = dir;
            }
            else
            {
              directories = directories + "\n" + dir;
            }
          }

          writer.WriteLine(CsvHelper.Escape(directories));
          writer.WriteLine();

          foreach( FileExtensionReportItem dirItem in Items)
          {
            if( dirItem.Extensions != null)
            {
              writer.WriteLine(dirItem.Name);
              // Uses the cfg's Extension, Size, File Count headers, which match the column order
              // of FileExtensionListItem.ToCsv.
              writer.WriteLine(string.Join(",", FileExtensionReportCfg.ColumnHeaders.ToArray()));

              foreach (FileExtensionListItem item in dirItem.Extensions.Values)
              {
                writer.WriteLine(item.ToCsv());
              }

              writer.WriteLine();
            }
          }
        }

        if( ListItems != null)
        {
          writer.WriteLine(string.Format("Directory,{0}", CsvHelper.Escape(FullPath)));
          writer.WriteLine();
          writer.WriteLine(string.Join(",", FileExtensionReportCfg.ColumnHeaders.ToArray()));

          foreach( FileExtensionListItem item in ListItems)
          {
            writer.WriteLine(item.ToCsv());
          }
        }

        if( DetailListItems != null)
        {
          writer.WriteLine(string.Format("Extension,{0}", CsvHelper.Escape(Extension)));
          writer.WriteLine();
          writer.WriteLine(string.Join(",", FileExtensionDetailListItem.ColumnHeaders.ToArray()));

          foreach( FileExtensionDetailListItem item in DetailListItems)
          {
            writer.WriteLine(item.ToCsv());
          }
        }
      }
    }

    public override void Export(Html html)
    {
      html.Export(this);
    }

    public override string ReplaceTags(string buf)
    {
      TextMessageParser parser = new TextMessageParser(buf);

      return parser.ReplaceTags(this);
    }

    public override string PathsString
    {
      get
      {
        // Only the single-directory view narrows the paths to FullPath; otherwise the base class's
        // list is used.
        if (ListItems == null)
        {
          return base.PathsString;
        }

        return FullPath;
      }
    }
  }
}
