/*
 * Keeps an ordered list of models that can be added, removed and reordered, marking itself dirty
 * on each change and counting any dirty item as a dirty list. Items are written with a 16-bit
 * count under format 2 and rebuilt by reflection through the item type's BinaryReader constructor.
 * GetIntermediateStates merges several lists and records a tri-state per item, keyed by item
 * equality.
 */
using ServerManagerLibrary;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ServerManagerLibrary {
	/// <summary>
	/// Typed list that includes intermediate state for list items when multiple items selected in UI.  Supports serialization.
	/// </summary>
	[Serializable]
	public class ListModel<T>:BaseModel where T:BaseModel {
		public List<T> Items { get; } = new List<T>();
		/// <summary>
		/// Created on first SetIntermediateState; keys match by T's Equals and GetHashCode.
		/// </summary>
		private Dictionary<T, bool?> intermediateStates;

		private const byte VERSION_1 = 1;
		private const byte VERSION_2 = 2;

		public ListModel() {
		}

		public ListModel(BinaryReader br):base(br) {
		}

		public ListModel(T[] models) {
			foreach(var model in models) {
				Items.Add(model);
			}
		}

		public ListModel(ListModel<T> model) {
			foreach(T child in model.Items) {
				Items.Add(this.CreateItemModel(child));
			}
		}

		public ListModel(IEnumerable<T> models) {
			foreach(T child in models) {
				Items.Add(child);
			}
		}

		public void Copy(ListModel<T> model) {
			foreach(T child in model.Items) {
				Items.Add(CreateItemModel(child));
			}
		}

		/// <summary>
		/// T needs a public constructor taking a BinaryReader; otherwise GetConstructor returns
		/// null and the call throws.
		/// </summary>
		private T CreateItemModel(BinaryReader br) {
			return (T)typeof(T).GetConstructor(new Type[] { typeof(BinaryReader) }).Invoke(new object[] { br });
		}

		private T CreateItemModel(T from) {
			return (T)typeof(T).GetConstructor(new Type[] { typeof(T) }).Invoke(new object[] { from });
		}

		public int Count => Items.Count;

		/// <summary>
		/// Refuses a 256th item or one equal to an existing item; with suppressExceptions true it
		/// returns false instead of throwing the localized message.
		/// </summary>
		public bool Add(T newItem, bool suppressExceptions=true) {
			if(Items.Count==255) {
				if(!suppressExceptions) {
					throw new Exception(Resources.VALIDATION_MAX_NUMBER_REACHED);
				}
				return false;
			}
			foreach(T child in Items) {
				if(child.Equals(newItem)) {
					if(!suppressExceptions) {
						throw new Exception(Resources.VALIDATION_ALREADY_ASSIGNED);
					}
					return false;
				}
			}
			Items.Add(newItem);
			isDirty = true;
			return true;
		}

		/// <summary>
		/// Only a list of exactly 65535 items is refused; the new items are not checked for
		/// duplicates.
		/// </summary>
		public bool InsertRange(int index, IEnumerable<T> newItems) {
			if(Items.Count==65535) {
				return false;
			}
			Items.InsertRange(index, newItems);
			isDirty = true;
			return true;
		}

		public bool Remove(T item) {
			if(Items.Contains(item)) {
				Items.Remove(item);
				isDirty = true;
				return true;
			}
			return false;
		}

		public bool Clear() {
			if(Items.Count > 0) {
				Items.Clear();
				isDirty = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Dirty if the list changed or any item is dirty; setting false also clears each item,
		/// while setting true marks only the list.
		/// </summary>
		public override bool IsDirty {
			get {
				foreach(T item in Items) {
					if(item.IsDirty) {
						return true;
					}
				}
				return isDirty;
			}
			set {
				isDirty = value;
				if(!isDirty) {
					foreach(T item in Items) {
						item.IsDirty = false;
					}
				}
			}
		}

		public void MoveToTop(T item) {
			if(Items.Contains(item)) {
				Items.Remove(item);
				Items.Insert(0, item);
				isDirty = true;
			}
		}

		/// <summary>
		/// Example: for [A, B, C], MoveUp(C) finds index 2, removes C and inserts it at 1, giving
		/// [A, C, B]; a first or absent item is left alone.
		/// </summary>
		public void MoveUp(T item) {
			int index = Items.IndexOf(item);
			if(index > 0) {
				Items.Remove(item);
				Items.Insert(--index, item);
				isDirty = true;
			}
		}

		public void MoveDown(T item) {
			int index = Items.IndexOf(item);
			if(index >= 0 && index < Items.Count-1) {
				Items.Remove(item);
				Items.Insert(++index, item);
				isDirty = true;
			}
		}

		public void MoveToBottom(T item) {
			if(Items.Contains(item)) {
				Items.Remove(item);
				Items.Add(item);
				isDirty = true;
			}
		}

		public override void SerializeIn(BinaryReader br) {
			base.SerializeIn(br);
			byte version = br.ReadByte();
			if(version < VERSION_1 || version > VERSION_2) {
				throw new VersionException(this, version);
			}
			// Format 2 stores a 16-bit count and format 1 a single byte; each item then reads
			// itself, including its own version byte.
			if(version > VERSION_1) {
				ushort count = br.ReadUInt16();
				for(int i = 0; i < count; i++) {
					Items.Add(CreateItemModel(br));
				}
			} else {
				byte count = br.ReadByte(); // Max items limited to 255.
				for(int i = 0; i < count; i++) {
					Items.Add(CreateItemModel(br));
				}
			}
		}

		public override void SerializeOut(BinaryWriter bw) {
			base.SerializeOut(bw);
			bw.Write(VERSION_2);
			bw.Write((ushort)Items.Count);
			foreach(T child in Items) {
				child.SerializeOut(bw);
			}
		}

		public bool Contains(T testItem) {
			foreach(T item in Items) {
				if(item.Equals(testItem)) {
					return true;
				}
			}
			return false;
		}

		public override bool Equals(object obj) {
			if(this == obj) {
				return true;
			}
			if(obj is ListModel<T> model) {
				if(Items.Count != model.Items.Count) {
					return false;
				}
				for(int i = 0; i < Items.Count; i++) {
					if(!Items[i].Equals(model.Items[i])) {
						return false;
					}
				}
				return true;
			}
			return false;
		}
		public override int GetHashCode() =>
			base.GetHashCode();

		/// <summary>
		/// The first value for an item is stored without marking dirty; only a later, different
		/// value sets the flag.
		/// </summary>
		public void SetIntermediateState(T id, bool? value) {
			if(intermediateStates == null) {
				intermediateStates = new Dictionary<T, bool?>();
			}
			if(!intermediateStates.ContainsKey(id)) {
				intermediateStates.Add(id, value);
			} else if(intermediateStates[id] != value) {
				intermediateStates[id] = value;
				isDirty = true;
			}
		}

		/// <summary>
		/// Answers false, not null, when nothing has been recorded for the item.
		/// </summary>
		public bool? GetIntermediateState(T id) {
			if(intermediateStates != null && intermediateStates.ContainsKey(id)) {
				return intermediateStates[id];
			}
			return false;
		}

		/// <summary>
		/// Flattens all lists, drops duplicates by T's equality, copies each into a fresh instance
		/// (T needs a public parameterless constructor) and adds it silently, so items past 255 are
		/// skipped; each then gets its state from the source lists and the result starts clean.
		/// </summary>
		public static ListModel<T> GetIntermediateStates(List<ListModel<T>> values) {
			ListModel<T> items = new ListModel<T>();
			foreach(T item in values.SelectMany(i => i.Items, (i, n) => n).Distinct().ToList()) {
				T model = (T)Activator.CreateInstance(item.GetType());
				model.Copy(item);
				items.Add(model, true);
			}
			foreach(T child in items.Items) {
				bool? value = values.GetBool(child);
				items.SetIntermediateState(child, value);
			}
			items.IsDirty = false;
			return items;
		}
	}
}
