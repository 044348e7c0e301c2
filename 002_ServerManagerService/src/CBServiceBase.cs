/*
 * Runs a Windows service whose work loop calls the subclass's RunTask once a minute, or installs
 * or removes the service when started with -i or -u. Start picks between installing, removing and
 * handing the process to the Service Control Manager. OnStart sets log flags, calls
 * InitializeService and starts a worker thread in Run, which calls PostStartInitialize once and
 * then alternates RunTask and CBSleep. OnStop clears bRun, waits on blockOnStop, calls MyOnStop
 * and then waits on bIsRunning, so the worker finishes its current pass before the log is closed.
 */
using System;
using System.ServiceProcess;
using System.Threading;
using System.Reflection;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Diagnostics;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Smart;

namespace ServerManager.Service
{
    /// <summary>
    /// The base service that defines what a service is and to its behavior.
    /// </summary>
    public abstract class CBServiceBase : ServiceBase
    {
        /// <summary>
        /// Set by each constructor call, so it holds the most recently built service object.
        /// </summary>
        public static CBServiceBase Instance = null;

        public static DateTime StartDateTime = DateTime.Now;

        /// <summary>
        /// Is the service running or not.
        /// </summary>
        protected bool bIsRunning = false;
        /// <summary>
        /// Ticks at which the service was started.
        /// </summary>
        protected long startTicks = 0;

        /// <summary>
        /// A DateTime tick is 100 ns, so 600,000,000 ticks is 60 seconds, the spacing of RunTask
        /// calls.
        /// </summary>
        private const int INTERVAL = 600000000;
        /// <summary>
        /// Number of work passes between log truncations in Run.
        /// </summary>
        private const int TRUNCATE_COUNTER = 60;

        #region Abstract methods
        /// <summary>
        /// Initialize the individual service.
        /// </summary>
        protected abstract void InitializeService();

        /// <summary>
        /// Service task to run.
        /// </summary>
        /// <param name="currentTime">A value</param>
        protected abstract void RunTask(long currentTime);

        /// <summary>
        /// Called when the service is gracefully shutdown.
        /// </summary>
        protected abstract void MyOnStop();
        #endregion
        
        #region Internal Methods
        [DllImport("advapi32.dll")]
        public static extern IntPtr OpenSCManager(string lpMachineName, string lpSCDB, int scParameter);

        [DllImport("Advapi32.dll")]
        public static extern IntPtr CreateService(IntPtr SC_HANDLE, string lpSvcName, string lpDisplayName,
            int dwDesiredAccess, int dwServiceType, int dwStartType, int dwERRControl, string lpPathName,
            string lpLoadOrderGroup, IntPtr lpdwTagId, string lpDependencies, string lpServiceStartName, string lpPassword);

        [DllImport("advapi32.dll")]
        public static extern void CloseServiceHandle(IntPtr SCHANDLE);

        [DllImport("advapi32.dll")]
        public static extern int StartService(IntPtr SVHANDLE, int dwNumServiceArgs, string lpServiceArgVectors);

        [DllImport("advapi32.dll")]
        public static extern IntPtr OpenService(IntPtr SCHANDLE, string lpSvcName, int dwNumServiceArgs);

        [DllImport("advapi32.dll")]
        public static extern int DeleteService(IntPtr SVHANDLE);

        [DllImport("kernel32.dll", EntryPoint="GetLastError")]
        public static extern int GetLastError();

        #endregion

        #region Constructors

        /// <summary>
        /// ProductName comes from the entry assembly's product attribute through Windows Forms.
        /// </summary>
        protected CBServiceBase()
            : this(System.Windows.Forms.Application.ProductName)
        {
        }

        /// <summary>
        /// Constructs the service with the given name.
        /// </summary>
        /// <param name="serviceName">The name of the service.</param>
        protected CBServiceBase(string serviceName)
        {
            // The logger is started before the unhandled exception hook is added, so the hook's
            // own file is a separate fallback to the main log.
            Instance = this;
            ServiceName = serviceName;
            Logger.Start(OutputFileName);
            AppDomain currentDomain = AppDomain.CurrentDomain;
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExceptionHandler);
        }
        #endregion

