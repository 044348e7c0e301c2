using System;
using System.IO;
using System.Reflection;
using ServerManager.Lib.IO;

namespace ServerManager.Tests.Core
{
    /// <summary>
    /// Points the common and user data folders (RenneNor) at a new temporary folder while a test
    /// runs, so the settings stores read and write there; the old folders come back on Dispose.
    /// </summary>
    public sealed class CoreDataFolder : IDisposable
    {
        private static readonly string[] Fields = { "commonApplicationDataPath", "userApplicationDataPath" };
        private readonly object[] saved = new object[Fields.Length];

        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "core-" + Guid.NewGuid().ToString("N"));

        public CoreDataFolder()
        {
            Directory.CreateDirectory(Path);
            for (int i = 0; i < Fields.Length; i++)
            {
                FieldInfo f = typeof(RenneNor).GetField(Fields[i], BindingFlags.NonPublic | BindingFlags.Static);
                saved[i] = f.GetValue(null);
                f.SetValue(null, Path);
            }
        }

        public void Dispose()
        {
            for (int i = 0; i < Fields.Length; i++)
            {
                typeof(RenneNor).GetField(Fields[i], BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, saved[i]);
            }
            Directory.Delete(Path, true);
        }
    }
}
