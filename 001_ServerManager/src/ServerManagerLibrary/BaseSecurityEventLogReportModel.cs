/*
 * Shared base for report models that read the security event log. It keeps the list of evtx files
 * to read, fills the user filters and event-id filter, and adds its own versioned binary block on
 * top of BaseLogReportModel. Subclasses supply the column layout through InitializeColumnsModel,
 * which the constructors call when there is no layout yet. Serialization is ordered: the parent's
 * data comes first, then one version byte, then this class's fields, and subclasses append their
 * own block after that.
 */
using System;
using System.IO;
using XPlatformShared.Reports;

namespace ServerManagerLibrary
{
    [Serializable]
    public abstract class BaseSecurityEventLogReportModel : BaseLogReportModel, ILogReportModel, ISecurityEventLogFilterModel
    {
        /// <summary>
        /// These are the format versions of this class's block. SerializeOut always writes
        /// VERSION_5, and the older values steer SerializeIn through older stream layouts.
        /// </summary>
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;
        private const byte VERSION_3 = 3;
        private const byte VERSION_4 = 4;
        private const byte VERSION_5 = 5;

        public StringListModel EvtxFilesModel
        {
            get;
            private set;
        }

        #region constructor(s)
        public BaseSecurityEventLogReportModel()
            : base()
        {
        }

        /// <summary>
        /// Builds a new report with empty filters and an empty evtx list. InitializeColumnsModel
        /// dispatches to the subclass override, so the subclass column set is in place before the
        /// subclass constructor body runs.
        /// </summary>
        public BaseSecurityEventLogReportModel(ReportModel reportModel) : base(reportModel)
        {
            UserFiltersModel = new UserFiltersModel();

            FilterIds = new FkIdsModel();

            EvtxFilesModel = new StringListModel();

            InitializeColumnsModel();
        }

        public BaseSecurityEventLogReportModel(ReportModel reportModel, BinaryReader br)
            : base(reportModel, br)
        {
            // Only an empty stored column list gets the defaults; a non-empty stored list is kept
            // as it is.
            if (ColumnsModel.Columns.Count == 0)
            {
                InitializeColumnsModel();
            }
        }

        public BaseSecurityEventLogReportModel(ReportModel reportModel, BaseSecurityEventLogReportModel model)
          : base(reportModel, model)
        {
        }
        #endregion constructor(s)

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            BaseSecurityEventLogReportModel model = baseModel as BaseSecurityEventLogReportModel;
            if (model != null)
            {
                // A new StringListModel instance is built from the source list, so the two models
                // do not hold the same list object.
                EvtxFilesModel = new StringListModel(model.EvtxFilesModel);
            }
        }

        protected virtual void InitializeColumnsModel()
        {
            // so far report specific
        }

        public override string Logs
        {
            get
            {
                return I18NResources.EVENT_LOG_SECURITY;
            }
        }

        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                {
                    return base.IsDirty;
                }
                if (EvtxFilesModel.IsDirty)
                {
                    return true;
                }
                return false;
            }
            set
            {
                // Setting true is ignored. Only clearing is passed on, and it clears both the
                // inherited flag and the evtx list's flag.
                if (!value)
                {
                    base.IsDirty = false;
                    EvtxFilesModel.IsDirty = false;
                }
            }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            // This layer's version byte follows the parent's data. ReadByte yields 0 to 255, so
            // only values above 5 trip the check and throw VersionException.
            int version = br.ReadByte();
            if ((0 >version) || (version > VERSION_5))
            {
                throw new VersionException(this, version);
            }

            // Version 5 streams carry only the evtx list at this level. User filters and filter
            // ids are not read, and the object keeps whatever it already holds for them.
            if  (version < VERSION_5)
            {
                if (version > VERSION_1)
                {
                    // start with V2
                    UserFiltersModel = new UserFiltersModel(br);
                }
                else
                {
                    // versions 0 and 1
                    UserFiltersModel = new UserFiltersModel();
                    UserFiltersModel.ExcludeUsers.Clear();
                    UserFiltersModel.ValidateADUsers = br.ReadBoolean();
                    StringListModel includeUserModel;
                    StringListModel excludeUserModel;
                    if (version < VERSION_1)
                    {
                        // start with version 0
                        includeUserModel = new StringListModel();
                        excludeUserModel = new StringListModel();

                        // Version 0 stores each user list as a 16-bit count followed by that many
                        // strings. Version 1 uses the StringListModel format instead.
                        ushort includeCnt = br.ReadUInt16();
                        for (ushort i = 0; i < includeCnt; ++i)
                        {
                            includeUserModel.Add(br.ReadString(), true);
                        }

                        ushort excludeCnt = br.ReadUInt16();
                        for (ushort i = 0; i < excludeCnt; ++i)
                        {
                            excludeUserModel.Add(br.ReadString(), true);
                        }
                    }
                    else
                    {
                        includeUserModel = new StringListModel(br);
                        excludeUserModel = new StringListModel(br);
                    }

                    foreach (string item in includeUserModel.Items)
                    {
                        UserFiltersModel.IncludeUsers.Add(item, true);
                    }
                    foreach (string item in excludeUserModel.Items)
                    {
                        UserFiltersModel.ExcludeUsers.Add(item, true);
                    }
                }

                // Event-id filters and the filter option byte exist only in versions 3 and 4. For
                // example, a version 2 stream gets an empty FkIdsModel, and filterOption is left
                // untouched.
                if (version > VERSION_2)
                {
                    FilterIds = new FkIdsModel(br);

                    filterOption = (FilterOptionTypes)br.ReadByte();
                }
                else
                {
                    FilterIds = new FkIdsModel();
                }
            }

            // The evtx list exists from version 4 on. A version 4 stream reads the user filters,
            // filter ids, option byte and then the list, while versions 0 to 3 get an empty list.
            if (version > VERSION_3)
            {
                EvtxFilesModel = new StringListModel(br);
            }
            else
            {
                EvtxFilesModel = new StringListModel();
            }
        }


        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // VERSION_5 is a byte constant, so this writes exactly one byte, matching ReadByte in
            // SerializeIn. The write order must stay in step with that method.
            bw.Write(VERSION_5);

            EvtxFilesModel.SerializeOut(bw);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            BaseSecurityEventLogReportModel value = obj as BaseSecurityEventLogReportModel;
            if (value != null)
            {
                if (base.Equals(obj))
                {
                    if (!EvtxFilesModel.Equals(value.EvtxFilesModel))
                    {
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // The evtx list is left out of the hash, so models that differ only in that list share
            // a hash code while Equals still tells them apart.
            return base.GetHashCode();
        }
    }
}
