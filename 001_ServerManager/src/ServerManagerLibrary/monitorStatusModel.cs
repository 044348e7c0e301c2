/*
 * Describes one monitor run: the current SResultModel, a running flag, the last and next run
 * times, and optional first and last triggered results, each instance carrying an Id. State,
 * Message and StartTime read through to the current result. The two Get…TriggeredResultModel
 * methods look up a keyed entry inside a triggered result whose ResultModel is a collection, and
 * return it only when its state is Cancelled, Warning, Critical or Error. Serialization writes
 * version 1 and puts a boolean presence flag before each triggered result; version 0 streams have
 * neither, so both triggered results stay unset.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    public class MonitorStatusModel : BaseModel
    {
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;

        /// <summary>
        /// Shared by all instances; the constructors that assign Id pre-increment it, so the first
        /// instance gets Id 1.
        /// </summary>
        private static uint id;

        #region Properties

        /// <summary>
        /// State, Message and StartTime dereference this, so it must be set by a constructor or by
        /// SerializeIn before they are read.
        /// </summary>
        public SResultModel SResultModel { get; set; } = null;

        public bool IsRunning { get; set; }

        public DateTime? LastTime { get; set; }

        public DateTime? NextTime { get; set; }

        public uint Id
        {
            get;
            private set;
        }

        public SResultModel FirstTriggeredResultModel
        { 
            get; 
            set;
        }

        public SResultModel LastTriggeredResultModel
        {
            get;
            set;
        }

        #endregion

        #region Constructor

        public MonitorStatusModel()
        {
            Id = ++id;
            // A new status starts with an OK result and no message.
            this.SResultModel = new SResultModel { State = ResultState.OK };
        }

        /// <summary>
        /// Chains to the parameterless constructor, so a fresh Id and an OK result exist before the
        /// message and state are overwritten.
        /// </summary>
        public MonitorStatusModel(bool isRunning, ResultState state, string message)
            : this()
        {
            this.SResultModel.Message = message;
            this.SResultModel.State = state;
            this.IsRunning = isRunning;
        }

        public MonitorStatusModel(
            bool isRunning, 
            ResultState state, 
            string message,
            DateTime? lastTime = null,
            DateTime? nextTime = null)
        : this(isRunning, state, message)
        {
            this.LastTime = lastTime;
            this.NextTime = nextTime;
        }

        /// <summary>
        /// Does not chain to this(), so it draws its own Id and stores the given result as it is,
        /// including null.
        /// </summary>
        public MonitorStatusModel(
            bool isRunning,
            SResultModel resultModel,
            DateTime? lastTime = null,
            DateTime? nextTime = null)
        {
            Id = ++id;
            this.SResultModel = resultModel;
            this.IsRunning = isRunning;
            this.LastTime = lastTime;
            this.NextTime = nextTime;
        }

        /// <summary>
        /// Passes the stream to the base constructor; no Id is drawn from the counter here.
        /// </summary>
        public MonitorStatusModel(BinaryReader br)
        : base(br)
        {
        }

        #endregion

        public DateTime StartTime
        {
            get
            {
                return this.SResultModel.StartTime;
            }
        }

        public string Message
        {
            get
            {
                return this.SResultModel.DisplayMessage;
            }
        }

        public ResultState State
        {
            get
            {
                return this.SResultModel.State;
            }
        }

        /// <summary>
        /// Get first triggered result by routing reult (first available) using key and subKey.
        /// </summary>
        public SResultModel GetFirstTriggeredResultModel(string key, string subKey = null)
        {
            // With no triggered result recorded yet, the method returns null.
            if (this.FirstTriggeredResultModel == null)
            {
                return null;
            }

            // see if you have routing results.
            if (this.FirstTriggeredResultModel.ResultModel is BaseListCollectionResultModel collectionModel1)
            {
                SResultModel sResultModel1 = collectionModel1.Get(key, subKey);

                // A missing entry returns null at once, without trying the plain collection lookup
                // below.
                if (sResultModel1 == null)
                {
                    return null;
                }

                // Any other state, such as OK, falls through to the plain collection check instead
                // of being returned.
                switch (sResultModel1.State)
                {
                    case ResultState.Cancelled:
                    case ResultState.Warning:
                    case ResultState.Critical:
                    case ResultState.Error:
                        return sResultModel1;
                }
            }

            // see if you have just collection results.
            if (FirstTriggeredResultModel.ResultModel is BaseCollectionResultModel collectionModel2)
            {
                SResultModel sResultModel2 = collectionModel2.Get(key);

                if (sResultModel2 == null)
                {
                    return null;
                }

                switch (sResultModel2.State)
                {
                    case ResultState.Cancelled:
                    case ResultState.Warning:
                    case ResultState.Critical:
                    case ResultState.Error:
                        return sResultModel2;
                }
            }

            // Also reached when ResultModel is neither collection type.
            return null;
        }

        /// <summary>
        /// Get Last triggered result by routing reult (last available) using key and subKey.
        /// </summary>
        public SResultModel GetLastTriggeredResultModel(string key, string subKey = null)
        {
            if (LastTriggeredResultModel == null)
            {
                return null;
            }

            // see if you have routing results.
            if (LastTriggeredResultModel.ResultModel is BaseListCollectionResultModel collectionModel1)
            {
                SResultModel sResultModel1 = collectionModel1.Get(key, subKey);

                if (sResultModel1 == null)
                {
                    return null;
                }

                switch (sResultModel1.State)
                {
                    case ResultState.Cancelled:
                    case ResultState.Warning:
                    case ResultState.Critical:
                    case ResultState.Error:
                        return sResultModel1;
                }
            }

            // see if you have just collection results.
            if (LastTriggeredResultModel.ResultModel is BaseCollectionResultModel collectionModel2)
            {
                SResultModel sResultModel2 = collectionModel2.Get(key);

                if (sResultModel2 == null)
                {
                    return null;
                }

                switch (sResultModel2.State)
                {
                    case ResultState.Cancelled:
                    case ResultState.Warning:
                    case ResultState.Critical:
                    case ResultState.Error:
                        return sResultModel2;
                }
            }

            return null;
        }

        #region Serialize

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            var version = br.ReadByte();

            // Accepts versions 0 and 1.
            if (version < VERSION_0 || version > VERSION_1)
            {
                throw new VersionException(this, version);
            }

            // The Id comes from the stream; the static counter is not advanced.
            this.Id = br.ReadUInt32();
            this.SResultModel = new SResultModel(br);
            IsRunning = br.ReadBoolean();
            LastTime = br.ReadNullableDateTime();
            NextTime = br.ReadNullableDateTime();

            // In version 1, a presence flag comes before each triggered result; a false flag
            // leaves that property as it was.
            if (version > VERSION_0)
            {
                if (br.ReadBoolean())
                {
                    FirstTriggeredResultModel = new SResultModel(br);
                }

                if (br.ReadBoolean())
                {
                    LastTriggeredResultModel = new SResultModel(br);
                }
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);
            bw.Write(this.Id);
            this.SResultModel.SerializeOut(bw);
            bw.Write(IsRunning);
            // These nullable writes pair with ReadNullableDateTime in SerializeIn and must stay in
            // the same order.
            bw.Write(LastTime);
            bw.Write(NextTime);

            // The flag tells SerializeIn whether a serialized result follows.
            if (FirstTriggeredResultModel == null)
            {
                bw.Write((bool)false);
            }
            else
            {
                bw.Write((bool)true);
                FirstTriggeredResultModel.SerializeOut(bw);
            }

            if (LastTriggeredResultModel == null)
            {
                bw.Write((bool)false);
            }
            else
            {
                bw.Write((bool)true);
                LastTriggeredResultModel.SerializeOut(bw);
            }
        }
        #endregion


        public XPlatformShared.Data.DataRowEx ToataRow()
        {
            return null;
        }
    }
}
