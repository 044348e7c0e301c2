using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer
{
    public enum IconSize
    {
        Small,
        Large
    }

    /// <summary>
    /// The shell's icon of a file type, by extension, cached per extension and size. Where the
    /// shell cannot be asked (shell32 is Windows only) every type gets the system's plain
    /// application icon, at the small icon size for a small icon.
    /// </summary>
    public static class IconHandler
    {
        private const uint SHGFI_ICON = 0x100;
        private const uint SHGFI_LARGEICON = 0x0;
        private const uint SHGFI_SMALLICON = 0x1;
        private const uint SHGFI_USEFILEATTRIBUTES = 0x10;
        private const uint FILE_ATTRIBUTE_NORMAL = 0x80;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        private static readonly Dictionary<string, Icon> cache = new Dictionary<string, Icon>(StringComparer.OrdinalIgnoreCase);

        public static Icon IconFromExtension(string extension, IconSize size)
        {
            if (extension == null) extension = string.Empty;
            if (extension.Length > 0 && extension[0] != '.') extension = "." + extension;
            string key = extension + "|" + size;

            lock (cache)
            {
                Icon icon;
                if (cache.TryGetValue(key, out icon)) return icon;

                icon = GetShellIcon(extension, size) ?? (size == IconSize.Small
                    ? Icon.FromHandle(new Bitmap(SystemIcons.Application.ToBitmap(), System.Windows.Forms.SystemInformation.SmallIconSize).GetHicon())
                    : SystemIcons.Application);
                cache[key] = icon;
                return icon;
            }
        }

        private static Icon GetShellIcon(string extension, IconSize size)
        {
            try
            {
                SHFILEINFO info = new SHFILEINFO();
                uint flags = SHGFI_ICON | SHGFI_USEFILEATTRIBUTES | (size == IconSize.Small ? SHGFI_SMALLICON : SHGFI_LARGEICON);
                SHGetFileInfo("file" + extension, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info), flags);
                if (info.hIcon == IntPtr.Zero) return null;
                Icon icon = (Icon)Icon.FromHandle(info.hIcon).Clone();
                DestroyIcon(info.hIcon);
                return icon;
            }
            catch (DllNotFoundException)
            {
                return null;
            }
            catch (EntryPointNotFoundException)
            {
                return null;
            }
        }
    }
}
