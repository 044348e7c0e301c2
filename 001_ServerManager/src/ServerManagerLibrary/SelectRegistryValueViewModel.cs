/*
 * Lets the user pick a registry value on a host and keeps the chosen key path and value name.
 * SetHost must be called before UpdateKey or Validate, because it creates the browser they read
 * from. UpdateKey copies the browser's current selection into Key, Value and the value name, then
 * throws if no key is set. RegistryPath joins the key and value name.
 */
using System;
using System.ComponentModel;


namespace ServerManagerLibrary
{
    public class SelectRegistryValueViewModel : BaseViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Backing fields for the key path and value name; inside the Key setter, value means the
        /// setter's argument, not this field.
        /// </summary>
        string key;
        string value;

        public RegistryExplorerViewModel BrowserVM { get; private set; }
        public HostModel HostModel { get; private set; }
        public string Title { get; set; }
        public RegistryListItemViewModel Value { get; set; }

        public SelectRegistryValueViewModel(string key, string value)
        {
            this.key = key;
            this.value = value;
        }

        public void SetHost(HostModel hostModel)
        {
            HostModel = hostModel;
            // The previous browser is disposed before a new one is created for the new host.
            BrowserVM?.Dispose();
            BrowserVM = new RegistryExplorerViewModel(hostModel);
        }

        public RegistryListItemViewModel SelectedListItem => BrowserVM?.SelectedListItem;

        public void UpdateKey()
        {
            if (BrowserVM == null)
            {
                // With no host there is nothing to read from, so this throws instead of returning.
                throw new Exception(Resources.VALIDATION_ERROR_HOST);
            }
            if (BrowserVM.SelectedItem is RegistryItemViewModel item)
            {
                RegistryListItemViewModel listItem = item.SelectedListItem;
                if (listItem != null)
                {
                    Key = item.GetRegistryPath();
                    Value = listItem;
                    value = Value.Model.Attribute.Name;
                    NotifyPropertyChanged("Value");
                    NotifyPropertyChanged("RegistryPath");
                }
            }
            if (!IsKeyValid)
            {
                throw new Exception(ValidateKey());
            }
        }

        public string Key
        {
            get => key;

            set
            {
                if (value == null)
                {
                    return;
                }
                if (key != value)
                {
                    key = value;
                    OnPropertyChanged("Key");
                }
            }
        }

        /// <summary>
        /// For key HKLM\Software and value Name this gives HKLM\Software\Name; the backslash is
        /// added even when either part is empty.
        /// </summary>
        public string RegistryPath => key + "\\" + value;

        public string this[string columnName]
        {
            get
            {
                if (columnName == "RegistryPath")
                {
                    return ValidateKey();
                }
                return null;
            }
        }

        public override bool Validate()
        {
            // Exceptions from UpdateKey, such as having no host or an empty key, pass out of
            // Validate.
            UpdateKey();
            if (!IsKeyValid)
            {
                RaiseErrorsChanged(this, "RegistryPath");
                return false;
            }
            return true;
        }

        public bool IsKeyValid => !string.IsNullOrEmpty(Key);

        public string ValidateKey()
        {
            if (IsKeyValid)
            {
                return null;
            }
            return Resources.VALIDATION_ERROR_REGISTRY_KEY_VALUE;
        }
    }
}
