/*
 * Holds the local TCP server settings: port, bind address, an encryption flag and a key. They are
 * read from and written to Config.xml under the common application data path, and also to and from
 * a binary stream. Property setters raise isDirty only when the value really changes, and
 * SerializeOut clears both isNew and isDirty. The binary form carries the key only when Encrypt is
 * true, and the BinaryReader constructor reads the same way, so the two must change together. Load
 * leaves current values in place when the file, the TcpServer node or an attribute is missing, and
 * swallows any exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using ServerManager.Lib;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.IO;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Ipc
{
    public class ConfigXmlCfg : BaseCfg
    {
        #region Member Variables
        private ushort port;
        private const string PORT = "Port";

        private string bindAddress;
        private const string BIND_ADDRESS = "BindAddress";

        private bool encrypt;
        private const string ENCRYPT = "Encrypt";

        private string key;
        private const string KEY = "Key";
        #endregion

        #region Constructors
        public ConfigXmlCfg()
        {
            isNew = true;
            isDirty = true;
            SetDefaultValues();
        }

        /// <summary>
        /// Reads fields in exactly the order SerializeOut writes them. The key string exists in the
        /// stream only when the flag is true; otherwise the key becomes empty.
        /// </summary>
        public ConfigXmlCfg(BinaryReader br)
        {
            port = br.ReadUInt16();
            bindAddress = br.ReadString();
            encrypt = br.ReadBoolean();

            if (encrypt)
                key = br.ReadString();
            else
                key = string.Empty;
        }
        #endregion

        #region Properties
        public ushort Port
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

        public bool Encrypt
        {
            get { return encrypt; }
            set
            {
                if (encrypt != value)
                {
                    encrypt = value;
                    isDirty = true;
                }
            }
        }

        public string Key
        {
            get { return key; }
            set
            {
                if (key != value)
                {
                    key = value;
                    isDirty = true;
                }
            }
        }

        public string TcpServerString
        {
            get { return string.Format("tcp://{0}:{1}", string.IsNullOrEmpty(BindAddress) ? Environment.MachineName : BindAddress, Port); }
        }
        #endregion

        #region Public Methods
        public void Load()
        {
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                string path = FileSystemHelper.CommonApplicationDataPath + @"\Config.xml";

                if (File.Exists(path))
                {
                    using (TextReader tr = File.OpenText(path))
                    {
                        XmlDocument xd = new XmlDocument();
                        // With no resolver, the loader fetches no external resources that the XML
                        // refers to.
                        xd.XmlResolver = null;
                        xd.Load(tr);

                        XmlNode node = xd.SelectSingleNode("/ApplicationSettings/TcpServer");

                        if (node == null)
                            return;

                        foreach (XmlAttribute attribute in node.Attributes)
                        {
                            dic.Add(attribute.Name, attribute.Value);
                        }

                        // TryParse writes straight into the field, so isDirty is not touched. A
                        // non-numeric or out-of-range value leaves port at 0, because TryParse
                        // sets its out argument on failure.
                        if (dic.ContainsKey(PORT))
                            ushort.TryParse(dic[PORT], out port);

                        // BindAddress and Key go through their setters, which mark the config
                        // dirty when the value differs.
                        if (dic.ContainsKey(BIND_ADDRESS))
                            BindAddress = dic[BIND_ADDRESS];

                        // As with the port, an unparseable value writes false into the field.
                        if (dic.ContainsKey(ENCRYPT))
                            bool.TryParse(dic[ENCRYPT], out encrypt);

                        if (dic.ContainsKey(KEY))
                            Key = dic[KEY];
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Overwrites Config.xml with a single TcpServer element holding four attributes. The flag
        /// is written as lowercase "true" or "false", which bool.TryParse in Load accepts. Unlike
        /// SerializeOut, it always writes the key and leaves isNew and isDirty alone.
        /// </summary>
        public void Save()
        {
            using (XmlTextWriter tw = new XmlTextWriter(FileSystemHelper.CommonApplicationDataPath + @"\Config.xml", Encoding.UTF8))
            {
                tw.Formatting = System.Xml.Formatting.Indented;

                tw.WriteStartDocument();
                tw.WriteStartElement("ApplicationSettings");

                tw.WriteStartElement("TcpServer");
                tw.WriteAttributeString(PORT, Port.ToString());
                tw.WriteAttributeString(BIND_ADDRESS, BindAddress);
                tw.WriteAttributeString(ENCRYPT, Encrypt ? "true" : "false");
                tw.WriteAttributeString(KEY, Key);
                tw.WriteEndElement();

                tw.WriteEndElement();
            }
        }

        /// <summary>
        /// The order is Port, BindAddress, Encrypt, then Key only when Encrypt is true, matching
        /// the BinaryReader constructor.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(Port);
            bw.Write(BindAddress);
            bw.Write(Encrypt);

            if (Encrypt)
                bw.Write(Key);

            isNew = false;
            isDirty = false;
        }
        #endregion

        #region Private Methods
        private void SetDefaultValues()
        {
            Port = 6766;
            BindAddress = "0.0.0.0";
            Encrypt = false;
            Key = string.Empty;
        }
        #endregion
    }
}
