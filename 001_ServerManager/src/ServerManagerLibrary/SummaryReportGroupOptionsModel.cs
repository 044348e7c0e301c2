/*
 * Holds the per-template-type options for a summary report group: the template type, plus a
 * ColumnsModel that carries the column set and sort settings. A constructor can start empty, seed
 * the columns from the template's summary report options sorted ascending by HOST, read from a
 * stream, or copy another instance. SerializeOut writes only the ColumnsModel, so the template
 * type must travel outside this object and be handed back to the reading constructor. SerializeIn
 * accepts three layouts and upgrades the two older ones to a fresh ColumnsModel with default sort
 * settings.
 */
using System;
using System.ComponentModel;
using System.IO;
using XPlatformShared.API.Commands;
using XPlatformShared.API.Model;
using XPlatformShared.API.Protocol;
using XPlatformShared.Data;
using XPlatformShared.Utility;

namespace ServerManagerLibrary
{
    [Serializable]
    public class SummaryReportGroupOptionsModel : BaseModel
    {
        const byte VERSION_0 = 0;
        const byte VERSION_1 = 1;
        const byte VERSION_2 = 2;

        #region Properties

        /// <summary>
        /// Not part of the serialized data; it is set by the constructors or Copy, and it is used
        /// by Type, Equals and GetHashCode.
        /// </summary>
        private TemplateTypes templateType;

        public ColumnsModel ColumnsModel { get; private set; }

        #endregion

        #region Constructor

        public SummaryReportGroupOptionsModel()
        {
            // The default instance has no template type and an empty column set, and only the sort
            // direction is given; no sort column is set.
            this.templateType = TemplateTypes.None;
            this.ColumnsModel = new ColumnsModel();
            this.ColumnsModel.SortDirection = ListSortDirection.Ascending;
        }
        public SummaryReportGroupOptionsModel(TemplateTypes templateType)
        {
            this.templateType = templateType;
            // A TemplateModel is built here only to get its type model's summary report columns
            // for this template type.
            TemplateModel templateModel = new TemplateModel(templateType);
            this.ColumnsModel = new ColumnsModel(templateModel.TypeModel.SummaryReportOptions());
            this.ColumnsModel.SortDirection = ListSortDirection.Ascending;
            this.ColumnsModel.SortByColumn = "HOST";
        }

        /// <summary>
        /// The stream does not contain the template type, so the caller reads it first and passes
        /// it in. SummaryReportModel writes it as a ushort before each entry.
        /// </summary>
        public SummaryReportGroupOptionsModel(TemplateTypes templateType, BinaryReader br)
            : base(br)
        {
            this.templateType = templateType;
        }

        public SummaryReportGroupOptionsModel(SummaryReportGroupOptionsModel model)
        {
            this.Copy(model);
        }

        #endregion

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            SummaryReportGroupOptionsModel model = baseModel as SummaryReportGroupOptionsModel;
            if (model == null)
                return;

            this.templateType = model.templateType;
            // A new ColumnsModel is built from the source's, so this instance does not hold the
            // same ColumnsModel object as the source.
            this.ColumnsModel = new ColumnsModel(model.ColumnsModel);
        }

        public virtual TemplateTypes Type
        {
            get
            {
                return this.templateType;
            }
        }

        #region ICopy

        public override bool IsDirty
        {
            get
            {
                // Dirty when either the base flag or the column settings are dirty.
                if (base.IsDirty)
                    return true;
                return this.ColumnsModel.IsDirty;
            }
            set
            {
                // Setting true marks only the base flag; setting false also clears the columns, so
                // the combined getter then reports clean.
                base.IsDirty = value;
                if (value == false)
                {
                    this.ColumnsModel.IsDirty = false;
                }
            }
        }

        #endregion

        #region Serialization

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            byte version = br.ReadByte();
            if ((version < VERSION_0) || (version > VERSION_2))
                throw new VersionException(this, version);

            // Each read starts from a fresh ColumnsModel, so no column state carries over from
            // before the read.
            this.ColumnsModel = new ColumnsModel();
            if (version == VERSION_0)
            {
                // A version 0 layout has no version byte, so the reader steps back over the byte
                // just read and leaves it for whatever reads next; the sort falls back to
                // ascending by HOST.
                br.BaseStream.Seek(-1, SeekOrigin.Current);

                this.ColumnsModel.SortDirection = ListSortDirection.Ascending;
                this.ColumnsModel.SortByColumn = "HOST";
            }
            else if (version == VERSION_1)
            {
                // Version 1 stored only the sort settings: a direction byte cast to
                // ListSortDirection, then the sort column name.
                this.ColumnsModel.SortDirection = (ListSortDirection)br.ReadByte();
                this.ColumnsModel.SortByColumn = br.ReadString();
            }
            else
            {
                // Version 2 stores the whole ColumnsModel.
                this.ColumnsModel.SerializeIn(br);
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Always writes the newest layout, so a saved instance reads back through the version
            // 2 branch.
            bw.Write(VERSION_2);
            this.ColumnsModel.SerializeOut(bw);
        }

        public void SerializeInLegacy(BinaryReader br)
        {
            // Mirrors SerializeIn but limits the version to 0 and 1; a version 2 byte throws
            // VersionException.
            base.SerializeIn(br);

            byte version = br.ReadByte();
            if ((version < VERSION_0) || (version > VERSION_1))
                throw new VersionException(this, version);

            this.ColumnsModel = new ColumnsModel();
            if (version == VERSION_0)
            {
                br.BaseStream.Seek(-1, SeekOrigin.Current);

                this.ColumnsModel.SortDirection = ListSortDirection.Ascending;
                this.ColumnsModel.SortByColumn = "HOST";
            }
            else
            {
                this.ColumnsModel.SortDirection = (ListSortDirection)br.ReadByte();
                this.ColumnsModel.SortByColumn = br.ReadString();
            }
        }

        #endregion

        /// <summary>
        /// Equals override that does not check the IsDirty members
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            SummaryReportGroupOptionsModel model = obj as SummaryReportGroupOptionsModel;
            if (model == null)
                return false;

            if (this.templateType != model.templateType)
                return false;
            // Only the template type and the columns decide equality; the dirty state plays no
            // part.
            if (!this.ColumnsModel.Equals(model.ColumnsModel))
                return false;

            return true;
        }

        /// <summary>
        /// Hashes on the template type only, so two models that are Equal hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            return this.templateType.GetHashCode();
        }
    }
}
