/*
 * Holds the settings of one file consolidation item: a target directory and file name pattern,
 * whether files are moved, compressed, zipped singly, encrypted or signed, how many days to keep
 * files at target and source, and verbose logging. Every property setter marks isDirty only on a
 * real change. SerializeOut always writes version 1, while SerializeIn also reads version 0, which
 * lacks the two verbose flags. The string indexer routes a property name to a Validate method that
 * returns a resource message or null, and Equals compares every field after the base.
 */
using System;
using System.IO;

namespace ServerManagerLibrary {
	[Serializable]
	public class FileConsolidationItemModel : DirectoryItemModel, IUsePreviousDayModel {
		/// <summary>
		/// Version 0 streams end after sourceMaxDays; version 1 appends verbose and
		/// writeVerboseLog.
		/// </summary>
		private const byte VERSION_0 = 0;
		private const byte VERSION_1 = 1;

		/// <summary>
		/// Default retention in days for both target and source.
		/// </summary>
		public const ushort DEFAULT_MAX_DAYS = 365;

		private string directoryName;
		private string fileName;
		private bool move;
		private bool compress;
		private bool singleZipFile;
		private bool encrypt;
		private string encryptKey;
		private bool sign;
		private string signCertificate;
		private string signCertificatePassword;
		private Boolean targetDeleteFiles;
		/// <summary>
		/// Retention counts must be at least 1 to pass validation, so the usable range is 1 to
		/// 65535.
		/// </summary>
		private UInt16 targetMaxDays;
		private Boolean sourceDeleteFiles;
		private UInt16 sourceMaxDays;
		private Boolean verbose;
		private Boolean writeVerboseLog;

		public FileConsolidationItemModel(string name)
			: base(name) {
			// Only this constructor applies defaults; the copy and stream constructors do not call
			// SetDefaultValues.
			SetDefaultValues();
		}
		public FileConsolidationItemModel(FileConsolidationItemModel model)
			: base(model) {
		}
		public FileConsolidationItemModel(BinaryReader br)
			: base(br) {
		}

		public override void Copy(BaseModel baseModel) {
			base.Copy(baseModel);

			FileConsolidationItemModel model = baseModel as FileConsolidationItemModel;
			if (model != null) {
				directoryName = model.directoryName;
				fileName = model.fileName;
				move = model.move;
				compress = model.compress;
				singleZipFile = model.singleZipFile;
				encrypt = model.encrypt;
				encryptKey = model.encryptKey;
				sign = model.sign;
				signCertificate = model.signCertificate;
				signCertificatePassword = model.signCertificatePassword;
				targetDeleteFiles = model.targetDeleteFiles;
				targetMaxDays = model.targetMaxDays;
				sourceDeleteFiles = model.sourceDeleteFiles;
				sourceMaxDays = model.sourceMaxDays;
				verbose = model.verbose;
				writeVerboseLog = model.writeVerboseLog;
			}
		}

		/// <summary>
		/// Assigns through the properties, so any value that differs from the field's initial value
		/// sets isDirty, for example null to String.Empty or false to true for Compress. A freshly
		/// named item therefore leaves the constructor dirty.
		/// </summary>
		private void SetDefaultValues() {
			DirectoryName = String.Empty;
			// The default file name is the literal tag {FILENAME}, not an actual file name.
			FileName = "{FILENAME}";
			Move = false;
			Compress = true;
			SingleZipFile = false;
			Encrypt = false;
			EncryptKey = String.Empty;
			Sign = false;
			SignCertificate = String.Empty;
			SignCertificatePassword = String.Empty;
			TargetDeleteFiles = true;
			TargetMaxDays = DEFAULT_MAX_DAYS;
			SourceDeleteFiles = false;
			SourceMaxDays = DEFAULT_MAX_DAYS;
			Verbose = false;
			WriteVerboseLog = false;
		}

		public string DirectoryName {
			get { return directoryName; }
			set {
				if (directoryName != value) {
					directoryName = value;
					isDirty = true;
				}
			}
		}
		public string FileName {
			get { return fileName; }
			set {
				if (fileName != value) {
					fileName = value;
					isDirty = true;
				}
			}
		}
		public Boolean Move {
			get { return move; }
			set {
				if (move != value) {
					move = value;
					isDirty = true;
				}
			}
		}
		public Boolean Compress {
			get { return compress; }
			set {
				if (compress != value) {
					compress = value;
					isDirty = true;
				}
			}
		}

