using System;
using System.IO;
using System.Text.RegularExpressions;

namespace ServerManagerLibrary
{
    /// <summary>
    /// The base class to store the filter criteria common criteria properties.
    /// 
    /// This data is serialized using the BinaryWriter and BinaryReader classes. Do not change the
    /// data orders or data types in the serialized methods of thie class. Doing so will prevent
    /// the data stream from being read in older versions of the application.
    /// </summary>
    [Serializable]
    public class BaseFilterCriteriaModel : BaseModel
    {
        #region Version Constants
        private const byte VERSION_0 = 0x00;
	    private const byte VERSION_1 = 0x01;
        #endregion

        #region Data vars
        private FilterVisibiliyTypes visibility;
		private FilterTextRuleTypes textRule;
        protected string text;
        protected bool matchCase, useRegEx;

        // Version 1
        private string hosts;
        private string logs;
        #endregion

        // The following properties are used to optimized the filtering process for use with the
        // C# filter.
        [NonSerialized]
		public Regex regExHost;
		[NonSerialized]
		public Regex regExLog;

        /// <summary>
        /// The default constructor of the common vars model class.
        /// </summary>
        public BaseFilterCriteriaModel()
        {
            text = string.Empty;

            // Version 1
            hosts = string.Empty;
            logs = string.Empty;
        }

        /// <summary>
        /// This constructor will deserialize the data for this object from a stream.
        /// </summary>
        /// <param name="br">BinaryReader used to deserialize the data.</param>
        public BaseFilterCriteriaModel(BinaryReader br)
            : base(br)
        {
        }

        /// <summary>
        /// This constructor copies all properties from the source object.
        /// </summary>
        /// <param name="model"></param>
        public BaseFilterCriteriaModel(BaseFilterCriteriaModel model)
        {
            Copy(model);
        }

        /// <summary>
        /// This method copies all the data from the parameter or base model type to this copy.
        /// </summary>
        /// <param name="baseModel">The model to copy the data from.</param>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            if (baseModel is BaseFilterCriteriaModel m)
            {
                // The dirty flag is copied too, so a copy of an edited criteria still reports
                // unsaved changes.
                isDirty = m.isDirty;

                visibility = m.visibility;
                textRule = m.textRule;
                text = m.text;
                matchCase = m.matchCase;
                useRegEx = m.useRegEx;

                // Version 1
                hosts = m.hosts;
                logs = m.logs;
            }
        }

        /// <summary>
        /// This property is used to get or set the inclusion/exclusion state of the filter criteria.
        /// </summary>
		public FilterVisibiliyTypes Visibility
        {
			get { return visibility; }
			set { if (visibility != value) { visibility = value; isDirty = true; } }
		}

        /// <summary>
        /// This property is used to get or set the search rule criteria for the application/host
        /// and log filter text.
        /// </summary>
		public FilterTextRuleTypes TextRule
        {
			get { return textRule; }
			set { if (textRule != value) { textRule = value; isDirty = true; } }
		}

		/// <summary>
		/// This property is used to get or set the text criteria for the application/host and log
		/// filter search.
		/// </summary>
        public string Text
        {
			get { return text; }
			set { if (text != value) { text = value; isDirty = true; } }
		}

        /// <summary>
        /// This property is used to set or get if case should be taken into account when searching
        /// application/host and log files.
        /// </summary>
		public bool MatchCase
        {
			get { return matchCase; }
			set { if (matchCase != value) { matchCase = value; isDirty = true; } }
		}

        /// <summary>
        /// This property is used to get or set if the search test uses the regular expression rules
        /// or the simple “wildcard” rule set.
        /// </summary>
		public bool UseRegEx
        {
			get { return useRegEx; }
			set { if (useRegEx != value) { useRegEx = value; isDirty = true; } }
		}

        /// <summary>
        /// This property is used to get or set the list of host names to locate the log files in.
        /// </summary>
        public string Hosts
        {
            get { return hosts; }
            set { if (hosts != value) { hosts = value; isDirty = true; } }
        }

        /// <summary>
        /// This property is used to get or set the list of log names to filter against.
        /// </summary>
        public string Logs
        {
            get { return logs; }
            set { if (logs != value) { logs = value; isDirty = true; } }
        }

        /// <summary>
        /// This method does the deserialization of the data for this object from a data stream.
        /// </summary>
        /// <param name="br">BinaryReader used to deserialize the data.</param>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            
			// The version byte comes right after the base class data; any other byte makes the
			// stream unreadable here, so a value above 1 throws a VersionException.
			var version = br.ReadByte();
			if (version < VERSION_0 || version > VERSION_1)
				throw new VersionException(this, version);

