/*
 * A file-system model whose items are text log consolidation entries, each created with this model
 * as its owner. Its filter and action assignment members hold no ids themselves: each loops over
 * ItemModels and passes the call to every entry, so lookups return true at the first entry that
 * answers yes and id lists are the entries' lists one after another, repeats included.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class TextLogConsolidationModel
        : FileSystemBaseModel<TextLogConsolidationItemModel>, IFilterAssignment, IActionAssignment
    {
        public TextLogConsolidationModel()
            : base()
        { }

        public TextLogConsolidationModel(BinaryReader br)
            : base(br)
        { }

        public TextLogConsolidationModel(TextLogConsolidationModel model)
            : base(model)
        { }

        protected override TextLogConsolidationItemModel CreateItemModel(string name)
        {
            // The three factories pass this as the first argument, so each entry is tied to the
            // model that made it, whether new, read from a stream or copied.
            return new TextLogConsolidationItemModel(this, name);
        }

        protected override TextLogConsolidationItemModel CreateItemModel(BinaryReader br)
        {
            return new TextLogConsolidationItemModel(this, br);
        }

        protected override TextLogConsolidationItemModel CreateItemModel(TextLogConsolidationItemModel model)
        {
            return new TextLogConsolidationItemModel(this, model);
        }

        #region IFilterAssignment Members

        public IEnumerable<uint> GetReferencedFilterIds()
        {
            // As an iterator this runs only when enumerated, and it reads ItemModels afresh each
            // time it is.
            foreach (TextLogConsolidationItemModel model in ItemModels)
                foreach (uint id in model.GetReferencedFilterIds())
                    yield return id;
        }

        public void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps)
        {
            foreach (TextLogConsolidationItemModel model in ItemModels)
                model.ReplaceReferencedFilterIds(kvps);
        }

        public bool References(FilterModel model)
        {
            foreach (TextLogConsolidationItemModel itemModel in ItemModels)
                if (itemModel.References(model))
                    return true;
            return false;
        }

        public void RemoveReferences(FilterModel model)
        {
            // Each entry is asked References first, so RemoveReferences runs only on entries that
            // hold the filter.
            foreach (TextLogConsolidationItemModel itemModel in ItemModels)
                if (itemModel.References(model))
                    itemModel.RemoveReferences(model);
        }

        #endregion IFilterAssignment Members

        #region IActionAssignment Members

        public IEnumerable<uint> GetReferencedActionIds()
        {
            foreach (TextLogConsolidationItemModel model in ItemModels)
                foreach (uint id in model.GetReferencedActionIds())
                    yield return id;
        }

        public void ReplaceReferencedActionIds(Dictionary<uint, ActionModel> kvps)
        {
            foreach (TextLogConsolidationItemModel model in ItemModels)
                model.ReplaceReferencedActionIds(kvps);
        }

        public bool References(ActionModel model)
        {
            foreach (TextLogConsolidationItemModel itemModel in ItemModels)
                if (itemModel.References(model))
                    return true;
            return false;
        }

        public void RemoveReferences(ActionModel model)
        {
            // Same pattern for actions: only entries that reference the action have it removed.
            foreach (TextLogConsolidationItemModel itemModel in ItemModels)
                if (itemModel.References(model))
                    itemModel.RemoveReferences(model);
        }

        #endregion IActionAssignment Members
    }
}
