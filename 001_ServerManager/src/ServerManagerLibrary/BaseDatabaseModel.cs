/*
 * Stamps a database-backed model with who created and last updated it and when. A new instance
 * sets both timestamps to the same current local time and both users to the current OS user name.
 * The property setters mark the model dirty only when a value really changes. Serialization writes
 * the base data first, then a version byte and the four audit fields.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    public abstract class BaseDatabaseModel : BaseModel
    {
        private const byte VERSION_0 = 0;

        private DateTime createdAt;
        private string createdBy;
        private DateTime updatedAt;
        private string updatedBy;

        /// <summary>
        /// One captured DateTime.Now is used for both fields, so createdAt and updatedAt are
        /// exactly equal on a new instance.
        /// </summary>
        public BaseDatabaseModel()
        {
            DateTime now = DateTime.Now;
            this.createdAt = now;
            this.createdBy = System.Environment.UserName;
            this.updatedAt = now;
            this.updatedBy = System.Environment.UserName;
        }

        /// <summary>
        /// The values are copied through the setters rather than the fields, so the copy becomes
        /// dirty whenever any audit value differs from its own.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            BaseDatabaseModel model = baseModel as BaseDatabaseModel;
            if (model != null)
            {
                this.CreatedAt = model.CreatedAt;
                this.CreatedBy = model.CreatedBy;
                this.UpdatedAt = model.UpdatedAt;
                this.UpdatedBy = model.UpdatedBy;
            }
        }

        public DateTime CreatedAt
        {
            get { return createdAt; }
            set
            {
                if (createdAt != value)
                {
                    createdAt = value;
                    isDirty = true;
                }
            }
        }

        public string CreatedBy
        {
            get { return createdBy; }
            set
            {
                if (createdBy != value)
                {
                    createdBy = value;
                    isDirty = true;
                }
            }
        }

        public DateTime UpdatedAt
        {
            get { return updatedAt; }
            set
            {
                if (updatedAt != value)
                {
                    updatedAt = value;
                    isDirty = true;
                }
            }
        }

        public string UpdatedBy
        {
            get { return updatedBy; }
            set
            {
                if (updatedBy != value)
                {
                    updatedBy = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Base data comes first, then the version byte; only version 0 is accepted. The four
        /// fields must stay in the same order SerializeOut writes them.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if (version < 0 || version > VERSION_0)
                throw new VersionException(this, version);

            this.createdAt = br.ReadDateTime();
            this.createdBy = br.ReadString();
            this.updatedAt = br.ReadDateTime();
            this.updatedBy = br.ReadString();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            bw.Write(createdAt);
            bw.WriteString(createdBy);
            bw.Write(updatedAt);
            bw.WriteString(updatedBy);
        }
    }
}