			visibility = (FilterVisibiliyTypes)br.ReadByte();
			textRule = (FilterTextRuleTypes)br.ReadByte();
			text = br.ReadString();
			matchCase = br.ReadBoolean();
			useRegEx = br.ReadBoolean();

            // Version 0 streams end after useRegEx, so hosts and logs are read only when the
            // version is 1 or higher.
            if (version > VERSION_0)
            {
                hosts = br.ReadString();
                logs = br.ReadString();
            }
            else
            {
                // These are here only for when reading a prior version file during upgrades.
                hosts = string.Empty;
                logs = string.Empty;
            }
        }

        /// <summary>
        /// This method does the serialization of this object to a data stream.
        /// </summary>
        /// <param name="bw">BinaryWriter used to serialize the data.</param>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            
			// Always write the newest version, which older readers accept as long as new fields
			// are only ever appended after logs.
			bw.Write(VERSION_1);
			// Both enums are stored as a single byte, so their values must stay within 0 to 255
			// and existing values must not be renumbered.
			bw.Write((byte)visibility);
			bw.Write((byte)textRule);
			bw.WriteString(text);
			bw.Write(matchCase);
            bw.Write(useRegEx);

            // This field order has to match SerializeIn exactly: visibility, textRule, text,
            // matchCase, useRegEx, hosts, logs.
            bw.Write(hosts);
            bw.WriteString(logs);
            
            // Delete the now serialized (and compiled object if the C# filter) objects so the
            // filtering process is optimized prior to the next time the cache is filtered
            // (versus cleaned).
            regExHost = null;
            regExLog = null;
        }

        /// <summary>
        /// This method is used by the binding system to check if the Text bindged value is valid.
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns>String with an error if the data is not valid.</returns>
        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    // Only the Text column is validated; every other column name returns null,
                    // meaning no error.
                    case "Text":
                        return ValidateValue();
                }

                return null;
            }
        }
        /// <summary>
        /// This method validates the data and returns an error message if not.
        /// </summary>
        /// <returns></returns>
        public string ValidateValue()
        {
            if (IsValueValid() == false)
                return Resources.VALIDATION_ERROR_FILTER_VALUE;

            return null;
        }

        /// <summary>
        ///  This method validates the data and returns a true or false.
        /// </summary>
        /// <returns></returns>
        public bool IsValueValid()
        {
            // Empty text is allowed only for a plain wildcard search; case matching or a regular
            // expression needs text to act on.
            if (MatchCase || UseRegEx)
                if (string.IsNullOrEmpty(Text))
                    return false;

            return true;
        }

        /// <summary>
        /// This method is the initialization of the host and log variables based on version to
        /// allow the “wildcard” to be compiled in advance and optimize the filter process.
        /// </summary>
        public virtual void InitializeRegExVariables()
        {
            // Convert the hosts value to produce a compiled object.
            regExHost = RegExExtentions.CreateInstance(KeyValueDictionary.Get(hosts));

            // Convert the logs value to produce a compiled object.
            regExLog = RegExExtentions.CreateInstance(KeyValueDictionary.Get(logs));
        }

        /// <summary>
        /// This method is used to check if the object and the model being passed in are the
        /// same type and contain the same values.
        /// </summary>
        /// <param name="obj">Object to compare to.</param>
        /// <returns>True if the object are the same or false if not.</returns>
        public override bool Equals(object obj)
        {
            // Equality is by value over every serialized field, so two separately loaded criteria
            // with the same settings compare equal.
            if (obj == this)
                return true;

            if (!(obj is BaseFilterCriteriaModel m))
                return false;

            if (visibility != m.visibility)
                return false;

            if (textRule != m.textRule)
                return false;

            if (text != m.text)
                return false;

            if (matchCase != m.matchCase)
                return false;

            if (useRegEx != m.useRegEx)
                return false;

            // Version 1
            if(hosts != m.hosts)
                return false;

            if (logs != m.logs)
                return false;

            return true;
        }

        /// <summary>
        /// This method is used to generate a unique hash value for this object.
        /// </summary>
        /// <returns>The generated hash value for this type.</returns>
        public override int GetHashCode()
        {
            // The hash stays the base hash even though Equals compares values, so equal objects
            // are not guaranteed to share a hash.
            return base.GetHashCode();
        }
    }
}
