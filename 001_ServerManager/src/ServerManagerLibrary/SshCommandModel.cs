/*
 * Describes one command sent over SSH: the command text, its stored response and a timeout, with
 * change tracking and a versioned binary form. Setters flag isDirty only on a real change, and
 * Copy and the serializers handle the base fields before their own. The response is passed through
 * CryptographyCommands on the way out and on the way in, so the stream holds the encrypted text
 * while the object holds the plain text, and the Encrypt and Decrypt calls must stay paired.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class SshCommandModel : BaseModel
    {
        private const byte VERSION_0 = 0;

        private string command;
        private string response;
        /// <summary>
        /// Default timeout, applied only by the parameterless constructor; instances built from a
        /// stream or a copy take their source's value instead.
        /// </summary>
        private const int DEFAULT_TIMEOUT = 3000;
        private int timeout;

        #region Constructors

        public SshCommandModel()
        {
            SetDefaultValues();
        }

        public SshCommandModel(BinaryReader br)
            : base(br)
        {
        }

        public SshCommandModel(SshCommandModel model)
        {
            Copy(model);
        }

        #endregion Constructors

        #region Copy

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            var model = baseModel as SshCommandModel;
            // Another BaseModel subtype gets only its base fields copied, and the three command
            // fields are left as they were.
            if (model == null)
                return;

            command = model.command;
            response = model.response;
            timeout = model.timeout;
        }

        private void SetDefaultValues()
        {
            // Goes through the Timeout setter rather than the field, so the change check runs:
            // moving from the initial 0 to 3000 differs, and isDirty is set.
            Timeout = DEFAULT_TIMEOUT;
        }

        #endregion Copy

        #region Properties

        public string Command
        {
            get { return command; }
            set
            {
                if (command != value)
                {
                    command = value;
                    isDirty = true;
                }
            }
        }
        public string Response
        {
            get { return response; }
            set
            {
                if (response != value)
                {
                    response = value;
                    isDirty = true;
                }
            }
        }
        public int Timeout
        {
            get { return timeout; }
            set
            {
                if (timeout != value)
                {
                    timeout = value;
                    isDirty = true;
                }
            }
        }

        #endregion Properties

        #region Serializable

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            byte version = br.ReadByte();
            // Only version 0 is known; any other byte raises VersionException before any of this
            // class's fields is read.
            if (version != VERSION_0)
                throw new VersionException(this, version);

            command = br.ReadString();
            // Decrypt reverses the Encrypt in SerializeOut, since the stream holds only the
            // encrypted form of the response.
            response = CryptographyCommands.Decrypt(br.ReadString());
            timeout = br.ReadInt32();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Field order must match SerializeIn exactly: version byte, command, encrypted
            // response, then the 4-byte timeout.
            bw.Write(VERSION_0);
            bw.WriteString(command);
            bw.WriteString(CryptographyCommands.Encrypt(response));
            bw.Write(timeout);
        }

        public override bool Equals(object obj)
        {
            // Equality rests on command, response and timeout alone; a null argument or one that
            // is not an SshCommandModel yields false.
            var objAsModel = obj as SshCommandModel;

            return
                objAsModel != null &&
                command == objAsModel.command &&
                response == objAsModel.response &&
                timeout == objAsModel.timeout;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Serializable
    }
}
