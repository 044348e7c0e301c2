/*
 * Holds which HTML template an export uses: a default file name, plus an optional user override
 * name. It can be saved to and restored from a binary stream that starts with a version byte.
 * FullPath resolves whichever name is in effect against the standard or the custom template
 * directory. The reading constructor takes the default name from the caller, because SerializeOut
 * never writes it.
 */
using System;
using System.IO;

using ServerManager.Lib.IO;

namespace ServerManager.Lib.Export
{
    public class HtmlTemplateCfg
    {
        /// <summary>
        /// The reading constructor accepts only this version byte, and SerializeOut always writes
        /// it.
        /// </summary>
        private const byte VERSION_1 = 1;

        private string defaultValue;
        private bool overrideDefault;
        private string overriddenValue;

        public HtmlTemplateCfg(string defaultValue)
        {
            this.defaultValue = defaultValue;
        }

        /// <summary>
        /// Copies all three fields, so the copy keeps the source's override state.
        /// </summary>
        public HtmlTemplateCfg(HtmlTemplateCfg cfg) : this(cfg.defaultValue)
        {
            overrideDefault = cfg.OverrideDefault;
            overriddenValue = cfg.OverriddenValue;
        }

        public HtmlTemplateCfg(string defaultValue, BinaryReader br) : this(defaultValue)
        {
            // Version
            byte ver = br.ReadByte();
            // Only version 1 passes: 0 throws, and so does 2 or anything higher.
            if (VERSION_1 < ver || 0 == ver)
            {
                throw new Exception("HtmlTemplateCfg: Invalid version");
            }
            overrideDefault = br.ReadBoolean();
            if (overrideDefault)
            {
                overriddenValue = br.ReadString();
                // An override is kept only if its file still exists in the custom template
                // directory; otherwise the OverrideDefault setter clears both the flag and the
                // name, so the instance falls back to the default.
                if (!File.Exists(FileSystemHelper.CustomHtmlTemplatePath + "\\" + overriddenValue))
                {
                    OverrideDefault = false;
                }
            }
        }

        public string DefaultValue
        {
            get
            {
                return defaultValue;
            }
            set
            {
                defaultValue = value;
            }
        }

        public string OverriddenValue
        {
            get
            {
                return overriddenValue;
            }
            set
            {
                overriddenValue = value;
            }
        }

        public bool OverrideDefault
        {
            get
            {
                return overrideDefault;
            }
            set
            {
                overrideDefault = value;
                // Switching the override off also drops the stored name, so SerializeOut, ToString
                // and FullPath see no stale override.
                if (!overrideDefault)
                {
                    overriddenValue = null;
                }
            }
        }

        /// <summary>
        /// Layout is a version byte, the override flag, and the override name only when the flag is
        /// set; the reading constructor reads these fields in the same order.
        /// </summary>
        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(HtmlTemplateCfg.VERSION_1);
            bw.Write(overrideDefault);
            if (overrideDefault)
            {
                bw.Write(overriddenValue);
            }
        }

        public override string ToString()
        {
            // Returns the name in effect: the override name when the flag is set, otherwise the
            // default.
            if (overrideDefault)
            {
                return overriddenValue;
            }
            return defaultValue;
        }

        public string FullPath
        {
            get
            {
                // For example, with no override and default "a.html", this gives HtmlTemplatePath
                // + "\a.html"; with an override it uses CustomHtmlTemplatePath and the override
                // name instead.
                return (!overrideDefault ? FileSystemHelper.HtmlTemplatePath : FileSystemHelper.CustomHtmlTemplatePath) + "\\" +
                    (!overrideDefault ? defaultValue : overriddenValue);
            }
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            HtmlTemplateCfg comparator = obj as HtmlTemplateCfg;
            if (comparator == null)
            {
                return false;
            }

            // All three fields must match, compared as string values.
            if (defaultValue != comparator.defaultValue)
            {
                return false;
            }

            if (overrideDefault != comparator.overrideDefault)
            {
                return false;
            }

            if (overriddenValue != comparator.overriddenValue)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
