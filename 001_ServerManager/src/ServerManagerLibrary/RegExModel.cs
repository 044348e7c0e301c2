/*
 * Stores one regular-expression pattern string with an enabled flag and marks the model changed
 * through the inherited isDirty flag. It writes both fields to a binary stream after the base data
 * and a version byte, and reads them back in the same order. Validation is reached through the
 * string indexer for the "Value" column. It resolves the stored value through
 * KeyValueDictionary.Get and checks that the resolved pattern declares a named group whose name
 * equals Key. REGEX pulls out those group names both for this check and for GetKeyFromValue.
 */
namespace ServerManagerLibrary
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text.RegularExpressions;

    [Serializable]
    public class RegExModel : BaseModel
    {
        #region Variables

        /// <summary>
        /// Version One: Initial Release
        /// </summary>
        private const byte VERSION_0 = 0;

        /// <summary>
        /// The value is kept unresolved: IsValueValid, GetKeyFromValue and GetActualValue pass it
        /// through KeyValueDictionary.Get before using it, while ToString and Equals use it as
        /// stored.
        /// </summary>
        private string value;
        private bool enabled;

        #endregion Variables

        #region Properties

        public string Key { get; set; }
        public string Name { get; set; }
        public string Variable { get; set; }

        #endregion Properties

        #region Ctor

        public RegExModel()
        {
        }

        public RegExModel(string value, bool enabled)
        {
            this.value = value;
            this.enabled = enabled;
        }

        public RegExModel(string key, string value, bool enabled)
            : this(value, enabled)
        {
            this.Key = key;
        }

        public RegExModel(BinaryReader br)
            : base(br)
        {
        }

        public RegExModel(RegExModel model)
        {
            Copy(model);
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            // When the source is another BaseModel subtype, only the base state is copied, and
            // value and enabled keep their current contents.
            if (baseModel is RegExModel model)
            {
                this.value = model.value;
                this.enabled = model.enabled;
            }
        }

        #endregion Ctor

        #region Properties

        public string Value
        {
            get => this.value;
            set
            {
                // Assigning an equal string leaves isDirty untouched, so only a real change marks
                // the model as changed.
                if (this.value != value)
                {
                    this.value = value;
                    this.isDirty = true;
                }
            }
        }

        public bool Enabled
        {
            get => this.enabled;
            set
            {
                if (this.enabled != value)
                {
                    this.enabled = value;
                    this.isDirty = true;
                }
            }
        }

        #endregion Properties

        #region Serialization

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            byte version = br.ReadByte();

            // Only version 0 is accepted, and any other byte throws before value and enabled are
            // read. The reads must mirror SerializeOut exactly: base data, version byte, value,
            // then enabled.
            if (version < VERSION_0 || version > VERSION_0)
            {
                throw new VersionException(this, version);
            }

            this.value = br.ReadString();
            this.enabled = br.ReadBoolean();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_0);
            bw.WriteString(this.value);
            bw.Write(this.enabled);
        }

        #endregion Serialization

        #region ValidationErrorInfo

        public override string this[string columnName]
        {
            get
            {
                string result = null;

                // Only the "Value" column is validated; every other column name yields null,
                // meaning no error.
                switch (columnName)
                {
                    case "Value":
                        {
                            result = ValidateValue();
                            break;
                        }
                }

                return result;
            }
        }

        #endregion ValidationErrorInfo

        #region Methods

        public string ValidateValue()
        {
            if (!IsValueValid())
            {
                return Resources.VALIDATION_ERROR_REGEX_COLUMN;
            }

            return null;
        }

        public bool IsValueValid()
        {
            // With no Key there is nothing to look for, so any value, even an empty one, counts as
            // valid.
            if (string.IsNullOrEmpty(this.Key))
            {
                return true;
            }

            if (string.IsNullOrEmpty(this.value))
            {
                return false;
            }

            string actual = KeyValueDictionary.Get(this.value);

            // Example: the resolved pattern "(?<port>\d+)" gives one match whose group 1 is
            // "port". Key "port" is therefore valid, and Key "host" is not.
            foreach (Match match in REGEX.Matches(actual))
            {
                foreach (Group group in match.Groups)
                {
                    // Groups[0] is the Match itself, holding the whole "(?<name" text, so it is
                    // skipped and only the captured name is compared.
                    if (!(group is Match) && group.Value == this.Key)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public string GetKeyFromValue()
        {
            string actual = KeyValueDictionary.Get(this.value);

            foreach (Match match in REGEX.Matches(actual))
            {
                foreach (Group group in match.Groups)
                {
                    // Returns the first captured group name in the resolved pattern, or null when
                    // the pattern declares none.
                    if (!(group is Match))
                    {
                        return group.Value;
                    }
                }
            }

            return null;
        }

        #endregion Methods

        #region OOP Stuff

        /// <summary>
        /// Key, Name and Variable are not compared, so two models with different keys but the same
        /// pattern and flag are equal. GetHashCode combines the same two fields, so equal models
        /// hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            RegExModel model = obj as RegExModel;
            return model != null &&
                   this.value == model.value &&
                   this.enabled == model.enabled;
        }

        public override int GetHashCode()
        {
            int hashCode = -1534611208;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.value);
            hashCode = hashCode * -1521134295 + this.enabled.GetHashCode();
            return hashCode;
        }

        public override string ToString()
        {
            return this.value;
        }

        public string GetActualValue()
        {
            return KeyValueDictionary.Get(this.value);
        }

        #endregion OOP Stuff

        #region Static

        /// <summary>
        /// Matches the literal "(?&lt;", then lazily captures the text up to the next "&gt;". The
        /// lookahead keeps the "&gt;" itself out of the capture.
        /// </summary>
        public static readonly Regex REGEX = new Regex(@"\(\?\<(.+?(?=\>))");

        #endregion Static
    }
}
