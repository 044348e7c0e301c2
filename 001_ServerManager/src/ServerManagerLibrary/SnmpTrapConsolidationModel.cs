/*
 * Configures an SNMP trap consolidation template that supports real time only, holding one
 * optional filter id and a set of retention template ids. The filter id feeds the filter-reference
 * methods, and RetentionIds feeds the template-reference methods, which other code uses to find,
 * remap or drop links when filters or templates change. Dirty tracking joins the class's own flag
 * with the flag kept by RetentionIds. After the base data the stream holds a version byte, the
 * filter id and then the retention ids.
 */
namespace ServerManagerLibrary
{
    using System;
    using System.IO;
    using System.Collections.Generic;

    [Serializable]
    public class SnmpTrapConsolidationModel : BaseTemplateTypeModel, ITemplateReferencesModel, IFilterAssignment, IAssignment<FilterModel>
    {
        private const byte VERSION_0 = 0;

        /// <summary>
        /// Each instance gets its own FkIdsModel, and Copy and SerializeIn replace it with a new
        /// one rather than editing the old one.
        /// </summary>
        public FkIdsModel RetentionIds { get; private set; } = new FkIdsModel();

        public override TemplateTypes Type { get { return TemplateTypes.SnmpTrapConsolidation; } }
        public override TemplateSubTypes SubType { get { return TemplateSubTypes.SnmpTrapConsolidation; } }
        public override ResultTypes ResultType { get { return ResultTypes.SnmpTrapConsolidation; } }
        public override string DisplayParentType { get { return DisplayType; } }
        public override string DisplayType { get { return Resources.TEMPLATE_SNMP_TRAP_CONSOLIDATION; } }
        public override string Description { get { return Resources.TEMPLATE_SNMP_TRAP_CONSOLIDATION_DESC; } }
        public override bool SupportsScan { get { return false; } }
        public override bool SupportsRealTime { get { return true; } }
        public override bool SupportsReportExecution { get { return false; } }
        public override bool SupportsErrorRate { get { return false; } }
        public override bool SupportsWarningTrigger { get { return false; } }
        public override bool SupportsCriticalTrigger { get { return false; } }
        public override bool SupportsTest { get { return false; } }
        public override bool AutoSelectLocalHost { get { return false; } }
        public override bool SupportsErrorSchedule { get { return false; } }

        /// <summary>
        /// 0 and null both mean no filter: GetReferencedFilterIds yields nothing for either.
        /// </summary>
        private uint? filterId;

        /// <summary>
        /// This constructor skips SetDefaultValues, so filterId stays null.
        /// </summary>
        public SnmpTrapConsolidationModel()
        {
        }

        public SnmpTrapConsolidationModel(TemplateModel parent)
            : base(parent)
        {
            // Starting from null, SetDefaultValues sets FilterId to 0, and because null differs
            // from 0 the new template begins dirty.
            SetDefaultValues();
        }

        public SnmpTrapConsolidationModel(TemplateModel parent, BinaryReader br)
            : base(parent, br)
        {
        }

        public SnmpTrapConsolidationModel(TemplateModel parent, SnmpTrapConsolidationModel model)
            : base(parent, model)
        {
            // Runs after the base copy so the filter id and retention ids come from the source
            // template.
            Copy(model);
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            SnmpTrapConsolidationModel model = baseModel as SnmpTrapConsolidationModel;
            if (model != null)
            {
                // Copied straight into the field, so copying does not set the dirty flag by
                // itself.
                filterId = model.filterId;
                RetentionIds = new FkIdsModel(model.RetentionIds);
            }
        }

        private void SetDefaultValues()
        {
            FilterId = 0;
        }

        #region Settable Properties

        public uint? FilterId
        {
            get { return filterId; }
            // Marks the model dirty only when the value really changes; setting the same id again
            // leaves the flag as it is.
            set { if (filterId != value) { filterId = value; isDirty = true; } }
        }

        #endregion

        #region IDirty

        public override bool IsDirty
        {
            get
            {
                if (isDirty)
                {
                    return true;
                }

                // An edit to the retention id set makes the whole template dirty even when this
                // class's own flag is clear.
                if (RetentionIds.IsDirty)
                {
                    return true;
                }

                return false;
            }
            set
            {
                // Only clearing passes down to RetentionIds; setting true leaves its flag alone
                // and changes the base flag only.
                if (!value)
                {
                    RetentionIds.IsDirty = false;
                }

                base.IsDirty = value;
            }
        }

        #endregion

        #region ISerializable

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // A stored null comes back as 0, so a freshly read template never has a null filter
            // id.
            filterId = br.ReadNullableUInt32();
            if (!filterId.HasValue)
            {
                filterId = 0;
            }
            // Read after the filter id, in the same order SerializeOut writes them.
            RetentionIds = new FkIdsModel(br);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            // Written as a nullable value; SerializeIn reads it back with ReadNullableUInt32.
            bw.Write(filterId);

            RetentionIds.SerializeOut(bw);
        }

        #endregion

        /// <summary>
        /// Returns null for every column name, so this template adds no per-column message.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                return null;
            }
        }

        public override IEnumerable<uint?> GetDependentTemplateModelIds()
        {
            foreach (uint retentionId in RetentionIds.Ids)
            {
                yield return retentionId;
            }
        }

        public override void RemoveTemplateReferences(uint templateId)
        {
            RetentionIds.RemoveId(templateId);
        }

        public override bool References(TemplateModel model)
        {
            return RetentionIds.ContainsId(model.Id);
        }

        public override void RemoveReferences(TemplateModel model)
        {
            RetentionIds.RemoveId(model.Id);
        }

        public override IEnumerable<uint> GetReferencedFilterIds()
        {
            // Values of 0 and null are skipped, so at most one id is returned.
            if (filterId.HasValue && (filterId > 0))
            {
                yield return filterId.Value;
            }
        }

        public override void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps)
        {
            // Remaps through the dictionary's key: with {5 → filter whose Id is 12}, a filter id
            // of 5 becomes 12; ids not in the dictionary stay the same.
            if (filterId.HasValue && kvps.ContainsKey(filterId.Value))
            {
                filterId = kvps[filterId.Value].Id;
            }
        }

        public override bool References(FilterModel model)
        {
            return (filterId == model.Id);
        }

        public override void RemoveReferences(FilterModel model)
        {
            if (filterId == model.Id)
            {
                // Sets null rather than 0, but both values are treated as no filter by the code
                // above.
                filterId = null;
            }
        }

        /// <summary>
        /// Equality compares only the filter id and the retention ids; base-class state is not part
        /// of the comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            var other = obj as SnmpTrapConsolidationModel;
            if (other == null)
            {
                return false;
            }

            if (filterId != other.filterId)
            {
                return false;
            }

            if (!RetentionIds.Equals(other.RetentionIds))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
