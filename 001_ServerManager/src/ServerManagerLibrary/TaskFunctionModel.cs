/*
 * Holds the settings for a task that acts on an executable as a template type model: its path, its
 * arguments, the action to take and whether to wait. A model comes from defaults, a copy or a
 * binary stream; SerializeOut and SerializeIn use the same field order behind a version byte, and
 * setters raise isDirty only on a real change. The indexer validates FileName, which is always
 * required, and GenerateNameFromValues labels the task with the file's name.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.IO;

#endregion

namespace ServerManagerLibrary {
	[Serializable]
	public class TaskFunctionModel : BaseTemplateTypeModel {
		#region Fields

		/// <summary>
		/// SerializeIn accepts only this version and throws VersionException for any other.
		/// </summary>
		private const byte VERSION_0 = 0;

		private string fileName;
		private string arguments;
		private ExecutableActionTypes executableActionType;
		private bool wait;

		#endregion
		#region Properties

		public override TemplateTypes Type { get { return TemplateTypes.Task; } }
		public override TemplateSubTypes SubType { get { return TemplateSubTypes.Task; } }

		public override ResultTypes ResultType { get { return ResultTypes.Monitor; } }
		public override String DisplayParentType => DisplayType;
		public override String DisplayType { get { return Resources.TEMPLATE_TASK_FUNCTION; } }
		public override String Description { get { return Resources.TEMPLATE_TASK_FUNCTION_DESC; } }

		public override Boolean SupportsScan { get { return true; } }
		public override Boolean SupportsRealTime { get { return false; } }
		public override Boolean SupportsReportExecution { get { return true; } }
		public override Boolean SupportsErrorRate { get { return false; } }

		public override Boolean SupportsWarningTrigger { get { return false; } }
		public override Boolean SupportsCriticalTrigger { get { return false; } }

		public override Boolean SupportsTest { get { return true; } }
		public override Boolean AutoSelectLocalHost { get { return false; } }

		public TaskFunctionModel() { }
		public TaskFunctionModel(TemplateModel parent) : base(parent) {
			SetDefaultValues();
		}
		public TaskFunctionModel(TemplateModel parent, BinaryReader br) : base(parent, br) { }
		public TaskFunctionModel(TemplateModel parent, TaskFunctionModel model) : base(parent, model) {
			Copy(model);
		}

		public override void Copy(BaseModel baseModel) {
			base.Copy(baseModel);

			if (!(baseModel is TaskFunctionModel model))
				return;
			fileName = model.fileName;
			arguments = model.arguments;
			executableActionType = model.executableActionType;
			wait = model.wait;
		}
		#region Defaults
		/// <summary>
		/// Only the action gets a default; fileName and arguments stay null until set or read.
		/// </summary>
		private void SetDefaultValues() {
			executableActionType = ExecutableActionTypes.Start;
		}
		#endregion

		/// <summary>
		/// Appends the last path segment taken by FileInfo; for example, a file name of
		/// C:\tools\run.exe gives DisplayType + " (run.exe)", while null or empty yields the bare
		/// display type.
		/// </summary>
		public override String GenerateNameFromValues() {
			if (String.IsNullOrEmpty(fileName)) {
				return DisplayType;
			} else {
				var fileInfo = new FileInfo(fileName);
				return DisplayType + " ("+fileInfo.Name+")";
			}
		}

		#endregion
		#region Methods

		#region Get

		//Instance

		public string FileName {
			get { return fileName; }
			// Setters compare first and mark the model dirty only when the value changes; strings
			// compare by value.
			set {
				if (fileName != value) {
					fileName = value;
					isDirty = true;
				}
			}
		}
		public string Arguments {
			get { return arguments; }
			set {
				if (arguments != value) {
					arguments = value;
					isDirty = true;
				}
			}
		}
		public ExecutableActionTypes ExecutableActionType {
			get { return executableActionType; }
			set {
				if (executableActionType != value) {
					executableActionType = value;
					isDirty = true;
				}
			}
		}
		public bool Wait {
			get { return wait; }
			set {
				if (wait != value) {
					wait = value;
					isDirty = true;
				}
			}
		}

		#endregion

		#region Serializing

		/// <summary>
		/// Base data first, then the version byte, then the four fields in the order SerializeOut
		/// writes them.
		/// </summary>
		public override void SerializeIn(BinaryReader br) {
			base.SerializeIn(br);

			//version
			var version = br.ReadByte();
			switch (version) {
				case VERSION_0:
					fileName = br.ReadString();
					arguments = br.ReadString();
					executableActionType = (ExecutableActionTypes) br.ReadByte();
					wait = br.ReadBoolean();
					break;
				default:
					throw new VersionException(this, version);
			}
		}

		public override void SerializeOut(BinaryWriter bw) {
			base.SerializeOut(bw);

			//version
			bw.Write(VERSION_0);

			bw.WriteString(fileName);
			bw.WriteString(arguments);
			// The action is cast to one byte, so only the low byte of its value is stored and read
			// back.
			bw.Write((Byte) executableActionType);
			bw.Write(Wait);
		}

		#endregion

		public override String this[String columnName] {
			get {
				if (columnName == nameof(FileName)) {
					return ValidateKey();
				}

				return null;
			}
		}

		public String ValidateKey() {
			if (!IsFileNameValid())
				return Resources.VALIDATION_ERROR_PATH;
			return null;
		}
		/// <summary>
		/// Unlike the SQL task's file name, this one is required whatever the other settings are;
		/// null or empty fails.
		/// </summary>
		public Boolean IsFileNameValid() {
			if (String.IsNullOrEmpty(fileName))
				return false;
			return true;
		}

		/// <summary>
		/// Base equality must hold as well, then the four fields are compared, with strings
		/// compared by value.
		/// </summary>
		public override bool Equals(object obj) {
			var val = obj as TaskFunctionModel;
			return val != null &&
				base.Equals(obj) &&
				fileName == val.fileName &&
				arguments==val.arguments &&
				executableActionType==val.executableActionType &&
				wait==val.wait;
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}

		#endregion
	}
}
