using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Logs.TextLogs.Entries;
using Xunit;

namespace ServerManager.Tests.Logs
{
  // The syslog listener and the text log readers turn raw lines into entries (jobs: syslog server,
  // text log monitoring).
  public class EntryParsingTests
  {
    [Fact]
    public void SyslogLineSplitsPriIntoFacilityAndPriority()
    {
      // 34 = auth (4) * 8 + critical (2)
      var e = new SyslogEntry("router1", "<34>Oct 11 22:14:15 mymachine su: 'su root' failed\r\n");
      Assert.Equal(Facility.Auth, e.Facility);
      Assert.Equal(Priority.Critical, e.Priority);
      Assert.Equal("Oct 11 22:14:15 mymachine su: 'su root' failed", e.Message);
      Assert.Equal("router1", e.Host);
    }

    [Theory]
    [InlineData("no pri at all")]
    [InlineData("<192>out of range")]
    [InlineData("<1x>not a number")]
    public void SyslogLineWithoutValidPriIsUserNoticeAndKeptWhole(string line)
    {
      var e = new SyslogEntry("h", line);
      Assert.Equal(Facility.User, e.Facility);
      Assert.Equal(Priority.Notice, e.Priority);
      Assert.Equal(line, e.Message);
    }

    [Fact]
    public void TextLogLineSplitsIntoColumns()
    {
      var e = new TextLogEntry("web1", "2024-01-02;GET /index.html;200;0.25\r\n");
      Assert.Equal("2024-01-02;GET /index.html;200;0.25", e.Message);

      e.Parse("SEMICOLON");
      Assert.Equal("GET /index.html", e.GetString(1));
      Assert.Equal(0.25m, e.GetDecimal(3));
      Assert.Equal(0m, e.GetDecimal(1));          // not a number
      Assert.Equal(string.Empty, e.GetString(9)); // past the last column
    }
  }
}