		public Boolean SingleZipFile {
			get { return singleZipFile; }
			set {
				if (singleZipFile != value) {
					singleZipFile = value;
					isDirty = true;
				}
			}
		}
		public Boolean Encrypt {
			get { return encrypt; }
			set {
				if (encrypt != value) {
					encrypt = value;
					isDirty = true;
				}
			}
		}
		public string EncryptKey {
			get { return encryptKey; }
			set {
				if (encryptKey != value) {
					encryptKey = value;
					isDirty = true;
				}
			}
		}
		public Boolean Sign {
			get { return sign; }
			set {
				if (sign != value) {
					sign = value;
					isDirty = true;
				}
			}
		}
		public string SignCertificate {
			get { return signCertificate; }
			set {
				if (signCertificate != value) {
					signCertificate = value;
					isDirty = true;
				}
			}
		}
		public string SignCertificatePassword {
			get { return signCertificatePassword; }
			set {
				if (signCertificatePassword != value) {
					signCertificatePassword = value;
					isDirty = true;
				}
			}
		}
		public Boolean TargetDeleteFiles {
			get { return targetDeleteFiles; }
			set {
				if (targetDeleteFiles != value) {
					targetDeleteFiles = value;
					isDirty = true;
				}
			}
		}
		public UInt16 TargetMaxDays {
			get { return targetMaxDays; }
			set {
				if (targetMaxDays != value) {
					targetMaxDays = value;
					isDirty = true;
				}
			}
		}
		public Boolean SourceDeleteFiles {
			get { return sourceDeleteFiles; }
			set {
				if (sourceDeleteFiles != value) {
					sourceDeleteFiles = value;
					isDirty = true;
				}
			}
		}
		public UInt16 SourceMaxDays {
			get { return sourceMaxDays; }
			set {
				if (sourceMaxDays != value) {
					sourceMaxDays = value;
					isDirty = true;
				}
			}
		}
		public Boolean Verbose {
			get { return verbose; }
			set {
				if (verbose != value) {
					verbose = value;
					isDirty = true;
				}
			}
		}
		public Boolean WriteVerboseLog {
			get { return writeVerboseLog; }
			set {
				if (writeVerboseLog != value) {
					writeVerboseLog = value;
					isDirty = true;
				}
			}
		}

		/// <summary>
		/// Read order must mirror SerializeOut field for field, with the base fields first.
		/// </summary>
		public override void SerializeIn(BinaryReader br) {
			base.SerializeIn(br);

			byte VERSION = br.ReadByte();
			// Accepts versions 0 and 1; anything newer throws VersionException.
			if (VERSION < VERSION_0 || VERSION_1 < VERSION) {
				throw new VersionException(this, VERSION);
			}

			directoryName = br.ReadString();
			fileName = br.ReadString();
			move = br.ReadBoolean();
			compress = br.ReadBoolean();
			singleZipFile = br.ReadBoolean();
			encrypt = br.ReadBoolean();
			// The key is in the stream only when encrypt is true, matching SerializeOut; otherwise
			// it is reset to empty rather than left as it was.
			if (encrypt) {
				encryptKey = br.ReadString();
			}
			else {
				encryptKey = String.Empty;
			}
			sign = br.ReadBoolean();
			// The certificate and then its password are present only when sign is true; otherwise
			// both are reset to empty.
			if (sign) {
				signCertificate = br.ReadString();
				signCertificatePassword = br.ReadString();
			}
			else {
				signCertificate = String.Empty;
				signCertificatePassword = String.Empty;
			}
			targetDeleteFiles = br.ReadBoolean();
			targetMaxDays = br.ReadUInt16();
			sourceDeleteFiles = br.ReadBoolean();
			sourceMaxDays = br.ReadUInt16();
			// Version 0 data has no verbose fields, so both keep whatever values the object held
			// before reading.
			if (VERSION > VERSION_0) {
				verbose = br.ReadBoolean();
				writeVerboseLog = br.ReadBoolean();
			}
		}

		public override void SerializeOut(BinaryWriter bw) {
			base.SerializeOut(bw);

			// Always writes the newest layout, so data read as version 0 is saved back as version
			// 1 with the two verbose flags appended.
			bw.Write(VERSION_1);
			bw.WriteString(directoryName);
			bw.WriteString(fileName);
			bw.Write(move);
			bw.Write(compress);
			bw.Write(singleZipFile);
			bw.Write(encrypt);
			// A key entered while Encrypt is off is not written, so after a write and read it
			// comes back empty; the certificate fields behave the same way with Sign.
			if (encrypt) {
				bw.WriteString(encryptKey);
			}
			bw.Write(sign);
			if (sign) {
				bw.WriteString(signCertificate);
				bw.WriteString(signCertificatePassword);
			}
			bw.Write(targetDeleteFiles);
			bw.Write(targetMaxDays);
			bw.Write(sourceDeleteFiles);
			bw.Write(sourceMaxDays);
			bw.Write(verbose);
			bw.Write(writeVerboseLog);
		}

