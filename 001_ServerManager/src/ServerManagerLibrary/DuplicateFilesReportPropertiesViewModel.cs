/*
 * Options tab for duplicate-file reports that can cover several report models at once. Each of the
 * four match flags reads as the value shared by all models, or as null when they disagree, which
 * suits a three-state check box. Writing a non-null value copies it to every model, and writing
 * null changes nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ServerManagerLibrary
{
    public class DuplicateFilesReportPropertiesViewModel : BaseReportProperitesTabItemViewModel<DuplicateFilesReportModel>, IDataErrorInfo
    {
        #region Constructors
        
        public DuplicateFilesReportPropertiesViewModel(ReportPropertiesDocViewModel parentVM, List<ReportModel> reportModels, List<DuplicateFilesReportModel> models): 
            base(Resources.OPTIONS, parentVM, reportModels, models)
        {}

        #endregion Constructors
        #region Properties

        public bool? MatchName
        {
            get { return GetMatch(m => m.MatchName); }
            set
            {
                // Null, such as the undetermined state of a three-state check box, is ignored, so
                // models with mixed values keep their own values.
                if (value == null)
                {
                    return;
                }
                foreach (DuplicateFilesReportModel model in Models)
                {
                    model.MatchName = value.Value;
                }
                OnPropertyChanged("MatchName");
            }
        }

        public bool? MatchSize
        {
            get { return GetMatch(m => m.MatchSize); }
            set
            {
                if (value == null)
                {
                    return;
                }
                foreach (DuplicateFilesReportModel model in Models)
                {
                    model.MatchSize = value.Value;
                }
                OnPropertyChanged("MatchSize");
            }
        }

        public bool? MatchModifiedDate
        {
            get { return GetMatch(m => m.MatchModifiedDate); }
            set
            {
                if (value == null)
                {
                    return;
                }
                foreach (DuplicateFilesReportModel model in Models)
                {
                    model.MatchModifiedDate = value.Value;
                }
                OnPropertyChanged("MatchModifiedDate");
            }
        }

        public bool? MatchContentsHash
        {
            get { return GetMatch(m => m.MatchContentsHash); }
            set
            {
                if (value == null)
                {
                    return;
                }
                foreach (DuplicateFilesReportModel model in Models)
                {
                    model.MatchContentsHash = value.Value;
                }
                OnPropertyChanged("MatchContentsHash");
            }
        }
        
        /// <summary>
        /// Returns the common value of selector over Models and stops at the first mismatch. For
        /// flags true, true it returns true; for true, false, true it returns null at the second
        /// model; an empty Models also returns null because no value is seen.
        /// </summary>
        private bool? GetMatch(Func<DuplicateFilesReportModel, bool> selector)
        {
            bool? result = null;
            bool first = true;
            foreach (DuplicateFilesReportModel model in Models)
            {
                bool current = selector(model);
                if (first)
                {
                    result = current;
                    first = false;
                }
                else if (result != current)
                {
                    return null;
                }
            }
            return result;
        }

        #endregion Properties
    }
}
