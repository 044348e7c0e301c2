/*
 * Holds one extension's totals within a directory: the extension, its summed Size and FileCount.
 * It shows them as text, a table row or a CSV line, and sorts by extension.
 */
using System.Drawing;
using ServerManager.Lib.Export;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;
using CsvHelper = ServerManager.Lib.Export.CsvHelper;

namespace ServerManager.Lib.Reports.DiskMonitors.FileExtension
{
  public class FileExtensionListItem : System.IComparable
  {
    /// <summary>
    /// Stored lowercased by the constructor, so ".TXT" and ".txt" compare equal in CompareTo.
    /// </summary>
    public string Extension;
    public ulong Size;
    public ulong FileCount;

    public FileExtensionListItem(string extension)
    {
      this.Extension = extension.ToLower();
    }

    public string SizeString
    {
      get
      {
        return BinarySize.Format(Size);
      }
    }

    public Icon Icon
    {
      get
      {
        return IconHandler.IconFromExtension(Extension, IconSize.Small);
      }
    }

    /// <summary>
    /// A null or non-extension argument compares as greater; otherwise ordering is by the
    /// lowercased extension text.
    /// </summary>
    public int CompareTo(object obj)
    {
      FileExtensionListItem oth = obj as FileExtensionListItem;

      if( this == oth)
      {
        return 0;
      }

      if( oth == null)
      {
        return -1;
      }

      return string.Compare(Extension, oth.Extension);
    }

    public override string ToString()
    {
      AsciiTable tbl = new AsciiTable();

      tbl.AddColumn("Attribute", Alignment.LEFT);
      tbl.AddColumn("Value", Alignment.LEFT);
      tbl.ShowHeader = false;
      tbl.ShowBoarders = false;

      tbl.AddRow(new string[] { "Extension:", Extension });
      tbl.AddRow(new string[] { "Size:", SizeString });
      tbl.AddRow(new string[] { "File Count:", FileCount.ToString() });

      return tbl.Generate();
    }

    /// <summary>
    /// Appends one row to a table from CreateAsciiTable, in its Extension, Size, File Count column
    /// order.
    /// </summary>
    public void ToString(AsciiTable tbl)
    {
      tbl.AddRow(new string[] { Extension, SizeString, FileCount.ToString() });
    }

    /// <summary>
    /// Writes the formatted size from BinarySize, not the byte count, in the same Extension, Size,
    /// File Count order as the cfg's ColumnHeaders.
    /// </summary>
    public string ToCsv()
    {
      return string.Format("{0},{1},{2}", CsvHelper.Escape(Extension), SizeString, FileCount.ToString());
    }

    public static AsciiTable CreateAsciiTable()
    {
      AsciiTable tbl = new AsciiTable();

      tbl.AddColumn("Extension");
      tbl.AddColumn("Size", Alignment.RIGHT);
      tbl.AddColumn("File Count", Alignment.RIGHT);

      return tbl;
    }
  }
}
