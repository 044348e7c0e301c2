/*
 * Edits the file consolidation settings of one mask, or of several item models at once. Each
 * option is a write-only setter that pushes its value to every model in Models, and the nullable
 * options skip the update when given null. After base initialization, two picker view models for
 * the target folder and the signing certificate are created from Model, and their Path changes
 * flow back through DirectoryName and SignCertificate to all models. Validate returns false as
 * soon as any model fails one of its checks.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ServerManagerLibrary {

    public partial class FileConsolidationItemViewModel : DirectoryItemViewModel<FileConsolidationItemModel> {

        /// <summary>
        /// Set once in InitializationComplete and disposed in Dispose; null before initialization.
        /// </summary>
        public SelectFolderViewModel SelectTargetDirectoryVM {
            get;
            private set;
        }

        /// <summary>
        /// Also null until InitializationComplete; the Sign setter uses it without a null check.
        /// </summary>
        public SelectFileViewModel SelectCertificateVM {
            get;
            private set;
        }

        public FileConsolidationItemViewModel(ISelectedMaskViewModel maskVM, List<FileConsolidationItemModel> models) : base(maskVM, models) {
        }

        public FileConsolidationItemViewModel(ISelectedMaskViewModel maskVM, FileConsolidationItemModel model) : base(maskVM, model) {
        }

        /// <summary>
        /// Disposes the pickers before the base; the null-conditional calls cover disposal before
        /// InitializationComplete has created them.
        /// </summary>
        public override void Dispose() {
            SelectTargetDirectoryVM?.Dispose();
            SelectCertificateVM?.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Runs the base step first, then builds the pickers. They are seeded from Model alone,
        /// even when several models are edited.
        /// </summary>
        public override void InitializationComplete() {
            base.InitializationComplete();

            SelectTargetDirectoryVM = new SelectFolderViewModel(null) {
                Path = Model.DirectoryName
            };
            // The handler is attached after Path is set in the initializer, so the seed value is
            // not written back to the models.
            SelectTargetDirectoryVM.PropertyChanged += SelectTargetDirectoryVM_PropertyChanged;
            // Raised so anything bound to this property picks up the picker, which did not exist
            // before.
            NotifyPropertyChanged(nameof(SelectTargetDirectoryVM));

            SelectCertificateVM = new SelectFileViewModel(null) {
                Path = Model.SignCertificate,
                Title = Resources.COMMON_DIALOG_OPEN_CERTIFICATE_TITLE,
                Filter = I18NResources.SELECT_FILENAME_FILTER_PFX
            };
            // The certificate is required only while Model.Sign is on; the Sign setter keeps this
            // in step afterwards.
            SelectCertificateVM.IsRequired = Model.Sign;
            SelectCertificateVM.PropertyChanged += SelectCertificateVM_PropertyChanged;
            NotifyPropertyChanged(nameof(SelectCertificateVM));
        }

        /// <summary>
        /// Reacts only to Path changes and sends the new path through DirectoryName, which writes
        /// it to every model.
        /// </summary>
        private void SelectTargetDirectoryVM_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == nameof(SelectFolderViewModel.Path)) {
                DirectoryName = SelectTargetDirectoryVM.Path;
            }
        }

        /// <summary>
        /// Reacts only to Path changes and routes the certificate path to every model through
        /// SignCertificate.
        /// </summary>
        private void SelectCertificateVM_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == nameof(SelectFileViewModel.Path)) {
                SignCertificate = SelectCertificateVM.Path;
            }
        }

        #region BaseChildTabViewModel

        #region Overwrites

        /// <summary>
        /// Null leaves everything as it is. After Move is updated on every model, DirectoryName is
        /// notified too, so anything bound to it re-evaluates.
        /// </summary>
        public bool? Move {
            set {
                if (!value.HasValue) {
                    return;
                }

                foreach (FileConsolidationItemModel item in Models) {
                    item.Move = value.Value;
                }
                OnPropertyChanged(nameof(Move));
                NotifyPropertyChanged(nameof(DirectoryName));
            }
        }

        public bool? Compress {
            set {
                if (!value.HasValue) {
                    return;
                }

                foreach (FileConsolidationItemModel item in Models) {
                    item.Compress = value.Value;
                }
                OnPropertyChanged(nameof(Compress));
            }
        }

        public bool? SingleZipFile {
            set {
                if (!value.HasValue) {
                    return;
                }

                foreach (FileConsolidationItemModel item in Models) {
                    item.SingleZipFile = value.Value;
                }
                OnPropertyChanged(nameof(SingleZipFile));
            }
        }

        /// <summary>
        /// Besides the flag itself, EncryptKey is notified so its bound state refreshes with the
        /// new Encrypt value.
        /// </summary>
        public bool? Encrypt {
            set {
                if (!value.HasValue) {
                    return;
                }

                foreach (FileConsolidationItemModel item in Models) {
                    item.Encrypt = value.Value;
                }
                OnPropertyChanged(nameof(Encrypt));
                NotifyPropertyChanged(nameof(EncryptKey));
            }
        }

        /// <summary>
        /// Copies null or empty text to every model as given; checking is left to Validate.
        /// </summary>
        public string EncryptKey {
            set {
                foreach (FileConsolidationItemModel item in Models) {
                    item.EncryptKey = value;
                }
                OnPropertyChanged(nameof(EncryptKey));
            }
        }

        /// <summary>
        /// After Sign is set on every model, the certificate picker's required flag follows the new
        /// value. A Path notification is then raised on the picker so its required check runs again
        /// against the current path. SignCertificate and its password are notified as well.
        /// </summary>
        public bool? Sign {
            set {
                if (!value.HasValue) {
                    return;
                }

                foreach (FileConsolidationItemModel item in Models) {
                    item.Sign = value.Value;
                }
                OnPropertyChanged(nameof(Sign));
                NotifyPropertyChanged(nameof(SignCertificate));
                if (value.HasValue) {
                    SelectCertificateVM.IsRequired = value.Value;
                }
                SelectCertificateVM.NotifyPropertyChanged(nameof(SelectCertificateVM.Path));
                NotifyPropertyChanged(nameof(SignCertificatePassword));
            }
        }

        public string SignCertificate {
            set {
                foreach (FileConsolidationItemModel item in Models) {
                    item.SignCertificate = value;
                }
                OnPropertyChanged(nameof(SignCertificate));
            }
        }

        /// <summary>
        /// Stored as given in each model; IsSignCertificatePasswordValid checks it in Validate.
        /// </summary>
        public string SignCertificatePassword {
            set {
                foreach (FileConsolidationItemModel item in Models) {
                    item.SignCertificatePassword = value;
                }
                OnPropertyChanged(nameof(SignCertificatePassword));
            }
        }
        public bool? TargetDeleteFiles {
            set {
                if (!value.HasValue) {
                    return;
                }

                foreach (FileConsolidationItemModel item in Models) {
                    item.TargetDeleteFiles = value.Value;
                }
                OnPropertyChanged(nameof(TargetDeleteFiles));
            }
        }

        /// <summary>
        /// ushort limits input to 0 to 65535, and null means no change. IsTargetMaxDaysValid in
        /// Validate applies any tighter limit.
        /// </summary>
        public ushort? TargetMaxDays {
            set {
                if (!value.HasValue) {
                    return;
                }

                foreach (FileConsolidationItemModel item in Models) {
                    item.TargetMaxDays = value.Value;
                }
                OnPropertyChanged(nameof(TargetMaxDays));
            }
        }

        public bool? UsePreviousDay {
            set {
                if (!value.HasValue) {
                    return;
                }

                foreach (FileConsolidationItemModel item in Models) {
                    item.UsePreviousDay = value.Value;
                }
                OnPropertyChanged(nameof(UsePreviousDay));
            }
        }

        /// <summary>
        /// Scans Models and returns false when nothing matches, which includes an empty Models
        /// list.
        /// </summary>
        public bool DisplayUsePreviousDay {
            get {
                foreach (FileConsolidationItemModel item in Models) {
                    if (item.Name.Contains("<") || this.Name.Contains(">")) {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool? SourceDeleteFiles {
            set {
                if (!value.HasValue) {
                    return;
                }

                foreach (FileConsolidationItemModel item in Models) {
                    item.SourceDeleteFiles = value.Value;
                }
                OnPropertyChanged(nameof(SourceDeleteFiles));
            }
        }

        public ushort? SourceMaxDays {
            set {
                if (!value.HasValue) {
                    return;
                }

                foreach (FileConsolidationItemModel item in Models) {
                    item.SourceMaxDays = value.Value;
                }
                OnPropertyChanged(nameof(SourceMaxDays));
            }
        }

        /// <summary>
        /// Set both by bindings and by the folder picker's Path handler; the same value goes to
        /// every model.
        /// </summary>
        public string DirectoryName {
            set {
                foreach (FileConsolidationItemModel item in Models) {
                    item.DirectoryName = value;
                }
                OnPropertyChanged(nameof(DirectoryName));
            }
        }

        /// <summary>
        /// Writes each model's FileName property; the models have no property named OutputFileName.
        /// </summary>
        public string OutputFileName {
            set {
                foreach (FileConsolidationItemModel item in Models) {
                    item.FileName = value;
                }
                OnPropertyChanged(nameof(OutputFileName));
            }
        }

        public bool? Verbose {
            set {
                if (!value.HasValue) {
                    return;
                }

                foreach (FileConsolidationItemModel item in Models) {
                    item.Verbose = value.Value;
                }
                OnPropertyChanged(nameof(Verbose));
            }
        }

        public bool? WriteVerboseLog {
            set {
                if (!value.HasValue) {
                    return;
                }

                foreach (FileConsolidationItemModel item in Models) {
                    item.WriteVerboseLog = value.Value;
                }
                OnPropertyChanged(nameof(WriteVerboseLog));
            }
        }

        #endregion Overwrites

        /// <summary>
        /// Stops at the first model that fails any check, and the checks short-circuit, so a
        /// model's later checks are skipped once one fails. Example: with two models where only the
        /// second has a bad target max days, the first passes all five checks and the second
        /// returns false.
        /// </summary>
        public override bool Validate() {
            foreach (FileConsolidationItemModel item in Models) {
                if (!item.IsDirectoryNameValid()
                || !item.IsEncryptKeyValid()
                || !item.IsSignCertificateValid()
                || !item.IsSignCertificatePasswordValid()
                || !item.IsTargetMaxDaysValid()
                ) {
                    return false;
                }
            }
            return true;
        }

        #endregion BaseChildTabViewModel
    }
}
