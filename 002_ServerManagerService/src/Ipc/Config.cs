/*
 * Holds the service's IPC listener settings in one shared ConfigXmlCfg and exposes them through
 * static read-only properties, so every caller sees the same instance. Load refreshes that
 * instance in place, Save swaps in a new one before writing it, and SerializeToPacket writes it to
 * a binary stream for sending.
 */
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Ipc;
using System.IO;

namespace ServerManager.Service.Ipc
{
    public static class Config
    {
        private static ConfigXmlCfg cfg = new ConfigXmlCfg();

        private const string PORT = "Port";
        private const string BIND_ADDRESS = "BindAddress";
        private const string ENCRYPT = "Encrypt";
        private const string KEY = "Key";

        public static ushort Port
        {
            get
            {
                return cfg.Port;
            }
        }

        public static string BindAddress
        {
            get
            {
                return cfg.BindAddress;
            }
        }

        public static bool Encrypt
        {
            get
            {
                return cfg.Encrypt;
            }
        }

        public static string Key
        {
            get
            {
                return cfg.Key;
            }
        }

        public static void Load()
        {
            cfg.Load();
        }

        public static void Save(ConfigXmlCfg cfg)
        {
            // The new object replaces the shared one before saving, so the properties report the
            // new values from this point on, even if Save then throws.
            Config.cfg = cfg;
            Config.cfg.Save();
        }

        public static void SerializeToPacket(BinaryWriter bw)
        {
            cfg.SerializeOut(bw);
        }

        public static string TcpServerString
        {
            get
            {
                return cfg.TcpServerString;
            }
        }
    }
}
