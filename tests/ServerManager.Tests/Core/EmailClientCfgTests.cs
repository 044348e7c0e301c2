using System.IO;
using ServerManager.Lib.Email;
using Xunit;

namespace ServerManager.Tests.Core
{
    public class EmailClientCfgTests
    {
        // The mail server settings as EmailDat stores them (job 26: e-mail actions).
        [Fact]
        public void SettingsReadBackAsStored_WithCredentialsNotInPlainText()
        {
            var cfg = new EmailClientCfg
            {
                Host = "mail.example.test", Port = 587, SecurityType = SecurityTypes.SSL,
                User = "alerts", Pswd = "s3cret", FromName = "Monitor", FromAddr = "monitor@example.test",
                Throttle = true, ThrottleCount = 5, ThrottlePeriod = 2, ThrottlePeriodUnits = ThrottlePeriodUnits.hours,
            };
            var ms = new MemoryStream();
            cfg.SerializeOut(new BinaryWriter(ms));
            Assert.False(cfg.IsDirty);
            Assert.DoesNotContain("s3cret", System.Text.Encoding.UTF8.GetString(ms.ToArray()));

            ms.Position = 0;
            var read = new EmailClientCfg(4, new BinaryReader(ms));
            Assert.Equal(cfg, read);
            Assert.Equal("s3cret", read.Pswd);
            Assert.Equal(ms.Length, ms.Position);
        }

        [Fact]
        public void Throttle_DropsMailsPastTheLimitOnly()
        {
            var cfg = new EmailClientCfg { ThrottleCount = 2, ThrottlePeriod = 1, ThrottlePeriodUnits = ThrottlePeriodUnits.hours };
            Assert.True(cfg.CheckThrottle() && cfg.CheckThrottle() && cfg.CheckThrottle()); // no limit set

            cfg.Throttle = true;
            Assert.True(cfg.CheckThrottle());
            Assert.True(cfg.CheckThrottle());
            Assert.False(cfg.CheckThrottle());
        }
    }
}
