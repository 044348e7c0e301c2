/*
 * Keeps an ordered list of key and value rows for display. Set updates the value of an existing
 * key or appends a new row.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class KeyValuePairCollectionViewModel : BaseViewModel
    {
        public ObservableCollection<KeyValuePairViewModel> Items { get; private set; } = new ObservableCollection<KeyValuePairViewModel>();

        public KeyValuePairCollectionViewModel() : base()
        {
        }

        public void Set(string key, string value)
        {
            // Keys are compared with ordinal string equality and only the first match is updated.
            // For example, Set("a","2") after Set("a","1") changes that row instead of adding a
            // second one.
            foreach (var item in Items)
            {
                if (item.Key == key)
                {
                    item.Value = value;
                    return;
                }
            }

            Items.Add(new KeyValuePairViewModel(key, value));
        }
        /// <summary>
        /// Always null, so no edit command is offered.
        /// </summary>
        public ICommand EditCommand => null;

        public string Title { get; set; }
        public void Clear()
        {
            this.Items.Clear();
        }
    }
    public class KeyValuePairViewModel : BaseViewModel
    {
        public String Key { get; set; }

        private String value;
        public String Value
        {
            get => value;
            set
            {
                // Notifies only when the value actually changes.
                if (this.value != value)
                {
                    this.value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public KeyValuePairViewModel(String key, String value)
        {
            Key = key;
            // Assigns the field directly, so construction raises no notification.
            this.value = value;
        }
    }
}
