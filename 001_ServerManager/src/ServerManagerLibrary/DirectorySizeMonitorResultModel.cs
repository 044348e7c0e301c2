/*
 * Result container for directory size monitor runs. It adds only its result type and a CreateCopy
 * that builds a new instance through the copy constructor, so callers of the ResultModel API get
 * the right concrete type back.
 */
using System;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class DirectorySizeMonitorResultModel : BaseListCollectionResultModel
    {
        public override ResultTypes ResultType => ResultTypes.DirectorySizeMonitor;

        public DirectorySizeMonitorResultModel() { }

        public DirectorySizeMonitorResultModel(DateTime startTime) : base(startTime) { }

        public DirectorySizeMonitorResultModel(BinaryReader br) : base(br) { }

        public DirectorySizeMonitorResultModel(DirectorySizeMonitorResultModel model) : base(model) { }

        public override ResultModel CreateCopy()
        {
            return new DirectorySizeMonitorResultModel(this);
        }
    }
}