		/// <summary>
		/// Looks up errors by property name; any name not listed here returns null, meaning no
		/// error.
		/// </summary>
		public override string this[string columnName] {
			get {
				if (columnName == "DirectoryName") {
					return ValidateDirectoryName();
				}
				if (columnName == "EncryptKey") {
					return ValidateEncryptKey();
				}
				if (columnName == "SignCertificate") {
					return ValidateSignCertificate();
				}
				if (columnName == "SignCertificatePassword") {
					return ValidateSignCertificatePassword();
				}
				if (columnName == "TargetMaxDays") {
					return ValidateTargetMaxDays();
				}
				if (columnName == "SourceMaxDays") {
					return ValidateSourceMaxDays();
				}

				return null;
			}
		}

		/// <summary>
		/// A null or empty directory name fails and is reported with the path error message.
		/// </summary>
		public String ValidateDirectoryName() {
			if (IsDirectoryNameValid()) {
				return null;
			}
			return Resources.VALIDATION_ERROR_PATH;
		}
		public Boolean IsDirectoryNameValid() {
			return !String.IsNullOrEmpty(directoryName);
		}

		public String ValidateEncryptKey() {
			if (IsEncryptKeyValid()) {
				return null;
			}
			return Resources.VALIDATION_ERROR_PSWD;
		}
		/// <summary>
		/// The key is required only when encryption is on; with Encrypt off an empty key passes.
		/// </summary>
		public Boolean IsEncryptKeyValid() {
			if (encrypt && String.IsNullOrEmpty(encryptKey)) {
				return false;
			}
			return true;
		}

		public String ValidateSignCertificate() {
			if (IsSignCertificateValid()) {
				return null;
			}
			// The certificate check reuses the path error message.
			return Resources.VALIDATION_ERROR_PATH;
		}
		public Boolean IsSignCertificateValid() {
			if (sign && String.IsNullOrEmpty(signCertificate)) {
				return false;
			}
			return true;
		}

		public String ValidateSignCertificatePassword() {
			if (IsSignCertificatePasswordValid()) {
				return null;
			}
			return Resources.VALIDATION_ERROR_PSWD;
		}
		public Boolean IsSignCertificatePasswordValid() {
			if (sign && String.IsNullOrEmpty(signCertificatePassword)) {
				return false;
			}
			return true;
		}

		public String ValidateTargetMaxDays() {
			if (IsTargetMaxDaysValid()) {
				return null;
			}
			return Resources.VALIDATION_ERROR_USHORT;
		}
		/// <summary>
		/// UInt16 cannot be negative, so 0 is the only rejected value.
		/// </summary>
		public Boolean IsTargetMaxDaysValid() {
			return targetMaxDays > 0;
		}

		public String ValidateSourceMaxDays() {
			if (IsSourceMaxDaysValid()) {
				return null;
			}
			return Resources.VALIDATION_ERROR_USHORT;
		}
		public Boolean IsSourceMaxDaysValid() {
			return sourceMaxDays > 0;
		}

		public override string ToString() {
			return Name;
		}

		/// <summary>
		/// The base comparison runs before the reference check, so even the same instance must pass
		/// base.Equals. After that, every field, including the key and the password, must match.
		/// </summary>
		public override bool Equals(object obj) {
			if (!base.Equals(obj)) {
				return false;
			}

			if (obj == this) {
				return true;
			}

			FileConsolidationItemModel model = obj as FileConsolidationItemModel;
			if (model != null) {
				if (directoryName != model.directoryName) {
					return false;
				}
				if (fileName != model.fileName) {
					return false;
				}
				if (move != model.move) {
					return false;
				}
				if (compress != model.compress) {
					return false;
				}
				if (singleZipFile != model.singleZipFile) {
					return false;
				}
				if (encrypt != model.encrypt) {
					return false;
				}
				if (encryptKey != model.encryptKey) {
					return false;
				}
				if (sign != model.sign) {
					return false;
				}
				if (signCertificate != model.signCertificate) {
					return false;
				}
				if (signCertificatePassword != model.signCertificatePassword) {
					return false;
				}
				if (targetDeleteFiles != model.targetDeleteFiles) {
					return false;
				}
				if (targetMaxDays != model.targetMaxDays) {
					return false;
				}
				if (sourceDeleteFiles != model.sourceDeleteFiles) {
					return false;
				}
				if (sourceMaxDays != model.sourceMaxDays) {
					return false;
				}
				if (verbose != model.verbose) {
					return false;
				}
				if (writeVerboseLog != model.writeVerboseLog) {
					return false;
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// The hash comes from the base only, so items that differ just in the fields above share a
		/// hash.
		/// </summary>
		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}
}
