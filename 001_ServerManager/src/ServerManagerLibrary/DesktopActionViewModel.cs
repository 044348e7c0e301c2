/*
 * Backs the properties editor for an action that shows a desktop message, and can also play a
 * sound and target hosts. Its text, colour, level and sound properties read and write the
 * underlying DesktopActionModel directly. Change notifications are raised only when a value
 * actually differs. InitializationComplete builds three child view models: a WAV file picker, a
 * host selector and a timeout editor. The file picker's Path flows back into SoundFileName through
 * a PropertyChanged handler. IsSoundEnabled decides whether the picker demands a file. Dispose
 * detaches that handler and disposes the children.
 */
using System;
using System.IO;
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class DesktopActionViewModel : BaseActionViewModel<DesktopActionModel>
    {
        public override String HelpTopic => "Action Desktop Properties";

        /// <summary>
        /// Builds a new array on every read, pairing each of the four Level values' integer id with
        /// its localized display text for a selection list.
        /// </summary>
        public PolymorphicType<Level>[] AvailableLevels
        {
            get
            {
                return new PolymorphicType<Level>[]
                {
                    new PolymorphicType<Level>((int)Level.Information,  ((Level)Level.Information).ToLocalizedString()),
                    new PolymorphicType<Level>((int)Level.Warning,      ((Level)Level.Warning).ToLocalizedString()),
                    new PolymorphicType<Level>((int)Level.Error,        ((Level)Level.Error).ToLocalizedString()),
                    new PolymorphicType<Level>((int)Level.Critical,     ((Level)Level.Critical).ToLocalizedString())
                };
            }
        }

        public SelectFileViewModel SelectSoundVM
        {
            get;
            private set;
        }

        public SelectHostsViewModel SelectHostsVM
        {
            get;
            private set;
        }

        public TimeSpanThresholdViewModel TimeoutVM
        {
            get;
            private set;
        }

        /// <summary>
        /// A model with a null or empty message is given the "{TEXT_MESSAGE}" token, so a newly
        /// created action starts with a non-empty message.
        /// </summary>
        public DesktopActionViewModel(ActionModel actionModel, DesktopActionModel model) : base(actionModel, model)
        {
            if (String.IsNullOrEmpty(model.Message))
            {
                model.Message = "{TEXT_MESSAGE}";
            }
        }

        ~DesktopActionViewModel()
        {
        }
        /// <summary>
        /// The child view models are created only while Initialized is false, after the base
        /// initialization. Each assignment is followed by a notification, because the properties
        /// have private setters that raise nothing themselves. The sound picker starts from the
        /// model's file name and is required only when sound is enabled.
        /// </summary>
        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();

                SelectSoundVM = new SelectFileViewModel(null)
                {
                    Title = Resources.SELECT_FILENAME_TITLE,
                    Filter = I18NResources.SELECT_FILENAME_FILTER_WAV,
                    Path = Model.SoundFileName,
                    IsRequired = IsSoundEnabled
                };
                SelectSoundVM.PropertyChanged += SelectSoundVM_PropertyChanged;
                NotifyPropertyChanged("SelectSoundVM");

                SelectHostsVM = new SelectHostsViewModel(Model.HostIdsModel, Resources.HOSTS);
                SelectHostsVM.InitializationComplete();
                NotifyPropertyChanged("SelectHostsVM");

                TimeoutVM = new TimeSpanThresholdViewModel(Model.TimeoutModel, false);
                NotifyPropertyChanged("TimeoutVM");
            }
        }

        /// <summary>
        /// The Path handler is detached before the sound picker is disposed. The null checks cover
        /// disposal before InitializationComplete has created the children.
        /// </summary>
        public override void Dispose()
        {
            if (SelectSoundVM != null)
            {
                SelectSoundVM.PropertyChanged -= SelectSoundVM_PropertyChanged;
                SelectSoundVM.Dispose();
            }
            SelectHostsVM?.Dispose();

            TimeoutVM?.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// Copies only Path changes into SoundFileName, which writes the model and raises its own
        /// notification when the value differs.
        /// </summary>
        void SelectSoundVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Path")
            {
                SoundFileName = SelectSoundVM.Path;
            }
        }

        public bool SetLevel
        {
            get
            {
                return Model.SetLevel;
            }
            set
            {
                if (Model.SetLevel != value)
                {
                    Model.SetLevel = value;
                    OnPropertyChanged("SetLevel");
                }
            }
        }

        public int LevelTypeId
        {
            get { return (int)Model.Level; }
            // The incoming int is narrowed to a byte before it is converted to Level.
            set { Model.Level = (Level)(byte)value; }
        }

        public String Title
        {
            get
            {
                return Model.Title;
            }
            set
            {
                if (Model.Title != value)
                {
                    Model.Title = value;

                    OnPropertyChanged("Title");
                }
            }
        }

        public String Message
        {
            get
            {
                return Model.Message;
            }
            set
            {
                if (Model.Message != value)
                {
                    Model.Message = value;

                    OnPropertyChanged("Message");
                }
            }
        }

        public String ForegroundColor
        {
            get
            {
                return Model.ForegroundColor;
            }
            set
            {
                if (Model.ForegroundColor != value)
                {
                    Model.ForegroundColor = value;

                    OnPropertyChanged("ForegroundColor");
                }
            }
        }

        public String BackgroundColor
        {
            get
            {
                return Model.BackgroundColor;
            }
            set
            {
                if (Model.BackgroundColor != value)
                {
                    Model.BackgroundColor = value;

                    OnPropertyChanged("BackgroundColor");
                }
            }
        }

        /// <summary>
        /// Setting this requires InitializationComplete to have run, because the setter writes
        /// SelectSoundVM.IsRequired. That keeps the picker's required flag in step with the toggle.
        /// </summary>
        public Boolean IsSoundEnabled
        {
            get
            {
                return Model.IsSoundEnabled;
            }
            set
            {
                if (Model.IsSoundEnabled != value)
                {
                    Model.IsSoundEnabled = value;

                    OnPropertyChanged("IsSoundEnabled");
                    NotifyPropertyChanged("SoundFileName");
                    SelectSoundVM.IsRequired = IsSoundEnabled;
                }
            }
        }

        public String SoundFileName
        {
            get
            {
                return Model.SoundFileName;
            }
            set
            {
                if (Model.SoundFileName != value)
                {
                    Model.SoundFileName = value;
                    OnPropertyChanged("SoundFileName");
                }
            }
        }

        /// <summary>
        /// Checks the message first and then the sound file name, returning false at the first
        /// model check that fails.
        /// </summary>
        public override bool Validate()
        {
            if (!Model.IsMessageValid())
            {
                return false;
            }
            if (!Model.IsSoundFileNameValid())
            {
                return false;
            }
            return true;
        }
    }
}
