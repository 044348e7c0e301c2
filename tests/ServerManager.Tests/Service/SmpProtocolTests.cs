using System;
using System.IO;
using System.Linq;
using ServerManager.Lib.Ipc.Protocols.Smp;
using Xunit;

namespace ServerManager.Tests.Service
{
    public class SmpProtocolTests
    {
        [Fact]
        public void Command_packet_has_the_header_the_service_reads()
        {
            var cancel = new Command(SmpConstants.CANCEL, 0x1234);

            var br = new BinaryReader(cancel.SerializeOut());
            br.BaseStream.Position = 0;

            // The service's SmpImpl.Recv: INITIAL_BYTE, then the command and its id (little endian).
            Assert.Equal(SmpConstants.INITIAL_BYTE, br.ReadByte());
            Assert.Equal(SmpConstants.CANCEL, br.ReadUInt16());
            Assert.Equal((ushort)0x1234, br.ReadUInt16());
            Assert.Equal(br.BaseStream.Length, br.BaseStream.Position);
        }

        [Fact]
        public void Client_tells_every_reply_apart()
        {
            // The client's SmpImpl switches on these values: two names on one code would send one
            // reply to the wrong handler (and the switch would not compile).
            var values = Enum.GetValues(typeof(SmpCommands)).Cast<ushort>().ToList();
            var names = Enum.GetNames(typeof(SmpCommands));

            Assert.Equal(names.Length, values.Distinct().Count());
        }
    }
}
