using System;
using System.DirectoryServices;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.DirectoryServices
{
    /// <summary>
    /// A node of the directory browser that stands for a directory entry whose children can be
    /// listed. It starts with one EmptyTreeNode child, so it shows as expandable until the form
    /// loads its children.
    /// </summary>
    public class DirectoryEntryTreeNode : TreeNode
    {
        private readonly DirectoryServiceCfg directoryServiceCfg;
        private readonly DirectoryEntry directoryEntry;

        public DirectoryEntryTreeNode(DirectoryServiceCfg cfg, DirectoryEntry entry, string text, int imageIndex)
            : base(text)
        {
            this.directoryServiceCfg = cfg;
            this.directoryEntry = entry;
            this.ImageIndex = this.SelectedImageIndex = imageIndex;
            this.Nodes.Add(new EmptyTreeNode());
        }

        public DirectoryServiceCfg DirectoryServiceCfg { get { return directoryServiceCfg; } }

        public DirectoryEntry DirectoryEntry { get { return directoryEntry; } }

        /// <summary>The value of the entry's relative name: "OU=Sales" gives "Sales".</summary>
        protected static string GetDisplayName(DirectoryEntry entry)
        {
            string name = entry.Name ?? string.Empty;
            int i = name.IndexOf('=');
            return i >= 0 ? name.Substring(i + 1) : name;
        }
    }

    /// <summary>The root node of one configured directory service, shown by its connection string.</summary>
    public class DirectoryServiceTreeNode : DirectoryEntryTreeNode
    {
        public DirectoryServiceTreeNode(DirectoryServiceCfg cfg, DirectoryEntry entry)
            : base(cfg, entry, cfg.ConnectionString, Images.DIRECTORY_SERVICE)
        {
        }
    }

    /// <summary>An organizational unit.</summary>
    public class OUEntryTreeNode : DirectoryEntryTreeNode
    {
        public OUEntryTreeNode(DirectoryServiceCfg cfg, DirectoryEntry entry)
            : base(cfg, entry, GetDisplayName(entry), Images.FOLDER)
        {
        }
    }

    /// <summary>Any other container (such as CN=Computers), which may hold computers too.</summary>
    public class UnknownEntryTreeNode : DirectoryEntryTreeNode
    {
        public UnknownEntryTreeNode(DirectoryServiceCfg cfg, DirectoryEntry entry)
            : base(cfg, entry, GetDisplayName(entry), Images.FOLDER)
        {
        }
    }

    /// <summary>
    /// A computer account. Host is the name to monitor it by: its DNS host name when the directory
    /// holds one, else its account name.
    /// </summary>
    public class ComputerTreeNode : TreeNode
    {
        private readonly string host;

        public ComputerTreeNode(Dats dats, DirectoryEntry entry)
        {
            string cn = GetProperty(entry, "cn");
            if (String.IsNullOrEmpty(cn))
            {
                string name = entry.Name ?? string.Empty;
                int i = name.IndexOf('=');
                cn = i >= 0 ? name.Substring(i + 1) : name;
            }
            string dnsHostName = GetProperty(entry, "dNSHostName");
            this.host = String.IsNullOrEmpty(dnsHostName) ? cn : dnsHostName;
            this.Text = cn;
            this.ImageIndex = this.SelectedImageIndex = Images.COMPUTER;
        }

        public string Host { get { return host; } }

        private static string GetProperty(DirectoryEntry entry, string name)
        {
            try
            {
                PropertyValueCollection values = entry.Properties[name];
                return values != null && values.Count > 0 ? Convert.ToString(values[0]) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
