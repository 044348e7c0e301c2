/*
 * Result collection for one disk-space monitor run. It exists so the result reports the
 * DiskSpaceMonitor result type and keeps that subtype when copied; all stored data and
 * serialization come from BaseCollectionResultModel.
 */
using System;
using System.IO;
using XPlatformShared.Helpers;
using XPlatformShared.Formatting;
using XPlatformShared.Downloading;
using ServerManagerLibrary.Helpers;
using XPlatformShared.Data;
using XPlatformShared.Data.Filtering;
using XPlatformShared.Data.Sorting;

namespace ServerManagerLibrary
{
    public class DiskSpaceMonitorResultModel : BaseCollectionResultModel
    {
        #region Constructor/Destructor Methods

        public DiskSpaceMonitorResultModel()
        {
        }

        public DiskSpaceMonitorResultModel(DateTime startTime) : base(startTime)
        {
        }

        public DiskSpaceMonitorResultModel(BinaryReader br) : base(br)
        {
        }
        public DiskSpaceMonitorResultModel(DiskSpaceMonitorResultModel model) : base(model)
        {
        }

        #endregion

        public override ResultTypes ResultType => ResultTypes.DiskSpaceMonitor;

        /// <summary>
        /// Using the copy constructor keeps the subtype, so a copy still reports
        /// ResultTypes.DiskSpaceMonitor.
        /// </summary>
        public override ResultModel CreateCopy()
        {
            return new DiskSpaceMonitorResultModel(this);
        }
    }
}
