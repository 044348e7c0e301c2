/*
 * Provides an abstract base for view models built on DynamicObject, where subclasses supply values
 * through a string indexer and this class handles change notification, error state and UI flags.
 * Most setters compare the new value with the stored field and notify only when it differs. Some
 * setters also announce derived properties that read the same field: Error drives HasErrors and
 * HasNoErrors, and IsWaitingForResult drives IsNotWaitingForResult and SpinnerColor. Each instance
 * takes a sequential id from a static counter when it is constructed.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Dynamic;
using System.Runtime.CompilerServices;

namespace ServerManagerLibrary
{
    public abstract class DynamicBaseViewModel : DynamicObject, IBaseViewModel, IDisposable, IIsWaitingForResultViewModel, INotifyPropertyChanged, INotifyDataErrorInfo
    {
        /// <summary>
        /// Counter shared by every instance; because the constructor pre-increments it, the first
        /// instance gets localId 1 and the next gets 2.
        /// </summary>
        static int globalId = 0;
        public int localId = 1;
        #region Public Fields

        protected bool? isChecked = false;
        private bool isWaitingForResult;
        protected bool isSelected;
        bool isFocused;
        protected bool isExpanded;
        string error;
        #endregion
        #region Public Properties
        public bool DisplaySpinner { get; set; } = true;
        public virtual Command CopyCommand
        {
            get
            {
                // A new Command wrapping Copy is built on every read, so two reads return distinct
                // objects.
                return new Command(Copy);
            }
        }

        public virtual bool IsDirty { get; set; } = false;
        #endregion
        #region Constructor
        public DynamicBaseViewModel()
        {
            localId = ++globalId;
        }

        public virtual void Dispose()
        {
            // Dispose only clears Initialized and releases nothing else here; overrides can add
            // their own cleanup.
            Initialized = false;
        }

        public abstract object this[string key] { get; set; }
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
            // Exceptions from handlers or from the override are caught and discarded, so the
            // caller carries on. Handlers after the throwing one in the multicast list are not
            // invoked.
            try
            {
                var args = new PropertyChangedEventArgs(name);
                PropertyChanged?.Invoke(this, args);
                // The virtual hook gets the same args after the event fires, so subclasses can
                // react without subscribing.
                OnPropertyChanged(args);
            }
            catch (Exception) { }
        }

        /// <summary>Notifies listeners that a property value has changed.</summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            // When this is called from a property with no argument, the compiler passes that
            // property's name, for example IsFocused.
            NotifyPropertyChanged(name);
        }

        public virtual void Close()
        {

        }

        /// <summary>Flags the view model as initialized.</summary>
        public virtual void InitializationComplete()
        {
            // Sets the flag once, and repeated calls have no effect. Dispose sets it back to
            // false.
            if (!Initialized)
                Initialized = true;
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
        }
        public bool HasErrors { get; set; }

        public bool HasNoErrors => !HasErrors;
        /// <summary>Multicast event for error change notifications.</summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public virtual IEnumerable GetErrors(string propertyName)
        {
            // Null means no per-property errors; this class keeps its error state in Error and
            // HasErrors instead.
            return null;
        }

        public void RaiseErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        protected void RaiseErrorsChanged(object sender, string propertyName)
        {
            // Lets a subclass raise the event with another object as the sender.
            ErrorsChanged?.Invoke(sender, new DataErrorsChangedEventArgs(propertyName));
        }
        #endregion
        #region ErrorsChanged
        public virtual string Error
        {
            get
            {
                return error;
            }
            set
            {
                if (error != value)
                {
                    error = value;
                    // Null or empty text counts as no error. For example, setting "required" makes
                    // HasErrors true, and then setting "" makes it false.
                    HasErrors = !string.IsNullOrEmpty(error);
                    // HasErrors is an auto-property that raises nothing itself, so its dependents
                    // are announced here after Error.
                    OnPropertyChanged(nameof(Error));
                    NotifyPropertyChanged(nameof(HasErrors));
                    NotifyPropertyChanged(nameof(HasNoErrors));
                }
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
                    isWaitingForResult = value;
                    NotifyPropertyChanged(nameof(IsWaitingForResult));
                    NotifyPropertyChanged(nameof(IsNotWaitingForResult));
                    // IsNotWaitingForResult and SpinnerColor both read this field, so they must be
                    // re-announced whenever it changes.
                    NotifyPropertyChanged(nameof(SpinnerColor));
                }
            }
        }

        public bool IsNotWaitingForResult => !IsWaitingForResult;

        public string SpinnerColor
        {
            get
            {
                // The two strings differ only in their first two hex digits; the first is returned
                // while a result is awaited.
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
                    OnPropertyChanged(nameof(IsSelected));
                    // Deselecting also clears focus, so this setter never leaves an item focused
                    // but unselected. Selecting does not set focus.
                    if (!isSelected)
                        IsFocused = false;
                }
            }
        }
        /// <summary>
        /// True if this item is focused.
        /// </summary>
        public bool IsFocused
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
                    OnPropertyChanged(nameof(IsFocused));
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
                // Nullable comparison treats null as different from false, so going from false to
                // null still raises the notification.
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
                // A fresh collection holding one Copy entry is built on every read; subclasses
                // override this to supply other items.
                return new ObservableCollection<MenuItemModel>(new MenuItemModel[] { new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", new Command(Copy), Resources.MENU_ITEM_COPY_SHORTCUT) });
            }
        }
        /// <summary>
        /// By default the list menu is whatever MenuItemVMs returns, so it is rebuilt on each read.
        /// </summary>
        public virtual ObservableCollection<MenuItemModel> ListMenuItemVMs => MenuItemVMs;
        public virtual void Copy(object sender)
        {
            // What gets copied depends on the ToString override of the subclass; without one,
            // object.ToString returns the type name.
            Commands.Copy(ToString());
        }
    }
}
