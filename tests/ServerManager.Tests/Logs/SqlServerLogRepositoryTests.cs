using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.LogRepository.SqlServer;
using Xunit;

namespace ServerManager.Tests.Logs
{
  // The SQL Server log repository's statements (no SQL Server is had here): every one is embedded, and LMSqlServer
  // gets as far as the connection when it sends its first one.
  public class SqlServerLogRepositoryTests
  {
    [Fact]
    public void EveryStatementIsEmbedded()
    {
      var type = typeof(LMSqlServer).Assembly.GetType("ServerManager.Lib.LogRepository.SqlServer.SqlServerResources");
      var props = type.GetProperties(BindingFlags.Static | BindingFlags.NonPublic).Where(p => p.PropertyType == typeof(string)).ToList();
      Assert.Equal(76, props.Count);
      Assert.All(props, p => Assert.False(string.IsNullOrEmpty(string.Format((string)p.GetValue(null), new object[12]))));
    }

    [Fact]
    public void LMSqlServerReachesTheConnection()
    {
      var cfg = (SqlServerDataProviderCfg)new DataProviderCfg(new Dats(null), DataProviderTypes.SqlServer).BaseCfg;
      cfg.Host = "localhost,1";   // nothing listens there
      cfg.Database = "sm_logs";
      cfg.User = "sa";
      cfg.ConnectionTimeout = 2;
      cfg.Unicode = true;
      Assert.Throws<SqlException>(() => new LMSqlServer(cfg).GetTablesToUpdate());
    }
  }
}
