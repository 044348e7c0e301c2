/*
 * Holds one service's name, display name, path, started flag and state text. These are copied
 * field by field and written to or read from a binary stream after BaseModel's own part.
 */
using System.IO;

namespace ServerManagerLibrary
{
    public class ServiceInfoModel : BaseModel
    {
        public string Name;
        public string DisplayName;
        public string PathName;
        public bool Started;
        public string State;

        public ServiceInfoModel()
        { }

        public ServiceInfoModel(BinaryReader br)
            : base(br)
        { }

        public ServiceInfoModel(ServiceInfoModel model)
        {
            this.Copy(model);
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            // A source of any other BaseModel type copies only the base part and leaves these five
            // fields as they were.
            ServiceInfoModel model = baseModel as ServiceInfoModel;

            if (model != null)
            {
                this.Name = model.Name;
                this.DisplayName = model.DisplayName;
                this.PathName = model.PathName;
                this.Started = model.Started;
                this.State = model.State;
            }
        }

        #region serialization

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            // No version byte comes before these fields. The read order must therefore match
            // SerializeOut exactly: Name, DisplayName, PathName, Started, State.
            this.Name = br.ReadString();
            this.DisplayName = br.ReadString();
            this.PathName = br.ReadString();
            this.Started = br.ReadBoolean();
            this.State = br.ReadString();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.WriteString(this.Name);
            bw.WriteString(this.DisplayName);
            bw.WriteString(this.PathName);
            bw.Write(this.Started);
            bw.WriteString(this.State);
        }

        #endregion

        public override string ToString()
        {
            // Only Name is returned, so two services that differ only in display name or state
            // print the same.
            return this.Name;
        }
    }
}
