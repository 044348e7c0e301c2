/*
 * Wraps a report for check-box list controls, showing its name as the text and holding a check
 * state the list can read and change.
 */
using System.Windows.Forms;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Reports {
  public class ReportCfgItem : ICheckBoxItem, ITextBoxItem {
    public ReportCfg ReportCfg;
    private CheckState checkState;

    #region Constructors
    public ReportCfgItem(ReportCfg reportCfg, CheckState checkState) {
      this.ReportCfg = reportCfg;
      this.checkState = checkState;
    }
    #endregion

    #region Properties
    public string Text {
      get { return ReportCfg.Name; }
    }

    public CheckState CheckState {
      get { return checkState; }
      set { checkState = value; }
    }
    #endregion
  }
}
