using System;
using System.IO;
using System.Net;
using System.Reflection;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Templates;

namespace ServerManager.Tests.Monitors
{
    /// <summary>
    /// The service's stores (Dats) in a temp folder: FileSystemHelper's data folders are pointed there
    /// before the stores open their files (MONO_IOMAP=all maps the backslashes of their paths).
    /// </summary>
    internal sealed class TempDats : IDisposable
    {
        public readonly string Dir;
        public readonly Dats Dats;
        private static readonly FieldInfo[] Paths = Array.ConvertAll(new[] { "commonApplicationDataPath", "userApplicationDataPath", "legacyCommonApplicationDataPath", "legacyUserApplicationDataPath" },
            f => typeof(FileSystemHelper).GetField(f, BindingFlags.NonPublic | BindingFlags.Static));
        private readonly object[] saved = new object[4];

        public TempDats()
        {
            Dir = Path.Combine(Path.GetTempPath(), "smtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Dir, "State"));
            for (int i = 0; i < Paths.Length; i++)
            {
                saved[i] = Paths[i].GetValue(null);
                Paths[i].SetValue(null, Dir);
            }
            Dats = new Dats();
        }

        public HostCfg AddHost(string name = null)
        {
            HostCfg host = new HostCfg(Dats, name ?? Dns.GetHostName());
            Dats.HostsDat.SetItem(host, true);
            return host;
        }

        public TemplateCfg AddTemplate(HostCfg host, TemplateTypes type)
        {
            TemplateCfg t = new TemplateCfg(Dats);
            t.Name = type + "-" + Guid.NewGuid().ToString("N");
            TemplateFactory.CreateBaseCfg(type, t);
            Dats.TemplatesDat.SetItem(t, true);
            if (host != null)
                Dats.HostTemplateLinksDat.AddItem(host, t, true);
            return t;
        }

        /// <summary>A File action that writes the alert as text to a file in the temp folder.</summary>
        public ServerManager.Lib.Actions.ActionCfg AddFileAction(string fileName)
        {
            var action = new ServerManager.Lib.Actions.ActionCfg(Dats, ServerManager.Lib.Actions.ActionTypes.File, 0);
            ((ServerManager.Lib.Actions.File.FileCfg)action.BaseCfg).FileName = Path.Combine(Dir, fileName);
            Dats.ActionsDat.SetItem(action, true);
            return action;
        }

        /// <summary>What a monitor reports, as the client's observer receives it.</summary>
        public sealed class Messages : ServerManager.Lib.Logging.IClientObserver
        {
            public readonly System.Collections.Generic.List<string> Lines = new System.Collections.Generic.List<string>();
            public void Status(ServerManager.Lib.Logging.Priority pri, string msg) { lock (Lines) Lines.Add(msg); }
            public void ClientStatus(ServerManager.Lib.Logging.Priority pri, string msg, ushort commandId) { Status(pri, msg); }
            public void ResponseReceived(ushort commandId, string response) { }
            public void RequestSent(ushort commandId, string request) { }
            public override string ToString() { lock (Lines) return string.Join("\n", Lines); }
        }

        public void Dispose()
        {
            for (int i = 0; i < Paths.Length; i++)
                Paths[i].SetValue(null, saved[i]);
            try { Directory.Delete(Dir, true); } catch (Exception) { }
        }
    }
}
