/*
 * Holds an ordered set of filter-to-action assignment settings for a log monitor. It supports
 * adding and removing entries, checking whether an action or filter id is referenced, reordering
 * entries, and writing them out in binary form. Display order lives in each item's SortValue, not
 * in list position: Items returns a fresh copy sorted by SortValue, and the four Move methods
 * rewrite SortValue on the stored objects through that copy. A private dirty flag records
 * structural changes; IsDirty also reports any dirty item, and SerializeOut clears only the
 * collection's own flag.
 */
namespace ServerManager.Lib.Templates.LogMonitors
{
    using ServerManager.Lib.Actions;
    using ServerManager.Lib.Filters;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    [Serializable]
    public class BaseFilterActionAssignmentCfgCollection
    {
        /// <summary>
        /// Kept in insertion order; the indexer, Equals and SerializeOut follow this order, while
        /// sorted order comes only from Items.
        /// </summary>
        private List<BaseFilterActionAssignmentCfg> faaCfgs = new List<BaseFilterActionAssignmentCfg>();
        private bool isDirty;

        /// <summary>
        /// Matches through each item's Equals, so an equal but distinct instance counts as
        /// contained.
        /// </summary>
        public bool Contains(BaseFilterActionAssignmentCfg faaCfg)
        {
            foreach (BaseFilterActionAssignmentCfg cfg in this.faaCfgs)
            {
                if (cfg.Equals(faaCfg))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Two collections are equal when they hold equal items at the same insertion positions;
        /// SortValue order is not compared separately.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == this)
            {
                return true;
            }
            BaseFilterActionAssignmentCfgCollection collection = obj as BaseFilterActionAssignmentCfgCollection;
            if (collection == null)
            {
                return false;
            }
            if (this.Count != collection.Count)
            {
                return false;
            }
            for (int i = 0; i < this.faaCfgs.Count; i++)
            {
                if (!this.faaCfgs[i].Equals(collection.faaCfgs[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void SerializeOut(BinaryWriter bw)
        {
            // The count is written as a single byte ahead of the items, so a reader takes one byte
            // and then reads that many items.
            bw.Write((byte) this.faaCfgs.Count);
            foreach (BaseFilterActionAssignmentCfg cfg in this.faaCfgs)
            {
                cfg.SerializeOut(bw);
            }
            this.isDirty = false;
        }

        public void Add(BaseFilterActionAssignmentCfg faaCfg)
        {
            this.faaCfgs.Add(faaCfg);
            this.isDirty = true;
        }

        /// <summary>
        /// Appends like Add but leaves the dirty flag untouched.
        /// </summary>
        public void add(BaseFilterActionAssignmentCfg faaCfg)
        {
            this.faaCfgs.Add(faaCfg);
        }

        public bool Remove(BaseFilterActionAssignmentCfg faaCfg)
        {
            // The flag is set before the removal, so it becomes true even when no equal item was
            // found and false is returned.
            this.isDirty = true;
            return this.faaCfgs.Remove(faaCfg);
        }

        public void Clear()
        {
            // Clearing an already empty collection leaves the dirty flag as it was.
            if (this.faaCfgs.Count > 0)
            {
                this.faaCfgs.Clear();
                this.isDirty = true;
            }
        }

        public bool References(ActionCfg cfg)
        {
            return ((from fa in this.faaCfgs where fa.ActionIdsCfg.ContainsId(cfg.Id) select fa).Count<BaseFilterActionAssignmentCfg>() > 0);
        }

        public bool References(FilterCfg cfg)
        {
            return ((from fa in this.faaCfgs where fa.FilterId == cfg.Id select fa).Count<BaseFilterActionAssignmentCfg>() > 0);
        }

        public void RemoveReferences(ActionCfg cfg)
        {
            // The matches are copied with ToList first so that removing entries from faaCfgs
            // inside the loop does not disturb the sequence being enumerated.
            foreach (BaseFilterActionAssignmentCfg faaCfg in (from fa in this.faaCfgs
                where fa.ActionIdsCfg.ContainsId(cfg.Id)
                select fa).ToList<BaseFilterActionAssignmentCfg>())
            {
                faaCfg.ActionIdsCfg.RemoveId(cfg.Id);
                // An assignment whose ActionCfgs list is empty after the id is dropped is removed
                // from the collection altogether.
                if (faaCfg.ActionCfgs.Count == 0)
                {
                    this.faaCfgs.Remove(faaCfg);
                }
                this.isDirty = true;
            }
        }

        public void RemoveReferences(FilterCfg cfg)
        {
            // Every assignment for this filter is removed; the ToList snapshot keeps the
            // enumeration valid while faaCfgs shrinks.
            foreach (BaseFilterActionAssignmentCfg faaCfg in (from fa in this.faaCfgs
                where fa.FilterId == cfg.Id
                select fa).ToList<BaseFilterActionAssignmentCfg>())
            {
                this.faaCfgs.Remove(faaCfg);
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Gives the item the last position and shifts the items after it up by one. With sort
        /// values A0 B1 C2 and A moved, index is 0: A becomes 2, B becomes 0 and C becomes 1. The
        /// loop leaves items whose SortValue is 0 as they are.
        /// </summary>
        public void MoveBottom(BaseFilterActionAssignmentCfg faaCfg)
        {
            List<BaseFilterActionAssignmentCfg> items = this.Items;
            // IndexOf compares with Equals on the sorted copy, and the reassignment swaps in the
            // stored instance so the changes land on the object the collection holds.
            int index = items.IndexOf(faaCfg);
            if (index > -1)
            {
                faaCfg = items[index];
            }
            if (faaCfg.SortValue < (items.Count - 1))
            {
                faaCfg.SortValue = items.Count - 1;
            }
            for (int i = 0; i < items.Count; i++)
            {
                if (((faaCfg != items[i]) && (items[i] != faaCfg)) && (items[i].SortValue > 0))
                {
                    items[i].SortValue = (i > index) ? i - 1 : i;
                }
            }
        }

        /// <summary>
        /// Swaps the item with its next neighbour. With values 0, 1, 2, the item at 1 is raised to
        /// 2 and the other item at 2 is lowered to 1. An item already last is not raised, so no
        /// neighbour matches its value.
        /// </summary>
        public void MoveDown(BaseFilterActionAssignmentCfg faaCfg)
        {
            List<BaseFilterActionAssignmentCfg> items = this.Items;
            int index = items.IndexOf(faaCfg);
            if (index > -1)
            {
                faaCfg = items[index];
            }
            if (faaCfg.SortValue < (items.Count - 1))
            {
                faaCfg.SortValue++;
            }
            for (int i = 0; i < items.Count; i++)
            {
                if ((faaCfg != items[i]) && (items[i].SortValue == faaCfg.SortValue))
                {
                    items[i].SortValue--;
                }
            }
        }

        /// <summary>
        /// Sets the item to 0 and renumbers the others: items sorted before it take i + 1 and items
        /// after it keep i. With A0 B1 C2 and C moved, C becomes 0, A becomes 1 and B becomes 2. If
        /// the item is not found, index is -1 and every other item takes i + 1.
        /// </summary>
        public void MoveToTop(BaseFilterActionAssignmentCfg faaCfg)
        {
            List<BaseFilterActionAssignmentCfg> items = this.Items;
            int index = items.IndexOf(faaCfg);
            if (index > -1)
            {
                faaCfg = items[index];
            }
            if (faaCfg.SortValue > 0)
            {
                faaCfg.SortValue = 0;
            }
            for (int i = 0; i < items.Count; i++)
            {
                if ((faaCfg != items[i]) && (items[i] != faaCfg))
                {
                    items[i].SortValue = ((index < 0) || (i < index)) ? i + 1 : i;
                }
            }
        }

        /// <summary>
        /// Mirrors MoveDown: the item drops by one, and any other item that now shares its value is
        /// raised by one, so the two trade places.
        /// </summary>
        public void MoveUp(BaseFilterActionAssignmentCfg faaCfg)
        {
            List<BaseFilterActionAssignmentCfg> items = this.Items;
            int index = items.IndexOf(faaCfg);
            if (index > -1)
            {
                faaCfg = items[index];
            }
            if (faaCfg.SortValue > 0)
            {
                faaCfg.SortValue--;
            }
            for (int i = 0; i < items.Count; i++)
            {
                if ((faaCfg != items[i]) && (items[i].SortValue == faaCfg.SortValue))
                {
                    items[i].SortValue++;
                }
            }
        }

        public int Count
        {
            get
            {
                return this.faaCfgs.Count;
            }
        }

        /// <summary>
        /// True when the collection itself changed or when any contained assignment reports its own
        /// changes.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                foreach (BaseFilterActionAssignmentCfg cfg in this.faaCfgs)
                {
                    if (cfg.IsDirty)
                    {
                        return true;
                    }
                }
                return this.isDirty;
            }
        }

        public BaseFilterActionAssignmentCfg this[int i]
        {
            get
            {
                return this.faaCfgs[i];
            }
        }

        public List<BaseFilterActionAssignmentCfg> Items
        {
            get
            {
                // Builds a new list on every call, so adding to or reordering it does not change
                // the collection. The entries are the stored objects, though, so setting their
                // properties does.
                return (from i in this.faaCfgs orderby i.SortValue select i).ToList<BaseFilterActionAssignmentCfg>();
            }
        }
    }
}
