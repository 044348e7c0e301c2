/*
 * Keeps a set of log entries of item type T plus a flag for ignoring not-found errors. Its add,
 * look-up, remove and clear operations mark the model dirty when they change something. Subclasses
 * supply the three CreateItemModel factories, which the copy constructor and SerializeIn use to
 * build entries, so every entry is of the subclass's chosen type. The getters return new sorted
 * arrays, so callers can't reorder or change the stored list through them. IsDirty combines the
 * model's own flag with each entry's flag, and clearing it clears them all.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ServerManagerLibrary
{
    [Serializable]
    public abstract class EventLogBaseModel<T>
        : BaseModel, IEventLogBaseModel
        where T : EventLogBaseItemModel
    {
        private const byte VERSION_0 = 0;

        /// <summary>
        /// Kept in insertion order; only the public getters sort by name, while Equals and
        /// SerializeOut use this stored order.
        /// </summary>
        private readonly List<T> itemModels = new List<T>();
        
        private bool ignoreLogNotFoundErrors;

        #region Constructors

        public EventLogBaseModel()
            : base()
        { }

        public EventLogBaseModel(BinaryReader br)
            : base(br)
        { }

        public EventLogBaseModel(EventLogBaseModel<T> model)
            : base()
        {
            foreach (T m in model.itemModels)
            {
                // Each entry goes through the subclass's copying factory instead of being added as
                // the same reference.
                itemModels.Add(CreateItemModel(m));
            }
            ignoreLogNotFoundErrors = model.ignoreLogNotFoundErrors;
        }

        #endregion Constructors

        #region Abstract Methods

        protected abstract T CreateItemModel(string name, bool isApplicationLog);
        protected abstract T CreateItemModel(BinaryReader br);
        protected abstract T CreateItemModel(T model);

        #endregion Abstract Methods

        #region Methods

        public override string GenerateNameFromValues()
        {
            // Example: entries "System" and "Application" give "(Application, System)"; with no
            // entries the loop never runs and the result is an empty string.
            List<T> models = itemModels.OrderBy(x => x.Name).ToList();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < models.Count; i++)
            {
                if (i == 0)
                    sb.Append("(");
                else
                    sb.Append(", ");
                sb.Append(models[i].Name);
                if (i + 1 == models.Count)
                    sb.Append(")");
            }
            return sb.ToString();
        }

        public bool IgnoreNotFoundErrors
        {
            get { return ignoreLogNotFoundErrors; }
            set
            {
                if (ignoreLogNotFoundErrors != value)
                {
                    ignoreLogNotFoundErrors = value;
                    isDirty = true;
                }
            }
        }

        public void AddLog(string name, bool isApplicationLog)
        {
            AddLogEx(name, isApplicationLog);
        }

        /// <summary>
        /// Returns the new entry, or null when a log with that name is already held, compared
        /// without case, so "system" is refused if "System" exists, whatever the flag.
        /// </summary>
        public T AddLogEx(string name, bool isApplicationLog)
        {
            if (ContainsLog(name) == false)
            {
                T model = CreateItemModel(name, isApplicationLog);
                itemModels.Add(model);
                isDirty = true;
                return model;
            }

            return null;
        }

        public bool ContainsLog(string name)
        {
            foreach (T model in itemModels)
                if (string.Compare(model.Name, name, true) == 0)
                    return true;
            return false;
        }

        /// <summary>
        /// With a flag given, both name and flag must match; with null only the name counts. Names
        /// are compared here with case, unlike ContainsLog.
        /// </summary>
        public T GetLog(string name, bool? isApplicationLog = null)
        {
            foreach (T model in itemModels)
            {
                if (isApplicationLog != null)
                {
                    if (model.IsApplicationLog == isApplicationLog
                        && model.Name == name)
                        return model;
                }
                else
                {
                    if (model.Name == name)
                        return model;
                }
            }
            return null;
        }

        public bool RemoveLog(string name, bool isApplicationLog)
        {
            foreach (T model in itemModels)
            {
                if (model.IsApplicationLog == isApplicationLog
                    && model.Name == name)
                {
                    // Returning at once after Remove matters: continuing the foreach over the
                    // changed list would throw.
                    itemModels.Remove(model);
                    isDirty = true;
                    return true;
                }
            }
            return false;
        }

        public void Clear()
        {
            if (itemModels.Count > 0)
            {
                itemModels.Clear();
                isDirty = true;
            }
        }

        #endregion Methods

        #region Properties/Indexers

        public EventLogBaseItemModel[] BaseItemModels
        {
            get
            {
                EventLogBaseItemModel[] models = itemModels.OrderBy(i => i.Name).ToArray();
                return models;
            }
        }

        public T[] ItemModels
        {
            get
            {
                T[] models = itemModels.OrderBy(i => i.Name).ToArray();
                return models;
            }
        }

        public T[] EventLogItemModels
        {
            get
            {
                // Entries whose IsApplicationLog is false, sorted by name;
                // ApplicationLogItemModels below returns the others.
                T[] models = itemModels.Where(i => i.IsApplicationLog == false).OrderBy(i => i.Name).ToArray();
                return models;
            }
        }

        public T[] ApplicationLogItemModels
        {
            get
            {
                T[] models = itemModels.Where(i => i.IsApplicationLog == true).OrderBy(i => i.Name).ToArray();
                return models;
            }
        }

        public string Logs
        {
            get
            {
                // string.Join calls each entry's ToString, which yields its Name, so two entries
                // give for example "Application, System".
                string logs = string.Join(", ", itemModels.OrderBy(i => i.Name));
                return logs;
            }
        }

        public override bool IsDirty
        {
            get
            {
                if (isDirty)
                    return true;

                foreach (T model in itemModels)
                    if (model.IsDirty)
                        return true;

                return false;
            }
            set
            {
                // Only clearing spreads to the entries; setting true marks just this model.
                if (value == false)
                {
                    foreach (T model in itemModels)
                    {
                        model.IsDirty = false;
                    }
                }
                base.IsDirty = value;
            }
        }

        #endregion Properties/Indexers

        #region Serialization Methods

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // The entry count is a 16-bit value, matching the ushort cast in SerializeOut; each
            // entry is then read through the subclass factory.
            UInt16 cnt = br.ReadUInt16();
            for (ushort i = 0; i < cnt; ++i)
            {
                itemModels.Add(CreateItemModel(br));
            }

            // The flag comes after the entries, in the same order SerializeOut writes it.
            ignoreLogNotFoundErrors = br.ReadBoolean();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            bw.Write((ushort)itemModels.Count);
            foreach (T model in itemModels)
            {
                model.SerializeOut(bw);
            }

            bw.Write(ignoreLogNotFoundErrors);
        }

        #endregion Serialization Methods

        #region Override Methods

        public override string this[string columnName]
        {
            get
            {
                // Validation hook: the ItemModels column reports an error while no log is held;
                // every other column, and a non-empty list, gives null.
                if ((columnName == "ItemModels")
                    && (itemModels.Count == 0))
                {
                    return Resources.VALIDATION_ERROR_LOG;
                }
                else
                {
                    return null;
                }
            }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            EventLogBaseModel<T> model = obj as EventLogBaseModel<T>;
            if (model == null)
                return false;

            if (ignoreLogNotFoundErrors != model.ignoreLogNotFoundErrors)
                return false;

            if (itemModels.Count != model.itemModels.Count)
                return false;

            // Entries are compared position by position in stored order, so the same logs added in
            // a different order count as unequal.
            for (int ix = 0; ix < itemModels.Count; ++ix)
            {
                if (!itemModels[ix].Equals(model.itemModels[ix]))
                    return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Override Methods
    }
}
