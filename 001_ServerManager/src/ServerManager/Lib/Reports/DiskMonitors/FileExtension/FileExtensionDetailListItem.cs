/*
 * Pairs one scanned file with the directory report item it was found in, for the per-extension
 * detail view. It renders that pair as a sort key, a text block, a CSV row or a row of a shared
 * text table.
 */
using System.Drawing;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;
using CsvHelper = ServerManager.Lib.Export.CsvHelper;

namespace ServerManager.Lib.Reports.DiskMonitors.FileExtension
{
  public class FileExtensionDetailListItem : System.IComparable
  {
    public FileExtensionReportItem di;
    public FileExtensionFileInfo fi;

    private const string PATH = "Path";
    private const string FILENAME = "Filename";
    private const string SIZE = "Size";

    public FileExtensionDetailListItem(FileExtensionReportItem di, FileExtensionFileInfo fi)
    {
      this.di = di;
      this.fi = fi;
    }

    public Icon Icon
    {
      get
      {
        return IconHandler.IconFromExtension(fi.extension, IconSize.Small);
      }
    }

    /// <summary>
    /// Orders by directory name, then file name, then file length, so detail rows group by folder.
    /// </summary>
    public int CompareTo( object obj)
    {
      FileExtensionDetailListItem oth = obj as FileExtensionDetailListItem;

      if( this == oth)
      {
        return 0;
      }

      // A null or non-detail argument compares as greater, so this item is placed before it.
      if( oth == null)
      {
        return -1;
      }

      int comp = string.Compare(di.Name, oth.di.Name);

      if( comp != 0)
      {
        return comp;
      }

      comp = string.Compare(fi.fileName, oth.fi.fileName);

      if( comp != 0)
      {
        return comp;
      }

      return (int)(fi.length - oth.fi.length);
    }

    /// <summary>
    /// Columns follow ColumnHeaders: the full directory path, the file name, and the raw byte
    /// length rather than the formatted size shown in text output.
    /// </summary>
    public string ToCsv()
    {
      return string.Format("{0},{1},{2}", CsvHelper.Escape(di.FullPath), CsvHelper.Escape(fi.fileName), CsvHelper.Escape(fi.length.ToString()));
    }

    public override string ToString()
    {
      AsciiTable tbl = new AsciiTable();

      tbl.AddColumn("Attribute", Alignment.LEFT);
      tbl.AddColumn("Value", Alignment.LEFT);
      tbl.ShowHeader = false;
      tbl.ShowBoarders = false;

      tbl.AddRow(new string[] { "Path:", di.FullPath });
      tbl.AddRow(new string[] { "Filename:", fi.fileName });
      tbl.AddRow(new string[] { "Size:", fi.SizeString });

      return tbl.Generate();
    }

    /// <summary>
    /// Appends one row to a table from CreateAsciiTable. The three values must stay in the same
    /// order as its Path, Filename and Size columns.
    /// </summary>
    public void ToString(AsciiTable tbl)
    {
      tbl.AddRow(new string[] { di.FullPath, fi.fileName, fi.SizeString });
    }

    public static System.Collections.Generic.List<string> ColumnHeaders
    {
      get
      {
        return new System.Collections.Generic.List<string>() { PATH, FILENAME, SIZE };
      }
    }

    public static AsciiTable CreateAsciiTable()
    {
      AsciiTable tbl = new AsciiTable();

      tbl.AddColumn(PATH);
      tbl.AddColumn(FILENAME, Alignment.RIGHT);
      tbl.AddColumn(SIZE, Alignment.RIGHT);

      return tbl;
    }
  }
}
