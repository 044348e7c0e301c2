using System;
using System.IO;
using XPlatformShared;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Result model of an AutoConfig execution.
    /// </summary>
    public class AutoConfigResultModel : ResultModel
    {
        /// <summary>
        /// Gets the ResultType for this model.
        /// </summary>
        public override ResultTypes ResultType { get { return ResultTypes.AutoConfig; } }

        /// <summary>
        /// Class constructor.
        /// </summary>
        public AutoConfigResultModel() : base()
        { }

        /// <summary>
        /// Class constructor.
        /// </summary>
        public AutoConfigResultModel(DateTime startTime) : base(startTime)
        { }

        /// <summary>
        /// Class constructor.
        /// </summary>
        public AutoConfigResultModel(BinaryReader br) : base(br)
        { }

        /// <summary>
        /// Class constructor.
        /// </summary>
        public AutoConfigResultModel(AutoConfigResultModel model) : base(model)
        { }

        /// <summary>
        /// Create a new instance of this model which is a copy of this model.
        /// </summary>
        /// <returns>The new instance.</returns>
        public override ResultModel CreateCopy()
        {
            // Each copy goes through the copy constructor so the result keeps
            // ResultTypes.AutoConfig.
            return new AutoConfigResultModel(this);
        }
    }
}
