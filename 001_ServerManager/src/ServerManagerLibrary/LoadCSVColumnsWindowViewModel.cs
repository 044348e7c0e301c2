/*
 * Builds a column definition for a CSV or W3C file on a chosen host. Choosing a file through
 * SelectFileVM starts LoadAsync, which fetches the file's first lines into ItemVMs. The user then
 * selects the header line, and OnSelectedItemChanged splits it into column names and guesses each
 * column's type from the line that follows. The results go into ColumnsVM, with names escaped and
 * reserved names prefixed.
 */
namespace ServerManagerLibrary
{
    using System;
    using System.Threading.Tasks;
    using XPlatformShared.Data;

    public class LoadCSVColumnsWindowViewModel : BaseCollectionViewModel<DataRowViewModel>, IComplete, IDataTable
    {
        public string ImageLargeStyle => "LargeLogImageStyle";

        public SelectHostViewModel SelectHostVM { get; private set; }

        public String FileName { get; set; }

        public bool UsePreviousDay { get; set; }

        public Action OnComplete { get; set; }

        public ColumnsViewModelEx ColumnsVM { get; private set; } = new ColumnsViewModelEx(new ColumnsModel());

        public DataTableEx DataTable { get; private set; }

        public bool SyncFromState { get; set; } = true;

        #region CSV
        /// <summary>
        /// Decides both how the header is split and which delimiter separates the sample values.
        /// </summary>
        private LogTypes logType;

        /// <summary>
        /// Set to the header row's index when a row is selected, then advanced by one when the
        /// sample values are read, so afterwards it points at the first data line.
        /// </summary>
        public int FirstLineNumber { get; set; }

        public SelectFileViewModel SelectFileVM { get; private set; }

        public string WindowHelp => Resources.TEMPLATE_CSV_DEFINE_COLUMNS_HELP;

        private const int MAX_COLUMNNAME_LENGTH = 64;
        #endregion

        #region W3C
        /// <summary>
        /// A W3C header line must start with this prefix to be accepted.
        /// </summary>
        private readonly String WC3_FIELDS = "#Fields:";
        /// <summary>
        /// Names are compared without regard to case after escaping; a matching name gets a leading
        /// underscore.
        /// </summary>
        private readonly String[] RESERVED_COLUMN_NAMES = new string[] { "DATE", "MESSAGE", "FLAG", "NOTES" };
        #endregion

        /// <summary>
        /// Only CSV and W3C create a file picker, so the subscription below requires one of these
        /// two log types.
        /// </summary>
        public LoadCSVColumnsWindowViewModel(SelectHostViewModel selectHostVM, string mask, bool usePreviousDay, LogTypes logType, bool isDatabaseModel)
        {
            SelectHostVM = selectHostVM;
            FileName = mask;
            UsePreviousDay = usePreviousDay;
            this.logType = logType;
            ColumnsVM.IsDatabaseModel = isDatabaseModel;

            switch (logType)
            {
                case LogTypes.CSV:
                    SelectFileVM = new SelectFileViewModel(null) { FileSelectionMode = FileSelectionModeTypes.File, Title = Resources.SELECT_FILENAME_TITLE, Filter = I18NResources.SELECT_FILENAME_FILTER_CSV, Path = mask, IsRequired = true };
                    break;
                case LogTypes.W3C:
                    SelectFileVM = new SelectFileViewModel(null) { FileSelectionMode = FileSelectionModeTypes.File, Title = Resources.SELECT_FILENAME_TITLE, Filter = I18NResources.SELECT_FILENAME_FILTER_ALL, Path = mask, IsRequired = true };
                    break;
            }
            this.SelectFileVM.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(SelectFileVM_PropertyChanged);

            this.NotifyPropertyChanged("SelectFileVM");
        }

        public override void Dispose()
        {
            base.Dispose();

            if (SelectFileVM != null)
            {
                SelectFileVM.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(SelectFileVM_PropertyChanged);
            }
            SelectFileVM?.Dispose();
        }

