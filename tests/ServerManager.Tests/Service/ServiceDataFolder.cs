using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;
using ServerManager.Lib.Ipc;
using ServerManager.Service.Ipc;

namespace ServerManager.Tests.Service
{
    /// <summary>
    /// Points the common and the user data folder (FileSystemHelper) at a temp folder for one test, so the Dats,
    /// Config.xml and the log repository of the service are written there; afterwards the folders are set back and it is deleted.
    /// </summary>
    public sealed class ServiceDataFolder : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "svc-" + Guid.NewGuid().ToString("N"));

        private static readonly FieldInfo[] fields =
        {
            typeof(FileSystemHelper).GetField("commonApplicationDataPath", BindingFlags.Static | BindingFlags.NonPublic),
            typeof(FileSystemHelper).GetField("userApplicationDataPath", BindingFlags.Static | BindingFlags.NonPublic),
        };
        private readonly object[] previous = new object[fields.Length];

        public ServiceDataFolder()
        {
            Directory.CreateDirectory(Path);
            for (int i = 0; i < fields.Length; i++)
            {
                previous[i] = fields[i].GetValue(null);
                fields[i].SetValue(null, Path);
            }
        }

        public void Dispose()
        {
            for (int i = 0; i < fields.Length; i++)
                fields[i].SetValue(null, previous[i]);
            try { Directory.Delete(Path, true); }
            catch (IOException) { }
        }

        public static ushort FreePort(SocketType type, ProtocolType protocol)
        {
            using (var s = new Socket(AddressFamily.InterNetwork, type, protocol))
            {
                s.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                return (ushort)((IPEndPoint)s.LocalEndPoint).Port;
            }
        }

        /// <summary>
        /// The service's IPC server on a free loopback port, set in Config.xml as the service reads it.
        /// </summary>
        public static IpcServer StartIpcServer(Dats dats, bool encrypt, string key)
        {
            new ConfigXmlCfg { Port = FreePort(SocketType.Stream, ProtocolType.Tcp), BindAddress = "127.0.0.1", Encrypt = encrypt, Key = key }.Save();
            Config.Load();
            var server = new IpcServer(dats);
            WaitUntil(() => Array.Exists(IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners(), ep => ep.Port == Config.Port));
            return server;
        }

        /// <summary>
        /// Polls for up to ten seconds until done.
        /// </summary>
        public static bool WaitUntil(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
                Thread.Sleep(100);
            return done();
        }
    }
}
