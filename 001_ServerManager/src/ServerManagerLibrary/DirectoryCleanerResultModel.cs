/*
 * Result of a directory cleaner run: it adds only its result type tag to the list-collection
 * result base, and CreateCopy returns the same concrete type.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using XPlatformShared.Core;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class DirectoryCleanerResultModel : BaseListCollectionResultModel
    {
        public override ResultTypes ResultType
        {
            get { return ResultTypes.DirectoryCleaner; }
        }

        public DirectoryCleanerResultModel()
        {
        }

        public DirectoryCleanerResultModel(DateTime startTime)
            :base(startTime)
        {
        }

        public DirectoryCleanerResultModel(BinaryReader br)
            :base(br)
        {
        }

        public DirectoryCleanerResultModel(DirectoryCleanerResultModel model)
            :base(model)
        {
        }

        public override ResultModel CreateCopy()
        {
            return new DirectoryCleanerResultModel(this);
        }

    }
}
