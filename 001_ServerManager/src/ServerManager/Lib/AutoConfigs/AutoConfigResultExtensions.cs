using System;
using System.Text;

namespace ServerManager.Lib.AutoConfigs
{
    public static class AutoConfigResultExtensions
    {
        /// <summary>
        /// The text an action sends for an auto-configurator run: time, auto-configurator and
        /// state, the run's summary, then its status lines and its errors.
        /// </summary>
        public static string LongMessage(this AutoConfigResult result, AutoConfigCfg cfg)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Time:        {0}\r\n", result.StartTime);
            sb.AppendFormat("Auto-Config: {0}\r\n", cfg.Name);
            sb.AppendFormat("State:       {0}\r\n", result.AutoConfigState);
            if (!String.IsNullOrEmpty(result.Message))
                sb.Append(result.Message).Append("\r\n");
            if (result.sts != null && result.sts.Length > 0)
                sb.Append("\r\n").Append(result.sts.ToString());
            if (result.err != null && result.err.Length > 0)
                sb.Append("\r\nErrors:\r\n").Append(result.err.ToString());
            return sb.ToString();
        }
    }
}
