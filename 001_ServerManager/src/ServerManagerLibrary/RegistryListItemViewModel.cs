/*
 * Wraps one registry value model as a list row and shows its name, data type and value text.
 * SetModel swaps the model but raises change notices only for ImageStyle, DataTypeString and
 * Value; Text, StringValue and the numeric values raise none. Copy passes the request to the
 * parent's list collection instead of copying this row alone.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class RegistryListItemViewModel : BaseViewModel
    {
        private IListItemViewModels<RegistryListItemViewModel> parentVM;
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parentVM"></param>
        /// <param name="model"></param>
        public RegistryListItemViewModel(IListItemViewModels<RegistryListItemViewModel> parentVM, RegistryAttributeValueModel model)
        {
            this.parentVM = parentVM;
            Model = model;
        }
        #endregion Constructor

        #region Public Properties

        public RegistryAttributeValueModel Model { get; private set; }
        public string Text => Model.Attribute.DisplayName;
        public string ImageStyle
        {
            get
            {
                return "FileTreeNodeStyle";
            }
        }
        public string DataTypeString => Model.Attribute.DataType.ToString();
        public RegistryValueKind DataType => Model.Attribute.DataType;
        /// <summary>
        /// StringValue and Value both come from Model.ToString, so they always show the same text.
        /// </summary>
        public string StringValue => Model.ToString();
        public uint DwordValue => Model.UInt32Value;
        public ulong QWordValue => Model.UInt64Value;
        public string Value => Model.ToString();
        #endregion Public Properties

        #region Public Methods
        public void SetModel(RegistryAttributeValueModel model)
        {
            Model = model;
            NotifyPropertyChanged(nameof(ImageStyle));
            NotifyPropertyChanged(nameof(DataTypeString));
            NotifyPropertyChanged(nameof(Value));
        }

        public override string ToString()
        {
            // The keys are resource strings, and the rows follow the order of the displayed name,
            // value and data type.
            var values = new Dictionary<string, object>()
            {
                { Resources.NAME, Text },
                { Resources.VALUE, Value },
                { Resources.DATA_TYPE, DataTypeString }
            };
            return values.ToCsv();
        }

        public override void Copy(object sender)
        {
            // When the parent has no ListItemVMs collection, the null-conditional call makes this
            // do nothing.
            parentVM.ListItemVMs?.Copy(sender);
        }
        #endregion  Public Methods
    }
}
