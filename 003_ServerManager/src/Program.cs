/*
 * Starts the application: sets up Windows Forms rendering, turns on extra logging from
 * command-line flags, opens a per-user log file, makes sure the shared and per-user data folders
 * exist, creates the settings objects, then runs MainForm until it closes. An exception raised
 * along the way is shown in a warning box instead of escaping Main.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ServerManager.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;

namespace ServerManager
{
    static class Program
    {
        public static string[] Args;

        [STAThread]
        static void Main(string[] args)
        {
            Thread.CurrentThread.Name = "MainThread";
            try
            {
                Args = args;
                Application.EnableVisualStyles();
                // Must run before any window is created, or Windows Forms throws.
                Application.SetCompatibleTextRenderingDefault(false);

                // Runs before the log path is built from UserApplicationDataPath.
                FileSystemHelper.Initialize();
                // commandline parameters
                if (args != null)
                {
                    foreach (string arg in args)
                    {
                        // Flags match exactly and case-sensitively, so "-D" changes nothing; other
                        // arguments are ignored.
                        if (arg == "-d")
                        {
                            Logger.LogDebug = true;
                        }
                        if (arg == "-debugipc")
                        {
                            Logger.LogIpcPackets = true;
                        }
                    }
                }
                // The file is named after the entry assembly, e.g. an assembly named App logs to
                // App.log.
                Logger.Start(String.Format("{0}\\{1}.log", FileSystemHelper.UserApplicationDataPath, Assembly.GetEntryAssembly().GetName().Name));
                Logger.TruncateLogFile();
                if (!Directory.Exists(FileSystemHelper.CommonApplicationDataPath))
                {
                    Directory.CreateDirectory(FileSystemHelper.CommonApplicationDataPath);
                }
                if (!Directory.Exists(FileSystemHelper.UserApplicationDataPath))
                {
                    Directory.CreateDirectory(FileSystemHelper.UserApplicationDataPath);
                }

                IpcServersDat.CreateInstance();
                UserPreferencesDat.CreateInstance();
                AccessPermissionsOptionsDat.CreateInstance();
                MaintenanceDat.CreateInstance();
                new WebProxyDat(null);

                Application.Run(new MainForm());
                // Ends the process once the form closes, even if other foreground threads are
                // still running.
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                CBMessageBox.ShowWarning(Logger.FormatException(ex));
            }
        }
    }
}
