/*
 * Configures and runs the largest files report, reading files through the Delimon.Win32.IO types.
 * _Execute walks every configured directory while impersonating the owning host. It feeds each
 * file into one shared sorted list that keeps only the Max largest entries across all directories.
 * The remaining entries are returned ordered by length, largest first, then by full name. Execute
 * runs the scan quietly and fires each completion action with the result, while ExecuteFromUI
 * reports progress and returns the list. Max is the only setting beyond the base class and is
 * persisted after a version byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Delimon.Win32.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Security;

namespace ServerManager.Lib.Reports.DiskMonitors.LargestFiles
{
  [Serializable]
  public class LargestFilesReportCfg : BaseDirectoriesReportCfg
  {
    private UInt32 max;
    /// <summary>
    /// Keyed by size on disk in ascending order, so index 0 holds the smallest kept file. It is not
    /// serialized and is cleared at the start of each run.
    /// </summary>
    [NonSerialized]
    private SortedList<ulong, LargestFilesReportItem> records = new SortedList<ulong, LargestFilesReportItem>();
    private bool logVerbose;

    private const byte VERSION_1 = 0x01;

    public LargestFilesReportCfg(ReportCfg reportCfg)
      : base(reportCfg)
    {
      SetDefaultValues();
      isNew = true;
      isDirty = true;
    }

    public LargestFilesReportCfg(ReportCfg reportCfg, LargestFilesReportCfg cfg)
      : base(reportCfg, cfg)
    {
      max = cfg.Max;
    }

    public LargestFilesReportCfg(ReportCfg reportCfg, System.IO.BinaryReader br)
      : base(reportCfg, br)
    {
      Byte version = br.ReadByte();

      if( version > VERSION_1 || version == 0)
      {
        throw new Exception("LargestFilesReportCfg: Invalid version");
      }

      max = br.ReadUInt32();
    }

    public override ReportTypes Type
    {
      get
      {
        return ReportTypes.LargestFiles;
      }
    }

    public override IReportDefinition Definition
    {
      get
      {
        return new LargestFilesDefinition();
      }
    }

    /// <summary>
    /// Setting the same value leaves isDirty untouched; only a change marks the config for saving.
    /// </summary>
    public UInt32 Max
    {
      get
      {
        return max;
      }
      set
      {
        if( max != value)
        {
          max = value;
          isDirty = true;
        }
      }
    }

    /// <summary>
    /// Writes the base settings, then the version byte, then max, which is the order the
    /// BinaryReader constructor reads them back. Saving clears isNew and isDirty.
    /// </summary>
    public override void SerializeOut(System.IO.BinaryWriter bw)
    {
      base.SerializeOut(bw);

      bw.Write(VERSION_1);
      bw.Write(max);

      isNew = false;
      isDirty = false;
    }

    public override void SetDefaultValues()
    {
      base.SetDefaultValues();

      // A new report keeps the 100 largest files unless this is changed.
      max = 100;
    }

    public override ReportResult Execute()
    {
      ReportResult rr = new ReportResult();

      try
      {
        logVerbose = false;

        LargestFilesReportActionData batd = new LargestFilesReportActionData(this);
        batd.Items = _Execute();

        foreach (uint id in reportCfg.CompleteActionIdsCfg.Ids)
        {
          if (signalStop)
          {
            throw new Exception(CANCELED_MSG);
          }

          try
          {
            batd.ActionId = id;
            ActionCfg tsk = reportCfg.Dats.ActionsDat.GetItem(id);

            if (tsk != null)
            {
              tsk.Execute(batd, reportCfg.Dats.CommonHtmlTemplatesDat.LargestFilesReport.FullPath, this);
            }
          }
          catch (Exception e)
          {
            Status(Priority.Error, string.Format("Unable to fire action.  Error: {0}", e.Message));
          }
        }
      }
      catch (Exception e)
      {
        rr.Exception = e;
      }

      return rr;
    }

    public List<LargestFilesReportItem> ExecuteFromUI()
    {
      logVerbose = true;

      return _Execute();
    }

    public List<string> ColumnHeaders
    {
      get
      {
        return new List<string>() { "File", "Size", "Date Modified" };
      }
    }

    private List<LargestFilesReportItem> _Execute()
    {
      // records spans all configured directories of one run, so the Max limit applies to their
      // combined total.
      signalStop = false;
      records.Clear();
      ConfiguredDirectories.Clear();

      foreach (string dir in directoriesCfg.GetConfiguredDirectories())
      {
        if (signalStop)
        {
          throw new Exception(CANCELED_MSG);
        }

        ConfiguredDirectories.Add(dir);

        ServerManager.Lib.IO.Share share = new ServerManager.Lib.IO.Share(dir);
        MyDriveInfo drive = new MyDriveInfo(share);

        if (calculateSizeOnDisk)
        {
          if (logVerbose)
          {
            Status(Priority.Info, string.Format("Retreiving disk block size.  Share: {0}", dir));
          }

          drive.ScanBlockSize(Dats);
        }

        using (Impersonation imp = new Impersonation(reportCfg.Dats.HostsDat.GetItem(share.Server)))
        {
          Recurse(new DirectoryInfo(dir), true, drive.BlockSize);
        }
      }

      // The final order uses each file's Length, not the size-on-disk key, with FullName breaking
      // ties.
      return records.Values.OrderByDescending(i => i.FileInfo.Length).ThenBy(i => i.FileInfo.FullName).ToList();
    }

    private void Recurse(DirectoryInfo di, bool isHead, ulong blockSize)
    {
      if (signalStop)
      {
        throw new Exception(CANCELED_MSG);
      }

      // Links below the configured directory are not followed; the configured directory itself is
      // always scanned.
      if (!isHead && (di.Attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint)
      {
        return;
      }

      FileInfo[] fis;

      try
      {
        if (logVerbose)
        {
          Status(Priority.Info, di.FullName);
        }

        fis = di.GetFiles();

        foreach (FileInfo fi in fis)
        {
          if (signalStop)
          {
            throw new Exception(CANCELED_MSG);
          }

          try
          {
            if (!fi.Exists)
            {
              continue;
            }

            // Equal sizes can't share a key, so a taken key is lowered by one until a free one is
            // found. For example, two files with a size on disk of 4096 get keys 4096 and 4095. A
            // collision at key 0 drops the file.
            ulong sizeOnDisk = fi.GetSizeOnDisk(blockSize);
            ulong key = sizeOnDisk;
            bool add = true;

            while (add)
            {
              try
              {
                records.Add(key, new LargestFilesReportItem(fi, sizeOnDisk));
                break;
              }
              catch (ArgumentException)
              {
                if (key == 0)
                {
                  break;
                }

                // already exists
                if (key > 0)
                {
                  key--;
                }
              }
            }

            // Once the list holds more than max entries, the smallest is dropped. With max 100,
            // adding the 101st file removes the entry at index 0. With max 0, every file is
            // removed right after it is added.
            if (records.Count > max)
            {
              records.RemoveAt(0);
            }
          }
          catch (Exception e)
          {
            Status(Priority.Notice, string.Format("Unable to calculate size.  Filename: {0}\\{1}  Error: {2}",
              di.FullName, fi.Name, e.Message));
          }
        }

        foreach (DirectoryInfo d in di.GetDirectories())
        {
          if (signalStop)
          {
            throw new Exception(CANCELED_MSG);
          }

          try
          {
            if (!d.Exists)
            {
              continue;
            }

            Recurse(d, false, blockSize);
          }
          catch (Exception e)
          {
            // Subdirectory errors are logged and the walk moves on, unless a stop was requested.
            if (signalStop) throw;
            Status(Priority.Notice, string.Format("Unable to calculate size.  Directory: {0}\\{1}  Error: {2}",
              di.FullName, d.Name, e.Message));
          }
        }
      }
      catch (Exception e)
      {
        // A configured directory that can't be read fails the report (missing ones are left out
        // beforehand only with "Ignore directory not found errors"), so its error actions fire.
        // A cancel is passed up from every level, so a stopped scan never returns as complete.
        if (isHead || signalStop) throw;
        Status(Priority.Notice, string.Format("Unable to calculate size.  Directory: {0}  Error: {1}",
          di.FullName, e.Message));
      }
    }
  }
}
