/*
 * Records one variable carried by a received SNMP trap, keyed through the base file result by the
 * trap OID and the variable OID. Such a result starts in the Warning state when built from a
 * variable. Serialization adds a version byte and a flag that says whether the variable model
 * follows, so a result with no model still round-trips. Caption, DisplayMessage and ToString show
 * the variable's OID and value when one is present.
 */
namespace ServerManagerLibrary
{
    using System;
    using System.IO;

    public class SnmpTrapMonitorItemResultModel : BaseFileResultModel
    {
        private const byte VERSION_0 = 0;

        public override ResultTypes ResultType
        {
            get { return (ResultTypes.SnmpTrapItem); }
        }

        /// <summary>
        /// Can be null for results built without a variable or read from a stream whose presence
        /// flag was false.
        /// </summary>
        public SnmpVariableModel Model { get; private set; }

        public SnmpTrapMonitorItemResultModel()
            : base()
        {
        }

        public SnmpTrapMonitorItemResultModel(string trapOid)
            : base(trapOid)
        {
        }

        /// <summary>
        /// The variable's OID is passed to the base constructor with the trap OID, and a null model
        /// throws when model.Oid is read.
        /// </summary>
        public SnmpTrapMonitorItemResultModel(string trapOid, SnmpVariableModel model)
            : base(trapOid, model.Oid)
        {
            Model = model;
            // Any result built from a trap variable starts in the Warning state.
            State = ResultState.Warning;
        }

        public SnmpTrapMonitorItemResultModel(BinaryReader br)
            : base(br)
        {
        }

        public SnmpTrapMonitorItemResultModel(SnmpTrapMonitorItemResultModel model)
            : base(model)
        {
        }

        public override ResultModel CreateCopy()
        {
            return new SnmpTrapMonitorItemResultModel(this);
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            SnmpTrapMonitorItemResultModel port = baseModel as SnmpTrapMonitorItemResultModel;
            if (port != null)
            {
                // The target gets the same Model reference the source holds.
                Model = port.Model;
            }
        }

        public override string Caption
        {
            get { return Key; }
        }

        public override bool IsDataValid
        {
            get
            {
                // Valid only when a model is present and its string value is not empty.
                return ((Model != null) && (!String.IsNullOrEmpty(Model.StringValue)));
            }
        }

        public override string DisplayMessage
        {
            get
            {
                if (!String.IsNullOrEmpty(Message))
                {
                    return Message;
                }

                if (IsDataValid)
                {
                    // Shows the variable as its OID, " = " and its string value when no explicit
                    // Message is set.
                    return Model.Oid + " = " + Model.StringValue;
                }

                return base.DisplayMessage;
            }
        }

        #region ISerializable

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // The presence flag written by SerializeOutCommon; when it is false Model is left as
            // it was.
            if (br.ReadBoolean())
            {
                Model = new SnmpVariableModel(br);
            }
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
            bw.Write(VERSION_0);

            // A boolean flag comes before the model so the reader knows whether model bytes
            // follow.
            if (Model == null)
            {
                bw.Write(false);
            }
            else
            {
                bw.Write(true);
                Model.SerializeOut(bw);
            }
        }

        #endregion

        public override string ToString()
        {
            if (Model != null)
            {
                // Lists state, start time, duration, key and the variable, separated by commas;
                // without a model the base text is used instead.
                return String.Format("{0}, {1}, {2}, {3}, {4}",
                    State,
                    StartTimeString,
                    DisplayDuration,
                    Key,
                    Model);
            }
            else
            {
                return (base.ToString());
            }
        }
    }
}
