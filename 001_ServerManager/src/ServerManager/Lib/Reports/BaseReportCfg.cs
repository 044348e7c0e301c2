/*
 * Runs one report and records its outcome. The public Execute(object) calls the subclass's
 * Execute(), then on success or failure writes history, saves the per-report state with the next
 * scheduled time, fires error actions when allowed, and publishes state updates to subscribers.
 * One of the three Initialize overloads is meant to be called first: it chooses where Status
 * messages go (the log, a test observer or a client with a command id) and sets the start time
 * used for the saved state and the schedule. SignalStop sets a flag the subclass may poll, and a
 * stop during a failed run skips state saving and error actions.
 */
using System;
using System.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.Filters;
using ServerManager.Lib.History;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.Reports {
  [Serializable]
  public abstract class BaseReportCfg : BaseCfg, IStatus {
    /// <summary>
    /// Serialized format version; the reading constructor accepts only this value.
    /// </summary>
    const byte VERSION_1 = 1;
    #region Public Constants
    protected const string CANCELED_MSG = "Report canceled.";
    #endregion

    #region Protected Data
    protected ReportCfg reportCfg;
    #endregion

    #region Private Data
    /// <summary>
    /// Set by SignalStop and cleared at the start of each Execute(object) run. Subclasses can read
    /// it to end work early, and when it is set during a failed run no state is saved and no error
    /// actions fire.
    /// </summary>
    protected bool signalStop = false;
    /// <summary>
    /// Start of the current run; SaveState also calculates the schedule's next time from it.
    /// </summary>
    private DateTime startTime;

    private IReportObserver observer;
    protected IStatus testObserver;
    private IClientObserver clientObserver;
    private ushort commandId;
    #endregion

    #region Constructors
    public BaseReportCfg(ReportCfg reportCfg) {
      this.reportCfg = reportCfg;
    }

    /// <summary>
    /// Reads the single version byte written by SerializeOut, so the reader must be positioned at
    /// this object's data. Any value other than 1, including 0, raises an exception.
    /// </summary>
    public BaseReportCfg(ReportCfg reportCfg, BinaryReader br) {
      this.reportCfg = reportCfg;
      byte version = br.ReadByte();

      if (version > VERSION_1 || version == 0) {
        throw new Exception("BaseReportCfg: Invalid version");
      }
    }

    public BaseReportCfg(ReportCfg reportCfg, BaseReportCfg cfg)
      : base(cfg) {
      this.reportCfg = reportCfg;
    }
    #endregion

    #region Properties
    protected Dats Dats {
      get { return reportCfg.Dats; }
    }

    public ReportCfg ReportCfg {
      get { return reportCfg; }
    }

    /// <summary>
    /// Asks the reports store for the next unused name based on the definition's name, so it relies
    /// on the subclass's Definition.
    /// </summary>
    public string DefaultName {
      get { return reportCfg.Dats.ReportsDat.GetNextAvailableName(Definition.Name); }
    }

    abstract public ReportTypes Type {
      get;
    }

    abstract public IReportDefinition Definition {
      get;
    }

    public DateTime StartTime {
      get { return startTime; }
    }
    #endregion

    #region Public Methods
    abstract public void SetDefaultValues();
    abstract public ReportResult Execute();

    /// <summary>
    /// By default a report holds no filter or directory-service references; subclasses that hold
    /// such references override these so they can be found and removed.
    /// </summary>
    virtual public bool References(FilterCfg cfg) {
      return false;
    }

    virtual public void RemoveReferences(FilterCfg cfg) {
    }

    virtual public bool References(DirectoryServiceCfg cfg) {
      return false;
    }

    virtual public void RemoveReferences(DirectoryServiceCfg cfg) {
    }

    public override void SerializeOut(BinaryWriter bw) {
      bw.Write(VERSION_1);
    }

    /// <summary>
    /// Scheduled-run setup: with observer set, Status writes to the log and Complete is called when
    /// Execute(object) finishes.
    /// </summary>
    public void Initialize(IReportObserver observer, DateTime startTime) {
      this.observer = observer;
      this.startTime = startTime;
    }

    /// <summary>
    /// Test setup: Status is forwarded to the given observer and the start time is now.
    /// </summary>
    public void Initialize(IStatus testObserver) {
      this.testObserver = testObserver;
      this.startTime = DateTime.Now;
    }

    /// <summary>
    /// Client setup: Status is sent to the client tagged with commandId. None of the overloads
    /// clears fields set by another overload.
    /// </summary>
    public void Initialize(IClientObserver clientObserver, ushort commandId) {
      this.clientObserver = clientObserver;
      this.commandId = commandId;
      this.startTime = DateTime.Now;
    }

    public virtual void SignalStop() {
      signalStop = true;
    }

    #endregion

    #region Public Methods
    public bool SignaledToStop {
      get { return signalStop; }
    }

    /// <summary>
    /// Returns the same flag as SignaledToStop under a second name.
    /// </summary>
    public bool Canceled {
      get { return signalStop; }
    }

    /// <summary>
    /// Entry point for a run; the outer catch logs anything that escapes, so this method does not
    /// throw to its caller.
    /// </summary>
    public void Execute(object userData) {
      try {
        // Discards any stop requested before this run began.
        signalStop = false;
        ReportStateDat reportState = null;
        ReportResult result = new ReportResult();

        try {
          Status(Priority.Info, "Executing...");
          NotifyListeners(ReportStates.Running, "Running...");

          // Execute the report
          result = Execute();

          // Rethrow exception
          if (result.Exception != null) {
            // A subclass may report failure through result.Exception instead of throwing;
            // rethrowing sends both cases through the same error path.
            throw result.Exception;
          }

          // Successful execution
          result.ReportState = ReportStates.Idle;
          result.EndTime = DateTime.Now;
          result.Message = string.Format("Completed At: {0}  Duration: {1}", result.EndTime.ToString(), result.Duration.ToString());
          Status(Priority.Info, result.Message);
          // On success, history and state are saved with no pending actions, then subscribers are
          // told the report is Idle.
          reportState = SystemStatus.GetState(reportCfg);
          SaveState(reportState, result, false);
          NotifyListeners(ReportStates.Idle, result.Message);

          if (observer != null) {
            observer.Complete(this.reportCfg);
          }
        }
        catch (Exception ex) {
          // Handle Execution error
          result.Exception = ex;
          result.ReportState = ReportStates.Error;
          Status(Priority.Error, result.Message);
          // A stopped run is treated as canceled. The state save and error actions are skipped, so
          // reportState stays null and the completion subscription below is not fired.
          if (!signalStop) {
            reportState = SystemStatus.GetState(reportCfg);
            bool pendingActions = false;

            // Actions fire unless suppression is on and the state is already Trouble or a later
            // enum value. The state is read here, before SaveState records this failure.
            if (!reportCfg.ErrorActionsCfg.ActionRulesCfg.SuppressActions || reportState.ReportState < ReportStates.Trouble) {
              Status(Priority.Debug, "Firing actions...");
              pendingActions = true;
            }
            else {
              Status(Priority.Debug, "Suppressing actions.");
            }
            SaveState(reportState, result, pendingActions);

            // pendingActions is saved even when no action ids are configured; the action list is
            // walked only when it has entries.
            if (pendingActions && reportCfg.ErrorActionsCfg.ActionIdsCfg.Ids.Count > 0) {
              ReportActionData actionData = new ReportActionData(reportCfg, ReportStates.Error);

              actionData.ShortMessage = result.Message;
              FireErrorActions(actionData);
            }
          }
          NotifyListeners(ReportStates.Trouble, result.Message);

          if (observer != null) {
            observer.Complete(this.reportCfg);
          }
        }

        // Completion subscribers are notified only when a state was saved in this run.
        if (reportState != null) {
          NotifyListeners(reportState);
        }
      }
      catch (Exception ex) {
        Logger.LogUnhandledException(ex);
      }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Each action runs in its own try, so a failing or missing action does not stop the rest. The
    /// same actionData is reused, with ActionId overwritten on each iteration.
    /// </summary>
    private void FireErrorActions(ReportActionData actionData) {
      foreach (uint id in reportCfg.ErrorActionsCfg.ActionIdsCfg.Ids) {
        try {
          actionData.ActionId = id;
          ActionCfg actionCfg = reportCfg.Dats.ActionsDat.GetItem(id);

          if (actionCfg != null) {
            actionCfg.Execute(actionData, this.reportCfg.Dats.CommonHtmlTemplatesDat.ReportError.FullPath, this);
          }
        }
        catch (Exception ex) {
          Status(Priority.Error, string.Format("Unable to fire action.  Error: {0}", ex.Message));
        }
      }
    }

    private void NotifyListeners(ReportStates state, string message) {
      ReportStateUpdateData data;

      data = new ReportStateUpdateData(reportCfg.Id, state, message);
      ReportStateSubscriptions.Fire(data);
    }

    private void NotifyListeners(ReportStateDat state) {
      ReportCompleteSubscriptions.Fire(state);
    }

    /// <summary>
    /// History is written first; a failure there is reported but does not stop the state save.
    /// </summary>
    private void SaveState(ReportStateDat state, ReportResult result, bool pendingActions) {
      SaveToHistory(result);

      ScheduleCfg scheduleCfg = reportCfg.Dats.SchedulesDat.GetItem(reportCfg.ScheduleId);

      // Without a schedule, the next time is left as the default DateTime value.
      if (scheduleCfg == null) {
        state.SaveState(startTime, new DateTime(), result, pendingActions);
        return;
      }

      DateTime nextTime = new DateTime();

      // Only Fixed and Range schedules compute a next time from startTime; any other type keeps
      // the default value.
      switch (scheduleCfg.Type) {
        case ScheduleTypes.Fixed:
          nextTime = scheduleCfg.FixedCfg.CalculateNextTime(startTime);
          break;
        case ScheduleTypes.Range:
          nextTime = scheduleCfg.RangeCfg.CalculateNextTime(startTime);
          break;
      }

      state.SaveState(startTime, nextTime, result, pendingActions);
    }

    private void SaveToHistory(ReportResult result) {
      try {
        IHistory history = HistoryFactory.Create(reportCfg, this);
        history.Append(result);
      }
      catch (Exception ex) {
        Status(Priority.Error, string.Format("Unable to save results.  Error: {0}", ex.Message));
      }
    }
    #endregion

    #region IStatus
    /// <summary>
    /// The message goes to each configured target, and with none set it is dropped. Only the log
    /// path prefixes the report name.
    /// </summary>
    public void Status(Priority pri, string msg) {
      if (observer != null) {
        Logger.Log(pri, string.Format("Report ({0}) - {1}", this.reportCfg.Name, msg));
      }

      if (testObserver != null) {
        testObserver.Status(pri, msg);
      }

      if (clientObserver != null) {
        clientObserver.ClientStatus(pri, msg, commandId);
      }
    }
    #endregion
  }
}
