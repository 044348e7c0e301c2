/*
 * Holds the criteria of a syslog filter: eight severity switches, all on by default, and four
 * pattern strings for application, process id, message id and data. The strings are persisted, but
 * the four public Regex fields are not. InitializeRegExVariables builds the Regex fields from the
 * strings, so it must run after loading and again after every SerializeOut, which clears them.
 * SerializeIn accepts version 0, which holds severities only, or version 1, which adds the four
 * strings. Copy, the setters and Equals cover all twelve settings.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace ServerManagerLibrary
{
    [Serializable]
    public class SyslogFilterCriteriaModel : BaseFilterCriteriaModel
    {
        #region Variables

        /// <summary>
        /// Field initializers run before any base constructor, so every severity starts enabled
        /// whichever constructor is used.
        /// </summary>
        private bool emergency = true;
        private bool alert = true;
        private bool critical = true;
        private bool error = true;
        private bool warning = true;
        private bool notice = true;
        private bool info = true;
        private bool debug = true;
        /// <summary>
        /// These four strings are the source text of the four compiled patterns below. The
        /// parameterless constructor sets them to empty, and the other constructors do not assign
        /// them here.
        /// </summary>
        private string applications;
        private string processIds;
        private string messageIds;
        private string data;

        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;

        /// <summary>
        /// The four compiled patterns are excluded from serialization and derived from the strings
        /// above. They are null by default and null again after each SerializeOut.
        /// </summary>
        [System.NonSerialized]
        public Regex regApplication;
        [System.NonSerialized]
        public Regex regProcessId;
        [System.NonSerialized]
        public Regex regMessageId;
        [System.NonSerialized]
        public Regex regData;

        #endregion

        #region Constructors

        public SyslogFilterCriteriaModel() : base()
        {
            this.applications = string.Empty;
            this.processIds = string.Empty;
            this.messageIds = string.Empty;
            this.data = string.Empty;
        }

        public SyslogFilterCriteriaModel(BinaryReader br) : base(br) { }

        public SyslogFilterCriteriaModel(BaseFilterCriteriaModel model) : base(model) { }

        #endregion

        #region Methods

        public override void Copy(BaseModel baseModel)
        {
            // The base copy runs for any model, but the syslog fields are copied only from another
            // syslog criteria object. The compiled patterns are not copied, so they reflect this
            // object's previous strings until InitializeRegExVariables runs again.
            base.Copy(baseModel);

            if (baseModel is SyslogFilterCriteriaModel model)
            {
                emergency = model.emergency;
                alert = model.alert;
                critical = model.critical;
                error = model.error;
                warning = model.warning;
                notice = model.notice;
                info = model.info;
                debug = model.debug;
                applications = model.applications;
                processIds = model.processIds;
                messageIds = model.messageIds;
                data = model.data;
            }
        }

        #endregion

        #region Properties

        public bool Emergency
        {
            get
            {
                return emergency;
            }
            set
            {
                // An equal value leaves isDirty untouched, and every setter below follows the same
                // rule.
                if (emergency != value)
                {
                    emergency = value;
                    isDirty = true;
                }
            }
        }

        public bool Alert
        {
            get
            {
                return alert;
            }
            set
            {
                if (alert != value)
                {
                    alert = value;
                    isDirty = true;
                }
            }
        }

        public bool Critical
        {
            get
            {
                return critical;
            }
            set
            {
                if (critical != value)
                {
                    critical = value;
                    isDirty = true;
                }
            }
        }

        public bool Error
        {
            get
            {
                return error;
            }
            set
            {
                if (error != value)
                {
                    error = value;
                    isDirty = true;
                }
            }
        }

        public bool Warning
        {
            get
            {
                return warning;
            }
            set
            {
                if (warning != value)
                {
                    warning = value;
                    isDirty = true;
                }
            }
        }

        public bool Notice
        {
            get
            {
                return notice;
            }
            set
            {
                if (notice != value)
                {
                    notice = value;
                    isDirty = true;
                }
            }
        }

        public bool Info
        {
            get
            {
                return info;
            }
            set
            {
                if (info != value)
                {
                    info = value;
                    isDirty = true;
                }
            }
        }

        public bool Debug
        {
            get
            {
                return debug;
            }
            set
            {
                if (debug != value)
                {
                    debug = value;
                    isDirty = true;
                }
            }
        }

        public string Applications
        {
            get
            {
                return applications;
            }
            set
            {
                // Changing the string does not rebuild regApplication, so the compiled pattern
                // stays stale until InitializeRegExVariables runs; the same holds for the other
                // three strings.
                if (applications != value)
                {
                    applications = value;
                    isDirty = true;
                }
            }
        }

        public string ProcessIds
        {
            get
            {
                return processIds;
            }
            set
            {
                if (processIds != value)
                {
                    processIds = value;
                    isDirty = true;
                }
            }
        }

        public string MessageIds
        {
            get
            {
                return messageIds;
            }
            set
            {
                if (messageIds != value)
                {
                    messageIds = value;
                    isDirty = true;
                }
            }
        }

        public string Data
        {
            get
            {
                return data;
            }
            set
            {
                if (data != value)
                {
                    data = value;
                    isDirty = true;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The binary deserialization method.
        /// </summary>
        /// <param name="br"></param>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            // The version byte follows the base data, and anything above 1 throws before the
            // severities are read.
            byte version = br.ReadByte();

            if (version < VERSION_0 || version > VERSION_1)
            {
                throw new VersionException(this, version);
            }

            emergency = br.ReadBoolean();
            alert = br.ReadBoolean();
            critical = br.ReadBoolean();
            error = br.ReadBoolean();
            warning = br.ReadBoolean();
            notice = br.ReadBoolean();
            info = br.ReadBoolean();
            debug = br.ReadBoolean();

            // A version-0 record holds severities only, so the four strings keep the values they
            // held before the call; these are null for an object whose constructor never assigned
            // them.
            if (version > VERSION_0)
            {
                applications = br.ReadString();
                processIds = br.ReadString();
                messageIds = br.ReadString();
                data = br.ReadString();
            }
        }

        /// <summary>
        /// The binary serialization method.
        /// </summary>
        /// <param name="bw"></param>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            // Version 1 with all four strings is always written, so a version-0 record is upgraded
            // on its next save; the write order must mirror SerializeIn.
            bw.Write(VERSION_1);
            bw.Write(emergency);
            bw.Write(alert);
            bw.Write(critical);
            bw.Write(error);
            bw.Write(warning);
            bw.Write(notice);
            bw.Write(info);
            bw.Write(debug);
            bw.WriteString(applications);
            bw.WriteString(processIds);
            bw.WriteString(messageIds);
            bw.WriteString(data);

            // The compiled patterns are dropped after each save, so InitializeRegExVariables must
            // be called again before these fields are read.
            regApplication = null;
            regProcessId = null;
            regMessageId = null;
            regData = null;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Must be called on save and on load because we don't serialize regular expression objects,
        /// they should be created after deserialization using this method.
        /// </summary>
        public override void InitializeRegExVariables()
        {
            // Base patterns are built first, then one Regex for each syslog string.
            base.InitializeRegExVariables();

            // The three id strings go straight to the factory whether null or not; only data gets
            // a null check below.
            regApplication = RegExExtentions.CreateInstance(applications);
            regProcessId = RegExExtentions.CreateInstance(processIds);
            regMessageId = RegExExtentions.CreateInstance(messageIds);

            // The data pattern is built through the same shared factory as the id patterns.
            if (data != null)
            {
                regData = RegExExtentions.CreateInstance(data);
            }
            else
            {
                // A null data string leaves regData null, for example after a version-0 record is
                // read into an object that never assigned data.
                regData = null;
            }
        }

        #endregion

        #region Compare

        /// <summary>
        /// The severity flags and the four pattern strings are all compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Base criteria are compared first, and a mismatch there, or a non-syslog object,
            // makes the result false before any severity is checked.
            if (!base.Equals(obj))
            {
                return false;
            }

            SyslogFilterCriteriaModel model = obj as SyslogFilterCriteriaModel;
            if (model == null)
            {
                return false;
            }

            if (emergency != model.emergency)
            {
                return false;
            }
            if (alert != model.alert)
            {
                return false;
            }
            if (critical != model.critical)
            {
                return false;
            }
            if (error != model.error)
            {
                return false;
            }
            if (warning != model.warning)
            {
                return false;
            }
            if (notice != model.notice)
            {
                return false;
            }
            if (info != model.info)
            {
                return false;
            }
            if (debug != model.debug)
            {
                return false;
            }
            // C# string inequality is ordinal and case-sensitive, so patterns that differ only in
            // case make the models unequal. The compiled Regex fields are not compared.
            if (applications != model.applications || processIds != model.processIds ||
                messageIds != model.messageIds || data != model.data)
            {
                return false;
            }

            return true;
        }

        /// <returns>hash code for the Object</returns>
        /// <remarks>Since we Overload the Equal() we also have to override the GetHashCode()</remarks>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
