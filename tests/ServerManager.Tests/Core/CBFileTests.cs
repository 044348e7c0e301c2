using System.Collections.Generic;
using ServerManager.Lib.IO;
using Xunit;

namespace ServerManager.Tests.Core
{
    public class CBFileTests
    {
        [Fact]
        public void ReplaceReservedCharacters_MakesAKeyUsableAsFileName()
        {
            Assert.Equal("C__", CBFile.ReplaceReservedCharacters("C:\\"));
            Assert.Equal("__server_share_a_b_.log", CBFile.ReplaceReservedCharacters("\\\\server\\share/a*b?.log"));
            Assert.Equal("plain name.txt", CBFile.ReplaceReservedCharacters("plain name.txt"));
        }

        [Theory]
        [InlineData("C:\\logs\\*.log", true)]
        [InlineData("app?.txt", true)]
        [InlineData("C:\\logs\\app.log", false)]
        [InlineData(null, false)]
        public void IsMask_OnlyForWildcards(string name, bool expected)
        {
            Assert.Equal(expected, CBFile.IsMask(name));
        }

        [Fact]
        public void CreateRegEx_MatchesWholeNameAgainstAnyMask()
        {
            var regex = CBFile.CreateRegEx(new List<string> { "*.log", "app?.txt" });

            Assert.Matches(regex, "Server.LOG");
            Assert.Matches(regex, "app1.txt");
            Assert.DoesNotMatch(regex, "app12.txt");
            Assert.DoesNotMatch(regex, "server.log.bak");
            Assert.DoesNotMatch(regex, "a+b.txt");
            Assert.Null(CBFile.CreateRegEx(new List<string>()));
        }
    }
}
