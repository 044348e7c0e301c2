/*
 * Holds the settings for a template that deletes temporary files: whether system temp files are
 * removed, whether user temp files are removed, and a maximum age value, along with fixed
 * capability flags. For reporting, it declares six summary columns and yields matching cell values
 * from a DeleteTempFilesResultModel. A cell is null when the result is invalid or is of another
 * type. The settings persist through SerializeIn and SerializeOut, which put a version byte after
 * the base data and then the three fields, so the two methods must stay in step. The property
 * setters raise the inherited isDirty flag only when a value actually changes.
 */
using XPlatformShared.Data;
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class DeleteTempFilesModel : BaseTemplateTypeModel
    {
        #region Public Static Constants

        /// <summary>
        /// Written as a single byte right after the base model's data; SerializeIn throws
        /// VersionException for any other value.
        /// </summary>
        const byte VERSION_0 = 0;

        /// <summary>
        /// Initial maxDays applied by SetDefaultValues, and so only by the constructor that takes a
        /// parent.
        /// </summary>
        const ushort DEFAULT_MAX_DAYS = 3;

        #endregion Public Static Constants

        #region Private Instance Fields

        private bool deleteSystemFiles;
        private bool deleteUserFiles;
        private ushort maxDays;

        #endregion Private Instance Fields
            
        #region Derived Properites

        //Derived
        public override TemplateTypes Type { get { return TemplateTypes.DeleteTempFiles; } }
        //Derived
        public override TemplateSubTypes SubType { get { return TemplateSubTypes.DeleteTempFiles; } }
        //Derived
        public override ResultTypes ResultType { get { return ResultTypes.DeleteTempFiles; } }
        // Derived
        public override string DisplayParentType { get { return DisplayType; } }
        // Derived
        public override string DisplayType { get { return Resources.TEMPLATE_DELETE_TEMP_FILES; } }
        // Derived
        public override string Description { get { return Resources.TEMPLATE_DELETE_TEMP_FILES_DESC; } }
        // Derived
        public override bool SupportsScan { get { return true; } }
        // Derived
        public override bool SupportsRealTime { get { return false; } }
        // Derived
        public override bool SupportsReportExecution { get { return true; } }
        // Derived
        public override bool SupportsErrorRate { get { return false; } }
        // Derived
        public override bool SupportsWarningTrigger { get { return false; } }
        // Derived
        public override bool SupportsCriticalTrigger { get { return false; } }
        // Derived
        public override bool SupportsTest { get { return true; } }
        // Derived
        public override bool AutoSelectLocalHost { get { return false; } }
        // Derived
        public override bool UsesManagementScope { get { return true; } }

        #endregion Derived Properites

        #region Reporting

        /// <summary>
        /// The column keys here are the same keys GetCells looks up in the table. Cells are
        /// produced in this same order, so adding, removing or reordering a column means changing
        /// both methods together.
        /// </summary>
        public override IEnumerable<ColumnModel> SummaryReportOptions()
        {
            yield return new ColumnModel("FILES_DELETED", DataTableDataTypes.Int, true);
            yield return new ColumnModel("FILES_DELETED_SIZE", DataTableDataTypes.ULong, true);
            yield return new ColumnModel("FILES_DELETED_SYSTEM", DataTableDataTypes.Int, true);
            yield return new ColumnModel("FILES_DELETED_SYSTEM_SIZE", DataTableDataTypes.ULong, true);
            yield return new ColumnModel("FILES_DELETED_USER", DataTableDataTypes.Int, true);
            yield return new ColumnModel("FILES_DELETED_USER_SIZE", DataTableDataTypes.ULong, true);
        }

        /// <summary>
        /// Yields one cell for each of the six keys that exists as a column in dt, in
        /// SummaryReportOptions order. A key missing from dt yields nothing, so the row has exactly
        /// as many cells as the matching columns. For example, a table holding only FILES_DELETED
        /// and FILES_DELETED_USER_SIZE gets two cells.
        /// </summary>
        public override IEnumerable<object> GetCells(DataTableEx dt, ResultModel rm)
        {
            // The as-cast gives null for any other result type. Each cell then comes out as null
            // instead of throwing.
            var trm = rm as DeleteTempFilesResultModel;

            if (dt.GetColumnFromKey("FILES_DELETED") != null)
            {
                if (rm.IsDataValid && trm != null)
                    yield return trm.NumberOfFilesDeleted;
                else
                    yield return null;
            }

            if (dt.GetColumnFromKey("FILES_DELETED_SIZE") != null)
            {
                if (rm.IsDataValid && trm != null)
                    yield return trm.SizeOfFilesDeleted;
                else
                    yield return null;
            }

            if (dt.GetColumnFromKey("FILES_DELETED_SYSTEM") != null)
            {
                if (rm.IsDataValid && trm != null)
                    yield return trm.NumberOfSystemFilesDeleted;
                else
                    yield return null;
            }

            if (dt.GetColumnFromKey("FILES_DELETED_SYSTEM_SIZE") != null)
            {
                if (rm.IsDataValid && trm != null)
                    yield return trm.SizeOfSystemFilesDeleted;
                else
                    yield return null;
            }

            if (dt.GetColumnFromKey("FILES_DELETED_USER") != null)
            {
                if (rm.IsDataValid && trm != null)
                    yield return trm.NumberOfUserFilesDeleted;
                else
                    yield return null;
            }

            if (dt.GetColumnFromKey("FILES_DELETED_USER_SIZE") != null)
            {
                if (rm.IsDataValid && trm != null)
                    yield return trm.SizeOfUserFilesDeleted;
                else
                    yield return null;
            }
        }

        #endregion Reporting

        #region Constructors

        /// <summary>
        /// This constructor does not call SetDefaultValues, so both flags stay false and maxDays
        /// stays 0 until they are set or copied.
        /// </summary>
        public DeleteTempFilesModel()
            : base()
        {

        }

        /// <summary>
        /// A new template under a parent starts with both delete flags true and maxDays at
        /// DEFAULT_MAX_DAYS.
        /// </summary>
        public DeleteTempFilesModel(TemplateModel parent)
            : base(parent)
        {
            this.SetDefaultValues();
        }

        /// <summary>
        /// SetDefaultValues is not called here, so the fields keep false and 0 unless they are
        /// filled from the reader.
        /// </summary>
        public DeleteTempFilesModel(TemplateModel parent, BinaryReader br)
            : base(parent, br)
        {
        
        }

        public DeleteTempFilesModel(TemplateModel parent, DeleteTempFilesModel model)
            : base(parent, model)
        {
            // Copy brings over the three delete settings from model; a null model leaves them at
            // false and 0.
            this.Copy(model);
        }

        #endregion Constructors
        #region Methods

        /// <summary>
        /// Copy values from another DeleteTempFilesModel into this one
        /// </summary>
        /// <param name="baseModel">Model to take the values from</param>
        public override void Copy(BaseModel baseModel)
        {
            // Base state is copied first, then the type-specific fields.
            base.Copy(baseModel);

            var instance = baseModel as DeleteTempFilesModel;
            // When baseModel is some other model type, only the base fields are copied and these
            // three settings keep their current values.
            if (instance != null)
            {
                this.deleteSystemFiles = instance.deleteSystemFiles;
                this.deleteUserFiles = instance.deleteUserFiles;
                this.maxDays = instance.maxDays;
            }
        }

        private void SetDefaultValues()
        {
            deleteSystemFiles = true;
            deleteUserFiles = true;
            maxDays = DEFAULT_MAX_DAYS;
        }
        #endregion Methods

        #region Properties

        /// <summary>
        /// Determines if system temp files will be deleted
        /// </summary>
        public bool DeleteSystemFiles
        {
            get { return deleteSystemFiles; }
            set
            { 
                // Assigning the value the field already holds leaves isDirty unchanged, so a save
                // is not triggered.
                if (deleteSystemFiles != value)
                {
                    deleteSystemFiles = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Determines if user temp files will be deleted
        /// </summary>
        public bool DeleteUserFiles
        {
            get { return deleteUserFiles; }
            set
            {
                if (deleteUserFiles != value)
                {
                    deleteUserFiles = value;
                    isDirty = true;
                }
            }
        }

        public UInt16 MaxDays
        {
            get { return maxDays; }
            set
            {
                if (maxDays != value)
                {
                    maxDays = value;
                    isDirty = true;
                }
            }
        }

        #endregion Properties

        #region Serialization

        /// <summary>
        /// Replaces this models data with data read from the BinaryReader.
        /// </summary>
        /// <param name="br">BinaryReader to read from to get serialized data</param>
        public override void SerializeIn(BinaryReader br)
        {
            //Serialize in base model
            base.SerializeIn(br);

            // The version byte comes after the base model's data, so the read order has to mirror
            // SerializeOut exactly.
            int version = br.ReadByte();
            if (version != VERSION_0)
                throw new VersionException(this, version);

            //Serialize in properties

            deleteSystemFiles = br.ReadBoolean();
            // Both booleans and then the unsigned 16-bit maxDays follow, in the same order
            // SerializeOut writes them.
            deleteUserFiles = br.ReadBoolean();
            maxDays = br.ReadUInt16();
        }

        /// <summary>
        /// Writes all properties to the BinaryWriter in binary format.
        /// </summary>
        /// <param name="bw">BinaryWriter to write the serialized data to</param>
        public override void SerializeOut(BinaryWriter bw)
        {
            //Serialize out base model
            base.SerializeOut(bw);

            // VERSION_0 is a byte constant, so this writes one byte, which matches ReadByte in
            // SerializeIn.
            bw.Write(VERSION_0);
            
            //Serialize out properties

            bw.Write(deleteSystemFiles);
            bw.Write(deleteUserFiles);
            // maxDays is a ushort, so it takes two bytes, read back by ReadUInt16.
            bw.Write(maxDays);
        }

        #endregion Serialization
        
        #region Comparison
        
        /// <summary>
        /// Equality compares only the two delete flags and maxDays. Null, or an object of another
        /// type, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            DeleteTempFilesModel instance = obj as DeleteTempFilesModel;

            return (instance != null &&
                this.deleteSystemFiles == instance.deleteSystemFiles &&
                this.deleteUserFiles == instance.deleteUserFiles &&
                this.maxDays == instance.maxDays);
        }

        /// <summary>
        /// Hash of this if needed anywhere
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Comparison
    }
}