        /// <summary>
        /// Only a Path change is acted on. The load is started without awaiting it, and an empty
        /// path just updates FileName.
        /// </summary>
        private void SelectFileVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Path":
                    FileName = SelectFileVM.Path;
                    if (!String.IsNullOrEmpty(this.FileName))
                    {
                        this.LoadAsync().FireAndForget();
                    }
                    break;
            }
        }

        /// <summary>
        /// A call made while a load is running returns at once rather than queuing. ItemVMs is
        /// cleared before the host check, so a missing host or a failed fetch leaves the list
        /// empty. Either error reaches the caller after the busy flag is reset, and OnComplete runs
        /// only when no exception was thrown.
        /// </summary>
        public async Task LoadAsync()
        {
            if (IsWaitingForResult)
                return;

            IsWaitingForResult = true;

            try
            {
                this.ItemVMs.Clear();

                HostModel hostModel = this.SelectHostVM.SelectedModel;
                if (hostModel == null)
                    throw new Exception(Resources.VALIDATION_ERROR_HOST);

                // Requests the top 100 entries of the file; an exception carried in the result is
                // rethrown here.
                var model = await MainViewModel.Instance.GetTopTextLogEntries(hostModel.Id, FileName, UsePreviousDay, 100, false);
                if (model.Exception != null)
                {
                    throw model.Exception;
                }

                DataTable = model.DataTable;
                if (DataTable != null)
                {
                    foreach (DataRowEx row in DataTable.Rows)
                    {
                        this.ItemVMs.Add(new DataRowViewModel(this, 0, DataTable.Columns, row));
                    }
                }

                OnComplete?.Invoke();
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }

        /// <summary>
        /// Acts only when the selected row's second value is a string, which is taken as the header
        /// line. Columns are cleared first, so a header that cannot be split leaves no columns.
        /// When there is no usable sample line, or the sample has a different number of fields than
        /// the header, every column becomes Decimal.
        /// </summary>
        public override void OnSelectedItemChanged(DataRowViewModel selectedVM)
        {
            if (selectedVM.Values.Count > 1 && selectedVM.Values[1] is String header)
            {
                this.ColumnsVM.Clear();

                this.FirstLineNumber = this.IndexOf(selectedVM);

                var svColumns = GetSvColumns(header);

                if (svColumns == null)
                    return;

                var svValues = GetSvValues();
                
                for (var i = 0; i < svColumns.Length; i++)
                {
                    var svColumn = svColumns[i];
                    var columnName = GenerateColumnKey(svColumn);

                    if (svValues == null || svColumns.Length != svValues.Length)
                    {
                        this.ColumnsVM.AddItem(new ColumnViewModel(this, new ColumnModel(columnName, svColumn, DataTableDataTypes.Decimal, true, false)));
                    }
                    else
                    {
                        var svValue = svValues[i];

                        // Types are tried in a fixed order using the current culture, and the
                        // first parse that succeeds wins. In a culture with '.' decimals, "42"
                        // becomes Int64 and "3.5" becomes Double. A yyyy-MM-dd date becomes a
                        // String of length 10, a time span such as "12:30:00" a String of length
                        // 8, any other date-time DateTime, and anything else String.
                        if (Int64.TryParse(svValue, out _))
                        {
                            this.ColumnsVM.AddItem(new ColumnViewModel(this, new ColumnModel(columnName, svColumn, DataTableDataTypes.Int64, true, false)));
                        }
                        else if (Double.TryParse(svValue, out _))
                        {
                            this.ColumnsVM.AddItem(new ColumnViewModel(this, new ColumnModel(columnName, svColumn, DataTableDataTypes.Double, true, false)));
                        }
                        else if (Decimal.TryParse(svValue, out _))
                        {
                            this.ColumnsVM.AddItem(new ColumnViewModel(this, new ColumnModel(columnName, svColumn, DataTableDataTypes.Decimal, true, false)));
                        }
                        else if (DateTime.TryParseExact(svValue, "yyyy-MM-dd", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out _))
                        {
                            this.ColumnsVM.AddItem(new ColumnViewModel(this, new ColumnModel(columnName, svColumn, DataTableDataTypes.String, true, false) { MaxLength = 10 }));
                        }
                        else if (TimeSpan.TryParseExact(svValue, "g", System.Globalization.CultureInfo.CurrentCulture, out _))
                        {
                            this.ColumnsVM.AddItem(new ColumnViewModel(this, new ColumnModel(columnName, svColumn, DataTableDataTypes.String, true, false) { MaxLength = 8 }));
                        }
                        else if (DateTime.TryParse(svValue, out _))
                        {
                            this.ColumnsVM.AddItem(new ColumnViewModel(this, new ColumnModel(columnName, svColumn, DataTableDataTypes.DateTime, true, false)));
                        }
                        else
                        {
                            this.ColumnsVM.AddItem(new ColumnViewModel(this, new ColumnModel(columnName, svColumn, DataTableDataTypes.String, true, false)));
                        }
                    }
                }
            }
        }

        #region CSV
        /// <summary>
        /// Splits only the sample value line; the header is split in GetSvColumns with its own
        /// separators.
        /// </summary>
        private char Delimiter
        {
            get
            {
                switch (this.logType)
                {
                    case LogTypes.W3C:
                        return ' ';
                    default:
                        return ',';
                }
            }
        }
        #endregion

        /// <summary>
        /// Example: "s.port" becomes "s_port", and "Da te" becomes "Date" and then "_Date", because
        /// the reserved check runs after escaping. Spaces are removed, dots become underscores and
        /// the result is cut to 64 characters.
        /// </summary>
        private string GenerateColumnKey(string value)
        {
            value = this.EscapeColumnName(value);

            if (Array.Exists(RESERVED_COLUMN_NAMES, x => x.Equals(value, StringComparison.InvariantCultureIgnoreCase)))
                return "_" + value;

            return value;
        }

        private string EscapeColumnName(string val)
        {
            val = val.Replace(" ", "");
            val = val.Replace(".", "_");
            if (val.Length > MAX_COLUMNNAME_LENGTH)
                val = val.Substring(0, MAX_COLUMNNAME_LENGTH);

            return val;
        }
        
        /// <summary>
        /// For W3C, the "#Fields:" prefix plus one following character is dropped before splitting
        /// on spaces, so "#Fields: date time c-ip" gives date, time and c-ip. A header without the
        /// prefix or with nothing after it gives null, as does any log type other than CSV and W3C.
        /// </summary>
        public string[] GetSvColumns(string header)
        {
            switch (logType)
            {
                case LogTypes.CSV:
                    return header.Split(new[] { ',' });
                case LogTypes.W3C:
                    if (header.StartsWith(WC3_FIELDS) && header.Length > WC3_FIELDS.Length + 1)
                    {
                        header = header.Substring(WC3_FIELDS.Length + 1);
                        return header.Split(new[] { ' ' });
                    }
                    else
                    {
                        return null;
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Advances FirstLineNumber to the line after the header and splits that line with
        /// Delimiter. It returns null when no header index is set, when the header is the last
        /// loaded line, or when that line has no string second value.
        /// </summary>
        private string[] GetSvValues()
        {
            if (this.FirstLineNumber <= -1)
                return null;

            var index = ++this.FirstLineNumber;
            if (index >= this.ItemVMs.Count)
                return null;

            var itemVM = this.ItemVMs[index];
            if (itemVM.Values.Count < 2)
                return null;

            var itemValue = itemVM.Values[1] as String;
            if (itemValue == null)
                return null;

            return itemValue.Split(this.Delimiter);
        }
    }
}
