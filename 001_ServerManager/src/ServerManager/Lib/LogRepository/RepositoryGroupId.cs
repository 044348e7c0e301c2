/*
 * Identifies a host group within a data provider, with display naming, binary round trip and value
 * equality. The binary form is the provider Id followed by the group Id, both read back as UInt32
 * and resolved through Dats. A null or primary provider omits the provider prefix from the name.
 */
using System;
using System.IO;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Groups;

namespace ServerManager.Lib.LogRepository
{
    [Serializable()]
    public class RepositoryGroupId
    {
        /// <summary>
        /// NonSerialized. It must be assigned again after standard deserialization before FullName
        /// or DataProviderName is used.
        /// </summary>
        [NonSerialized()]
        public Dats Dats;
        public DataProviderCfg DataProviderCfg;
        public HostGroupCfg GroupCfg;

        public RepositoryGroupId(
                DataProviderCfg dpCfg,
                HostGroupCfg groupCfg)
        {
            this.Dats = dpCfg.Dats;
            this.DataProviderCfg = dpCfg;
            this.GroupCfg = groupCfg;
        }

        public RepositoryGroupId(
            Dats dats,
            BinaryReader br)
        {
            this.Dats = dats;
            this.DataProviderCfg = dats.DataProvidersDat.GetItem(br.ReadUInt32());
            // Reads in SerializeOut order, provider then group. The looked-up item is cast to
            // HostGroupCfg, so an item of another type throws InvalidCastException.
            this.GroupCfg = (HostGroupCfg)dats.HostGroupsDat.GetItem(br.ReadUInt32());
        }

        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(this.DataProviderCfg.Id);
            bw.Write(this.GroupCfg.Id);
        }

        public string FullName
        {
            get
            {
                // E.g. group "Web" under provider "Archive" gives "Archive\Web", and under the
                // primary provider just "Web". GroupCfg must not be null.
                if (this.DataProviderCfg == null || this.DataProviderCfg.Id == this.Dats.DataProvidersDat.PrimaryDataProviderCfg.Id)
                {
                    return this.GroupCfg.Name;
                }
                else
                {
                    return this.DataProviderCfg.Name + "\\" + this.GroupCfg.Name;
                }
            }
        }

        public string DataProviderName
        {
            get
            {
                try
                {
                    // Any exception in the check also yields null, the same result as for the
                    // primary provider.
                    if (this.DataProviderCfg == null || this.DataProviderCfg.Id == this.Dats.DataProvidersDat.PrimaryDataProviderCfg.Id)
                    {
                        return null;
                    }
                    return this.DataProviderCfg.Name;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            RepositoryGroupId comparand = obj as RepositoryGroupId;

            if (comparand == null)
            {
                return false;
            }

            if (this.DataProviderCfg != null && comparand.DataProviderCfg != null)
            {
                if (this.DataProviderCfg.Id != comparand.DataProviderCfg.Id)
                {
                    return false;
                }
            }
            else if (this.DataProviderCfg == null && comparand.DataProviderCfg != null)
            {
                return false;
            }
            else if (this.DataProviderCfg != null && comparand.DataProviderCfg == null)
            {
                return false;
            }

            // Groups compare by Id. Both null counts as equal, and exactly one null is unequal.
            if (this.GroupCfg != null && comparand.GroupCfg != null)
            {
                if (this.GroupCfg.Id != comparand.GroupCfg.Id)
                {
                    return false;
                }
            }
            else if (this.GroupCfg != null || comparand.GroupCfg != null)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Same fields as Equals, combined as providerHash * 31 + groupHash under
                // unchecked, with 0 standing in for a null reference.
                int hash = this.DataProviderCfg == null ? 0 : this.DataProviderCfg.Id.GetHashCode();
                return hash * 31 + (this.GroupCfg == null ? 0 : this.GroupCfg.Id.GetHashCode());
            }
        }
    }
}
