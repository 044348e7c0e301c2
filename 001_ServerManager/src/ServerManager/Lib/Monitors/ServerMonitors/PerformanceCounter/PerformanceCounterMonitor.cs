/*
 * Server monitor that reads its configured performance counter through PerformanceCounterHelper on
 * each run and returns the value in a PerformanceCounterResult. When the template's Trigger is on,
 * the value is compared with the configured threshold using the configured operand. A match marks
 * the result Critical, attaches an explanatory exception and raises an Alert status. Otherwise the
 * result keeps the state its constructor gives it.
 */
using System;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates.ServerMonitors.PerformanceCounter;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter
{
    public class PerformanceCounterMonitor : BaseServerMonitor
    {
        private PerformanceCounterTemplateCfg cfg;


        public PerformanceCounterMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer) : base(hostCfg, templateCfg, startDateTime, observer)
        {

        }

        protected override MonitorResult Execute()
        {
            PerformanceCounterResult result = new PerformanceCounterResult();
            // cfg is reloaded from templateCfg on every run, so IsMatch always compares against
            // the current template.
            cfg = (PerformanceCounterTemplateCfg)templateCfg.BaseCfg;
            
            // Any failure in reading the counter propagates out of Execute; no result is built in
            // that case.
            result.Value = PerformanceCounterHelper.Get(hostCfg, cfg.Category, cfg.Instance, cfg.Counter);
            // The Info status with the raw value is only produced when a UI observer is attached.
            if (uiMonitorObserver != null)
                Status(Priority.Info, string.Format("Value: {0}", result.Value));

            bool isMatch = false;
            if (cfg.Trigger)
            {
                isMatch = IsMatch(result.Value);
            }

            if (isMatch)
            {
                // Example: operand ">" with value 90 and a reading of 95.3 gives "Value is > '90'.
                // Current Value: '95.3'".
                result.Exception = new Exception(string.Format("Value is {0} '{1}'.  Current Value: '{2}'", cfg.Operand, cfg.Value, result.Value));
                result.MonitorState = MonitorStates.Critical;
                Status(Priority.Alert, result.Exception.Message);
            }
        
            return result;
        }

        /// <summary>
        /// Compares the reading against cfg.Value using the operand string. "=" and "!=" are exact
        /// float comparisons, and any operand other than the six listed throws.
        /// </summary>
        private bool IsMatch(float value)
        {
            if (cfg.Operand == "=")
            {
                return value == cfg.Value;
            }
            else if (cfg.Operand == "!=")
            {
                return value != cfg.Value;
            }
            else if (cfg.Operand == "<=")
            {
                return value <= cfg.Value;
            }
            else if (cfg.Operand == ">=")
            {
                return value >= cfg.Value;
            }
            else if (cfg.Operand == "<")
            {
                return value < cfg.Value;
            }
            else if (cfg.Operand == ">")
            {
                return value > cfg.Value;
            }

            throw new Exception(string.Format("Invalid operand.  Operand: {0}", cfg.Operand));
        }
    }
}
