/*
 * Holds one rule that ties a filter to a list of action ids, with frequency and suppression
 * thresholds, an optional proximity filter, a trigger level and settings for surrounding entries,
 * and reads and writes it as a versioned binary record. Property setters mark the model dirty only
 * when the value actually changes, and IsDirty also reports changes in the action id list and in
 * both threshold models. SerializeIn accepts stream versions 0 to 4, but SerializeOut always
 * writes version 4, so the field order in the two methods must stay in step. Equals and
 * GetHashCode cover every field this class writes, and the two Replace methods remap stored ids
 * after filters or actions get new ids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ServerManagerLibrary {
	[Serializable]
	public class FilterActionModel: BaseModel {
		/// <summary>
		/// Stream format versions: SerializeOut writes VERSION_4, and SerializeIn branches on the
		/// lower ones to read older layouts.
		/// </summary>
		private const byte VERSION_0= 0;
		private const byte VERSION_1= 1;
		private const byte VERSION_2= 2;
		private const byte VERSION_3= 3;
		private const byte VERSION_4= 4;

		private string name;
		private Nullable<uint> filterId;
		/// <summary>
		/// Ids of the actions this rule runs; IsActionsValid requires at least one.
		/// </summary>
		private FkIdsModel actionIdsModel;
		private int sortValue;
		private Nullable<uint> proximityFilterId;
		private TriggerLevelTypes triggerLevel;
		private bool includePreviousEntries;
		private ushort previousEntryCount;
		private bool includeFollowingEntries;
		private ushort followingEntryCount;
		private string columnKey;

		/// <summary>
		/// Defaults for a new rule: both thresholds start disabled, the frequency threshold uses
		/// GreaterThanOrEqualTo with FrequencyValue 3 and Value 5 minutes, suppression uses 1 and 1
		/// minute, one previous and one following entry, and trigger level warning.
		/// </summary>
		public FilterActionModel() {
			this.name = String.Empty;
			this.columnKey = String.Empty;

			this.FrequencyThresholdModel= new TimeSpanThresholdModel() { Enabled= false, OperandType= OperandTypes.GreaterThanOrEqualTo, FrequencyValue= 3, Value= 5, Units= TimeSpanUnitTypes.Minutes };
			this.SuppressionThresholdModel= new TimeSpanThresholdModel() { Enabled= false, FrequencyValue= 1, Value= 1, Units= TimeSpanUnitTypes.Minutes };

			this.previousEntryCount= 1;
			this.followingEntryCount= 1;
			this.triggerLevel= TriggerLevelTypes.warning;

			this.actionIdsModel= new FkIdsModel();
		}

		/// <summary>
		/// Chains to the parameterless constructor so the defaults are in place before the filter
		/// id is set.
		/// </summary>
		public FilterActionModel(uint filterId): this() {
			this.filterId= filterId;
		}

		/// <summary>
		/// Does not run the parameterless constructor, so name, columnKey, the action list and the
		/// thresholds get no defaults here.
		/// </summary>
		public FilterActionModel(BinaryReader br): base(br) {}

		/// <summary>
		/// Also skips the defaults, so actionIdsModel is still null when Copy runs, and Copy takes
		/// its branch that builds a new FkIdsModel.
		/// </summary>
		public FilterActionModel(FilterActionModel model) {
			this.Copy(model);
		}

		public TimeSpanThresholdModel FrequencyThresholdModel {
			get;
			set;
		}

		public TimeSpanThresholdModel SuppressionThresholdModel {
			get;
			set;
		}

		/// <summary>
		/// Copies every field, including the dirty flag, when the source is a FilterActionModel;
		/// for any other BaseModel only the base copy runs. The thresholds get new
		/// TimeSpanThresholdModel instances built from the source's models.
		/// </summary>
		public override void Copy(BaseModel baseModel) {
			base.Copy(baseModel);

			FilterActionModel webhookModel= baseModel as FilterActionModel;
			if(webhookModel != null) {
				this.isDirty= webhookModel.isDirty;

				this.name= webhookModel.name;
				this.filterId= webhookModel.FilterId;

				// Null only on the copy-constructor path; otherwise the existing list object is
				// kept and refilled, so code holding a reference to it sees the new ids.
				if(this.actionIdsModel == null) {
					this.actionIdsModel= new FkIdsModel(webhookModel.actionIdsModel);
				} else {
					this.actionIdsModel.Clear();
					foreach(uint id in webhookModel.actionIdsModel.Ids) {
						this.actionIdsModel.AddId(id);
					}
				}

				this.sortValue= webhookModel.sortValue;

				this.FrequencyThresholdModel= new TimeSpanThresholdModel(webhookModel.FrequencyThresholdModel);

				this.proximityFilterId = webhookModel.ProximityFilterId;

				this.SuppressionThresholdModel = new TimeSpanThresholdModel(webhookModel.SuppressionThresholdModel);

				this.triggerLevel = webhookModel.triggerLevel;
				this.includePreviousEntries= webhookModel.includePreviousEntries;
				this.previousEntryCount= webhookModel.previousEntryCount;
				this.includeFollowingEntries= webhookModel.includeFollowingEntries;
				this.followingEntryCount= webhookModel.followingEntryCount;

				this.columnKey= webhookModel.columnKey;
			}
		}

		/// <summary>
		/// Each setter in this class follows the same rule: assigning an equal value leaves isDirty
		/// untouched.
		/// </summary>
		public string Name {
			get { return this.name; }
			set { if(this.name != value) { this.name= value; this.isDirty= true; } }
		}

		public Nullable<uint> FilterId {
			get { return this.filterId; }
			set { if(this.filterId != value) { this.filterId= value; this.isDirty= true; } }
		}

		public Nullable<uint> ProximityFilterId {
			get { return this.proximityFilterId; }
			set { if(this.proximityFilterId != value) { this.proximityFilterId= value; this.isDirty= true; } }
		}

		public FkIdsModel ActionIdsModel {
			get { return this.actionIdsModel; }
			set { if(this.actionIdsModel != value) { this.actionIdsModel= value; this.isDirty= true; } }
		}

		public int SortValue {
			get { return this.sortValue; }
			set { if(this.sortValue != value) { this.sortValue= value; this.isDirty= true; } }
		}

		public TriggerLevelTypes TriggerLevel {
			get { return this.triggerLevel; }
			set { if(this.triggerLevel != value) { this.triggerLevel= value; this.isDirty= true; } }
		}

		public bool IncludePreviousEntries {
			get { return this.includePreviousEntries; }
			set { if(this.includePreviousEntries != value) { this.includePreviousEntries= value; this.isDirty= true; } }
		}

		public ushort PreviousEntryCount {
			get { return this.previousEntryCount; }
			set { if(this.previousEntryCount != value) { this.previousEntryCount= value; this.isDirty= true; } }
		}

		public bool IncludeFollowingEntries {
			get { return this.includeFollowingEntries; }
			set { if(this.includeFollowingEntries != value) { this.includeFollowingEntries= value; this.isDirty= true; } }
		}

		public ushort FollowingEntryCount {
			get { return this.followingEntryCount; }
			set { if(this.followingEntryCount != value) { this.followingEntryCount= value; this.isDirty= true; } }
		}

		public string ColumnKey {
			get { return this.columnKey; }
			set { if(this.columnKey != value) { this.columnKey= value; this.isDirty= true; } }
		}

		/// <summary>
		/// True when this model or any of its three child models has changed.
		/// </summary>
		public override bool IsDirty {
			get {
				if(this.isDirty) {
					return true;
				}

				if(this.actionIdsModel.IsDirty) {
					return true;
				}

				if(this.FrequencyThresholdModel.IsDirty) {
					return true;
				}

				if(this.SuppressionThresholdModel.IsDirty) {
					return true;
				}

				return this.isDirty;
			}

			// Clearing also resets the children, so a saved rule reports clean; setting true
			// leaves the children as they are.
			set {
				base.IsDirty= value;

				if(!value) {
					this.actionIdsModel.IsDirty= false;
					this.FrequencyThresholdModel.IsDirty= false;
					this.SuppressionThresholdModel.IsDirty= false;
				}
			}
		}

		#region Serialization

		/// <summary>
		/// Reads fields in the order SerializeOut writes them, skipping fields older versions lack:
		/// name is present only from version 2, and columnKey only from version 3. A version above
		/// 4 throws VersionException before any other field is read.
		/// </summary>
		public override void SerializeIn(BinaryReader br) {
			base.SerializeIn(br);

			int version= br.ReadByte();
			if(version < VERSION_0 || version > VERSION_4) {
				throw new VersionException(this, version);
			}

			// For versions 0 and 1 no name is read, and the field keeps whatever it already held.
			if(version > VERSION_1) {
				this.name= br.ReadString();
			}

			this.filterId= br.ReadNullableUInt32();

			this.actionIdsModel= new FkIdsModel(br);
			this.sortValue= br.ReadInt32();

			// Version 4 layout: frequency threshold, then proximity filter id, then suppression
			// threshold.
			if(version > VERSION_3) {
				this.FrequencyThresholdModel= new TimeSpanThresholdModel(br);
				this.proximityFilterId= br.ReadNullableUInt32();
				this.SuppressionThresholdModel= new TimeSpanThresholdModel(br);
			} else if(version > VERSION_0) {
				this.FrequencyThresholdModel= new TimeSpanThresholdModel(br);
				TimeSpanThresholdModel temp= new TimeSpanThresholdModel(br);
				this.proximityFilterId= br.ReadNullableUInt32();
				if(this.proximityFilterId.HasValue) {
					this.FrequencyThresholdModel.Copy(temp);
				}
				this.SuppressionThresholdModel= new TimeSpanThresholdModel(br);
			} else {
				this.FrequencyThresholdModel= new TimeSpanThresholdModel() {
					Enabled= br.ReadBoolean(),
					OperandType= (OperandTypes)br.ReadByte(),
					FrequencyValue= br.ReadUInt32(),
					Value= br.ReadUInt32(),
					Units= ((ThrottlePeriodTypes)br.ReadByte()).Convert()
				};
				this.SuppressionThresholdModel = new TimeSpanThresholdModel() {
					Enabled = br.ReadBoolean(),
					FrequencyValue = br.ReadUInt32(),
					Value = br.ReadUInt32(),
					Units = ((ThrottlePeriodTypes)br.ReadByte()).Convert()
				};
			}

			// Streams older than version 3 leave columnKey unchanged.
			if(version > VERSION_2) {
				this.columnKey= br.ReadString();
			}

			this.triggerLevel= (TriggerLevelTypes)br.ReadByte();

			this.includePreviousEntries= br.ReadBoolean();
			this.previousEntryCount= br.ReadUInt16();
			this.includeFollowingEntries= br.ReadBoolean();
			this.followingEntryCount= br.ReadUInt16();
		}

		/// <summary>
		/// Always writes the newest layout, so reading an old record and saving it again upgrades
		/// it to version 4.
		/// </summary>
		public override void SerializeOut(BinaryWriter bw) {
			base.SerializeOut(bw);

			bw.Write(VERSION_4);

			bw.WriteString(this.name);

			bw.Write(this.filterId);

			this.actionIdsModel.SerializeOut(bw);
			bw.Write(this.sortValue);

			this.FrequencyThresholdModel.SerializeOut(bw);

			bw.Write(this.proximityFilterId);

			this.SuppressionThresholdModel.SerializeOut(bw);

			bw.WriteString(this.columnKey);

			bw.Write((byte)this.triggerLevel);

			bw.Write(this.includePreviousEntries);
			bw.Write(this.previousEntryCount);
			bw.Write(this.includeFollowingEntries);
			bw.Write(this.followingEntryCount);
		}
		
		#endregion Serialization

		#region FormValidation Interface
		/// <summary>
		/// Column validation hook: returns an error text for the named property, or null when it is
		/// valid; only ActionIdsModel is checked.
		/// </summary>
		public override string this[string columnName] {
			get {
				switch(columnName) {
					case "ActionIdsModel":
						return this.ValidateActions();
					default:
						return null;
				}
			}
		}

		public string ValidateActions() {
			if(!this.IsActionsValid()) {
				return Resources.VALIDATION_ERROR_ACTIONS;
			}

			return null;
		}

		/// <summary>
		/// A rule needs at least one action id.
		/// </summary>
		public bool IsActionsValid() {
			return this.actionIdsModel.Ids.Count > 0;
		}
		#endregion

		public override bool Equals(object obj) {
			if(obj == this) {
				return true;
			}

			FilterActionModel model= obj as FilterActionModel;
			if(model == null) {
				return false;
			}

			if(model.name != this.name) {
				return false;
			}

			// Treats null and 0 as the same "no filter". A lifted comparison such as null > 0 is
			// false, so null falls into the later branches. With null on one side and 0 on the
			// other, none of the branches returns false, and the ids match. A positive id matches
			// only the same positive id.
			if(model.filterId > 0 && this.filterId > 0) {
				if(model.filterId != this.filterId) {
					return false;
				}
			} else if((!model.filterId.HasValue || model.filterId == 0) && this.filterId > 0) {
				return false;
			} else if(model.filterId > 0) {
				if(!this.filterId.HasValue || this.filterId == 0) {
					return false;
				}
			}

			if(!this.actionIdsModel.Equals(model.actionIdsModel)) {
				return false;
			}

			if(model.sortValue != this.sortValue) {
				return false;
			}

			if(!model.FrequencyThresholdModel.Equals(this.FrequencyThresholdModel)) {
				return false;
			}

			// Unlike filterId, proximity ids are compared directly, so null and 0 count as
			// different.
			if(model.proximityFilterId != this.proximityFilterId) {
				return false;
			}

			if(!model.SuppressionThresholdModel.Equals(this.SuppressionThresholdModel)) {
				return false;
			}

			if(model.columnKey != this.columnKey) {
				return false;
			}

			if(model.triggerLevel != this.triggerLevel) {
				return false;
			}

			if(this.includePreviousEntries != model.IncludePreviousEntries) {
				return false;
			}

			if(this.previousEntryCount != model.PreviousEntryCount) {
				return false;
			}

			if(this.includeFollowingEntries != model.IncludeFollowingEntries) {
				return false;
			}

			if(this.followingEntryCount != model.FollowingEntryCount) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// XOR of the compared fields; filterId goes through GetValueOrDefault so that null and 0
		/// hash alike, in line with Equals.
		/// </summary>
		public override int GetHashCode() {
			return
				(this.name ?? String.Empty).GetHashCode() ^
				filterId.GetValueOrDefault().GetHashCode() ^
				this.actionIdsModel.GetHashCode() ^
				this.sortValue.GetHashCode() ^
				this.FrequencyThresholdModel.GetHashCode() ^
				this.proximityFilterId.GetHashCode() ^
				this.SuppressionThresholdModel.GetHashCode() ^
				(this.columnKey ?? String.Empty).GetHashCode() ^
				this.triggerLevel.GetHashCode() ^
				this.includePreviousEntries.GetHashCode() ^
				this.previousEntryCount.GetHashCode() ^
				this.includeFollowingEntries.GetHashCode() ^
				this.followingEntryCount.GetHashCode()
			;
		}

		/// <summary>
		/// Remaps the filter and proximity ids through a map from an old id to the new FilterModel.
		/// It assigns through the setters, so a changed id marks the rule dirty. Null or zero ids,
		/// and ids missing from the map, stay as they are.
		/// </summary>
		public void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps) {
			if(this.FilterId > 0 && kvps.ContainsKey(this.FilterId.Value)) {
				this.FilterId= kvps[this.FilterId.Value].Id;
			}

			if(this.ProximityFilterId > 0 && kvps.ContainsKey(this.ProximityFilterId.Value)) {
				this.ProximityFilterId = kvps[this.ProximityFilterId.Value].Id;
			}
		}

		/// <summary>
		/// Iterates over a snapshot array because the loop removes and adds ids in the same list.
		/// For example, ids {5, 7} with a map entry 5 → a model whose Id is 12 leave the list
		/// holding 7 and 12.
		/// </summary>
		public void ReplaceReferencedActionIds(Dictionary<uint, ActionModel> kvps) {
			foreach(uint id in this.ActionIdsModel.Ids.ToArray()) {
				if(id != 0 && kvps.ContainsKey(id)) {
					this.ActionIdsModel.RemoveId(id);
					this.ActionIdsModel.AddId(kvps[id].Id);
				}
			}
		}
	}
}
