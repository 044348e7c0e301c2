/*
 * Identifies the syslog of one host within one data provider. It gives display names, a document
 * key, binary round trip, value equality and ways to open the syslog template's properties or
 * monitor detail. The binary form is the provider Id then the host. Dats is NonSerialized and
 * supplied by the reading constructor. A host has a single syslog here, so the names append a
 * fixed "Syslog" rather than a log name.
 */
using System;
using System.IO;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logs;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.LogRepository
{
    [Serializable()]
    public class RepositorySyslogId
    {
        /// <summary>
        /// NonSerialized, so it is null after standard deserialization until set again.
        /// </summary>
        [NonSerialized()]
        public Dats Dats;
        public DataProviderCfg DataProviderCfg;
        public string Host;

        /// <summary>
        /// dpCfg supplies Dats and must not be null.
        /// </summary>
        public RepositorySyslogId(
                DataProviderCfg dpCfg,
                string host)
        {
            this.Dats = dpCfg.Dats;
            this.DataProviderCfg = dpCfg;
            this.Host = host;
        }

        public RepositorySyslogId(
            Dats dats,
            BinaryReader br)
        {
            this.Dats = dats;
            // Reads the provider Id as UInt32 then the host, matching SerializeOut.
            this.DataProviderCfg = dats.DataProvidersDat.GetItem(br.ReadUInt32());
            this.Host = br.ReadString();
        }

        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(this.DataProviderCfg.Id);
            bw.Write(this.Host);
        }

        public string FullHost
        {
            get
            {
                // Provider prefix only for a non-primary provider, e.g. "Archive\HOST1" versus
                // "HOST1".
                if (this.DataProviderCfg == null || this.DataProviderCfg.Id == this.Dats.DataProvidersDat.PrimaryDataProviderCfg.Id)
                {
                    return this.Host;
                }
                else
                {
                    return this.DataProviderCfg.Name + "\\" + this.Host;
                }
            }
        }

        public string FullName
        {
            get
            {
                // E.g. "HOST1\Syslog" for the primary provider or "Archive\HOST1\Syslog" for
                // another.
                if (this.DataProviderCfg == null || this.DataProviderCfg.Id == this.Dats.DataProvidersDat.PrimaryDataProviderCfg.Id)
                {
                    return this.Host + "\\Syslog";
                }
                else
                {
                    return this.DataProviderCfg.Name + "\\" + this.Host + "\\Syslog";
                }
            }
        }

        public string PropertiesDocumentKey
        {
            get
            {
                // E.g. provider Id 3 and host HOST1 give "PRL3_HOST1_Syslog". DataProviderCfg must
                // not be null.
                return string.Format("PRL{0}_{1}_Syslog", this.DataProviderCfg.Id, this.Host);
            }
        }

        public string DataProviderName
        {
            get
            {
                try
                {
                    // There is no null check on DataProviderCfg here. A null throws and is caught
                    // below, so the result is still null, as in the other id types.
                    if (this.DataProviderCfg.Id == this.Dats.DataProvidersDat.PrimaryDataProviderCfg.Id)
                    {
                        return null;
                    }
                    return this.DataProviderCfg.Name;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public void ViewTemplateProperties()
        {
            HostCfg hostCfg = Dats.HostsDat.GetItem(Host);

            if (hostCfg == null)
            {
                throw (new Exception(Properties.Resources.STR_HOST_NOT_CONFIGURED));
            }

            // The template is looked up directly by host and SyslogConsolidation type, not by
            // searching templates for a log name.
            TemplateCfg templateCfg = Dats.TemplatesDat.GetItem(
                hostCfg,
                TemplateTypes.SyslogConsolidation);

            if (templateCfg == null)
            {
                throw (new Exception(Properties.Resources.STR_TEMPLATE_NOT_CONFIGURED));
            }

            templateCfg.ViewProperties();
        }

        public void ViewMonitorDetail()
        {
            HostCfg hostCfg = Dats.HostsDat.GetItem(Host);

            if (hostCfg == null)
            {
                throw (new Exception(Properties.Resources.STR_HOST_NOT_CONFIGURED));
            }

            TemplateCfg templateCfg = Dats.TemplatesDat.GetItem(
                hostCfg,
                TemplateTypes.SyslogConsolidation);

            if (templateCfg == null)
            {
                throw (new Exception(Properties.Resources.STR_TEMPLATE_NOT_CONFIGURED));
            }

            TemplateFactory.ViewMonitorDetail(hostCfg, templateCfg);
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            RepositorySyslogId comparand = obj as RepositorySyslogId;

            if (comparand == null)
            {
                return false;
            }

            // Providers match by Id. Both null is equal, and one null is not.
            if (this.DataProviderCfg != null && comparand.DataProviderCfg != null)
            {
                if (this.DataProviderCfg.Id != comparand.DataProviderCfg.Id)
                {
                    return false;
                }
            }
            else if (this.DataProviderCfg == null && comparand.DataProviderCfg != null)
            {
                return false;
            }
            else if (this.DataProviderCfg != null && comparand.DataProviderCfg == null)
            {
                return false;
            }

            // Ordinal, case-sensitive host comparison.
            if (this.Host != comparand.Host)
            {
                return (false);
            }

            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Same fields as Equals, providerHash * 31 + hostHash with wraparound, 0 for
                // nulls.
                int hash = this.DataProviderCfg == null ? 0 : this.DataProviderCfg.Id.GetHashCode();
                return hash * 31 + (this.Host == null ? 0 : this.Host.GetHashCode());
            }
        }
    }
}
