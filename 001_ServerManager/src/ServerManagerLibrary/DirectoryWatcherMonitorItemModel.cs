/*
 * Holds the per-directory settings of a directory watcher monitor: which file system change kinds
 * to watch, a trigger level and a set-state flag. The four Watch* booleans are views over the
 * single WatcherChangeTypes flag value. Every setter marks isDirty so the owning template can tell
 * the item changed. SerializeIn and SerializeOut must stay in step: after the base fields come a
 * version byte, the set-state flag, the trigger level as one byte and the change mask as one byte.
 */
using System;
using System.IO;

namespace ServerManagerLibrary {
	[Serializable]
	public class DirectoryWatcherMonitorItemModel : DirectoryItemModel {
		/// <summary>
		/// The only version SerializeIn accepts and the one SerializeOut writes; any other byte
		/// makes reading throw VersionException.
		/// </summary>
		private const byte VERSION_0 = 0;

		private bool setState;
		private TriggerLevelTypes triggerLevelType;

		public WatcherChangeTypes WatcherChangeTypes { get; set; }

		public DirectoryWatcherMonitorItemModel(string name)
			: base(name) {
			// New items watch every change kind: Created, Deleted, Changed and Renamed together,
			// value 15.
			WatcherChangeTypes = WatcherChangeTypes.All;
		}
		public DirectoryWatcherMonitorItemModel(BinaryReader br)
			: base(br) {
		}
		public DirectoryWatcherMonitorItemModel(DirectoryWatcherMonitorItemModel model)
			: base(model) {
		}

		public override void Copy(BaseModel baseModel) {
			base.Copy(baseModel);

			DirectoryWatcherMonitorItemModel model = baseModel as DirectoryWatcherMonitorItemModel;
			if (model != null) {
				setState = model.setState;
				triggerLevelType = model.triggerLevelType;
				WatcherChangeTypes = model.WatcherChangeTypes;
			}
		}

		public Boolean SetState {
			get { return setState; }
			set {
				if (setState != value) {
					setState = value;
					isDirty = true;
				}
			}
		}
		public TriggerLevelTypes TriggerLevelType {
			get { return triggerLevelType; }
			set {
				if (triggerLevelType != value) {
					triggerLevelType = value;
					isDirty = true;
				}
			}
		}

		/// <summary>
		/// Toggles the Changed bit inside WatcherChangeTypes; for example clearing it from All (15)
		/// leaves 11. isDirty is set on every assignment, even when the bit already matched.
		/// </summary>
		public Boolean WatchChange {
			get { return WatcherChangeTypes.HasFlag(WatcherChangeTypes.Changed); }
			set {
				if (value) {
					WatcherChangeTypes |= WatcherChangeTypes.Changed;
				}
				else {
					WatcherChangeTypes &= ~WatcherChangeTypes.Changed;
				}
				isDirty = true;
			}
		}
		public Boolean WatchCreated {
			get { return WatcherChangeTypes.HasFlag(WatcherChangeTypes.Created); }
			set {
				if (value) {
					WatcherChangeTypes |= WatcherChangeTypes.Created;
				}
				else {
					WatcherChangeTypes &= ~WatcherChangeTypes.Created;
				}
				isDirty = true;
			}
		}
		public Boolean WatchDeleted {
			get { return WatcherChangeTypes.HasFlag(WatcherChangeTypes.Deleted); }
			set {
				if (value) {
					WatcherChangeTypes |= WatcherChangeTypes.Deleted;
				}
				else {
					WatcherChangeTypes &= ~WatcherChangeTypes.Deleted;
				}
				isDirty = true;
			}
		}
		public Boolean WatchRenamed {
			get { return WatcherChangeTypes.HasFlag(WatcherChangeTypes.Renamed); }
			set {
				if (value) {
					WatcherChangeTypes |= WatcherChangeTypes.Renamed;
				}
				else {
					WatcherChangeTypes &= ~WatcherChangeTypes.Renamed;
				}
				isDirty = true;
			}
		}

		public override void SerializeIn(BinaryReader br) {
			base.SerializeIn(br);

			byte VERSION = br.ReadByte();
			if (VERSION < VERSION_0 || VERSION_0 < VERSION) {
				throw new VersionException(this, VERSION);
			}

			// Read order mirrors SerializeOut exactly; reordering either side shifts every later
			// field.
			setState = br.ReadBoolean();
			triggerLevelType = (TriggerLevelTypes)br.ReadByte();
			// The change mask fits in one byte because the WatcherChangeTypes flags sum to 15.
			WatcherChangeTypes = (WatcherChangeTypes)br.ReadByte();
		}

		public override void SerializeOut(BinaryWriter bw) {
			base.SerializeOut(bw);

			bw.Write(VERSION_0);
			bw.Write(setState);
			bw.Write((byte)triggerLevelType);
			bw.Write((byte)WatcherChangeTypes);
		}

		public override bool Equals(object obj) {
			if (!base.Equals(obj)) {
				return false;
			}

			DirectoryWatcherMonitorItemModel model = obj as DirectoryWatcherMonitorItemModel;
			if (model == null) {
				return false;
			}
			if (setState != model.setState) {
				return false;
			}
			if (triggerLevelType != model.triggerLevelType) {
				return false;
			}
			if (WatcherChangeTypes != model.WatcherChangeTypes) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// The hash comes from the base only, so items that differ just in the watcher fields share
		/// a hash while Equals still tells them apart.
		/// </summary>
		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}
}
