/*
 * Configures a sorted-files report whose only own setting is Max, an unsigned limit defaulting to
 * 100, plus a default set of eight result columns. It extends the directory-item base. After the
 * base data it appends a versioned block holding Max, copies Max after the base copy and adds Max
 * to the base equality check.
 */
using System;
using System.IO;
using XPlatformShared;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
  [Serializable]
  public class SortedFilesReportModel : BaseDirectorySystemReportModel<DirectoryItemModel>
  {
    private const byte VERSION_0 = 0;

    private const int DEFAULT_MAX = 100;

    /// <summary>
    /// Stays 0 when built by the parameterless constructor; the ReportModel constructor sets
    /// DEFAULT_MAX and SerializeIn reads it back.
    /// </summary>
    private uint max;

    public override ReportTypes Type { get { return ReportTypes.SortedFiles; } }
    public override string DefaultName { get { return Resources.REPORT_NAME_SORTED_FILES; } }
    public override string Description { get { return Resources.REPORT_NAME_SORTED_FILES_DESC; } }
    public override string HelpTopic { get { return "Report Sorted Files"; } }

    /// <summary>
    /// Shares its first seven columns with the duplicate-files defaults and puts the EXTENTION
    /// column in eighth place instead of the hash columns; a new array is built on each call.
    /// </summary>
    public static ColumnModel[] GetDefaultColumns()
    {
      return new ColumnModel[]
      {
        new ColumnModel("HOST", DataTableDataTypes.STRING, true),  // 0
        new ColumnModel("FILENAME", DataTableDataTypes.STRING, true),  // 1
        new ColumnModel("DIRECTORY", DataTableDataTypes.STRING, true),  // 2
        new ColumnModel("SIZE", DataTableDataTypes.QUANTITY, true),  // 3
        new ColumnModel("CREATED", DataTableDataTypes.DATETIME, true),  // 4
        new ColumnModel("MODIFIED", DataTableDataTypes.DATETIME, true),  // 5
        new ColumnModel("ACCESSED", DataTableDataTypes.DATETIME, true),  // 6
        new ColumnModel("EXTENTION", DataTableDataTypes.STRING, true),  // 7
      };
    }

    public SortedFilesReportModel()
    {
    }

    public SortedFilesReportModel(ReportModel reportModel)
      : base(reportModel)
    {
      max = DEFAULT_MAX;

      ColumnsModel.Columns = new ListModel<ColumnModel>(GetDefaultColumns());
    }

    public SortedFilesReportModel(ReportModel parent, BinaryReader br)
      : base(parent, br)
    {
    }

    public SortedFilesReportModel(ReportModel parent, SortedFilesReportModel model)
      : base(parent)
    {
      Copy(model);
    }

    public override void Copy(BaseModel baseModel)
    {
      base.Copy(baseModel);

      SortedFilesReportModel drwiModel = baseModel as SortedFilesReportModel;
      if (drwiModel != null)
      {
        max = drwiModel.max;
      }
    }

    public override string DisplayType { get { return DefaultName; } }

    public uint Max
    {
      get { return max; }
      // Any uint is accepted, including 0; the report becomes dirty only on a real change.
      set
      {
        if (max == value)
          return;

        max = value;
        isDirty = true;
      }
    }

    public override void SerializeIn(BinaryReader br)
    {
      base.SerializeIn(br);

      // After the base block, reads the version byte and then the four-byte Max written by
      // SerializeOut.
      byte version = br.ReadByte();

      switch (version)
      {
        case VERSION_0:
          {
            max = br.ReadUInt32();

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
      bw.Write(VERSION_0);

      bw.Write(max);
    }

    public override bool Equals(object obj)
    {
      SortedFilesReportModel that = obj as SortedFilesReportModel;
      // The type test runs before base.Equals, so another report type returns false without
      // comparing items.
      return
        that != null
        && base.Equals(that)
        && this.max == that.max;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
