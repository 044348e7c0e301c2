/*
 * Options tab for sorted-files reports that exposes a write-only Max, applying one value to all
 * the report models it edits.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ServerManagerLibrary
{
    public class SortedFilesReportPropertiesViewModel : BaseReportProperitesTabItemViewModel<SortedFilesReportModel>,IDataErrorInfo
    {
        #region Constructors
        public SortedFilesReportPropertiesViewModel(ReportPropertiesDocViewModel parentVM, List<ReportModel> reportModels, List<SortedFilesReportModel> models):base(Resources.OPTIONS, parentVM, reportModels,models)
        {
           
        }
        #endregion
        
        

        #region Public Properties
        /// <summary>
        /// Setting null leaves every model unchanged and raises no notification. Otherwise each
        /// model in Models gets the value; for example, 50 sets Max to 50 on all of them.
        /// </summary>
        public uint? Max
        {
            set
            {
                if (value == null)
                    return;

                foreach(SortedFilesReportModel model in Models)
                {
                    model.Max = (uint)value;
                }
                OnPropertyChanged("Max");
            }
        }
        #endregion
        #region Private Properties
        #endregion
    }
}
