/*
 * Holds the outcome of one transfer-rate check: the measured download and upload speeds and the
 * threshold text, on top of ResultModel. The speeds are formatted through TransferRateUnitsHelper
 * for report cells, rows and the display message. SerializeOut and SerializeOutToHistory both end
 * with the same versioned tail, and SerializeIn reads that tail back after its base part.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class TRMonitorResultModel : ResultModel
    {
        private const byte VERSION_0 = 0; 

        #region Members
        /// <summary>
        /// Null means the speed was not measured. DisplayMessage leaves out a speed that is null,
        /// and the speed strings become null.
        /// </summary>
        public double? UploadSpeed; //kbit/s
        public double? DownloadSpeed; //kbit/s
        public string Threshold;
        #endregion //Members

        #region ResultModel Overrides
        public override ResultTypes ResultType
        {
            get
            {
                return ResultTypes.TRMonitor;
            }
        }
        #endregion //ResultModel Overrides

        #region Methods
        public TRMonitorResultModel()
        {
        }

        public TRMonitorResultModel(DateTime startTime)
            : base(startTime)
        {
        }

        public TRMonitorResultModel(BinaryReader br)
            : base(br)
        {
        }

        public TRMonitorResultModel(TRMonitorResultModel model)
            : base(model)
        {
        }

        /// <summary>
        /// The copy is built through the copy constructor, so it has the same runtime type as the
        /// original.
        /// </summary>
        public override ResultModel CreateCopy()
        {
            return new TRMonitorResultModel(this);
        }

        public override void Copy(BaseModel model)
        {
            base.Copy(model);

            TRMonitorResultModel r = model as TRMonitorResultModel;
            if(r!=null)
            {
                this.DownloadSpeed = r.DownloadSpeed;
                this.UploadSpeed = r.UploadSpeed;
                this.Threshold = r.Threshold;
            }
        }

        public string DownloadSpeedString
        {
            get
            {
                return TransferRateUnitsHelper.DisplayString(this.DownloadSpeed);
            }
        }

        public string UploadSpeedString
        {
            get
            {
                return TransferRateUnitsHelper.DisplayString(this.UploadSpeed);
            }
        }

        public object[] ToRow(bool isHtml)
        {
            // With isHtml set, the raw State object goes ahead of its text form. HTML rows then
            // hold five cells (state, state text, download, upload, trigger message) and plain
            // rows hold four.
            List<object> list = new List<object>();
            if (isHtml)
            {
                list.Add(this.State);
            }
            list.Add(this.State.ToString());
            list.Add(this.DownloadSpeedString);
            list.Add(this.UploadSpeedString);
            list.Add(this.TriggerMessage);
            return list.ToArray();
        }

        public override string DisplayMessage
        {
            // An explicit Message wins. Otherwise valid data is summarised, and invalid data falls
            // back to the base message.
            get
            {
                if (!String.IsNullOrEmpty(this.Message))
                {
                    return this.Message;
                }

                if (this.IsDataValid)
                {
                    // Each part appears only if present. For example, with download at 2500 and no
                    // upload or threshold, the line holds one entry whose value is "2.5 Mbit/s".
                    var dict = new Dictionary<string, object>();
                    if (this.DownloadSpeed.HasValue)
                    {
                        dict.Add(Resources.SPEED_DOWNLOAD, this.DownloadSpeedString);
                    }

                    if (this.UploadSpeed.HasValue)
                    {
                        dict.Add(Resources.SPEED_UPLOAD, this.UploadSpeedString);
                    }

                    if (!String.IsNullOrEmpty(this.Threshold))
                    {
                        dict.Add(Resources.THRESHOLD, this.Threshold);
                    }

                    // Valid data with no speeds and no threshold is reported as OK instead of an
                    // empty line.
                    if (dict.Count == 0)
                        return Resources.OK;

                    return dict.ToLine();
                }

                return base.DisplayMessage;
            }
        }

        public override void Clear(string message)
        {
            // The base is reset first, then both speeds and the threshold become null, so
            // DisplayMessage cannot show values left over from an earlier run.
            base.Clear(message);
            this.DownloadSpeed = null;
            this.UploadSpeed = null;
            this.Threshold = null;
        }
        #endregion //Methods

        #region Persistence
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            byte version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // Download is read before upload, which matches SerializeOutCommon even though the
            // fields are declared upload first.
            this.DownloadSpeed = br.ReadNullableDouble();
            this.UploadSpeed = br.ReadNullableDouble();
            this.Threshold = br.ReadString();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            this.SerializeOutCommon(bw);
        }

        public override void SerializeOutToHistory(BinaryWriter bw)
        {
            base.SerializeOutToHistory(bw);

            this.SerializeOutCommon(bw);
        }

        /// <summary>
        /// This shared tail keeps the live stream and the history stream in the same layout:
        /// version byte, download, upload, threshold.
        /// </summary>
        private void SerializeOutCommon(BinaryWriter bw)
        {
            bw.Write(VERSION_0);
            bw.Write(this.DownloadSpeed);
            bw.Write(this.UploadSpeed);
            bw.WriteString(this.Threshold);
        }
        #endregion //Persistence
    }
}
