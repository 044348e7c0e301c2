/*
 * Base for report types: it keeps the owning ReportModel and supplies defaults for naming, help
 * topic and the filter, action, directory-service and data-provider reference hooks. A subclass
 * overrides only the hooks it needs; by default none of them finds a reference and the remove and
 * replace calls change nothing.
 */
using System;
using System.Collections.Generic;

namespace ServerManagerLibrary {
    [Serializable]
    public abstract class BaseReportTypeModel : BaseModel, IFilterAssignment, IActionAssignment, IAssignment<DirectoryServiceModel> {
        /// <summary>
        /// Excluded from [Serializable] formatting; each constructor that takes a parent sets it
        /// again, and the parameterless one leaves it null.
        /// </summary>
        [NonSerialized]
        public ReportModel Parent;

        #region abstract members
        public abstract ReportTypes Type { get; }

        public abstract string DefaultName { get; }

        public abstract string Description { get; }

        public abstract string DisplayType { get; }
        #endregion

        public BaseReportTypeModel() : base() { }

        public BaseReportTypeModel(ReportModel parent) {
            Parent = parent;
        }

        /// <summary>
        /// Parent is set only after base(br) has finished reading.
        /// </summary>
        public BaseReportTypeModel(ReportModel parent, System.IO.BinaryReader br) : base(br) {
            Parent = parent;
        }

        public virtual string HelpTopic {
            get { return "Reports"; }
        }

        /// <summary>
        /// The generated name is the report's display type, so every instance of a type gets the
        /// same name.
        /// </summary>
        public override string GenerateNameFromValues() {
            return DisplayType;
        }

        public virtual IEnumerable<uint> GetReferencedFilterIds() {
            // The default yields an empty sequence for report types without filters.
            yield break;
        }

        public virtual void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps) {
        }

        public virtual bool References(FilterModel model) {
            return false;
        }

        public virtual void RemoveReferences(FilterModel model) {
        }

        /// <summary>
        /// Returns an empty sequence by default; a subclass that uses actions overrides it.
        /// </summary>
        public virtual IEnumerable<uint> GetReferencedActionIds() {
            yield break;
        }

        public virtual void ReplaceReferencedActionIds(Dictionary<uint, ActionModel> kvps) {
        }

        public virtual bool References(ActionModel model) {
            return false;
        }

        public virtual void RemoveReferences(ActionModel model) {
        }

        public virtual bool References(DirectoryServiceModel model) {
            return false;
        }

        public virtual void RemoveReferences(DirectoryServiceModel model) {
        }

        public virtual bool References(DataProviderModel model) {
            return false;
        }

        public virtual void RemoveReferences(DataProviderModel model) {
        }
    }
}
