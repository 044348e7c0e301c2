/*
 * Backs the properties editor for an email action: subject, body type, attachment format,
 * recipient source, recipient list and an optional HTML template file. Scalar properties write
 * straight through to EmailActionModel. Setters that affect HTML output recompute whether the
 * template picker requires a file (IsHtmlEnabled && IsHtmlTemplateEnabled). InitializationComplete
 * wires the recipient list to a case-insensitive address regex and a suggestions collection. That
 * collection is filled in the background from addresses used by all actions plus the primary and
 * backup admin emails. Validate commits any half-typed recipient before checking addresses,
 * subject and template in that order.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class EmailActionViewModel : BaseActionViewModel<EmailActionModel>
    {
        private ObservableCollection<string> availableItems;
        private static readonly Regex REGEX = new Regex("(?i:^[A-Z0-9._%+-]+@[A-Z0-9.-]+\\.[A-Z]{2,}$)");

        public override String HelpTopic => "Action Email Properties";

        public PolymorphicType<AddressOptions>[] AvailableAddressOptions
        {
            get
            {
                return new PolymorphicType<AddressOptions>[]
                {
                    new PolymorphicType<AddressOptions>((int)AddressOptions.Both,   Resources.ACTION_EMAIL_RECIPIENT_OPTION_BOTH),
                    new PolymorphicType<AddressOptions>((int)AddressOptions.Host,   Resources.ACTION_EMAIL_RECIPIENT_OPTION_HOST),
                    new PolymorphicType<AddressOptions>((int)AddressOptions.Action, Resources.ACTION_EMAIL_RECIPIENT_OPTION_ACTION),
                };
            }
        }
        /// <summary>
        /// HTML is shown with a literal label while the other two types use resource strings; ids
        /// are the enum values so EmailTypeId can bind to them.
        /// </summary>
        public PolymorphicType<EmailTypes>[] AvailableEmailTypes
        {
            get
            {
                return new PolymorphicType<EmailTypes>[]
                {
                    new PolymorphicType<EmailTypes>((int)EmailTypes.HTML,           "HTML"),
                    new PolymorphicType<EmailTypes>((int)EmailTypes.Text,           Resources.ACTION_EMAIL_TYPE_TEXT),
                    new PolymorphicType<EmailTypes>((int)EmailTypes.Attachment,     Resources.ACTION_EMAIL_TYPE_ATTACHNTENT)
                };
            }
        }
        public PolymorphicType<FileTypes>[] AvailableFileTypes
        {
            get
            {
                return new PolymorphicType<FileTypes>[]
                {
                    new PolymorphicType<FileTypes>((int)FileTypes.CSV,      "CSV"),
                    new PolymorphicType<FileTypes>((int)FileTypes.TEXT,     "TXT"),
                    new PolymorphicType<FileTypes>((int)FileTypes.HTML,     "HTML"),
                    new PolymorphicType<FileTypes>((int)FileTypes.PDF,      "PDF")
                };
            }
        }

        public SelectStringListModelViewModel2 AddressListVM
        {
            get;
            private set;
        }

        public SelectFileViewModel SelectHtmlTemplateVM
        {
            get;
            private set;
        }

        public EmailActionViewModel(ActionModel actionModel, EmailActionModel model) : base(actionModel, model)
        {
        }

        /// <summary>
        /// Overload taking the parent properties document view model instead of an ActionModel;
        /// both leave child view models to InitializationComplete.
        /// </summary>
        public EmailActionViewModel(ActionPropertiesDocViewModel parentVM, EmailActionModel model) : base(parentVM, model) { }

        ~EmailActionViewModel()
        {
        }

        /// <summary>
        /// The recipient list gets delegates instead of values. QueryItemValid vets each typed
        /// address, and QueryAvailableItems returns whatever availableItems currently holds.
        /// </summary>
        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();

                AddressListVM = new SelectStringListModelViewModel2(Model.Addresses)
                {
                    LabelContent = Resources.ACTION_EMAIL_RECIPIENTS,
                    QueryItemValid = IsItemValid,
                    QueryAvailableItems = AvailableItems
                };
                NotifyPropertyChanged("AddressListVM");
                AddressListVM.PropertyChanged += AddressListVM_PropertyChanged;
                // GetAvailableItemsAsync runs synchronously until its first await, so
                // availableItems is already assigned when this returns. The admin addresses are
                // appended later, when the awaited options arrive.
                System.Threading.Tasks.TaskExtensions.FireAndForget(GetAvailableItemsAsync());

                SelectHtmlTemplateVM = new SelectFileViewModel(null)
                {
                    Title = Resources.SELECT_FILENAME_TITLE,
                    Filter = I18NResources.SELECT_FILENAME_FILTER_HTML,
                    Path = Model.HtmlTemplate,
                    IsRequired = IsHtmlEnabled && IsHtmlTemplateEnabled
                };
                SelectHtmlTemplateVM.PropertyChanged += SelectHtmlTemplateVM_PropertyChanged;
                NotifyPropertyChanged("SelectHtmlTemplateVM");

            }
        }

        public override void Dispose()
        {
            base.Dispose();

            if (SelectHtmlTemplateVM != null)
            {
                SelectHtmlTemplateVM.PropertyChanged -= SelectHtmlTemplateVM_PropertyChanged;
            }
            SelectHtmlTemplateVM?.Dispose();
        }

        void SelectHtmlTemplateVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Path")
            {
                HtmlTemplate = SelectHtmlTemplateVM.Path;
            }
        }

        /// <summary>
        /// Seeds suggestions with the distinct addresses from every action view model, then awaits
        /// the email options and adds the primary and backup admin addresses. When done it raises
        /// AvailableItems on the list view model so its suggestions refresh.
        /// </summary>
        private async Task GetAvailableItemsAsync()
        {
            availableItems = new ObservableCollection<string>(MainViewModel.Instance.ActionVMs.GetDistinctAddresses());
            EmailOptionsExModel emailOptions = await MainViewModel.Instance.GetEmailOptions();
            string adminEmailAddress = emailOptions.PrimaryModel.AdminEmail;
            if (!String.IsNullOrEmpty(adminEmailAddress))
            {
                // The Contains check keeps duplicates out. If the primary and backup admin are the
                // same address, it is added once, and BubbleSort runs only when something was
                // inserted.
                if (!availableItems.Contains(adminEmailAddress))
                {
                    availableItems.Add(adminEmailAddress);
                    availableItems.BubbleSort();
                }
            }
            adminEmailAddress = emailOptions.BackupModel.AdminEmail;
            if (!String.IsNullOrEmpty(adminEmailAddress))
            {
                if (!availableItems.Contains(adminEmailAddress))
                {
                    availableItems.Add(adminEmailAddress);
                    availableItems.BubbleSort();
                }
            }
            AddressListVM.NotifyPropertyChanged("AvailableItems");
        }

        /// <summary>
        /// Re-raises any change inside the recipient list as an AddressListVM change on this view
        /// model, so listeners here, including the indexer's AddressListVM entry, see it.
        /// </summary>
        void AddressListVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged("AddressListVM");
        }

        /// <summary>
        /// Empty or null input is rejected before the regex runs.
        /// </summary>
        private bool IsItemValid(string address)
        {
            return !String.IsNullOrEmpty(address) && REGEX.IsMatch(address);
        }

        /// <summary>
        /// Returned as a delegate target, so the list view model sees the collection present when
        /// it queries, not the null value held when it was wired.
        /// </summary>
        private ObservableCollection<string> AvailableItems()
        {
            return availableItems;
        }

        public String Subject
        {
            get
            {
                return Model.Subject;
            }
            set
            {
                if (Model.Subject != value)
                {
                    Model.Subject = value;

                    OnPropertyChanged("Subject");
                }
            }
        }

        public int EmailTypeId
        {
            get { return (byte)Model.EmailType; }
            // Both sides are compared as bytes, and nothing happens when the type is unchanged.
            // Otherwise it notifies the dependent flags, recomputes the template requirement and,
            // when switching to Text with an empty body, fills in the default text message.
            // Requires InitializationComplete to have run, since it writes SelectHtmlTemplateVM.
            set { if ((byte)Model.EmailType != (byte)value) { Model.EmailType = (EmailTypes)(byte)value; OnPropertyChanged("EmailTypeId"); NotifyPropertyChanged("IsHtmlEnabled"); SelectHtmlTemplateVM.IsRequired = IsHtmlEnabled && IsHtmlTemplateEnabled; NotifyPropertyChanged("IsTextEmail"); NotifyPropertyChanged("IsAttachmentEmail"); if ((Model.EmailType == EmailTypes.Text) && String.IsNullOrEmpty(TextMessage)) TextMessage = Resources.ACTION_EMAIL_DEFAULT_TEXT_MESSAGE; } }
        }

        public bool IsAttachmentEmail
        {
            get { return Model.EmailType == EmailTypes.Attachment; }
        }

        public bool IsTextEmail
        {
            get { return Model.EmailType == EmailTypes.Text; }
        }

        public String TextMessage
        {
            get
            {
                return Model.TextMessage;
            }
            set
            {
                if (Model.TextMessage != value)
                {
                    Model.TextMessage = value;
                    OnPropertyChanged("TextMessage");
                }
            }
        }

        public bool Compress
        {
            get { return Model.Compress; }
            set { if (Model.Compress != value) { Model.Compress = value; OnPropertyChanged("Compress"); } }
        }

        public int AddressOptionId
        {
            get { return (byte)Model.AddressOptions; }
            // Also raises AddressListVM so that the recipient list's error, read through the
            // indexer, is re-queried after the recipient source changes.
            set { if ((byte)Model.AddressOptions != (byte)value) { Model.AddressOptions = (AddressOptions)(byte)value; OnPropertyChanged("AddressOptionId"); NotifyPropertyChanged("IsEnableRecipients"); NotifyPropertyChanged("AddressListVM"); } }
        }

        /// <summary>
        /// Recipients can be edited for Both and Action and are disabled only for the Host option.
        /// </summary>
        public bool IsEnableRecipients
        {
            get { return AddressOptionId != (byte)AddressOptions.Host; }
        }

        public int FileTypeId
        {
            get { return (byte)Model.FileType; }
            // The file type matters for HTML only when sending an attachment, so the template
            // requirement is recomputed here too.
            set { if ((byte)Model.FileType != (byte)value) { Model.FileType = (FileTypes)(byte)value; OnPropertyChanged("FileTypeId"); NotifyPropertyChanged("IsHtmlEnabled"); SelectHtmlTemplateVM.IsRequired = IsHtmlEnabled && IsHtmlTemplateEnabled; } }
        }

        public bool AttachFiles
        {
            get { return Model.AttachFiles; }
            set { if (Model.AttachFiles != value) { Model.AttachFiles = value; OnPropertyChanged("AttachFiles"); } }
        }

        /// <summary>
        /// True for HTML emails and for attachments whose file type is HTML or PDF. For example,
        /// Attachment with CSV gives false, Attachment with PDF gives true, and Text gives false
        /// regardless of FileType.
        /// </summary>
        public bool IsHtmlEnabled
        {
            get
            {
                if ((byte)Model.EmailType == (byte)EmailTypes.HTML)
                    return true;

                if (Model.EmailType == EmailTypes.Attachment)
                {
                    FileTypes fileType = (FileTypes)Model.FileType;
                    if (((fileType == FileTypes.HTML) || (fileType == FileTypes.PDF)))
                        return true;
                }

                return false;
            }
        }

        public bool IsHtmlTemplateEnabled
        {
            get { return Model.IsHtmlTemplateEnabled; }
            // Raises HtmlTemplate as well as its own name and recomputes the picker's required
            // flag, so toggling the template on with HTML disabled still leaves it optional.
            set { if (Model.IsHtmlTemplateEnabled != value) { Model.IsHtmlTemplateEnabled = value; OnPropertyChanged("IsHtmlTemplateEnabled"); NotifyPropertyChanged("HtmlTemplate"); SelectHtmlTemplateVM.IsRequired = IsHtmlEnabled && IsHtmlTemplateEnabled; } }
        }

        public String HtmlTemplate
        {
            get { return Model.HtmlTemplate; }
            set { if (Model.HtmlTemplate != value) { Model.HtmlTemplate = value; OnPropertyChanged("HtmlTemplate"); } }
        }

        /// <summary>
        /// Per-property error lookup: only "AddressListVM" is handled here, returning the
        /// recipients error text or null when valid; every other name falls through to the base.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "AddressListVM":
                        return ValidateAddresses();
                    default:
                        return base[columnName];
                }
            }
        }

        /// <summary>
        /// An address left typed in the entry box but not yet added is committed first, so it is
        /// counted in the address check. The checks stop at the first failure.
        /// </summary>
        public override bool Validate()
        {
            if (!String.IsNullOrEmpty(AddressListVM.Item))
            {
                AddressListVM.Add();
            }

            if (!Model.IsAddressesValid())
            {
                return false;
            }
            if (!Model.IsSubjectValid())
            {
                return false;
            }
            if (!Model.IsHtmlTemplateValid())
            {
                return false;
            }
            return true;
        }


        private string ValidateAddresses()
        {
            if (!Model.IsAddressesValid())
            {
                return Resources.ACTION_EMAIL_VALIDATION_ERROR_RECIPIENTS;
            }
            return null;
        }

    }
}
