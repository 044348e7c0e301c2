/*
 * Configures and runs the file extension report. _Execute walks each configured directory while
 * impersonating the host that owns its share. It builds a FileExtensionReportItem tree whose
 * per-extension totals are merged upward from subdirectories, and returns the roots sorted by
 * path. Execute runs that scan quietly and then fires each completion action with the results.
 * ExecuteFromUI runs it with per-directory status messages and returns the items directly.
 * Cancellation is checked through signalStop at every directory, file and subdirectory step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServerManager.Lib.Actions;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Security;

namespace ServerManager.Lib.Reports.DiskMonitors.FileExtension
{
  [Serializable]
  public class FileExtensionReportCfg : BaseDirectoriesReportCfg
  {
    /// <summary>
    /// Set by each entry point before scanning. When true, every visited directory and each block
    /// size lookup is reported through Status.
    /// </summary>
    private bool logVerbose;

    private const byte VERSION_1 = 0x01;

    public FileExtensionReportCfg(ReportCfg reportCfg)
      : base(reportCfg)
    {
      SetDefaultValues();
      isNew = true;
      isDirty = true;
    }

    public FileExtensionReportCfg(ReportCfg reportCfg, FileExtensionReportCfg cfg)
      : base(reportCfg, cfg)
    {
    }

    /// <summary>
    /// Reads the base settings first, then one version byte. A version of 0 or above 1 is rejected,
    /// so the stream order must match SerializeOut.
    /// </summary>
    public FileExtensionReportCfg(ReportCfg reportCfg, System.IO.BinaryReader br)
      : base(reportCfg, br)
    {
      Byte version = br.ReadByte();

      if( version > VERSION_1 || version == 0)
      {
        throw new Exception("FileExtensionReportCfg: Invalid version");
      }
    }

    public override ReportTypes Type
    {
      get
      {
        return ReportTypes.FileExtension;
      }
    }

    public override IReportDefinition Definition
    {
      get
      {
        return new FileExtensionDefinition();
      }
    }

    public override void SerializeOut(System.IO.BinaryWriter bw)
    {
      base.SerializeOut(bw);

      bw.Write(VERSION_1);

      isNew = false;
      isDirty = false;
    }

    public override void SetDefaultValues()
    {
      base.SetDefaultValues();
    }

    public override ReportResult Execute()
    {
      ReportResult rr = new ReportResult();

      try
      {
        logVerbose = false;

        FileExtensionReportActionData batd = new FileExtensionReportActionData(this);
        batd.Items = _Execute();

        // Actions run only after the scan has finished. A failing action is logged and the next
        // one still runs. A stop request between actions, a scan error or a cancel ends the run,
        // and the exception is returned in the result.
        foreach( uint id in reportCfg.CompleteActionIdsCfg.Ids)
        {
          if( signalStop)
          {
            throw new Exception(CANCELED_MSG);
          }
          
          try
          {
            batd.ActionId = id;
            ActionCfg tsk = reportCfg.Dats.ActionsDat.GetItem(id);

            if( tsk != null)
            {
              tsk.Execute(batd, reportCfg.Dats.CommonHtmlTemplatesDat.FileExtensionReport.FullPath, this);
            }
          }
          catch( Exception e)
          {
            Status(Priority.Error, string.Format("Unable to fire action.  Error: {0}", e.Message));
          }
        }
      }
      catch( Exception e)
      {
        rr.Exception = e;
      }

      return rr;
    }

    public List<FileExtensionReportItem> ExecuteFromUI()
    {
      logVerbose = true;
      return _Execute();
    }

    public List<string> ColumnHeaders
    {
      get
      {
        return new List<string>(){ "Extension", "Size", "File Count"};
      }
    }

    private List<FileExtensionReportItem> _Execute()
    {
      // Clears any earlier stop request and the previous run's directory list, so each run starts
      // fresh.
      signalStop = false;
      List<FileExtensionReportItem> reports = new List<FileExtensionReportItem>();
      ConfiguredDirectories.Clear();

      foreach( string dir in directoriesCfg.GetConfiguredDirectories())
      {
        if (signalStop)
        {
          throw new Exception(CANCELED_MSG);
        }

        ConfiguredDirectories.Add(dir);

        ServerManager.Lib.IO.Share share = new ServerManager.Lib.IO.Share(dir);
        MyDriveInfo drive = new MyDriveInfo(share);

        // The drive's block size is scanned only when size on disk is wanted; otherwise BlockSize
        // is passed on as MyDriveInfo left it.
        if( calculateSizeOnDisk)
        {
          if( logVerbose)
          {
            Status(Priority.Info, string.Format("Retrieving disk block size.  Share: {0}", dir));
          }
          
          drive.ScanBlockSize(Dats);
        }

        // Credentials come from the hosts entry for the share's server and stay in effect for the
        // whole recursive walk of this directory.
        using (Impersonation imp = new Impersonation(reportCfg.Dats.HostsDat.GetItem(share.Server)))
        {
          DirectoryInfo di = new DirectoryInfo(dir);
          FileExtensionReportItem myDirInfo = new FileExtensionReportItem(null, di);

          Recurse(di, myDirInfo, true, drive.BlockSize);

          reports.Add(myDirInfo);
        }
      }

      return reports.OrderBy(i => i.FullPath).ToList();
    }

    private void Recurse(DirectoryInfo di, FileExtensionReportItem myDirInfo, bool isHead, ulong blockSize)
    {
      if (signalStop)
      {
        throw new Exception(CANCELED_MSG);
      }

      // Reparse points below the configured directory are skipped, so links and junctions are not
      // followed. The configured directory itself is scanned even if it is one.
      if( !isHead && (di.Attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint)
      {
        return;
      }

      if( myDirInfo.Extensions != null)
      {
        myDirInfo.Extensions = null;
      }

      FileInfo[] fis;

      try
      {
        if( logVerbose)
        {
          Status(Priority.Info, di.FullName);
        }

        fis = di.GetFiles();

        foreach( FileInfo fi in fis)
        {
          if (signalStop)
          {
            throw new Exception(CANCELED_MSG);
          }

          try
          {
            if( !fi.Exists)
            {
              continue;
            }

            // Each readable file adds to the directory's size totals and its per-extension detail.
            // A failure on one file is logged at Notice and the remaining files are still
            // processed.
            myDirInfo.AppendSizeInfo(fi, blockSize);
            myDirInfo.AddFileDetail(fi);
          }
          catch( Exception e)
          {
            Status(Priority.Notice, string.Format("Unable to calculate size.  Filename: {0}\\{1}  Error: {2}",
              di.FullName,
              fi.Name,
              e.Message));
          }
        }

        foreach( DirectoryInfo d in di.GetDirectories())
        {
          if (signalStop)
          {
            throw new Exception(CANCELED_MSG);
          }

          try
          {
            if( !d.Exists)
            {
              continue;
            }

            myDirInfo.SubDirectoryCount++;
            FileExtensionReportItem subDirInfo = new FileExtensionReportItem(myDirInfo, d);

            // The subdirectory is scanned in full before its totals and extension counts are
            // merged into this item. The stop check after it keeps a cancelled subtree from being
            // merged.
            Recurse(d, subDirInfo, false, blockSize);

            if (signalStop)
            {
              throw new Exception(CANCELED_MSG);
            }

            myDirInfo.AppendSubDirInfo(subDirInfo);
            myDirInfo.AppendSubDirExtInfo(subDirInfo);
          }
          catch( Exception e)
          {
            if (signalStop)
            {
              throw;
            }

            Status(Priority.Notice, string.Format("Unable to calculate size.  Directory: {0}\\{1}  Error: {2}",
              di.FullName,
              d.Name,
              e.Message));
          }
        }
      }
      catch( Exception e)
      {
        // Errors reading this directory's listing, including the configured top directory, are
        // logged at Notice and the walk returns normally; only a stop request is rethrown.
        if (signalStop)
        {
          throw;
        }

        Status(Priority.Notice, string.Format("Unable to calculate size.  Directory: {0}  Error: {1}", di.FullName, e.Message));
      }
    }
  }
}
