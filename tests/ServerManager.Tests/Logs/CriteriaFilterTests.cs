using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Filters.Complex;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.Filters;
using ServerManager.Lib.Logs.Syslogs.Entries;
using Xunit;

namespace ServerManager.Tests.Logs
{
  // A complex log filter as the filters file stores it, read back and applied to entries (jobs:
  // log filters, log views).
  public class CriteriaFilterTests
  {
    // (facility = auth) OR (message contains "failed")
    private static CriteriaGroup StoredAndReadBack()
    {
      var root = new CriteriaGroup();
      var facility = new Criteria(root) { CriteriaType = CriteriaType.Facility, Operand = "=", Value = string.Empty,
                                           ByteValues = new List<byte> { (byte)Facility.Auth } };
      var message = new Criteria(root) { CriteriaType = CriteriaType.Message, Operand = Criteria.CONTAINS, Value = "FAILED" };
      root.AddChild(facility);
      root.AddChild(message);
      message.Logical = BaseCriteria.OR;

      using (var ms = new MemoryStream())
      {
        root.SerializeOut(new BinaryWriter(ms));
        ms.Position = 0;
        var br = new BinaryReader(ms);
        Assert.Equal((byte)CriteriaTypes.GROUP, br.ReadByte());
        return new CriteriaGroup(null, br);
      }
    }

    [Fact]
    public void StoredOrGroupMatchesEitherCriterion()
    {
      CriteriaGroup filter = StoredAndReadBack();
      Assert.Equal(2, filter.Children.Count);
      Assert.Equal(BaseCriteria.OR, filter.Children[1].Logical);

      Assert.True(filter.IsMatch(new SyslogEntry("h", "<34>sshd: accepted")));          // auth
      Assert.True(filter.IsMatch(new SyslogEntry("h", "<14>login failed for bob")));   // message, case ignored
      Assert.False(filter.IsMatch(new SyslogEntry("h", "<14>all well")));
    }

    [Fact]
    public void NotInvertsTheGroup()
    {
      CriteriaGroup filter = StoredAndReadBack();
      filter.Not = true;
      Assert.False(filter.IsMatch(new SyslogEntry("h", "<34>sshd: accepted")));
      Assert.True(filter.IsMatch(new SyslogEntry("h", "<14>all well")));
    }
  }
}
