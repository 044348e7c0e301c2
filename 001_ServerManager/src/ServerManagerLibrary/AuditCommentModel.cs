/*
 * Holds one comment row with its Id, AuditId and text, plus the creation and update stamps kept by
 * BaseDatabaseModel. It is filled either from a database row, read by column position, or from a
 * binary stream written by SerializeOut. Its property setters raise isDirty only when a value
 * actually changes.
 */
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class AuditCommentModel : BaseDatabaseModel
    {
        /// <summary>
        /// The only format version this class writes and accepts; SerializeIn rejects any other
        /// byte with a VersionException.
        /// </summary>
        const byte VERSION_0 = 0;
        int id;
        int auditId;
        string comment;

        public AuditCommentModel()
        {
        }

        public AuditCommentModel(AuditCommentModel model)
        {
            Copy(model);
        }

        /// <summary>
        /// Columns are read by position, so the query must return id, audit id, comment, created
        /// at, created by, updated at and updated by in that order; the three own fields are set
        /// directly, bypassing the dirty-tracking setters.
        /// </summary>
        public AuditCommentModel(System.Data.DataRow dr)
        {
            int i = 0;
            id = DBBase.GetInt(dr, i++);
            auditId = DBBase.GetInt(dr, i++);
            comment = DBBase.GetString(dr, i++);

            CreatedAt = DBBase.GetDateTime(dr, i++);
            CreatedBy = DBBase.GetString(dr, i++);
            UpdatedAt = DBBase.GetDateTime(dr, i++);
            UpdatedBy = DBBase.GetString(dr, i++);
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            // Own fields are copied only when the source is an AuditCommentModel; any other
            // BaseModel leaves them untouched after the base copy.
            if (baseModel is AuditCommentModel model)
            {
                Id = model.Id;
                AuditId = model.AuditId;
                Comment = model.Comment;
            }
        }
        public int Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    isDirty = true;
                }
            }
        }

        public int AuditId
        {
            get { return auditId; }
            set
            {
                if (auditId != value)
                {
                    auditId = value;
                    isDirty = true;
                }
            }
        }

        public string Comment
        {
            get { return comment; }
            set
            {
                if (comment != value)
                {
                    comment = value;
                    isDirty = true;
                }
            }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_0)
            {
                throw new VersionException(this, version);
            }
            id = br.ReadInt32();
            auditId = br.ReadInt32();
            comment = br.ReadString();
        }

        /// <summary>
        /// The base data, the version byte and then the fields must stay in the same order that
        /// SerializeIn reads them.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // VERSION_0 =======================================================
            bw.Write(VERSION_0);
            bw.Write(id);
            bw.Write(auditId);
            bw.WriteString(comment);
        }

        public override string ToString()
        {
            return CreatedBy + ": " + comment;
        }
    }
}
