using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Ipc.Client;

namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// Persistent one-to-many link table: each 64-bit key maps to a list of 64-bit values, with no
    /// duplicate value under one key and no key kept with an empty list.
    /// </summary>
    public abstract class BaseLinks64Dat : BaseDat
    {
        #region Private Constants

        private const byte VERSION_1 = 1;

        #endregion

        #region Private Fields

        /// <summary>
        /// Invariant kept by every mutator: a key is present only while its list holds at least one
        /// value, and a value appears at most once per key.
        /// </summary>
        private Dictionary<ulong, List<ulong>> items = new Dictionary<ulong, List<ulong>>();

        #endregion

        /// <summary>
        /// Constructs a new Link instance.
        /// </summary>
        /// <param name="dats">The dats instance for this collection.</param>
        protected BaseLinks64Dat(IpcClient ipcClient, Dats dats)
            : base(ipcClient, dats)
        {
        }

        /// <summary>
        /// Constructs a new Link file representation.
        /// </summary>
        /// <param name="dats">The dats instance for this collection.</param>
        /// <param name="fileName">The name of the file.</param>
        protected BaseLinks64Dat(Dats dats, string fileName)
            : base(dats, fileName)
        {
        }

        protected BaseLinks64Dat(BaseLinks64Dat baseLinksDat)
            : base(baseLinksDat.ipcClient, baseLinksDat.dats)
        {
            // Each value list is copied so that edits to the copy never change the lists of the
            // source instance.
            foreach (KeyValuePair<ulong, List<ulong>> item in baseLinksDat.items)
            {
                items.Add(item.Key, item.Value.ToList());
            }
        }

        #region Protected properties

        protected override byte Version
        {
            get
            {
                return VERSION_1;
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Returns true if link collection has unwritten changes.
        /// </summary>
        public override bool IsDirty
        {
            get { return isDirty; }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Adds an item. Value is helf in a list.
        /// </summary>
        /// <param name="keyId">The key identifier of the item.</param>
        /// <param name="valueId">The value identifier of the item.</param>
        /// <param name="save">True to save.</param>
        /// <returns>True if item added.</returns>
        protected bool AddItem(ulong keyId, ulong valueId, bool save)
        {
            bool retval = false;

            lock (synchObject)
            {
                List<ulong> values;

                if (items.ContainsKey(keyId))
                {
                    values = items[keyId];

                    if (values.Contains(valueId) == false)
                    {
                        values.Add(valueId);
                        isDirty = true;
                        retval = true;
                    }
                }
                else
                {
                    values = new List<ulong>();
                    values.Add(valueId);
                    items.Add(keyId, values);
                    isDirty = true;
                    retval = true;
                }
            }

            // isDirty is read outside the lock and may already be true from earlier unsaved edits,
            // so Save can run even when this call added nothing.
            if (isDirty && save)
            {
                Save();
            }

            return retval;
        }

        /// <summary>
        /// Returns the contains keys flag.
        /// </summary>
        /// <param name="valueId">The value Id.</param>
        /// <returns>True if key contains value.</returns>
        protected bool ContainsKeys(ulong valueId)
        {
            lock (synchObject)
            {
                // Scans every value list, so the cost grows with the total number of links rather
                // than the number of keys.
                return (from i in items
                        from n in i.Value
                        where n == valueId
                        select i.Key).Count() > 0;
            }
        }

        /// <summary>
        /// Returns a list of keys that contain the specified value.
        /// </summary>
        /// <param name="valueId">The value to find.</param>
        /// <returns>A list of key values that contain the specfied value.</returns>
        protected List<ulong> GetKeys(ulong valueId)
        {
            lock (synchObject)
            {
                // Each key appears at most once here because a value is never stored twice under
                // the same key.
                return (from i in items
                        from n in i.Value
                        where n == valueId
                        select i.Key).ToList();
            }
        }

        /// <summary>
        /// Gets the keys that contain the specified value configurations.
        /// </summary>
        /// <param name="valueCfgs">The value configurations></param>
        /// <returns>A list of keys that contain the values.</returns>
        protected List<ulong> GetKeys(BasePkIdCfg[] valueCfgs)
        {
            lock (synchObject)
            {
                List<ulong> keys = new List<ulong>();

                foreach (BasePkIdCfg valueCfg in valueCfgs)
                {
                    // A key holding several of the given values is collected once per match;
                    // Distinct below removes the repeats.
                    var keys1 = (from i in items
                                 from n in i.Value
                                 where n == valueCfg.Id
                                 select i.Key);
                    keys.AddRange(keys1);

                }

                return keys.Distinct().ToList();
            }
        }

        /// <summary>
        /// Returns a list of values for the specified key.
        /// </summary>
        /// <param name="keyId">The key.</param>
        /// <returns>The values for the specified key.</returns>
        protected List<ulong> GetValues(ulong keyId)
        {
            lock (synchObject)
            {
                if (items.ContainsKey(keyId))
                {
                    // Returns a copy, so callers can change the list without touching the stored
                    // links; an unknown key gives an empty list, never null.
                    return items[keyId].ToList();
                }
                else
                {
                    return new List<ulong>();
                }
            }
        }

        /// <summary>
        /// Gets the values for the specified key configurations.
        /// </summary>
        /// <param name="keyCfgs">The key configurations.</param>
        /// <returns>A list of values.</returns>
        protected List<ulong> GetValues(BasePkIdCfg[] keyCfgs)
        {
            lock (synchObject)
            {
                List<ulong> values = new List<ulong>();

                foreach (BasePkIdCfg keyCfg in keyCfgs)
                {
                    if (items.ContainsKey((ulong)keyCfg.Id))
                    {
                        values.AddRange(items[(ulong)keyCfg.Id]);
                    }
                }

                // Distinct keeps the first occurrence, so the order follows the keys given and
                // then each key's stored order.
                return values.Distinct().ToList();
            }
        }

        /// <summary>
        /// Returns true if the item has been assigned.
        /// </summary>
        /// <param name="keyId">The key.</param>
        /// <param name="valueId">The value.</param>
        /// <returns>True if the item has been linked.</returns>
        protected bool IsAssigned(ulong keyId, ulong valueId)
        {
            lock (synchObject)
            {
                if (items.ContainsKey(keyId))
                {
                    return items[keyId].Contains(valueId);
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Assigns the target as a value to every key that holds the source.
        /// </summary>
        /// <param name="targetKeyId">The target key.</param>
        /// <param name="sourceKeyId">The source key.</param>
        protected void CopyValues(ulong targetKeyId, ulong sourceKeyId, bool save)
        {
            // The source key is searched for as a value, so every key that links to sourceKeyId
            // also gets targetKeyId linked to it.
            AssignValueToKeys(GetKeys(sourceKeyId), targetKeyId, save);
        }

        /// <summary>
        /// Assigns a value to new keys.
        /// </summary>
        /// <param name="keyIds">The keys to assign the value to.</param>
        /// <param name="valueId">The value to assign.</param>
        /// <returns>True if successful.</returns>
        protected bool AssignValueToKeys(List<ulong> keyIds, ulong valueId, bool save)
        {
            lock (synchObject)
            {
                foreach (ulong keyId in keyIds)
                {
                    List<ulong> valueIds;

                    if (items.ContainsKey(keyId))
                    {
                        valueIds = items[keyId];

                        // Keys already holding the value are left unchanged, so repeating the call
                        // adds nothing.
                        if (!valueIds.Contains(valueId))
                        {
                            valueIds.Add(valueId);
                            isDirty = true;
                        }
                    }
                    else
                    {
                        valueIds = new List<ulong>();
                        valueIds.Add(valueId);
                        items.Add(keyId, valueIds);
                        isDirty = true;
                    }
                }
            }

            // The result reflects isDirty, which may already be true from earlier edits, so true
            // does not prove this call added a link.
            if (isDirty)
            {
                if (save)
                {
                    Save();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Deletes a value and assigns it to a new key(s).
        /// </summary>
        /// <param name="newKeyIds">The list of new key(s) to use.</param>
        /// <param name="valueId">The current value.</param>
        /// <param name="save">True to save.</param>
        protected List<ulong> ReplaceKeys(List<ulong> newKeyIds, ulong valueId, bool save)
        {
            List<ulong> retval = null;

            lock (synchObject)
            {
                // Computed before any removal: the keys that lose the value, leaving out keys that
                // are also in newKeyIds and so keep it.
                retval = (from i in items
                          from n in i.Value
                          where n == valueId && !newKeyIds.Contains(i.Key)
                          select i.Key).ToList();

                List<ulong> keyIds = null;

                foreach (KeyValuePair<ulong, List<ulong>> item in items)
                {
                    // Keys in newKeyIds are skipped, so the value stays where it already belongs
                    // and only other keys lose it.
                    if (!newKeyIds.Contains(item.Key) && item.Value.Remove(valueId))
                    {
                        // Emptied keys are collected and removed after the loop because removing
                        // from the dictionary while enumerating it would throw.
                        if (item.Value.Count == 0)
                        {
                            if (keyIds == null)
                            {
                                keyIds = new List<ulong>();
                            }

                            keyIds.Add(item.Key);
                        }

                        isDirty = true;
                    }
                }

                if (keyIds != null)
                {
                    foreach (ulong keyId in keyIds)
                    {
                        items.Remove(keyId);
                        isDirty = true;
                    }
                }

                foreach (ulong keyId in newKeyIds)
                {
                    List<ulong> valueIds;

                    if (items.ContainsKey(keyId))
                    {
                        valueIds = items[keyId];

                        if (!valueIds.Contains(valueId))
                        {
                            valueIds.Add(valueId);
                            isDirty = true;
                        }
                    }
                    else
                    {
                        valueIds = new List<ulong>();
                        valueIds.Add(valueId);
                        items.Add(keyId, valueIds);
                        isDirty = true;
                    }
                }
            }

            // Unlike AddItem, this saves whenever save is true, even if nothing changed.
            if (save)
            {
                Save();
            }

            return retval;
        }

        /// <summary>
        /// Removes an item from the link.
        /// </summary>
        /// <param name="keyId">The key of the item.</param>
        /// <param name="valueId">The value of the item.</param>
        /// <param name="save">True to save.</param>
        /// <returns>True if successful.</returns>
        protected bool RemoveItem(ulong keyId, ulong valueId, bool save)
        {
            bool retval = false;

            lock (synchObject)
            {
                if (items.ContainsKey(keyId) && items[keyId].Remove(valueId))
                {
                    // Drops the key once its last value goes, keeping the no-empty-list rule.
                    if (items[keyId].Count == 0)
                    {
                        items.Remove(keyId);
                    }

                    retval = true;
                    isDirty = true;
                }
            }

            if (save)
            {
                Save();
            }

            return retval;
        }

        /// <summary>
        /// Removes the items in the key.
        /// </summary>
        /// <param name="keyId">The key where the items are associated.</param>
        /// <param name="save">True to save.</param>
        /// <returns>The list of values that were removed</returns>
        protected List<ulong> RemoveKeyItem(ulong keyId, bool save)
        {
            List<ulong> retval = new List<ulong>();

            lock (synchObject)
            {
                if (items.ContainsKey(keyId))
                {
                    // The stored list itself is handed back, not a copy; it is no longer
                    // referenced by the table once the key is removed.
                    retval = items[keyId];
                    items.Remove(keyId);
                    isDirty = true;
                }
            }

            if (save)
            {
                Save();
            }

            return retval;
        }

        /// <summary>
        /// Deletes a collection of keys from the link.
        /// </summary>
        /// <param name="keyCfgs">The keys to delete.</param>
        /// <param name="save">True to save.</param>
        protected void RemoveKeys(BasePkIdCfg[] keyCfgs, bool save)
        {
            lock (synchObject)
            {
                foreach (BasePkIdCfg keyCfg in keyCfgs)
                {
                    // Dictionary.Remove returns false for a missing key, so absent keys are
                    // ignored and do not mark the table dirty.
                    if (items.Remove((ulong)keyCfg.Id))
                    {
                        isDirty = true;
                    }
                }
            }

            if (save)
            {
                Save();
            }
        }

        /// <summary>
        /// Removes a value from all keys
        /// </summary>
        /// <param name="valueId">The value to remove.</param>
        /// <param name="save">True to save.</param>
        /// <returns>The list of keys where the value was removed.</returns>
        protected List<ulong> RemoveValueItem(ulong valueId, bool save)
        {
            List<ulong> retval;

            lock (synchObject)
            {
                var keyIds = (from i in items
                              from n in i.Value
                              where n == valueId
                              select i.Key);

                List<ulong> emptyKeyIds = null;

                // Materialised first so the dictionary is not enumerated while its lists are
                // changed.
                retval = keyIds.ToList();

                foreach (ulong keyId in retval)
                {
                    List<ulong> values = items[keyId];
                    values.Remove(valueId);

                    if (values.Count == 0)
                    {
                        if (emptyKeyIds == null)
                        {
                            emptyKeyIds = new List<ulong>();
                        }

                        emptyKeyIds.Add(keyId);
                    }

                    isDirty = true;
                }

                if (emptyKeyIds != null)
                {
                    foreach (ulong emptyKeyId in emptyKeyIds)
                    {
                        items.Remove(emptyKeyId);
                    }
                }
            }

            if (save)
            {
                Save();
            }

            return retval;
        }

        /// <summary>
        /// Removes values from all keys
        /// </summary>
        /// <param name="valueList">The values to remove.</param>
        /// <param name="save">True to save.</param>
        /// <returns>The keys where values were removed, with the removed values.</returns>
        protected Dictionary<ulong, List<ulong>> RemoveValueItems(List<ulong> valueList, bool save)
        {
            var retval = new Dictionary<ulong, List<ulong>>();

            lock (synchObject)
            {
                var keysWithValues = (from i in items
                                      from n in i.Value
                                      where valueList.Contains(n)
                                      select i.Key);

                List<ulong> emptyKeyIds = null;

                // Distinct is needed because a key holding several of the values would otherwise
                // be processed more than once, and adding it twice to retval would throw.
                var keyWithValuesList = keysWithValues.Distinct().ToList();

                foreach (ulong keyId in keyWithValuesList)
                {
                    var removedValues = new List<ulong>();
                    retval.Add(keyId, removedValues);

                    List<ulong> values = items[keyId];

                    foreach (ulong value in valueList)
                    {
                        if (values.Remove(value))
                        {
                            removedValues.Add(value);

                            // The count can only reach zero once per key, so each emptied key is
                            // listed a single time.
                            if (values.Count == 0)
                            {
                                if (emptyKeyIds == null)
                                {
                                    emptyKeyIds = new List<ulong>();
                                }

                                emptyKeyIds.Add(keyId);
                            }

                            isDirty = true;
                        }
                    }
                }

                if (emptyKeyIds != null)
                {
                    foreach (ulong emptyKeyId in emptyKeyIds)
                    {
                        items.Remove(emptyKeyId);
                    }
                }
            }

            if (save)
            {
                Save();
            }

            return retval;
        }

        /// <summary>
        /// Removes values from all keys
        /// </summary>
        /// <param name="valueCfgs">The values to remove.</param>
        /// <param name="save">True to save.</param>
        /// <returns>The keys where values were removed, with the removed values.</returns>
        protected Dictionary<ulong, List<ulong>> RemoveValues(BasePkIdCfg[] valueCfgs, bool save)
        {
            var valueList = new List<ulong>();

            foreach (var valueCfg in valueCfgs)
            {
                // Each Id is cast to ulong, so these values must be stored in the same form for
                // the removal to match.
                valueList.Add((ulong)valueCfg.Id);
            }

            return RemoveValueItems(valueList, save);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Serialize in an instance of a link.
        /// </summary>
        /// <param name="br">Source of serialization data.</param>
        protected override void SerializeIn(BinaryReader br)
        {
            lock (synchObject)
            {
                items.Clear();

                // Layout: Int32 key count, then per key a UInt64 key, an Int32 value count and
                // that many UInt64 values, matching SerializeOut.
                int itemCount = br.ReadInt32();

                for (int itemIndex = 0; itemIndex < itemCount; ++itemIndex)
                {
                    ulong keyId = br.ReadUInt64();
                    int valueCount = br.ReadInt32();

                    // A key with a count of zero or less is not added, keeping the no-empty-list
                    // rule for data read from file.
                    if (valueCount > 0)
                    {
                        List<ulong> values = new List<ulong>();

                        for (int valueIndex = 0; valueIndex < valueCount; ++valueIndex)
                        {
                            values.Add(br.ReadUInt64());
                        }

                        items.Add(keyId, values);
                    }
                }
            }
        }

        /// <summary>
        /// Serialize out an instance of a link
        /// </summary>
        /// <param name="bw">Target of serialization data.</param>
        protected override void SerializeOut(BinaryWriter bw)
        {
            lock (synchObject)
            {
                bw.Write(items.Keys.Count);

                foreach (KeyValuePair<ulong, List<ulong>> kVP in items)
                {
                    bw.Write(kVP.Key);
                    bw.Write(kVP.Value.Count);

                    foreach (ulong value in kVP.Value)
                    {
                        bw.Write(value);
                    }
                }

                // Clearing isDirty here marks the in-memory table as matching what was just
                // written.
                isDirty = false;
            }
        }

        #endregion
    }
}
