/*
 * Extends a log entry with the monitoring setup for that log: a list of filter-action pairs, a
 * list of regular expressions and a column layout. The filter-action list drives the lookups:
 * GetFilterActionModels picks the pairs that apply to a given filter and proximity filter, and the
 * IFilterAssignment and IActionAssignment members report, rewrite or drop filter and action ids
 * held in those pairs. Dirty state, copying, equality and serialization each cover the base entry
 * and then all three lists.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public abstract class EventLogMonitorBaseItemModel
        : EventLogBaseItemModel, ILogMonitorItemModel, INameItemModel, IColumnsModel,
        IFilterAssignment, IActionAssignment, IRegExsModel
    {
        private const byte VERSION_0 = 0;
        /// <summary>
        /// Version 1 data carries the regex list and columns after the filter-action list and
        /// version 0 data does not; SerializeOut always writes 1 while SerializeIn accepts both.
        /// </summary>
        private const byte VERSION_1 = 1;

        #region Properties

        public ListModel<FilterActionModel> FilterActionModels { get; set; } = new ListModel<FilterActionModel>();

        public ListModel<RegExModel> RegExsModel { get; set; } = new ListModel<RegExModel>();

        public ColumnsModel ColumnsModel { get; private set; } = new ColumnsModel();

        #endregion Properties

        #region Constructors

        public EventLogMonitorBaseItemModel()
            : base()
        { }

        public EventLogMonitorBaseItemModel(string name, bool isApplicationLog)
            : base(name, isApplicationLog)
        { }

        /// <summary>
        /// The body is empty because the base copy constructor calls the virtual Copy, which
        /// dispatches to the most derived override, including the one here that copies the three
        /// lists; field initializers have run before any constructor body, so the lists already
        /// exist when it does.
        /// </summary>
        public EventLogMonitorBaseItemModel(EventLogMonitorBaseItemModel model)
            : base(model)
        { }

        public EventLogMonitorBaseItemModel(BinaryReader br)
            : base(br)
        { }

        #endregion Constructors

        #region Copy Methods

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            if (baseModel is EventLogMonitorBaseItemModel model)
            { 
                // Each list is built anew from the source's, so this entry gets its own list
                // objects.
                FilterActionModels = new ListModel<FilterActionModel>(model.FilterActionModels);
                RegExsModel = new ListModel<RegExModel>(model.RegExsModel);
                ColumnsModel = new ColumnsModel(model.ColumnsModel);
            }
        }

        #endregion Copy Methods

        #region Methods

        /// <summary>
        /// Does nothing here; subclasses can override it to set up their default columns.
        /// </summary>
        public virtual void ApplyDefaultColumns()
        {
        }

        #endregion Methods

        #region Properties

        public bool ContainsLessThanFilterActionModel
        {
            get
            {
                foreach (FilterActionModel filterActionModel in FilterActionModels.Items)
                {
                    if (filterActionModel.FrequencyThresholdModel.ContainsLessThanRules)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public List<FilterActionModel> GetFilterActionModels(FilterModel filterModel, FilterModel proximityFilterModel)
        {
            List<FilterActionModel> models = new List<FilterActionModel>();
            foreach (FilterActionModel fam in FilterActionModels.Items)
            {
                // A pair matches when its filter id equals the filter's Id, or it has no filter
                // and the filter's Id is 0; a pair with a proximity id above 0 then needs a
                // proximity filter with that same Id. Example: a pair with FilterId 3 and
                // ProximityFilterId 7 is skipped for filter 3 with no proximity filter and taken
                // for filter 3 with proximity filter 7. A pair with no proximity id is taken
                // whatever proximity filter is passed.
                if (fam.FilterId == filterModel.Id
                    || fam.FilterId == null && filterModel.Id == 0)
                {
                    if (!(fam.ProximityFilterId > 0)
                        || proximityFilterModel != null)
                    {
                        if (fam.ProximityFilterId == null
                            || proximityFilterModel == null
                            || fam.ProximityFilterId == proximityFilterModel.Id)
                        {
                            models.Add(fam);
                        }
                    }
                }
            }
            return models;
        }

        public FilterActionModel GetFilterActionModel(FilterActionModel model)
        {
            // Returns the stored instance equal to model, or null, so a caller holding an equal
            // copy can reach the list's own object.
            foreach (FilterActionModel fam in FilterActionModels.Items)
                if (fam.Equals(model))
                    return fam;
            return null;
        }

        #endregion Properties

        #region Serialization Methods

        /// <summary>
        /// Dirty if the base entry or any of the three lists is; clearing resets all of them, while
        /// setting true reaches only the base entry.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                    return true;

                if (FilterActionModels.IsDirty)
                    return true;
                if (RegExsModel.IsDirty)
                    return true;
                if (ColumnsModel.IsDirty)
                    return true;
                return false;
            }
            set
            {
                base.IsDirty = value;
                if (value == false)
                {
                    FilterActionModels.IsDirty = false;
                    RegExsModel.IsDirty = false;
                    ColumnsModel.IsDirty = false;
                }
            }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_1)
            {
                throw new VersionException(this, version);
            }

            // The filter-action list is replaced by a new one read from the stream, while for
            // version 1 the regex list and columns are read into the existing instances; for
            // version 0 those two keep whatever they held.
            FilterActionModels = new ListModel<FilterActionModel>(br);
            if (version >= VERSION_1)
            {
                RegExsModel.SerializeIn(br);
                ColumnsModel.SerializeIn(br);
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);

            FilterActionModels.SerializeOut(bw);
            RegExsModel.SerializeOut(bw);
            ColumnsModel.SerializeOut(bw);
        }

        #endregion Serialization Methods

        #region Override Methods

        public override string ToString()
        {
            return Name;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            // base.Equals already checks type, Name and IsApplicationLog, so the lists are
            // compared only for entries that match there.
            if (!base.Equals(obj))
                return false;

            EventLogMonitorBaseItemModel model = obj as EventLogMonitorBaseItemModel;
            if (model == null)
                return false;

            if (!FilterActionModels.Equals(model.FilterActionModels))
                return false;
            if (!RegExsModel.Equals(model.RegExsModel))
                return false;
            if (!ColumnsModel.Equals(model.ColumnsModel))
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Override Methods

        #region IFilterAssignment Members

        public virtual IEnumerable<uint> GetReferencedFilterIds()
        {
            foreach (FilterActionModel model in FilterActionModels.Items)
            {
                // Null ids and 0 fail the lifted comparison with 0 and aren't yielded; one pair
                // can yield both its filter id and its proximity id, and ids repeat across pairs.
                if (model.FilterId > 0)
                    yield return model.FilterId.Value;
                if (model.ProximityFilterId > 0)
                    yield return model.ProximityFilterId.Value;
            }
        }

        public virtual void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps)
        {
            foreach (FilterActionModel model in FilterActionModels.Items)
            {
                model.ReplaceReferencedFilterIds(kvps);
            }
        }

        public virtual bool References(FilterModel model)
        {
            foreach (FilterActionModel fam in FilterActionModels.Items)
            {
                if (fam.FilterId == model.Id)
                {
                    return true;
                }
                if (fam.ProximityFilterId == model.Id)
                {
                    return true;
                }
            }
            return false;
        }

        public virtual void RemoveReferences(FilterModel model)
        {
            // Matches are gathered during the loop and removed only afterwards, so the list isn't
            // changed while its Items are being enumerated.
            List<FilterActionModel> famsRemove = null;
            foreach (FilterActionModel fam in FilterActionModels.Items)
            {
                // A pair is dropped when either its filter or its proximity filter is the one
                // being removed.
                if (fam.FilterId == model.Id)
                {
                    if (famsRemove == null)
                        famsRemove = new List<FilterActionModel>();
                    famsRemove.Add(fam);
                }
                if (fam.ProximityFilterId == model.Id)
                {
                    if (famsRemove == null)
                        famsRemove = new List<FilterActionModel>();
                    famsRemove.Add(fam);
                }
            }
            if (famsRemove != null)
            {
                foreach (FilterActionModel fam in famsRemove)
                {
                    FilterActionModels.Remove(fam);
                }
            }
        }

        #endregion IFilterAssignment Members

        #region IActionAssignment Members

        public IEnumerable<uint> GetReferencedActionIds()
        {
            foreach (FilterActionModel model in FilterActionModels.Items)
                foreach (uint id in model.ActionIdsModel.Ids)
                    yield return id;
        }

        public void ReplaceReferencedActionIds(Dictionary<uint, ActionModel> kvps)
        {
            foreach (FilterActionModel model in FilterActionModels.Items)
                model.ReplaceReferencedActionIds(kvps);
        }

        public bool References(ActionModel model)
        {
            foreach (FilterActionModel fam in FilterActionModels.Items)
            {
                if (fam.ActionIdsModel.ContainsId(model.Id))
                {
                    return true;
                }
            }
            return false;
        }

        public void RemoveReferences(ActionModel model)
        {
            List<FilterActionModel> famsRemove = null;
            foreach (FilterActionModel fam in FilterActionModels.Items)
            {
                // The action id is taken out of every pair that holds it, but a pair is dropped
                // only when that leaves it with no action ids.
                if (fam.ActionIdsModel.ContainsId(model.Id))
                {
                    fam.ActionIdsModel.RemoveId(model.Id);
                    if (fam.ActionIdsModel.Ids.Count == 0)
                    {
                        if (famsRemove == null)
                            famsRemove = new List<FilterActionModel>();
                        famsRemove.Add(fam);
                    }
                }
            }
            if (famsRemove != null)
            {
                foreach (FilterActionModel fam in famsRemove)
                {
                    FilterActionModels.Remove(fam);
                }
            }
        }

        #endregion IActionAssignment Members
    }
}
