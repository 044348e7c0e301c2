/*
 * Target-directories view model for duplicate-file reports: it fixes the masks base to report
 * models and directory items, and passes the parent document and directory selector straight
 * through.
 */
namespace ServerManagerLibrary
{
    public class DuplicateFilesReportTargetDirectoriesViewModel : BaseSelectFileSystemMasksViewModel<
        ReportModel,
        DirectoryItemModel,
        DirectoryItemViewModel<DirectoryItemModel>>
    {
        #region Constructors

        public DuplicateFilesReportTargetDirectoriesViewModel(ReportPropertiesDocViewModel vm, SelectReportDirectoriesViewModel selectDirectoriesVM):
            base(vm, selectDirectoriesVM)
        {}
        #endregion Constructors
    }
}
