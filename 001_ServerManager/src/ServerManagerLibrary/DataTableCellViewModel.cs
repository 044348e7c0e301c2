/*
 * Pairs one raw cell value with its column and turns it into text according to the column's data
 * type. Setting Value raises change notices for Value and for the computed DisplayValue.
 */
namespace ServerManagerLibrary
{
    using System;
    using XPlatformShared;
    using XPlatformShared.Data;

    public class DataTableCellViewModel : BaseViewModel
    {
        #region privates
        private object value;
        #endregion
        #region properties
        public DataColumnEx DataColumn { get; private set; }
        #endregion
        public DataTableCellViewModel(DataColumnEx dataColumn, object value)
        {
            this.DataColumn = dataColumn;
            this.value = value;
        }

        public object Value
        {
            get
            {
                return value;
            }
            set
            {
                // != on object compares references, so assigning a separately boxed equal number,
                // such as a new boxed 5 over a boxed 5, still counts as a change.
                if (this.value != value)
                {
                    this.value = value;
                    OnPropertyChanged("Value");
                    // DisplayValue has no backing field, so its notice is raised here together
                    // with Value's.
                    NotifyPropertyChanged("DisplayValue");
                }
            }
        }

        public string DisplayValue
        {
            get
            {
                switch (DataColumn.DataType)
                {
                    case DataTableDataTypes.TIME_SPAN:
                        var obj1 = value;
                        if (obj1 is TimeSpan ts)
                        {
                            return ts.ToDetailString(false);
                        }
                        return null;
                    case DataTableDataTypes.INT32:
                        var obj2 = value;
                        if (obj2 is int i)
                        {
                            return i.ToIntegerString();
                        }
                        return null;
                    case DataTableDataTypes.FILE_SIZE_INT64:
                        var obj6 = value;
                        // Only a boxed UInt64 is formatted as a file size. Any other value gives
                        // null.
                        if (obj6 is UInt64 ul)
                        {
                            return ul.ToFileSystemString();
                        }
                        return null;
                    case DataTableDataTypes.PERFORMANCE_VALUE:
                        // Any non-null value gets a percent sign with no range check; for example,
                        // 42 becomes "42%".
                        if (value != null)
                        {
                            return string.Format("{0}%", value);
                        }
                        return null;
                    case DataTableDataTypes.LEVEL:
                    case DataTableDataTypes.GRAPH:
                        // Level and graph cells have no text form.
                        return null;
                    default:
                        // A null value gives null. Anything else uses its own ToString.
                        return value?.ToString();
                }
            }
        }
    }
}
