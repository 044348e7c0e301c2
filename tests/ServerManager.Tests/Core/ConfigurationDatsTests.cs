using System.IO;
using System.Linq;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Actions.File;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Sftp;
using Xunit;
using ServerManager.Tests.Service;

namespace ServerManager.Tests.Core
{
    /// <summary>
    /// The service's configuration stores (Dats over the common data folder): what one run saves,
    /// the next run reads (jobs 22, 23, 25, 26, 27).
    /// </summary>
    public class ConfigurationDatsTests
    {
        [Fact]
        public void HostsGroupsActionsAndSchedules_AreReadBackAsSaved()
        {
            using (new ServiceDataFolder())
            {
                Dats dats = new Dats();
                HostGroupCfg group = new HostGroupCfg(dats, "Web servers");
                dats.HostGroupsDat.SetItem(group, true);

                HostCfg host = new HostCfg(dats, "web01");
                host.User = "admin";
                host.Pswd = "p4ss";
                host.Domain = "CORP";
                host.GroupAssignmentsCfg.MoveGroup(group.Id);
                dats.HostsDat.SetItem(host, true);

                ActionCfg action = new ActionCfg(dats, ActionTypes.File, 0);
                action.Name = "To file";
                ((FileCfg)action.BaseCfg).FileName = "/tmp/alerts.txt";
                ((FileCfg)action.BaseCfg).SaveOptions = SaveOptions.APPEND;
                dats.ActionsDat.SetItem(action, true);

                ScheduleCfg schedule = new ScheduleCfg(dats);
                schedule.Name = "Every 7 minutes";
                schedule.FixedCfg.FrequencyType = FrequencyTypes.Minutes;
                schedule.FixedCfg.EveryXMinutes = 7;
                dats.SchedulesDat.SetItem(schedule, true);

                Dats read = new Dats();
                HostCfg readHost = read.HostsDat.GetItem("web01");
                Assert.Equal("admin", readHost.User);
                Assert.Equal("p4ss", readHost.Pswd);
                Assert.Equal("CORP", readHost.Domain);
                Assert.Equal("Web servers", readHost.AssignedGroupCfgs.Single().Name);

                FileCfg readFile = (FileCfg)read.ActionsDat.GetItem("To file").BaseCfg;
                Assert.Equal("/tmp/alerts.txt", readFile.FileName);
                Assert.Equal(SaveOptions.APPEND, readFile.SaveOptions);

                FixedScheduleCfg readSchedule = read.SchedulesDat.GetItem("Every 7 minutes").FixedCfg;
                Assert.Equal(FrequencyTypes.Minutes, readSchedule.FrequencyType);
                Assert.Equal(7, readSchedule.EveryXMinutes);
            }
        }

        // A host's SFTP logon (job 22) is saved with its password encrypted; an entry saved before that still reads.
        [Fact]
        public void SftpPassword_IsNotSavedAsPlainText_AndAnOlderEntryStillReads()
        {
            var ms = new MemoryStream();
            new SftpClientCfg { Enabled = true, User = "ops", Pswd = "s3cret" }.SerializeOut(new BinaryWriter(ms));
            Assert.DoesNotContain("s3cret", System.Text.Encoding.UTF8.GetString(ms.ToArray()));
            ms.Position = 0;
            Assert.Equal("s3cret", new SftpClientCfg(new BinaryReader(ms)).Pswd);

            var old = new MemoryStream();
            var bw = new BinaryWriter(old);
            bw.Write((byte)1); bw.Write(true); bw.Write((ushort)22); bw.Write("ops"); bw.Write("s3cret");
            old.Position = 0;
            Assert.Equal("s3cret", new SftpClientCfg(new BinaryReader(old)).Pswd);
        }

        // The client's saved service connections (job 15): what one start saves the next reads.
        [Fact]
        public void ServiceConnections_AreReadBackAsSaved()
        {
            using (new ServiceDataFolder())
            {
                IpcServersDat.CreateInstance();
                IpcServerCfg cfg = new IpcServerCfg { Name = "Office", Host = "srv1", Port = 7000, User = "ops", Pswd = "pw", Encrypt = true, EncryptKey = "k3y" };
                IpcServersDat.Instance.SetItems(new[] { cfg }.ToList(), true);

                IpcServersDat.CreateInstance();
                IpcServerCfg read = IpcServersDat.GetItem(cfg.Id);
                Assert.Equal("Office srv1 7000 ops pw k3y", string.Join(" ", read.Name, read.Host, read.Port, read.User, read.Pswd, read.EncryptKey));
                Assert.True(IpcServersDat.Contains("OFFICE"));
            }
        }

        // A connection to another machine's service is not local (the legacy import commands are offered only
        // for the service on this machine); one to this machine is.
        [Theory]
        [InlineData("192.0.2.10", false)]
        [InlineData("127.0.0.1", true)]
        public void ServiceConnection_IsLocalOnlyForThisMachine(string host, bool local)
        {
            var client = new ServerManager.Lib.Ipc.Client.IpcClient(new IpcServerCfg { Host = host, Port = 7000 }, false);
            Assert.Equal(local, new Dats(client).IsLocal);
        }
    }
}
