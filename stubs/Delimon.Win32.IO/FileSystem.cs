// Stand-in for the Delimon.Win32.IO long-path library, which no package registry serves here.
// Only the members the callers use; each hands the work on to System.IO. Paths longer than
// MAX_PATH are given the \\?\ prefix on Windows; elsewhere (Mono on Linux) there is no such limit.
using System;
using System.Linq;

namespace Delimon.Win32.IO
{
    /// <summary>
    /// File attributes. A struct rather than an enum so that it combines both with itself and with
    /// System.IO.FileAttributes, as the callers do.
    /// </summary>
    public struct FileAttributes : IEquatable<FileAttributes>
    {
        private readonly System.IO.FileAttributes value;

        public FileAttributes(System.IO.FileAttributes value) { this.value = value; }

        public static readonly FileAttributes ReadOnly = global::System.IO.FileAttributes.ReadOnly;
        public static readonly FileAttributes Hidden = global::System.IO.FileAttributes.Hidden;
        public static readonly FileAttributes System = global::System.IO.FileAttributes.System;
        public static readonly FileAttributes Directory = global::System.IO.FileAttributes.Directory;
        public static readonly FileAttributes Archive = global::System.IO.FileAttributes.Archive;
        public static readonly FileAttributes Normal = global::System.IO.FileAttributes.Normal;
        public static readonly FileAttributes ReparsePoint = global::System.IO.FileAttributes.ReparsePoint;
        public static readonly FileAttributes Compressed = global::System.IO.FileAttributes.Compressed;

        public static implicit operator FileAttributes(global::System.IO.FileAttributes a) { return new FileAttributes(a); }
        public static implicit operator global::System.IO.FileAttributes(FileAttributes a) { return a.value; }
        public static explicit operator int(FileAttributes a) { return (int)a.value; }
        public static FileAttributes operator &(FileAttributes a, FileAttributes b) { return a.value & b.value; }
        public static FileAttributes operator |(FileAttributes a, FileAttributes b) { return a.value | b.value; }
        public static bool operator ==(FileAttributes a, FileAttributes b) { return a.value == b.value; }
        public static bool operator !=(FileAttributes a, FileAttributes b) { return a.value != b.value; }
        public bool Equals(FileAttributes other) { return value == other.value; }
        public override bool Equals(object obj) { return obj is FileAttributes && Equals((FileAttributes)obj); }
        public override int GetHashCode() { return (int)value; }
        public override string ToString() { return value.ToString(); }
    }

    internal static class LongPath
    {
        private const int MaxPath = 259;

        /// <summary>On Windows a path past MAX_PATH gets the \\?\ (or \\?\UNC\) prefix.</summary>
        internal static string ToSystem(string path)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT || path == null || path.Length <= MaxPath || path.StartsWith(@"\\?\"))
                return path;
            return path.StartsWith(@"\\") ? @"\\?\UNC\" + path.Substring(2) : @"\\?\" + path;
        }

        internal static string FromSystem(string path)
        {
            if (path == null) return null;
            if (path.StartsWith(@"\\?\UNC\")) return @"\\" + path.Substring(8);
            if (path.StartsWith(@"\\?\")) return path.Substring(4);
            return path;
        }
    }

    public abstract class FileSystemInfo
    {
        internal abstract global::System.IO.FileSystemInfo Info { get; }

        public string Name { get { return Info.Name; } }
        public string FullName { get { return LongPath.FromSystem(Info.FullName); } }
        public string Extension { get { return Info.Extension; } }
        public bool Exists { get { Info.Refresh(); return Info.Exists; } }
        public FileAttributes Attributes { get { return Info.Attributes; } set { Info.Attributes = value; } }
        public DateTime CreationTime { get { return Info.CreationTime; } }
        public DateTime LastWriteTime { get { return Info.LastWriteTime; } }
        public DateTime LastAccessTime { get { return Info.LastAccessTime; } }
        public void Refresh() { Info.Refresh(); }
        public override string ToString() { return FullName; }
    }

    public class FileInfo : FileSystemInfo
    {
        private readonly global::System.IO.FileInfo info;

        public FileInfo(string fileName) { info = new global::System.IO.FileInfo(LongPath.ToSystem(fileName)); }
        internal FileInfo(global::System.IO.FileInfo info) { this.info = info; }

        internal override global::System.IO.FileSystemInfo Info { get { return info; } }

        public long Length { get { return info.Length; } }
        public string DirectoryName { get { return LongPath.FromSystem(info.DirectoryName); } }
        public DirectoryInfo Directory { get { return info.Directory == null ? null : new DirectoryInfo(info.Directory); } }
        public void Delete() { info.Delete(); }
    }

    public class DirectoryInfo : FileSystemInfo
    {
        private readonly global::System.IO.DirectoryInfo info;

        public DirectoryInfo(string path) { info = new global::System.IO.DirectoryInfo(LongPath.ToSystem(path)); }
        internal DirectoryInfo(global::System.IO.DirectoryInfo info) { this.info = info; }

        internal override global::System.IO.FileSystemInfo Info { get { return info; } }

        public DirectoryInfo Parent { get { return info.Parent == null ? null : new DirectoryInfo(info.Parent); } }
        public FileInfo[] GetFiles() { return info.GetFiles().Select(f => new FileInfo(f)).ToArray(); }
        public DirectoryInfo[] GetDirectories() { return info.GetDirectories().Select(d => new DirectoryInfo(d)).ToArray(); }
    }

    public enum DriveType
    {
        Unknown = 0,
        NoRootDirectory = 1,
        Removable = 2,
        Fixed = 3,
        Network = 4,
        CDRom = 5,
        Ram = 6
    }

    public class DriveInfo
    {
        private readonly global::System.IO.DriveInfo info;

        public DriveInfo(string driveName) { info = new global::System.IO.DriveInfo(driveName); }

        public string Name { get { return info.Name; } }
        public DriveType DriveType { get { return (DriveType)(int)info.DriveType; } }
    }
}
