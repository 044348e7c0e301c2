/*
 * Configures an SSH monitor template: terminal settings (name, columns, rows, width, height), a
 * buffer size, a timeout and a list of SshCommandModel entries. The overrides report it as an
 * SshMonitor type that yields Monitor results and supports scan, report execution and test, but
 * not real time, error rate or triggers. Change tracking covers both the inherited flag and the
 * command list through the IsDirty override. Copy, Equals and the serializers process the base
 * data first, then the scalar fields, then the command list, and SerializeIn must read in the same
 * order that SerializeOut writes.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class SshMonitorModel : BaseTemplateTypeModel
    {
        private const byte VERSION_0 = 0;

        /// <summary>
        /// Defaults applied by SetDefaultValues: the terminal name starts empty, the buffer at 4096
        /// and the timeout at 3000.
        /// </summary>
        private readonly string DEFAULT_TERMINAL_NAME = "";
        private readonly int DEFAULT_BUFFER_SIZE = 4096;
        private readonly int DEFAULT_TIMEOUT = 3000;

        private string terminalName;
        private uint columns;
        private uint rows;
        private uint width;
        private uint height;
        private int bufferSize;
        private int timeout;

        /// <summary>
        /// Read by SetDefaultValues for the four terminal size fields.
        /// </summary>
        private readonly uint DEFAULT_COLUMNS;
        private readonly uint DEFAULT_ROWS;
        private readonly uint DEFAULT_WIDTH;
        private readonly uint DEFAULT_HEIGHT;

        #region Overrides

        public override TemplateTypes Type { get { return TemplateTypes.SshMonitor; } }
        public override TemplateSubTypes SubType { get { return TemplateSubTypes.SshMonitor; } }
        public override ResultTypes ResultType { get { return ResultTypes.Monitor; } }
        /// <summary>
        /// The parent display type is the same resource text as DisplayType.
        /// </summary>
        public override string DisplayParentType { get { return DisplayType; } }
        public override string DisplayType { get { return Resources.TEMPLATE_SSH_MONITOR; } }
        public override string Description { get { return Resources.TEMPLATE_SSH_MONITOR_DESC; } }
        public override bool SupportsScan { get { return true; } }
        public override bool SupportsRealTime { get { return false; } }
        public override bool SupportsReportExecution { get { return true; } }
        public override bool SupportsErrorRate { get { return false; } }
        public override bool SupportsWarningTrigger { get { return false; } }
        public override bool SupportsCriticalTrigger { get { return false; } }
        public override bool SupportsTest { get { return true; } }
        public override bool AutoSelectLocalHost { get { return false; } }

        #endregion Overrides

        #region Constructors

        /// <summary>
        /// Applies no defaults; the parent-only constructor is the one that calls SetDefaultValues.
        /// </summary>
        public SshMonitorModel()
        {
        }

        public SshMonitorModel(TemplateModel parent)
            : base(parent)
        {
            SetDefaultValues();
        }

        public SshMonitorModel(TemplateModel parent, BinaryReader br)
            : base(parent, br)
        {
        }

        public SshMonitorModel(TemplateModel parent, SshMonitorModel model)
            : base(parent, model)
        {
            // Copy fills the scalar fields and replaces Commands with a list built from the
            // source's list.
            Copy(model);
        }

        #endregion Constructors

        #region Copy

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            var model = baseModel as SshMonitorModel;
            if (model == null)
                return;

            terminalName = model.terminalName;
            columns = model.columns;
            rows = model.rows;
            width = model.width;
            height = model.height;
            bufferSize = model.bufferSize;
            timeout = model.timeout;

            // Commands is replaced with a new ListModel built from the source's list, whatever
            // this instance held before.
            this.Commands = new ListModel<SshCommandModel>(model.Commands);
        }

        private void SetDefaultValues()
        {
            terminalName = DEFAULT_TERMINAL_NAME;
            columns = DEFAULT_COLUMNS;
            rows = DEFAULT_ROWS;
            width = DEFAULT_WIDTH;
            height = DEFAULT_HEIGHT;
            bufferSize = DEFAULT_BUFFER_SIZE;
            timeout = DEFAULT_TIMEOUT;

            // Gives a fresh instance a new command list, which IsDirty, Equals and SerializeOut
            // all dereference.
            this.Commands = new ListModel<SshCommandModel>();
        }

        #endregion Copy

        #region Properties

        public string TerminalName
        {
            get { return terminalName; }
            set
            {
                if (terminalName != value)
                {
                    terminalName = value;
                    isDirty = true;
                }
            }
        }
        public uint Columns
        {
            get { return columns; }
            set
            {
                if (columns != value)
                {
                    columns = value;
                    isDirty = true;
                }
            }
        }
        public uint Rows
        {
            get { return rows; }
            set
            {
                if (rows != value)
                {
                    rows = value;
                    isDirty = true;
                }
            }
        }
        public uint Width
        {
            get { return width; }
            set
            {
                if (width != value)
                {
                    width = value;
                    isDirty = true;
                }
            }
        }
        public uint Height
        {
            get { return height; }
            set
            {
                if (height != value)
                {
                    height = value;
                    isDirty = true;
                }
            }
        }
        public int BufferSize
        {
            get { return bufferSize; }
            set
            {
                if (bufferSize != value)
                {
                    bufferSize = value;
                    isDirty = true;
                }
            }
        }
        public int Timeout
        {
            get { return timeout; }
            set
            {
                if (timeout != value)
                {
                    timeout = value;
                    isDirty = true;
                }
            }
        }
        public ListModel<SshCommandModel> Commands { get; set; }

        /// <summary>
        /// The model counts as changed if either its own flag or the command list is dirty. For
        /// example, with base.IsDirty false and Commands.IsDirty true, the getter returns true.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                    return true;
                if (this.Commands.IsDirty)
                    return true;
                return false;
            }

            set
            {
                base.IsDirty = value;
                // Clearing sets both flags to false; setting true marks only the base flag and
                // leaves the list's flag as it is.
                if (!value)
                    this.Commands.IsDirty = false;
            }
        }

        #endregion Properties

        #region Serializable

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            byte version = br.ReadByte();
            // Only version 0 is accepted; the two-sided test rejects any other byte with
            // VersionException.
            if (version < VERSION_0 || version > VERSION_0)
                throw new VersionException(this, version);

            terminalName = br.ReadString();
            // Four unsigned 32-bit values follow the name, in the order columns, rows, width,
            // height.
            columns = br.ReadUInt32();
            rows = br.ReadUInt32();
            width = br.ReadUInt32();
            height = br.ReadUInt32();
            bufferSize = br.ReadInt32();
            timeout = br.ReadInt32();

            // The command list is read from the same reader right after the timeout, so it must
            // stay last to match SerializeOut.
            this.Commands = new ListModel<SshCommandModel>(br);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
            bw.WriteString(terminalName);
            bw.Write(columns);
            bw.Write(rows);
            bw.Write(width);
            bw.Write(height);
            bw.Write(bufferSize);
            bw.Write(timeout);

            // Written last, so its position matches the ListModel(br) construction in SerializeIn.
            this.Commands.SerializeOut(bw);
        }

        public override bool Equals(object obj)
        {
            var objAsModel = obj as SshMonitorModel;

            // Requires base equality as well, then every scalar field, and leaves the comparison
            // of the command lists to ListModel.Equals.
            return
                objAsModel != null &&
                base.Equals(obj) &&
                terminalName == objAsModel.terminalName &&
                columns == objAsModel.columns &&
                rows == objAsModel.rows &&
                width == objAsModel.width &&
                height == objAsModel.height &&
                bufferSize == objAsModel.bufferSize &&
                timeout == objAsModel.timeout &&
                this.Commands.Equals(objAsModel.Commands);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Serializable
    }
}
