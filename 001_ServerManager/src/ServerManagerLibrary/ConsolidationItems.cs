/*
 * Holds consolidation settings for event logs and Graph audit logs: an optional filter id, an
 * initial download day count, clear and batch flags, a batch hour count and a set of retention
 * template ids. Each item model tracks edits through a dirty flag that its property setters raise.
 * Each item writes its own fields after the base data, behind a version byte, and validates the
 * day and hour values by property name. EventLogConsolidationModel holds a collection of event log
 * items and answers filter, action and template reference queries by forwarding them to each item
 * in turn.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
    /* VERSIONS
     * 
     * 0: Initial version
     */

    [Serializable]
    public class EventLogConsolidationItemModel : EventLogMonitorBaseItemModel
    {
        /// <summary>
        /// Version byte written at the start of this class's section of the stream; SerializeIn
        /// accepts only this value and throws VersionException for anything else.
        /// </summary>
        private const byte VERSION_0 = 0;

        /// <summary>
        /// Defaults used by the field initializers below, so a newly created item starts with 7
        /// initial days and 12 batch hours.
        /// </summary>
        public const ushort DEFAULT_INITIAL_DAYS = 7;
        public const ushort DEFAULT_BATCH_HOURS = 12;

        /// <summary>
        /// Ids of TemplateModel instances this item references; the TemplateModel overloads of
        /// References and RemoveReferences work on this set, and its own dirty flag feeds IsDirty.
        /// </summary>
        public FkIdsModel RetentionIds { get; private set; } = new FkIdsModel();

        private bool clear;

        /// <summary>
        /// Null means no filter is assigned; RemoveReferences(FilterModel) sets it back to null.
        /// </summary>
        private uint? filterId;

        private bool batch;

        private ushort initialDownloadDays = DEFAULT_INITIAL_DAYS;
        /// <summary>
        /// Nullable so the hour count can be absent; IsBatchHoursValid requires a positive value
        /// only while batch is on.
        /// </summary>
        private ushort? batchHours = DEFAULT_BATCH_HOURS;

        public EventLogConsolidationItemModel(string name, bool isApplicationLog) : base(name, isApplicationLog)
        {
        }

        /// <summary>
        /// Copy constructor: copies each field of this class and builds a new FkIdsModel from the
        /// source's set rather than sharing the same reference.
        /// </summary>
        public EventLogConsolidationItemModel(EventLogConsolidationItemModel model) : base(model)
        {
            filterId = model.filterId;
            initialDownloadDays = model.initialDownloadDays;
            clear = model.clear;
            batch = model.batch;
            batchHours = model.batchHours;
            RetentionIds = new FkIdsModel(model.RetentionIds);
        }

        /// <summary>
        /// Field initializers run before the base constructor, so the defaults are already in place
        /// before the base does any reading from br.
        /// </summary>
        public EventLogConsolidationItemModel(BinaryReader br) : base(br)
        {
        }

        /// <summary>
        /// This setter and the four that follow raise the dirty flag only when the value actually
        /// changes; assigning the current value leaves the dirty state untouched.
        /// </summary>
        public uint? FilterId
        {
            get
            {
                return filterId;
            }
            set
            {
                if (filterId != value)
                {
                    filterId = value;
                    isDirty = true;
                }
            }
        }

        public ushort InitialDownloadDays
        {
            get
            {
                return initialDownloadDays;
            }
            set
            {
                if (initialDownloadDays != value)
                {
                    initialDownloadDays = value;
                    isDirty = true;
                }
            }
        }

        public bool Clear
        {
            get
            {
                return clear;
            }
            set
            {
                if (clear != value)
                {
                    clear = value;
                    isDirty = true;
                }
            }
        }

        public bool Batch
        {
            get
            {
                return batch;
            }
            set
            {
                if (batch != value)
                {
                    batch = value;
                    isDirty = true;
                }
            }
        }

        public ushort? BatchHours
        {
            get
            {
                return batchHours;
            }
            set
            {
                if (batchHours != value)
                {
                    batchHours = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Reports dirty if the base, the retention id set or one of this class's setters has
        /// recorded a change.
        /// </summary>
        public override bool IsDirty
        {
            get => base.IsDirty || RetentionIds.IsDirty || isDirty;
            set
            {
                //if setting to false, clear out isDirty on child collections as well
                if (!value)
                {
                    // Without this, assigning false would still read back as true while the
                    // retention set stays dirty.
                    RetentionIds.IsDirty = false;
                }

                base.IsDirty = value;
            }
        }

        /// <summary>
        /// Reads in exactly the order SerializeOut writes: base data, version byte, filter id,
        /// initial days, clear, batch, batch hours, retention ids. A change to one side must be
        /// mirrored on the other, or every later field is misread.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            switch (version)
            {
                // The range form admits versions from VERSION_0 up to VERSION_0, which here means
                // only 0.
                case var _ when version >= VERSION_0 && version <= VERSION_0:
                    break;
                default:
                    throw new VersionException(this, version);
            }

            // These nullable reads pair with the nullable Write overloads used in SerializeOut.
            filterId = br.ReadNullableUInt32();
            initialDownloadDays = br.ReadUInt16();
            clear = br.ReadBoolean();
            batch = br.ReadBoolean();
            batchHours = br.ReadNullableUInt16();
            // Replaces the retention set with a new one read from the stream instead of filling
            // the existing object.
            RetentionIds = new FkIdsModel(br);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // The version byte follows the base data, which is where SerializeIn expects it.
            bw.Write(VERSION_0);

            // Written through an overload for uint?, which ReadNullableUInt32 reads back.
            bw.Write(filterId);

            bw.Write(initialDownloadDays);
            bw.Write(clear);
            bw.Write(batch);
            bw.Write(batchHours);

            RetentionIds.SerializeOut(bw);
        }

        /// <summary>
        /// Returns a validation message by property name: InitialDownloadDays and BatchHours yield
        /// an error text or null, and any other name yields null.
        /// </summary>
        public override string this[string columnName] => columnName switch
        {
            nameof(InitialDownloadDays) => ValidateInitialDownloadDays(),
            nameof(BatchHours) => ValidateBatchHours(),
            _ => null,
        };

        public string ValidateInitialDownloadDays()
        {
            if (!IsInitialDownloadDaysValid())
            {
                return Resources.VALIDATION_ERROR_USHORT;
            }
            else
            {
                return null;
            }
        }

        public bool IsInitialDownloadDaysValid() => initialDownloadDays >= 0;

        public string ValidateBatchHours()
        {
            if (!IsBatchHoursValid())
            {
                return Resources.VALIDATION_ERROR_USHORT;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Valid when batching is off, whatever the hours; when batching is on, the hour count must
        /// be present and above zero. For example, batch true with null or 0 fails, batch true with
        /// 12 passes, and batch false with null passes.
        /// </summary>
        public bool IsBatchHoursValid() => !batch || (batchHours.HasValue && batchHours > 0);

        /// <summary>
        /// True when the given template's id is in the retention set.
        /// </summary>
        public bool References(TemplateModel model) => RetentionIds.ContainsId(model.Id);

        public void RemoveReferences(TemplateModel model) => RetentionIds.RemoveId(model.Id);

        /// <summary>
        /// Yields the base's filter ids first, then this item's own filter id when it is set and
        /// above zero, so an id of 0 is never yielded.
        /// </summary>
        public override IEnumerable<uint> GetReferencedFilterIds()
        {
            foreach (uint id in base.GetReferencedFilterIds())
            {
                yield return id;
            }

            if (filterId.HasValue && filterId > 0)
            {
                yield return filterId.Value;
            }
        }

        /// <summary>
        /// Remaps the item's own filter id through kvps, which is keyed by old id: with filterId 5
        /// and an entry mapping 5 to a FilterModel whose Id is 9, filterId becomes 9. Ids missing
        /// from the map stay as they are. The field is assigned directly, so the remap does not
        /// raise the dirty flag, and the base then remaps its own references.
        /// </summary>
        public override void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps)
        {
            if (filterId.HasValue && kvps.ContainsKey(filterId.Value))
            {
                filterId = kvps[filterId.Value].Id;
            }
            base.ReplaceReferencedFilterIds(kvps);
        }

        /// <summary>
        /// A null filterId never equals model.Id, so an item with no filter always falls through to
        /// the base check.
        /// </summary>
        public override bool References(FilterModel model)
        {
            if (filterId == model.Id)
            {
                return true;
            }
            else
            {
                return base.References(model);
            }
        }

        /// <summary>
        /// Clears the item's own filter id when it matches and then always lets the base remove its
        /// references as well; like the remap, this writes the field without raising the dirty
        /// flag.
        /// </summary>
        public override void RemoveReferences(FilterModel model)
        {
            if (filterId == model.Id)
            {
                filterId = null;
            }
            base.RemoveReferences(model);
        }

        /// <summary>
        /// Displays the item by its Name.
        /// </summary>
        public override string ToString() => Name;

        /// <summary>
        /// Equality is checked in stages: reference identity, base equality, type, each field of
        /// this class, and finally the retention sets through FkIdsModel.Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            if (!base.Equals(obj))
            {
                return false;
            }

            if (!(obj is EventLogConsolidationItemModel o))
            {
                return false;
            }

            if (filterId != o.filterId)
            {
                return false;
            }

            if (initialDownloadDays != o.initialDownloadDays)
            {
                return false;
            }

            if (clear != o.clear)
            {
                return false;
            }

            if (batch != o.batch)
            {
                return false;
            }

            if (batchHours != o.batchHours)
            {
                return false;
            }

            if (!RetentionIds.Equals(o.RetentionIds))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The hash uses only the base; since Equals requires base equality before comparing the
        /// fields here, this class's fields are left out of the hash.
        /// </summary>
        public override int GetHashCode() => base.GetHashCode();
    }

    /// <summary>
    /// A collection of event log consolidation items; each reference query or update below loops
    /// over ItemModels and forwards the call to the items.
    /// </summary>
    [Serializable]
    public class EventLogConsolidationModel : EventLogBaseModel<EventLogConsolidationItemModel>, IFilterAssignment, IActionAssignment, ITemplateReferencesModel
    {
        public EventLogConsolidationModel() : base()
        {
        }

        public EventLogConsolidationModel(BinaryReader br) : base(br)
        {
        }

        //copy constructor
        public EventLogConsolidationModel(EventLogConsolidationModel model) : base(model)
        {
        }

        /// <summary>
        /// This and the next two overrides let the generic base create, read and copy items of this
        /// concrete type.
        /// </summary>
        protected override EventLogConsolidationItemModel CreateItemModel(string name, bool isApplicationLog) => new EventLogConsolidationItemModel(name, isApplicationLog);

        protected override EventLogConsolidationItemModel CreateItemModel(BinaryReader br) => new EventLogConsolidationItemModel(br);

        protected override EventLogConsolidationItemModel CreateItemModel(EventLogConsolidationItemModel model) => new EventLogConsolidationItemModel(model);

        /// <summary>
        /// Returns true at the first item that references the template, and false when ItemModels
        /// is empty.
        /// </summary>
        public bool References(TemplateModel model)
        {
            foreach (EventLogConsolidationItemModel itemModel in ItemModels)
            {
                if (itemModel.References(model))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only items that report a reference are asked to remove it.
        /// </summary>
        public void RemoveReferences(TemplateModel model)
        {
            foreach (EventLogConsolidationItemModel itemModel in ItemModels)
            {
                if (itemModel.References(model))
                {
                    itemModel.RemoveReferences(model);
                }
            }
        }

        /// <summary>
        /// Concatenates each item's filter ids in item order; an id used by several items is
        /// yielded once per item.
        /// </summary>
        public IEnumerable<uint> GetReferencedFilterIds()
        {
            foreach (EventLogConsolidationItemModel itemModel in ItemModels)
            {
                foreach (uint id in itemModel.GetReferencedFilterIds())
                {
                    yield return id;
                }
            }
        }

        /// <summary>
        /// Passes the same old-id-to-model map to every item.
        /// </summary>
        public void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps)
        {
            foreach (var itemModel in ItemModels)
            {
                itemModel.ReplaceReferencedFilterIds(kvps);
            }
        }

        /// <summary>
        /// Stops at the first item that references the filter.
        /// </summary>
        public bool References(FilterModel model)
        {
            foreach (EventLogConsolidationItemModel itemModel in ItemModels)
            {
                if (itemModel.References(model))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An item's removal also reaches its base references, because the item override calls the
        /// base after clearing its own id.
        /// </summary>
        public void RemoveReferences(FilterModel model)
        {
            foreach (EventLogConsolidationItemModel itemModel in ItemModels)
            {
                if (itemModel.References(model))
                {
                    itemModel.RemoveReferences(model);
                }
            }
        }

        /// <summary>
        /// Action ids come from the item base class, since the item class in this file defines no
        /// action members of its own.
        /// </summary>
        public IEnumerable<uint> GetReferencedActionIds()
        {
            foreach (EventLogConsolidationItemModel itemModel in ItemModels)
            {
                foreach (uint id in itemModel.GetReferencedActionIds())
                {
                    yield return id;
                }
            }
        }

        /// <summary>
        /// Passes the same old-id-to-model map for actions to every item.
        /// </summary>
        public void ReplaceReferencedActionIds(Dictionary<uint, ActionModel> kvps)
        {
            foreach (var itemModel in ItemModels)
            {
                itemModel.ReplaceReferencedActionIds(kvps);
            }
        }

        /// <summary>
        /// Stops at the first item that references the action.
        /// </summary>
        public bool References(ActionModel model)
        {
            foreach (EventLogConsolidationItemModel itemModel in ItemModels)
            {
                if (itemModel.References(model))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only items that report a reference to the action are asked to remove it.
        /// </summary>
        public void RemoveReferences(ActionModel model)
        {
            foreach (EventLogConsolidationItemModel itemModel in ItemModels)
            {
                if (itemModel.References(model))
                {
                    itemModel.RemoveReferences(model);
                }
            }
        }
    }

    /// <summary>
    /// Same settings, dirty tracking, validation and stream layout as the event log item, but built
    /// from a Graph audit log type instead of a name and a log kind.
    /// </summary>
    [Serializable]
    public class GraphAuditLogConsolidationItemModel : GraphAuditLogMonitorBaseItemModel
    {
        private const byte VERSION_0 = 0;

        public const ushort DEFAULT_INITIAL_DAYS = 7;
        public const ushort DEFAULT_BATCH_HOURS = 12;

        /// <summary>
        /// Ids of referenced TemplateModel instances, tracked for dirtiness in the same way as the
        /// event log item's set.
        /// </summary>
        public FkIdsModel RetentionIds { get; private set; } = new FkIdsModel();

        private bool clear;

        private uint? filterId;

        private bool batch;

        private ushort initialDownloadDays = DEFAULT_INITIAL_DAYS;
        private ushort? batchHours = DEFAULT_BATCH_HOURS;

        /// <summary>
        /// The new item starts with the default days and batch hours set by the field initializers.
        /// </summary>
        public GraphAuditLogConsolidationItemModel(GraphAuditLogTypes type) : base(type)
        {
        }

        /// <summary>
        /// Copies each field of this class and builds a new FkIdsModel from the source set rather
        /// than sharing the same reference.
        /// </summary>
        public GraphAuditLogConsolidationItemModel(GraphAuditLogConsolidationItemModel model) : base(model)
        {
            filterId = model.filterId;
            initialDownloadDays = model.initialDownloadDays;
            clear = model.clear;
            batch = model.batch;
            batchHours = model.batchHours;
            RetentionIds = new FkIdsModel(model.RetentionIds);
        }

        public GraphAuditLogConsolidationItemModel(BinaryReader br) : base(br)
        {
        }

        public uint? FilterId
        {
            get
            {
                return filterId;
            }
            set
            {
                if (filterId != value)
                {
                    filterId = value;
                    isDirty = true;
                }
            }
        }

        public ushort InitialDownloadDays
        {
            get
            {
                return initialDownloadDays;
            }
            set
            {
                if (initialDownloadDays != value)
                {
                    initialDownloadDays = value;
                    isDirty = true;
                }
            }
        }

        public bool Clear
        {
            get
            {
                return clear;
            }
            set
            {
                if (clear != value)
                {
                    clear = value;
                    isDirty = true;
                }
            }
        }

        public bool Batch
        {
            get
            {
                return batch;
            }
            set
            {
                if (batch != value)
                {
                    batch = value;
                    isDirty = true;
                }
            }
        }

        public ushort? BatchHours
        {
            get
            {
                return batchHours;
            }
            set
            {
                if (batchHours != value)
                {
                    batchHours = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Combines the base, retention set and own dirty states; assigning false also resets the
        /// retention set.
        /// </summary>
        public override bool IsDirty
        {
            get => base.IsDirty || RetentionIds.IsDirty || isDirty;
            set
            {
                //if setting to false, clear out isDirty on child collections as well
                if (!value)
                {
                    RetentionIds.IsDirty = false;
                }

                base.IsDirty = value;
            }
        }

        /// <summary>
        /// The field order after the Graph base data matches the event log item: version, filter
        /// id, days, clear, batch, hours, retention ids.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            switch (version)
            {
                case var _ when version >= VERSION_0 && version <= VERSION_0:
                    break;
                default:
                    throw new VersionException(this, version);
            }

            filterId = br.ReadNullableUInt32();
            initialDownloadDays = br.ReadUInt16();
            clear = br.ReadBoolean();
            batch = br.ReadBoolean();
            batchHours = br.ReadNullableUInt16();
            RetentionIds = new FkIdsModel(br);
        }

        /// <summary>
        /// Must write the same sequence that SerializeIn reads, version byte first.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            bw.Write(filterId);

            bw.Write(initialDownloadDays);
            bw.Write(clear);
            bw.Write(batch);
            bw.Write(batchHours);

            RetentionIds.SerializeOut(bw);
        }

        /// <summary>
        /// Routes validation by property name; names other than the two listed return null.
        /// </summary>
        public override string this[string columnName] => columnName switch
        {
            nameof(InitialDownloadDays) => ValidateInitialDownloadDays(),
            nameof(BatchHours) => ValidateBatchHours(),
            _ => null,
        };

        public string ValidateInitialDownloadDays()
        {
            if (!IsInitialDownloadDaysValid())
            {
                return Resources.VALIDATION_ERROR_USHORT;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Requires a strictly positive day count, so 0 fails and produces the ushort validation
        /// message.
        /// </summary>
        public bool IsInitialDownloadDaysValid() => initialDownloadDays > 0;

        public string ValidateBatchHours()
        {
            if (!IsBatchHoursValid())
            {
                return Resources.VALIDATION_ERROR_USHORT;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same rule as the event log item: batch off always passes; batch on needs a present hour
        /// count above zero.
        /// </summary>
        public bool IsBatchHoursValid() => !batch || (batchHours.HasValue && batchHours > 0);

        public bool References(TemplateModel model) => RetentionIds.ContainsId(model.Id);

        public void RemoveReferences(TemplateModel model) => RetentionIds.RemoveId(model.Id);

        /// <summary>
        /// Base filter ids first, then the item's own filter id if it is set and nonzero.
        /// </summary>
        public override IEnumerable<uint> GetReferencedFilterIds()
        {
            foreach (uint id in base.GetReferencedFilterIds())
            {
                yield return id;
            }

            if (filterId.HasValue && filterId > 0)
            {
                yield return filterId.Value;
            }
        }

        /// <summary>
        /// Remaps the own filter id by old id through kvps, then lets the base remap its
        /// references; a missing key leaves the id unchanged.
        /// </summary>
        public override void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps)
        {
            if (filterId.HasValue && kvps.ContainsKey(filterId.Value))
            {
                filterId = kvps[filterId.Value].Id;
            }
            base.ReplaceReferencedFilterIds(kvps);
        }

        public override bool References(FilterModel model)
        {
            if (filterId == model.Id)
            {
                return true;
            }
            else
            {
                return base.References(model);
            }
        }

        /// <summary>
        /// A matching filter id is set to null, and the base then removes its own references too.
        /// </summary>
        public override void RemoveReferences(FilterModel model)
        {
            if (filterId == model.Id)
            {
                filterId = null;
            }
            base.RemoveReferences(model);
        }

        public override string ToString() => Name;

        /// <summary>
        /// Starts with base equality, without a reference-identity shortcut, then runs the same
        /// type and field checks as the event log item.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            if (!(obj is GraphAuditLogConsolidationItemModel o))
            {
                return false;
            }

            if (filterId != o.filterId)
            {
                return false;
            }

            if (initialDownloadDays != o.initialDownloadDays)
            {
                return false;
            }

            if (clear != o.clear)
            {
                return false;
            }

            if (batch != o.batch)
            {
                return false;
            }

            if (batchHours != o.batchHours)
            {
                return false;
            }

            if (!RetentionIds.Equals(o.RetentionIds))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hash comes from the base only, matching Equals, which requires base equality first.
        /// </summary>
        public override int GetHashCode() => base.GetHashCode();
    }
}
