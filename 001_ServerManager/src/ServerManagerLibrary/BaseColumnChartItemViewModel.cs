/*
 * Holds one bar of a column chart: a value, an optional maximum and label, and the fraction of the
 * maximum that the value fills. It also exposes fixed colour style names and colour codes that
 * derived items can override.
 */
namespace ServerManagerLibrary
{
    public class BaseColumnChartItemViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Backing fields for Value and Max; ToString reads them directly.
        /// </summary>
        private long value;
        private long max;
        #endregion

        #region Properties

        /// <summary>
        /// Label
        /// </summary>
        public virtual string Label { get; set; }
        #endregion

        #region Constructors

        public BaseColumnChartItemViewModel(long value)
        {
            Value = value;
        }

        /// <summary>
        /// Without this constructor or the three-argument one, Max stays zero, so Percent returns
        /// 0.
        /// </summary>
        public BaseColumnChartItemViewModel(long value, long max)
        {
            Value = value;
            Max = max;
        }

        public BaseColumnChartItemViewModel(string label, long value, long max)
        {
            Label = label;
            Value = value;
            Max = max;
        }
        #endregion

        #region Binding Properties

        /// <summary>
        /// Value
        /// </summary>
        public long Value
        {
            get { return value; }
            set
            {
                this.value = value;
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Max
        /// </summary>
        public long Max
        {
            get { return max; }
            set
            {
                max = value;
                OnPropertyChanged("Max");
            }
        }

        /// <summary>
        /// Percent
        /// </summary>
        public double Percent
        {
            get
            {
                // Guards against division by zero and negative maxima: Value 30 with Max 120 gives
                // 0.25, and Max 0 gives 0. The result is not clamped, so Value 150 with Max 100
                // gives 1.5.
                if (Max > 0)
                {
                    return (double)Value / (double)Max;
                }

                return 0;
            }
        }

        /// <summary>
        /// ColorStyle
        /// </summary>
        public virtual string ColorStyle
        {
            // Style names come from ColorStyles; the hex strings below are separate fixed colour
            // codes.
            get { return ColorStyles.Yellow700; }
        }

        /// <summary>
        /// ColorLightStyle
        /// </summary>
        public virtual string ColorLightStyle
        {
            get { return ColorStyles.Blue50; }
        }

        /// <summary>
        /// ColorTriggerStyle
        /// </summary>
        public virtual string ColorTriggerStyle
        {
            get { return ColorStyles.Red700; }
        }

        /// <summary>
        /// Color
        /// </summary>
        public virtual string Color
        {
            get { return "#fbc02d"; }
        }

        /// <summary>
        /// ColorLight
        /// </summary>
        public virtual string ColorLight
        {
            get { return "#e3f2fd"; }
        }

        /// <summary>
        /// ColorTrigger
        /// </summary>
        public virtual string ColorTrigger
        {
            get { return "#d32f2f"; }
        }
        #endregion

        /// <summary>
        /// Convert to string format
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // For label "Disk", value 30 and max 120 this yields "Disk 30 120"; without a label it
            // yields "30 120".
            if (!string.IsNullOrEmpty(Label))
            {
                return string.Format("{0} {1} {2}", Label, value, max);
            }
            return string.Format("{0} {1}", value, max);
        }
    }//End of class
}
