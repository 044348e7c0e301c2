using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManager.Lib.LogRepository
{
    /// <summary>
    /// The index of a file system log repository's text logs: which container file (.tlf) holds
    /// the text log of which host and path. Kept as "textlogs.dat" in the repository folder: a
    /// version byte, the number of containers, then each RepositoryTextLogContainer.
    /// </summary>
    public class RepositoryTextLogContainersDat
    {
        private const byte VERSION_1 = 1;
        private const string FILE_NAME = "textlogs.dat";

        // One lock for every index, since repositories of the same folder are opened in parallel.
        private static readonly object sync = new object();

        private readonly string path;
        private List<RepositoryTextLogContainer> items = new List<RepositoryTextLogContainer>();

        public RepositoryTextLogContainersDat(string directory)
        {
            path = Path.Combine(directory, FILE_NAME);
            lock (sync)
            {
                Load();
            }
        }

        public List<RepositoryTextLogContainer> Items
        {
            get { return items; }
        }

        /// <summary>
        /// The container file of the host's text log, added to the index the first time. A new
        /// name is made from the host and the log's file name ("web01_app.log.tlf") and numbered
        /// when another log already uses it ("web01_app.log_2.tlf").
        /// </summary>
        public string CreateFileName(string host, string log)
        {
            lock (sync)
            {
                Load();
                foreach (RepositoryTextLogContainer c in items)
                {
                    if (string.Compare(c.Host, host, true) == 0 && string.Compare(c.FullPath, log, true) == 0)
                        return c.Container;
                }

                string baseName = host.Replace(".", "_") + "_" + CleanName(log);
                string name = baseName + ".tlf";
                for (int i = 2; Contains(name); i++)
                    name = string.Format("{0}_{1}.tlf", baseName, i);

                RepositoryTextLogContainer container = new RepositoryTextLogContainer();
                container.Host = host;
                container.FullPath = log;
                container.Container = name;
                items.Add(container);
                Save();
                return name;
            }
        }

        /// <summary>
        /// Removes the container of that file name from the index.
        /// </summary>
        public void RemoveItem(string container)
        {
            lock (sync)
            {
                Load();
                if (items.RemoveAll(c => string.Compare(c.Container, container, true) == 0) > 0)
                    Save();
            }
        }

        private bool Contains(string container)
        {
            return items.Exists(c => string.Compare(c.Container, container, true) == 0);
        }

        /// <summary>
        /// The last part of the log's path, with characters a file name cannot hold replaced.
        /// </summary>
        private static string CleanName(string log)
        {
            string name = log;
            int i = name.LastIndexOfAny(new char[] { '\\', '/' });
            if (i >= 0)
                name = name.Substring(i + 1);
            foreach (char ch in Path.GetInvalidFileNameChars())
                name = name.Replace(ch, '_');
            return name;
        }

        private void Load()
        {
            items = new List<RepositoryTextLogContainer>();
            if (!File.Exists(path))
                return;

            using (BinaryReader br = new BinaryReader(File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                byte version = br.ReadByte();
                if (version > VERSION_1 || version == 0)
                    throw new Exception(string.Format("Unable to read {0}.  Unsupported version.", path));

                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                    items.Add(new RepositoryTextLogContainer(br));
            }
        }

        private void Save()
        {
            using (BinaryWriter bw = new BinaryWriter(File.Open(path, FileMode.Create, FileAccess.Write, FileShare.Read)))
            {
                bw.Write(VERSION_1);
                bw.Write(items.Count);
                foreach (RepositoryTextLogContainer c in items)
                    c.SerializeOut(bw);
            }
        }
    }
}
