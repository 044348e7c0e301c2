/*
 * Result of one report run, typed as a Report result. New results start Initialized, while results
 * copied or read from a row or stream keep whatever the base restores.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Reports {
  public class ReportResult : BaseResult {

    #region Constructors
    public ReportResult() {
      this.ReportState = ReportStates.Initialized;
    }

    public ReportResult(DateTime startTime)
      : base(startTime) {
      this.ReportState = ReportStates.Initialized;
    }

    public ReportResult(ReportResult result)
      :
      base(result) {
    }

    public ReportResult(DataRow dr)
      : base(dr) {
    }

    public ReportResult(BinaryReader br)
      : base(br) {
    }

    /// <summary>
    /// Builds a finished result with the given state and message, whose start and end times are the
    /// same moment.
    /// </summary>
    public ReportResult(ReportStates state, string message) {
      this.EndTime = this.StartTime = DateTime.Now;
      this.message = message;
      ReportState = state;
    }
    #endregion

    #region Properties
    public override ResultTypes Type {
      get { return ResultTypes.Report; }
    }
    #endregion
  }
}