        #region Member Variables

        /// <summary>
        /// Cleared by OnStop; the worker loop and CBSleep poll it to end.
        /// </summary>
        protected bool bRun = true;

        /// <summary>
        /// Stays true until the worker has finished PostStartInitialize and its first sleep, or has
        /// failed; OnStop waits on it so MyOnStop never runs during that start-up phase.
        /// </summary>
        protected bool blockOnStop = true;

        #endregion

        #region Methods

        /// <summary>
        /// Builds a path of the form common application data folder, a backslash, the entry
        /// assembly's name and ".log".
        /// </summary>
        private string OutputFileName
        {
            get { return string.Format(@"{0}\{1}.log", Lib.IO.FileSystemHelper.CommonApplicationDataPath, Assembly.GetEntryAssembly().GetName().Name); }
        }

        /// <summary>
        /// Starts the service or installs or uninstalls it.
        /// </summary>
        /// <param name="args">The commandline arguments.</param>
        protected void Start(string[] args)
        {
            try
            {
                // The first "-i" or "-u" argument wins and ends the call without starting the
                // service; other arguments are ignored here.
                for (int n = 0; n < args.Length; n++)
                {
                    if (args[n] == "-i")
                    {
                        // Console logging is turned on because install and uninstall run from a
                        // command prompt, not under the Service Control Manager.
                        Logger.LogToConsole = true;
                        InstallService();
                        return;
                    }
                    else if (args[n] == "-u")
                    {
                        Logger.LogToConsole = true;
                        UnInstallService();
                        return;
                    }
                }
                // Hands this object to the Service Control Manager, which later calls OnStart and
                // OnStop on it.
                Run(new ServiceBase[] { this });
            }
            catch (Exception e)
            {
                Logger.Log(Priority.Error, e.Message + "\r\n" + e.StackTrace);
                throw e;
            }
        }

        /// <summary>
        /// Initialize the serivce and start the thread to process tasks.
        /// </summary>
        /// <param name="args"></param>
        protected override void OnStart(string[] args)
        {
            try
            {
                // These are the service start parameters, so flags can be combined, for example
                // "-v -testsmart" turns on both debug logging and the SMART test mode.
                for (int n = 0; n < args.Length; n++)
                {
                    //-v turn on verbose mode
                    if (args[n] == "-v")
                    {
                        Logger.LogDebug = true;
                    }

                    if (args[n] == "-debugipc")
                    {
                        Logger.LogIpcPackets = true;
                    }

                    if (args[n] == "-testsmart")
                    {
                        SmartHelper.TestSmart = true;
                    }
                }

                Logger.Log(Priority.Notice, "Initializing...");
                // Runs on the control thread before the worker exists, so the subclass can prepare
                // state that RunTask will use.
                InitializeService();

                // The worker runs on its own thread so OnStart returns to the Service Control
                // Manager without waiting on the work loop.
                Thread thread = new Thread(new ThreadStart(this.Run));
                thread.Start();

                this.startTicks = System.DateTime.Now.Ticks;
                Logger.Log(Priority.Notice, "Service started");
            }
            catch (Exception e)
            {
                Logger.Log(Priority.Error, string.Format("{0}\r\nStacktrace:\r\n{1}", e.Message, e.StackTrace));
                throw e;
            }
        }

        private void InputHandler(ConsoleCtrl.ConsoleEvent consoleEvent)
        {
            if (consoleEvent == ConsoleCtrl.ConsoleEvent.CtrlC)
            {
                OnStop();
            }
        }

