/*
 * Carries one received SNMP trap, its OID and variable bindings, as alert data for the monitor's
 * actions, always marked Critical. It renders the trap as a plain-text alert message and as CSV
 * rows, either appended to a file or written fresh. It also hands itself to the HTML exporter and
 * to the tag parser for action text. The trap name for each OID is looked up in the trap
 * template's configuration.
 */
using System;
using System.IO;
using System.Text;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates.SnmpTraps;

using Lextm.SharpSnmpLib;

namespace ServerManager.Lib.Monitors.SnmpTraps
{
    public class SnmpTrapActionData : MonitorActionData
    {
        public SnmpTrapTemplateCfg SnmpTrapTemplateCfg;
        public ObjectIdentifier Oid;
        public System.Collections.Generic.IList<Variable> Variables;

        public SnmpTrapActionData(HostTemplateContainer container, ObjectIdentifier oid, System.Collections.Generic.IList<Variable> variables)
            : base(container)
        {
            // The cast requires the container's template to be an SNMP trap template; any other
            // configuration throws InvalidCastException.
            this.SnmpTrapTemplateCfg = (SnmpTrapTemplateCfg)Container.TemplateCfg.BaseCfg;
            this.MonitorState = MonitorStates.Critical;
            this.Oid = oid;
            this.Variables = variables;
            // The monitor compares this short message with its stored message to decide whether a
            // repeated trap notifies listeners.
            this.shortMessage = String.Format("Received trap.  OID: {0}  Name: {1}", oid, this.SnmpTrapTemplateCfg.GetNameFromOid(oid));
        }

        #region Properties
        public override string Message
        {
            get
            {
                StringBuilder sbMessage = new StringBuilder();
                sbMessage.Append("----------------------------------------\r\n");
                sbMessage.AppendFormat("{0} Alert\r\n", MonitorState.ToString());
                sbMessage.Append("----------------------------------------\r\n");
                // The time is taken when the message is read, not when the trap arrived.
                sbMessage.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
                sbMessage.AppendFormat("Host:      {0}\r\n", Container.HostCfg.LongDisplay);
                sbMessage.AppendFormat("Template:  {0}\r\n", Container.TemplateCfg.Name);
                sbMessage.AppendFormat("OID:       {0}\r\n", Oid);
                sbMessage.AppendFormat("Name:      {0}\r\n", this.SnmpTrapTemplateCfg.GetNameFromOid(Oid));
                sbMessage.AppendLine();
                // One block per variable binding; an empty list leaves only the header.
                foreach (Variable v in Variables)
                {
                    sbMessage.AppendFormat("OID:       {0}\r\n", v.Id);
                    sbMessage.AppendFormat("Name:      {0}\r\n", this.SnmpTrapTemplateCfg.GetNameFromOid(v.Id));
                    sbMessage.AppendFormat("Value:     {0}\r\n", v.Data);
                    sbMessage.AppendFormat("Data Type: {0}\r\n", v.Data.TypeCode);
                    sbMessage.AppendLine();
                }

                return sbMessage.ToString();
            }
        }
        #endregion

        public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            // Checked before the writer is opened, so the header decision reflects the file as it
            // was before this export.
            bool fileExists = File.Exists(csv.FileName);
            using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
            {
                SnmpTrapTemplateCfg trapCfg = (SnmpTrapTemplateCfg)Container.TemplateCfg.BaseCfg;
                DateTime dt = DateTime.Now;
                // The header block is written when the file is new or the save option is anything
                // other than APPEND; appending to an existing file adds data rows only.
                if (fileExists == false || saveOptions != SaveOptions.APPEND)
                {
                    sw.WriteLine(String.Format("Time,{0}", dt.ToString()));
                    sw.WriteLine(String.Format("Host,{0}", Container.HostCfg.LongDisplay));
                    sw.WriteLine(String.Format("Template,{0}", Container.TemplateCfg.Name));
                    sw.WriteLine(String.Format("OID,{0}", Oid));
                    sw.WriteLine(String.Format("Name,{0}", CsvHelper.Escape(trapCfg.GetNameFromOid(Oid))));
                    sw.WriteLine();
                    sw.WriteLine("Date,Time,OID,Name,Value,Data Type");
                }

                foreach (Variable v in Variables)
                {
                    // Each variable becomes one row, all stamped with the same date and time.
                    // Names and values go through CsvHelper.Escape, while the OID and type code
                    // are written as they are.
                    sw.WriteLine(String.Format("{0},{1},{2},{3},{4},{5}",
                        dt.ToShortDateString(),
                        dt.ToShortTimeString(),
                        v.Id,
                        CsvHelper.Escape(trapCfg.GetNameFromOid(v.Id)),
                        CsvHelper.Escape(v.Data.ToString()),
                        v.Data.TypeCode));
                }
            }
        }

        public override string ReplaceTags(string buf)
        {
            TextMessageParser parser = new TextMessageParser(buf);
            return parser.ReplaceTags(this);
        }
        public override void Export(Html html)
        {
            html.Export(this);
        }
    }
}
