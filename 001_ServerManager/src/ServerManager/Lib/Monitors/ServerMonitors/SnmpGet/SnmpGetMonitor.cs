using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Lextm.SharpSnmpLib;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Snmp;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.SnmpGet;

namespace ServerManager.Lib.Monitors.ServerMonitors.SnmpGet {
	/// <summary>
	/// Reads one OID from the host over SNMP and, when the template's trigger is on, compares the
	/// value with the template's value by its operand (=, !=, &lt;=, &gt;=, &lt;, &gt;, Contains,
	/// Does Not Contain). A matching comparison is Critical.
	/// </summary>
	public class SnmpGetMonitor : BaseServerMonitor {
		public SnmpGetMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
			: base(hostCfg, templateCfg, startDateTime, observer) {
		}

		protected override MonitorResult Execute() {
			SnmpGetTemplateCfg cfg = (SnmpGetTemplateCfg)this.templateCfg.BaseCfg;
			SnmpGetResult result = new SnmpGetResult();
			ISnmpData data = SnmpHelper.GetData(hostCfg, cfg.Oid);
			result.Value = data.ToString();
			result.Message = string.Format("{0} = {1}", cfg.Name, result.Value);
			if (cfg.Trigger && IsMatch(cfg, result.Value)) {
				result.Exception = new Exception(string.Format("{0} ({1}) {2} {3}: the value is {4}", cfg.Name, cfg.Oid, cfg.Operand, cfg.ValueString, result.Value));
				result.MonitorState = MonitorStates.Critical;
				Status(Priority.Alert, result.Exception.Message);
			} else {
				Status(Priority.Info, result.Message);
			}
			return result;
		}

		private static bool IsMatch(SnmpGetTemplateCfg cfg, string value) {
			switch (cfg.DataType) {
				case DataTypes.Int32: return Compare(cfg.Operand, int.Parse(value, CultureInfo.InvariantCulture), cfg.Int32Value);
				case DataTypes.UInt32: return Compare(cfg.Operand, uint.Parse(value, CultureInfo.InvariantCulture), cfg.UInt32Value);
				case DataTypes.UInt64: return Compare(cfg.Operand, ulong.Parse(value, CultureInfo.InvariantCulture), cfg.UInt64Value);
				case DataTypes.TimeSpan: return Compare(cfg.Operand, TimeSpan.Parse(value, CultureInfo.InvariantCulture), cfg.TimeSpanValue);
				default:
					bool contains;
					if (cfg.UseRegEx) {
						contains = Regex.IsMatch(value, cfg.StrValue, cfg.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
					} else {
						contains = value.IndexOf(cfg.StrValue, cfg.MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) >= 0;
					}
					if (cfg.Operand == "Contains") return contains;
					if (cfg.Operand == "Does Not Contain") return !contains;
					return Compare(cfg.Operand, string.Compare(value, cfg.StrValue, cfg.MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase), 0);
			}
		}

		private static bool Compare<T>(string operand, T value, T limit) where T : IComparable<T> {
			int c = value.CompareTo(limit);
			switch (operand) {
				case "=": return c == 0;
				case "!=": return c != 0;
				case "<=": return c <= 0;
				case ">=": return c >= 0;
				case "<": return c < 0;
				case ">": return c > 0;
				default: throw new Exception(string.Format("Unknown operand '{0}'.", operand));
			}
		}
	}
}
