/*
 * Extends the base filter-action assignment with options to include a number of preceding and
 * following entries. Inherited data is handled first throughout. The stream constructor lets the
 * base read its part before reading a version byte and four fields, and SerializeOut writes base
 * data before the same block. SetDefaultValues and Equals defer to the base before touching their
 * own fields, and ToString appends a sentence for each enabled option. Setters mark the object
 * dirty only on change.
 */
using System;
using System.IO;

using SM.LogManager.Lib.Logs;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog
{
    /// <summary>
    /// Persisted through the base format plus its own versioned block; the Dats and legacy
    /// constructors leave the four options at false and zero.
    /// </summary>
    [Serializable]
    public class TextLogFilterActionAssignmentCfg: BaseFilterActionAssignmentCfg
    {
        #region Private Data
        //******************************************************************************
        //
        private bool includePreviousEntries;
        //
        //******************************************************************************
        //
        private ushort previousEntryCount;
        //
        //******************************************************************************
        //
        private bool includeFollowingEntries;
        //
        //******************************************************************************
        //
        private ushort followingEntryCount;
        //
        //******************************************************************************
        #endregion


        //******************************************************************************
        //
        private const byte VERSION_1 = 1;
        //
        //******************************************************************************

        //******************************************************************************
        //
        public TextLogFilterActionAssignmentCfg(Dats dats) :
            base(dats)
        {
        }
        //
        //******************************************************************************

        //******************************************************************************
        //
        public TextLogFilterActionAssignmentCfg(TextLogFilterActionAssignmentCfg cfg) :
            base(cfg)
        {
            // Copies the four options directly, bypassing the setters; the base constructor
            // receives the same cfg for inherited state.
            this.includePreviousEntries = cfg.includePreviousEntries;
            this.previousEntryCount = cfg.previousEntryCount;
            this.includeFollowingEntries = cfg.includeFollowingEntries;
            this.followingEntryCount = cfg.followingEntryCount;
        }
        //
        //******************************************************************************

        //******************************************************************************
        //
        public TextLogFilterActionAssignmentCfg(Dats dats, BinaryReader br) :
            base(dats, br)
        {
            // The base constructor has already consumed its part of the stream, so this version
            // byte is the first of this class's block.
            byte version = br.ReadByte();

            // 0 or anything above VERSION_1 is rejected.
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("TextLogFilterActionAssignmentCfg: Invalid version");
            }

            // Read order mirrors SerializeOut: flag, 16-bit count, flag, 16-bit count.
            this.includePreviousEntries = br.ReadBoolean();
            this.previousEntryCount = br.ReadUInt16();
            this.includeFollowingEntries = br.ReadBoolean();
            this.followingEntryCount = br.ReadUInt16();
        }
        //
        //******************************************************************************

        //******************************************************************************
        //
        public TextLogFilterActionAssignmentCfg(ActionCfg actionCfg, FilterCfg filterCfg, RealTimeFACfg legacyFaCfg) :
            base(actionCfg, filterCfg, legacyFaCfg)
        {
        }
        //
        //******************************************************************************


        #region Public Properties
        //******************************************************************************
        //
        public bool IncludePreviousEntries
        {
            get { return this.includePreviousEntries; }
            set
            {
                // Marks dirty only on change, like the other three setters.
                if (this.includePreviousEntries != value)
                {
                    this.includePreviousEntries = value;
                    this.isDirty = true;
                }
            }
        }
        //
        //******************************************************************************

        //******************************************************************************
        //
        public ushort PreviousEntryCount
        {
            // Counts are ushort, so 0 to 65535, and are kept and saved even while the matching
            // include flag is off; ToString here shows them only when the flag is on.
            get { return this.previousEntryCount; }
            set
            {
                if (this.previousEntryCount != value)
                {
                    this.previousEntryCount = value;
                    this.isDirty = true;
                }
            }
        }
        //
        //******************************************************************************

        //******************************************************************************
        //
        public bool IncludeFollowingEntries
        {
            get { return this.includeFollowingEntries; }
            set
            {
                if (this.includeFollowingEntries != value)
                {
                    this.includeFollowingEntries = value;
                    this.isDirty = true;
                }
            }
        }
        //
        //******************************************************************************

        //******************************************************************************
        //
        public ushort FollowingEntryCount
        {
            get { return this.followingEntryCount; }
            set
            {
                if (this.followingEntryCount != value)
                {
                    this.followingEntryCount = value;
                    this.isDirty = true;
                }
            }
        }
        //
        //******************************************************************************
        #endregion


        #region Public Methods
        //******************************************************************************
        //
        public override void SerializeOut(BinaryWriter bw)
        {
            // Base data goes first, so the reading constructor, whose base call runs first, finds
            // this class's version byte right after it.
            base.SerializeOut(bw);

            bw.Write(VERSION_1);
            bw.Write(this.includePreviousEntries);
            bw.Write(this.previousEntryCount);
            bw.Write(this.includeFollowingEntries);
            bw.Write(this.followingEntryCount);

            // After the write the object counts as saved: no longer new and not dirty.
            this.isNew = false;
            this.isDirty = false;
        }
        //
        //******************************************************************************

        //******************************************************************************
        //
        public override void SetDefaultValues()
        {
            // Base defaults come first, then the four options through the setters, so isDirty is
            // set only if one of them actually changes.
            base.SetDefaultValues();
            this.IncludePreviousEntries = false;
            this.PreviousEntryCount = 0;
            this.IncludeFollowingEntries = false;
            this.FollowingEntryCount = 0;
        }
        //
        //******************************************************************************
        #endregion


        #region Comparison
        //******************************************************************************
        //
        public override bool Equals(object obj)
        {
            // The base comparison runs first, so inherited settings must match before the options
            // are checked; a null or foreign obj is rejected at the latest by the cast below.
            if (base.Equals(obj) == false)
            {
                return false;
            }

            TextLogFilterActionAssignmentCfg cfg = obj as TextLogFilterActionAssignmentCfg;

            if (cfg == null)
            {
                return false;
            }

            if (cfg == this)
            {
                return true;
            }

            // Compared through cfg's properties, which return the same fields that are read
            // directly on this side.
            if (this.includePreviousEntries != cfg.IncludePreviousEntries)
            {
                return false;
            }

            if (this.previousEntryCount != cfg.PreviousEntryCount)
            {
                return false;
            }

            if (this.includeFollowingEntries != cfg.IncludeFollowingEntries)
            {
                return false;
            }

            if (this.followingEntryCount != cfg.FollowingEntryCount)
            {
                return false;
            }

            return true;
        }
        //
        //******************************************************************************

        //******************************************************************************
        //
        public override int GetHashCode()
        {
            // The hash comes from the base alone, so the four options do not affect it.
            return base.GetHashCode();
        }
        //
        //******************************************************************************

        //******************************************************************************
        //
        public override string ToString()
        {
            // Builds on the base text and appends one sentence per enabled option, each after two
            // spaces. With previous entries on and a count of 3, "  Include the previous 3
            // entries." is added.
            string s = base.ToString();

            if (this.includePreviousEntries)
            {
                s += string.Format("  Include the previous {0} entries.", this.previousEntryCount);
            }

            if (this.includeFollowingEntries)
            {
                s += string.Format("  Include the following {0} entries.", this.followingEntryCount);
            }

            return s;
        }
        //
        //******************************************************************************
        #endregion
    }
}
