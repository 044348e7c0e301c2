/*
 * Keeps a many-to-many table that maps each key id to a list of value ids, and lets subclasses
 * query and edit it from either side. Each dictionary access runs under synchObject, and when save
 * is passed, Save is called after the lock is released. isDirty marks pending changes until
 * SerializeOut writes them. Edits skip values already listed and drop a key once its list is
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ServerManager.Lib.Cfgs;

namespace ServerManager.Lib.Dat
{
	public abstract class BaseLinksDat : BaseDat
	{
		private const byte VERSION_1 = 1;
		private Dictionary<uint, List<uint>> items = new Dictionary<uint, List<uint>>();

		protected BaseLinksDat(Ipc.Client.IpcClient ipcClient, Dats dats) : base(ipcClient, dats) { }
		protected BaseLinksDat(Dats dats, string fileName) : base(dats, fileName) { }

		/// <summary>
		/// Each value list is copied with ToList, so edits to the copy leave the source's lists
		/// unchanged.
		/// </summary>
		protected BaseLinksDat(BaseLinksDat baseLinksDat) : base(baseLinksDat.ipcClient, baseLinksDat.dats)
		{
			foreach (KeyValuePair<uint, List<uint>> listItem in baseLinksDat.items)
				this.items.Add(listItem.Key, listItem.Value.ToList());
		}

		protected override byte Version { get { return VERSION_1; } }
		public override bool IsDirty { get { return isDirty; } }

		/// <summary>
		/// Returns true only when valueId was not yet listed under keyId. The save test reads
		/// isDirty, so it also saves when earlier unsaved edits are pending, even if this call
		/// changed nothing.
		/// </summary>
		protected bool AddItem(uint keyId, uint valueId, bool save)
		{
			bool changed = false;

			lock (synchObject)
			{
				List<uint> valueIds;
				if (items.ContainsKey(keyId)) {
					valueIds = items[keyId];
					if (!valueIds.Contains(valueId)) {
						valueIds.Add(valueId);
						isDirty = true;
						changed = true;
					}
				}
				else {
					valueIds = new List<uint>();
					valueIds.Add(valueId);
					items.Add(keyId, valueIds);
					isDirty = true;
					changed = true;
				}
			}
			if (isDirty & save) Save();

			return changed;
		}

		protected bool ContainsKeys(uint valueId)
		{
			lock (synchObject) {
				return (from i in items from n in i.Value where n == valueId select i.Key).Count() != 0;
			}
		}

		protected List<uint> GetKeys(uint valueId)
		{
			lock (synchObject) {
				return (from i in items from n in i.Value where n == valueId select i.Key).ToList();
			}
		}

		/// <summary>
		/// Gathers the keys that list any of the given ids and then removes repeats; keys
		/// {1:[5],2:[5,6]} with ids 5 and 6 give [1,2].
		/// </summary>
		protected List<uint> GetKeys(BasePkIdCfg[] valueCfgs)
		{
			lock (synchObject) {
				List<uint> keyIds = new List<uint>();
				foreach (BasePkIdCfg valueCfg in valueCfgs) {
					IEnumerable<uint> ks = (from i in items from n in i.Value where n == valueCfg.Id select i.Key);
					keyIds.AddRange(ks);
				}
				return keyIds.Distinct().ToList();
			}
		}

		/// <summary>
		/// Returns a new list, so callers cannot change the stored one; an unknown key gives an
		/// empty list.
		/// </summary>
		protected List<uint> GetValues(uint keyId)
		{
			lock (synchObject) {
				if (items.ContainsKey(keyId)) return items[keyId].ToList();
				else return new List<uint>();
			}
		}

		protected List<uint> GetValues(BasePkIdCfg[] keyCfgs)
		{
			lock (synchObject) {
				List<uint> valueIds = new List<uint>();
				foreach (BasePkIdCfg keyCfg in keyCfgs) {
					if (items.ContainsKey(keyCfg.Id)) valueIds.AddRange(items[keyCfg.Id]);
				}
				return valueIds.Distinct().ToList();
			}
		}

		protected bool IsAssigned(uint keyId, uint valueId) 
		{
			lock (synchObject) {
				if (items.ContainsKey(keyId)) return items[keyId].Contains(valueId);
				else return false;
			}
		}

		/// <summary>
		/// Adds targetKeyId as a value to every key that already lists sourceKeyId; with {4:[2]},
		/// CopyValues(3, 2) gives {4:[2,3]}.
		/// </summary>
		protected void CopyValues(uint targetKeyId, uint sourceKeyId, bool save)
		{
			AssignValueToKeys(GetKeys(sourceKeyId), targetKeyId, save);
		}

		/// <summary>
		/// Saves once at the end rather than per item; with {1:[7],2:[8]}, CopyKeys(2, 1) gives
		/// {2:[8,7]}.
		/// </summary>
		protected void CopyKeys(uint targetKeyId, uint sourceKeyId, bool save)
		{
			List<uint> valueIds = GetValues(sourceKeyId);
			foreach (uint valueId in valueIds) AddItem(targetKeyId, valueId, false);
			if (isDirty) {
				if (save) Save();
			}
		}

		/// <summary>
		/// Adds valueId to each listed key and creates missing keys. The result and the save follow
		/// isDirty, so both also happen when edits made before this call are still unsaved.
		/// </summary>
		protected bool AssignValueToKeys(List<uint> keyIds, uint valueId, bool save)
		{
			lock (synchObject) {
				List<uint> valueIds;
				foreach (uint keyId in keyIds) {
					if (items.ContainsKey(keyId)) {
						valueIds = items[keyId];
						if (!valueIds.Contains(valueId)) {
							valueIds.Add(valueId);
							isDirty = true;
						}
					}
					else {
						valueIds = new List<uint>();
						valueIds.Add(valueId);
						items.Add(keyId, valueIds);
						isDirty = true;
					}
				}
			}
			if (isDirty) {
				if (save) Save();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Makes newKeyIds the exact set of keys that list valueId and returns the keys that lost
		/// it. With {1:[7],2:[7,8]}, newKeyIds [2,3] and value 7, it returns [1], drops the emptied
		/// key 1, leaves key 2 and adds 3:[7].
		/// </summary>
		protected List<uint> ReplaceKeys(List<uint> newKeyIds, uint valueId, bool save)
		{
			List<uint> ret = null;
			lock (synchObject) {
				ret = (from i in items from n in i.Value where n == valueId && !newKeyIds.Contains(i.Key) select i.Key).ToList();
				// Emptied keys are collected and removed after the loop, because removing
				// dictionary entries while enumerating the dictionary throws.
				List<uint> rms = null;
				foreach (KeyValuePair<uint, List<uint>> pair in items) {
					if (!newKeyIds.Contains(pair.Key) && pair.Value.Remove(valueId)) {
						if (pair.Value.Count == 0) {
							if (rms == null) rms = new List<uint>();
							rms.Add(pair.Key);
						}
						isDirty = true;
					}
				}
				if (rms != null) {
					foreach (uint k in rms) {
						items.Remove(k);
						isDirty = true;
					}
				}

				List<uint> valueIds;
				foreach (uint keyId in newKeyIds) {
					if (items.ContainsKey(keyId)) {
						valueIds = items[keyId];
						if (!valueIds.Contains(valueId)) {
							valueIds.Add(valueId);
							isDirty = true;
						}
					}
					else {
						valueIds = new List<uint>();
						valueIds.Add(valueId);
						items.Add(keyId, valueIds);
						isDirty = true;
					}
				}
			}
			// Saves whenever save is true, whether or not anything changed.
			if (save) Save();

			return ret;
		}

		/// <summary>
		/// Returns true only when the pair existed; a key that loses its last value is removed.
		/// </summary>
		protected bool RemoveItem(uint keyId, uint valueId, bool save)
		{
			bool ret = false;
			lock (synchObject) {
				if (items.ContainsKey(keyId)) {
					if (items[keyId].Remove(valueId)) {
						if (items[keyId].Count == 0) items.Remove(keyId);
						ret = true;
						isDirty = true;
					}
				}
			}
			if (save) Save();

			return ret;
		}

		/// <summary>
		/// Returns the removed key's own list, which is no longer stored; an unknown key gives a
		/// new empty list.
		/// </summary>
		protected List<uint> RemoveKeyItem(uint keyId, bool save)
		{
			List<uint> valueIds = new List<uint>();
			lock (synchObject) {
				if (items.ContainsKey(keyId)) {
					valueIds = items[keyId];
					items.Remove(keyId);
					isDirty = true;
				}
			}
			if (save) Save();

			return valueIds;
		}

		protected void RemoveKeys(BasePkIdCfg[] keyCfgs, bool save)
		{
			lock (synchObject) {
				foreach (BasePkIdCfg keyCfg in keyCfgs) {
					if (items.Remove(keyCfg.Id)) isDirty = true;
				}
			}
			if (save) Save();
		}

		/// <summary>
		/// The keys are materialized with ToList before any edit, so the loop does not enumerate
		/// lists it is changing.
		/// </summary>
		protected List<uint> RemoveValueItem(uint valueId, bool save)
		{
			List<uint> keyIds;
			lock (synchObject) {
				List<uint> rms = null;
				keyIds = (from i in items from n in i.Value where n == valueId select i.Key).ToList();
				foreach (uint keyId in keyIds) {
					List<uint> valueIds = items[keyId];
					valueIds.Remove(valueId);
					if (valueIds.Count == 0) {
						if (rms == null) rms = new List<uint>();
						rms.Add(keyId);
					}
					isDirty = true;
				}
				if (rms != null) {
					foreach (uint keyId in rms) items.Remove(keyId);
				}
			}
			if (save) Save();

			return keyIds;
		}

		/// <summary>
		/// Returns, for each affected key, the listed values it actually lost; with {1:[5,6],2:[6]}
		/// and [6,9], the result is {1:[6],2:[6]} and key 2 is dropped.
		/// </summary>
		protected Dictionary<uint, List<uint>> RemoveValueItems(List<uint> valueList, bool save)
		{
			Dictionary<uint, List<uint>> returnItems = new Dictionary<uint, List<uint>>();
			lock (synchObject) {
				List<uint> rms = null;
				// A key that holds several of the listed values appears only once in this list.
				List<uint> items2Remove = (from i in items from n in i.Value where valueList.Contains(n) select i.Key).Distinct().ToList();
				foreach (uint keyId in items2Remove) {
					List<uint> returnValueIds = new List<uint>();
					returnItems.Add(keyId, returnValueIds);

					List<uint> valueIds = items[keyId];
					foreach (uint valueId in valueList) {
						if (valueIds.Remove(valueId)) {
							returnValueIds.Add(valueId);
							if (valueIds.Count == 0) {
								if (rms == null) rms = new List<uint>();
								rms.Add(keyId);
							}
							isDirty = true;
						}
					}
				}
				if (rms != null) {
					foreach (uint keyId in rms) items.Remove(keyId);
				}
			}
			if (save) Save();
			return returnItems;
		}

		protected Dictionary<uint, List<uint>> RemoveValues(BasePkIdCfg[] valueCfgs, bool save)
		{
			List<uint> valueIds = new List<uint>();
			foreach (BasePkIdCfg valueCfg in valueCfgs) valueIds.Add(valueCfg.Id);
			return RemoveValueItems(valueIds, save);
		}

		/// <summary>
		/// Reads an int32 key count, then for each key a uint32 id, an int32 value count and that
		/// many uint32 ids. Keys without values are skipped; a repeated key id makes Dictionary.Add
		/// throw.
		/// </summary>
		protected override void SerializeIn(BinaryReader br)
		{
			lock (synchObject) {
				items.Clear();
				int count = br.ReadInt32(); for (int i = 0; i < count; i++) {
					uint keyId = br.ReadUInt32();
					int count2 = br.ReadInt32();
					if (count2 > 0) {
						List<uint> valueIds = new List<uint>();
						for (int i2 = 0; i2 < count2; i2++) valueIds.Add(br.ReadUInt32());
						this.items.Add(keyId, valueIds);
					}
				}
			}
		}

		protected override void SerializeOut(BinaryWriter bw)
		{
			lock (synchObject) {
				bw.Write(this.items.Keys.Count);
				foreach (KeyValuePair<uint, List<uint>> element in this.items) {
					bw.Write(element.Key);
					bw.Write(element.Value.Count);
					foreach (uint valueId in element.Value) bw.Write(valueId);
				}

				// The flag is cleared under the same lock as the write, so no edit can land
				// between writing and clearing.
				isDirty = false;
			}
		}
	}
}
