/*
 * Supplies the host and directory text that directory report action data shows in HTML, plain text
 * and CSV output, all read from the BaseDirectoriesReportCfg passed in. When MonitorSubDirectories
 * is set, every path form shows just the parent directory. Otherwise the configured directories
 * are sorted and de-duplicated before they are joined.
 */
using System.IO;
using System.Linq;
using System.Text;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;

namespace ServerManager.Lib.Reports.DiskMonitors
{
  public abstract class BaseDirectoriesReportActionData : ActionData
  {
    protected BaseDirectoriesReportCfg cfg;

    protected BaseDirectoriesReportActionData(BaseDirectoriesReportCfg cfg)
      : base(cfg.ReportCfg.Dats)
    {
      this.cfg = cfg;
    }

    public override void Export(Html html)
    {
      html.Export(this);
    }

    public string HostsString
    {
      get
      {
        // Sorting before Distinct keeps the output order stable: hosts b, a, b give "a, b".
        var distinct = cfg.DirectoriesCfg.HostList.OrderBy(i => i).Distinct();
        return (string.Join(", ", distinct.ToArray()));
      }
    }

    public virtual string PathsString
    {
      get
      {
        if (cfg.DirectoriesCfg.MonitorSubDirectories)
        {
          return (cfg.DirectoriesCfg.ParentDirectory);
        }

        var distinct = cfg.ConfiguredDirectories.OrderBy(i => i).Distinct();
        return (string.Join(", ", distinct.ToArray()));
      }
    }

    /// <summary>
    /// Picks the same paths as PathsString but joins them with HTML line breaks. It is not virtual,
    /// so an override of PathsString does not change it.
    /// </summary>
    public string PathsHtmlString
    {
      get
      {
        if (cfg.DirectoriesCfg.MonitorSubDirectories)
        {
          return (cfg.DirectoriesCfg.ParentDirectory);
        }

        var distinct = cfg.ConfiguredDirectories.OrderBy(i => i).Distinct();
        return (string.Join("<br />", distinct.ToArray()));
      }
    }

    protected void AppendPathsTxtHeader(StringBuilder strBldr)
    {
      strBldr.AppendLine("Directories:");

      if (cfg.DirectoriesCfg.MonitorSubDirectories)
      {
        strBldr.AppendLine("  " + cfg.DirectoriesCfg.ParentDirectory);
        return;
      }

      var distinct = cfg.ConfiguredDirectories.OrderBy(i => i).Distinct();
      foreach (string path in distinct)
      {
        strBldr.AppendLine("  " + path);
      }
    }

    protected void AppendPathCsvHeader(StreamWriter sw)
    {
      sw.Write("Directories,");

      if (cfg.DirectoriesCfg.MonitorSubDirectories)
      {
        sw.WriteLine(CsvHelper.Escape(cfg.DirectoriesCfg.ParentDirectory));
        return;
      }

      var distinct = cfg.ConfiguredDirectories.OrderBy(i => i).Distinct();
      // All paths are joined with newlines into one escaped CSV cell. With no configured
      // directories, paths stays null and that null is what reaches CsvHelper.Escape.
      string paths = null;
      foreach (string path in distinct)
      {
        if (paths == null)
        {
          paths = path;
        }
        else
        {
          paths += "\n" + path;
        }
      }
      sw.WriteLine(CsvHelper.Escape(paths));
    }
  }
}
