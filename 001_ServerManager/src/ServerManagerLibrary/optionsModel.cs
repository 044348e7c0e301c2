/*
 * Application options: an auto-update flag, a report scheduler Id, the UI language and a nested
 * WebProxyModel, with setters that mark the model dirty when a value changes. IsDirty is also true
 * when the proxy is dirty, and clearing it clears both. SerializeOut always writes version 3.
 * SerializeIn also reads older versions and fills the fields that arrived later with defaults: the
 * proxy came in version 1, the language in version 2 and the schedule Id in version 3.
 */
using System.IO;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Legacy name Options
    /// </summary>
    public class OptionsModel : BaseModel
    {
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;
        private const byte VERSION_3 = 3;
        public WebProxyModel WebProxyModel { get; private set; }

        private bool autoUpdateEnabled;

        private uint scheduleId;

        /// <summary>
        /// Used by the parameterless constructor and whenever a loaded language is null or empty.
        /// </summary>
        private const string DEFAULT_LANGUAGE = "en-US";

        private string language;

        #region Constructor

        public OptionsModel()
        {
            this.autoUpdateEnabled = true;
            this.WebProxyModel = new WebProxyModel();
            this.language = DEFAULT_LANGUAGE;
        }

        /// <summary>
        /// Passes the stream to the base constructor; the defaults of the parameterless constructor
        /// are not applied here.
        /// </summary>
        public OptionsModel(BinaryReader br)
        : base(br)
        { }

        #endregion

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            if (baseModel is OptionsModel model)
            {
                // Copying goes through the setters, so values that differ mark this model dirty.
                AutoUpdateEnabled = model.autoUpdateEnabled;

                ScheduleId = model.scheduleId;

                // Makes sure a proxy exists before copying into it.
                if (WebProxyModel == null) WebProxyModel = new WebProxyModel();

                this.WebProxyModel.Copy(model.WebProxyModel);

                Language = model.language;
            }
        }

        #region Properties

        public bool AutoUpdateEnabled
        {
            get { return autoUpdateEnabled; }
            set
            {
                if (autoUpdateEnabled != value)
                {
                    this.autoUpdateEnabled = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Schedule Id used by report scheduler.
        /// </summary>
        public uint ScheduleId
        {
            get { return scheduleId; }
            set
            {
                if (scheduleId != value)
                {
                    scheduleId = value;
                    this.isDirty = true;
                }
            }
        }

        public string Language
        {
            get { return language; }
            set
            {
                if (language != value)
                {
                    language = value;
                    this.isDirty = true;
                }
            }
        }

        #endregion Properties

        #region IDirty Interface

        public override bool IsDirty
        {
            get
            {
                if (this.isDirty == true)
                {
                    return true;
                }

                if (this.WebProxyModel.IsDirty == true)
                {
                    return true;
                }

                return false;
            }
            // Setting true marks only this model; setting false also clears the proxy's flag.
            set
            {
                this.isDirty = value;

                if (value == false)
                {
                    this.WebProxyModel.IsDirty = false;
                }
            }
        }

        #endregion

        #region Serialize

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();

            if (version < VERSION_0 || version > VERSION_3)
            {
                throw new VersionException(this, version);
            }

            // Stream order: auto-update, schedule Id (version 3), proxy (version 1 and up),
            // language (version 2 and up).
            this.autoUpdateEnabled = br.ReadBoolean();

            // Before version 3 there is no schedule Id in the stream, so scheduleId keeps its
            // current value, 0 on a fresh instance.
            if (version > VERSION_2)
            {
                this.scheduleId = br.ReadUInt32();
            }

            // Version 0 streams have no proxy data, so a default proxy with port 80 is created.
            if (version > VERSION_0)
            {
                this.WebProxyModel = new WebProxyModel(br);
            }
            else
            {
                this.WebProxyModel = new WebProxyModel();
            }

            if (version > VERSION_1)
            {
                this.language = br.ReadString();
            }

            // Covers a language left empty because the stream has none and an empty stored
            // language; for example, a version 1 stream loaded into a fresh instance ends with
            // en-US.
            if (string.IsNullOrEmpty(this.language))
            {
                this.language = DEFAULT_LANGUAGE;
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_3);

            bw.Write(this.autoUpdateEnabled);

            // Written every time, because version 3 always includes it.
            bw.Write(this.scheduleId);

            this.WebProxyModel.SerializeOut(bw);

            bw.WriteString(this.language);
        }
        #endregion Serialize
    }
}
