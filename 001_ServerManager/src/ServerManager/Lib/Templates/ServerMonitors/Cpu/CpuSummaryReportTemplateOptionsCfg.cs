/*
 * Holds the options for a CPU summary report: which column to sort by, the sort order, and whether
 * to include a history chart with its date range. Each property setter raises isDirty only when
 * the stored value actually changes, except DateCriteriaCfg, whose setter always marks the object
 * dirty. A versioned binary layout is written by SerializeOut and read back by the BinaryReader
 * constructor in the same order: version byte, sort column byte, sort order byte, history flag,
 * then the date criteria only when the flag is set. Writing clears isNew and isDirty.
 */
using System;

using System.IO;
using ServerManager.Lib.Forms;
using ServerManager.Lib.History;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Reports.Summary;

namespace ServerManager.Lib.Templates.ServerMonitors.Cpu
{
    [Serializable]
    public class CpuSummaryReportTemplateOptionsCfg : BaseSummaryReportTemplateOptionsCfg
    {
        #region Constants
        /// <summary>
        /// Written as the first byte of every serialized record; the reader rejects 0 and anything
        /// greater than this.
        /// </summary>
        private const byte VERSION_1 = 1;

        #endregion Constants

        #region Constructors and Destructors

        /// <summary>
        /// A freshly created options object starts from the defaults and is flagged as new and
        /// dirty so that it gets saved.
        /// </summary>
        public CpuSummaryReportTemplateOptionsCfg()
        {
            SetDefaultValues();

            isNew = true;
            isDirty = true;
        }

        /// <summary>
        /// The date criteria are rebuilt through the DateCriteriaCfg constructor instead of sharing
        /// the source's reference.
        /// </summary>
        public CpuSummaryReportTemplateOptionsCfg(CpuSummaryReportTemplateOptionsCfg cfg) : base(cfg)
        {
            sortBy = cfg.SortBy;
            sortOrder = cfg.SortOrder;
            showHistory = cfg.ShowHistory;
            dateCriteriaCfg = new DateCriteriaCfg(cfg.DateCriteriaCfg);
        }

        /// <summary>
        /// Fields are read in exactly the order SerializeOut writes them, so any change to one side
        /// must be mirrored in the other.
        /// </summary>
        public CpuSummaryReportTemplateOptionsCfg(BinaryReader br)
        {

            byte version = br.ReadByte();
            if (version > VERSION_1 ||
                version == 0)
            {
                throw new Exception("CpuSummaryReportTemplateOptionsCfg: Invalid version");
            }

            sortBy = (CpuSummarySortableColumns)br.ReadByte();

            sortOrder = (SortOrders)br.ReadByte();

            showHistory = br.ReadBoolean();

            // A date criteria record exists in the stream only when the history flag was true at
            // write time.
            if (showHistory)
            {
                dateCriteriaCfg = new DateCriteriaCfg(br);
            }

            // Backfill in case the options did not have history before
            if (dateCriteriaCfg == null)
            {
                dateCriteriaCfg = new DateCriteriaCfg();
            }
        }

        #endregion Constructors and Destructors

        #region Methods
        public void SetDefaultValues()
        {
            SortBy = CpuSummarySortableColumns.Name;
            SortOrder = SortOrders.Ascending;
            ShowHistory = false;
            DateCriteriaCfg = new DateCriteriaCfg();
        }

        #endregion Methods

        #region Properties

        public override TemplateTypes Type
        {
            get { return TemplateTypes.Cpu; }
        }

        public CpuSummarySortableColumns SortBy
        {
            get
            {
                return sortBy;
            }

            set
            {
                if (sortBy != value)
                {
                    sortBy = value;
                    isDirty = true;
                }
            }
        }
        private CpuSummarySortableColumns sortBy;

        public SortOrders SortOrder
        {
            get
            {
                return sortOrder;
            }

            set
            {
                if (sortOrder != value)
                {
                    sortOrder = value;
                    isDirty = true;
                }
            }
        }
        private SortOrders sortOrder;

        public bool ShowHistory
        {
            get
            {
                return showHistory;
            }

            set
            {
                if (showHistory != value)
                {
                    showHistory = value;
                    isDirty = true;
                }

                // Turning history on guarantees a DateCriteriaCfg exists, because SerializeOut
                // writes it whenever showHistory is true.
                if ((showHistory) && (dateCriteriaCfg == null))
                {
                    dateCriteriaCfg = new DateCriteriaCfg();
                }
            }
        }
        private bool showHistory;

        public DateCriteriaCfg DateCriteriaCfg
        {
            get
            {
                return dateCriteriaCfg;
            }

            set
            {
                dateCriteriaCfg = value;
                isDirty = true;
            }
        }
        private DateCriteriaCfg dateCriteriaCfg;

        #endregion Properties
        public override void SerializeOut(System.IO.BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write((byte)sortBy);
            bw.Write((byte)sortOrder);
            bw.Write(showHistory);
            
            if (showHistory)
            {
                // Relies on dateCriteriaCfg being non-null here, which the ShowHistory setter and
                // every constructor ensure.
                dateCriteriaCfg.SerializeOut(bw);
            }

            // Once written, the object counts as saved and unchanged.
            isNew = false;
            isDirty = false;
        }

    }
}
