/*
 * Sends the whole host configuration written by HostCfg.SerializeOut, with the observer stored in
 * FunctionObserver; Success is a public field this class does not set.
 */
using System.IO;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates.LogMonitors.TextLog;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
    public class TestSftpClientCommand : Command
    {
        public bool Success;

        HostCfg hostCfg;

        public TestSftpClientCommand(HostCfg hostCfg, IFunctionObserver observer) : base(TestingConstants.TEST_SSH_COMMAND_REMOTE)
        {
            this.hostCfg = hostCfg;
            FunctionObserver = observer;
        }

        protected override void WriteBody(BinaryWriter bw)
        {
            hostCfg.SerializeOut(bw);
        }
    }
}
