using ServerManager.Lib.IO;
using Xunit;

namespace ServerManager.Tests.Core
{
    // Jobs 34 and 37: the Disk Space detail view and the directory reports make a Share of each disk or path; off
    // Windows a disk is a rooted path ("/", "/boot") and is the share's name as a whole, as Share(HostCfg, name) has it.
    public class ShareTests
    {
        [Theory]
        [InlineData("/", "/", "")]
        [InlineData("/tmp/data", "/tmp/data", "")]
        [InlineData("a", "a", "")]
        [InlineData(@"c:\temp", "c:", @"\temp")]
        public void Local_path_is_split_into_share_and_remainder(string path, string netName, string remainder)
        {
            var share = new Share(path);

            Assert.Equal(netName, share.NetName);
            Assert.Equal(remainder, share.Remainder);
        }

        [Fact]
        public void Rooted_share_is_reached_at_its_path()
        {
            // The share list and the templates' \\host\name form of this machine's disks.
            Assert.Equal("/", new Share("/").ToString());
            Assert.Equal("/tmp/data", new Share(@"\\vm\/tmp/data").AccessPath);
        }
    }
}
