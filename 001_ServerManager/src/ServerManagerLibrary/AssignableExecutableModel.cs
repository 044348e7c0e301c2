/*
 * Wraps a model of type T together with two optional FkIdsModel sets, HostsModel and
 * HostGroupsModel, and folds their dirty flags into its own. Model is set once by the constructor
 * and takes no part in the dirty check.
 */
using System;

namespace ServerManagerLibrary {
    public class AssignableExecutableModel<T> : BaseModel where T : BaseModel {
        #region Properties

        public T Model { get; private set; }
        public FkIdsModel HostsModel { get; set; }
        public FkIdsModel HostGroupsModel { get; set; }
        /// <summary>
        /// Reading gives true if this object or either non-null set is dirty. Writing false clears
        /// all three, while writing true marks only this object.
        /// </summary>
        public override Boolean IsDirty {
            get {
                if (base.IsDirty) {
                    return true;
                }
                if (HostsModel != null && HostsModel.IsDirty) {
                    return true;
                }
                if (HostGroupsModel != null && HostGroupsModel.IsDirty) {
                    return true;
                }
                return false;
            }
            set {
                base.IsDirty = value;
                if (!value) {
                    if (HostsModel != null) {
                        HostsModel.IsDirty = false;
                    }
                    if (HostGroupsModel != null) {
                        HostGroupsModel.IsDirty = false;
                    }
                }
            }
        }

        public AssignableExecutableModel(T model) {
            this.Model = model;
        }
        #endregion
    }
}
