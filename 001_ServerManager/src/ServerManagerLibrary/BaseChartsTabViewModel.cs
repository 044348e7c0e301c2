/*
 * Keeps chart view models both in a dictionary keyed by title and in an observable list for
 * display, and arranges them in a grid of Rows by Columns. SizeChanged stores the view size and
 * derives the grid from how many minimum-size charts fit. Add calls InitializeLayout, which reruns
 * that layout with the stored size once one is known.
 */
using System;
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public abstract class BaseChartsTabViewModel<T> : TabItemViewModel, ISizeChanged where T : ChartViewModel
    {
        public static readonly int MINIMUM_CHART_HEIGHT = 400;
        public static readonly int MINIMUM_CHART_WIDTH = 600;
        public static readonly int MAX_VALUES = 60;

        private int rows;
        private int columns;

        /// <summary>
        /// Last size passed to SizeChanged; both zero means none has been reported, and
        /// InitializeLayout then does nothing.
        /// </summary>
        private double actualWidth = 0;
        private double actualHeight = 0;

        // ItemVMS
        public MyObservableCollection<T> ItemVMs { get; private set; } = new MyObservableCollection<T>();

        // ItemVMsDictionary
        public Dictionary<string, T> ItemVMsDictionary { get; private set; } = new Dictionary<string, T>();

        // Constructors
        protected BaseChartsTabViewModel(string tabCaption, IMonitorViewModel vm) : base(tabCaption, vm)
        {

        }

        ~BaseChartsTabViewModel()
        {

        }

        public override void Dispose()
        {
            foreach(T vm in ItemVMs)
            {
                vm.Dispose();
            }

            this.ItemVMs.Clear();
            this.ItemVMsDictionary.Clear();
            base.Dispose();
        }

        // YIntegerFormatter
        public string YIntegerFormatter(double value)
        {
            // N0 gives whole numbers with group separators, e.g. 1234.6 becomes 1,235 in an
            // English culture.
            return value.ToString("N0");
        }

        // YSizeFormatter
        public string YSizeFormatter(double value)
        {
            // Up to two decimals without trailing zeros: 3.14159 becomes 3.14 and 2 becomes 2.
            return value.ToString("0.##");
        }

        // YTimeSpanFormatter
        public string YTimeSpanFormatter(double value)
        {
            // The value is read as ticks of 100 ns, so 600000000 becomes 00:01:00.
            TimeSpan ts = new TimeSpan((long)value);
            return ts.ToString();
        }

        public void InitializeLayout()
        {
            if(actualWidth == 0 && actualHeight == 0) { return; }
            SizeChanged(actualWidth, actualHeight);
        }

        // SizeChanged
        public void SizeChanged(double width, double height)
        {
            actualWidth = width;
            actualHeight = height;

            int count = ItemVMs.Count;

            if(count <= 1)
            {
                Rows = 1;
                Columns = 1;
                return;
            }

            // Fit counts are floored and raised to at least 1, so a view smaller than one chart
            // still gets one column and one row.
            int maxColumns = (int)(width / MINIMUM_CHART_WIDTH);
            if(maxColumns == 0) { maxColumns = 1; }

            int maxRows = (int)(height / MINIMUM_CHART_HEIGHT);
            if(maxRows == 0) { maxRows = 1; }

            // If all charts fit side by side, a single row is used unless several rows fit, in
            // which case the whole fitting grid is kept; e.g. width 2000, height 500 and 3 charts
            // give 3 columns by 1 row.
            if(maxColumns >= count)
            {
                if(maxRows <= 1)
                {
                    Columns = count;
                    Rows = 1;
                }
                else
                {
                    Columns = maxColumns;
                    Rows = maxRows;
                }

                return;
            }
            else if(maxRows >= count)
            {
                if(maxColumns <= 1)
                {
                    Columns = 1;
                    Rows = count;
                }
                else
                {
                    Columns = maxColumns;
                    Rows = maxRows;
                }
                return;
            }

            // Otherwise columns are filled first and rows rounded up: width 1300, height 900 and 5
            // charts give 2 columns, and DivRem(5, 2) is 2 remainder 1, so 3 rows.
            Columns = maxColumns;
            int quotient = Math.DivRem(count, maxColumns, out int remainder);
            Rows = (remainder == 0) ? quotient : quotient + 1;
        }

        // Rows
        public int Rows
        {
            get { return rows; }
            set
            {
                if (rows != value)
                {
                    rows = value;
                    NotifyPropertyChanged("Rows");
                }
            }
        }

        // Columns
        public int Columns
        {
            get { return columns; }
            set
            {
                if (columns != value)
                {
                    columns = value;
                    NotifyPropertyChanged("Columns");
                }
            }
        }

        // Add
        public void Add(T vm)
        {
            // A chart whose Title is already present is ignored and triggers no relayout.
            if (!this.ItemVMsDictionary.ContainsKey(vm.Title))
            {
                this.ItemVMsDictionary.Add(vm.Title, vm);
                this.ItemVMs.Add(vm);
                InitializeLayout();
            }
        }


        // Contains
        public bool Contains(string key)
        {
            return this.ItemVMsDictionary.ContainsKey(key);
        }

        // Get
        public T Get(string key)
        {
            T t;
            // A missing key leaves t at default(T).
            this.ItemVMsDictionary.TryGetValue(key, out t);
            return t;
        }
    }
}
