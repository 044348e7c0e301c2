/*
 * Holds four match flags, for name, size, modified date and contents hash, and a default set of
 * nine result columns for a duplicate-files report. It builds on the directory-item base: Copy,
 * serialisation and Equals each handle the base part first and then these four flags. Its own
 * versioned block follows the base block in the binary format.
 */
using System;
using System.IO;
using XPlatformShared;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
  [Serializable]
  public class DuplicateFilesReportModel : BaseDirectorySystemReportModel<DirectoryItemModel>
  {
    private const byte VERSION_0 = 0;

    private bool matchName;
    private bool matchSize;
    private bool matchModifiedDate;
    private bool matchContentsHash;

    public override ReportTypes Type { get { return ReportTypes.DuplicateFiles; } }
    public override string DefaultName { get { return Resources.REPORT_NAME_DUPLICATE_FILES; } }
    public override string Description { get { return Resources.REPORT_NAME_DUPLICATE_FILES_DESC; } }
    public override string HelpTopic { get { return "Report Duplicate Files"; } }

    /// <summary>
    /// Returns a fresh array on each call. CONTENTS_HASH is the only column built with false as its
    /// third argument; the trailing numbers are column positions.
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
        new ColumnModel("CONTENTS_HASH", DataTableDataTypes.STRING, false),  // 7
        new ColumnModel("HASH", DataTableDataTypes.XML, true),  // 8
      };
    }

    public DuplicateFilesReportModel()
    {
    }

    /// <summary>
    /// A new report matches on name, size and modified date by default, while contents hash stays
    /// false. The parameterless constructor sets no flags and no columns.
    /// </summary>
    public DuplicateFilesReportModel(ReportModel reportModel)
      : base(reportModel)
    {
      matchName = true;
      matchSize = true;
      matchModifiedDate = true;

      // Relies on the base ReportModel constructor having already created ColumnsModel.
      ColumnsModel.Columns = new ListModel<ColumnModel>(GetDefaultColumns());
    }

    public DuplicateFilesReportModel(ReportModel parent, BinaryReader br)
      : base(parent, br)
    {
    }

    public DuplicateFilesReportModel(ReportModel parent, DuplicateFilesReportModel model)
      : base(parent)
    {
      Copy(model);
    }

    public override void Copy(BaseModel baseModel)
    {
      base.Copy(baseModel);

      DuplicateFilesReportModel drwiModel = baseModel as DuplicateFilesReportModel;
      // Flags are copied only from another DuplicateFilesReportModel; base.Copy has already copied
      // the items, the ignore flag and the columns.
      if (drwiModel != null)
      {
        matchName = drwiModel.matchName;
        matchSize = drwiModel.matchSize;
        matchModifiedDate = drwiModel.matchModifiedDate;
        matchContentsHash = drwiModel.matchContentsHash;
      }
    }

    public override string DisplayType { get { return Resources.REPORT_NAME_DUPLICATE_FILES; } }

    /// <summary>
    /// Each of the four setters marks the report dirty only when the value actually changes.
    /// </summary>
    public bool MatchName
    {
      get { return matchName; }
      set
      {
        if (this.matchName == value)
          return;

        this.matchName = value;
        isDirty = true;
      }
    }

    public bool MatchSize
    {
      get { return matchSize; }
      set
      {
        if (this.matchSize == value)
          return;

        this.matchSize = value;
        isDirty = true;
      }
    }

    public bool MatchModifiedDate
    {
      get { return matchModifiedDate; }
      set
      {
        if (this.matchModifiedDate == value)
          return;

        this.matchModifiedDate = value;
        isDirty = true;
      }
    }

    public bool MatchContentsHash
    {
      get { return matchContentsHash; }
      set
      {
        if (this.matchContentsHash == value)
          return;

        this.matchContentsHash = value;
        isDirty = true;
      }
    }

    public override void SerializeIn(BinaryReader br)
    {
      base.SerializeIn(br);

      // This block follows the base class's block, so the base reader must consume exactly what
      // the base writer produced; the four flags are read in the order SerializeOut writes them.
      byte version = br.ReadByte();

      switch (version)
      {
        case VERSION_0:
          {
            matchName = br.ReadBoolean();
            matchSize = br.ReadBoolean();
            matchModifiedDate = br.ReadBoolean();
            matchContentsHash = br.ReadBoolean();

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

      bw.Write(matchName);
      bw.Write(matchSize);
      bw.Write(matchModifiedDate);
      bw.Write(matchContentsHash);
    }

    public override bool Equals(object obj)
    {
      DuplicateFilesReportModel that = obj as DuplicateFilesReportModel;
      // The type test comes first, so base.Equals only runs for another DuplicateFilesReportModel;
      // then the four flags must all match.
      return that != null
          && base.Equals(obj)
          && this.matchName == that.matchName
          && this.matchSize == that.matchSize
          && this.matchModifiedDate == that.matchModifiedDate
          && this.matchContentsHash == that.matchContentsHash;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
