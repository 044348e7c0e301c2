/*
 * Defines a serializable filter-to-action assignment configuration for event log templates, and a
 * category that groups three event log templates. The configuration writes a version byte after
 * whatever the base class serializes. Its reader constructor reads the base data first, then that
 * version byte, and rejects any version it does not know. The category reports a fixed name,
 * description and availability, and has no subcategories.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using SM.LogManager.Lib.Logs;

namespace ServerManager.Lib.Templates.LogMonitors.EventLog {
    [Serializable]
    public class EventLogFilterActionAssignmentCfg : BaseFilterActionAssignmentCfg {
        private const Byte VERSION_1 = 1;

        #region construction
        public EventLogFilterActionAssignmentCfg(Dats dats) : base(dats) { }

        public EventLogFilterActionAssignmentCfg(EventLogFilterActionAssignmentCfg cfg)
            : base(cfg) {
        }

        /// <summary>
        /// The base class consumes its fields before the version byte is read, so this order must
        /// match SerializeOut.
        /// </summary>
        public EventLogFilterActionAssignmentCfg(Dats dats, BinaryReader br) : base(dats, br) {
            Byte version = br.ReadByte();

            // Only version 1 is accepted; a version of 0 or 2 throws.
            if (version > VERSION_1 || version == 0) {
                throw (new Exception("EventLogFilterActionAssignmentCfg: Invalid version"));
            }
        }

        public EventLogFilterActionAssignmentCfg(ActionCfg actionCfg, FilterCfg filterCfg,
            RealTimeFACfg legacyFaCfg)
            : base(actionCfg, filterCfg, legacyFaCfg) {
        }

        public override void SerializeOut(BinaryWriter bw) {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);

            // Once the data is written, the config counts as saved, so its new and dirty flags are
            // cleared.
            isNew = false;
            isDirty = false;
        }
        #endregion
    }

    public class CategoryDefinition : ITemplateCategoryDefinition {

        public string Name {
            get { return "Event Log Management"; }
        }

        public string Description {
            get { return "Configure Event Log consolidation, monitoring and Event Log file backup."; }
        }

        public bool IsAvailable {
            get { return true; }
        }

        public List<ITemplateCategoryDefinition> SubCategoryDefinitions {
            get { return new List<ITemplateCategoryDefinition>(); }
        }

        public List<ITemplateDefinition> MonitorDefinitions {
            get {
                // Each read builds a new list with new definition objects, so changing the
                // returned list does not affect later calls.
                return new List<ITemplateDefinition> {
                    new Consolidation.EventLogConsolidationDefinition(),
                    new Monitor.EventLogMonitorDefinition(),
                    new Backup.EventLogBackupDefinition()
                };
            }
        }
    }

}
