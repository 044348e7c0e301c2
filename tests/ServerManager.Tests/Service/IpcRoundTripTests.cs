using System;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Service.Ipc;
using Xunit;

namespace ServerManager.Tests.Service
{
    // Job 8: the client's IpcClient and the service's IpcServer on loopback: sign-in, the framed packets, with and
    // without the encryption Config.xml asks for, and one command (the service's Config.xml settings).
    public class IpcRoundTripTests : IDisposable
    {
        private readonly ServiceDataFolder folder = new ServiceDataFolder();
        private IpcServer server;
        private IpcClient client;

        public void Dispose()
        {
            client?.Stop();
            server?.Stop();
            folder.Dispose();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Client_reads_the_service_settings(bool encrypt)
        {
            server = ServiceDataFolder.StartIpcServer(new Dats(), encrypt, "s3cret");

            client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port, Encrypt = encrypt, EncryptKey = "s3cret" }, true);
            client.Open();
            ConfigXmlCfg read = client.GetConfigXmlCfg();

            Assert.Equal(Config.Port, read.Port);
            Assert.Equal(encrypt, read.Encrypt);
            Assert.Equal(encrypt ? "s3cret" : "", read.Key);
        }

        [Fact]
        public void Client_with_another_key_is_told_so()
        {
            server = ServiceDataFolder.StartIpcServer(new Dats(), true, "s3cret");

            client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port, Encrypt = true, EncryptKey = "other" }, true);
            Exception ex = Assert.ThrowsAny<Exception>(() => client.Open());

            Assert.Contains("could not be decrypted", ex.Message);   // STR_IPC_CRYPT_ERROR
        }
    }
}
