/*
 * Keeps a tree of filter criteria in which each group holds its children in a SortedList keyed by
 * Sequence, and a nested group sits in its parent's list as an opening entry followed at the next
 * sequence by a separate end-of-group entry. AddChild, InsertChild and RemoveChild keep the keys
 * running from 0 and give each child but the first a Logical connector, defaulting to AND.
 * MoveChild builds on them to shift an entry one step up or down, entering or leaving neighbouring
 * groups and carrying a group's closing entry along. Copy, SerializeIn and SerializeOut walk the
 * children recursively, building each one through the abstract factory methods that subclasses
 * supply.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace ServerManagerLibrary {
	[Serializable]
	public abstract class BaseCriteriaGroup : BaseCriteria {
		public SortedList<int, BaseCriteria> Children;
		public bool IsEndOfGroup;
		public abstract BaseCriteria CreateCriteria(BaseCriteriaGroup parent, BinaryReader br);
		public abstract BaseCriteria CreateCriteria(BaseCriteriaGroup parent, BaseCriteria cfg);
		public abstract BaseCriteriaGroup CreateCriteriaGroup(BaseCriteriaGroup parent, BinaryReader br);
		public abstract BaseCriteriaGroup CreateCriteriaGroup(BaseCriteriaGroup parent, BaseCriteriaGroup cfg);
		protected BaseCriteriaGroup() {}
		protected BaseCriteriaGroup(BaseCriteriaGroup parent, bool isEndOfGroup) : base(parent) {
			IsEndOfGroup = isEndOfGroup;
			// Only opening entries own a child list; an end-of-group entry keeps Children null.
			if (!isEndOfGroup) Children = new SortedList<int, BaseCriteria>();
		}
		protected BaseCriteriaGroup(BaseCriteriaGroup parent, BinaryReader br) : base(parent, br) {}
		public BaseCriteriaGroup(BaseCriteriaGroup parent, BaseCriteriaGroup model) : base(parent, model) {}
		/// <summary>
		/// Deep-copies the model's children through the factory methods, so the copies get this
		/// group as parent, and renumbers them from 0 in the model's order.
		/// </summary>
		public override void Copy(BaseModel basEModel) {
			base.Copy(basEModel);
			if (basEModel is BaseCriteriaGroup model) {
				IsEndOfGroup = model.IsEndOfGroup;
				if (!IsEndOfGroup) {
					Children = new SortedList<int, BaseCriteria>();
					if (model.Children != null) {
						var idx = 0;
						foreach (var child in model.Children.Values) {
							if (child is BaseCriteriaGroup c) Children.Add(idx++, CreateCriteriaGroup(this, c));
							else if (child is BaseCriteria criteria) Children.Add(idx++, CreateCriteria(this, criteria));
						}
					}
				}
			}
		}
		/// <summary>
		/// A group counts as dirty if it or any direct child is dirty, and each child group applies
		/// the same rule to its own children.
		/// </summary>
		public override bool IsDirty {
			get {
				if (base.IsDirty) return true;
				if (Children != null) {
					foreach (var pair in Children) {
						if (pair.Value.IsDirty) return true;
					}
				}
				return false;
			}
			set {
				base.IsDirty = value;
				if (Children != null) {
					foreach (var pair in Children) {
						pair.Value.IsDirty = false;
					}
				}
			}
		}
		/// <summary>
		/// Sequence is a short, which is why the count is capped at short.MaxValue. The new key
		/// equals the old Count, so keys must already be contiguous from 0 for this to append at
		/// the end.
		/// </summary>
		public void AddChild(BaseCriteria childCriteriaBase) {
			if (Children == null) Children = new SortedList<int, BaseCriteria>();
			if (Children.Count == short.MaxValue) throw new Exception(Resources.ERROR_MAX_NUMBER);
			if (Children.Count == 0) childCriteriaBase.Logical = string.Empty;
			else if (Children.Count > 0 && string.IsNullOrEmpty(childCriteriaBase.Logical)) childCriteriaBase.Logical = AND;
			childCriteriaBase.Sequence = (short)Children.Count;
			Children.Add(childCriteriaBase.Sequence, childCriteriaBase);
			isDirty = true;
		}
		/// <summary>
		/// The sequence argument means "after the child with this sequence", and -1 means "before
		/// all". For example, with A0,B1,C2 and sequence 0, A stays at 0, the new child gets 1 and
		/// B and C move to 2 and 3.
		/// </summary>
		public void InsertChild(int sequence, BaseCriteria childCriteriaBase) {
			if (Children.Count == short.MaxValue) throw new Exception(Resources.ERROR_MAX_NUMBER);
			if (Children.Count == 0) {
				AddChild(childCriteriaBase);
				return;
			}
			if (sequence == Children.Count) {
				AddChild(childCriteriaBase);
				return;
			}
			var newChilren = new SortedList<int, BaseCriteria>();
			foreach (var entry in Children.Values) {
				var childSEquence = entry.Sequence;
				var child = entry;
				// Front insertion: the new child becomes first with an empty Logical, and the
				// former first child takes over its connector, or AND if it had none. Setting
				// sequence to -2 stops this branch from running again, and the other children
				// still shift up because their sequences are greater than -2.
				if (sequence == -1) {
					childCriteriaBase.Sequence = 0;
					newChilren.Add(childCriteriaBase.Sequence, childCriteriaBase);
					child.Sequence++;
					child.Logical = childCriteriaBase.Logical;
					if (string.IsNullOrEmpty(child.Logical)) child.Logical = AND;
					childCriteriaBase.Logical = string.Empty;
					sequence = -2;
				}
				else if (childSEquence == sequence) {
					newChilren.Add(child.Sequence, child);
					childCriteriaBase.Sequence = (short)(childSEquence + 1);
					if (string.IsNullOrEmpty(childCriteriaBase.Logical)) childCriteriaBase.Logical = AND;
					child = childCriteriaBase;
				}
				else if (childSEquence > sequence) child.Sequence++;
				while (newChilren.ContainsKey(child.Sequence)) child.Sequence++;
				newChilren.Add(child.Sequence, child);
			}
			Children = newChilren;
			isDirty = true;
		}
		public void RemoveChild(BaseCriteria childCriteriaBase) {
			RemoveChild(childCriteriaBase, childCriteriaBase.Sequence);
		}
		/// <summary>
		/// Removing an opening entry also removes its closing entry at sequence + 1, and removing a
		/// closing entry removes sequence - 1, so a pair is never split. ReSequence then closes the
		/// gap.
		/// </summary>
		public void RemoveChild(BaseCriteria childCriteriaBase, int sequence) {
			if (Children != null && Children.ContainsKey(sequence)) {
				if (childCriteriaBase is BaseCriteriaGroup endOfGroup) {
					if (!endOfGroup.IsEndOfGroup) Children.Remove(sequence + 1);
					else Children.Remove(sequence - 1);
				}
				Children.Remove(sequence);
				isDirty = true;
				ReSequence();
			}
		}
		/// <summary>
		/// ReSequence runs first so that Sequence values match list positions, because the indexing
		/// below relies on it. Closing entries are never moved on their own; they travel with their
		/// opening entry.
		/// </summary>
		public void MoveChild(BaseCriteria childCriteriaBase, bool down) {
			ReSequence();
			if (childCriteriaBase is BaseCriteriaGroup { IsEndOfGroup: true }) return;
			var destSequence = childCriteriaBase.Sequence;
			if (down) {
				// At the bottom of this group, the entry leaves it. InsertChild(Sequence + 1)
				// places it in the parent after this group's closing entry, and its own closing
				// entry, if any, goes right after it.
				if (IsFoot(childCriteriaBase)) {
					if (parent != null) {
						var insertSequence = Sequence;
						BaseCriteriaGroup footEndGroup = null;
						if (childCriteriaBase is BaseCriteriaGroup { IsEndOfGroup: false }) footEndGroup = childCriteriaBase.Parent.Children[childCriteriaBase.Sequence + 1] as BaseCriteriaGroup;
						RemoveChild(childCriteriaBase);
						parent.InsertChild(++insertSequence, childCriteriaBase);
						childCriteriaBase.Parent = parent;
						if (footEndGroup != null) {
							parent.InsertChild(++insertSequence, footEndGroup);
							footEndGroup.Parent = parent;
						}
					}
					return;
				}
				if (childCriteriaBase.Parent.Children.Count > childCriteriaBase.Sequence + 1) {
					if (childCriteriaBase is BaseCriteriaGroup { IsEndOfGroup: false } group2) {
						// A group followed by another opening entry moves into that group as its
						// first child, with its closing entry inserted after it at position 0.
						if (group2.Parent.Children[group2.Sequence + 1] is BaseCriteriaGroup group2End && group2.Parent.Children.Count > group2.Sequence + 3 && group2.Parent.Children[group2.Sequence + 2] is BaseCriteriaGroup nextGroup && !nextGroup.IsEndOfGroup) {
							RemoveChild(childCriteriaBase);
							nextGroup.InsertChild(-1, group2);
							childCriteriaBase.Parent = nextGroup;
							nextGroup.InsertChild(0, group2End);
							group2End.Parent = nextGroup;
							return;
						}
					}
					var nextSequence = childCriteriaBase.Sequence + 1;
					if (childCriteriaBase.Parent.Children[nextSequence] is BaseCriteriaGroup { IsEndOfGroup: false } nextChildBaseCriteriaGroup) {
						RemoveChild(childCriteriaBase);
						nextChildBaseCriteriaGroup.InsertChild(-1, childCriteriaBase);
						childCriteriaBase.Parent = nextChildBaseCriteriaGroup;
						return;
					}
					// A group occupies two slots, so the neighbour to swap with is past its
					// closing entry. A moving first child, which has an empty Logical, borrows the
					// neighbour's connector.
					if (childCriteriaBase is BaseCriteriaGroup) nextSequence++; // 2nd end group
					var nextChild = childCriteriaBase.Parent.Children[nextSequence];
					if (string.IsNullOrEmpty(childCriteriaBase.Logical)) childCriteriaBase.Logical = nextChild.Logical;
					if (nextChild is BaseCriteriaGroup) destSequence++;
				}
			} else {
				// At the top of this group, the entry is inserted in the parent after the item at
				// Sequence - 1, which puts it just before this group's opening entry, or at the
				// front when Sequence is 0.
				if (IsHead(childCriteriaBase)) {
					if (parent != null) {
						var insertSequence = Sequence;
						BaseCriteriaGroup headEndGroup = null;
						if (childCriteriaBase is BaseCriteriaGroup { IsEndOfGroup: false }) headEndGroup = childCriteriaBase.Parent.Children[childCriteriaBase.Sequence + 1] as BaseCriteriaGroup;
						RemoveChild(childCriteriaBase);
						parent.InsertChild(--insertSequence, childCriteriaBase);
						childCriteriaBase.Parent = parent;
						if (headEndGroup != null) {
							parent.InsertChild(++insertSequence, headEndGroup);
							headEndGroup.Parent = parent;
						}
					}
					return;
				}
				// Inserting after position Sequence - 2 swaps the entry with the one above it. For
				// example, with A0,B1,C2, moving C gives -2 + 2 = 0, so removal leaves A0,B1 and C
				// goes after A.
				destSequence -= 2;
				if (childCriteriaBase.Sequence > 0) {
					var preGroup = childCriteriaBase.Parent.Children[childCriteriaBase.Sequence - 1];
					// A group at Sequence - 1 can only be a closing entry, so Sequence - 2 is its
					// opening entry, and the moved entry is appended as that group's last child.
					if (preGroup is BaseCriteriaGroup) {
						var group3 = (BaseCriteriaGroup)childCriteriaBase.Parent.Children[childCriteriaBase.Sequence - 2];
						BaseCriteriaGroup childEndGroup = null;
						if (childCriteriaBase is BaseCriteriaGroup { IsEndOfGroup: false }) childEndGroup = childCriteriaBase.Parent.Children[childCriteriaBase.Sequence + 1] as BaseCriteriaGroup;
						RemoveChild(childCriteriaBase);
						group3.AddChild(childCriteriaBase);
						childCriteriaBase.Parent = group3;
						if (childEndGroup != null) {
							group3.AddChild(childEndGroup);
							childEndGroup.Parent = group3;
						}
						return;
					}
				}
			}
			// RemoveChild dropped a moved group's closing entry, so a fresh one from
			// CreateCriteriaGroup is inserted right after the group.
			RemoveChild(childCriteriaBase);
			InsertChild(destSequence, childCriteriaBase);
			if (childCriteriaBase is BaseCriteriaGroup) InsertChild(destSequence + 1, CreateCriteriaGroup(childCriteriaBase.Parent, true));
		}
		public bool IsHead(BaseCriteria criteriaBase) {
			return (criteriaBase.Sequence == 0);
		}
		/// <summary>
		/// For an opening entry, the foot test looks at its closing entry one slot below it.
		/// </summary>
		public bool IsFoot(BaseCriteria criteriaBase) {
			if (criteriaBase is BaseCriteriaGroup group) {
				if (group.IsEndOfGroup) return (Children.Count - 1 == criteriaBase.Sequence);
				return (Children.Count - 1 == criteriaBase.Sequence + 1);
			}
			return (Children.Count - 1 == criteriaBase.Sequence);
		}
		/// <summary>
		/// The format is the base data, an IsEndOfGroup flag, then for opening entries an Int16
		/// count followed by a type byte and the child's data for each child. Sequence clashes from
		/// the stream are bumped forward and then renumbered from 0.
		/// </summary>
		public override void SerializeIn(BinaryReader br) {
			base.SerializeIn(br);
			IsEndOfGroup = br.ReadBoolean();
			if (!IsEndOfGroup) {
				Children = new SortedList<int, BaseCriteria>();
				short number = br.ReadInt16();
				for (short i = 0; i < number; i++) {
					var entryType = (CriteriaTypes)br.ReadByte();
					switch (entryType) {
						case CriteriaTypes.Group:
							BaseCriteriaGroup group = CreateCriteriaGroup(this, br);
							while (Children.ContainsKey(group.Sequence)) group.Sequence++;
							Children.Add(group.Sequence, group);
							break;
						case CriteriaTypes.Criteria:
							BaseCriteria criteria = CreateCriteria(this, br);
							while (Children.ContainsKey(criteria.Sequence)) criteria.Sequence++;
							Children.Add(criteria.Sequence, criteria);
							break;
					}
				}
				ReSequence();
			}
		}
		public override void SerializeOut(BinaryWriter bw) {
			base.SerializeOut(bw);
			bw.Write(IsEndOfGroup);
			if (!IsEndOfGroup) {
				// A null child list is written as a count of 0 so that SerializeIn's format still
				// holds.
				if (Children == null) bw.Write((short)0);
				else {
					bw.Write((short)Children.Count);
					foreach (var child in Children.Values) {
						if (child is BaseCriteriaGroup) bw.Write((byte)CriteriaTypes.Group);
						else bw.Write((byte)CriteriaTypes.Criteria);
						child.SerializeOut(bw);
					}
				}
			}
		}
		/// <summary>
		/// Rebuilds the keys as 0..Count-1 in their current order, and clears the first child's
		/// Logical because the first child has no preceding term to join.
		/// </summary>
		protected void ReSequence() {
			var list = new List<BaseCriteria>();
			foreach (var criteria in Children.Values) list.Add(criteria);
			Children.Clear();
			for (var i = 0; i < list.Count; i++) {
				if (i == 0) list[i].Logical = string.Empty;
				list[i].Sequence = (short)i;
				Children.Add(i, list[i]);
			}
		}
		/// <summary>
		/// Renders only this entry's own token, the optional connector, NOT, "(" or ")"; the
		/// children render themselves.
		/// </summary>
		public override string ToString() {
			if (IsEndOfGroup) return ")";
			var ret = string.Empty;
			if (logical != null && logical.Length > 0) ret += $"{logical} ";
			if (not) ret += $"{Resources.FILTER_TO_STRING_NOT} ";
			ret += "(";
			return ret;
		}
		// ReSharper disable PossibleUnintendedReferenceComparison
		public override bool Equals(object obj) {
			if (!base.Equals(obj)) return false;
			if (obj is not BaseCriteriaGroup group) return false;
			if (IsEndOfGroup != group.IsEndOfGroup) return false;
			if (Children != null && Children.Count == 0 && group.Children == null) return true;
			if (Children == null && group.Children != null) return false;
			if (Children != null && group.Children == null) return false;
			if (Children != null && group.Children != null) {
				if (Children.Count != group.Children.Count) return false;
				// Children[i] looks up by key, which matches position only because ReSequence
				// keeps the keys at 0..Count-1.
				for (var i = 0; i < Children.Count; i++) {
					if (!Children[i].Equals(group.Children[i])) return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Hashing only the base state is consistent with Equals, because equal groups must already
		/// be equal at the base level.
		/// </summary>
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		// ReSharper restore PossibleUnintendedReferenceComparison
	}
}
