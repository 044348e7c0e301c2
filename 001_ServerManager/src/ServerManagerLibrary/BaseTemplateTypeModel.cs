/*
 * Abstract root for every template type. Subclasses supply identity (Type, SubType, display
 * strings), and this class provides default capabilities, naming and report column plumbing on top
 * of those. All reference hooks for templates, filters, actions, directory services and data
 * providers default to empty or no-op, so subclasses override only the ones they use. Report
 * columns come from SummaryReportOptions and SummarySimpleOptions, converted to data columns.
 * GetCells then yields a value for each KEY or PATH column the table has, and subclasses append
 * their own cells after these.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    [Serializable]
    public abstract class BaseTemplateTypeModel : BaseModel, IFilterAssignment, IActionAssignment, IDirectoryServiceAssignment, IDataProviderAssignment
    {
        #region Constructors

        protected BaseTemplateTypeModel() : base() { }

        protected BaseTemplateTypeModel(TemplateModel parent)
        {
            Parent = parent;
        }

        /// <summary>
        /// Passes the reader to the BaseModel constructor. Parent is set afterwards because it is
        /// not part of the stream.
        /// </summary>
        protected BaseTemplateTypeModel(TemplateModel parent, BinaryReader br)
            : base(br)
        {
            Parent = parent;
        }

        /// <summary>
        /// The source model is not read here. Copying fields is left to subclass constructors or
        /// Copy.
        /// </summary>
        protected BaseTemplateTypeModel(TemplateModel parent, BaseTemplateTypeModel model)
        {
            Parent = parent;
        }

        #endregion Constructors

        /// <summary>
        /// Excluded from runtime serialization, so every constructor path must assign it.
        /// </summary>
        [NonSerialized]
        public TemplateModel Parent;

        public abstract TemplateTypes Type { get; }
        public abstract TemplateSubTypes SubType { get; }

        public abstract string DisplayParentType { get; }
        public abstract string DisplayType { get; }
        public abstract string Description { get; }

        public ActionObjectTypes ActionObjectType
        {
            get { return Type.GetActionObjectType(); }
        }

        /// <summary>
        /// The polymorphic wrappers pair the numeric enum value with DisplayType as the label, and
        /// all three use the same label.
        /// </summary>
        public virtual PolymorphicType<TemplateTypes> PolymorphicType
        {
            get { return new PolymorphicType<TemplateTypes>((int)Type, DisplayType); }
        }

        public virtual PolymorphicType<TemplateSubTypes> PolymorphicSubType
        {
            get { return new PolymorphicType<TemplateSubTypes>((int)SubType, DisplayType); }
        }

        public virtual PolymorphicType<ActionObjectTypes> PolymorphicActionType
        {
            get { return new PolymorphicType<ActionObjectTypes>((int)ActionObjectType, DisplayType); }
        }

        public virtual string ImageLargeStyle => "LargeTemplateImageStyle";

        public virtual string DefaultName
        { get { return DisplayType; } }

        public virtual ResultTypes ResultType { get { return ResultTypes.Monitor; } }

        public virtual SResultModel CreateResult()
        {
            return new SResultModel(ResultType);
        }

        public virtual bool SupportsScan { get { return true; } }
        public virtual bool SupportsRealTime { get { return false; } }
        public virtual bool SupportsReportExecution { get { return true; } }

        public virtual bool SupportsErrorRate { get { return false; } }
        public virtual bool SupportsWarningTrigger { get { return false; } }
        public virtual bool SupportsCriticalTrigger { get { return false; } }
        /// <summary>
        /// Derived from the other two. A type that supports a warning or a critical trigger also
        /// supports recovery. For example, DigitalSignatureMonitorModel sets both to true, so this
        /// returns true without being overridden.
        /// </summary>
        public virtual bool SupportsRecoveryTrigger { get { return SupportsWarningTrigger || SupportsCriticalTrigger; } }
        public virtual bool SupportsTest { get { return false; } }

        public virtual bool AutoSelectLocalHost { get { return false; } }

        public virtual bool SupportsErrorSchedule => true;

        #region ToString

        public override String GenerateNameFromValues() => DisplayType;

        #endregion

        public virtual bool UsesManagementScope
        {
            get { return false; }
        }

        #region Detail Report

        public virtual ColumnsModel GetColumnsModel() => null;

        #endregion Detail Report

        #region TemplateModel Dependencies/ referenced by

        public virtual bool IsDependentOn(TemplateModel model)
        {
            return false;
        }

        public virtual bool References(TemplateModel model)
        {
            return false;
        }

        public virtual void RemoveReferences(TemplateModel model)
        {
        }

        public virtual IEnumerable<uint?> GetDependentTemplateModelIds()
        {
            yield break;
        }

        public virtual void RemoveTemplateReferences(uint templateId)
        {
        }

        #endregion TemplateModel Dependencies/ referenced by

        #region FilterModel Dependencies

        public virtual IEnumerable<uint> GetReferencedFilterIds()
        {
            yield break;
        }

        public virtual void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps)
        {
        }

        public virtual bool References(FilterModel model)
        {
            return false;
        }

        public virtual void RemoveReferences(FilterModel model)
        {
        }

        #endregion FilterModel Dependencies

        #region ActionModel Dependencies/ referenced by

        public virtual IEnumerable<uint> GetReferencedActionIds()
        {
            yield break;
        }

        public virtual void ReplaceReferencedActionIds(Dictionary<uint, ActionModel> kvps)
        {
        }

        public virtual bool References(ActionModel model)
        {
            return false;
        }

        public virtual void RemoveReferences(ActionModel model)
        {
        }

        #endregion ActionModel Dependencies/ referenced by

        #region DirectoryServiceModel Dependencies/ referenced by

        public virtual IEnumerable<uint> GetReferencedDirectoryServiceIds()
        {
            yield break;
        }

        public virtual void ReplaceReferencedDirectoryServiceIds(Dictionary<uint, DirectoryServiceModel> kvps)
        {
        }

        public virtual bool References(DirectoryServiceModel model)
        {
            return false;
        }

        public virtual void RemoveReferences(DirectoryServiceModel model)
        {
        }

        #endregion DirectoryServiceModel Dependencies/ referenced by

        #region DataProviderModel Dependencies/ referenced by

        /// <summary>
        /// Unlike the other reference getters, which yield nothing, this default yields exactly one
        /// id, the value 0.
        /// </summary>
        public virtual IEnumerable<uint> GetReferencedDataProviderIds()
        {
            yield return 0u;
        }

        public virtual void ReplaceReferencedDataProviderIds(Dictionary<uint, DataProviderModel> kvps)
        {
        }

        public virtual bool References(DataProviderModel model)
        {
            return false;
        }

        public virtual void RemoveReferences(DataProviderModel model)
        {
        }

        #endregion DataProviderModel Dependencies/ referenced by

        #region Object Overrides

        /// <summary>
        /// Only reference equality here. Subclasses that need value comparison override this.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Object Overrides

        public virtual IEnumerable<ColumnModel> SummaryReportOptions()
        {
            yield break;
        }

        /// <summary>
        /// By default the simple view shows the same columns as the full report.
        /// </summary>
        public virtual IEnumerable<ColumnModel> SummarySimpleOptions()
        {
            return SummaryReportOptions();
        }

        public virtual IEnumerable<string> GetVariableTags()
        {
            yield break;
        }

        #region Reports

        public IEnumerable<DataColumnEx> GetSummaryDataColumns(SummaryReportGroupOptionsModel optionsModel)
        {
            //add all the columns even if they are disabled as we will filter later
            foreach (var column in optionsModel.ColumnsModel.Columns.Items)
            {
                yield return new DataColumnEx(column.Key, column.Name, column.DataType, column.Enabled);
            }
        }

        #region Detail Report

        public IEnumerable<DataColumnEx> GetDataColumns()
        {
            foreach (var column in SummaryReportOptions())
            {
                yield return column.ToDataColumn();
            }
        }
        public IEnumerable<DataColumnEx> GetSimpleDataColumns()
        {
            foreach (var column in SummarySimpleOptions())
            {
                yield return column.ToDataColumn();
            }
        }

        /// <summary>
        /// Yields cells in a fixed order, KEY then PATH, and only for columns the table contains.
        /// For example, a table with just PATH and a BaseFileResultModel result yields one value,
        /// its FileName. When the result type does not carry the value, a null is still yielded, so
        /// the cell count always matches the columns found.
        /// </summary>
        public virtual IEnumerable<object> GetCells(DataTableEx dt, ResultModel rm)
        {
            if (dt.GetColumnFromKey("KEY") != null)
            {
                if (rm is BaseKeyResultModel brkm)
                {
                    yield return brkm.Key;
                }
                else
                {
                    yield return null;
                }
            }

            if (dt.GetColumnFromKey("PATH") != null)
            {
                if (rm is BaseFileResultModel brm)
                {
                    yield return brm.FileName;
                }
                else
                {
                    yield return null;
                }
            }
        }

        #endregion Detail Report

        #endregion Reports
    }
}
