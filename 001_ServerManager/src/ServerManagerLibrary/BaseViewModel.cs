/*
 * Common base for the library's view models. It provides property-change notification, error state
 * for binding, selection, focus, expansion and check state, a waiting flag with a spinner color,
 * and a default copy menu. Each instance takes a sequence number from a static counter at
 * construction. The selection, focus, expansion, check and waiting setters compare before
 * assigning and notify only on change. Notifications go through NotifyPropertyChanged, which also
 * calls the overridable OnPropertyChanged(PropertyChangedEventArgs) hook.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections;
using System.Runtime.CompilerServices;
using System;

namespace ServerManagerLibrary
{
    public abstract class BaseViewModel : IBaseViewModel, IDisposable, IIsWaitingForResultViewModel, INotifyPropertyChanged, INotifyDataErrorInfo
    {
        /// <summary>
        /// Shared by all instances: the first instance constructed gets localId 1, the second gets
        /// 2, and so on.
        /// </summary>
        static int globalId = 0;
        public int localId = 1;
        #region Public Fields

        /// <summary>
        /// Starts as false rather than null, so a new item's check box is unchecked, not
        /// indeterminate.
        /// </summary>
        protected bool? isChecked = false;
        private bool isWaitingForResult;
        protected bool isSelected;
        protected bool isFocused;
        protected bool isExpanded;
        Exception exception;
        #endregion
        #region Public Properties
        public bool DisplaySpinner { get; set; } = true;
        public virtual Command CopyCommand
        {
            get
            {
                // Returns a new Command bound to Copy on every read.
                return new Command(Copy);
            }
        }

        public virtual bool IsDirty { get; set; } = false;
        #endregion
        #region Constructor
        public BaseViewModel()
        {
            // The field initializer value 1 is overwritten here by the incremented counter.
            localId = ++globalId;
        }
        
        public virtual void Dispose()
        {
            // Only the Initialized flag is reset, which lets InitializationComplete treat a later
            // call as a first one again.
            Initialized = false;
        }
        #endregion
        #region Methods
        /// <summary>Multicast event for property change notifications.</summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public bool Initialized { get; set; } = false;

        /// <summary>Notifies listeners that a property value has changed.</summary>
        /// <param name="name">Name of the property used to notify listeners.  This
        /// value is optional and can be provided automatically when invoked from compilers
        /// that support <see cref="CallerMemberNameAttribute"/>.</param>
        public void NotifyPropertyChanged(string name)
        {
            try
            {
                // Listeners run first, then the overridable hook. Any exception from either is
                // swallowed, so a failing handler never reaches the code that changed the
                // property.
                var args = new PropertyChangedEventArgs(name);
                PropertyChanged?.Invoke(this, args);
                OnPropertyChanged(args);
            }
            catch (Exception) { }
        }

        /// <summary>Notifies listeners that a property value has changed.</summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            // With no argument, the compiler fills in the caller's member name, so calling this
            // from a property setter notifies that property.
            NotifyPropertyChanged(name);
        }

        public virtual void Close()
        {

        }

        /// <summary>Flags the view model as initialized.</summary>
        public virtual void InitializationComplete()
        {
            if (!Initialized)
                Initialized = true;
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// Can be set directly, but the Exception setter also recomputes it.
        /// </summary>
        public bool HasErrors { get; set; }

        public bool HasNoErrors => !HasErrors;
        /// <summary>Multicast event for error change notifications.</summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public virtual IEnumerable GetErrors(string propertyName)
        {
            // Returns null, meaning no errors, unless a derived class overrides it.
            return null;
        }

        public void RaiseErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        protected void RaiseErrorsChanged(object sender, string propertyName)
        {
            // Raises the event with the given sender instead of this.
            ErrorsChanged?.Invoke(sender, new DataErrorsChangedEventArgs(propertyName));
        }
        #endregion
        #region ErrorsChanged
        public Exception Exception
        {
            get
            {
                return exception;
            }
            set
            {
                // One assignment drives HasErrors and every error-display property together. A
                // non-null exception gives HasErrors true and Display false; null reverses both.
                exception = value;
                OnPropertyChanged(nameof(Exception));
                HasErrors = exception != null;
                NotifyPropertyChanged(nameof(HasErrors));
                NotifyPropertyChanged(nameof(HasNoErrors));
                NotifyPropertyChanged(nameof(Error));
                NotifyPropertyChanged(nameof(Display));
                NotifyPropertyChanged(nameof(DisplayError));
            }
        }
        public string Error
        {
            get
            {
                return Exception?.Message;
            }
            set
            {
                // Null clears the error. Any other text, even empty, is wrapped in a new
                // Exception, so Error then reads back that same text.
                if (value == null)
                    Exception = null;
                else
                    Exception = new Exception(value);
                OnPropertyChanged(nameof(Error));
            }
        }
        /// <summary>
        /// In case the view needs to signal to a VM so it knows it's in a status else than normal give it a way to say so
        /// </summary>
        public bool Display
        {
            get
            {
                // The inverse of DisplayError: true while no exception is stored.
                return !DisplayError;
            }
        }
        public bool DisplayError
        {
            get
            {
                return exception != null;
            }
        }
        #endregion
        #region Validate
        public virtual bool Validate()
        {
            return true;
        }
        #endregion
        #region IBaseViewModel
        public virtual uint Id { get; set; }

        public bool IsWaitingForResult
        {
            get
            {
                return isWaitingForResult;
            }
            set
            {
                if (isWaitingForResult != value)
                {
                    // A change also notifies the inverse flag and the spinner color, both of which
                    // are derived from this one.
                    isWaitingForResult = value;
                    NotifyPropertyChanged(nameof(IsWaitingForResult));
                    NotifyPropertyChanged(nameof(IsNotWaitingForResult));
                    NotifyPropertyChanged(nameof(SpinnerColor));
                }
            }
        }

        public bool IsNotWaitingForResult => !IsWaitingForResult;

        public string SpinnerColor
        {
            get
            {
                // Returns one of two fixed color strings, switching when the waiting flag changes.
                return isWaitingForResult ? "#ADFFFFFF" : "#80FFFFFF";
            }
        }

        public virtual bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    NotifyPropertyChanged(nameof(IsSelected));
                    // Focus follows selection, so selecting an item focuses it and deselecting
                    // removes focus. Focus can still be set on its own.
                    IsFocused = isSelected;
                }
            }
        }
        /// <summary>
        /// True if this item is focused.
        /// </summary>
        public virtual bool IsFocused
        {
            get
            {
                return isFocused;
            }
            set
            {
                if (isFocused != value)
                {
                    isFocused = value;
                    NotifyPropertyChanged(nameof(IsFocused));
                }
            }
        }
        /// <summary>
        /// True if this item is expanded.
        /// </summary>
        public virtual bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                if (isExpanded != value)
                {
                    isExpanded = value;
                    OnPropertyChanged(nameof(IsExpanded));
                }
            }
        }

        public virtual void SetDefaultValues()
        {
        }

        public bool DisplayCheckBox { get; set; } = false;
        /// <summary>
        /// Corresponds to the check box state of the tree item. 
        /// </summary>
        public virtual bool? IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                // Three-state: null stands for indeterminate, and only an actual change raises the
                // notification.
                if (isChecked != value)
                {
                    isChecked = value;
                    OnPropertyChanged(nameof(IsChecked));
                }
            }
        }
        #endregion
        public virtual ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                // A new collection with a single Copy entry is built on each read; ListMenuItemVMs
                // returns the same unless overridden.
                return new ObservableCollection<MenuItemModel>(new MenuItemModel[] {new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", new Command(Copy), Resources.MENU_ITEM_COPY_SHORTCUT) });
            }
        }
        public virtual ObservableCollection<MenuItemModel> ListMenuItemVMs => MenuItemVMs;
        public virtual void Copy(object sender)
        {
            // Copies this object's ToString text, so overriding ToString changes what is copied.
            Commands.Copy(ToString());
        }
    }
}
