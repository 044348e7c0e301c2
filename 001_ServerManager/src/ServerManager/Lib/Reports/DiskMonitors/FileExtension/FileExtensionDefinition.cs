/*
 * Describes the file extension report type for report listings: a fixed display name, a one-line
 * description, and the FileExtension value returned by its Type property.
 */
using System;
namespace ServerManager.Lib.Reports.DiskMonitors.FileExtension
{
  public class FileExtensionDefinition : BaseReportDefinition, IReportDefinition
  {
    public const string NAME = "File Extension";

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
        return "Scans one or more directories and returns a list of file extensions.";
      }
    }

    public override ReportTypes Type
    {
      get
      {
        return ReportTypes.FileExtension;
      }
    }
  }
}