        /// <summary>
        /// When service is stopping, shutdown the service and stop the tast thread.
        /// </summary>
        protected override void OnStop()
        {
            try
            {
                Logger.Log(Priority.Notice, "Stopping...");
                this.bRun = false;
                // Polled every 100 ms; a stop sent during start-up waits here until Run reaches
                // its loop or fails.
                while (blockOnStop)
                {
                    Thread.Sleep(100);
                }

                // Runs after bRun is false, so the worker is at most finishing one RunTask pass or
                // one second of sleep.
                MyOnStop();

                // Waits for Run to leave its loop so the last log lines are written before the
                // logger is closed.
                while (this.bIsRunning)
                {
                    Thread.Sleep(100);
                }

                Logger.Log(Priority.Notice, "Stopped " + ServiceName + " " + System.Windows.Forms.Application.ProductVersion);

                Logger.Close();
            }
            catch (Exception e)
            {
                Logger.Log(Priority.Error, e.Message);
                throw e;
            }
        }

        public bool IsShuttingDown()
        {
            // True from the moment OnStop clears bRun, even while the worker is still finishing.
            return !this.bRun;
        }

        protected override void  OnShutdown()
        {
            Logger.Log(Priority.Notice, "The operating system is shutting down.");
            // Reuses the full stop sequence so a system shutdown waits for the worker just as a
            // normal stop does.
            OnStop();
            base.OnShutdown();
        }

        /// <summary>
        /// Virtual method in order to provide a post initialize service.
        /// </summary>
        protected virtual void PostStartInitialize(long currentTime)
        {
            return;
        }

