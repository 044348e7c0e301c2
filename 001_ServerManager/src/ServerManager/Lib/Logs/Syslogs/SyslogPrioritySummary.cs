using System;
using System.Data;
using System.IO;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Logs.Syslogs
{
    /// <summary>
    /// Entry counts per syslog priority. The binary form is one Int32 per priority, in the order of
    /// Priority (code 0 first).
    /// </summary>
    public class SyslogPrioritySummary
    {
        public int Emerg;
        public int Alert;
        public int Crit;
        public int Error;
        public int Warning;
        public int Notice;
        public int Info;
        public int Debug;

        public SyslogPrioritySummary()
        {
        }

        public SyslogPrioritySummary(BinaryReader br)
        {
            this.Emerg = br.ReadInt32();
            this.Alert = br.ReadInt32();
            this.Crit = br.ReadInt32();
            this.Error = br.ReadInt32();
            this.Warning = br.ReadInt32();
            this.Notice = br.ReadInt32();
            this.Info = br.ReadInt32();
            this.Debug = br.ReadInt32();
        }

        /// <summary>
        /// Column 0 holds the priority code and column 1 its count; codes without a row stay 0.
        /// </summary>
        public SyslogPrioritySummary(DataTable dt)
        {
            foreach (DataRow row in dt.Rows)
            {
                if (row.IsNull(0) || row.IsNull(1))
                {
                    continue;
                }

                int count = Convert.ToInt32(row[1]);
                switch ((Priority)Convert.ToByte(row[0]))
                {
                    case Priority.Emergency:
                        this.Emerg = count;
                        break;
                    case Priority.Alert:
                        this.Alert = count;
                        break;
                    case Priority.Critical:
                        this.Crit = count;
                        break;
                    case Priority.Error:
                        this.Error = count;
                        break;
                    case Priority.Warning:
                        this.Warning = count;
                        break;
                    case Priority.Notice:
                        this.Notice = count;
                        break;
                    case Priority.Info:
                        this.Info = count;
                        break;
                    case Priority.Debug:
                        this.Debug = count;
                        break;
                    default:
                        break;
                }
            }
        }

        public int Total
        {
            get { return this.Emerg + this.Alert + this.Crit + this.Error + this.Warning + this.Notice + this.Info + this.Debug; }
        }

        public void Add(SyslogPrioritySummary x)
        {
            this.Emerg += x.Emerg;
            this.Alert += x.Alert;
            this.Crit += x.Crit;
            this.Error += x.Error;
            this.Warning += x.Warning;
            this.Notice += x.Notice;
            this.Info += x.Info;
            this.Debug += x.Debug;
        }

        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(this.Emerg);
            bw.Write(this.Alert);
            bw.Write(this.Crit);
            bw.Write(this.Error);
            bw.Write(this.Warning);
            bw.Write(this.Notice);
            bw.Write(this.Info);
            bw.Write(this.Debug);
        }
    }
}
