using System;
using System.Management;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Registry;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Registry;

namespace ServerManager.Lib.Monitors.ServerMonitors.Registry
{
	/// <summary>
	/// Reads one registry value over a management scope. Raises a Critical alert when the
	/// configured comparison holds.
	/// </summary>
	public class RegistryMonitor : BaseServerMonitor
	{
		private RegistryTemplateCfg cfg;

		#region Constructor
        public RegistryMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer) : base (hostCfg, templateCfg, startDateTime, observer) { }
		#endregion // Constructor

		public override Boolean RequiresManagementScope
		{
			get { return true;}
		}
		protected override MonitorResult Execute()
		{
			RegistryResult result = new RegistryResult();
			cfg = (RegistryTemplateCfg)templateCfg.BaseCfg;

			// Must run before GetValue, which reads through managementScope.
			ConnectToManagementScope();

			RegistryAttributeValue val = RegistryHelper.GetValue(managementScope, cfg.Key, cfg.Attribute);
			// Stored as text so the next run can quote it as the previous value in the alert.
			result.Value = val.ToString();

			Boolean trigger = false;
			// With cfg.Trigger off, no comparison runs and the result is only logged at Info.
			if (cfg.Trigger)
			{
				// The overload is chosen by the value's registry type. Any other type throws.
				switch (val.Attribute.DataType)
				{
					case RegistryValueKind.ExpandString:
					case RegistryValueKind.String: trigger = IsMatch(val.StrValue); break;
					case RegistryValueKind.MultiString: trigger = IsMatch(val.StrValues); break;
					case RegistryValueKind.DWord: trigger = IsMatch(val.UInt32Value); break;
					case RegistryValueKind.QWord: trigger = IsMatch(val.UInt64Value); break;
					case RegistryValueKind.Binary: trigger = IsMatch(val.BinaryValue); break;
					default: throw new Exception(String.Format (Resources.STR_REGISTRY_MONITOR_ERR_MSG5, val.Attribute.DataType));
				}
			}

			if (trigger)
			{
				// The previous value comes from the saved state. If there is none, or it is empty,
				// the message form without it is used.
				String lastValue = null;
				RegistryResult lastResult = state.Result as RegistryResult;
				if (lastResult != null)
					lastValue = lastResult.Value;
				// Provide a specialized message for string compares
				if (cfg.Operand == "Contains" || cfg.Operand == "Does Not Contain")
				{
					// MSG1 and MSG2 take the previous value as an extra argument; MSG3 and MSG4 do
					// not.
					if (!String.IsNullOrEmpty(lastValue))
						result.Exception = new Exception(String.Format (Resources.STR_REGISTRY_MONITOR_ERR_MSG1, cfg.Key, cfg.Attribute.Name, cfg.Operand, cfg.Value.ToString(), result.Value, lastValue));
					else
						result.Exception = new Exception(String.Format (Resources.STR_REGISTRY_MONITOR_ERR_MSG3, cfg.Key, cfg.Attribute.Name, cfg.Operand, cfg.Value.ToString(), result.Value));
				}
				else
				{						
					if (!String.IsNullOrEmpty(lastValue))
						result.Exception = new Exception(String.Format (Resources.STR_REGISTRY_MONITOR_ERR_MSG2, cfg.Key, cfg.Attribute.Name, cfg.Operand, cfg.Value.ToString(), result.Value, lastValue));
					else
						result.Exception = new Exception(String.Format (Resources.STR_REGISTRY_MONITOR_ERR_MSG4, cfg.Key, cfg.Attribute.Name, cfg.Operand, cfg.Value.ToString(), result.Value));
				}
				// Only a triggered comparison sets Critical. Otherwise the result keeps its
				// default state.
				result.MonitorState = MonitorStates.Critical;
				Status (Priority.Alert, result.Exception.Message);
			}
			else
				Status (Priority.Info, result.Message);
			return result;
		}
		// Operands: =, !=, <=, >=, <, >
		private Boolean IsMatch(UInt32 value)
		{
			// =
			if (cfg.Operand == "=")
				return value == cfg.Value.UInt32Value;
			// !=
			else if (cfg.Operand == "!=")
				return value != cfg.Value.UInt32Value;
			// <=
			else if (cfg.Operand == "<=")
				return value <= cfg.Value.UInt32Value;
			// >=
			else if (cfg.Operand == ">=")
				return value >= cfg.Value.UInt32Value;
			// <
			else if (cfg.Operand == "<")
				return value < cfg.Value.UInt32Value;
			// >
			else if (cfg.Operand == ">")
				return value > cfg.Value.UInt32Value;
			else
				throw new Exception(String.Format (Resources.STR_REGISTRY_MONITOR_ERR_MSG6, cfg.Operand));
		}
		// Operands: =, !=, <=, >=, <, >
		private Boolean IsMatch(UInt64 value)
		{
			// =
			if (cfg.Operand == "=")
				return value == cfg.Value.UInt64Value;
			// !=
			else if (cfg.Operand == "!=")
				return value != cfg.Value.UInt64Value;
			// <=
			else if (cfg.Operand == "<=")
				return value <= cfg.Value.UInt64Value;
			// >=
			else if (cfg.Operand == ">=")
				return value >= cfg.Value.UInt64Value;
			// <
			else if (cfg.Operand == "<")
				return value < cfg.Value.UInt64Value;
			// >
			else if (cfg.Operand == ">")
				return value > cfg.Value.UInt64Value;
			else
				throw new Exception(String.Format (Resources.STR_REGISTRY_MONITOR_ERR_MSG6, cfg.Operand));
		}
		// Operands: Contains, Does Not Contain, =, !=
		private Boolean IsMatch(String value)
		{
			// First step is to figure out whether to match case or not.
			if (cfg.MatchCase)
			{
				// Match case and Contains or Does Not Contain operands
				if (cfg.Operand == "Contains" || cfg.Operand == "Does Not Contain")
				{
					// Eval the config string as a regex
					if (cfg.UseRegEx)
					{
						// Contains and a match is not found: call it a non-match
						if (!Regex.IsMatch(value, cfg.Value.StrValue) && cfg.Operand == "Contains")
							return false;
						// Does Not Contain and a match is found: call it a non-match
						else if (Regex.IsMatch(value, cfg.Value.StrValue) && cfg.Operand != "Contains")
							return false;
					}
					// Eval the config string as a regular string
					else
					{
						// Contains and the reference strings index is -1: call it a non-match
						if (value.IndexOf(cfg.Value.StrValue) == -1 && cfg.Operand == "Contains")
							return false;
						// Does not Contains and the reference string index is greater or equal to 0: call it a non-match
						else if (value.IndexOf(cfg.Value.StrValue) >= 0 && cfg.Operand != "Contains")
							return false;
					}
				}
				// Match case and = or != operands
				else
				{
					// Eval the config string as a regex
					if (cfg.UseRegEx)
					{
						// = and a match is not found: call it a non-match
						if (!Regex.IsMatch(value, cfg.Value.StrValue) && cfg.Operand == "=")
							return false;
						// != and a match is found: call it a non-match
						else if (Regex.IsMatch(value, cfg.Value.StrValue) && cfg.Operand != "=")
							return false;
					}
					// Eval the config string as a regular string
					else
					{
						// Plain comparison is ordinal and over the whole string. Any operand other
						// than = acts as !=. In the regex branch above, by contrast, = is
						// satisfied by a match anywhere in the value unless the pattern is
						// anchored.
						if (cfg.Operand == "=")
							return value == cfg.Value.StrValue;
						else
							return value != cfg.Value.StrValue;
					}
				}
			}
			// It's a case insensitive comparison
			else
			{
				// Case insensitive and Contains or Does Not Contain operands
				if (cfg.Operand == "Contains" || cfg.Operand == "Does Not Contain")
				{
					// Eval the config string as a regex
					if (cfg.UseRegEx)
					{
						// The regex comparison needs to be case insensitive.
						if (!Regex.IsMatch(value, cfg.Value.StrValue, RegexOptions.IgnoreCase) && cfg.Operand == "Contains")
							return false;
						else if (Regex.IsMatch(value, cfg.Value.StrValue, RegexOptions.IgnoreCase) && cfg.Operand != "Contains")
							return false;
					}
					// Eval the config string as a regular string
					else
					{
						// Need to compare the lower case string to make it case insensitive.
						// Contains and the reference strings index is -1: call it a non-match
						if (value.ToLower().IndexOf(cfg.Value.StrValue.ToLower()) == -1 && cfg.Operand == "Contains")
							return false;
						// Does not Contains and the reference strings index is greater or equal to 0: call it a non-match
						else if (value.ToLower().IndexOf(cfg.Value.StrValue.ToLower()) >= 0 && cfg.Operand != "Contains")
							return false;
					}
				}
				// Case insensitive and = or != operands
				else
				{
					// Eval the config string as a regex
					if (cfg.UseRegEx)
					{
						// The regex comparision needs to be case insensitive.
						// = and a match is not found: call it a non-match
						if (!Regex.IsMatch(value, cfg.Value.StrValue, RegexOptions.IgnoreCase) && cfg.Operand == "=")
							return false;
						// != and a match is found: call it a non-match
						else if (Regex.IsMatch(value, cfg.Value.StrValue, RegexOptions.IgnoreCase) && cfg.Operand != "=")
							return false;
					}
					else
					{
						// Need to compare the lower case strings to make it case insensitive.
						if (cfg.Operand == "=")
							return value.ToLower() == cfg.Value.StrValue.ToLower();
						else
							return value.ToLower() != cfg.Value.StrValue.ToLower();
					}
				}
			}
			// Reached when no non-match test returned false, so the configured condition holds.
			return true;
		}
		// Operands: =, !=
		private Boolean IsMatch(String[] values)
		{
			// Note: There isn't support for <, =, >
			Boolean match;
			// Any operand other than = inverts the equivalence test.
			if (cfg.Operand == "=")
				match = StringHelper.IsEquivelent(cfg.Value.StrValues, values);
			else
				match = !StringHelper.IsEquivelent(cfg.Value.StrValues, values);
			return match;
		}
		// Operands: =, !=
		private Boolean IsMatch(Byte[] values)
		{
			// Note: There isn't support for <, =, >
			if (cfg.Operand == "=")
				return ByteHelper.IsEquivelent(cfg.Value.BinaryValue, values);
			// !=
			else
				return !ByteHelper.IsEquivelent(cfg.Value.BinaryValue, values);
		}
	}
}
