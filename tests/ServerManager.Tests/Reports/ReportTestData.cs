using System;
using System.IO;
using System.Reflection;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Actions.File;
using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;
using ServerManager.Lib.Reports;

namespace ServerManager.Tests.Reports
{
  // A local configuration (the service's Dats) kept in a temp folder: the common data folder is pointed there.
  public sealed class ReportTestData : IDisposable
  {
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "smrep-" + Guid.NewGuid().ToString("N"));
    public readonly Dats Dats;

    public ReportTestData()
    {
      Directory.CreateDirectory(Path.Combine(Dir, "State"));
      common = SetDataPath("commonApplicationDataPath", Dir);
      user = SetDataPath("userApplicationDataPath", Dir);
      Directory.CreateDirectory(Path.Combine(Dir, "HtmlTemplates"));
      foreach (string t in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HtmlTemplates")))
        File.Copy(t, Path.Combine(Dir, "HtmlTemplates", Path.GetFileName(t)));
      Dats = new Dats();
      // The default templates sit beside the entry program, which a test host has not: the shipped
      // templates are copied to the data folder's own template folder and taken from there.
      var templates = (System.Collections.IDictionary)typeof(CommonHtmlTemplatesDat)
        .GetField("templates", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Dats.CommonHtmlTemplatesDat);
      foreach (ServerManager.Lib.Export.HtmlTemplateCfg t in templates.Values)
      {
        t.OverrideDefault = true;
        t.OverriddenValue = t.DefaultValue;
      }
    }

    private readonly object common, user;

    // Points one of FileSystemHelper's data folders at the given folder; answers the folder it had.
    private static object SetDataPath(string field, object value)
    {
      var f = typeof(FileSystemHelper).GetField(field, BindingFlags.NonPublic | BindingFlags.Static);
      object old = f.GetValue(null);
      f.SetValue(null, value);
      return old;
    }

    public ReportCfg NewReport(ReportTypes type)
    {
      var cfg = new ReportCfg(Dats);
      ReportFactory.CreateBaseCfg(type, cfg);
      return cfg;
    }

    // A File action that writes the report to <Dir>/out/<file>.
    public ActionCfg FileAction(string file)
    {
      var a = new ActionCfg(Dats, ActionTypes.File, 0);
      a.Name = file;
      ((FileCfg)a.BaseCfg).FileName = Path.Combine(Dir, "out", file);
      Dats.ActionsDat.SetItem(a, true);
      return a;
    }

    // The store's history or primary log repository; a file system one in the data folder where it has none.
    public ServerManager.Lib.Data.FileSystem.FileSystemDataProviderCfg Provider(ServerManager.Lib.Data.DataProviderRoles role)
    {
      var dat = Dats.DataProvidersDat;
      var cfg = role == ServerManager.Lib.Data.DataProviderRoles.History ? dat.HistoryCfg : dat.PrimaryDataProviderCfg;
      if (cfg == null)
      {
        cfg = new ServerManager.Lib.Data.DataProviderCfg(Dats, ServerManager.Lib.Data.DataProviderTypes.FileSystem);
        cfg.SetRole(role);
        ((ServerManager.Lib.Data.FileSystem.FileSystemDataProviderCfg)cfg.BaseCfg).Path = Directory.CreateDirectory(Path.Combine(Dir, role.ToString())).FullName;
        dat.SetItem(cfg, true);
      }
      return (ServerManager.Lib.Data.FileSystem.FileSystemDataProviderCfg)cfg.BaseCfg;
    }

    public void Dispose()
    {
      SetDataPath("commonApplicationDataPath", common);
      SetDataPath("userApplicationDataPath", user);
      try { Directory.Delete(Dir, true); } catch (IOException) { }
    }
  }
}

namespace ServerManager.Tests.Reports
{
  // Collects what a report tells its observer.
  public sealed class StatusLog : ServerManager.Lib.Logging.IStatus
  {
    public readonly System.Text.StringBuilder Text = new System.Text.StringBuilder();
    public void Status(ServerManager.Lib.Logging.Priority pri, string msg) { lock (Text) Text.AppendLine(pri + ": " + msg); }
    public override string ToString() { return Text.ToString(); }
  }
}
