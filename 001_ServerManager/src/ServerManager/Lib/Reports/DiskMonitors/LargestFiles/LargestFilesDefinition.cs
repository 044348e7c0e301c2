/*
 * Describes the largest files report type for report listings: its fixed display name, a
 * description of scanning directories for the biggest files, and the LargestFiles report type
 * value.
 */
using System;
namespace ServerManager.Lib.Reports.DiskMonitors.LargestFiles
{
  public class LargestFilesDefinition : BaseReportDefinition, IReportDefinition
  {
    public const string NAME = "Largest Files";

    public override string Name
    {
      get
      {
        return NAME;
      }
    }

    public string Description
    {
      get
      {
        return "Scans one or more directories and returns a list of the largest files.\r\n\r\nFor example, scan your C drive for the top 100 largest files.";
      }
    }

    public override ReportTypes Type
    {
      get
      {
        return ReportTypes.LargestFiles;
      }
    }
  }
}
