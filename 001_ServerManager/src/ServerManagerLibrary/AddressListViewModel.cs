/*
 * Drives an email recipient list: entries are checked against an email pattern, and suggestions
 * come from addresses already used by actions plus the primary and backup admin emails. Setup runs
 * once, guarded by Initialized, and starts the suggestion load without waiting for it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class AddressListViewModel : SelectStringListModelViewModel2
    {
        private Regex REGEX;
        private ObservableCollection<string> availableEmailAddresses;

        public AddressListViewModel(StringListModel model) : base(model)
        {
            InitializationComplete();
        }
        public AddressListViewModel(List<StringListModel> models) : base(models)
        {
            InitializationComplete();
        }

        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                this.REGEX = new(@"(?i:^[A-Z0-9._%+-]+@[A-Z0-9.-]+\.[A-Z]{2,}$)");
                LabelContent = Resources.ACTION_EMAIL_RECIPIENTS;
                QueryItemValid = IsValidEmailAddress;
                QueryAvailableItems = AvailableEmailAddresses;

                // Runs synchronously up to its first await, so the distinct action addresses are
                // already in place before the admin emails arrive.
                GetAvailableItemsAsync().FireAndForget();
            }

            base.InitializationComplete();
        }
        private bool IsValidEmailAddress(string address)
        {
            // Null and empty strings are rejected before the regex runs, since IsMatch throws on
            // null.
            return (address is not (null or []) && REGEX.IsMatch(address));
        }

        private async Task GetAvailableItemsAsync()
        {
            this.availableEmailAddresses = new ObservableCollection<string>(MainViewModel.Instance.ActionVMs.GetDistinctAddresses());

            EmailOptionsExModel emailOptionsExModel = await MainViewModel.Instance.GetEmailOptions();

            string emailAddress = emailOptionsExModel.PrimaryModel.AdminEmail;
            // Contains uses default string equality, so an admin email already present, or a
            // backup equal to the primary, is not added twice.
            if (emailAddress is not (null or []) && !this.availableEmailAddresses.Contains(emailAddress))
            {
                this.availableEmailAddresses.Add(emailAddress);
                this.availableEmailAddresses.BubbleSort();
            }

            emailAddress = emailOptionsExModel.BackupModel.AdminEmail;
            if (emailAddress is not (null or []) && !this.availableEmailAddresses.Contains(emailAddress))
            {
                this.availableEmailAddresses.Add(emailAddress);
                this.availableEmailAddresses.BubbleSort();
            }

            // Tells bindings to read the suggestions again once the admin addresses have been
            // appended.
            NotifyPropertyChanged("AvailableItems");
        }
        private ObservableCollection<string> AvailableEmailAddresses()
        {
            return this.availableEmailAddresses;
        }
    }
}
