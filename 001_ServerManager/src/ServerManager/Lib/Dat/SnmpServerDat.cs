/*
 * Stores and persists the settings of an SNMP trap receiver: on/off flag, port, bind address,
 * save-all and DNS lookup flags, a default trap template id, OID-to-alias mappings and accepted
 * community names. Property setters and mapping methods raise isDirty only when a value really
 * changes, and some mapping methods also call Save at once. SerializeIn and SerializeOut handle
 * the fields in the same fixed order under synchObject, and the community list is read only from
 * data stored at version 2 or later. InitializeAndSave picks a default trap template by name from
 * TemplatesDat when none is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ServerManager.Lib.Ipc.Client;
using System.IO;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Dat
{
    public class SnmpServerDat : BaseDat
    {

        /// <summary>
        /// Zero means no template is chosen: the DefaultSnmpTrapCfg setter writes 0 for null, and
        /// InitializeAndSave treats 0 as unset.
        /// </summary>
        uint defaultSnmpTrapCfgId = 0;
        bool enabled = true;
        /// <summary>
        /// 162 is the standard SNMP trap port.
        /// </summary>
        UInt16 port = 162;
        string bindAddress = "0.0.0.0";
        bool saveAll = true;
        bool dnsLookup = true;
        Dictionary<string, string> mappings = new Dictionary<string, string>();
        List<string> communities = new List<string>();

        /// <summary>
        /// Version always reports VERSION_2, so data is written in the version 2 layout;
        /// SerializeIn compares the stored version with VERSION_2 to decide whether a community
        /// list follows the mappings.
        /// </summary>
        byte VERSION_1 = 0x01;
        byte VERSION_2 = 0x02;

        #region Constructors

        public SnmpServerDat(IpcClient ipcClient, Dats dats)
            : base(ipcClient, dats)
        { }

        public SnmpServerDat(Dats dats)
            : base(dats, "snmpserver.dat")
        { }

        /// <summary>
        /// Mappings and communities are copied entry by entry into this object's own collections,
        /// so later edits to either object's collections don't reach the other.
        /// </summary>
        public SnmpServerDat(SnmpServerDat dat)
            : base(dat.ipcClient, dat.dats)
        {
            this.enabled = dat.enabled;
            this.port = dat.port;
            this.bindAddress = dat.bindAddress;
            this.saveAll = dat.saveAll;
            this.defaultSnmpTrapCfgId = dat.defaultSnmpTrapCfgId;
            this.dnsLookup = dat.dnsLookup;
            foreach (KeyValuePair<string, string> kp in dat.mappings)
            {
                this.mappings.Add(kp.Key, kp.Value);
            }
            this.communities.AddRange(dat.communities);
        }

        #endregion
        #region Base Members

        protected override byte Version
        {
            get { return VERSION_2; }
        }

        public override DatFileTypes FileType
        {
            get { return DatFileTypes.SnmpServerDat; }
        }

        #endregion
        #region Public Properties

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                // Comparing before assigning keeps isDirty unchanged when the same value is set
                // again; the other setters follow the same pattern.
                if (enabled != value)
                {
                    enabled = value;
                    isDirty = true;
                }
            }
        }

        public UInt16 Port
        {
            get { return port; }
            set
            {
                if (port != value)
                {
                    port = value;
                    isDirty = true;
                }
            }
        }

        public string BindAddress
        {
            get { return bindAddress; }
            set
            {
                if (bindAddress != value)
                {
                    bindAddress = value;
                    isDirty = true;
                }
            }
        }

        public bool SaveAll
        {
            get { return saveAll; }
            set
            {
                if (saveAll != value)
                {
                    saveAll = value;
                    isDirty = true;
                }
            }
        }

        public uint DefaultSnmpTrapCfgId
        {
            get { return defaultSnmpTrapCfgId; }
            set
            {
                if (defaultSnmpTrapCfgId != value)
                {
                    defaultSnmpTrapCfgId = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// The getter resolves the stored id through TemplatesDat on each read.
        /// </summary>
        public TemplateCfg DefaultSnmpTrapCfg
        {
            get { return dats.TemplatesDat.GetItem(defaultSnmpTrapCfgId); }
            set
            {
                // Passing null clears the default to 0 through DefaultSnmpTrapCfgId, so the dirty
                // check still applies.
                if (value == null)
                {
                    DefaultSnmpTrapCfgId = 0;
                    return;
                }
                // A template of any other type is ignored and the previous id stays.
                if (value.BaseCfg.Type == TemplateTypes.SnmpTrap)
                {
                    DefaultSnmpTrapCfgId = value.Id;
                }
            }
        }

        public bool DnsLookup
        {
            get { return dnsLookup; }
            set
            {
                if (dnsLookup != value)
                {
                    dnsLookup = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// A new OID is added and saved at once, while changing the alias of an existing OID only
        /// marks the data dirty and waits for a later save.
        /// </summary>
        public void AddMapping(string oid, string alias)
        {
            if (!mappings.ContainsKey(oid))
            {
                mappings.Add(oid, alias);
                isDirty = true;
                Save();
            }
            else
            {
                if (mappings[oid] != alias)
                {
                    mappings[oid] = alias;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Renames or re-aliases one mapping. For example, with {"1.3.6":"a"},
        /// UpdateMapping("1.3.6","1.3.7","b") leaves {"1.3.7":"b"}. An unknown previousOid changes
        /// nothing, yet Save still runs.
        /// </summary>
        public void UpdateMapping(string previousOid, string newOid, string alias)
        {
            if (mappings.ContainsKey(previousOid))
            {
                if (previousOid != newOid)
                {
                    mappings.Remove(previousOid);
                    // If newOid is already a key, its alias is replaced.
                    mappings[newOid] = alias;
                    isDirty = true;
                }
                else
                {
                    if (mappings[previousOid] != alias)
                    {
                        mappings[previousOid] = alias;
                        isDirty = true;
                    }
                }
            }
            Save();
        }

        /// <summary>
        /// Unlike AddMapping and ClearMappings, removal only marks the data dirty and does not
        /// save.
        /// </summary>
        public void RemoveMapping(string oid)
        {
            if (mappings.ContainsKey(oid))
            {
                mappings.Remove(oid);
                isDirty = true;
            }
        }

        public void ClearMappings()
        {
            // An already empty dictionary is left alone, so no save happens.
            if (mappings.Count > 0)
            {
                mappings.Clear();
                isDirty = true;
                Save();
            }
        }

        /// <summary>
        /// Returns null for an OID with no mapping, rather than throwing as the indexer would.
        /// </summary>
        public string GetMapping(string oid)
        {
            if (mappings.ContainsKey(oid))
            {
                return mappings[oid];
            }
            return null;
        }

        /// <summary>
        /// Returns the live dictionary, so changes made through it do not set isDirty.
        /// </summary>
        public Dictionary<string, string> Mappings
        {
            get { return mappings; }
        }

        /// <summary>
        /// The community names whose traps are accepted (from version 2 on); with none, the SNMP
        /// server accepts "public".
        /// </summary>
        public List<string> Communities
        {
            // The live list is returned, so adding or removing names here does not set isDirty.
            get { return communities; }
        }

        #endregion
        #region Serialization

        /// <summary>
        /// Fields must be read in exactly the order SerializeOut writes them, or every later value
        /// is misread.
        /// </summary>
        protected override void SerializeIn(BinaryReader br)
        {
            lock (synchObject)
            {
                enabled = br.ReadBoolean();
                port = br.ReadUInt16();
                bindAddress = br.ReadString();
                saveAll = br.ReadBoolean();
                defaultSnmpTrapCfgId = br.ReadUInt32();
                dnsLookup = br.ReadBoolean();

                int mappingCount = br.ReadInt32();
                // Clearing first makes a reload replace the mappings instead of merging with them.
                mappings.Clear();
                for (int i = 0; i < mappingCount; i++)
                {
                    string oid = br.ReadString();
                    string alias = br.ReadString();
                    // If the stored data holds the same OID twice, the first alias read is kept.
                    if (!mappings.ContainsKey(oid))
                    {
                        mappings.Add(oid, alias);
                    }
                }

                communities.Clear();
                // Version 1 data ends after the mappings, so communities stays empty for it.
                if (version >= VERSION_2)
                {
                    communities.AddRange(br.ReadStrings());
                }
            }
        }

        protected override void SerializeOut(BinaryWriter bw)
        {
            lock (synchObject)
            {
                bw.Write(enabled);
                bw.Write(port);
                bw.WriteString(bindAddress);
                bw.Write(saveAll);
                bw.Write(defaultSnmpTrapCfgId);
                bw.Write(dnsLookup);

                // The count is written as a 32-bit int to match the ReadInt32 in SerializeIn.
                bw.Write(mappings.Count);
                foreach (KeyValuePair<string, string> kp in mappings)
                {
                    bw.Write(kp.Key);
                    bw.Write(kp.Value);
                }

                // Always written, matching the VERSION_2 layout that Version reports.
                bw.WriteStrings(communities.ToArray());
            }
        }

        #endregion

        protected override void InitializeAndSave()
        {
            // Only fills in a default when none is set, and assigns the field directly, so isDirty
            // is not raised here; a template named "SNMP Traps" is used only if it exists and is
            // of the SnmpTrap type.
            if (defaultSnmpTrapCfgId == 0)
            {
                TemplateCfg result = dats.TemplatesDat.GetItem("SNMP Traps");
                if (result != null && result.BaseCfg.Type == TemplateTypes.SnmpTrap)
                {
                    defaultSnmpTrapCfgId = result.Id;
                }
            }
        }

    }
}
