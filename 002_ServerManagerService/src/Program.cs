/*
 * Runs the monitoring service. Main creates the single Program, which loads configuration data,
 * licenses, the IPC server and the syslog and SNMP listeners. On each timer tick it re-enables
 * items whose temporary disable has run out, reschedules, starts monitors, reports and auto
 * configurators that are due, trims history and writes web output. Work in progress is tracked in
 * three lock-guarded dictionaries. An item is added before it is queued and removed by its
 * observer Complete callback, so a key that is present means "still running" and blocks a second
 * start. Data edits arrive through the IPC change event and trigger only the matching rescheduling
 * or restarts. Stopping signals everything and then polls until the dictionaries are empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Management;
using ServerManager.Lib.Wmi;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Actions.SnmpTrap;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Licensing;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Service.Ipc;
using ServerManager.Service.Syslog;
using ServerManager.Service.Licensing;
using ServerManager.Lib.Web;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Threading;
using System.Threading.Tasks;
using ServerManager.Lib.Email;
using ServerManager.Lib.IO;
using ServerManager.Lib.History;
using ServerManager.Service.Snmp;

namespace ServerManager.Service
{
  /// <summary>
  /// Serves as the service host and as the observer that monitors, auto configurators and reports
  /// call back when they finish. Other code reaches it through the static WindowsService field.
  /// </summary>
  public class Program : CBServiceBase, IMonitorObserver, IAutoConfigObserver, IReportObserver, IStatus
  {
    #region Globals

    #region Private
    /// <summary>
    /// Monitors that are queued or running, keyed by HashCode. SignalMonitorToStop builds that key
    /// from a host/template pair. RefreshMonitors and ExecuteMonitor add entries; Complete removes
    /// them, as does a failed queue. Lock this dictionary for every access.
    /// </summary>
    private Dictionary<ulong, BaseMonitor> executingMonitors = new Dictionary<ulong, BaseMonitor>();
    /// <summary>
    /// Connected WMI scopes per host id. New monitors reuse them, and Complete updates them from
    /// each finished monitor. Code that needs both locks takes executingMonitors first and this one
    /// second, as Complete and RefreshMonitors do.
    /// </summary>
    private Dictionary<uint, System.Management.ManagementScope> cachedManagementScopes = new Dictionary<uint, System.Management.ManagementScope>(); //HostID, Scope
    /// <summary>
    /// Separate per-host cache for scopes on the Root\DEFAULT namespace. Only
    /// GetRootDefaultManagementScope fills it, and Complete never touches it.
    /// </summary>
    private Dictionary<uint, System.Management.ManagementScope> cachedRootDefaultManagementScopes = new Dictionary<uint, System.Management.ManagementScope>(); //HostID, Scope
    /// <summary>
    /// Auto configurators pending or running, keyed by configuration id. Presence blocks a
    /// scheduled or on-demand second start until Complete removes the entry.
    /// </summary>
    private Dictionary<uint, AutoConfigCfg> executingAutoConfigs = new Dictionary<uint, AutoConfigCfg>();
    /// <summary>
    /// Reports pending or running, keyed by id. The values are the copies made in _ExecuteReport,
    /// not the items held in ReportsDat.
    /// </summary>
    private Dictionary<uint, ReportCfg> executingReports = new Dictionary<uint, ReportCfg>();
    /// <summary>
    /// Daily schedule that paces the licensing refresh and the rescheduling of monitors, reports
    /// and auto configurators in RunTask.
    /// </summary>
    private FixedScheduleCfg reSchedule;
    private FixedScheduleCfg truncateHistorySchedule;
    /// <summary>
    /// Starts at the default DateTime, whose Ticks is 0. The first tick therefore always
    /// reschedules, and RunTask uses Ticks &gt; 0 to tell later passes from the first.
    /// </summary>
    private DateTime nextReScheduleTime;
    /// <summary>
    /// Also starts at the default value, so TruncateHistory runs on the first tick and then once a
    /// day.
    /// </summary>
    private DateTime nextTruncateHistoryScheduleTime;
    #endregion

    #region Public
    public UdpSyslogServer UdpSyslogServer { get { return udpSyslogServer; } }
    public TcpSyslogServer TcpSyslogServer { get { return tcpSyslogServer; } }
    public SnmpServer SnmpServer { get { return snmpServer; } }
    public Dats Dats { get { return dats; } }
    #endregion

    #endregion

    #region Constructors
    private UdpSyslogServer udpSyslogServer;
    private TcpSyslogServer tcpSyslogServer;
    private SnmpServer snmpServer;
    private Dats dats;
    private IpcServer ipcServer;
    /// <summary>
    /// Set in the constructor to the one instance Main creates.
    /// </summary>
    public static Program WindowsService;

    /// <summary>
    /// FileSystemHelper is initialized before the service object exists. The constructor then runs
    /// the service through Start.
    /// </summary>
    static void Main(string[] args)
    {
      try
      {
        FileSystemHelper.Initialize();
        new Program(args);
      }
      catch (Exception ex)
      {
        // Only the message of an escaping exception is written to the console; nothing else is
        // logged here.
        System.Console.WriteLine(ex.Message);
      }
    }

    private Program(string[] args)
    {
      WindowsService = this;

      // The reschedule runs daily at the time of day FixedScheduleCfg holds when none is set.
      reSchedule = new FixedScheduleCfg();
      reSchedule.FrequencyType = FrequencyTypes.Daily;

      truncateHistorySchedule = new FixedScheduleCfg();
      truncateHistorySchedule.FrequencyType = FrequencyTypes.Daily;
      // History truncation also runs daily, at the fixed time of day built here.
      truncateHistorySchedule.TimeOfDay = new TimeOfDay(1, 0, DateTime.Now);

      // Start comes last, so both schedules exist before any service callback that reads them
      // runs.
      Start(args);
    }
    #endregion

    /// <summary>
    /// IPC configuration loads before Dats is built. Licensing is refreshed here so dats.Licenses
    /// is filled before PostStartInitialize scrubs nodes and before the first tick's license
    /// checks.
    /// </summary>
    protected override void InitializeService()
    {
      Ipc.Config.Load();
      dats = new Dats();

      RefreshLicensing();
    }

    /// <summary>
    /// ticks is a DateTime tick count. Nodes are scrubbed before the IPC server is created, and the
    /// IPC change handler is attached before the listeners it restarts and refreshes are built.
    /// </summary>
    protected override void PostStartInitialize(long ticks)
    {
      LicensingHelper.ScrubNodes(dats);
      ipcServer = new IpcServer(dats);
      ipcServer.OnDatChanged += new IpcServer.OnDatChangedHandler(ipcServer_OnDatChanged);

      // A failure to install the SNMP agent is swallowed, so startup continues without it.
      try { SnmpTrapCfg.InstallSnmpAgent(); }
      catch { }

      // SystemStatus is loaded before the listeners and monitors start, since the run methods read
      // state through SystemStatus.GetState.
      SystemStatus.Load();

      udpSyslogServer = new UdpSyslogServer(dats);
      tcpSyslogServer = new TcpSyslogServer(dats);
      snmpServer = new SnmpServer(dats);
      // Started now, not at the first tick, so the syslog consolidation monitors store what known senders send
      // meanwhile; past the trial's end nothing starts, as at the tick.
      if (!InstalledLicenses.IsDemoExpired)
        RefreshMonitors(new DateTime(ticks));
    }

    #region Event Handler
    /// <summary>
    /// Shuts down in order. IPC stops first, so no new on-demand requests or data-change events
    /// arrive. The listeners stop next. Monitors, reports and auto configurators are then
    /// signalled, and the method waits for all of them. The null checks cover a stop that comes
    /// before PostStartInitialize has built these objects.
    /// </summary>
    protected override void MyOnStop()
    {
      //Shutdown IPC server
      if (ipcServer != null)
      {
        ipcServer.Stop();
      }

      //Shutdown syslog listeners
      if (tcpSyslogServer != null)
      {
        tcpSyslogServer.SignalStop();
      }

      if (udpSyslogServer != null)
      {
        udpSyslogServer.SignalStop();
      }

      if (snmpServer != null)
      {
        snmpServer.Stop();
      }

      // false signals every executing monitor, whatever its license.
      ShutdownMonitors(false);

      // ToList snapshots the values because Complete callbacks may remove entries while stop is
      // being signalled.
      lock (executingReports)
      {
        foreach (var r in executingReports.Values.ToList())
        {
          // A report is signalled through BaseCfg of the copy that _ExecuteReport stored.
          r.BaseCfg.SignalStop();
        }
      }

      lock (executingAutoConfigs)
      {
        foreach (var a in executingAutoConfigs.Values.ToList())
        {
          a.SignalStop();
        }
      }

      //And now hang around until all monitors stop executing
      while (tcpSyslogServer != null && tcpSyslogServer.IsRunning)
      {
        System.Threading.Thread.Sleep(100);
      }

      while (udpSyslogServer != null && udpSyslogServer.IsRunning)
      {
        System.Threading.Thread.Sleep(100);
      }

      // Each wait loop re-reads the count under the lock and sleeps outside it. This lets the
      // Complete callbacks take the lock and empty the dictionary, and the loop ends only at a
      // count of zero.
      bool stillExecuting = true;
      while (stillExecuting)
      {
        lock (executingMonitors)
        {
          stillExecuting = executingMonitors.Count > 0;
        }

        System.Threading.Thread.Sleep(100);
      }

      stillExecuting = true;
      while (stillExecuting)
      {
        lock (executingReports)
        {
          stillExecuting = executingReports.Count > 0;
        }

        System.Threading.Thread.Sleep(100);
      }

      stillExecuting = true;
      while (stillExecuting)
      {
        lock (executingAutoConfigs)
        {
          stillExecuting = executingAutoConfigs.Count > 0;
        }

        System.Threading.Thread.Sleep(100);
      }
    }

    /// <summary>
    /// With checkLicense true, it stops only monitors whose template type is no longer licensed;
    /// with false, it stops every monitor. It only signals. Entries leave the dictionary later,
    /// when each monitor calls Complete.
    /// </summary>
    private void ShutdownMonitors(bool checkLicense)
    {
      lock (executingMonitors)
      {
        foreach (var monitor in executingMonitors.Values.ToList())
        {
          if (checkLicense)
          {
            if (!dats.IsTemplateLicensed(monitor.TemplateCfg.BaseCfg.Type))
              monitor.SignalStop();
          }
          else
          {
            monitor.SignalStop();
          }
        }
      }
    }

    /// <summary>
    /// One of the cfg classes is telling us that there was no license.  We need to stop execution of stuff right now.
    /// </summary>
    public void OnLicenseReturned()
    {
      ShutdownMonitors(true);
    }


    /// <summary>
    /// Reloads installed licenses and recomputes IsViolating. A failed Initialize is logged, and
    /// the loop still runs over whatever Items holds. Each license is first reset to not violating.
    /// It becomes violating only when it is limited, has a valid grace period, is in that grace
    /// period, and GracePeriodExpiration has passed. For example, with an expiration of yesterday,
    /// a notice is logged, an email may be sent and IsViolating is set true. The per-license try
    /// keeps one bad license from skipping the rest.
    /// </summary>
    private void RefreshLicensing()
    {
      try
      {
        InstalledLicenses.Initialize();
      }
      catch (Exception ex)
      {
        Logger.Log(Priority.Critical, ex.Message);
      }

      dats.Licenses = InstalledLicenses.Items;

      try
      {
        foreach (License license in dats.Licenses)
        {
          try
          {
            license.IsViolating = false;

            if (!license.IsUnlimited && license.IsGracePeriodValid && license.IsInGracePeriod)
            {
              // The product's current host count is filled into the notice templates. The last
              // ReplaceTags argument selects the HTML variant.
              int cnt = dats.GetCurrentHostCount(license.Product);
              string txt = license.ReplaceTags(Properties.Resources.GraceNotice_txt, cnt, false);
              string html = license.ReplaceTags(Properties.Resources.GraceNotice_html, cnt, true);

              this.Status(Priority.Notice, string.Format("[Licensing] License violation.\r\n{0}\r\n", txt));

              // Before the expiration, only the Notice entry above is written; the email and the
              // violation flag wait until the date passes.
              if (license.GracePeriodExpiration <= DateTime.Now)
              {
                if (!string.IsNullOrEmpty(dats.EmailDat.AdminEmail))
                {
                  DateTime? last = dats.EmailDat.GetLastTimeUpgradeNagEmailed(license.Key);
                  // Limits the nag email to once per day by comparing day of year. If it was last
                  // sent on day 40 and today is day 41, it is sent; if it was already sent on day
                  // 41, it is skipped. The send time is stored right after queuing the email.
                  if (last == null || last.Value.DayOfYear < DateTime.Now.DayOfYear)
                  {
                    SendNotificationEmail(string.Format("{0} Over Install Notice", license.ProductName), txt, html);
                    dats.EmailDat.SetLastTimeUpgradeNagEmailed(license.Key);
                  }
                }

                this.Status(Priority.Critical, string.Format("[Licensing] License violation. Grace period expired.  License: {0}", license.ToShortString()));
                license.IsViolating = true;
              }
            }
          }
          catch (Exception ex)
          {
            this.Status(Priority.Warning, string.Format("Unable to refresh license.  License: {0}  Error: {1}", license.Key, ex.Message));
          }
        }
      }
      catch (Exception ex)
      {
        this.Status(Priority.Warning, string.Format("[Licensing] Unable to refresh licensing. {0}", ex.Message));
      }
    }

    /// <summary>
    /// Emails the administrator only when an admin address is set. The License is built from the
    /// exception's License value, and the notice is sent on a background thread.
    /// </summary>
    public void SendInvalidRegistationEmail(ZalroTro.IxteRoException lex)
    {
      if (!string.IsNullOrEmpty(Dats.EmailDat.AdminEmail))
      {
        License license = new License(lex.License);

        string txt = license.ReplaceTags(ServerManager.Service.Properties.Resources.InvalidRegistrationNotice_txt);
        string html = license.ReplaceTags(ServerManager.Service.Properties.Resources.InvalidRegistrationNotice_html);

        SendNotificationEmail(string.Format("{0} - Invalid Registration Notice", license.ProductName), txt, html);
      }
    }

    /// <summary>
    /// Sends each email on its own new thread, so SMTP work never blocks the tick or the caller.
    /// The three strings travel as one array in the order subject, text, html.
    /// </summary>
    private void SendNotificationEmail(string subject, string txt, string html)
    {
      System.Threading.Thread t = new System.Threading.Thread(new ParameterizedThreadStart(SendNotificationEmail));
      t.Start(new String[] { subject, txt, html });
    }

    /// <summary>
    /// Thread entry for the email. Any argument that is not a three-string array is ignored. The
    /// text becomes the message body and the HTML an attachment. All exceptions are caught and
    /// logged, because an unhandled exception on this thread would end the process.
    /// </summary>
    private void SendNotificationEmail(object userData)
    {
      try
      {
        if (!(userData is String[]))
          return;

        String[] args = (String[])userData;

        if (args.Length != 3)
          return;

        SmtpMail msg = SmtpMail.CreateInstance();
        msg.Subject = args[0];
        msg.To = dats.EmailDat.AdminEmail;
        msg.IgnoreHtmlReferences = true;
        msg.Message = args[1];
        msg.HtmlAttachment = new HtmlAttachment(args[2]);
        msg.SendMail(dats);

        this.Status(Lib.Logging.Priority.Notice, string.Format("[Licensing] Sent license violation notification email to '{0}'.", dats.EmailDat.AdminEmail));
      }
      catch (Exception ex)
      {
        this.Status(Lib.Logging.Priority.Warning, string.Format("[Licensing] Unable to send license violation notification email.  {0}", ex.Message));
      }
    }

    /// <summary>
    /// IStatus implementation that forwards to the shared Logger.
    /// </summary>
    public void Status(Priority pri, string msg)
    {
      Logger.Log(pri, msg);
    }

    /// <summary>
    /// Maps each changed data set, compared by reference, to the work it affects. SchedulesDat is
    /// in every group, so a schedule edit reschedules monitors, auto configurators and reports and
    /// resyncs timer callbacks. Syslog settings restart both syslog listeners, and SNMP settings
    /// refresh the SNMP server.
    /// </summary>
    private void ipcServer_OnDatChanged(object sender, BaseDat baseDat)
    {
      this.Status(Priority.Debug, string.Format("{0} was updated.", baseDat.GetType().Name));

      var now = DateTime.Now;

      if (
        baseDat == dats.HostTemplateLinksDat ||
        baseDat == dats.HostGroupTemplateLinksDat ||
        baseDat == dats.HostTemplateGroupLinksDat ||
        baseDat == dats.HostGroupTemplateGroupLinksDat ||

        baseDat == dats.HostGroupsDat ||
        baseDat == dats.TemplateGroupsDat ||

        baseDat == dats.HostsDat ||
        baseDat == dats.TemplatesDat ||
        baseDat == dats.SchedulesDat)
      {
        // Rescheduling comes before RefreshMonitors, so monitors created right after see the new
        // next times.
        UpdateMonitorSchedules(now);
        RefreshMonitors(now);
      }

      if (
        baseDat == dats.AutoConfigsDat ||
        baseDat == dats.SchedulesDat)
      {
        UpdateAutoConfigSchedules(now);
      }

      if (
        baseDat == dats.ReportsDat ||
        baseDat == dats.SchedulesDat)
      {
        UpdateReportSchedules(now);
      }

      if (
        baseDat == dats.ActionsDat ||
        baseDat == dats.FiltersDat ||
        baseDat == dats.TemplatesDat ||
        baseDat == dats.SchedulesDat)
      {
        // Actions, filters, templates and schedules all feed the timer-callback state kept by
        // SystemStatus, so any of them triggers a resync.
        SystemStatus.SynchronizeTimerCallbackStateDats(this);
      }

      if (baseDat == dats.SyslogServerDat)
      {
        // Restart is not awaited, so the IPC callback returns at once while the listeners stop and
        // rebind.
        TaskUtilities.FireAndForget( Restart() );
      }

      if (baseDat == dats.SnmpServerDat)
      {
        snmpServer.Refresh();
      }
    }

    /// <summary>
    /// Signals both listeners before awaiting either, so they shut down in parallel. Both then bind
    /// again, picking up the new syslog settings.
    /// </summary>
    private async Task Restart()
    {
      udpSyslogServer.SignalStop();
      tcpSyslogServer.SignalStop();
      await udpSyslogServer.WaitForStop();
      await tcpSyslogServer.WaitForStop();
      udpSyslogServer.Bind();
      tcpSyslogServer.Bind();
    }
    #endregion

    /// <summary>
    /// One service tick. Once the demo has expired, it only logs and signals every monitor; nothing
    /// else runs. Disabled states are cleared first, so items re-enabled on this tick are started
    /// by RefreshMonitors on the same tick.
    /// </summary>
    protected override void RunTask(long ticks)
    {
      if (InstalledLicenses.IsDemoExpired)
      {
        Logger.Log(Priority.Critical, "Demo expired.");
        ShutdownMonitors(false);
        return;
      }

      var now = new DateTime(ticks);

      ClearDisabledStates(now);

      if (nextReScheduleTime <= now)
      {
        // On the first pass, licensing was already loaded in InitializeService, so it is refreshed
        // only on later daily passes.
        if (nextReScheduleTime.Ticks > 0) //not the first time through
          RefreshLicensing();

        // The next daily time is computed from now before rescheduling, so a slow pass does not
        // repeat on the next tick.
        nextReScheduleTime = reSchedule.CalculateNextTime(now, now, false, false, false);

        UpdateMonitorSchedules(now);
        UpdateReportSchedules(now);
        UpdateAutoConfigSchedules(now);
      }

      RefreshMonitors(now);

      SystemStatus.ExecuteTimerCallbacks(now, this);

      RunReports(now);
      RunAutoConfigs(now);
      TruncateHistory(now);

      // false means output is written only when enabled in WebServerOutputDat, and failures are
      // logged rather than thrown.
      ExecuteWebServerOutput(false);
      ExpireIdleSyslogClients();
      snmpServer.Refresh();
    }

    private void ExpireIdleSyslogClients()
    {
      udpSyslogServer.ExpireCache();
      tcpSyslogServer.RemoveIdleConnections();
    }

    /// <summary>
    /// Re-enables hosts, templates, auto configurators and reports that are enabled, temporarily
    /// disabled and set to auto re-enable. AutoReEnableInterval is in ticks. For example, with an
    /// interval of 6,000,000,000 (10 minutes), an item disabled at 10:00 is re-enabled by the tick
    /// at 10:10 or later. Earlier ticks only log a debug line.
    /// </summary>
    private void ClearDisabledStates(DateTime now)
    {
      EnableDisableCfg ec;
      foreach (var h in dats.HostsDat.Items)
      {
        ec = h.EnableDisableCfg;
        if (ec.Enabled && ec.Disabled && ec.AutoReEnable)
        {
          if ((now.Ticks - ec.DisabledTime.Ticks) >= ec.AutoReEnableInterval)
          {
            ec.Disabled = false;
            // The change is saved through SetItem and then announced to IPC clients, so connected
            // consoles see the re-enabled item.
            dats.HostsDat.SetItem(h, true);
            Ipc.IpcServer.Instance.DatsChanged(dats.HostsDat);
            Status(Priority.Info, string.Format("{0} re-enabled.", h));
          }
          else
          {
            Status(Priority.Debug, string.Format("{0} temporarily disabled.", h));
          }
        }
      }

      // Same re-enable rule, applied to templates.
      foreach (var t in dats.TemplatesDat.Items)
      {
        ec = t.EnableDisableCfg;
        if (ec.Enabled && ec.Disabled && ec.AutoReEnable)
        {
          if ((now.Ticks - ec.DisabledTime.Ticks) >= ec.AutoReEnableInterval)
          {
            ec.Disabled = false;
            dats.TemplatesDat.SetItem(t, true);
            Ipc.IpcServer.Instance.DatsChanged(dats.TemplatesDat);
            Status(Priority.Info, string.Format("{0} re-enabled.", t));
          }
          else
          {
            Status(Priority.Debug, string.Format("{0} temporarily disabled.", t));
          }
        }
      }

      // Same rule for auto configurators.
      foreach (var a in dats.AutoConfigsDat.Items)
      {
        ec = a.EnableDisableCfg;
        if (ec.Enabled && ec.Disabled && ec.AutoReEnable)
        {
          if ((now.Ticks - ec.DisabledTime.Ticks) >= ec.AutoReEnableInterval)
          {
            ec.Disabled = false;
            dats.AutoConfigsDat.SetItem(a, true);
            Ipc.IpcServer.Instance.DatsChanged(dats.AutoConfigsDat);
            Status(Priority.Info, string.Format("{0} re-enabled.", a));
          }
          else
          {
            Status(Priority.Debug, string.Format("{0} temporarily disabled.", a));
          }
        }
      }

      // Same rule for reports.
      foreach (var report in dats.ReportsDat.Items)
      {
        ec = report.EnableDisableCfg;
        if (ec.Enabled && ec.Disabled && ec.AutoReEnable)
        {
          if ((now.Ticks - ec.DisabledTime.Ticks) >= ec.AutoReEnableInterval)
          {
            ec.Disabled = false;
            dats.ReportsDat.SetItem(report, true);
            Ipc.IpcServer.Instance.DatsChanged(dats.ReportsDat);
            Status(Priority.Info, string.Format("{0} re-enabled.", report));
          }
          else
          {
            Status(Priority.Debug, string.Format("{0} temporarily disabled.", report));
          }
        }
      }
    }

    #region IMonitorObserver Methods
    /// <summary>
    /// Called by a monitor when its run ends. An unknown HashCode is logged as orphaned. For
    /// monitors that need WMI, the cache takes the monitor's final scope: null drops the host's
    /// entry so the next run connects afresh, and a non-null scope replaces or adds it. Removing
    /// the entry last frees the key for the next start.
    /// </summary>
    public void Complete(BaseMonitor monitor)
    {
      lock (executingMonitors)
      {
        if (!executingMonitors.ContainsKey(monitor.HashCode))
        {
          Status(Priority.Warning, string.Format("{0} - Received monitor complete callback from orphaned monitor.", monitor.ToString()));
        }
        else
        {
          if (monitor.RequiresManagementScope)
          {
            lock (cachedManagementScopes)
            {
              if (cachedManagementScopes.ContainsKey(monitor.HostCfg.Id))
              {
                if (monitor.ManagementScope == null)
                {
                  cachedManagementScopes.Remove(monitor.HostCfg.Id);
                }
                else
                {
                  cachedManagementScopes[monitor.HostCfg.Id] = monitor.ManagementScope;
                }
              }
              else if ((monitor.ManagementScope != null))
              {
                cachedManagementScopes.Add(monitor.HostCfg.Id, monitor.ManagementScope);
              }
            }
          }

          executingMonitors.Remove(monitor.HashCode);
        }
      }
    }

    /// <summary>
    /// For every template not marked Scan, sets the next run time to now for each host in its
    /// assigned host tree.
    /// </summary>
    private void CreateRealTimeMonitorStateFiles()
    {
      foreach (var tc in dats.TemplatesDat.Items)
      {
        foreach (var hc in tc.GetAssignedHostTree())
        {
          if (!tc.BaseCfg.Scan)
          {
            TemplateFactory.SetNextTime(DateTime.Now, tc, hc);
          }
        }
      }
    }

    /// <summary>
    /// Errors are logged, not thrown, so a bad schedule cannot abort the tick or the IPC change
    /// handler.
    /// </summary>
    private void UpdateMonitorSchedules(DateTime now)
    {
      try
      {
        ScheduleHelper.Reschedule(now, dats);
      }
      catch (Exception ex)
      {
        this.Status(Priority.Warning, string.Format("Re-Schedule Error.  {0}", ex.Message));
      }
    }

    /// <summary>
    /// Walks every enabled host and its assigned template tree, creating a candidate monitor and
    /// matching it against running ones by HashCode. An unlicensed candidate is skipped if new, or
    /// its running twin is signalled to stop. A new, licensed one gets the cached scope and a
    /// cleared state. It is then either started on its own thread when its state is Clear, or
    /// queued on the thread pool when execution is pending. Dedicated-thread monitors already
    /// running are refreshed at the end.
    /// </summary>
    private void RefreshMonitors(DateTime now)
    {
      lock (executingMonitors)
      {
        // Records the monitors launched in this pass, so the closing loop does not refresh them
        // again.
        List<BaseMonitor> started = new List<BaseMonitor>();

        foreach (HostCfg hostCfg in dats.HostsDat.Items)
        {
          if (hostCfg.EnableDisableCfg.Enabled && !hostCfg.EnableDisableCfg.Disabled)
          {
            foreach (TemplateCfg templateCfg in hostCfg.GetAssignedTemplateTree())
            {
              BaseMonitor monitor = null;
              try
              {
                if (!templateCfg.EnableDisableCfg.Enabled)
                  continue;

                if (templateCfg.EnableDisableCfg.Disabled)
                  continue;

                // A monitor object is built even when one is already running, only to get its
                // HashCode and properties; if an entry exists, this object is discarded.
                monitor = templateCfg.CreateMonitor(hostCfg, now, this);

                if (!dats.IsTemplateLicensed(templateCfg.BaseCfg.Type))
                {
                  if (!executingMonitors.ContainsKey(monitor.HashCode))
                  {
                    Status(Priority.Notice, string.Format("{0} - Unable to create monitor.  Template not licensed.", monitor.ToString()));
                    continue;
                  }
                  else
                  {
                    Status(Priority.Notice, string.Format("{0} - Shutting down monitor.  Template not licensed.", monitor.ToString()));
                    executingMonitors[monitor.HashCode].SignalStop();
                    continue;
                  }
                }

                if (!executingMonitors.ContainsKey(monitor.HashCode))
                {
                  lock (cachedManagementScopes)
                  {
                    if (monitor.RequiresManagementScope && cachedManagementScopes.ContainsKey(hostCfg.Id))
                    {
                      monitor.ManagementScope = cachedManagementScopes[hostCfg.Id];
                    }
                  }

                  monitor.ClearMonitorState(now);
                  if (monitor.RequiresDedicatedThread)
                  {
                    MonitorThreadStates state = monitor.PendingDedicatedThreadExecution(now);
                    if (state == MonitorThreadStates.Clear)
                    {
                      Status(Priority.Debug, monitor + " - Starting...");
                      executingMonitors.Add(monitor.HashCode, monitor);
                      monitor.Start();
                      started.Add(monitor);
                    }
                  }
                  else
                  {
                    if (monitor.PendingExecution() == true)
                    {
                      Status(Priority.Debug, monitor + " - Queuing...");
                      executingMonitors.Add(monitor.HashCode, monitor);
                      // The entry is added before queuing, so a quick Complete finds it. If
                      // queuing fails, the entry is removed and the thrown exception is logged by
                      // the catch below with host and template, and the walk continues.
                      if (!ThreadPool.QueueUserWorkItem(new WaitCallback(monitor.Execute)))
                      {
                        executingMonitors.Remove(monitor.HashCode);
                        throw new Exception(monitor + " - Unable to queue.");
                      }

                      started.Add(monitor);
                    }
                  }
                }
                else
                {
                  if (monitor.RequiresDedicatedThread == false)
                  {
                    Status(Priority.Debug, monitor + " - Pending...");
                  }

                  //We'll call the refresh method when we get through all the hosts and templates
                }
              }
              catch (Exception ex)
              {
                this.Status(Priority.Warning, string.Format("{0} ({1}) - {2}", hostCfg.Host, templateCfg.Name, ex.Message));
              }
            }
          }
        }

        // This loop acts on the running instances, not on the discarded candidates. A refresh
        // error is logged per monitor and the loop continues.
        foreach (var monitor in executingMonitors.Values.ToList())
        {
          if (monitor.RequiresDedicatedThread)
          {
            try
            {
              //Done early in this method, so we don't need to do it now
              if (!started.Contains(monitor))
              {
                monitor.Refresh(now);
              }
            }
            catch (Exception ex)
            {
              this.Status(Priority.Warning, string.Format("{0} - Refersh error: {1}", monitor.ToString(), ex.Message));
            }
          }
        }
      }
    }
    #endregion

    #region ExecuteMonitor Methods
    /// <summary>
    /// Runs a host/template pair on demand and reports refusals by throwing to the caller, unlike
    /// the scheduled path, which logs. It always queues to the thread pool. A monitor that needs a
    /// dedicated thread is accepted only when its template SupportsScan.
    /// </summary>
    public void ExecuteMonitor(HostCfg hostCfg, TemplateCfg templateCfg)
    {
      lock (executingMonitors)
      {
        BaseMonitor monitor = templateCfg.CreateMonitor(hostCfg, DateTime.Now, this);

        if (!dats.IsTemplateLicensed(templateCfg.BaseCfg.Type))
        {
          throw new Exception(string.Format("{0} - Unable to create monitor.  Template not licensed.", monitor.ToString()));
        }

        if (executingMonitors.ContainsKey(monitor.HashCode))
        {
          if (monitor.RequiresDedicatedThread)
          {
            throw new Exception(string.Format("{0} - Unable to execute on demand request.  Already running.", monitor.ToString()));
          }
          else
          {
            throw new Exception(string.Format("{0} - Unable to execute on demand request.  Previous execution pending.", monitor.ToString()));
          }
        }

        lock (cachedManagementScopes)
        {
          if (monitor.RequiresManagementScope && cachedManagementScopes.ContainsKey(hostCfg.Id))
          {
            monitor.ManagementScope = cachedManagementScopes[hostCfg.Id];
          }
        }

        // This check happens before anything is added, so a refused request leaves
        // executingMonitors unchanged.
        if (monitor.RequiresDedicatedThread && (!templateCfg.BaseCfg.SupportsScan))
        {
          throw new Exception(string.Format("{0} - Unable to queue on demand request.  The template requires a dedicated thread.", monitor.ToString()));
        }

        Status(Priority.Debug, monitor + " - Queuing on demand request...");
        executingMonitors.Add(monitor.HashCode, monitor);
        if (!ThreadPool.QueueUserWorkItem(new WaitCallback(monitor.Execute)))
        {
          executingMonitors.Remove(monitor.HashCode);
          throw new Exception(monitor + " - Unable to queue on demand request.");
        }
      }
    }
    #endregion

    #region IAutoConfigObserver Methods
    /// <summary>
    /// Called when an auto configurator run ends. It frees the id for the next start, or logs an
    /// unknown id as orphaned.
    /// </summary>
    public void Complete(AutoConfigCfg cfg)
    {
      lock (executingAutoConfigs)
      {
        if (!executingAutoConfigs.ContainsKey(cfg.Id))
        {
          Status(Priority.Warning, string.Format("Auto Configurator ({0}) - Received complete callback from orphaned thread.", cfg.ToString()));
        }
        else
        {
          executingAutoConfigs.Remove(cfg.Id);
        }
      }
    }

    /// <summary>
    /// Reschedules auto configurators group by group, according to each group's schedule. If the
    /// schedule is missing, a notice is logged for each configuration and nothing is rescheduled.
    /// Fixed schedules always reschedule. Range schedules do so only for Seconds, Minutes, Hourly
    /// or Daily; other frequency types are left untouched here.
    /// </summary>
    private void UpdateAutoConfigSchedules(DateTime now)
    {
      ScheduleCfg sc;

      var autoConfigSchedules = dats.AutoConfigsDat.GetItemsGroupedBySchedule();
      foreach (var kvp in autoConfigSchedules)
      {
        sc = dats.SchedulesDat.GetItem(kvp.Key);
        if (sc == null)
        {
          foreach (AutoConfigCfg cfg in kvp.Value)
          {
            Status(Priority.Notice, string.Format("The '{0}' auto configurator does not have a schedule assigned.", cfg.Name));
          }
        }
        else
        {
          switch (sc.Type)
          {
            case ScheduleTypes.Fixed:
              sc.FixedCfg.ReSchedule(now, kvp.Value);
              break;
            case ScheduleTypes.Range:
              switch (sc.RangeCfg.FrequencyType)
              {
                case FrequencyTypes.Seconds:
                case FrequencyTypes.Minutes:
                case FrequencyTypes.Hourly:
                case FrequencyTypes.Daily:
                  sc.RangeCfg.ReSchedule(now, kvp.Value);
                  break;
              }
              break;
          }
        }
      }
    }

    /// <summary>
    /// For each enabled auto configurator, first auto-clears an Error state once the configured
    /// interval has passed since actions last fired. For example, with an interval of 3,000,000,000
    /// ticks (5 minutes) and actions last fired at 12:00, the 12:05 tick clears it. It then starts
    /// the configuration if it is not running and NextTimeExecute is set and due; a value of 0 is
    /// never started by schedule.
    /// </summary>
    private void RunAutoConfigs(DateTime now)
    {
      lock (executingAutoConfigs)
      {
        AutoConfigStateDat state;
        foreach (var cfg in dats.AutoConfigsDat.Items)
        {
          if (cfg.EnableDisableCfg.Enabled && !cfg.EnableDisableCfg.Disabled)
          {
            state = SystemStatus.GetState(cfg);
            if ((state.AutoConfigState == AutoConfigStates.Error) && cfg.ErrorActionsCfg.ActionRulesCfg.AutoClear && (now.Ticks - state.LastTimeActionsFired >= cfg.ErrorActionsCfg.ActionRulesCfg.Interval))
            {
              string msg = string.Format("{0} state automatically cleared at {1}", state.AutoConfigState, now);
              state.ClearState(now, msg, this);
              this.Status(Priority.Notice, msg);
            }

            if (executingAutoConfigs.ContainsKey(cfg.Id))
            {
              Status(Priority.Debug, string.Format("Auto Configurator ({0}) - Pending...", cfg.ToString()));
            }
            else if ((state.NextTimeExecute > 0) && (state.NextTimeExecute <= now.Ticks))
            {
              Status(Priority.Debug, string.Format("Auto Configurator ({0}) - Queuing...", cfg.ToString()));
              executingAutoConfigs.Add(cfg.Id, cfg);
              // Initialize gives the configuration this observer and the tick time before Execute
              // runs on the pool thread.
              cfg.Initialize((IAutoConfigObserver)this, now);
              if (!System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(cfg.Execute)))
              {
                executingAutoConfigs.Remove(cfg.Id);
                throw new Exception(string.Format("Auto Configurator ({0}) - Unable to queue.", cfg.ToString()));
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// On-demand run using the current time rather than a tick time. A pending run causes a throw
    /// to the caller.
    /// </summary>
    public void ExecuteAutoConfig(AutoConfigCfg cfg)
    {
      lock (executingAutoConfigs)
      {
        if (executingAutoConfigs.ContainsKey(cfg.Id))
        {
          throw new Exception(string.Format("AutoConfig ({0}) - Unable to execute on demand request.  Previous execution pending.", cfg.ToString()));
        }

        this.Status(Priority.Debug, string.Format("AutoConfig ({0}) - Queuing on demand request...", cfg.ToString()));
        executingAutoConfigs.Add(cfg.Id, cfg);
        cfg.Initialize((IAutoConfigObserver)this, DateTime.Now);
        if (!System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(cfg.Execute)))
        {
          executingAutoConfigs.Remove(cfg.Id);
          throw new Exception(string.Format("AutoConfig ({0}) - Unable to queue on demand request.", cfg.ToString()));
        }
      }
    }
    #endregion

    #region IReportObserver Methods
    /// <summary>
    /// Called when a report run ends. It frees the report id, or logs an unknown id as orphaned.
    /// </summary>
    public void Complete(ReportCfg reportCfg)
    {
      lock (executingReports)
      {
        if (!executingReports.ContainsKey(reportCfg.Id))
        {
          Status(Priority.Warning, string.Format("{0} - Received report complete callback from orphaned report.", reportCfg.ToString()));
        }
        else
        {
          executingReports.Remove(reportCfg.Id);
        }
      }
    }

    /// <summary>
    /// Same rescheduling rules as auto configurators, applied to report groups.
    /// </summary>
    private void UpdateReportSchedules(DateTime now)
    {
      ScheduleCfg sc;

      var reportSchedules = dats.ReportsDat.GetItemsGroupedBySchedule();
      foreach (var kvp in reportSchedules)
      {
        sc = dats.SchedulesDat.GetItem(kvp.Key);
        if (sc == null)
        {
          foreach (var report in kvp.Value)
          {
            Status(Priority.Notice, string.Format("The '{0}' report does not have a schedule assigned.", report.Name));
          }
        }
        else
        {
          switch (sc.Type)
          {
            case ScheduleTypes.Fixed:
              sc.FixedCfg.ReSchedule(now, kvp.Value);
              break;
            case ScheduleTypes.Range:
              switch (sc.RangeCfg.FrequencyType)
              {
                case FrequencyTypes.Seconds:
                case FrequencyTypes.Minutes:
                case FrequencyTypes.Hourly:
                case FrequencyTypes.Daily:
                  sc.RangeCfg.ReSchedule(now, kvp.Value);
                  break;
              }
              break;
          }
        }
      }
    }

    /// <summary>
    /// Like RunAutoConfigs, but each enabled report must also be licensed for its type, or an
    /// exception is thrown. Due reports go through _ExecuteReport with the tick time.
    /// </summary>
    private void RunReports(DateTime now)
    {
      lock (executingReports)
      {
        ReportStateDat state;
        foreach (var cfg in dats.ReportsDat.Items)
        {
          if (cfg.EnableDisableCfg.Enabled && !cfg.EnableDisableCfg.Disabled)
          {
            if (!dats.IsReportLicensed(cfg.BaseCfg.Type))
            {
              throw new Exception(string.Format("{0} - Unable to create report.  Report not licensed.", cfg.Name));
            }

            state = SystemStatus.GetState(cfg);
            if ((state.ReportState == ReportStates.Error) && cfg.ErrorActionsCfg.ActionRulesCfg.AutoClear && (now.Ticks - state.LastTimeActionsFired >= cfg.ErrorActionsCfg.ActionRulesCfg.Interval))
            {
              string msg = string.Format("{0} state automatically cleared at {1}", state.ReportState, now);
              state.ClearState(now, msg, this);
              this.Status(Priority.Notice, msg);
            }

            if (executingReports.ContainsKey(cfg.Id))
            {
              Status(Priority.Debug, string.Format("Report ({0}) - Pending...", cfg.ToString()));
            }
            else if ((state.NextTimeExecute > 0) && (state.NextTimeExecute <= now.Ticks))
            {
              Status(Priority.Debug, string.Format("Report ({0}) - Queuing...", cfg.ToString()));
              _ExecuteReport(cfg, now);
            }
          }
        }
      }
    }

    /// <summary>
    /// On-demand report run. It checks the license and pending state under the lock, then runs with
    /// the current time.
    /// </summary>
    public void ExecuteReport(ReportCfg cfg)
    {
      lock (executingReports)
      {
        if (!dats.IsReportLicensed(cfg.BaseCfg.Type))
        {
          throw new Exception(string.Format("{0} - Unable to create report.  Report not licensed.", cfg.Name));
        }

        if (executingReports.ContainsKey(cfg.Id))
        {
          throw new Exception(string.Format("Report ({0}) - Unable to execute on demand request.  Previous execution pending.", cfg.ToString()));
        }

        Status(Priority.Debug, string.Format("Report ({0}) - Queuing on demand request...", cfg.ToString()));
        _ExecuteReport(cfg, DateTime.Now);
      }
    }

    // A scheduled run starts at its tick's time (as auto configurators do), so its next time falls on a tick.
    private void _ExecuteReport(ReportCfg cfg, DateTime now)
    {
      // A new ReportCfg built from the stored one is tracked and run. executingReports,
      // ExecutingReports and SignalReportToStop all reach this instance.
      cfg = new ReportCfg(cfg);

      executingReports.Add(cfg.Id, cfg);
      cfg.BaseCfg.Initialize(this, now);
      if (!ThreadPool.QueueUserWorkItem(new WaitCallback(cfg.BaseCfg.Execute)))
      {
        executingReports.Remove(cfg.Id);
        throw new Exception(string.Format("Report ({0}) - Unable to queue.", cfg.ToString()));
      }
    }
    #endregion

    /// <summary>
    /// Runs once a day. The next time is set first, so failures are not retried on every tick. For
    /// each host and assigned template, it deletes history older than the template's
    /// OldestHistoryTime and logs the count when above zero. Errors are logged per pair.
    /// </summary>
    private void TruncateHistory(DateTime now)
    {
      if (nextTruncateHistoryScheduleTime <= now)
      {
        nextTruncateHistoryScheduleTime = truncateHistorySchedule.CalculateNextTime(now, now, false, false, false);

        foreach (var hc in dats.HostsDat.Items)
        {
          foreach (var tc in hc.GetAssignedTemplateTree())
          {
            try
            {
              var oldest = tc.BaseCfg.OldestHistoryTime;
              var cnt = HistoryFactory.Create(hc, tc, this).Truncate(oldest);
              if (cnt > 0)
                Status(Priority.Info, string.Format("{0} ({1}) Deleted {2} history records older than {3}.", hc.Host, tc.Name, cnt, oldest));
            }
            catch (Exception ex)
            {
              this.Status(Priority.Warning, string.Format("{0} ({1}) Unable to truncate history.  {2}", hc.Host, tc.Name, ex.Message));
            }
          }
        }
      }
    }

    /// <summary>
    /// Counts are read under each dictionary's lock, so they match a consistent state.
    /// </summary>
    public int NumberOfExecutingMonitors
    {
      get
      {
        lock (executingMonitors)
        {
          return executingMonitors.Count;
        }
      }
    }

    public int NumberOfExecutingAutoConfigs
    {
      get
      {
        lock (executingAutoConfigs)
        {
          return executingAutoConfigs.Count;
        }
      }
    }

    public int NumberOfExecutingReports
    {
      get
      {
        lock (executingReports)
        {
          return executingReports.Count;
        }
      }
    }

    /// <summary>
    /// A client request runs even when web output is disabled and rethrows failures to the caller.
    /// The timer path runs only when enabled and just logs.
    /// </summary>
    public void ExecuteWebServerOutput(bool isClientRequest)
    {
      if (isClientRequest || dats.WebServerOutputDat.Enabled)
      {
        try
        {
          WebServerOutput.Execute(dats);
        }
        catch (Exception ex)
        {
          if (!isClientRequest)
          {
            Status(Priority.Warning, ex.Message);
          }
          else
          {
            throw;
          }
        }
      }
    }

    /// <summary>
    /// Returns the cached WMI scope for the host, or creates, connects and caches a new one.
    /// Connecting inside the lock makes concurrent callers for any host wait and share the result.
    /// If Connect throws, nothing is cached and the exception reaches the caller.
    /// </summary>
    public ManagementScope GetManagementScope(HostCfg hostCfg)
    {
      lock (cachedManagementScopes)
      {
        if (cachedManagementScopes.ContainsKey(hostCfg.Id))
          return cachedManagementScopes[hostCfg.Id];

        System.Management.ManagementScope scope = WmiHelper.GetManagementScope(hostCfg);
        scope.Connect();

        cachedManagementScopes.Add(hostCfg.Id, scope);

        return scope;
      }
    }

    /// <summary>
    /// Dropping the entry makes the next GetManagementScope call connect afresh.
    /// </summary>
    public void RemoveManagementScope(HostCfg hostCfg)
    {
      lock (cachedManagementScopes)
      {
        if (cachedManagementScopes.ContainsKey(hostCfg.Id))
          cachedManagementScopes.Remove(hostCfg.Id);
      }
    }

    /// <summary>
    /// Same caching rule, but for the Root\DEFAULT namespace and its own dictionary.
    /// </summary>
    public ManagementScope GetRootDefaultManagementScope(HostCfg hostCfg)
    {
      lock (cachedRootDefaultManagementScopes)
      {
        if (cachedRootDefaultManagementScopes.ContainsKey(hostCfg.Id))
          return cachedRootDefaultManagementScopes[hostCfg.Id];

        System.Management.ManagementScope scope = WmiHelper.GetManagementScope(hostCfg, @"Root\DEFAULT");
        scope.Connect();

        cachedRootDefaultManagementScopes.Add(hostCfg.Id, scope);

        return scope;
      }
    }

    public void RemoveRootDefaultManagementScope(HostCfg hostCfg)
    {
      lock (cachedRootDefaultManagementScopes)
      {
        if (cachedRootDefaultManagementScopes.ContainsKey(hostCfg.Id))
          cachedRootDefaultManagementScopes.Remove(hostCfg.Id);
      }
    }

    #region Executing States

    /// <summary>
    /// Returns snapshot arrays, so callers can enumerate them without holding the lock.
    /// </summary>
    public BaseMonitor[] ExecutingMonitors
    {
      get
      {
        lock (executingMonitors)
        {
          return executingMonitors.Values.ToArray();
        }
      }
    }

    public ReportCfg[] ExecutingReports
    {
      get
      {
        lock (executingReports)
        {
          return executingReports.Values.ToArray();
        }
      }
    }

    #endregion

    #region Signal To Stop
    /// <summary>
    /// Builds a HostTemplateContainer only to get the same HashCode key a monitor for this pair
    /// would have. It does nothing when none is running. It only signals; the entry leaves when the
    /// monitor calls Complete.
    /// </summary>
    public void SignalMonitorToStop(HostCfg hostCfg, TemplateCfg templateCfg)
    {
      lock (executingMonitors)
      {
        var hashCode = new HostTemplateContainer(hostCfg, templateCfg);
        if (executingMonitors.ContainsKey(hashCode.HashCode))
        {
          var monitor = executingMonitors[hashCode.HashCode];
          Status(Priority.Info, string.Format("Monitor ({0}) - Signaling to shutdown...", monitor.ToString()));
          monitor.SignalStop();
        }
      }
    }

    /// <summary>
    /// Signals the running copy's BaseCfg, if the report id is pending. The entry is removed later,
    /// by Complete.
    /// </summary>
    public void SignalReportToStop(ReportCfg reportCfg)
    {
      lock (executingReports)
      {
        if (executingReports.ContainsKey(reportCfg.Id))
        {
          var report = executingReports[reportCfg.Id].BaseCfg;
          Status(Priority.Info, string.Format("Report ({0}) - Signaling to shutdown...", reportCfg.ToString()));
          report.SignalStop();
        }
      }
    }
    #endregion

  }
}
