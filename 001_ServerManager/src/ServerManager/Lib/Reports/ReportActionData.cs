/*
 * Carries a report and the state that triggered an action into the action framework. It supplies
 * the default message text, the host lists used in tag replacement, and the syslog priority and
 * message-box icon mapped from the report state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Actions.MessageBox;
using ServerManager.Lib.Actions.Syslog;
using ServerManager.Lib.Export;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Reports {
  public class ReportActionData : ActionData {
    public ReportCfg ReportCfg;
    public ReportStates ReportState;

    #region Constructors
    public ReportActionData(ReportCfg reportCfg, ReportStates reportState)
      : base(reportCfg.Dats) {
      this.ReportCfg = reportCfg;
      this.ReportState = reportState;
    }
    #endregion

    #region Properties
    /// <summary>
    /// When no explicit message is set, the text is built on each read from the current time, the
    /// report name and shortMessage, so two reads can differ in the date line.
    /// </summary>
    public override string Message {
      get {
        if (string.IsNullOrEmpty(message)) {
          StringBuilder sb = new StringBuilder(4096);

          sb.AppendFormat("Date:   {0}\r\n", DateTime.Now.ToString());
          sb.AppendFormat("Report: {0}\r\n", ReportCfg.Name);
          sb.Append(this.shortMessage);

          return sb.ToString();
        }
        return message;
      }
    }

    public override string ReplaceTags(string buf) {
      TextMessageParser tmp = new TextMessageParser(buf);

      return tmp.ReplaceTags(this);
    }

    /// <summary>
    /// Host names from the report's assigned host tree, ordered by text, with duplicates dropped,
    /// joined by commas; the HTML variant below joins them with line breaks instead.
    /// </summary>
    public virtual string HostsString {
      get {
        IEnumerable<string> tmp = ReportCfg.GetAssignedHostTree().OrderBy(h => h.ToString()).Select(h => h.ToString()).Distinct();

        return string.Join(", ", tmp.ToArray());
      }
    }

    public virtual string HtmlHostsString {
      get {
        IEnumerable<string> tmp = ReportCfg.GetAssignedHostTree().OrderBy(i => i.ToString()).Select(i => i.ToString()).Distinct();

        return string.Join("<br />", tmp.ToArray());
      }
    }

    /// <summary>
    /// Both mappings depend only on ReportState, so changing that field changes both the priority
    /// and the icon.
    /// </summary>
    public override Priority Priority {
      get { return SyslogCfg.Map(this.ReportState); }
    }

    public override MessageBoxIcon MessageBoxIcon {
      get { return MessageBoxCfg.Map(ReportState); }
    }
    #endregion

    #region Overrides
    public override void Export(Html html) {
      html.Export(this);
    }
    #endregion
  }
}
