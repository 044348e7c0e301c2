/*
 * Identifies one event log on one host within one data provider. It supplies display names, a
 * document key, a binary round trip, value equality, and ways to open template properties, monitor
 * detail or a document view. The binary form is the provider Id, host and log in that order. Dats
 * is excluded from serialization and passed in by the reading constructor. A null provider and the
 * primary provider both render without a provider prefix.
 */
using System;
using System.IO;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.EventLog;

namespace ServerManager.Lib.LogRepository
{
    [Serializable()]
    public class RepositoryEventLogId
    {
        /// <summary>
        /// NonSerialized, so after standard deserialization it is null and must be set again before
        /// any member that reads Dats is used.
        /// </summary>
        [NonSerialized()]
        public Dats Dats;
        public DataProviderCfg DataProviderCfg;
        public string Host;
        public string Log;

        /// <summary>
        /// Dats is taken from dpCfg, so dpCfg must not be null.
        /// </summary>
        public RepositoryEventLogId(
                DataProviderCfg dpCfg,
                string host,
                string log)
        {
            this.Dats = dpCfg.Dats;
            this.DataProviderCfg = dpCfg;
            this.Host = host;
            this.Log = log;
        }

        public RepositoryEventLogId(
            Dats dats,
            BinaryReader br)
        {
            this.Dats = dats;
            // Fields are read in the order SerializeOut writes them: provider Id as UInt32, host,
            // then log.
            this.DataProviderCfg = dats.DataProvidersDat.GetItem(br.ReadUInt32());
            this.Host = br.ReadString();
            this.Log = br.ReadString();
        }

        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(this.DataProviderCfg.Id);
            // BinaryWriter.Write(string) throws on null, so Host and Log must be set before
            // serializing.
            bw.Write(this.Host);
            bw.Write(this.Log);
        }

        /// <summary>
        /// Adds the provider name only for a non-primary provider, e.g. provider "Archive" and host
        /// "HOST1" give "Archive\HOST1", while the primary gives "HOST1".
        /// </summary>
        public string FullHost
        {
            get
            {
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

        /// <summary>
        /// Same rule as FullHost with the log appended, e.g. "HOST1\System" for the primary
        /// provider or "Archive\HOST1\System" otherwise.
        /// </summary>
        public string FullName
        {
            get
            {
                if (this.DataProviderCfg == null || this.DataProviderCfg.Id == this.Dats.DataProvidersDat.PrimaryDataProviderCfg.Id)
                {
                    return this.Host + "\\" + this.Log;
                }
                else
                {
                    return this.DataProviderCfg.Name + "\\" + this.Host + "\\" + this.Log;
                }
            }
        }

        /// <summary>
        /// Unlike the names above, this dereferences DataProviderCfg without a null check. For
        /// example, provider Id 3, host HOST1 and log System give "PRL3_HOST1_System", the key
        /// ViewProperties uses to find an open document.
        /// </summary>
        public string PropertiesDocumentKey
        {
            get
            {
                return string.Format("PRL{0}_{1}_{2}", this.DataProviderCfg.Id, this.Host, this.Log);
            }
        }

        /// <summary>
        /// Returns null both for the primary or a missing provider and when the lookup throws, so
        /// callers cannot tell these cases apart.
        /// </summary>
        public string DataProviderName
        {
            get
            {
                try
                {
                    if (this.DataProviderCfg == null || this.DataProviderCfg.Id == this.Dats.DataProvidersDat.PrimaryDataProviderCfg.Id)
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

        /// <summary>
        /// Throws with a resource message when the host or a template holding this log is not
        /// configured.
        /// </summary>
        public void ViewTemplateProperties()
        {
            HostCfg hostCfg = Dats.HostsDat.GetItem(Host);

            if (hostCfg == null)
            {
                throw (new Exception(Properties.Resources.STR_HOST_NOT_CONFIGURED));
            }

            TemplateCfg templateCfg = GetTemplateCfg(hostCfg);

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

            TemplateCfg templateCfg = GetTemplateCfg(hostCfg);

            if (templateCfg == null)
            {
                throw (new Exception(Properties.Resources.STR_TEMPLATE_NOT_CONFIGURED));
            }

            TemplateFactory.ViewMonitorDetail(hostCfg, templateCfg);
        }

        /// <summary>
        /// Returns the first EventLogConsolidation template, in the order the host lists them,
        /// whose BaseCfg is an ILogsCfg that contains this log name. It returns null if none does,
        /// including when BaseCfg is some other type.
        /// </summary>
        private TemplateCfg GetTemplateCfg(HostCfg hostCfg)
        {
            TemplateCfg[] templateCfgs = hostCfg.GetAssignedTemplateCfgs(TemplateTypes.EventLogConsolidation);

            foreach (TemplateCfg templateCfg in templateCfgs)
            {
                ILogsCfg logsCfg = templateCfg.BaseCfg as ILogsCfg;

                if (logsCfg != null)
                {
                    if (logsCfg.GetLog(this.Log) != null)
                    {
                        return (templateCfg);
                    }
                }
            }
            return (null);
        }

        public override bool Equals(object obj)
        {
            // With an object operand this is a reference comparison, a shortcut before field
            // checks.
            if (this == obj)
            {
                return true;
            }

            RepositoryEventLogId comparand = obj as RepositoryEventLogId;

            if (comparand == null)
            {
                return false;
            }

            // Providers match by Id only. Two null providers count as equal, and one null does
            // not.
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

            // String equality here is ordinal and case-sensitive, so "System" and "system" are
            // different logs.
            if (this.Host != comparand.Host)
            {
                return (false);
            }

            if (this.Log != comparand.Log)
            {
                return (false);
            }

            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Uses the same fields as Equals so equal ids hash alike. It computes providerHash
                // * 31 + hostHash, then * 31 + logHash, wrapping on overflow under unchecked, with
                // 0 for nulls.
                int hash = this.DataProviderCfg == null ? 0 : this.DataProviderCfg.Id.GetHashCode();
                hash = hash * 31 + (this.Host == null ? 0 : this.Host.GetHashCode());
                hash = hash * 31 + (this.Log == null ? 0 : this.Log.GetHashCode());
                return hash;
            }
        }

        public void ViewProperties()
        {
            string key = this.PropertiesDocumentKey;
            // When a document with this key already exists as an EventLogDocumentViewCtrl, nothing
            // more is done.
            EventLogDocumentViewCtrl viewCtrl = MainFormHelper.IMainForm.GetDocumentView(key, true) as EventLogDocumentViewCtrl;

            if (viewCtrl == null)
            {
                viewCtrl = new EventLogDocumentViewCtrl();
                System.Drawing.Image icon;
                // Only Archive and Auxilary repository roles get their own icons, and every other
                // role gets the default. DataProviderCfg must not be null here.
                switch (DataProviderCfg.Role)
                {
                    case DataProviderRoles.ArchiveLogRepository:
                        icon = ServerManager.Lib.Properties.Resources.log_repository_archive_alpha_16;
                        break;
                    case DataProviderRoles.AuxilaryLogRepository:
                        icon = ServerManager.Lib.Properties.Resources.log_repository_aux_alpha_16;
                        break;
                    default:
                        icon = ServerManager.Lib.Properties.Resources.log_repository_alpha_16;
                        break;
                }
                // The document title is host\log without the provider prefix that FullName would
                // add.
                MainFormHelper.IMainForm.AddDocumentView(
                    key,
                    this.Host + "\\" + this.Log,
                    icon,
                    viewCtrl);
                viewCtrl.Initialize(this.Dats, this);
            }
        }
    }
}
