/*
 * Holds the settings of an action that runs an executable: an optional host id, the file path,
 * arguments, whether to start, stop or restart it, and whether to wait for it. Each setter sets
 * isDirty only when the value actually changes. SerializeOut always writes version 1, and
 * SerializeIn accepts versions 0 and 1, reading fields in the same order they are written and
 * filling defaults for what version 0 lacks. The string indexer maps property names to validation
 * messages, with null meaning valid. Equals and GetHashCode work over the same six fields.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class ExecutableActionModel : BaseActionModel
    {
        /// <summary>
        /// Backing variables w/ defaults set when the backing file version = 0
        /// </summary>
        private const byte VERSION_0 = 0;
        /// <summary>
        /// Highest version SerializeIn accepts and the one SerializeOut writes; version 1 added the
        /// action type and the wait flag.
        /// </summary>
        private const byte VERSION_1 = 1;

        /// <summary>
        /// When false, IsHostValid ignores hostId entirely, even if it holds a value.
        /// </summary>
        private bool isHostSet;
        /// <summary>
        /// Null when no host is chosen; while isHostSet is true, IsHostValid rejects both null and
        /// 0.
        /// </summary>
        private uint? hostId;
        private string fileName;
        private string arguments;
        private ExecutableActionTypes executableActionType;
        private bool wait;

        #region Constructors
        
        public ExecutableActionModel() : base()
        {
            SetDefaultValues();
        }

        public ExecutableActionModel(ActionModel parent) :
            base(parent)
        {
            SetDefaultValues();
        }

        /// <summary>
        /// Skips SetDefaultValues, so fields hold only what is assigned afterwards, such as by
        /// SerializeIn.
        /// </summary>
        public ExecutableActionModel(ActionModel parent, BinaryReader br) :
            base(parent, br)
        {
        }

        /// <summary>
        /// Passes the source to the base constructor and then to Copy, which calls base.Copy again
        /// before copying this class's six fields.
        /// </summary>
        public ExecutableActionModel(ActionModel parent, ExecutableActionModel model) :
            base(parent, model)
        {
            Copy(model);
        }

        #endregion

        #region Methods

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);
            // The as cast yields null for any other action type, in which case only the base
            // fields are copied.
            ExecutableActionModel model = baseModel as ExecutableActionModel;

            if (model != null)
            {
                this.isHostSet = model.isHostSet;
                this.hostId = model.hostId;
                this.fileName = model.fileName;
                this.arguments = model.arguments;
                this.executableActionType = model.executableActionType;
                this.wait = model.wait;
            }
        }

        /// <summary>
        /// A host id is set if this flag is true.
        /// </summary>
        public bool IsHostSet
        {
            get
            {
                return this.isHostSet;
            }
            set
            {
                if (this.isHostSet != value)
                {
                    this.isHostSet = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Retrieves the host id associated with this action model. Make sure to validate
        /// the model first. This id is only set if isHostSet flag is true.
        /// </summary>
        public uint? HostId
        {
            get
            {
                return this.hostId;
            }
            set
            {
                if (this.hostId != value)
                {
                    this.hostId = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Name (path and filename) to the executable file to run
        /// </summary>
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                if (this.fileName != value)
                {
                    fileName = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Arguments to pass when invoking the executable file
        /// </summary>
        public string Arguments
        {
            get { return this.arguments; }
            set
            {
                if (this.arguments != value)
                {
                    this.arguments = value;
                    isDirty = true;
                }
            }
        }

        public ExecutableActionTypes ExecutableActionType
        {
            get { return this.executableActionType; }
            set
            {
                if (executableActionType != value)
                {
                    executableActionType = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Whether to wait for the executable file to exit
        /// </summary>
        public bool Wait
        {
            get { return wait; }
            set
            {
                if (wait != value)
                {
                    wait = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Autogenerates a name for the Executable action
        /// </summary>
        /// <returns></returns>
        public override string GenerateNameFromValues()
        {
            // A null or empty path goes straight to the generic script label.
            if (!string.IsNullOrEmpty(this.fileName))
            {
                try
                {
                    // FileInfo throws on a malformed path; the empty catch below turns that into
                    // the generic label instead of an exception.
                    FileInfo fi = new FileInfo(this.fileName);
                    // Name drops the directory, e.g. C:\Tools\svc.exe gives svc.exe, so a Restart
                    // action is named as the restart label plus " svc.exe".
                    string fileName = fi.Name;

                    // Only Stop, Start and Restart produce a named label; any other enum value
                    // leaves the switch and gets the generic label.
                    switch(this.executableActionType)
                    {
                        case ExecutableActionTypes.Stop:
                        {
                            return Resources.ACTION_EXECUTABLE_STOP + " " + fileName;
                        }
                        case ExecutableActionTypes.Start:
                        {
                            return Resources.ACTION_EXECUTABLE_START + " " + fileName;
                        }
                        case ExecutableActionTypes.Restart:
                        {
                            return Resources.ACTION_EXECUTABLE_RESTART + " " + fileName;
                        }
                    }
                }
                catch(Exception)
                {
                }
            }

            return string.Format(Resources.ACTION_TYPE_SCRIPT, new object[] {});
        }

        /// <summary>
        /// Used by the parameterless and parent constructors; hostId and fileName stay null, so a
        /// new model fails IsFileNameValid until a path is set.
        /// </summary>
        private void SetDefaultValues()
        {
            this.isHostSet = false;
            this.executableActionType = ExecutableActionTypes.Start;
            this.arguments = string.Empty;
            this.wait = false;
        }

        #endregion

        #region Serialization
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            // The version byte follows the base class data; anything above 1 raises
            // VersionException rather than misreading the rest of the stream.
            int version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_1)
            {
                throw new VersionException(this, version);
            }

            // Fields are read in exactly the order SerializeOut writes them; changing the order in
            // either method breaks every saved stream.
            this.isHostSet = br.ReadBoolean();
            this.hostId = br.ReadNullableUInt32();
            this.fileName = br.ReadString();
            this.arguments = br.ReadString();

            // Version 0 streams end after the arguments, so the action type and wait flag get the
            // same defaults SetDefaultValues uses.
            if (version > VERSION_0)
            {
                executableActionType = (ExecutableActionTypes)br.ReadByte();
                wait = br.ReadBoolean();
            }
            else
            {
                executableActionType = ExecutableActionTypes.Start;
                wait = false;
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            // Always writes the newest layout, so a model loaded from version 0 is saved back as
            // version 1.
            bw.Write(VERSION_1);
            bw.Write(this.isHostSet);
            bw.Write(this.hostId);
            bw.WriteString(this.fileName);
            bw.WriteString(this.arguments);
            bw.Write((byte)this.executableActionType);
            bw.Write(this.Wait);
        }

        #endregion 

        #region Validation

        /// <summary>
        /// Returns an error message for HostId or FileName and null for valid values; any other
        /// property name always yields null.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == "HostId") return ValidateHost();
                if (columnName == "FileName") return ValidateFileName();
                return null;
            }
        }

        public string ValidateHost()
        {
            if (!this.IsHostValid())
            {
                return Resources.VALIDATION_ERROR_HOST;
            }

            return null;
        }

        /// <summary>
        /// Example: isHostSet true with hostId null or 0 gives false, with hostId 5 gives true;
        /// isHostSet false gives true whatever hostId holds.
        /// </summary>
        public bool IsHostValid()
        {
            if (!isHostSet)
            {
                return true;
            }

            if (!this.hostId.HasValue || this.hostId.Value == 0)
            {
                return false;
            }

            return true;
        }

        public string ValidateFileName()
        {
            if (!this.IsFileNameValid())
            {
                return Resources.VALIDATION_ERROR_FILENAME;
            }

            return null;
        }

        public bool IsFileNameValid()
        {
            if (string.IsNullOrEmpty(this.fileName))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares, is overriden bcs equals is overriden
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            ExecutableActionModel exe = obj as ExecutableActionModel;
            if (exe == null)
            {
                return false;
            }

            // Compares only this class's fields; base-class state does not take part in equality.
            return this.isHostSet == exe.isHostSet &&
                this.hostId == exe.hostId &&
                this.fileName == exe.fileName &&
                this.arguments == exe.arguments &&
                this.executableActionType == exe.executableActionType &&
                this.wait == exe.wait;
        }

        public override int GetHashCode()
        {
            // Combines the same six fields Equals compares, so equal models hash alike; unchecked
            // lets the multiply-by-31 steps wrap on overflow instead of throwing, and null strings
            // contribute 0.
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + this.isHostSet.GetHashCode();
                hash = hash * 31 + this.hostId.GetHashCode();
                hash = hash * 31 + (this.fileName == null ? 0 : this.fileName.GetHashCode());
                hash = hash * 31 + (this.arguments == null ? 0 : this.arguments.GetHashCode());
                hash = hash * 31 + this.executableActionType.GetHashCode();
                hash = hash * 31 + this.wait.GetHashCode();
                return hash;
            }
        }

        #endregion

        #region Verbose Debug Text

        public override bool DisplayTestVerboseVM
        {
            get
            {
                return true;
            }
        }

        #endregion
    }
}
