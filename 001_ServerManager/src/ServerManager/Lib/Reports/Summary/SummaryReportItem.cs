/*
 * Pairs a host and a template with the monitor result to show for them in a summary report. The
 * result is either given at construction or loaded on the first read of Result. It is loaded from
 * the IPC client when the host's data has one, and otherwise from the local template state. The
 * item also renders its row into an ASCII table according to the report grouping, and writes its
 * ids plus result variables to a binary stream.
 */
using System;
using System.IO;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;

namespace ServerManager.Lib.Reports.Summary
{
    public class SummaryReportItem
    {
        public ServerManager.Lib.Monitors.HostTemplateContainer Container = null;
        /// <summary>
        /// Null until it is supplied or loaded; the Result getter fills it on first read.
        /// </summary>
        private MonitorResult result = null;

        #region constructors
        public SummaryReportItem(HostCfg hostCfg, TemplateCfg templateCfg)
        {
            this.Container = new HostTemplateContainer(hostCfg, templateCfg);
        }

        /// <summary>
        /// A result passed here is stored as it is, without the detail-variable loading that the
        /// Result setter performs.
        /// </summary>
        public SummaryReportItem(HostCfg hostCfg, TemplateCfg templateCfg, MonitorResult result)
        {
            this.Container = new HostTemplateContainer(hostCfg, templateCfg);
            this.result = result;
        }
        #endregion

        #region properties
        public ulong HashCode
        {
            get { return this.Container.HashCode; }
        }

        public HostCfg HostCfg
        {
            get { return this.Container.HostCfg; }
        }

        public TemplateCfg TemplateCfg
        {
            get { return this.Container.TemplateCfg; }
        }

        public MonitorResult Result
        {
            get
            {
                if (this.result == null)
                {
                    LoadResult();
                }
                return this.result;
            }
            set
            {
                this.result = value;
                // Assigning a result also loads its detail variables from the current template
                // state. A null value throws here, because LoadDetailVariables is called on it.
                this.result.LoadDetailVariables(TemplateFactory.GetState(this.Container.HostCfg, this.Container.TemplateCfg), this.Container);
            }
        }

        public void LoadResult()
        {
            // With an IPC client, the result is used as the remote monitor state returns it.
            // Without one, the local state's result is used and its detail variables are loaded
            // from that state.
            if (this.Container.HostCfg.Dats.IpcClient != null)
            {
                this.result = this.Container.HostCfg.Dats.IpcClient.GetMonitorStateDat(this.Container.HostCfg, this.Container.TemplateCfg).Result;
            }
            else
            {
                BaseMonitorStateDat state = TemplateFactory.GetState(this.Container.HostCfg, this.Container.TemplateCfg);
                this.result = state.Result;
                state.Result.LoadDetailVariables(state, this.Container);
            }
        }

        public void FilterResultItems(bool hideInformationItems, bool hideErrorItems)
        {
            // Only collection results are filtered; other result types are left unchanged. Reading
            // Result here may trigger a load.
            BaseCollectionMonitorResult baseClctnMonitorResult = this.Result as BaseCollectionMonitorResult;
            if (baseClctnMonitorResult != null)
            {
                baseClctnMonitorResult.FilterResultItems(hideInformationItems, hideErrorItems);
            }
        }

        public void SynchronizePointerObject()
        {
            this.Container.SynchronizePointerObject();
        }

        public void ToTxt(AsciiTable tbl, GroupBys groupBy)
        {
            // The row names whatever the grouping hides. Host grouping writes the template;
            // template or template-type grouping writes the host. Other GroupBys values write
            // nothing.
            switch (groupBy)
            {
                case GroupBys.Host: this.Result.ToTxt(this.Container.TemplateCfg, tbl); break;
                case GroupBys.Template: this.Result.ToTxt(this.Container.HostCfg, tbl); break;
                case GroupBys.TemplateType: this.Result.ToTxt(this.Container.HostCfg, tbl); break;
            }
        }

        public void SerializeOut(BinaryWriter bw)
        {
            // Writes the host id, the template id, then the result's detail variables, so a reader
            // must consume them in that same order.
            bw.Write(this.Container.HostCfg.Id);
            bw.Write(this.Container.TemplateCfg.Id);
            this.Result.SerializeOutDetailVariables(bw);
        }

        public void SerializeToPacket(BinaryWriter bw)
        {
            // Uses the same id prefix as SerializeOut but follows it with runtime variables rather
            // than detail variables, so the two formats cannot be swapped for each other.
            bw.Write(this.Container.HostCfg.Id);
            bw.Write(this.Container.TemplateCfg.Id);
            this.Result.SerializeOutRuntimeVariables(bw);
        }
        #endregion
    }
}
