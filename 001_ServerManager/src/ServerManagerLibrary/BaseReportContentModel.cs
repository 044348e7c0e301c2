/*
 * Base for report result content: a list of items of type T, read and written in a versioned
 * binary format. After the base data come a version byte, of which only 0 is accepted, a four-byte
 * count (written as Int32, read as UInt32) and the items. Each item is rebuilt by the derived
 * class through CreateItemModel.
 */
using XPlatformShared;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Security.Principal;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public abstract class BaseReportContentModel<T> : BaseModel where T : BaseModel
    {
        private const byte VERSION_0 = 0;

        public List<T> ItemModels { get; private set; }

        public BaseReportContentModel() : base()
        {
            this.ItemModels = new List<T>();
        }

        /// <summary>
        /// Stores the given list instance itself as ItemModels.
        /// </summary>
        public BaseReportContentModel(List<T> resultModels) : base()
        {
            this.ItemModels = resultModels;
        }

        public override void SerializeIn(System.IO.BinaryReader br)
        {
            base.SerializeIn(br);

            byte version = br.ReadByte();
            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // Items are appended to ItemModels, so any items already present are kept.
            uint count = br.ReadUInt32();
            for (int i = 0; i < count; ++i)
            {
                this.ItemModels.Add(this.CreateItemModel(br));
            }
        }

        public override void SerializeOut(System.IO.BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write((byte)VERSION_0);
            bw.Write(this.ItemModels.Count);
            foreach (var itemModel in this.ItemModels)
            {
                itemModel.SerializeOut(bw);
            }
        }

        protected abstract T CreateItemModel(System.IO.BinaryReader br);
    }
}
