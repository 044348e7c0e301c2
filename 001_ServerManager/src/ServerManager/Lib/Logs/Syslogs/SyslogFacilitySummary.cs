using System;
using System.Data;
using System.IO;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Logs.Syslogs
{
    /// <summary>
    /// Entry counts per syslog facility. The binary form is one Int32 per facility, in the order of
    /// Facility (code 0 first).
    /// </summary>
    public class SyslogFacilitySummary
    {
        public int Kern;
        public int User;
        public int Mail;
        public int Daemon;
        public int Auth;
        public int Syslog;
        public int Lpr;
        public int News;
        public int Uucp;
        public int Clock;
        public int Auth10;
        public int Ftp;
        public int Ntp;
        public int Auth13;
        public int Auth14;
        public int Clock15;
        public int Local0;
        public int Local1;
        public int Local2;
        public int Local3;
        public int Local4;
        public int Local5;
        public int Local6;
        public int Local7;

        public SyslogFacilitySummary()
        {
        }

        public SyslogFacilitySummary(BinaryReader br)
        {
            this.Kern = br.ReadInt32();
            this.User = br.ReadInt32();
            this.Mail = br.ReadInt32();
            this.Daemon = br.ReadInt32();
            this.Auth = br.ReadInt32();
            this.Syslog = br.ReadInt32();
            this.Lpr = br.ReadInt32();
            this.News = br.ReadInt32();
            this.Uucp = br.ReadInt32();
            this.Clock = br.ReadInt32();
            this.Auth10 = br.ReadInt32();
            this.Ftp = br.ReadInt32();
            this.Ntp = br.ReadInt32();
            this.Auth13 = br.ReadInt32();
            this.Auth14 = br.ReadInt32();
            this.Clock15 = br.ReadInt32();
            this.Local0 = br.ReadInt32();
            this.Local1 = br.ReadInt32();
            this.Local2 = br.ReadInt32();
            this.Local3 = br.ReadInt32();
            this.Local4 = br.ReadInt32();
            this.Local5 = br.ReadInt32();
            this.Local6 = br.ReadInt32();
            this.Local7 = br.ReadInt32();
        }

        /// <summary>
        /// Column 0 holds the facility code and column 1 its count; codes without a row stay 0.
        /// </summary>
        public SyslogFacilitySummary(DataTable dt)
        {
            foreach (DataRow row in dt.Rows)
            {
                if (row.IsNull(0) || row.IsNull(1))
                {
                    continue;
                }

                int count = Convert.ToInt32(row[1]);
                switch ((Facility)Convert.ToByte(row[0]))
                {
                    case Facility.Kern:
                        this.Kern = count;
                        break;
                    case Facility.User:
                        this.User = count;
                        break;
                    case Facility.Mail:
                        this.Mail = count;
                        break;
                    case Facility.Daemon:
                        this.Daemon = count;
                        break;
                    case Facility.Auth:
                        this.Auth = count;
                        break;
                    case Facility.Syslog:
                        this.Syslog = count;
                        break;
                    case Facility.Lpr:
                        this.Lpr = count;
                        break;
                    case Facility.News:
                        this.News = count;
                        break;
                    case Facility.Uucp:
                        this.Uucp = count;
                        break;
                    case Facility.Clock:
                        this.Clock = count;
                        break;
                    case Facility.Auth10:
                        this.Auth10 = count;
                        break;
                    case Facility.Ftp:
                        this.Ftp = count;
                        break;
                    case Facility.Ntp:
                        this.Ntp = count;
                        break;
                    case Facility.Auth13:
                        this.Auth13 = count;
                        break;
                    case Facility.Auth14:
                        this.Auth14 = count;
                        break;
                    case Facility.Clock15:
                        this.Clock15 = count;
                        break;
                    case Facility.Local0:
                        this.Local0 = count;
                        break;
                    case Facility.Local1:
                        this.Local1 = count;
                        break;
                    case Facility.Local2:
                        this.Local2 = count;
                        break;
                    case Facility.Local3:
                        this.Local3 = count;
                        break;
                    case Facility.Local4:
                        this.Local4 = count;
                        break;
                    case Facility.Local5:
                        this.Local5 = count;
                        break;
                    case Facility.Local6:
                        this.Local6 = count;
                        break;
                    case Facility.Local7:
                        this.Local7 = count;
                        break;
                    default:
                        break;
                }
            }
        }

        public int Total
        {
            get { return this.Kern + this.User + this.Mail + this.Daemon + this.Auth + this.Syslog + this.Lpr + this.News + this.Uucp + this.Clock + this.Auth10 + this.Ftp + this.Ntp + this.Auth13 + this.Auth14 + this.Clock15 + this.Local0 + this.Local1 + this.Local2 + this.Local3 + this.Local4 + this.Local5 + this.Local6 + this.Local7; }
        }

        public void Add(SyslogFacilitySummary x)
        {
            this.Kern += x.Kern;
            this.User += x.User;
            this.Mail += x.Mail;
            this.Daemon += x.Daemon;
            this.Auth += x.Auth;
            this.Syslog += x.Syslog;
            this.Lpr += x.Lpr;
            this.News += x.News;
            this.Uucp += x.Uucp;
            this.Clock += x.Clock;
            this.Auth10 += x.Auth10;
            this.Ftp += x.Ftp;
            this.Ntp += x.Ntp;
            this.Auth13 += x.Auth13;
            this.Auth14 += x.Auth14;
            this.Clock15 += x.Clock15;
            this.Local0 += x.Local0;
            this.Local1 += x.Local1;
            this.Local2 += x.Local2;
            this.Local3 += x.Local3;
            this.Local4 += x.Local4;
            this.Local5 += x.Local5;
            this.Local6 += x.Local6;
            this.Local7 += x.Local7;
        }

        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(this.Kern);
            bw.Write(this.User);
            bw.Write(this.Mail);
            bw.Write(this.Daemon);
            bw.Write(this.Auth);
            bw.Write(this.Syslog);
            bw.Write(this.Lpr);
            bw.Write(this.News);
            bw.Write(this.Uucp);
            bw.Write(this.Clock);
            bw.Write(this.Auth10);
            bw.Write(this.Ftp);
            bw.Write(this.Ntp);
            bw.Write(this.Auth13);
            bw.Write(this.Auth14);
            bw.Write(this.Clock15);
            bw.Write(this.Local0);
            bw.Write(this.Local1);
            bw.Write(this.Local2);
            bw.Write(this.Local3);
            bw.Write(this.Local4);
            bw.Write(this.Local5);
            bw.Write(this.Local6);
            bw.Write(this.Local7);
        }
    }
}
