/*
 * Holds the settings for a SQL Server maintenance task as a template type model: which data
 * provider to act on, whether to shrink and/or back up, and the options for each. Values come from
 * one of the constructors: fresh defaults, a copy of another model through Copy, or a binary
 * stream read by SerializeIn. SerializeOut writes the same fields in the same order behind a
 * version byte. Every property setter raises the shared isDirty flag only when the value actually
 * changes. GenerateNameFromValues builds a display name from the shrink/backup flags and, in the
 * console, from the provider's database, while the string indexer reports per-property validation
 * errors.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.IO;

#endregion

namespace ServerManagerLibrary {
	[Serializable]
	public class SqlServerTaskModel : BaseTemplateTypeModel {
		#region Fields

		/// <summary>
		/// Version byte written ahead of this class's fields; SerializeIn accepts only this value,
		/// so changing the field layout needs a new constant and a matching case to keep streams
		/// already written with this one readable.
		/// </summary>
		private const byte VERSION_0 = 0;

		/// <summary>
		/// Identifies the data provider to act on; 0 means none chosen and fails validation, and
		/// only values above 0 lead to the provider lookup in GenerateNameFromValues.
		/// </summary>
		private uint dataProviderId;

		/// <summary>
		/// Shrink and backup are independent flags, so both, either or neither may be set; the
		/// naming logic and the backup validations branch on them.
		/// </summary>
		private bool shrink;
		private bool backup;

		private ShrinkTypes shrinkType;
		private bool shrinkReorganize;
		private bool shrinkDataFile;
		private bool shrinkLogFile;
		private ShrinkActionTypes shrinkActionType;
		private uint shrinkMaxFree;

		private BackupTypes backupType;
		private bool copyOnly;

		private string fileName;

		private BackupOverwriteMediaTypes overwriteMediaType;
		private BackupExistingTypes backupExistingType;
		private bool checkMediaSetName;

		private string mediaSetName;
		private string newMediaSetName;
		private string newMediaSetDescription;

		private bool verify;
		private bool checksum;
		private bool ignoreErrors;

		private string backupSetName;
		private string backupSetDescription;
		/// <summary>
		/// Held and serialized as an unsigned 16-bit value, so it ranges from 0 to 65535.
		/// </summary>
		private ushort expireDays;

		private BackupCompressionTypes compressionType;

		#endregion
		#region Properties

		public override TemplateTypes Type { get { return TemplateTypes.SqlServerTask; } }
		public override TemplateSubTypes SubType { get { return TemplateSubTypes.SqlServerTask; } }

		public override ResultTypes ResultType { get { return ResultTypes.Monitor; } }
		public override String DisplayParentType => DisplayType;
		public override String DisplayType { get { return Resources.TEMPLATE_SQL_SERVER_TASK; } }
		public override String Description { get { return Resources.TEMPLATE_SQL_SERVER_TASK_DESC; } }

		public override Boolean SupportsScan { get { return true; } }
		public override Boolean SupportsRealTime { get { return false; } }
		public override Boolean SupportsReportExecution { get { return false; } }
		public override Boolean SupportsErrorRate { get { return false; } }

		public override Boolean SupportsWarningTrigger { get { return false; } }
		public override Boolean SupportsCriticalTrigger { get { return false; } }

		public override Boolean SupportsTest { get { return true; } }
		public override Boolean AutoSelectLocalHost { get { return true; } }
		public override Boolean UsesManagementScope { get { return false; } }

		/// <summary>
		/// The parameterless constructor and the stream constructor skip SetDefaultValues, so their
		/// string fields stay null until assigned or read; only the parent-only constructor applies
		/// defaults.
		/// </summary>
		public SqlServerTaskModel() { }
		public SqlServerTaskModel(TemplateModel parent) : base(parent) {
			SetDefaultValues();
		}
		public SqlServerTaskModel(TemplateModel parent, BinaryReader br) : base(parent, br) { }
		/// <summary>
		/// The base constructor receives the source too, and Copy then overwrites every field of
		/// this class from it.
		/// </summary>
		public SqlServerTaskModel(TemplateModel parent, SqlServerTaskModel model) : base(parent, model) {
			Copy(model);
		}

		/// <summary>
		/// Base state is copied first; because of the type check, a source of another type copies
		/// only base state and leaves these fields as they were.
		/// </summary>
		public override void Copy(BaseModel baseModel) {
			base.Copy(baseModel);

			if (baseModel is SqlServerTaskModel model) {
				dataProviderId = model.dataProviderId;

				shrink = model.shrink;
				shrinkType = model.shrinkType;
				shrinkReorganize = model.shrinkReorganize;
				shrinkDataFile = model.shrinkDataFile;
				shrinkLogFile = model.shrinkLogFile;
				shrinkActionType = model.shrinkActionType;
				shrinkMaxFree = model.shrinkMaxFree;

				backup = model.backup;
				backupType = model.backupType;
				copyOnly = model.copyOnly;

				fileName = model.fileName;
				overwriteMediaType = model.overwriteMediaType;
				backupExistingType = model.backupExistingType;
				checkMediaSetName = model.checkMediaSetName;

				mediaSetName = model.mediaSetName;
				newMediaSetName = model.newMediaSetName;
				newMediaSetDescription = model.newMediaSetDescription;

				verify = model.verify;
				checksum = model.checksum;
				ignoreErrors = model.ignoreErrors;

				backupSetName = model.backupSetName;
				backupSetDescription = model.backupSetDescription;
				expireDays = model.expireDays;

				compressionType = model.compressionType;
			}
		}
		#region Defaults
		/// <summary>
		/// Backup and OverwriteMediaType go through their properties, so a change from the field's
		/// current value can mark the model dirty; the strings are assigned directly and start as
		/// "" rather than null.
		/// </summary>
		private void SetDefaultValues() {
			Backup = true;

			OverwriteMediaType = BackupOverwriteMediaTypes.New;

			fileName = String.Empty;

			mediaSetName = String.Empty;
            newMediaSetName = String.Empty;
            newMediaSetDescription = String.Empty;

			backupSetName = String.Empty;
            backupSetDescription = String.Empty;
        }
        #endregion

        /// <summary>
        /// With a provider id above 0 in the console, the provider is looked up, and if it is a
        /// SqlServerDataProviderModel its Database is appended, prefixed by the shrink or backup
        /// label when exactly one flag is set; for example, shrink only with database Sales gives
        /// DisplayType + " (" + shrink label + ": Sales)".
        /// </summary>
        public override String GenerateNameFromValues() {
			if (dataProviderId>0 && MainViewModel.IsConsole) {

				var model = MainViewModel.Instance.DataProviderVMs.GetObjectModel(dataProviderId);

				if (model != null && model.TypeModel is SqlServerDataProviderModel providerModel) {
					// Both flags and neither flag produce the same "(Database)" form; only a
					// single flag adds its label.
					if (shrink && backup)
						return DisplayType + " (" + providerModel.Database + ")";

					if (shrink)
						return DisplayType + " (" + Resources.TEMPLATE_SQL_SERVER_TASK_SHRINK + ": " + providerModel.Database + ")";

					if (backup)
						return DisplayType + " (" + Resources.TEMPLATE_SQL_SERVER_TASK_BACKUP + ": " + providerModel.Database + ")";					
						
					return DisplayType + " (" + providerModel.Database + ")";
				}

				// The lookup found nothing or a different provider type, so the plain display type
				// is used.
				return DisplayType;
			}

			// Outside the console or with no provider chosen, a label is added only when exactly
			// one flag is set; both flags or neither yield the plain display type.
			if (shrink && backup)
				return DisplayType;

			if (shrink)
				return DisplayType + " (" + Resources.TEMPLATE_SQL_SERVER_TASK_SHRINK + ")";

			if (backup)
				return DisplayType + " (" + Resources.TEMPLATE_SQL_SERVER_TASK_BACKUP + ")";

			return DisplayType;
        }

		#endregion
		#region Methods

		#region Get

		//Instance

		public uint DataProviderId {
			get { return dataProviderId; }
			// Every setter below follows this pattern: compare first and set isDirty only on a
			// real change, so assigning an equal value leaves the model's dirty state untouched.
			set {
				if (dataProviderId != value) {
					dataProviderId = value;
					isDirty = true;
				}
			}
		}

		public Boolean Shrink {
			get { return shrink; }
			set {
				if (shrink != value) {
					shrink = value;
					isDirty = true;
				}
			}
		}
		public ShrinkTypes ShrinkType {
			get { return shrinkType; }
			set {
				if (shrinkType != value) {
					shrinkType = value;
					isDirty = true;
				}
			}
		}
		public Boolean ShrinkReorganize {
			get { return shrinkReorganize; }
			set {
				if (shrinkReorganize != value) {
					shrinkReorganize = value;
					isDirty = true;
				}
			}
		}
		public Boolean ShrinkDataFile {
			get { return shrinkDataFile; }
			set {
				if (shrinkDataFile != value) {
					shrinkDataFile = value;
					isDirty = true;
				}
			}
		}
		public Boolean ShrinkLogFile {
			get { return shrinkLogFile; }
			set {
				if (shrinkLogFile != value) {
					shrinkLogFile = value;
					isDirty = true;
				}
			}
		}
		public ShrinkActionTypes ShrinkActionType {
			get { return shrinkActionType; }
			set {
				if (shrinkActionType != value) {
					shrinkActionType = value;
					isDirty = true;
				}
			}
		}
		public uint ShrinkMaxFree {
			get { return shrinkMaxFree; }
			set {
				if (shrinkMaxFree != value) {
					shrinkMaxFree = value;
					isDirty = true;
				}
			}
		}

		public Boolean Backup {
			get { return backup; }
			set {
				if (backup != value) {
					backup = value;
					isDirty = true;
				}
			}
		}
		public BackupTypes BackupType {
			get { return backupType; }
			set {
				if (backupType != value) {
					backupType = value;
					isDirty = true;
				}
			}
		}
		public Boolean CopyOnly {
			get { return copyOnly; }
			set {
				if (copyOnly != value) {
					copyOnly = value;
					isDirty = true;
				}
			}
		}

		public String FileName {
			get { return fileName; }
			set {
				// String inequality here compares by value, so assigning an equal string, or null
				// over null, doesn't mark the model dirty.
				if (fileName != value) {
					fileName = value;
					isDirty = true;
				}
			}
		}

		public BackupOverwriteMediaTypes OverwriteMediaType {
			get { return overwriteMediaType; }
			set {
				if (overwriteMediaType != value) {
					overwriteMediaType = value;
					isDirty = true;
				}
			}
		}
		public BackupExistingTypes BackupExistingType {
			get { return backupExistingType; }
			set {
				if (backupExistingType != value) {
					backupExistingType = value;
					isDirty = true;
				}
			}
		}
		public Boolean CheckMediaSetName {
			get { return checkMediaSetName; }
			set {
				if (checkMediaSetName != value) {
					checkMediaSetName = value;
					isDirty = true;
				}
			}
		}

		public String MediaSetName {
			get { return mediaSetName; }
			set {
				if (mediaSetName != value) {
					mediaSetName = value;
					isDirty = true;
				}
			}
		}
		public String NewMediaSetName {
			get { return newMediaSetName; }
			set {
				if (newMediaSetName != value) {
					newMediaSetName = value;
					isDirty = true;
				}
			}
		}
		public String NewMediaSetDescription {
			get { return newMediaSetDescription; }
			set {
				if (newMediaSetDescription != value) {
					newMediaSetDescription = value;
					isDirty = true;
				}
			}
		}

		public Boolean Verify {
			get { return verify; }
			set {
				if (verify != value) {
					verify = value;
					isDirty = true;
				}
			}
		}
		public Boolean Checksum {
			get { return checksum; }
			set {
				if (checksum != value) {
					checksum = value;
					isDirty = true;
				}
			}
		}
		public Boolean IgnoreErrors {
			get { return ignoreErrors; }
			set {
				if (ignoreErrors != value) {
					ignoreErrors = value;
					isDirty = true;
				}
			}
		}

		public String BackupSetName {
			get { return backupSetName; }
			set {
				if (backupSetName != value) {
					backupSetName = value;
					isDirty = true;
				}
			}
		}
		public String BackupSetDescription {
			get { return backupSetDescription; }
			set {
				if (backupSetDescription != value) {
					backupSetDescription = value;
					isDirty = true;
				}
			}
		}
		public ushort ExpireDays {
			get { return expireDays; }
			set {
				if (expireDays != value) {
					expireDays = value;
					isDirty = true;
				}
			}
		}

		public BackupCompressionTypes CompressionType {
			get { return compressionType; }
			set {
				if (compressionType != value) {
					compressionType = value;
					isDirty = true;
				}
			}
		}

		#endregion

		#region Serializing

		/// <summary>
		/// Reads base data first, then the version byte, then this class's fields in exactly the
		/// order SerializeOut writes them, with each enum rebuilt from one byte; an unknown version
		/// throws VersionException before any field here is changed.
		/// </summary>
		public override void SerializeIn(BinaryReader br) {
			base.SerializeIn(br);

			//version
			var version = br.ReadByte();
			switch (version) {
				case VERSION_0:
					dataProviderId = br.ReadUInt32();

					shrink = br.ReadBoolean();
					// Backup is read straight after shrink and before the shrink options,
					// mirroring the write order; reordering either side breaks every later field.
					backup = br.ReadBoolean();

					shrinkType = (ShrinkTypes) br.ReadByte();
					shrinkReorganize = br.ReadBoolean();
					shrinkDataFile = br.ReadBoolean();
					shrinkLogFile = br.ReadBoolean();
					shrinkActionType = (ShrinkActionTypes) br.ReadByte();
					shrinkMaxFree = br.ReadUInt32();

					backupType = (BackupTypes) br.ReadByte();
					copyOnly = br.ReadBoolean();

					fileName = br.ReadString();
					overwriteMediaType = (BackupOverwriteMediaTypes) br.ReadByte();
					backupExistingType = (BackupExistingTypes) br.ReadByte();
					checkMediaSetName = br.ReadBoolean();

					mediaSetName = br.ReadString();
					newMediaSetName = br.ReadString();
					newMediaSetDescription = br.ReadString();

					verify = br.ReadBoolean();
					checksum = br.ReadBoolean();
					ignoreErrors = br.ReadBoolean();

					backupSetName = br.ReadString();
					backupSetDescription = br.ReadString();
					expireDays = br.ReadUInt16();

					compressionType = (BackupCompressionTypes) br.ReadByte();
					break;
				default:
					throw new VersionException(this, version);
			}
		}

		/// <summary>
		/// Must stay in step with SerializeIn field by field; each enum is cast to Byte, so only
		/// the low byte of its value is stored, and strings go through WriteString to pair with
		/// ReadString.
		/// </summary>
		public override void SerializeOut(BinaryWriter bw) {
			base.SerializeOut(bw);

			//version
			bw.Write(VERSION_0);

			bw.Write(dataProviderId);

			bw.Write(shrink);
			bw.Write(backup);

			bw.Write((Byte) shrinkType);
			bw.Write(shrinkReorganize);
			bw.Write(shrinkDataFile);
			bw.Write(shrinkLogFile);
			bw.Write((Byte) shrinkActionType);
			bw.Write(shrinkMaxFree);

			bw.Write((Byte) backupType);
			bw.Write(copyOnly);

			bw.WriteString(fileName);
			bw.Write((Byte) overwriteMediaType);
			bw.Write((Byte) backupExistingType);
			bw.Write(checkMediaSetName);

			bw.WriteString(mediaSetName);
			bw.WriteString(newMediaSetName);
			bw.WriteString(newMediaSetDescription);

			bw.Write(verify);
			bw.Write(checksum);
			bw.Write(ignoreErrors);

			bw.WriteString(backupSetName);
			bw.WriteString(backupSetDescription);
			bw.Write(expireDays);

			bw.Write((Byte)compressionType);
		}

		#endregion
		#region Validation

		/// <summary>
		/// Returns an error text for the named property, or null when it is valid; only
		/// DataProviderId, FileName and BackupSetName are checked, and any other name returns null.
		/// </summary>
		public override String this[String columnName] {
			get {

				if (columnName == nameof(DataProviderId)) {
					return ValidateDataProviderModelId();
				}

				if (columnName == nameof(FileName)) {
					return ValidateFileName();
				}

                if (columnName == nameof(BackupSetName)) {
                    return ValidateBackupSetName();
                }

                return null;
			}
		}

        public Boolean IsDataProviderModelIdValid() {
            return dataProviderId != 0;
        }
        private String ValidateDataProviderModelId() {
            if (IsDataProviderModelIdValid())
                return null;

            return Resources.VALIDATION_ERROR_NO_DATA_PROVIDER_SPECIFIED;
        }

		public String ValidateFileName() {
			if (!IsFileNameValid())
				return Resources.VALIDATION_ERROR_COMMAND;
			return null;
		}
		/// <summary>
		/// A file name is required only when backup is set; with backup off, a null or empty name
		/// passes.
		/// </summary>
		public Boolean IsFileNameValid() {
			if (backup && String.IsNullOrEmpty(fileName))
				return false;
			return true;
		}

        public String ValidateBackupSetName() {
            if (!IsBasekupSetNameValid())
                return Resources.ERROR_INVALID_PARAMETER;
            return null;
        }
        /// <summary>
        /// Same rule for the backup set name: null or empty fails only while backup is true.
        /// </summary>
        public Boolean IsBasekupSetNameValid() {
            if (backup && String.IsNullOrEmpty(backupSetName))
                return false;
            return true;
        }

		#endregion

		/// <summary>
		/// Returns false for null or any object that isn't a SqlServerTaskModel; otherwise it
		/// compares each field of this class, with strings compared by value.
		/// </summary>
		public override Boolean Equals(object obj) {
			var val = obj as SqlServerTaskModel;
			return val != null &&
				dataProviderId == val.dataProviderId &&
				shrink == val.shrink &&
				backup == val.backup &&
				shrinkType == val.shrinkType &&
				shrinkReorganize == val.shrinkReorganize &&
				shrinkDataFile == val.shrinkDataFile &&
				shrinkLogFile == val.shrinkLogFile &&
				shrinkActionType==val.shrinkActionType &&
				shrinkMaxFree==val.shrinkMaxFree &&
				backupType == val.backupType &&
				copyOnly == val.copyOnly &&
				fileName==val.fileName &&
				overwriteMediaType==val.overwriteMediaType &&
				backupExistingType==val.backupExistingType &&
				checkMediaSetName==val.checkMediaSetName &&
				mediaSetName==val.mediaSetName &&
				newMediaSetName==val.newMediaSetName &&
				newMediaSetDescription==val.newMediaSetDescription &&
				verify==val.verify &&
				checksum==val.checksum &&
				ignoreErrors==val.ignoreErrors &&
				backupSetName==val.backupSetName &&
				backupSetDescription ==val.backupSetDescription &&
				expireDays==val.expireDays &&
				compressionType==val.compressionType;
		}
		public override Int32 GetHashCode() {
			return base.GetHashCode();
		}

		#endregion
	}
}
