using System.IO;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Data
{
    /// <summary>
    /// One data provider's status as the service reports it: the provider id, whether it is
    /// available and the status text. Name and role come from the client's copy of the provider.
    /// </summary>
    public class DataProviderStats
    {
        public DataProviderStats(Dats dats, BinaryReader br)
        {
            Id = br.ReadUInt32();
            IsAvailable = br.ReadBoolean();
            Message = br.ReadString();

            Cfg = dats.DataProvidersDat.GetItem(Id);
        }

        public DataProviderCfg Cfg { get; private set; }
        public string Name { get { return Cfg == null ? string.Empty : Cfg.Name; } }
        public string Role { get { return Cfg == null ? string.Empty : Cfg.Role.ToString(); } }

        public uint Id { get; private set; }
        public bool IsAvailable { get; private set; }
        public string Message { get; private set; }
    }
}
