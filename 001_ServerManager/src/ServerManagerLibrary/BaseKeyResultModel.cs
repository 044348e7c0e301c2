/*
 * Attaches a string Key to a ResultModel to record which item a result belongs to. Serialization
 * appends a trailer after the base fields: a version byte, then the key. The live and history
 * output paths write the same trailer, so SerializeIn can parse it from either stream once the
 * base layer has read its part. Copy and CreateCopy carry the key along with the base state.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    public class BaseKeyResultModel : ResultModel
    {
        /// <summary>
        /// Version byte from the last trailer read; input is accepted only when it is 0 or 1.
        /// </summary>
        protected byte baseVersion;
        protected const byte BASE_VERSION_0 = 0;
        protected const byte BASE_VERSION_1 = 1;

        public override ResultTypes ResultType => ResultTypes.KeyItem;

        public BaseKeyResultModel()
        {
            Key = string.Empty;
        }

        public BaseKeyResultModel(string key) : base()
        {
            Key = key;
        }

        public BaseKeyResultModel(string key, DateTime startTime) : base(startTime)
        {
            Key = key;
        }

        public BaseKeyResultModel(string key, Exception ex)
        {
            Key = key;
            Exception = ex;
        }

        public BaseKeyResultModel(string key, ResultState state, string message, DateTime? startedAt = null) : base(state, message, startedAt)
        {
            Key = key;
        }

        public BaseKeyResultModel(BinaryReader br) : base(br)
        {
        }

        public BaseKeyResultModel(BaseKeyResultModel model) : base(model)
        {
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            // Key is copied only when the source is also a key result; any other BaseModel source
            // leaves this instance's Key as it was.
            if((baseModel is BaseKeyResultModel model))
            {
                Key = model.Key;
            }
        }

        public override ResultModel CreateCopy()
        {
            return new BaseKeyResultModel(this);
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // The version byte comes after the base fields, so base.SerializeIn must run first to
            // leave the reader at this position.
            baseVersion = br.ReadByte();

            if(baseVersion < BASE_VERSION_0 || baseVersion > BASE_VERSION_1)
            {
                throw new VersionException(this, baseVersion);
            }

            Key = br.ReadString();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            SerializeOutCommon(bw);
        }

        public override void SerializeOutToHistory(BinaryWriter bw)
        {
            base.SerializeOutToHistory(bw);

            SerializeOutCommon(bw);
        }

        private void SerializeOutCommon(BinaryWriter bw)
        {
            // Output always writes version 1; versions 0 and 1 are read back the same way, as a
            // single string key.
            bw.Write(BASE_VERSION_1);
            bw.WriteString(Key);
        }

        public override string ToString()
        {
            return $"{State}, {StartTimeString}, {DisplayDuration}, {Key}, {DisplayMessage}";
        }
    }
}
