/*
 * Backs the options tab for a SQL Server shrink and backup task, and can edit one model or many at
 * once. InitializationComplete builds the data provider and file selectors and subscribes to their
 * change events. A new provider selection, or a change of backup type, rebuilds BackupSetName from
 * the selected SQL Server database. Every setter ignores null, copies the value onto all models
 * and raises notifications, including ones for the Display flags that depend on it. Validate and
 * the string indexer report the first problem found across the models.
 */
using SqlServerLibrary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace ServerManagerLibrary
{
    public class SqlServerTaskTabViewModel : BaseTemplateProperitesTabItemViewModel<SqlServerTaskModel>, ITemplateTestPropertiesViewModel, IDataProviderViewModel
    {
        public override string HelpTopic { get => "Template SQL Server Shrink and Backup"; }

        public SelectDataProviderViewModel SelectDataProviderVM { get; private set; }
        public SelectFileViewModel SelectFileVM { get; private set; }

        public override bool DisplayHost { get => false; }

        /// <summary>
        /// These option arrays are built fresh on every read, so callers get new PolymorphicType
        /// instances each time.
        /// </summary>
        public PolymorphicType<ShrinkTypes>[] AvailableShrinkTypes => new PolymorphicType<ShrinkTypes>[]
        {
            new PolymorphicType<ShrinkTypes>((int)ShrinkTypes.Database, Resources.DATABASE),
            new PolymorphicType<ShrinkTypes>((int)ShrinkTypes.File, Resources.FILE)
        };
        public PolymorphicType<BackupTypes>[] AvailableBackupTypes => new PolymorphicType<BackupTypes>[]
        {
            new PolymorphicType<BackupTypes>((int)BackupTypes.Full, BackupTypes.Full.ToString()),
            new PolymorphicType<BackupTypes>((int)BackupTypes.Differencial, BackupTypes.Differencial.ToString())
        };
        public PolymorphicType<BackupOverwriteMediaTypes>[] AvailableOverwriteMediaTypes => new PolymorphicType<BackupOverwriteMediaTypes>[]
        {
            new PolymorphicType<BackupOverwriteMediaTypes>((int)BackupOverwriteMediaTypes.Existing, BackupOverwriteMediaTypes.Existing.ToString()),
            new PolymorphicType<BackupOverwriteMediaTypes>((int)BackupOverwriteMediaTypes.New, BackupOverwriteMediaTypes.New.ToString()),
        };
        public PolymorphicType<BackupCompressionTypes>[] AvailableCompressionTypes => new PolymorphicType<BackupCompressionTypes>[]
        {
            new PolymorphicType<BackupCompressionTypes>((int)BackupCompressionTypes.Default, Resources.TEMPLATE_SQL_SERVER_TASK_BACKUP_COMPRESS_1),
            new PolymorphicType<BackupCompressionTypes>((int)BackupCompressionTypes.On, Resources.TEMPLATE_SQL_SERVER_TASK_BACKUP_COMPRESS_2),
            new PolymorphicType<BackupCompressionTypes>((int)BackupCompressionTypes.Off, Resources.TEMPLATE_SQL_SERVER_TASK_BACKUP_COMPRESS_3)
        };


        public SqlServerTaskTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, SqlServerTaskModel model) : base(Resources.OPTIONS, parentVM, templateModel, model)
        {
        }
        public SqlServerTaskTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<SqlServerTaskModel> models) : base(Resources.OPTIONS, parentVM, templateModels, models)
        {
        }

        /// <summary>
        /// The base initialization and the host preselection run only while Initialized is false.
        /// The provider selector is created once because of its null check. The file selector is
        /// rebuilt and subscribed again on every call.
        /// </summary>
        public override void InitializationComplete()
        {
            if (Initialized == false)
            {
                base.InitializationComplete();
                // Preselects the first host in the list, if there is one.
                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0) SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id;
            }

            if (SelectDataProviderVM == null)
            {
                SelectDataProviderVM = new SelectDataProviderViewModel(this);
                NotifyPropertyChanged(nameof(SelectDataProviderVM));
                SelectDataProviderVM.PropertyChanged += SelectDataProviderVM_PropertyChanged;
            }

            //vytvarime nazev souboru jen pokud tam uz neprichazi
            if (Models.Count == 1 && string.IsNullOrEmpty(Models[0].FileName)) FileName = MainViewModel.Instance.IpcCommandAppDataPath + @"\DatabaseBackups\{NAME}_{DATE}{TIME}.bak";

            // Path is seeded from FileName, so the default set above shows up in the selector.
            SelectFileVM = new SelectFileViewModel(null)
            {
                Path = this.FileName,
                AvailableFilters = new ObservableCollection<string> { I18NResources.SELECT_FILENAME_FILTER_BAK, I18NResources.SELECT_FILENAME_FILTER_ALL },
                IsRequired = true
            };
            // Edits to the selector's Path are written back through FileName to every model.
            SelectFileVM.PropertyChanged += SelectFolderVM_PropertyChanged;
            NotifyPropertyChanged(nameof(SelectFileVM));
        }

        private void SelectDataProviderVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // The property name is compared as a literal. Any change of selection regenerates
                // BackupSetName and overwrites a name the user typed. Exceptions are shown through
                // DisplayException and not thrown out of the event.
                if (e.PropertyName == "SelectedId") SetBackupSetName();
            }
            catch (Exception ex)
            {
                Commands.DisplayException.Invoke(ex);
            }
        }

        private void SelectFolderVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Keeps FileName in step with the file selector.
                if (e.PropertyName == nameof(SelectFileViewModel.Path)) FileName = SelectFileVM.Path;
            }
            catch (Exception ex)
            {
                Commands.DisplayException.Invoke(ex);
            }
        }

        /// <summary>
        /// BackupSetName changes only when the selected item is a DataProviderViewModel whose
        /// TypeModel is a SqlServerDataProviderModel; otherwise it keeps its value. For example,
        /// database "Sales" with BackupType rendering as "Full" gives "Sales-Full " followed by the
        /// resource text.
        /// </summary>
        private void SetBackupSetName()
        {
            if (SelectDataProviderVM.SelectedItem is DataProviderViewModel item)
            {
                if (item.Model.TypeModel is SqlServerDataProviderModel sqlServerDataProviderModel)
                {
                    BackupSetName = string.Format("{0}-{1} {2}", sqlServerDataProviderModel.Database, BackupType, Resources.TEMPLATE_SQL_SERVER_TASK_BACKUP_DATABASE_BACKUP);
                }
            }
        }

        /// <summary>
        /// Only models whose id differs are written. SelectDataProviderVM is also notified so that
        /// the selector shows the new id.
        /// </summary>
        public uint? DataProviderId { set { if (!value.HasValue) return; foreach (var model in Models) if (model.DataProviderId != value) model.DataProviderId = value.Value; NotifyPropertyChanged(nameof(DataProviderId)); NotifyPropertyChanged(nameof(SelectDataProviderVM)); } }
        public bool? Shrink { set { if (!value.HasValue) return; foreach (var model in Models) model.Shrink = (bool)value; OnPropertyChanged(nameof(Shrink)); } }
        /// <summary>
        /// Choosing File as the shrink type also turns on ShrinkDataFile and ShrinkLogFile for all
        /// models, through their setters.
        /// </summary>
        public int? ShrinkTypeId { set { if (!value.HasValue) return; foreach (var model in Models) model.ShrinkType = (ShrinkTypes)(byte)value; OnPropertyChanged(nameof(ShrinkTypeId)); NotifyPropertyChanged(nameof(DisplayShrinkFileType)); NotifyPropertyChanged(nameof(DisplayShrinkDatabaseType)); if (ShrinkTypeId == (int)ShrinkTypes.File) { ShrinkDataFile = true; ShrinkLogFile = true; } } }
        /// <summary>
        /// This and the next flag are both true when ShrinkTypeId is null, so both option groups
        /// are shown.
        /// </summary>
        public bool? DisplayShrinkFileType { get => ((ShrinkTypeId == null) || (ShrinkTypeId == (int)ShrinkTypes.File)); }
        public bool? DisplayShrinkDatabaseType { get => ((ShrinkTypeId == null) || (ShrinkTypeId == (int)ShrinkTypes.Database)); }

        public bool? ShrinkReorganize { set { if (!value.HasValue) return; foreach (var model in Models) model.ShrinkReorganize = (bool)value; OnPropertyChanged(nameof(ShrinkReorganize)); } }
        public bool? ShrinkDataFile { set { if (!value.HasValue) return; foreach (var model in Models) model.ShrinkDataFile = (bool)value; OnPropertyChanged(nameof(ShrinkDataFile)); } }
        public bool? ShrinkLogFile { set { if (!value.HasValue) return; foreach (var model in Models) model.ShrinkLogFile = (bool)value; OnPropertyChanged(nameof(ShrinkLogFile)); } }

        public int? ShrinkActionId { set { if (!value.HasValue) return; foreach (var model in Models) model.ShrinkActionType = (ShrinkActionTypes)(byte)value; OnPropertyChanged(nameof(ShrinkActionId)); } }
        /// <summary>
        /// ShrinkAction1 to ShrinkAction3 act as a radio group. Any non-null value, false included,
        /// selects that option on every model and notifies the other two.
        /// </summary>
        public bool? ShrinkAction1 { get => (ShrinkActionId == (int)ShrinkActionTypes.Default); set { if (!value.HasValue) return; foreach (var model in Models) model.ShrinkActionType = ShrinkActionTypes.Default; OnPropertyChanged(nameof(ShrinkAction1)); NotifyPropertyChanged(nameof(ShrinkAction2)); NotifyPropertyChanged(nameof(ShrinkAction3)); } }
        public bool? ShrinkAction2 { get => (ShrinkActionId == (int)ShrinkActionTypes.Size); set { if (!value.HasValue) return; foreach (var model in Models) model.ShrinkActionType = ShrinkActionTypes.Size; OnPropertyChanged(nameof(ShrinkAction2)); NotifyPropertyChanged(nameof(ShrinkAction1)); NotifyPropertyChanged(nameof(ShrinkAction3)); } }
        public bool? ShrinkAction3 { get => (ShrinkActionId == (int)ShrinkActionTypes.Empty); set { if (!value.HasValue) return; foreach (var model in Models) model.ShrinkActionType = ShrinkActionTypes.Empty; OnPropertyChanged(nameof(ShrinkAction3)); NotifyPropertyChanged(nameof(ShrinkAction1)); NotifyPropertyChanged(nameof(ShrinkAction2)); } }

        public uint? ShrinkMaxFree { set { if (!value.HasValue) return; foreach (var model in Models) model.ShrinkMaxFree = (uint)value; OnPropertyChanged(nameof(ShrinkMaxFree)); } }

        public bool? Backup { set { if (!value.HasValue) return; foreach (var model in Models) model.Backup = (bool)value; OnPropertyChanged(nameof(Backup)); } }
        /// <summary>
        /// The backup set name includes the backup type, so it is rebuilt after every change.
        /// DisplayCopyOnly is refreshed as well.
        /// </summary>
        public int? BackupTypeId { set { if (!value.HasValue) return; foreach (var model in Models) model.BackupType = (BackupTypes)(byte)value; OnPropertyChanged(nameof(BackupTypeId)); NotifyPropertyChanged(nameof(DisplayCopyOnly)); SetBackupSetName(); } }
        public bool? CopyOnly { set { if (!value.HasValue) return; foreach (var model in Models) model.CopyOnly = (bool)value; OnPropertyChanged(nameof(CopyOnly)); } }
        /// <summary>
        /// Copy-only is shown only for a null or Full backup type.
        /// </summary>
        public bool? DisplayCopyOnly { get => ((BackupTypeId == null) || (BackupTypeId == (int)BackupTypes.Full)); }

        /// <summary>
        /// Null is ignored, but an empty string is written to the models.
        /// </summary>
        public string FileName { set { if (value == null) return; foreach (var model in Models) model.FileName = value; OnPropertyChanged(nameof(FileName)); } }

        public int? OverwriteMediaId { set { if (!value.HasValue) return; foreach (var model in Models) model.OverwriteMediaType = (BackupOverwriteMediaTypes)(byte)value; OnPropertyChanged(nameof(OverwriteMediaId)); NotifyPropertyChanged(nameof(DisplayOverwriteMediaExisting)); NotifyPropertyChanged(nameof(DisplayOverwriteMediaNew)); } }
        /// <summary>
        /// Both overwrite-media panels are visible while OverwriteMediaId is null.
        /// </summary>
        public bool? DisplayOverwriteMediaExisting { get => ((OverwriteMediaId == null) || (OverwriteMediaId == (int)BackupOverwriteMediaTypes.Existing)); }
        public bool? DisplayOverwriteMediaNew { get => ((OverwriteMediaId == null) || (OverwriteMediaId == (int)BackupOverwriteMediaTypes.New)); }

        public int? BackupExistingId { set { if (!value.HasValue) return; foreach (var model in Models) model.BackupExistingType = (BackupExistingTypes)(byte)value; OnPropertyChanged(nameof(BackupExistingId)); } }
        /// <summary>
        /// BackupAppend and BackupOverwrite form a pair, and any non-null value selects the
        /// setter's own option. Both getters return true while BackupExistingId is null.
        /// </summary>
        public bool? BackupAppend { get => ((BackupExistingId == null) || (BackupExistingId == (int)BackupExistingTypes.Append)); set { if (!value.HasValue) return; foreach (var model in Models) model.BackupExistingType = BackupExistingTypes.Append; OnPropertyChanged(nameof(BackupAppend)); NotifyPropertyChanged(nameof(BackupOverwrite)); } }
        public bool? BackupOverwrite { get => ((BackupExistingId == null) || (BackupExistingId == (int)BackupExistingTypes.Overwrite)); set { if (!value.HasValue) return; foreach (var model in Models) model.BackupExistingType = BackupExistingTypes.Overwrite; OnPropertyChanged(nameof(BackupOverwrite)); NotifyPropertyChanged(nameof(BackupAppend)); } }

        public bool? CheckMediaSetName { set { if (!value.HasValue) return; foreach (var model in Models) model.CheckMediaSetName = (bool)value; OnPropertyChanged(nameof(CheckMediaSetName)); NotifyPropertyChanged(nameof(DisplayCheckMediaSetName)); } }
        /// <summary>
        /// The media set name field is shown unless CheckMediaSetName is false.
        /// </summary>
        public bool? DisplayCheckMediaSetName { get => ((CheckMediaSetName == null) || (CheckMediaSetName == true)); }
        public string MediaSetName { set { if (value == null) return; foreach (var model in Models) model.MediaSetName = value; OnPropertyChanged(nameof(MediaSetName)); } }
        public string NewMediaSetName { set { if (value == null) return; foreach (var model in Models) model.NewMediaSetName = value; OnPropertyChanged(nameof(NewMediaSetName)); } }
        public string NewMediaSetDescription { set { if (value == null) return; foreach (var model in Models) model.NewMediaSetDescription = value; OnPropertyChanged(nameof(NewMediaSetDescription)); } }

        public bool? Verify { set { if (!value.HasValue) return; foreach (var model in Models) model.Verify = (bool)value; OnPropertyChanged(nameof(Verify)); } }
        public bool? Checksum { set { if (!value.HasValue) return; foreach (var model in Models) model.Checksum = (bool)value; OnPropertyChanged(nameof(Checksum)); } }
        public bool? IgnoreErrors { set { if (!value.HasValue) return; foreach (var model in Models) model.IgnoreErrors = (bool)value; OnPropertyChanged(nameof(IgnoreErrors)); } }

        public string BackupSetName { set { if (value == null) return; foreach (var model in Models) model.BackupSetName = value; OnPropertyChanged(nameof(BackupSetName)); } }
        public string BackupSetDescription { set { if (value == null) return; foreach (var model in Models) model.BackupSetDescription = value; OnPropertyChanged(nameof(BackupSetDescription)); } }
        public ushort? ExpireDays { set { if (!value.HasValue) return; foreach (var model in Models) model.ExpireDays = (ushort)value; OnPropertyChanged(nameof(ExpireDays)); } }
        public int? CompressionTypeId { set { if (!value.HasValue) return; foreach (var model in Models) model.CompressionType = (BackupCompressionTypes)(byte)value; OnPropertyChanged(nameof(CompressionTypeId)); } }

        /// <summary>
        /// Checks the provider id, the file name and then the backup set name for each model in
        /// turn, and stops at the first failure. With no models it returns true.
        /// </summary>
        public override bool Validate()
        {
            foreach (var model in Models)
            {
                if (model.IsDataProviderModelIdValid() == false) return false;
                if (model.IsFileNameValid() == false) return false;
                if (model.IsBasekupSetNameValid() == false) return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the first non-empty error message any model gives for the column, or null when
        /// every model passes.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                // Errors for the selector are looked up under DataProviderId, because that is the
                // name the models validate.
                if (columnName == nameof(SelectDataProviderVM)) columnName = nameof(DataProviderId);
                foreach (var model in Models)
                {
                    string result = model[columnName];
                    if (string.IsNullOrEmpty(result) == false) return result;
                }
                return null;
            }
        }
    }
}
