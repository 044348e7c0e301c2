using System.IO;
using System.Collections.Generic;
using System.Linq;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Reports.Summary
{
    /// <summary>
    /// Extends <see cref="ServerManager.Lib.Reports.Summary.SummaryReportCfg"/> and provides an implementation
    /// of the abstract methods.
    /// </summary>
    [System.Serializable]
    public class ErrorReportCfg : SummaryReportCfg
    {
        //! <summary>
        // Record Version
        // 1 - Initial Version
        //! </summary>
        private const byte VERSION_1 = 1;

        #region Constructors

        public ErrorReportCfg(ReportCfg reportCfg)
            : base(reportCfg)
        {
        }

        /// <summary>
        /// Copy Constructor for error summary configuration.
        /// </summary>
        /// <param name="reportCfg"></param>
        /// <param name="cfg"></param>
        public ErrorReportCfg(ReportCfg reportCfg, ErrorReportCfg cfg)
            : base(reportCfg, cfg)
        {
        }

        /// <summary>
        /// Used to Serialize In error summary configuration.
        /// </summary>
        /// <param name="reportCfg"></param>
        /// <param name="br"></param>
        public ErrorReportCfg(ReportCfg reportCfg, BinaryReader br)
            : base(reportCfg, br)
        {
            // The version byte is read after the base class has consumed its own fields, so it
            // must match the order written in SerializeOut.
            byte version = br.ReadByte();
            // Zero and any version newer than this class knows are rejected, so a stream from a
            // later format fails here rather than being misread.
            if (version > VERSION_1 || version == 0)
            {
                throw new System.Exception("ErrorReportCfg: Invalid version");
            }
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Sets the default values, hiding information items.
        /// </summary>
        public override void SetDefaultValues()
        {
            // Base defaults are applied first so that hiding information items overrides whatever
            // the base sets.
            base.SetDefaultValues();
            HideInformationItems = true;
        }

        /// <summary>
        /// Returns the report type.
        /// </summary>
        public override ReportTypes Type
        {
            get { return ReportTypes.ErrorSummary; }
        }

        public override IReportDefinition Definition
        {
            get { return new ErrorSummaryDefinition(); }
        }

        #endregion Public Properties

        #region SerializeOut

        /// <summary>
        /// Serializes the configuration out to a stream.
        /// </summary>
        /// <param name="bw">binary stream to serialize out onto.</param>
        public override void SerializeOut(BinaryWriter bw)
        {
            // The base fields are written before this class's version byte, mirroring the read
            // order in the stream constructor.
            base.SerializeOut(bw);
            bw.Write(VERSION_1);
        }

        #endregion SerializeOut

        #region Summary Report Items

        /// <summary>
        /// Aggregates a collection of summary report items based off of the configured hosts and templates.
        /// </summary>
        public override List<SummaryReportItem> SummaryReportItems
        {
            get
            {
                // Items are keyed by their HashCode so the same host and template pair is added
                // only once.
                Dictionary<ulong, SummaryReportItem> items = new Dictionary<ulong, SummaryReportItem>();
                //
                // get all of the enabled hosts
                //
                foreach (HostCfg hostCfg in this.reportCfg.Dats.HostsDat.Items)
                {
                    // A host must be both enabled and not disabled to be included; the two flags
                    // are checked separately.
                    if ( !hostCfg.EnableDisableCfg.Enabled || hostCfg.EnableDisableCfg.Disabled )
                    {
                        continue;
                    }
                    //
                    // Get the enabled templates
                    //
                    foreach (TemplateCfg t in this.reportCfg.Dats.TemplatesDat.Items)
                    {
                        // Only templates that are enabled, not disabled and assigned to this host
                        // produce an item.
                        if (!t.EnableDisableCfg.Enabled || t.EnableDisableCfg.Disabled || !hostCfg.IsAssignedToTemplate(t))
                        {
                            continue;
                        }

                        SummaryReportItem item = new SummaryReportItem(hostCfg, t);

                        // When two items share a HashCode, the first one added is kept and later
                        // ones are dropped.
                        if (!items.ContainsKey(item.HashCode))
                        {
                            items.Add(item.HashCode, item);
                        }
                    }
                }

                // Each grouping sorts by its group key first and then by a secondary key, so rows
                // within a group have a stable order.
                switch (this.groupBy)
                {
                    case GroupBys.Host:
                        return
                            items.Values.OrderBy(i => i.HostCfg.ShortDisplay)
                            .ThenBy(i => i.TemplateCfg.Name)
                            .ToList();
                    case GroupBys.Template:
                        return
                            items.Values.OrderBy(i => i.TemplateCfg.Name)
                            .ThenBy(i => i.HostCfg.ShortDisplay)
                            .ToList();
                    case GroupBys.TemplateType:
                        return
                            items.Values.OrderBy(i => i.TemplateCfg.BaseCfg.Type)
                            .ThenBy(i => i.HostCfg.ShortDisplay)
                            .ToList();
                    // Any grouping not listed here yields null rather than an empty list, so
                    // callers must check for null.
                    default:
                        return null;
                }

            }
        }
        #endregion Summary Report Items
 
    }
}
