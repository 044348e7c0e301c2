/*
 * Recomputes the next run time of every template and host pair against a base time. The first pass
 * goes through each template. Templates that do not scan are timed from the current moment.
 * Templates that do scan pick their main schedule or their failure schedule by each host's monitor
 * state, and fixed schedules are rescheduled. The second pass visits each range schedule, gathers
 * the distinct pairs that currently use it, and reschedules them in one call. Two helpers return
 * local-midnight boundaries.
 */
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServerManager.Lib.Schedules {
  public static class ScheduleHelper {
    public static void Reschedule(DateTime baseTime, Dat.Dats dats) {
      foreach (TemplateCfg templateCfg in dats.TemplatesDat.Items) {
        BaseTemplateTypeCfg btCfg = templateCfg.BaseCfg;
        // Non-scanning templates use DateTime.Now, not baseTime.
        if (!btCfg.Scan) {
          foreach (HostCfg host in templateCfg.GetAssignedHostTree()) {
            TemplateFactory.SetNextTime(DateTime.Now, templateCfg, host);
          }
        } else {
          ScheduleCfg scheduleCfg = templateCfg.Dats.SchedulesDat.GetItem(btCfg.SchedulesCfg.ScheduleId);
          if (scheduleCfg == null) {
            // The throw ends the whole method, so the templates after this one and the entire
            // range pass are skipped.
            throw new Exception(string.Format(Properties.Resources.STR_NO_SCHEDULE_ASSIGNED_TO_TEMPLATE, templateCfg));
          }
          ScheduleCfg failureScheduleCfg = templateCfg.Dats.SchedulesDat.GetItem(btCfg.SchedulesCfg.FailureScheduleId);
          if (failureScheduleCfg == null || !btCfg.SchedulesCfg.FailureFrequencyEnabled) {
            // Without a failure schedule or with failure frequency disabled, failing hosts use the main schedule.
            failureScheduleCfg = scheduleCfg;
          }
          // Monitor schedules must not be ranges.
          if (scheduleCfg.Type != ScheduleTypes.Range ||
              ((btCfg.SchedulesCfg.FailureFrequencyEnabled) &&
               (failureScheduleCfg.Type != ScheduleTypes.Range))) {
            // Fixed schedule is the only supported schedule type.
            foreach (HostCfg host in templateCfg.GetAssignedHostTree()) {
              // A state at or below OK counts as healthy and uses the main schedule. Any worse
              // state uses the failure schedule, which may have fallen back to the main one.
              if (TemplateFactory.GetState(host, templateCfg).MonitorState <= MonitorStates.OK) {
                // Fixed.
                if (scheduleCfg.Type == ScheduleTypes.Fixed) {
                  // The reschedule is skipped only when baseTime is exactly midnight and the
                  // host's next run already equals baseTime. For example, a baseTime of
                  // 00:00:00.000 with a matching NextTimeExecute is skipped, while a baseTime of
                  // 00:00:30 is always rescheduled.
                  if (((baseTime.Hour != 0) ||
                       (baseTime.Minute != 0) ||
                       (baseTime.Second != 0) ||
                       (baseTime.Millisecond != 0)) ||
                      (TemplateFactory.GetState(host, templateCfg).NextTimeExecute != baseTime.Ticks)) {
                    scheduleCfg.FixedCfg.ReSchedule(baseTime, templateCfg, host);
                  }
                }
              } else {
                // Fixed.
                if (failureScheduleCfg.Type == ScheduleTypes.Fixed) {
                  // Failing hosts are rescheduled without the midnight check.
                  failureScheduleCfg.FixedCfg.ReSchedule(baseTime, templateCfg, host);
                }
              }
            }
          }
        }
      }

      // Process ranged schedules last since they change the settings of templates.
      foreach (ScheduleCfg scheduleCfg in dats.SchedulesDat.Items) {
        if (scheduleCfg.Type == ScheduleTypes.Range) {
          // Keyed by the pair's HashCode, so each host and template pair is added at most once for
          // this schedule.
          var hostCfgTable = new Dictionary<ulong, Monitors.HostTemplateContainer>();
          foreach (TemplateCfg templateCfg in dats.TemplatesDat.GetAllReferencingItems(scheduleCfg)) {
            // Templates are assigned a schedule, they are actively monitored and they change states
            // based on bad service and recovery schedules.
            // Templates with two schedules (one for actively monitored, the other for failed service) must have
            // the Failure frequency enabled.
            if (templateCfg.BaseCfg.SchedulesCfg.FailureFrequencyEnabled) {
              // A pair is added only when its current state selects this schedule: the main id
              // while healthy, the failure id otherwise.
              foreach (HostCfg hostCfg in templateCfg.GetAssignedHostTree()) {
                var hctCfg = new Monitors.HostTemplateContainer(hostCfg, templateCfg);
                if (!hostCfgTable.ContainsKey(hctCfg.HashCode)) {
                  if (TemplateFactory.GetState(hostCfg, templateCfg).MonitorState <= MonitorStates.OK) {
                    // Get the schedule used for monitoring.
                    if (templateCfg.BaseCfg.SchedulesCfg.ScheduleId == scheduleCfg.Id) {
                      hostCfgTable.Add(hctCfg.HashCode, hctCfg);
                    }
                  } else {
                    // Get the schedule used for re-checking a failed server.
                    if (templateCfg.BaseCfg.SchedulesCfg.FailureScheduleId == scheduleCfg.Id) {
                      hostCfgTable.Add(hctCfg.HashCode, hctCfg);
                    }
                  }
                }
              }
            } else { // Single schedule.
              foreach (HostCfg hostCfg in templateCfg.GetAssignedHostTree()) {
                var hctCfg = new Monitors.HostTemplateContainer(hostCfg, templateCfg);
                // This is the same midnight skip used for fixed schedules. Only the main schedule
                // id is considered here.
                if (((baseTime.Hour != 0) || (baseTime.Minute != 0) || (baseTime.Second != 0) ||
                     (baseTime.Millisecond != 0)) ||
                    (TemplateFactory.GetState(hostCfg, templateCfg).NextTimeExecute != baseTime.Ticks)) {
                  if (!hostCfgTable.ContainsKey(hctCfg.HashCode)) {
                    if (templateCfg.BaseCfg.SchedulesCfg.ScheduleId == scheduleCfg.Id) {
                      hostCfgTable.Add(hctCfg.HashCode, hctCfg);
                    }
                  }
                }
              }
            }
          }

          if (hostCfgTable.Count > 0) {
            // Each range schedule gets a single call with all of its collected pairs, and no call
            // when none apply.
            scheduleCfg.RangeCfg.ReSchedule(baseTime, hostCfgTable.Values.ToList());
          }
        }
      }
    }

    /// <summary>
    /// Returns local midnight today minus maxDays. At 15:20 on day D with maxDays 7 it returns
    /// midnight of day D minus 7. With maxDays 0 it returns today's midnight.
    /// </summary>
    public static DateTime GetMinimumTicks(ushort maxDays) {
      DateTime now = System.DateTime.Now;
      var currentTime = new DateTime(now.Year, now.Month, now.Day);
      DateTime minimumTime = new DateTime(currentTime.Ticks);
      TimeSpan maxDaysTimeSpan = new TimeSpan(maxDays, 0, 0, 0);
      minimumTime = minimumTime.Subtract(maxDaysTimeSpan);
      return minimumTime;
    }

    /// <summary>
    /// Any time on day D gives midnight at the start of day D plus 1, in local time.
    /// </summary>
    public static DateTime Get12AMTonight() {
      DateTime now = System.DateTime.Now;
      return new DateTime(now.Year, now.Month, now.Day).AddDays(1);
    }
  }
}
