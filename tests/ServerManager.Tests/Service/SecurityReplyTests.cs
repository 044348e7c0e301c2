using System;
using System.IO;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries.LogonSession;
using ServerManager.Lib.Logs.EventLogs.Entries.Security;
using Xunit;

namespace ServerManager.Tests.Service
{
    // The logon sessions report runs in the service and comes back to the client over IPC
    // (job 8): the entry version, the .elf version, a count, then the entries.
    public class SecurityReplyTests
    {
        private static CBEventLogEntry Event(uint id, DateTime time, string message)
        {
            var e = new CBEventLogEntry("Security", "dc1", message.Replace("|", "\r\n"));
            e.EventIdentifier = id;
            e.TimeGenerated = time.Ticks;
            return e;
        }

        [Fact]
        public void Logon_sessions_reply_reads_back_entry_for_entry()
        {
            var t0 = new DateTime(2024, 3, 1, 8, 0, 0);
            var logon = new SecurityEntry4624(Event(4624, t0,
                "An account was successfully logged on.|Logon Type:\t10|New Logon:|\tAccount Name:\tbob|\tAccount Domain:\tCORP|Network Information:|\tWorkstation Name:\tPC1"));
            var entries = new[]
            {
                new LogonSessionEntry(logon, Event(4634, t0.AddMinutes(95), "An account was logged off.")),
                new LogonSessionEntry(logon),
            };

            // As SmpImpl writes the reply.
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            bw.Write(SmpConstants.LogonSessionEntryVersion);
            bw.Write((byte)ELFVersion.Version_6);
            bw.Write(entries.Length);
            foreach (var entry in entries)
                entry.SerializeOut(bw);

            // As the client's RecvLogonSessionsReport reads it.
            ms.Position = 0;
            var br = new BinaryReader(ms);
            byte version = br.ReadByte();
            var elfVersion = (ELFVersion)br.ReadByte();
            var read = new LogonSessionEntry[br.ReadInt32()];
            for (int i = 0; i < read.Length; i++)
                read[i] = new LogonSessionEntry(version, elfVersion, br);

            Assert.Equal(ms.Length, ms.Position);
            Assert.Equal("bob", read[0].UserName);
            Assert.Equal("CORP", read[0].Domain);
            Assert.Equal(10, read[0].LogonType);
            Assert.Equal(TimeSpan.FromMinutes(95), read[0].Duration);
            Assert.Equal(TimeSpan.Zero, read[1].Duration);
            Assert.Equal("PC1", read[1].ClientWorkstation);
        }
    }
}
