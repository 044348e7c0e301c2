/*
 * Holds a parenthesised group of filter criteria as an ordered list keyed by position, and
 * evaluates it against directory entries, event log, syslog and text log entries. Each nested
 * group appears in its parent's list as two adjacent entries: an opening node that owns its own
 * Children, and an end-of-group marker with IsEndOfGroup set, which ToString renders as "(" and
 * ")". The add, insert, remove and move operations keep each key equal to the child's Sequence
 * and, after ReSequence, contiguous from 0. Equals and the match loops rely on that, because they
 * look children up by key i. SerializeOut and the BinaryReader constructor share one layout, and
 * subclasses supply the factory methods that build concrete children while reading or copying.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;

using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Logs.TextLogs.Entries;

namespace ServerManager.Lib.Filters.Complex
{
    // Base class for criteria groups.
    [Serializable]
    public abstract class BaseCriteriaGroup : BaseCriteria
    {
        /// <summary>
        /// Keyed by each child's Sequence; end markers are built without a list.
        /// </summary>
        public SortedList<int, BaseCriteria> Children;
        public bool IsEndOfGroup;

        /// <summary>
        /// Called by the reading and copying constructors, so children get the concrete subclass
        /// types.
        /// </summary>
        public abstract BaseCriteria CreateCriteria(BaseCriteriaGroup parent, BinaryReader br);
        public abstract BaseCriteria CreateCriteria(BaseCriteriaGroup parent, BaseCriteria cfg);
        public abstract BaseCriteriaGroup CreateCriteriaGroup(BaseCriteriaGroup parent, BinaryReader br);
        public abstract BaseCriteriaGroup CreateCriteriaGroup(BaseCriteriaGroup parent, BaseCriteriaGroup cfg);

        protected BaseCriteriaGroup() : base(null)
        {
            Children = new SortedList<int, BaseCriteria>();
        }

        protected BaseCriteriaGroup(BaseCriteriaGroup parent,
            bool isEndOfGroup) : base(parent)
        {
            IsEndOfGroup = isEndOfGroup;
            if (!isEndOfGroup)
            {
                Children = new SortedList<int, BaseCriteria>();
            }
        }

        protected BaseCriteriaGroup(BaseCriteriaGroup parent,
            BinaryReader br) : base(parent, br)
        {
            // After the base fields, the stream holds the end flag; an opener then holds an Int16
            // child count, and each child is a type byte followed by that child's data, read by
            // the factory.
            IsEndOfGroup = br.ReadBoolean();
            if (!IsEndOfGroup)
            {
                Children = new SortedList<int, BaseCriteria>();
                Int16 childCnt = br.ReadInt16();
                for (short i = 0; i < childCnt; i++)
                {
                    CriteriaTypes nextType =
                        (CriteriaTypes)br.ReadByte();
                    switch (nextType)
                    {
                        case CriteriaTypes.CRITERIA:
                            BaseCriteria crit =
                                CreateCriteria(this, br);
                            // A repeated stored Sequence is bumped to the next free key so both
                            // children survive; for example, two children stored as 3 become 3 and
                            // 4, and ReSequence later renumbers everything from 0.
                            while (Children.ContainsKey(crit.Sequence))
                            {
                                crit.Sequence++;
                            }
                            Children.Add(crit.Sequence, crit);
                            break;
                        case CriteriaTypes.GROUP:
                            BaseCriteriaGroup childGroup =
                                CreateCriteriaGroup(this, br);
                            while (Children.ContainsKey(childGroup.Sequence))
                            {
                                childGroup.Sequence++;
                            }
                            Children.Add(childGroup.Sequence, childGroup);
                            break;
                    }
                }
                ReSequence();
            }
        }

        public BaseCriteriaGroup(BaseCriteriaGroup parent, BaseCriteriaGroup src) :
            base(parent, src)
        {
            this.IsEndOfGroup = src.IsEndOfGroup;
            if (!IsEndOfGroup)
            {
                Children = new SortedList<int, BaseCriteria>();
                // The copy is keyed 0, 1, 2 and so on in source order, and each child is rebuilt
                // through the factories with this as parent, so nested groups are copied deeply.
                int cnt = 0;
                foreach (BaseCriteria child in src.Children.Values)
                {
                    BaseCriteriaGroup childGroup = child as BaseCriteriaGroup;
                    if (childGroup != null)
                    {
                        Children.Add(cnt++, CreateCriteriaGroup(this, childGroup));
                    }
                    else
                    {
                        BaseCriteria criteria = child as BaseCriteria;
                        if (criteria != null)
                        {
                            Children.Add(cnt++, CreateCriteria(this, criteria));
                        }
                    }
                }
            }
        }

        /* ----------------------- ADD -------------------------- */
        public void AddChild(BaseCriteria childCriteriaBase)
        {
            // An end marker has no list until something is added to it.
            if (Children == null)
            {
                Children = new SortedList<int, BaseCriteria>();
            }

            // The cap is 32767 children (UInt16.MaxValue / 2), which also keeps the short Sequence
            // cast below from overflowing.
            if (UInt16.MaxValue / 2 == Children.Count)
            {
                throw new Exception("Maximum number of criteria added.");
            }

            // The first child gets no connective; later children default to AND but keep an
            // existing one such as OR.
            if (Children.Count == 0)
            {
                childCriteriaBase.Logical = String.Empty;
            }
            else if (Children.Count > 0 && String.IsNullOrEmpty(childCriteriaBase.Logical))
            {
                childCriteriaBase.Logical = "AND";
            }

            // Appends at key Count, which assumes the existing keys are 0..Count-1.
            childCriteriaBase.Sequence = (short)Children.Count;
            Children.Add(childCriteriaBase.Sequence, childCriteriaBase);
        }

        public void InsertChild(int sequence, BaseCriteria childCriteriaBase)
        {
            // Inserts the new child directly after the child at position sequence; -1 puts it
            // first, and a sequence equal to Count appends. Unlike AddChild, this reads
            // Children.Count first, so it needs an existing list.
            if (UInt16.MaxValue / 2 == Children.Count)
            {
                throw new Exception("Maximum number of criteria added.");
            }

            if (Children.Count == 0)
            {
                AddChild(childCriteriaBase);
            }
            else if (sequence == Children.Count)
            {
                AddChild(childCriteriaBase);
            }
            else
            {
                // Rebuilds the list in order. For example, with A, B, C at 0, 1, 2, InsertChild(0,
                // X) gives A at 0, X at 1, B at 2 and C at 3.
                SortedList<int, BaseCriteria> tmpList = new SortedList<int, BaseCriteria>();
                foreach (BaseCriteria child in Children.Values)
                {
                    BaseCriteria crit = child;
                    int seq = crit.Sequence;
                    int key = crit.Sequence;

                    if (sequence == -1)
                    {
                        // For front insertion, on the first item only: the new child takes key 0,
                        // the old first child moves to 1 and takes over the new child's connective
                        // (AND if it had none), and the new child's connective is cleared because
                        // it is now first.
                        childCriteriaBase.Sequence = 0;
                        tmpList.Add(childCriteriaBase.Sequence, childCriteriaBase);
                        crit.Sequence++;
                        crit.Logical = childCriteriaBase.Logical;
                        if (String.IsNullOrEmpty(crit.Logical))
                        {
                            crit.Logical = "AND";
                        }
                        childCriteriaBase.Logical = String.Empty;
                        sequence = -2; // We don't want to do this again
                        key = crit.Sequence;
                    }
                    else if (seq == sequence)
                    {
                        // The child at the target keeps its key; the new child gets the next key
                        // and is added at the end of this pass through crit.
                        tmpList.Add(crit.Sequence, crit);
                        childCriteriaBase.Sequence = (short)(seq + 1);
                        if (String.IsNullOrEmpty(childCriteriaBase.Logical))
                        {
                            childCriteriaBase.Logical = "AND";
                        }
                        crit = childCriteriaBase;
                        key = crit.Sequence;
                    }
                    else if (seq <= sequence)
                    {
                        key = crit.Sequence;
                    }
                    else
                    {
                        // Children after the insertion point shift up by one to make room.
                        crit.Sequence++;
                        key = crit.Sequence;
                    }

                    // Bumps past any key already used in the new list so Add cannot throw.
                    while (tmpList.ContainsKey(key))
                    {
                        crit.Sequence++;
                        key = crit.Sequence;
                    }
                    tmpList.Add(key, crit);
                }
                Children = tmpList;
            }
        }
        /* ----------------------- ADD -------------------------- */

        /* ----------------------- REMOVE -------------------------- */
        public void RemoveChild(BaseCriteria childCriteriaBase)
        {
            // Children are found by key, not by identity, so childCriteriaBase.Sequence must equal
            // its key; an unknown key is a no-op.
            if (Children == null || !Children.ContainsKey(childCriteriaBase.Sequence))
            {
                return;
            }

            // A group's two entries go together: removing an opener also removes its marker at
            // Sequence+1, and removing a marker also removes its opener at Sequence-1.
            if (childCriteriaBase is BaseCriteriaGroup)
            {
                if (!((BaseCriteriaGroup)childCriteriaBase).IsEndOfGroup)
                {
                    Children.Remove(childCriteriaBase.Sequence + 1);
                }
                else
                {
                    Children.Remove(childCriteriaBase.Sequence - 1);
                }
            }
            Children.Remove(childCriteriaBase.Sequence);
            // Closes the gap so keys run from 0 again.
            ReSequence();
        }
        /* ----------------------- REMOVE -------------------------- */

        /* ----------------------- MOVE -------------------------- */
        public void MoveChild(BaseCriteria childCriteriaBase, bool down)
        {
            // Positions must be contiguous for the neighbour lookups below; childCriteriaBase is
            // expected to be one of this group's children.
            ReSequence();

            BaseCriteriaGroup childGroup = null;
            childGroup = childCriteriaBase as BaseCriteriaGroup;
            // End markers never move by themselves; they follow their opener.
            if (childGroup != null && childGroup.IsEndOfGroup)
            {
                return;
            }

            int seq = childCriteriaBase.Sequence;
            if (down)
            {
                // A foot child is moved out of this group, after it, into the parent.
                if (IsFoot(childCriteriaBase))
                {
                    // Alright, this one is at the bottom, it needs to go up to the level above
                    if (parent != null)
                    {
                        int parSeq = Sequence;
                        BaseCriteriaGroup endOfGroup = null;
                        BaseCriteriaGroup crit = childCriteriaBase as BaseCriteriaGroup;
                        if (crit != null && !crit.IsEndOfGroup)
                        {
                            // The marker is captured before RemoveChild drops it from this list.
                            endOfGroup = childCriteriaBase.Parent.Children[childCriteriaBase.Sequence + 1] as BaseCriteriaGroup;
                        }
                        RemoveChild(childCriteriaBase);
                        // This group's marker sits at parent position Sequence+1, so inserting
                        // after that position places the child just below this group; its marker
                        // then goes directly after it.
                        parent.InsertChild(++parSeq, childCriteriaBase);
                        childCriteriaBase.Parent = parent;
                        if (endOfGroup != null)
                        {
                            parent.InsertChild(++parSeq, endOfGroup);
                            endOfGroup.Parent = parent;
                        }
                    }
                    // In the root group, which has no parent, a foot child stays where it is.
                    return;
                }
                else if (childCriteriaBase.Parent.Children.Count > childCriteriaBase.Sequence + 1)
                {
                    BaseCriteriaGroup childCriteriaGroup = childCriteriaBase as BaseCriteriaGroup;
                    if (childCriteriaGroup != null && !childCriteriaGroup.IsEndOfGroup)
                    {
                        // First, lets see if there is an EOG immediately below
                        BaseCriteriaGroup endOfGroup = childCriteriaGroup.Parent.Children[childCriteriaGroup.Sequence + 1] as BaseCriteriaGroup;
                        if (endOfGroup != null
                            && childCriteriaGroup.Parent.Children.Count > childCriteriaGroup.Sequence + 3)
                        {
                            // Wit that out of the way, if there are more, then see if there is a new Group
                            //  right below the EOG because I want whatever is just below my childCriteriaGroup to
                            //  be the first thing in that new group
                            BaseCriteriaGroup newParent = childCriteriaGroup.Parent.Children[childCriteriaGroup.Sequence + 2] as BaseCriteriaGroup;
                            if (newParent != null && !newParent.IsEndOfGroup)
                            {
                                // We found it. Add myself to the beginning of the new group.
                                RemoveChild(childCriteriaBase);
                                // The moving group and its own marker become the first two entries
                                // of the group that follows.
                                newParent.InsertChild(-1, childCriteriaGroup);
                                childCriteriaBase.Parent = newParent;
                                // Then add whatever is just below me in my old group to the beginning of my new group
                                newParent.InsertChild(0, endOfGroup);
                                // So now I am moved below the guy who was below me.
                                return;
                            }
                        }
                    }

                    int belowSeq = childCriteriaBase.Sequence + 1;
                    BaseCriteriaGroup newBuddy = childCriteriaBase.Parent.Children[belowSeq] as BaseCriteriaGroup;
                    // If the guy below me is a Group, put it inside of it
                    if (newBuddy != null && !newBuddy.IsEndOfGroup)
                    {
                        RemoveChild(childCriteriaBase);
                        newBuddy.InsertChild(-1, childCriteriaBase);
                        childCriteriaBase.Parent = newBuddy;
                        return;
                    }
                    else
                    {
                        if (childGroup != null)
                        {
                            // For a group, the entry to pass is the one after its own marker.
                            ++belowSeq; // to skip over my EOG
                        }
                        BaseCriteria buddy = childCriteriaBase.Parent.Children[belowSeq];
                        // If it is not (not a Group), then copy our logical stuff with it
                        if (String.IsNullOrEmpty(childCriteriaBase.Logical))
                        {
                            // A first child, which has no connective, takes the connective of the
                            // entry it passes.
                            childCriteriaBase.Logical = buddy.Logical;
                        }
                        // If the guy below me is a EOG, then I just move down one notch. Otherwise, I
                        //  gotta move down past him
                        if (buddy is BaseCriteriaGroup)
                        {
                            ++seq;
                        }
                    }
                }
            }
            else
            {
                if (IsHead(childCriteriaBase))
                {
                    // Alright, this one is at the top, it needs to go up to the level above
                    if (parent != null)
                    {
                        // Inserting after parent position Sequence-1 places the child just before
                        // this group's opener; when this group is at position 0, parSeq becomes
                        // -1, which means the front.
                        int parSeq = Sequence;
                        BaseCriteriaGroup endOfGroup = null;
                        BaseCriteriaGroup crit = childCriteriaBase as BaseCriteriaGroup;
                        if (crit != null && !crit.IsEndOfGroup)
                        {
                            endOfGroup = childCriteriaBase.Parent.Children[childCriteriaBase.Sequence + 1] as BaseCriteriaGroup;
                        }
                        RemoveChild(childCriteriaBase);
                        parent.InsertChild(--parSeq, childCriteriaBase);
                        childCriteriaBase.Parent = parent;
                        if (endOfGroup != null)
                        {
                            parent.InsertChild(++parSeq, endOfGroup);
                            endOfGroup.Parent = parent;
                        }
                    }
                    return;
                }
                else
                {
                    // After removal, inserting after position seq-2 moves the child up one place.
                    // For example, moving B in [A, B] gives seq -1 and then [B, A], with B's
                    // connective passed to A.
                    seq -= 2;
                    if (childCriteriaBase.Sequence > 0)
                    {
                        BaseCriteria buddy =
                            childCriteriaBase.Parent.Children[childCriteriaBase.Sequence - 1];
                        // If the guy above me is a Group, put it inside the end of it
                        // We'll have to take our logic - (maybe) - and our sequence with us.
                        if (buddy is BaseCriteriaGroup)
                        {
                            // The entry above is a marker, because an opener is always followed by
                            // its marker, so the entry at Sequence-2 is that group's opener; the
                            // child is appended at the end of that group, and its own marker after
                            // it.
                            BaseCriteriaGroup oldEOGBuddy =
                                (BaseCriteriaGroup)childCriteriaBase.Parent.Children[childCriteriaBase.Sequence - 2];
                            // lets see if I have an EOG beneath me
                            BaseCriteriaGroup childEOG = null;
                            BaseCriteriaGroup crit = childCriteriaBase as BaseCriteriaGroup;
                            if (crit != null && !crit.IsEndOfGroup)
                            {
                                childEOG = childCriteriaBase.Parent.Children[childCriteriaBase.Sequence + 1] as BaseCriteriaGroup;
                            }
                            RemoveChild(childCriteriaBase);
                            oldEOGBuddy.AddChild(childCriteriaBase);
                            childCriteriaBase.Parent = oldEOGBuddy;
                            // Move my EOG under 
                            if (childEOG != null)
                            {
                                oldEOGBuddy.AddChild(childEOG);
                                childEOG.Parent = oldEOGBuddy;
                            }
                            return;
                        }
                    }
                }
            }

            // RemoveChild renumbers the list, so seq is a position in the shortened list. For
            // example, moving group G down in [G, E, A] gives seq 0 and ends as [A, G, E].
            RemoveChild(childCriteriaBase);
            InsertChild(seq, childCriteriaBase);
            if (childGroup != null)
            {
                // RemoveChild dropped the group's old marker, so a fresh one is created and placed
                // right after the group.
                BaseCriteria childEOG =
                    CreateCriteriaGroup(childCriteriaBase.Parent, true);
                InsertChild(++seq, childEOG);
            }
        }
        public bool IsHead(BaseCriteria criteriaBase)
        {
            // Position 0 is the top of the group.
            return criteriaBase.Sequence == 0;
        }
        public bool IsFoot(BaseCriteria criteriaBase)
        {
            // An opener counts as the foot when its marker, at Sequence+1, is the last entry.
            BaseCriteriaGroup critGrp = criteriaBase as BaseCriteriaGroup;
            if (critGrp != null)
            {
                if (critGrp.IsEndOfGroup)
                {
                    return (Children.Count - 1 == criteriaBase.Sequence);
                }
                return ((Children.Count - 1) == (criteriaBase.Sequence + 1));

            }
            return ((Children.Count - 1) == criteriaBase.Sequence);
        }
        /* ----------------------- MOVE -------------------------- */

        public override void SerializeOut(BinaryWriter bw)
        {
            // The type byte comes first because the reading constructor's loop consumes it before
            // calling the factory.
            bw.Write((byte)CriteriaTypes.GROUP);
            base.SerializeOut(bw);
            bw.Write(IsEndOfGroup);
            if (!IsEndOfGroup)
            {
                if (Children == null)
                {
                    // A missing list is written as zero children, which reads back as an empty
                    // opener.
                    bw.Write((Int16)0);
                }
                else
                {
                    bw.Write((Int16)Children.Count);
                    foreach (BaseCriteria criteriaBase in Children.Values)
                    {
                        criteriaBase.SerializeOut(bw);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps order but renumbers from 0 and clears the first connective; for example, keys 0, 2
        /// and 5 become 0, 1 and 2.
        /// </summary>
        protected void ReSequence()
        {
            List<BaseCriteria> crits = new List<BaseCriteria>();
            foreach (BaseCriteria critBase in Children.Values)
            {
                crits.Add(critBase);
            }
            Children.Clear();
            for (int i = 0; i < crits.Count; i++)
            {
                if (i == 0)
                {
                    crits[i].Logical = String.Empty;
                }
                crits[i].Sequence = (short)i;
                Children.Add(i, crits[i]);
            }
        }

        public override string ToString()
        {
            if (IsEndOfGroup)
            {
                return ")";
            }

            // An opener renders as, for example, "OR NOT (".
            string str = String.Empty;
            if (logical != null && logical.Length > 0)
            {
                str += logical + " ";
            }

            if (not)
            {
                str += "NOT ";
            }
            str += "(";
            return str;
        }

        public override bool Equals(object obj)
        {
            // Base fields are compared first; children are then compared pairwise by key i, which
            // relies on keys 0..Count-1.
            if (!base.Equals(obj))
            {
                return false;
            }

            if (obj == this)
            {
                return true;
            }

            BaseCriteriaGroup compareTo = obj as BaseCriteriaGroup;
            if (compareTo == null)
            {
                return false;
            }

            if ((Children == null && compareTo.Children != null) || (Children != null && compareTo.Children == null))
            {
                return false;
            }
            else if (Children != null && compareTo.Children != null)
            {
                if (Children.Count != compareTo.Children.Count)
                {
                    return false;
                }
                for (int i = 0; i < Children.Count; i++)
                {
                    if (!Children[i].Equals(compareTo.Children[i]))
                    {
                        return false;
                    }
                }
            }

            if (IsEndOfGroup != compareTo.IsEndOfGroup)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool IsMatch(DirectoryEntry de)
        {
            // The group is evaluated first, then its NOT flag is applied to the result.
            bool ret = isMatch(de);
            if (not)
            {
                return !ret;
            }
            return ret;
        }

        private bool isMatch(DirectoryEntry de)
        {
            // An empty group matches; so does an end marker, which has no list.
            if (Children == null || Children.Count == 0)
            {
                return true;
            }

            // Evaluates left to right with no precedence. For A, OR B, AND C: a match on A returns
            // true at once; if A fails, B and C must both match. This works out as A OR (B AND C).
            for (int i = 0; i < Children.Count; i++)
            {
                BaseCriteria crit = Children[i];
                if (crit.IsMatch(de))
                {
                    // A match followed by an OR settles the whole group as true.
                    if (Children.Count > (i + 1) && Children[i + 1].Logical == "OR")
                    {
                        return true;
                    }
                }
                else
                {
                    // A failing last child fails the group.
                    if (Children.Count == (i + 1))
                    {
                        return false;
                    }
                    else if (crit is BaseCriteriaGroup &&
                        !((BaseCriteriaGroup)crit).IsEndOfGroup &&
                        Children.Count > (i + 2) && Children[i + 2].Logical == "OR")
                    {
                        // A failing opener is followed by its own marker, so the connective that
                        // matters is at i+2; skipping the marker continues the loop with the OR
                        // branch.
                        ++i;
                    }
                    else if (Children[i + 1].Logical != "OR")
                    {
                        // A failure not followed by an OR fails the group.
                        return false;
                    }
                }
            }
            // Reaching the end without a failure means the chain held.
            return true;
        }
        public override bool IsMatch(CBEventLogEntry e)
        {
            bool ret = isMatch(e);
            if (not)
            {
                return !ret;
            }
            return ret;
        }

        /// <summary>
        /// Same evaluation as the DirectoryEntry version, applied to event log entries.
        /// </summary>
        private bool isMatch(CBEventLogEntry entry)
        {
            if (Children == null || Children.Count == 0)
            {
                return true;
            }

            for (int i = 0; i < Children.Count; i++)
            {
                BaseCriteria crit = Children[i];
                if (crit.IsMatch(entry))
                {
                    if (Children.Count > (i + 1) && Children[i + 1].Logical == "OR")
                    {
                        return true;
                    }
                }
                else
                {
                    if (Children.Count == (i + 1))
                    {
                        return false;
                    }
                    else if (crit is BaseCriteriaGroup &&
                        !((BaseCriteriaGroup)crit).IsEndOfGroup &&
                        Children.Count > (i + 2) && Children[i + 2].Logical == "OR")
                    {
                        ++i;
                    }
                    else if (Children[i + 1].Logical != "OR")
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public override bool IsMatch(SyslogEntry e)
        {
            bool ret = isMatch(e);
            if (not)
            {
                return !ret;
            }
            return ret;
        }

        /// <summary>
        /// Same evaluation, applied to syslog entries.
        /// </summary>
        private bool isMatch(SyslogEntry entry)
        {
            if (Children == null || Children.Count == 0)
            {
                return true;
            }

            for (int i = 0; i < Children.Count; i++)
            {
                BaseCriteria crit = Children[i];
                if (crit.IsMatch(entry))
                {
                    if (Children.Count > (i + 1) && Children[i + 1].Logical == "OR")
                    {
                        return true;
                    }
                }
                else
                {
                    if (Children.Count == (i + 1))
                    {
                        return false;
                    }
                    else if (crit is BaseCriteriaGroup &&
                        !((BaseCriteriaGroup)crit).IsEndOfGroup &&
                        Children.Count > (i + 2) && Children[i + 2].Logical == "OR")
                    {
                        ++i;
                    }
                    else if (Children[i + 1].Logical != "OR")
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public override bool IsMatch(TextLogEntry e)
        {
            bool ret = isMatch(e);
            if (not)
            {
                return !ret;
            }
            return ret;
        }

        /// <summary>
        /// Same evaluation, applied to text log entries.
        /// </summary>
        private bool isMatch(TextLogEntry entry)
        {
            if (Children == null || Children.Count == 0)
            {
                return true;
            }

            for (int i = 0; i < Children.Count; i++)
            {
                BaseCriteria crit = Children[i];
                if (crit.IsMatch(entry))
                {
                    if (Children.Count > (i + 1) && Children[i + 1].Logical == "OR")
                    {
                        return true;
                    }
                }
                else
                {
                    if (Children.Count == (i + 1))
                    {
                        return false;
                    }
                    else if (crit is BaseCriteriaGroup &&
                        !((BaseCriteriaGroup)crit).IsEndOfGroup &&
                        Children.Count > (i + 2) && Children[i + 2].Logical == "OR")
                    {
                        ++i;
                    }
                    else if (Children[i + 1].Logical != "OR")
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
