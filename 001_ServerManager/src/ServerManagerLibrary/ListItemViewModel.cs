/*
 * Holds one named, optionally checked entry for a list, sorts by name, and reports an error when
 * the name is empty. IsValid drives both a change notice and the text color that Foreground
 * returns. The indexer and GetErrors feed data-error reporting from the same empty-name rule.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class ListItemViewModel : BaseViewModel, IComparable, System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        /// Free slot for whatever object the caller attaches to the item; nothing here reads it.
        /// </summary>
        public object UserData;
        public string ErrorMessage { get; set; } = Resources.ERROR_INVALID_PARAMETER;
        private bool isValid = true;

        public ListItemViewModel() : base()
        {
        }
        public ListItemViewModel(string name)
        {
            Name = name;
        }
        public ListItemViewModel(uint id, string name)
        {
            Id = id;
            Name = name;
        }
        public ListItemViewModel(string name, bool? isChecked, bool isValid)
        {
            Name = name;
            this.isChecked = isChecked;
            this.isValid = isValid;
        }
        public override uint Id { get; set; }
        public string Name { get; set; }
        public string Foreground
        {
            get
            {
                // Invalid items get the first color string, all others the second.
                if (!isValid)
                {
                    return "#d32f2f";
                }
                return "#D6000000";
            }
        }
        public bool IsValid
        {
            get
            {
                return isValid;
            }
            set
            {
                if (isValid != value)
                {
                    isValid = value;
                    NotifyPropertyChanged("IsValid");
                }
            }
        }
        public override string ToString()
        {
            return Name;
        }
        public int CompareTo(object obj)
        {
            if (obj == this)
            {
                return 0;
            }
            if (!(obj is ListItemViewModel that))
            {
                // Anything that is not a list item, including null, sorts after this one.
                return -1;
            }
            // Ordering follows string.CompareTo, so it is culture-sensitive.
            return this.Name.CompareTo(that.Name);
        }
        public string this[string columnName]
        {
            get
            {
                // Before initialization no column reports an error, so an empty name shows nothing
                // yet.
                if (!Initialized)
                {
                    return null;
                }

                switch (columnName)
                {
                    case "Name":
                        return ValidateName();
                }
                return null;
            }
        }
        public override IEnumerable GetErrors(string propertyName)
        {
            // The list always has exactly one element, which is null when the property has no
            // error.
            return new List<string>() { this[propertyName] };
        }
        public override bool Validate()
        {
            if (!IsNameValid())
            {
                HasErrors = true;
                RaiseErrorsChanged(this, "Name");
            }
            // HasErrors, whether it was just set above or left over from before, is cleared here
            // and makes this call fail. A later call with a valid name then succeeds.
            if (HasErrors)
            {
                HasErrors = false;
                return false;
            }
            return true;
        }
        private bool IsNameValid()
        {
            return (!string.IsNullOrEmpty(Name));
        }
        private string ValidateName()
        {
            if (string.IsNullOrEmpty(Name))
            {
                return ErrorMessage;
            }
            return null;
        }
    }
}