        /// <summary>
        /// Runs the service task once per interval until the service is stopped.
        /// </summary>
        private void Run()
        {
            try
            {
                this.bIsRunning = true;
                // The log is truncated once each time the worker starts, in addition to the
                // periodic truncation in the loop.
                Lib.Logging.Logger.TruncateLogFile();
                int iTruncateCounter = 0;
                DateTime currentTime = System.DateTime.Now;
                // Removes seconds and milliseconds so the schedule lines up with whole minutes;
                // for example 10:15:42.337 becomes 10:15:00.
                System.TimeSpan TS = new System.TimeSpan(0, 0, 0, currentTime.Second, currentTime.Millisecond);
                currentTime = currentTime.Subtract(TS);
                // Rebuilding from its fields also drops any ticks below a millisecond left after
                // the subtraction.
                currentTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, currentTime.Hour, currentTime.Minute, currentTime.Second);
                long nextTime = currentTime.Ticks;
                try
                {
                    if (this.bRun)
                    {
                        // An error here is logged but the loop still starts, so one failed
                        // post-start step does not stop the service.
                        PostStartInitialize(nextTime);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(Priority.Error, "Initialization error.  Please report this error to EvriVio.  Error: " + ex.Message);
                }
                
                // The first RunTask call happens at the next minute boundary after start, not at
                // once.
                nextTime = this.CBSleep(nextTime);
                // From here OnStop may go on to MyOnStop while the loop runs.
                blockOnStop = false;
                while (this.bRun)
                {
                    // Each pass has its own catch, so one failing RunTask is logged and the next
                    // minute's pass still runs.
                    try
                    {
                        RunTask(nextTime);
                        //force GC
                        System.GC.Collect();
                    }
                    catch (Exception ex)
                    {
                        string exMsg = string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace);

                        Logger.Log(Priority.Error, exMsg);
                    }
                    // Tracing the counter from 0: the first truncation happens on the 61st pass,
                    // after which it is reset to 1 and reaches 60 again 59 passes later.
                    if (iTruncateCounter >= TRUNCATE_COUNTER) //truncate log every 60 runs
                    {
                        Logger.Log(Priority.Debug, "Attempting to truncate service log file...");
                        iTruncateCounter = 1;
                        Lib.Logging.Logger.TruncateLogFile();
                    }
                    else
                    {
                        iTruncateCounter++;
                    }

                    nextTime = this.CBSleep(nextTime);
                }
            }
            catch (Exception ex)
            {
                // Clears the flag on a failure outside the inner catches so a waiting OnStop is
                // not held forever.
                this.blockOnStop = false;
                Logger.Log(Priority.Error, string.Format("Service thread failed.  Error: {0}", ex.Message));
            }
            // Set on both the normal and the failed exit, letting OnStop finish its second wait.
            this.bIsRunning = false;
        }

        /// <summary>
        /// Sleeps in one second steps until the next one minute interval after the given time is reached
        /// or the service is stopping.
        /// </summary>
        private long CBSleep(long startTicks)
        {
            // The first loop skips whole intervals that have already passed but keeps the last
            // one; for example from start T, if now is T+250 s, the result is T+240 s, which is in
            // the past, so the method returns without sleeping and RunTask runs at once.
            long nextWakeupTime = startTicks + INTERVAL;
            while (nextWakeupTime + INTERVAL < DateTime.Now.Ticks)
            {
                nextWakeupTime += INTERVAL;
            }

            //sleep one second at a time until the next wakeup time, pulling it back if the clock was set back.
            while (this.bRun == true && System.DateTime.Now.Ticks < nextWakeupTime)
            {
                // If the clock was set back by more than an interval, the wakeup time is moved
                // back a minute at a time so the service does not sleep for the whole gap.
                while (nextWakeupTime - INTERVAL > DateTime.Now.Ticks)
                {
                    nextWakeupTime -= INTERVAL;
                }
                // One-second steps let a stop request end the sleep within about a second.
                Thread.Sleep(1000);
            }
            // The returned time becomes the start for the next call, so the schedule stays on
            // minute steps rather than drifting with RunTask's run time.
            return nextWakeupTime;
        }

        /// <summary>
        /// Installs the service.
        /// </summary>
        private void InstallService()
        {
            const int STANDARD_RIGHTS_REQUIRED = 0xF0000;
            const int SERVICE_WIN32_OWN_PROCESS = 0x00000010;

            const int SC_MANAGER_CREATE_SERVICE = 0x0002;
            const int SERVICE_AUTO_START = 0x00000002;

            const int SERVICE_ERROR_NORMAL = 1;

            const int SERVICE_QUERY_CONFIG = 0x00000001;
            const int SERVICE_CHANGE_CONFIG = 0x00000002;
            const int SERVICE_QUERY_STATUS = 0x00000004;
            const int SERVICE_ENUMERATE_DEPENDENTS = 0x00000008;
            const int SERVICE_START = 0x00000010;
            const int SERVICE_STOP = 0x00000020;
            const int SERVICE_PAUSE_CONTINUE = 0x00000040;
            const int SERVICE_INTERROGATE = 0x00000080;
            const int SERVICE_USER_DEFINED_CONTROL = 0x00000100;

            // The bits combine to 0xF01FF, the standard rights plus every service-specific right
            // listed above.
            const int SERVICE_ALL_ACCESS = (STANDARD_RIGHTS_REQUIRED | SERVICE_QUERY_CONFIG |
                                            SERVICE_CHANGE_CONFIG | SERVICE_QUERY_STATUS |
                                            SERVICE_ENUMERATE_DEPENDENTS | SERVICE_START | SERVICE_STOP | SERVICE_PAUSE_CONTINUE |
                                            SERVICE_INTERROGATE | SERVICE_USER_DEFINED_CONTROL);
            IntPtr hSCManager = IntPtr.Zero;
            IntPtr hService = IntPtr.Zero;
            try
            {
                Logger.Log(Priority.Notice, "Installing the " + this.ServiceName + " service...");

                // The service is registered to run this same executable, which then goes down the
                // Run path because it gets no -i or -u argument.
                string InstallPath = Assembly.GetEntryAssembly().Location;
                hSCManager = OpenSCManager(null, null, SC_MANAGER_CREATE_SERVICE);
                if (hSCManager == IntPtr.Zero)
                {
                    throw new Exception("Unable to open Windows Service Control Manager.");
                }

                // Registers an auto-start service in its own process with display name equal to
                // the service name; the null account and password leave it under the Service
                // Control Manager's default account.
                hService = CreateService(hSCManager, ServiceName, ServiceName, SERVICE_ALL_ACCESS, SERVICE_WIN32_OWN_PROCESS,
                                SERVICE_AUTO_START, SERVICE_ERROR_NORMAL, InstallPath, null, IntPtr.Zero, null, null, null);
                if (hService == IntPtr.Zero)
                {
                    // The error code is read at once, before other calls that may change it.
                    int lastError = GetLastError();
                    string message = GetMessageWithException(lastError);
                    throw new Exception("Unable to create service. " + message);
                }
                Logger.Log(Priority.Notice, "Successfully installed the " + this.ServiceName + " service.");
            }
            finally
            {
                // Each close is tried on its own, so a failure closing one handle does not skip
                // the other; both run even if opening failed and a handle is still zero.
                try
                {
                    CloseServiceHandle(hService);
                }
                catch (Exception) { }
                try
                {
                    CloseServiceHandle(hSCManager);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Uninstalls the service.
        /// </summary>
        private void UnInstallService()
        {
            const int GENERIC_WRITE = 0x40000000;
            const int DELETE = 0x10000;
            IntPtr hSCManager = IntPtr.Zero;
            IntPtr hService = IntPtr.Zero;
            try
            {
                Logger.Log(Priority.Notice, "Uninstalling the " + this.ServiceName + " service.");

                // Only write access to the manager is needed here, since the service is opened
                // with its own DELETE right next.
                hSCManager = OpenSCManager(null, null, GENERIC_WRITE);
                if (hSCManager == IntPtr.Zero)
                {
                    throw new Exception("Unable to open Windows Service Control Manager.");
                }

                // The third argument passed is the DELETE access right requested on the service
                // handle.
                hService = OpenService(hSCManager, ServiceName, DELETE);
                if (hService == IntPtr.Zero)
                {
                    throw new Exception("Unable to open service.");
                }

                // DeleteService returns zero on failure, which is turned into an exception so the
                // caller sees the uninstall did not complete.
                if (DeleteService(hService) == 0)
                {
                    throw new Exception("Unable to delete service.");
                }
                Logger.Log(Priority.Notice, "Successfully uninstalled the " + this.ServiceName + " service.");
            }
            finally
            {
                try
                {
                    CloseServiceHandle(hService);
                }
                catch (Exception) { }
                try
                {
                    CloseServiceHandle(hSCManager);
                }
                catch (Exception) { }
            }
        }
        /// <summary>
        /// Get user friendly error message from last error number.
        /// </summary>
        /// <param name="LastError">Last Error Number</param>
        /// <returns>User friendly message.</returns>
        private string GetMessageWithException(int LastError)
        {
            // OR-ing a Win32 error code into 0x80070000 gives its failure HRESULT; for example
            // error 5 becomes 0x80070005, which ThrowExceptionForHR turns into an access-denied
            // exception whose message is returned.
            const int FACILITY_WIN32 = unchecked((int)0x80070000);
            try
            {
                // HRESULT_FROM_WIN32
                Marshal.ThrowExceptionForHR(FACILITY_WIN32 | LastError);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            // Reached only if no exception was thrown for the code.
            return "";
        }

        private void UnhandledExceptionHandler(Object sender, UnhandledExceptionEventArgs args)
        {
            try
            {
                // A thrown object that is not an Exception makes this cast fail, which the outer
                // catch swallows.
                Exception e = (Exception)args.ExceptionObject;
                // Written straight to its own file rather than through the logger, which may not
                // be usable at this point.
                string outputFileName = string.Format(@"{0}\UnhandledException.log", Lib.IO.FileSystemHelper.CommonApplicationDataPath);
                DateTime dt = System.DateTime.Now;
                // A fixed culture keeps the timestamp format the same on every system locale.
                CultureInfo provider = new CultureInfo("en-US");
                string strToWrite = string.Format("<{0}> {1} {2}\r\n{3}", Priority.Error, dt.ToString("MM/dd/yyyy HH:mm:ss", provider), e.Message, e.StackTrace);

                using (StreamWriter sw = File.AppendText(outputFileName))
                {
                    sw.WriteLine(strToWrite);
                }
            }
            catch (Exception)
            {
                //do nothing here.
            }
        }

        #endregion
    }
}
