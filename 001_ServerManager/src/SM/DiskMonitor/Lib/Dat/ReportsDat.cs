using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using SM.Cfg;
using SM.DiskMonitor.Lib.Reports;
using SM.DiskMonitor.Lib.Reports.Disks;
using SM.DiskMonitor.Lib.Reports.Dirs;
using SM.DiskMonitor.Lib.Reports.DuplicateFiles;
using SM.DiskMonitor.Lib.Reports.FileAccess;
using SM.Dat;
using SM.IO;

namespace SM.DiskMonitor.Lib.Dat
{
  //=============================================================================
  /// <summary>
  /// ReportsDat stores all local report configurations.
  /// </summary>
  public class ReportsDat : BaseDat
  {
    #region Protected Fields
    protected static ReportsDat instance;
    protected static object synchObject = new object();
    #endregion Protected Fields

    #region Private Fields
    private static Dictionary<uint,BaseReportCfg> items = new Dictionary<uint,BaseReportCfg>();
    // file type:
    private static string FILE_TYPE = "271BA2E05CEE4574BD6FF7AF91D79AA1";
    // disk monitor version 12.0 (first full version of SOM)
    public static byte VERSION_1 = 1;
    #endregion Private Fields

    #region Public Methods
    //-------------------------------------------------------------------------
    public static void Initialize(LegacyApplication legacyApplication)
    {
      lock (synchObject)
      {
        instance = new ReportsDat(legacyApplication);
      }
    }
    /// <summary>
    /// Private constructor.
    /// </summary>
    private ReportsDat(LegacyApplication legacyApplication) : base("reports.dat", legacyApplication) { }
    #endregion Public Methods

    #region Public Properties
    /// <summary>
    /// Report Dat Singleton
    /// </summary>
    public static ReportsDat Instance
    {
      get { return instance; }
    }
    #endregion Public Properties

    #region Protected Properties
    /// <summary>
    /// Version of this Dat.
    /// </summary>
    protected override byte Version
    {
      get { return VERSION_1; }
    }
    /// <summary>
    /// File type of this Dat.
    /// </summary>
    protected override string FileType
    {
      get { return FILE_TYPE; }
    }
    #endregion Protected Properties

    #region Protected Methods
    /// <summary>
    /// Synchronize:
    /// </summary>  
    protected override void Synchronize()
    {
      lock (synchObject)
      {
        SerializeIn();
      }
    }
    #endregion Protected Methods

    //-------------------------------------------------------------------------
    #region Public Static Members
    public static bool IsNew { get { return instance._IsNew; } }   
    /// <summary>
    /// Return the list of report cfg.
    /// </summary>
    public static List<BaseReportCfg> Items
    {
      get 
      {
        lock (synchObject)
        {
          // Sorted by report name; a new list is built inside the lock, so callers can enumerate
          // it after the lock has been released.
          return 
          (from i in items orderby i.Value.Name select i.Value).ToList();
        }
      }
    }
    #endregion Public Static Members

    //-------------------------------------------------------------------------
    #region Persistent Storage
    //     file type                                   version
    //     ----|----|----|----|----|----|----|----|----|----
    // char[32]                                           BYTE
    #region VERSION_1
    // rpt length (excluding length)                      DWORD
    // 
    // REPEAT                                              INT
    // uint id                                              DWORD 
    // FileType                                           BYTE
    // byte version                                       BYTE
    //   IF (FileType == Disk)                            BYTE
    //   IF (FileType == Directory)                       BYTE
    //   IF (FileType == FileAccess)                      BYTE
    //   IF (FileType == Duplicate)                       BYTE
    //   switch (FileType)
    //   {
    //     case Disk:
    //       DiskSummaryReportCfg(br, version);
    //       break;
    //   }
    #endregion VERSION_1
    protected override void SerializeIn()
    {
      try
      {
        base.BeginReadTransaction();
        // Only version 1 of the file is accepted. The header version is checked before the file
        // type.
        if (this.version != VERSION_1)
          throw new Exception("ReportsDat: Invalid version");
        else
        {
          if (fileType != FILE_TYPE)
            throw new Exception("ReportsDat: Invalid file type.");
          // ok, let's read it in:
          items.Clear();
          int cnt = br.ReadInt32();
          for (int ix = 0; ix < cnt; ix++)
          {
            uint id = br.ReadUInt32();
            // Each entry is an id, then a report type byte, then a version byte, then the report's
            // own data.
            ReportTypes type = (ReportTypes) br.ReadByte();
            byte version = br.ReadByte();
            BaseReportCfg report = ReportFactory.CreateCfgInstance(id, type, version, br);
            // add the cfg
            items.Add(id, report);
          }
        }
      }
      finally
      {
        // Always releases the read transaction, even when validation or reading throws.
        base.ReleaseReadTransaction();
      }
    }
    #endregion Persistent Storage
  }
}
