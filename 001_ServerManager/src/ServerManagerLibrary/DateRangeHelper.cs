/*
 * Supplies the date-range choices as pairs of a DateRangeTypes value cast to int and a label read
 * from Resources, in two lists: a full one and a fixed-only one. Both properties build and return
 * a fresh array on every read, so a caller may reorder or replace entries without affecting any
 * other caller. Each read allocates one object per entry. Entries come in the order callers
 * receive them: hour spans, then day spans, then month spans, then calendar periods.
 */
namespace ServerManagerLibrary {
    public static class DateRangeHelper {

        #region Properties
        /// <summary>
        /// Full list of 26 entries. It starts with IGNORE and ends with LAST_X_HOURS and CUSTOM,
        /// the only three values missing from AvailableFixedDateRangeTypes. The 23 entries between
        /// them match the fixed list entry for entry and in the same order, so a range added to one
        /// list must be added to the other at the same position to keep them in step.
        /// </summary>
        public static PolymorphicType<DateRangeTypes>[] AvailableDateRangeTypes {
            get {
                // Each entry stores the enum value as an int, so a caller matching a selection
                // against DateRangeTypes casts the id back. The label is read from Resources at
                // the moment of the get.
                return new PolymorphicType<DateRangeTypes>[]{
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.IGNORE, Resources.IGNORE),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_HOUR, Resources.DATE_RANGE_LAST_HOUR),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_2_HOURS, Resources.DATE_RANGE_LAST_2_HOURS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_4_HOURS, Resources.DATE_RANGE_LAST_4_HOURS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_12_HOURS, Resources.DATE_RANGE_LAST_12_HOURS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_24_HOURS, Resources.DATE_RANGE_LAST_24_HOURS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_48_HOURS, Resources.DATE_RANGE_LAST_48_HOURS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_72_HOURS, Resources.DATE_RANGE_LAST_72_HOURS),

                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.TODAY, Resources.DATE_RANGE_TODAY),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.YESTERDAY, Resources.DATE_RANGE_YESTERDAY),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_2_DAYS, Resources.DATE_RANGE_LAST_2_DAYS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_3_DAYS, Resources.DATE_RANGE_LAST_3_DAYS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_7_DAYS, Resources.DATE_RANGE_LAST_7_DAYS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_30_DAYS, Resources.DATE_RANGE_LAST_30_DAYS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_90_DAYS, Resources.DATE_RANGE_LAST_90_DAYS),

                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_3_MONTHS, Resources.DATE_RANGE_LAST_3_MONTHS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_6_MONTHS, Resources.DATE_RANGE_LAST_6_MONTHS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_12_MONTHS, Resources.DATE_RANGE_LAST_12_MONTHS),

                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.THIS_WEEK, Resources.DATE_RANGE_THIS_WEEK),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_WEEK, Resources.DATE_RANGE_LAST_WEEK),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.THIS_MONTH, Resources.DATE_RANGE_THIS_MONTH),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_MONTH, Resources.DATE_RANGE_LAST_MONTH),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.THIS_YEAR, Resources.DATE_RANGE_THIS_YEAR),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_YEAR, Resources.DATE_RANGE_LAST_YEAR),

                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_X_HOURS, Resources.DATE_RANGE_LAST_X_HOURS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.CUSTOM, Resources.DATE_RANGE_CUSTOM),
                };
            }
        }

        /// <summary>
        /// The same 23 entries as the full list, without IGNORE, LAST_X_HOURS and CUSTOM. A
        /// selector bound to this list can never yield any of those three values.
        /// </summary>
        public static PolymorphicType<DateRangeTypes>[] AvailableFixedDateRangeTypes {
            get {
                // Rebuilt on each read, like the full list. For example, the fourth entry carries
                // the int value of LAST_12_HOURS.
                return new PolymorphicType<DateRangeTypes>[]{
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_HOUR, Resources.DATE_RANGE_LAST_HOUR),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_2_HOURS, Resources.DATE_RANGE_LAST_2_HOURS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_4_HOURS, Resources.DATE_RANGE_LAST_4_HOURS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_12_HOURS, Resources.DATE_RANGE_LAST_12_HOURS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_24_HOURS, Resources.DATE_RANGE_LAST_24_HOURS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_48_HOURS, Resources.DATE_RANGE_LAST_48_HOURS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_72_HOURS, Resources.DATE_RANGE_LAST_72_HOURS),

                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.TODAY, Resources.DATE_RANGE_TODAY),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.YESTERDAY, Resources.DATE_RANGE_YESTERDAY),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_2_DAYS, Resources.DATE_RANGE_LAST_2_DAYS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_3_DAYS, Resources.DATE_RANGE_LAST_3_DAYS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_7_DAYS, Resources.DATE_RANGE_LAST_7_DAYS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_30_DAYS, Resources.DATE_RANGE_LAST_30_DAYS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_90_DAYS, Resources.DATE_RANGE_LAST_90_DAYS),

                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_3_MONTHS, Resources.DATE_RANGE_LAST_3_MONTHS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_6_MONTHS, Resources.DATE_RANGE_LAST_6_MONTHS),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_12_MONTHS, Resources.DATE_RANGE_LAST_12_MONTHS),

                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.THIS_WEEK, Resources.DATE_RANGE_THIS_WEEK),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_WEEK, Resources.DATE_RANGE_LAST_WEEK),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.THIS_MONTH, Resources.DATE_RANGE_THIS_MONTH),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_MONTH, Resources.DATE_RANGE_LAST_MONTH),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.THIS_YEAR, Resources.DATE_RANGE_THIS_YEAR),
                    new PolymorphicType<DateRangeTypes>((int)DateRangeTypes.LAST_YEAR, Resources.DATE_RANGE_LAST_YEAR),
                };
            }
        }
        #endregion
    }

}
