/*
 * Describes one text log in a consolidation. On top of the text-log monitor item data, it keeps an
 * optional filter ID and retention IDs that tie the item to templates. Dirty state, binary
 * serialization, equality, and filter-ID enumeration and remapping each extend the base behaviour.
 * The base part is handled first, except in ReplaceReferencedFilterIds, which remaps this item's
 * own filter before calling the base.
 */
using SYRERIX.XPlatformShared;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class TextLogConsolidationItemModel : TextLogMonitorBaseItemModel, ITemplateReferencesModel
    {
        /**************************************************************/
        #region Private Members
        private const byte VERSION_0 = 0;

        /// <summary>
        /// Null means no filter; unlike the syslog consolidation model, a stored null is kept as
        /// read, and 0 is not reported as a reference.
        /// </summary>
        private uint? filterId;
        #endregion


        /**************************************************************/
        #region Public Properties
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public FkIdsModel RetentionIds { get; private set; } = new FkIdsModel();
        #endregion

        /**************************************************************/
        #region Constructors
        public TextLogConsolidationItemModel(TextLogConsolidationModel parent, string name) : base(name) { }
        public TextLogConsolidationItemModel(TextLogConsolidationModel parent, TextLogConsolidationItemModel model) : base(model) { }
        public TextLogConsolidationItemModel(TextLogConsolidationModel parent, BinaryReader br) : base(br) { }
        #endregion

        /**************************************************************/
        #region Copy Constructors
        public override void Copy(BaseModel baseModel)
        {
            // Base fields are copied first, then the filter ID, then a new retention-ID model
            // built from the source's.
            base.Copy(baseModel);

            if (baseModel is TextLogConsolidationItemModel model)
            {
                filterId = model.filterId;
                RetentionIds = new FkIdsModel(model.RetentionIds);
            }
        }
        #endregion

        /**************************************************************/
        #region Public Properties
        // FilterId is used to filter by server.computer using the retention ids
        public uint? FilterId
        {
            get => filterId;
            set
            {
                if (filterId != value)
                {
                    filterId = value;
                    isDirty = true;
                }
            }
        }
        #endregion

        /**************************************************************/
        #region IModel Properties
        [JsonIgnore]
        public override bool IsDirty
        {
            get
            {
                // Checks the base flag first, then the retention IDs, then the isDirty field that
                // the FilterId setter raises.
                if (base.IsDirty == true)
                    return true;

                if (RetentionIds.IsDirty == true)
                    return true;

                return isDirty;
            }

            set
            {
                if (value == false)
                {
                    // Clearing also resets the retention IDs, so the getter can report clean
                    // again.
                    RetentionIds.IsDirty = false;
                }

                base.IsDirty = value;
            }
        }
        #endregion

        /**************************************************************/
        #region ISerialization interface
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            // Only version 0 is accepted.
            if (version < VERSION_0 || version > VERSION_0)
                throw new VersionException(this, version);

            // Read after the base data; the order must match SerializeOut: version byte, filter
            // ID, then retention IDs.
            filterId = br.ReadNullableUInt32();
            RetentionIds = new FkIdsModel(br);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            bw.Write(filterId);
            RetentionIds.SerializeOut(bw);
        }
        #endregion

        /**************************************************************/
        #region ITemplateReferencesModel
        public bool References(TemplateModel model)
        {
            // A template counts as referenced when its ID is in RetentionIds.
            return RetentionIds.ContainsId(model.Id);
        }

        public void RemoveReferences(TemplateModel model)
        {
            RetentionIds.RemoveId(model.Id);
        }

        public override IEnumerable<uint> GetReferencedFilterIds()
        {
            // Base filter IDs come first, then this item's own filter if it is set and above 0;
            // for example, a base that yields 2 with filterId 4 gives 2, 4.
            foreach (uint id in base.GetReferencedFilterIds())
                yield return id;

            if (filterId.HasValue && filterId > 0)
            {
                yield return filterId.Value;
            }
        }

        public override void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps)
        {
            // IDs that are not in kvps stay unchanged, and the base then remaps its own references
            // with the same map.
            if (filterId.HasValue && kvps.ContainsKey(filterId.Value))
            {
                filterId = kvps[filterId.Value].Id;
            }

            base.ReplaceReferencedFilterIds(kvps);
        }
        #endregion

        /**************************************************************/
        #region Public Methods
        public override string ToString() { return Name; }

        /// <summary>
        /// This exists to satisfy the FxCop rules.
        /// It doesn't add any value on its own.
        /// </summary>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Base equality is checked first; the cast then limits the remaining checks to items
            // of this type.
            if (!base.Equals(obj))
                return false;

            TextLogConsolidationItemModel model = obj as TextLogConsolidationItemModel;
            if (model == null)
                return false;

            // The filter ID and retention IDs are compared on top of the base fields, and null and
            // 0 count as different filters.
            if (filterId != model.filterId)
                return false;

            if (!RetentionIds.Equals(model.RetentionIds))
                return false;

            return true;
        }

        /// <summary>
        /// This exists to satisfy the FxCop rules.
        /// It doesn't add any value on its own.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode() { return base.GetHashCode(); }
        #endregion
    }
}
