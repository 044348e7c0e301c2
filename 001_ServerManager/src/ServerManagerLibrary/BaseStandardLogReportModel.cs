/*
 * Adds per-filter frequency rules and the hide-duplicates and collapse-order settings to a log
 * report. Rules are keyed by filter id and kept in step with FilterIds: AddFilter adds a disabled
 * rule for a new id, RemoveReferences drops it, and GetFrequencyRuleModel creates a default one
 * when it is missing. SerializeOut writes one rule per filter id in FilterIds order, and
 * SerializeIn reads them back in that order, so both sides depend on the same id list. Dirty state
 * covers both these settings and every rule.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary {
    [Serializable]
    public abstract class BaseStandardLogReportModel : BaseLogReportModel, IStandardLogReportModel {
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;

        private bool hideDuplicates = false;
        private CollapseOrderTypes collapseOrder;

        /// <summary>
        /// Keyed by filter id; an id with no entry gets a default rule when serialized or looked
        /// up.
        /// </summary>
        public Dictionary<uint, FrequencyRuleModel> FrequencyRuleModels { get; private set; } = new Dictionary<uint, FrequencyRuleModel>();

        public BaseStandardLogReportModel() : base() {
        }

        public BaseStandardLogReportModel(ReportModel reportModel) : base(reportModel) {
            FilterIds = new FkIdsModel();
        }

        public BaseStandardLogReportModel(ReportModel reportModel, BinaryReader br) : base(reportModel, br) {}

        public BaseStandardLogReportModel(ReportModel reportModel, BaseLogReportModel model) : base(reportModel, model) {
        }

        /// <summary>
        /// Copies rules only for ids present in this model's FilterIds and not already held, each
        /// through the FrequencyRuleModel copy constructor, so the two models share no rule
        /// instances.
        /// </summary>
        public override void Copy(BaseModel baseModel) {
            base.Copy(baseModel);
            BaseStandardLogReportModel model = baseModel as BaseStandardLogReportModel;
            if (model != null) {
                foreach (uint id in FilterIds.Ids) {
                    if (model.FrequencyRuleModels.ContainsKey(id) && !FrequencyRuleModels.ContainsKey(id)) {
                        FrequencyRuleModels.Add(id, new FrequencyRuleModel(model.FrequencyRuleModels[id]));
                    }
                }
                hideDuplicates = model.hideDuplicates;
                collapseOrder = model.collapseOrder;
            }
        }

        public override bool IsDirty {
            get {
                if (base.IsDirty) {
                    return true;
                }
                foreach (FrequencyRuleModel model in FrequencyRuleModels.Values) {
                    if (model.IsDirty) {
                        return true;
                    }
                }
                return isDirty;
            }
            // Only clearing is handled: false clears the base flag and every rule, while true is
            // ignored.
            set {
                if (!value) {
                    base.IsDirty = value;
                    foreach (FrequencyRuleModel model in FrequencyRuleModels.Values) {
                        model.IsDirty = false;
                    }
                }
            }
        }

        public bool HideDuplicates {
            get { return hideDuplicates; }
            set {
                if (this.hideDuplicates != value) {
                    this.hideDuplicates = value;
                    isDirty = true;
                }
            }
        }

        public CollapseOrderTypes CollapseOrder {
            get { return collapseOrder; }
            set {
                if (this.collapseOrder != value) {
                    this.collapseOrder = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Versions 0 to 2 are accepted, and anything higher throws VersionException; versions
        /// below 2 carry FilterIds and filterOption in this block, while version 2 reads neither
        /// here.
        /// </summary>
        public override void SerializeIn(BinaryReader br) {
            base.SerializeIn(br);
            int version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_2) {
                throw new VersionException(this, version);
            }
            else {
                if (version < 2) {
                    FilterIds = new FkIdsModel(br);
                }

                if (version > VERSION_0) {
                    foreach (uint id in FilterIds.Ids) {
                        FrequencyRuleModels.Add(id, new FrequencyRuleModel(br));
                    }
                }
                else {
                    // Version 0 stored a single rule, so that one instance is shared by every
                    // filter id and a change through one id shows through all of them.
                    FrequencyRuleModel model = new FrequencyRuleModel(br);
                    foreach (uint id in FilterIds.Ids) {
                        FrequencyRuleModels.Add(id, model);
                    }
                }

                hideDuplicates = br.ReadBoolean();
                collapseOrder = (CollapseOrderTypes)br.ReadByte();
                // filterOption is only read for versions below 2 and is never written by
                // SerializeOut.
                if (version < 2) {
                    filterOption = (FilterOptionTypes) br.ReadByte();
                }
            }
        }

        /// <summary>
        /// Writes one rule per id in FilterIds order, using a default rule for any id without an
        /// entry, so the count matches what SerializeIn reads for version 2.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw) {
            base.SerializeOut(bw);
            bw.Write(VERSION_2);
            
            foreach (uint id in FilterIds.Ids) {
                if (FrequencyRuleModels.ContainsKey(id)) {
                    FrequencyRuleModels[id].SerializeOut(bw);
                }
                else {
                    new FrequencyRuleModel().SerializeOut(bw);
                }
            }

            bw.Write(hideDuplicates);
            bw.Write((byte)collapseOrder);
        }

        public override void RemoveReferences(FilterModel model) {
            base.RemoveReferences(model);
            if (FrequencyRuleModels.ContainsKey(model.Id)) {
                FrequencyRuleModels.Remove(model.Id);
            }
        }

        /// <summary>
        /// A rule is added only when AddId reports a new id, which avoids a duplicate-key exception
        /// from Dictionary.Add.
        /// </summary>
        public override void AddFilter(uint filterId) {
            if (FilterIds.AddId(filterId)) {
                FrequencyRuleModels.Add(filterId, new FrequencyRuleModel {
                    Enabled = false
                });
            }
        }

        /// <summary>
        /// Creates and stores a default rule on a lookup miss, so the call always returns the same
        /// instance for an id afterwards.
        /// </summary>
        public FrequencyRuleModel GetFrequencyRuleModel(uint filterId) {
            if (FrequencyRuleModels.ContainsKey(filterId)) {
                return FrequencyRuleModels[filterId];
            }

            FrequencyRuleModel model = new FrequencyRuleModel();
            FrequencyRuleModels.Add(filterId, model);
            return model;
        }

        /// <summary>
        /// Compares the two settings, filterOption and the rule dictionaries through EqualsEx,
        /// without calling base.Equals.
        /// </summary>
        public override bool Equals(object obj) {
            if (this == obj) {
                return true;
            }
            BaseStandardLogReportModel model = obj as BaseStandardLogReportModel;
            if (model == null) {
                return false;
            }
            if (hideDuplicates != model.hideDuplicates || collapseOrder != model.collapseOrder || filterOption != model.filterOption) {
                return false;
            }
            if (!FrequencyRuleModels.EqualsEx(model.FrequencyRuleModels)) {
                return false;
            }
            return true;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
