/*
 * Exposes the file integrity options of one or more monitored directories as nullable checkboxes,
 * so one editor serves either a single directory or a batch. Every option property follows the
 * same pattern. The getter asks CommonValue for the value across Models. The setter writes a
 * concrete value into each model and then raises change for that property alone.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class FileIntegrityMonitorItemViewModel : DirectoryItemViewModel<FileIntegrityMonitorItemModel>
    {
        /// <summary>
        /// Batch form: every model in the list is read and written together. For example, checking
        /// Hidden on a three-directory selection writes Hidden to all three models.
        /// </summary>
        public FileIntegrityMonitorItemViewModel(ISelectedMaskViewModel maskVM, List<FileIntegrityMonitorItemModel> models)
            : base(maskVM, models)
        {
        }

        /// <summary>
        /// Single form: the properties act on this one model alone.
        /// </summary>
        public FileIntegrityMonitorItemViewModel(ISelectedMaskViewModel maskVM, FileIntegrityMonitorItemModel model)
            : base(maskVM, model)
        {
        }

        /// <summary>
        /// Getters return the value shared by all models, or null when they differ. A null value, as a mixed selection could send, leaves
        /// every model unchanged. A non-null value is copied to all models, then change is raised.
        /// </summary>
        public bool? Created
        {
            get { return this.CommonValue(m => m.Created); }
            set
            {
                // Returning before the loop also skips the change notification, so the view keeps
                // showing the mixed state.
                if (value == null) return;

                foreach (var m in this.Models)
                {
                    m.Created = value.Value;
                }

                // Change is raised once, after every model has been written, so bound views read
                // the new combined value a single time.
                this.OnPropertyChanged(nameof(Created));
            }
        }

        /// <summary>
        /// Each property from here to Size repeats the Created pattern on a different model
        /// property, so any change to that pattern must be made in all of them.
        /// </summary>
        public bool? Modified
        {
            get { return this.CommonValue(m => m.Modified); }
            set
            {
                if (value == null) return;

                foreach (var m in this.Models)
                {
                    m.Modified = value.Value;
                }

                this.OnPropertyChanged(nameof(Modified));
            }
        }

        public bool? Accessed
        {
            get { return this.CommonValue(m => m.Accessed); }
            set
            {
                if (value == null) return;

                foreach (var m in this.Models)
                {
                    m.Accessed = value.Value;
                }

                this.OnPropertyChanged(nameof(Accessed));
            }
        }

        public bool? ReadOnly
        {
            get { return this.CommonValue(m => m.ReadOnly); }
            set
            {
                if (value == null) return;

                foreach (var m in this.Models)
                {
                    m.ReadOnly = value.Value;
                }

                this.OnPropertyChanged(nameof(ReadOnly));
            }
        }

        public bool? Hidden
        {
            get { return this.CommonValue(m => m.Hidden); }
            set
            {
                if (value == null) return;

                foreach (var m in this.Models)
                {
                    m.Hidden = value.Value;
                }

                this.OnPropertyChanged(nameof(Hidden));
            }
        }

        public bool? Permissions
        {
            get { return this.CommonValue(m => m.Permissions); }
            set
            {
                if (value == null) return;

                foreach (var m in this.Models)
                {
                    m.Permissions = value.Value;
                }

                this.OnPropertyChanged(nameof(Permissions));
            }
        }

        public bool? Contents
        {
            get { return this.CommonValue(m => m.Contents); }
            set
            {
                if (value == null) return;

                foreach (var m in this.Models)
                {
                    m.Contents = value.Value;
                }

                this.OnPropertyChanged(nameof(Contents));
            }
        }

        public bool? ContentsHash
        {
            get { return this.CommonValue(m => m.ContentsHash); }
            set
            {
                if (value == null) return;

                foreach (var m in this.Models)
                {
                    m.ContentsHash = value.Value;
                }

                this.OnPropertyChanged(nameof(ContentsHash));
            }
        }

        /// <summary>
        /// Size is an on/off option here, a bool, not a byte count.
        /// </summary>
        public bool? Size
        {
            get { return this.CommonValue(m => m.Size); }
            set
            {
                if (value == null) return;

                foreach (var m in this.Models)
                {
                    m.Size = value.Value;
                }

                this.OnPropertyChanged(nameof(Size));
            }
        }
    }
}
