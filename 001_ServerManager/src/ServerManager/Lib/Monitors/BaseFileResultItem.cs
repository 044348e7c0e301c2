using System;
using System.Data;
using System.IO;
using ServerManager.Lib.Data;

namespace ServerManager.Lib.Monitors
{
    /// <summary>
    /// A result item of one file: the key is the mask, FileName the file it matched.
    /// </summary>
    public class BaseFileResultItem : BaseCollectionMonitorResultItem
    {
        public string FileName;

        public BaseFileResultItem() { }

        public BaseFileResultItem(string mask) : base(mask) { }

        public BaseFileResultItem(string mask, Exception ex) : base(mask, ex) { }

        public BaseFileResultItem(string mask, MonitorStates monitorState, string message) : base(mask, monitorState, message) { }

        public BaseFileResultItem(string mask, string fileName) : base(mask)
        {
            FileName = fileName;
        }

        public BaseFileResultItem(string mask, string fileName, Exception ex) : base(mask, ex)
        {
            FileName = fileName;
        }

        public BaseFileResultItem(string mask, string fileName, MonitorStates monitorState, string message) : base(mask, monitorState, message)
        {
            FileName = fileName;
        }

        /// <summary>
        /// FileName is read after the base fields, in the order SerializeOut writes them.
        /// </summary>
        public BaseFileResultItem(BinaryReader br) : base(br)
        {
            FileName = br.ReadString();
        }

        /// <summary>
        /// Column 6 follows the key (column 5); the subclasses' columns start at 7.
        /// </summary>
        public BaseFileResultItem(DataRow dr) : base(dr)
        {
            FileName = DBBase.GetString(dr, 6);
        }

        public BaseFileResultItem(BaseFileResultItem itemResult) : base(itemResult)
        {
            FileName = itemResult.FileName;
        }

        public BaseFileResultItem(BaseCollectionMonitorResult result) : base(result) { }

        /// <summary>
        /// The log the item stands for: its file, or the mask while no file is known.
        /// </summary>
        public string LogId
        {
            get { return string.IsNullOrEmpty(FileName) ? Key : FileName; }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(FileName ?? string.Empty);
        }
    }
}
