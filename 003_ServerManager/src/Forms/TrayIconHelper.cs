using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using ServerManager.Lib.Forms;

namespace ServerManager.Forms
{
    /// <summary>
    /// The tray icon is a separate program beside the client (cbsmti.exe). It starts with Windows
    /// through a value under the user's Run key; disabling it removes that value and closes the
    /// running icon, enabling it adds the value back and starts the icon.
    /// </summary>
    public static class TrayIconHelper
    {
        private const string TrayIconExe = "cbsmti.exe";
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        private static string ValueName
        {
            get { return Application.ProductName + " Tray Icon"; }
        }

        private static string GetPath(string exeName)
        {
            return Path.Combine(Application.StartupPath, exeName);
        }

        /// <summary>
        /// Starts the tray icon program unless it is already running.
        /// </summary>
        public static void Start()
        {
            Start(TrayIconExe);
        }

        private static void Start(string exeName)
        {
            if (Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exeName)).Length > 0)
            {
                return;
            }
            string path = GetPath(exeName);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(string.Format("The tray icon program '{0}' was not found.", path), path);
            }
            Process.Start(path);
        }

        private static void Close(string exeName)
        {
            foreach (Process p in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exeName)))
            {
                using (p)
                {
                    if (!p.CloseMainWindow())
                    {
                        p.Kill();
                    }
                }
            }
        }

        /// <summary>
        /// Checked when the tray icon does not start with Windows.
        /// </summary>
        public static void SetCheckBox(CheckBox chk)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RunKey))
            {
                chk.Checked = key == null || key.GetValue(ValueName) == null;
            }
        }

        /// <summary>
        /// Applies the check box: checked disables the tray icon, unchecked enables it. When that
        /// fails the box is set back (with the guard raised, so its handler does not run again)
        /// and the error is passed on.
        /// </summary>
        public static void Disable(CheckBox chk, ref bool ignoreCheckedChanged, string exeName, IWin32Window owner)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
                {
                    if (chk.Checked)
                    {
                        key.DeleteValue(ValueName, false);
                        Close(exeName);
                    }
                    else
                    {
                        key.SetValue(ValueName, "\"" + GetPath(exeName) + "\"");
                        Start(exeName);
                    }
                }
            }
            catch (Exception)
            {
                ignoreCheckedChanged = true;
                try
                {
                    SetCheckBox(chk);
                }
                finally
                {
                    ignoreCheckedChanged = false;
                }
                throw;
            }
        }
    }
}
