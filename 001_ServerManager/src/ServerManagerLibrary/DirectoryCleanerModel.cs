/*
 * Template model for the directory cleaner, built on a generic directory-system base whose item
 * type is DirectoryCleanerItemModel. It sets fixed capability flags: scan, report execution and
 * test are on; real time, error rate and the warning and critical triggers are off. It adds five
 * summary report columns, and GetCells yields a cell for each of them the table holds, in the same
 * order. The CreateItemModel overrides let the base build items of the concrete type. Its own
 * binary data is just a version byte.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    [Serializable]
    public class DirectoryCleanerModel : DirectorySystemBaseModel<DirectoryCleanerItemModel>, IKeyMonitorModel
    {
        private const Byte VERSION_0 = 0;

        public override TemplateTypes Type
        {
            get { return TemplateTypes.DirectoryCleaner; }
        }

        public override TemplateSubTypes SubType
        {
            get {return TemplateSubTypes.DirectoryCleaner; } 
        }

        public override ResultTypes ResultType
        {
            get { return ResultTypes.DirectoryCleaner; }
        }

        /// <summary>
        /// The parent type is shown with the same text as this type.
        /// </summary>
        public override String DisplayParentType
        {
            get { return this.DisplayType; }
        }

        public override String DisplayType
        {
            get { return Resources.TEMPLATE_DIRECTORY_CLEANER; }
        }

        public override String Description
        {
            get { return Resources.TEMPLATE_DIRECTORY_CLEANER_DESC; }
        }

        public override Boolean SupportsScan
        {
            get { return true; }
        }

        public override Boolean SupportsRealTime
        {
            get { return false; }
        }

        public override Boolean SupportsReportExecution
        {
            get { return true; }
        }

        public override Boolean SupportsErrorRate
        {
            get { return false; }
        }

        public override Boolean SupportsWarningTrigger
        {
            get { return false; }
        }

        public override Boolean SupportsCriticalTrigger
        {
            get { return false; }
        }

        public override Boolean SupportsTest
        {
            get { return true; }
        }

        public override Boolean AutoSelectLocalHost
        {
            get { return false; }
        }

        public override IEnumerable<ColumnModel> SummaryReportOptions()
        {
            // Base columns come first; the five cleaner columns follow in the order GetCells
            // yields them.
            foreach (ColumnModel cm in base.SummaryReportOptions())
            {
                yield return cm;
            }

            yield return new ColumnModel("FILES_DELETED", DataTableDataTypes.INT, true);
            yield return new ColumnModel("FILES_DELETED_SIZE", DataTableDataTypes.STRING, true);
            yield return new ColumnModel("DIRECTORY_SIZE", DataTableDataTypes.STRING, true);
            yield return new ColumnModel("FILE_COUNT", DataTableDataTypes.INT, true);
            yield return new ColumnModel("DIRECTORY_COUNT", DataTableDataTypes.INT, true);
        }

        public override IEnumerable<object> GetCells(DataTableEx dt, ResultModel rm)
        {
            // trm is null when the result is not a DirectoryCleanerItemResultModel.
            DirectoryCleanerItemResultModel trm = rm as DirectoryCleanerItemResultModel;

            foreach (Object o in base.GetCells(dt, rm))
            {
                yield return o;
            }

            // Each column is checked by key, so a table without it gets no cell. A present column
            // with invalid data or a different result type gets null, which keeps the cells lined
            // up with the columns. A table holding only FILES_DELETED and FILE_COUNT therefore
            // gets two extra cells.
            if (dt.GetColumnFromKey("FILES_DELETED") != null)
            {
                if (rm.IsDataValid && trm != null)
                {
                    yield return trm.NumberOfFilesDeleted;
                }
                else
                {
                    yield return null;
                }
            }

            if (dt.GetColumnFromKey("FILES_DELETED_SIZE") != null)
            {
                if (rm.IsDataValid && trm != null)
                {
                    yield return trm.SizeOfFilesDeleted;
                }
                else
                {
                    yield return null;
                }
            }

            if (dt.GetColumnFromKey("DIRECTORY_SIZE") != null)
            {
                if (rm.IsDataValid && trm != null)
                {
                    yield return trm.DirectorySize;
                }
                else
                {
                    yield return null;
                }
            }

            if (dt.GetColumnFromKey("FILE_COUNT") != null)
            {
                if (rm.IsDataValid && trm != null)
                {
                    yield return trm.FileCount;
                }
                else
                {
                    yield return null;
                }
            }

            if (dt.GetColumnFromKey("DIRECTORY_COUNT") != null)
            {
                if (rm.IsDataValid && trm != null)
                {
                    yield return trm.DirectoryCount;
                }
                else
                {
                    yield return null;
                }
            }
        }

        public DirectoryCleanerModel()
        {
        }

        public DirectoryCleanerModel(TemplateModel parent)
            : base(parent)
        {
        }

        public DirectoryCleanerModel(TemplateModel parent, BinaryReader br)
            : base(parent, br)
        {
        }

        public DirectoryCleanerModel(TemplateModel parent, DirectoryCleanerModel model)
            : base(parent, model)
        {
        }

        /// <summary>
        /// Used by the base to build items from a name, a reader or an existing item, so the
        /// collection holds DirectoryCleanerItemModel instances.
        /// </summary>
        protected override DirectoryCleanerItemModel CreateItemModel(String name)
        {
            return new DirectoryCleanerItemModel(name);
        }

        protected override DirectoryCleanerItemModel CreateItemModel(BinaryReader br)
        {
            return new DirectoryCleanerItemModel(br);
        }

        protected override DirectoryCleanerItemModel CreateItemModel(DirectoryCleanerItemModel model)
        {
            return new DirectoryCleanerItemModel(model);
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            Int32 version = br.ReadByte();
            // Any version but 0 throws VersionException.
            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
        }

        public override Boolean Equals(Object obj)
        {
            // A reference match returns early; other types return false; otherwise the base
            // comparison decides.
            if (Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            DirectoryCleanerModel dcm = obj as DirectoryCleanerModel;

            if (dcm != null)
            {
                return base.Equals(dcm);
            }

            return false;
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}
