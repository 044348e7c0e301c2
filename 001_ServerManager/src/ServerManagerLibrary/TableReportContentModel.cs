/*
 * Holds the result tables of a table report and writes them as a version byte, an Int32 table
 * count and each table in turn.
 */
using System.Collections.Generic;
using System.IO;
using XPlatformShared;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
  public class TableReportContentModel : BaseModel
  {
    private const byte VERSION_1 = 1;

    public List<DataTableEx> DataTables { get; private set; } = new List<DataTableEx>();

    public TableReportContentModel()
    {
    }

    /// <summary>
    /// True when there are no tables or every table has zero rows; one row in any table makes it
    /// false.
    /// </summary>
    public bool IsEmpty
    {
      get
      {
        foreach (DataTableEx dataTable in DataTables)
        {
          if (dataTable.Rows.Count > 0)
            return false;
        }

        return true;
      }
    }

    public override void SerializeIn(BinaryReader br)
    {
      base.SerializeIn(br);

      int version = br.ReadByte();
      switch (version)
      {
        case VERSION_1:
          {
            // Replaces the list rather than appending, so reading into a used instance drops its
            // old tables.
            DataTables = new List<DataTableEx>();

            int count = br.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
              DataTables.Add(new DataTableEx(br));
            }

            break;
          }

        default:
          {
            throw new VersionException(this, version);
          }
      }
    }

    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);

      // VERSION_1 is a byte, so exactly one byte is written, matching the ReadByte in SerializeIn.
      bw.Write(VERSION_1);
      bw.Write(DataTables.Count);
      foreach (DataTableEx dataTable in DataTables)
        dataTable.SerializeOut(bw);
    }
  }
}
