/*
 * Base for auto-configuration entries read from a binary stream in a fixed order: directory
 * service id, path, enabled and recurse flags, an exclusion list, a schedule, an optional filter
 * id, then email settings. The caller supplies the id and version, and the version decides which
 * optional fields exist. Only the filter's id is stored, and FilterCfg resolves it on each access.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SM.Dat;
using SM.DirectoryServices.Filters;
using SM.Schedule;
namespace SM.AutoConfig
{
    public abstract class BaseAutoConfigCfg
    {
        protected uint id;
        protected uint dsCfgId;
        protected string path;
        protected bool enabled;
        protected bool recurse;
        protected List<string> exclusions = new List<string>();
        protected ScheduleCfg scheduleCfg;
        protected uint filterId;
        protected bool emailEnabled;
        protected string emailAddress;
        protected string emailSubject;
        protected byte version;

        const byte BASE_VERSION_1 = 1;
        const byte BASE_VERSION_2 = 2;
        protected const byte BASE_VERSION_3 = 3;
        protected const byte BASE_VERSION_4 = 4;
        // Version 1:
        //		Added: recurse
        //		Added: schedCfg (optional)
        // Version 2:
        //		Added check for schedule
        // Version 3:
        //		Changed exclusions from paths to container names
        // Version 4:
        //		Added: filterId

        public BaseAutoConfigCfg(uint id, byte version, BinaryReader br)
        {
            this.id = id;
            this.version = version;

            dsCfgId = br.ReadUInt32();
            path = br.ReadString();
            enabled = br.ReadBoolean();
            // Version 0 records have no recurse flag, so recurse defaults to false.
            recurse = (version >= BASE_VERSION_1) ? br.ReadBoolean() : false;
            // The exclusion count is a ushort, which allows up to 65535 entries.
            ushort count = br.ReadUInt16();
            for (int i = 0; i < count; i++)
                exclusions.Add(br.ReadString());

            // From version 2 on, a byte precedes the schedule and goes to the ScheduleCfg
            // constructor that takes it. Older records use the other constructor.
            if (version >= BASE_VERSION_2)
                scheduleCfg = new ScheduleCfg(br.ReadByte(), br);
            else
                scheduleCfg = new ScheduleCfg(br);

            // Before version 4, filterId stays 0.
            if (version >= BASE_VERSION_4)
                filterId = br.ReadUInt32();

            emailEnabled = br.ReadBoolean();
            emailAddress = br.ReadString();
            emailSubject = br.ReadString();
        }

        public uint Id { get { return id; } }
        public uint DSCfgId { get { return dsCfgId; } }
        public string Path { get { return path; } }
        public bool Enabled { get { return enabled; } }
        public bool Recurse { get { return recurse; } }
        public List<string> Exclusions { get { return exclusions; } }
        public ScheduleCfg ScheduleCfg { get { return scheduleCfg; } }
        public uint FilterId { get { return filterId; } }
        /// <summary>
        /// Looks up ActiveDirectoryFiltersDat on every read, so the result follows that store
        /// rather than a copy held here.
        /// </summary>
        public FilterCfg FilterCfg { get { return ActiveDirectoryFiltersDat.GetItem(filterId); } }
        public bool EmailEnabled { get { return emailEnabled; } }
        public string EmailAddress { get { return emailAddress; } }
        public string EmailSubject { get { return emailSubject; } }
    }
}
