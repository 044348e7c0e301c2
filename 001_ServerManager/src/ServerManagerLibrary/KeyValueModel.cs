/*
 * Holds a named string value that can be copied from another model, validated per column, and
 * written to or read from a binary stream. The base model's fields always come first in the
 * stream, then a version byte, then the value, so reading and writing must keep that order. Only
 * version 0 data is accepted.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class KeyValueModel : BaseGroupAssignmentModel
    {
        private const byte VERSION_0 = 0;

        public string value;

        // Construction
        public KeyValueModel()
        {
            // A new model starts with an empty value, so IsValueValid reports false until Value is
            // set.
            name = "%%";
            value = string.Empty;
        }

        public KeyValueModel(BinaryReader br)
            : base(br)
        {
        }

        public KeyValueModel(KeyValueModel model)
            : base(model, false)
        {
        }

        public KeyValueModel(KeyValueModel model, bool copy = false)
            : base(model, copy)
        {
        }

        public override void Copy(BaseModel baseModel)
        {
            // Copying onto itself is skipped.
            if (this == baseModel)
                return;

            // Base fields are copied first. The value is taken only when the source is also a
            // KeyValueModel, so other models copy just the base part.
            base.Copy(baseModel);

            KeyValueModel model = baseModel as KeyValueModel;
            if (model != null)
            {
                value = model.value;
            }
        }

        #region Accessors
        public string Value
        {
            get
            {
                return value;
            }

            set
            {
                // isDirty is set only when the value actually changes, so assigning the same
                // string leaves the model clean.
                if (this.value != value)
                {
                    this.value = value;
                    isDirty = true;
                }
            }
        }

        #endregion Accessors

        #region Methods

        #region Abstract
        public override string GenerateNameFromValues()
        {
            return Name;
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // The version byte follows the base fields and comes before the value, matching
            // SerializeOut.
            int version = br.ReadByte();
            // With a single version, any byte other than 0 (for example 1) throws before the value
            // is read.
            if (version < VERSION_0 || version > VERSION_0)
                throw new VersionException(this, version);

            value = br.ReadString();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
            bw.WriteString(value);
        }
        #endregion Abstract

        #region Validation
        /// <summary>
        /// Returns an error message for the Name or Value column, and null for valid input or any
        /// other column name.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == "Name")
                    return ValidateName();
                else if (columnName == "Value")
                    return ValidateValue();
                return null;
            }
        }

        public string ValidateName()
        {
            if (!IsNameValid())
                return Resources.VALIDATION_ERROR_NAME;
            return null;
        }

        public string ValidateValue()
        {
            if (!IsValueValid())
                return Resources.VALIDATION_ERROR_VALUE;

            return null;
        }

        public bool IsValueValid()
        {
            // Null and empty both fail. A string of spaces passes.
            if (String.IsNullOrEmpty(value))
                return false;

            return true;
        }
        #endregion Validation

        public override String ToString()
        {
            return Name;
        }

        #endregion Methods
    }
}
