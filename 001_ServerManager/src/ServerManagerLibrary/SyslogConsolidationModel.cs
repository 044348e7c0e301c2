/*
 * Holds the settings of a syslog consolidation: a filter ID, retention IDs that link it to
 * templates, and lists of regular expressions and columns. Dirty tracking combines this model's
 * own flag with the flags of its three child models. Binary serialization writes a version byte,
 * then the filter ID and each child in a fixed order, which SerializeIn must read back in the same
 * order. The model also answers template and filter reference queries, so that referenced
 * templates and filters can be found, remapped or removed.
 */
using SYRERIX.XPlatformShared;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class SyslogConsolidationModel : BaseModel, IRegExsModel, IColumnsModel, IFilterAssignment, IAssignment<FilterModel>, ITemplateReferencesModel
    {
        /**************************************************************/
        #region Private Members
        private const byte VERSION_0 = 0;
        /// <summary>
        /// Streams at version 0 stop after the retention IDs, while version 1 streams also carry
        /// the regex and column lists.
        /// </summary>
        private const byte VERSION_1 = 1;

        /// <summary>
        /// Null means no filter. 0 is the default filter, which GetReferencedFilterIds does not
        /// report as a reference.
        /// </summary>
        private uint? filterId;
        #endregion


        /**************************************************************/
        #region Public Properties
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public FkIdsModel RetentionIds { get; private set; } = new FkIdsModel();

        /// <summary>
        /// ObjectCreationHandling.Replace makes Json.NET assign a new list instead of adding the
        /// deserialized entries to the empty list from the initializer.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public ListModel<RegExModel> RegExsModel { get; private set; } = new ListModel<RegExModel>();

        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public ColumnsModel ColumnsModel { get; private set; } = new ColumnsModel();
        #endregion

        /**************************************************************/
        #region Constructors
        public SyslogConsolidationModel() : base()
        {
            // we always have a filter Id now. The filter data is stored with the
            // RetentionId(s), so we can filter by server (or date) from the UI.
            filterId = 0; // default #0
        }

        /// <summary>
        /// filterId is not set to 0 here; instead, SerializeIn turns a stored null into 0.
        /// </summary>
        public SyslogConsolidationModel(BinaryReader br) : base(br) { }
        #endregion

        /**************************************************************/
        #region Copy Constructors
        public SyslogConsolidationModel(SyslogConsolidationModel model)
        {
            // Calls Copy instead of chaining to the default constructor, so the default filter ID
            // is never set; Copy overwrites it anyway.
            Copy(model);
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            if (baseModel is SyslogConsolidationModel model)
            {
                filterId = model.filterId;
                // Each child is rebuilt through its copy constructor instead of sharing the
                // source's instance.
                RetentionIds = new FkIdsModel(model.RetentionIds);
                RegExsModel = new ListModel<RegExModel>(model.RegExsModel);
                ColumnsModel = new ColumnsModel(model.ColumnsModel);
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
                // Only a real change marks the model dirty; assigning the same value, including
                // null to null, leaves isDirty untouched.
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
                // The model is dirty if its own flag or any child is dirty; the children are
                // checked only when the own flag is false.
                if (isDirty == true)
                    return true;

                if (RetentionIds.IsDirty == true)
                    return true;

                if (RegExsModel.IsDirty == true)
                    return true;

                if (ColumnsModel.IsDirty == true)
                    return true;

                return false;
            }

            set
            {
                // Clearing also resets each child, because otherwise the getter would still report
                // dirty through them; setting true leaves the children alone.
                if (value == false)
                {
                    RetentionIds.IsDirty = false;
                    RegExsModel.IsDirty = false;
                    ColumnsModel.IsDirty = false;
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

            // Versions 0 and 1 are accepted.
            int version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_1)
                throw new VersionException(this, version);

            // A stored null becomes 0, so after loading the model always has at least the default
            // filter, even if RemoveReferences cleared it before saving.
            filterId = br.ReadNullableUInt32();
            // swap out 'no filter' for the 'default'
            if (!filterId.HasValue)
                filterId = 0;

            RetentionIds = new FkIdsModel(br);

            // For version 0 data, RegExsModel and ColumnsModel are left unchanged.
            if (version > VERSION_0) {
                RegExsModel.SerializeIn(br);
                ColumnsModel.SerializeIn(br);
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Always writes the newest version, so a version 0 stream that is loaded and saved
            // comes out as version 1 with the lists written.
            bw.Write(VERSION_1);

            // Written as a nullable value to pair with ReadNullableUInt32 in SerializeIn.
            bw.Write(filterId);

            RetentionIds.SerializeOut(bw);
            RegExsModel.SerializeOut(bw);
            ColumnsModel.SerializeOut(bw);
        }
        #endregion

        /**************************************************************/
        #region IErrorInfo Properties
        public override string this[string columnName] => null;
        #endregion

        /**************************************************************/
        #region ITemplateReferencesModel implementation
        public bool References(TemplateModel model)
        {
            // A template counts as referenced when its ID is among the retention IDs.
            return RetentionIds.ContainsId(model.Id);
        }

        public void RemoveReferences(TemplateModel model)
        {
            RetentionIds.RemoveId(model.Id);
        }
        #endregion

        /**************************************************************/
        #region IFilterAssignment Implementation
        public IEnumerable<uint> GetReferencedFilterIds()
        {
            // Neither null nor the default 0 is reported, so only a chosen filter counts as a
            // reference.
            if (filterId.HasValue && filterId > 0)
            {
                yield return filterId.Value;
            }
        }

        public void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps)
        {
            // Remaps filterId through kvps; an ID that is not in the map stays as it is, for
            // example 7 when kvps holds only 3.
            if (filterId.HasValue && kvps.ContainsKey(filterId.Value))
            {
                filterId = kvps[filterId.Value].Id;
            }
        }

        public bool References(FilterModel model)
        {
            // Compares the nullable ID with model.Id, so a null filterId matches no filter.
            return filterId == model.Id;
        }

        public void RemoveReferences(FilterModel model)
        {
            // Clears the filter to null, which SerializeIn later turns back into the default 0.
            if (filterId == model.Id)
            {
                filterId = null;
            }
        }
        #endregion

        /**************************************************************/
        #region Public Methods
        /// <summary>
        /// This exists to satisfy the FxCop rules.
        /// It doesn't add any value on its own.
        /// </summary>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // A reference-equality shortcut runs before the field comparisons.
            if (this == obj)
                return true;

            SyslogConsolidationModel model = obj as SyslogConsolidationModel;
            if (model == null)
                return false;

            // Only this class's filter ID and children are compared below; base data is not
            // compared.
            if (filterId != model.filterId)
                return false;

            if (!RetentionIds.Equals(model.RetentionIds))
                return false;

            if (!RegExsModel.Equals(model.RegExsModel))
                return false;

            if (!ColumnsModel.Equals(model.ColumnsModel))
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
