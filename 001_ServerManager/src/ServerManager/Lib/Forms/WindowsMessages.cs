/*
 * Imports user32 ShowWindow; passing SW_RESTORE (9) restores a minimized window to its earlier
 * size and position.
 */
using System;
using System.Runtime.InteropServices;

namespace ServerManager.Lib.Forms
{
    public static class WindowsMessages
    {
        public const int SW_RESTORE = 9;

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
    }
}
