/*
 * Configures and runs a report of security group management events read from the log repository,
 * and lists the member accounts named in them. GetEntries and GetUsers both walk the logs from
 * GetRepLogIds over the current date range. They query each host for a fixed set of event IDs and
 * wrap each returned entry in the SecurityEntry class for its ID. Execute builds the action data
 * from GetEntries and fires each configured completion action. The user list for the options
 * dialog is fetched on a thread-pool thread through the IPC client, and the result goes back to
 * the dialog through OnComplete or OnError.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using ServerManager.Lib.Export;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement;
using ServerManager.Lib.Reports.LogMonitors.EventLogs;

namespace ServerManager.Lib.Reports.LogMonitors.AccountManagement.SecurityGroupManagement
{
  [Serializable]
  public class SecurityGroupManagementReportCfg : BaseSecurityEventLogReportCfg, IGetSecurityEventLogUsersBackgroundStatus
  {
    /// <summary>
    /// SerializeOut writes this after the base data, and the reading constructor checks it. Only
    /// version 1 is accepted.
    /// </summary>
    private const byte VERSION_1 = 1;

    /// <summary>
    /// Every event ID the report queries. GetEntries has a case for each one, so an ID added here
    /// also needs a case there or its entries are skipped.
    /// </summary>
    private readonly int[] EVENT_IDS = new int[]{
      4727,
      4728,
      4729,
      4730,
      4731,
      4732,
      4733,
      4734,
      4735,
      4737,
      4754,
      4755,
      4756,
      4757,
      4758,
      4764
    };

    /// <summary>
    /// The subset of EVENT_IDS whose entry classes expose MemberAccountName. GetUsers queries only
    /// these.
    /// </summary>
    private readonly int[] USER_EVENT_IDS = new int[]{ 4728, 4729,
      4732, 4733,
      4756, 4757 };

    private Dictionary<string, string> sids = new Dictionary<string, string>();

    public SecurityGroupManagementReportCfg(ReportCfg reportCfg)
      : base(reportCfg)
    {
      SetDefaultValues();
      isNew = true;
      isDirty = true;
    }

    public SecurityGroupManagementReportCfg(ReportCfg reportCfg, SecurityGroupManagementReportCfg cfg)
      : base(reportCfg, cfg)
    {

    }

    public SecurityGroupManagementReportCfg(ReportCfg reportCfg, BinaryReader br)
      : base(reportCfg, br)
    {
      byte version = br.ReadByte();
      if (version > VERSION_1 || version == 0)
      {
        throw (new Exception("SecurityGroupManagementReportCfg: Invalid version"));
      }
    }

    public override ReportTypes Type
    {
      get { return ReportTypes.SecurityGroupManagement; }
    }

    public override IReportDefinition Definition
    {
      // A new definition object is returned on every read.
      get { return (new SecurityGroupManagementDefinition()); }
    }

    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);
      bw.Write(VERSION_1);
      // Saving clears the new and dirty flags once the data has been written to the writer.
      isNew = false;
      isDirty = false;
    }

    public override string[] GetUsers()
    {
      Dictionary<string, string> users = new Dictionary<string, string>();

      // The date criteria are updated against the current time, and After and Before then bound
      // the repository query.
      dateCriteriaCfg.UpdateTimes(DateTime.Now);
      Status(Priority.Info, string.Format("Querying available users...  Date Range: {0}", dateCriteriaCfg));

      List<int> eventIds = new List<int>();
      eventIds.AddRange(USER_EVENT_IDS);
      foreach(RepositoryEventLogId repLogId in GetRepLogIds())
      {
        // Cancellation is checked only between hosts. Its exception is thrown outside the per-host
        // try, so it leaves the method instead of being logged as a host error.
        if (signalStop)
        {
          throw (new Exception(CANCELED_MSG));
        }

        // A failure on one host is reported through Status and the loop moves on, so the result
        // can be partial.
        try
        {
          Status(Priority.Info, string.Format("Querying the log repository for account management events...  Computer: {0}",
            repLogId.Host));
          IRepositoryEventLog rel = EventLogRepositoryFactory.Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);
          List<CBEventLogEntry> cbEntries = rel.GetEntries(eventIds, dateCriteriaCfg.After, dateCriteriaCfg.Before);
          Status(Priority.Info, string.Format("Query complete.  Parsing messages...  Computer: {0}  Entries: {1}", rel.Host, cbEntries.Count));

          foreach (CBEventLogEntry cbEntry in cbEntries)
          {
            string user = null;
            switch (cbEntry.EventId)
            {
              case 4728:
                {
                  user = (new SecurityEntry4728(cbEntry)).MemberAccountName;
                  break;
                }
              case 4729:
                {
                  user = (new SecurityEntry4729(cbEntry)).MemberAccountName;
                  break;
                }
              case 4732:
                {
                  user = (new SecurityEntry4732(cbEntry)).MemberAccountName;
                  break;
                }
              case 4733:
                {
                  user = (new SecurityEntry4733(cbEntry)).MemberAccountName;
                  break;
                }
              case 4756:
                {
                  user = (new SecurityEntry4756(cbEntry)).MemberAccountName;
                  break;
                }
              case 4757:
                {
                  user = (new SecurityEntry4757(cbEntry)).MemberAccountName;
                  break;
                }
              default:
              {
                continue;
              }
            }

            if (user != null)
            {
              // Keys are lower-cased, so accounts that differ only in case collapse to one and the
              // first spelling seen is kept. For example, Admin then admin yields just Admin.
              string lower = user.ToLower();
              if (!(users.ContainsKey(lower)))
              {
                users.Add(lower, user);
              }
            }
          }

        }
        catch (Exception exp)
        {
          Status(Priority.Error, exp.Message);
        }
      }

      // Returns the kept spellings, sorted.
      return (users.Values.OrderBy(i => i).ToArray());
    }

    /// <summary>
    /// Shows the status dialog modally, with this object as its background source. Any result other
    /// than OK, such as a cancel, returns null.
    /// </summary>
    public override string[] GetUsers(IWin32Window owner)
    {
      GetSecurityEventLogUsersBackgroundStatusForm f = new GetSecurityEventLogUsersBackgroundStatusForm(this);
      if (System.Windows.Forms.DialogResult.OK != f.ShowDialog(owner))
      {
        return (null);
      }

      return (f.Value);
    }

    public SecurityGroupManagementEntry[] GetEntries()
    {
      List<SecurityGroupManagementEntry> entries = new List<SecurityGroupManagementEntry>();

      dateCriteriaCfg.UpdateTimes(DateTime.Now);
      Status(Priority.Info, string.Format("Starting account management (security group management) report...  Date Range: {0}", dateCriteriaCfg));

      List<int> eventIds = new List<int>();
      eventIds.AddRange(EVENT_IDS);
      foreach (RepositoryEventLogId repLogId in GetRepLogIds())
      {
        if (signalStop)
        {
          throw (new Exception(CANCELED_MSG));
        }

        try
        {
          Status(Priority.Info, string.Format("Querying the log repository for account management events...  Computer: {0}", 
            repLogId.Host));
          IRepositoryEventLog rel = EventLogRepositoryFactory.Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);

          List<CBEventLogEntry> cbEntries = rel.GetEntries(eventIds, dateCriteriaCfg.After, dateCriteriaCfg.Before);
          Status(Priority.Info, string.Format("Query complete.  Parsing messages...  Computer: {0}  Entries: {1}", repLogId.Host, cbEntries.Count));

          if (cbEntries.Count > 0)
          {
            foreach (CBEventLogEntry cbEntry in cbEntries)
            {
              // Entries whose time matches dayTimeXCfg are skipped, not reported.
              if (dayTimeXCfg.IsMatch(cbEntry.DateTime))
              {
                continue;
              }

              SecurityGroupManagementEntry entry = null;
              switch (cbEntry.EventId)
              {
                case 4727:
                {
                  entry = new SecurityGroupManagementEntry(new SecurityEntry4727(cbEntry));
                  break;
                }
                case 4728:
                {
                  entry = new SecurityGroupManagementEntry(new SecurityEntry4728(cbEntry));
                  break;
                }
                case 4729:
                {
                  entry = new SecurityGroupManagementEntry(new SecurityEntry4729(cbEntry));
                  break;
                }
                case 4730:
                {
                  entry = new SecurityGroupManagementEntry(new SecurityEntry4730(cbEntry));
                  break;
                }
                case 4731:
                {
                  entry = new SecurityGroupManagementEntry(new SecurityEntry4731(cbEntry));
                  break;
                }
                case 4732:
                {
                  entry = new SecurityGroupManagementEntry(new SecurityEntry4732(cbEntry));
                  break;
                }
                case 4733:
                {
                  entry = new SecurityGroupManagementEntry(new SecurityEntry4733(cbEntry));
                  break;
                }
                case 4734:
                {
                  entry = new SecurityGroupManagementEntry(new SecurityEntry4734(cbEntry));
                  break;
                }
                case 4735:
                {
                  entry = new SecurityGroupManagementEntry(new SecurityEntry4735(cbEntry));
                  break;
                }
                case 4737:
                {
                  entry = new SecurityGroupManagementEntry(new SecurityEntry4737(cbEntry));
                  break;
                }
                case 4754:
                {
                  entry = new SecurityGroupManagementEntry(new SecurityEntry4754(cbEntry));
                  break;
                }
                case 4755:
                {
                  entry = new SecurityGroupManagementEntry(new SecurityEntry4755(cbEntry));
                  break;
                }
                case 4756:
                {
                  entry = new SecurityGroupManagementEntry(new SecurityEntry4756(cbEntry));
                  break;
                }
                case 4757:
                {
                  entry = new SecurityGroupManagementEntry(new SecurityEntry4757(cbEntry));
                  break;
                }
                case 4758:
                {
                  entry = new SecurityGroupManagementEntry(new SecurityEntry4758(cbEntry));
                  break;
                }
                case 4764:
                {
                  entry = new SecurityGroupManagementEntry(new SecurityEntry4764(cbEntry));
                  break;
                }
                default:
                {
                  continue;
                }
              }

              if (entry != null)
              {
                entries.Add(entry);
              }
            }
          }

        }
        catch (Exception exp)
        {
          Status(Priority.Error, exp.Message);
        }
      }

      // Entries from all hosts are merged and sorted newest first by TimeGenerated.
      return (entries.OrderByDescending(i => i.Entry.TimeGenerated).ToArray());
    }

    #region Execute
    public override ReportResult Execute()
    {
      // Cleared first so that a stop requested during an earlier run does not cancel this one.
      signalStop = false;
      ReportResult rr = new ReportResult();
      try
      {
        SecurityGroupManagementReportActionData actionData = new SecurityGroupManagementReportActionData(this);

        actionData.Entries = GetEntries();

        // With DropEmptyReports set, an empty result returns a ReportResult with no exception and
        // fires no actions.
        if (reportCfg.DropEmptyReports)
        {
          if (actionData.Entries == null || actionData.Entries.Length == 0)
          {
            Status(Priority.Notice, Properties.Resources.STR_DROPPED_EMPTY_REPORT);
            return (rr);
          }
        }

        // Each completion action gets the same action data, with ActionId set to its id. An id
        // with no matching action in ActionsDat is skipped without a message.
        foreach (uint id in reportCfg.CompleteActionIdsCfg.Ids)
        {
          if (signalStop)
          {
            throw (new Exception(CANCELED_MSG));
          }

          try
          {
            actionData.ActionId = id;
            var actionCfg = reportCfg.Dats.ActionsDat.GetItem(id);
            if (actionCfg != null)
            {
              actionCfg.Execute(actionData, reportCfg.Dats.CommonHtmlTemplatesDat.SecurityGroupManagementReport.FullPath, this);
            }
          }
          catch (Exception exp)
          {
            // A failing action is reported, and the remaining actions still run.
            Status(Priority.Error, string.Format("Unable to fire action.  {0}", exp.Message));
            continue;
          }
        }

      }
      catch (Exception exp)
      {
        // Cancellation and any failure outside a single action end up in rr.Exception instead of
        // reaching the caller.
        rr.Exception = exp;
      }
      return (rr);
    }
    #endregion

    #region IGetSecurityEventLogUsersBackgroundStatus
    void IGetSecurityEventLogUsersBackgroundStatus.RunAsync(GetSecurityEventLogUsersBackgroundStatusForm owner, IFunctionObserver observer)
    {
      // Returns at once and runs the work on a thread-pool thread. Owner and observer are packed
      // into an object array, and GetUsersThread unpacks them in the same order.
      ThreadPool.QueueUserWorkItem(new WaitCallback(GetUsersThread), new object[] { owner, observer });
    }

    private void GetUsersThread(object userData)
    {
      try
      {
        object[] data = (object[])userData;
        GetSecurityEventLogUsersBackgroundStatusForm owner = (GetSecurityEventLogUsersBackgroundStatusForm)data[0];
        IFunctionObserver observer = (IFunctionObserver)data[1];
        try
        {
          // The users come from the IPC client, given this report configuration, and the observer
          // is passed along with it. GetUsers is not called directly here.
          string[] users = reportCfg.Dats.IpcClient.GetSecurityEventLogUsers(reportCfg, observer);
          owner.OnComplete(users);
        }
        catch (Exception exp)
        {
          owner.OnError(exp);
        }
      }
      catch (Exception exp)
      {
        // This outer catch keeps any failure, including one thrown by OnError or by the casts,
        // from escaping the pool thread, where an unhandled exception would end the process.
        Logger.LogUnhandledException(exp);
      }
    }
    #endregion
  }
}
