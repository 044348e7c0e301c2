/*
 * Turns byte counts into readable sizes and converts between byte counts and unit amounts, with 1
 * KB equal to 1024 bytes. The ranges below pick the unit. Up to 1023 bytes shows as bytes, then KB
 * with two decimals up to 10,239 bytes, and whole KB rounded up to 1,023,999. After that comes MB
 * with two decimals up to 102,399,999, whole MB rounded up to 1,023,999,999, and GB with two
 * decimals above that. Format(ulong), GetUnits and both Format(ref …) overloads use the same
 * ranges, so they agree on the unit for any size. Unit names are matched as exact, case-sensitive
 * strings, and "n" formats follow the current culture's separators.
 */
using System;
using System.Web;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Formatting
{
    /// <summary>
    /// Binary size conversion utility.
    /// </summary>
    public static class BinarySize
    {
        /// <summary>
        /// Each minimum is one more than the previous maximum, so the ranges leave no gaps. The MB
        /// ranges start at 1000 × 1024 = 1,024,000 bytes, below 1,048,576, so 1,030,000 bytes shows
        /// as 0.98 MB rather than 1,006 KB.
        /// </summary>
        private static ulong MAX_BYTES = 1023; // 1K (1,024 - 1 bytes)
        private static ulong MIN_KB_DEC = 1024; // 1K
        private static ulong MAX_KB_DEC = 10239; // (10 Kilobytes - 1 Byte)
        private static ulong MIN_KB = (10 * 1024); // 10K
        private static ulong MAX_KB = 1023999; // KB
        private static ulong MIN_MB_DEC = (1000 * 1024);
        private static ulong MAX_MB_DEC = 102399999;
        private static ulong MIN_MB = 102400000;
        private static ulong MAX_MB = 1023999999;

        /// <summary>
        /// B ("bytes") and the long names are accepted as input units, while output strings use
        /// BYTES, KB, MB and GB.
        /// </summary>
        private const string B = "bytes";
        private const string BYTES = "Bytes";
        private const string KB = "KB";
        private const string KILOBYTES = "Kilobytes";
        public const string MB = "MB";
        private const string MEGABYTES = "Megabytes";
        public const string GB = "GB";
        private const string GIGIABYTES = "Gigabytes";
        private const string P = "%";
        private const string PERCENT = "Percent";

        /// <summary>
        /// Convert val to bytes.
        /// </summary>
        /// <param name="val">Pre-converted size.</param>
        /// <param name="units">Pre-converted units.</param>
        /// <returns></returns>
        public static ulong ConvertToBytes(ulong val, string units)
        {
            // Multiplies in ulong arithmetic, so 3 with "MB" gives 3,145,728. Any unit name not
            // listed, including "%" and null, returns val unchanged.
            if (units == BinarySize.B || units == BinarySize.BYTES)
                return val;
            else if (units == BinarySize.KB || units == BinarySize.KILOBYTES)
                return (1024 * val);
            else if (units == BinarySize.MB || units == BinarySize.MEGABYTES)
                return (1024 * 1024 * val);
            else if (units == BinarySize.GB || units == BinarySize.GIGIABYTES)
                return (1024 * 1024 * 1024 * val);

            return val;
        }


        /// <summary>
        /// Convert val to bytes.
        /// </summary>
        /// <param name="val">Pre-converted size.</param>
        /// <param name="units">Pre-converted units.</param>
        /// <returns></returns>
        public static ulong ConvertToBytes(decimal val, string units)
        {
            // The product is computed in decimal and the cast truncates toward zero, so 1.5 KB
            // gives 1536 and 0.3 KB (307.2) gives 307. A negative or too large result makes the
            // cast throw OverflowException.
            if (units == BinarySize.B || units == BinarySize.BYTES)
                return (ulong)val;
            else if (units == BinarySize.KB || units == BinarySize.KILOBYTES)
                return (ulong)(1024 * val);
            else if (units == BinarySize.MB || units == BinarySize.MEGABYTES)
                return (ulong)(1024 * 1024 * val);
            else if (units == BinarySize.GB || units == BinarySize.GIGIABYTES)
                return (ulong)(1024 * 1024 * 1024 * val);

            return (ulong)val;
        }


        /// <summary>
        /// Convert val to units.
        /// </summary>
        /// <param name="bytes">Pre-converted size in bytes.</param>
        /// <param name="units">Units to provide results.</param>
        /// <returns></returns>
        public static double ConvertToUnits(ulong bytes, string units)
        {
            // Only "Bytes", "KB", "MB", "GB" and "Percent" are matched here. "Percent", any other
            // name and any failure caught below all return the byte count unchanged.
            try
            {
                if (units == BinarySize.BYTES)
                    return bytes;
                else if (units == BinarySize.KB)
                {
                    // Below 1024 bytes the fraction is returned unrounded, so 512 gives 0.5.
                    // Inside the two-decimal range the value is rounded by formatting with n2 and
                    // parsing it back, so 1536 gives 1.5 and 5000 gives 4.88.
                    if (bytes < MIN_KB_DEC)
                        return (double)bytes / 1024.0;
                    else if (bytes >= MIN_KB_DEC && bytes <= MAX_KB_DEC)
                    {
                        double dd = (double)bytes / 1024.0;
                        return Convert.ToDouble(string.Format("{0:n2}", dd));
                    }
                    else
                    {
                        long rem;
                        // DivRem plus one for any remainder is a ceiling division: 20,000 bytes is
                        // 19 KB with remainder 544, giving 20. This branch has no upper limit, so
                        // 2,000,000 bytes gives 1954.
                        long val = Math.DivRem((long)bytes, 1024, out rem);
                        if (rem > 0)
                            val++;
                        return val;
                    }
                }
                else if (units == BinarySize.MB)
                {
                    // Follows the same three steps as KB with the MB ranges: the plain fraction
                    // under 1,024,000 bytes, two decimals up to 102,399,999 (5,000,000 gives
                    // 4.77), and whole MB rounded up above that.
                    if (bytes < BinarySize.MIN_MB_DEC)
                        return (double)((double)bytes / 1024 / 1024);
                    else if (bytes >= MIN_MB_DEC && bytes <= MAX_MB_DEC)
                    {
                        double dd = (double)((double)bytes / 1024 / 1024);
                        return Convert.ToDouble(string.Format("{0:n2}", dd));
                    }
                    else
                    {
                        long rem;
                        long val = Math.DivRem((long)bytes, 1024 * 1024, out rem);
                        if (rem > 0)
                            val++;
                        return val;
                    }
                }
                else if (units == BinarySize.GB)
                {
                    // GB has a single branch with two decimals at every size, so 1,610,612,736
                    // bytes gives 1.5.
                    double dd = (double)((double)bytes / 1024 / 1024 / 1024);
                    return Convert.ToDouble(string.Format("{0:n2}", dd));
                }
                else if (units == BinarySize.PERCENT)
                {
                    return bytes;
                }
                else
                    return bytes;
            }
            catch (Exception) { return bytes; }
        }


        /// <summary>
        /// Format bytes into readable format.
        /// </summary>
        /// <param name="bytes">Byte count.</param>
        /// <returns>Desired meaningful value.</returns>
        /// <example>Returns 800 Bytes, 1.23 KB, 1.23 MB</example>
        public static string Format(ulong bytes)
        {
            try
            {
                // Zero is shown as "0 KB" rather than in bytes, matching GetUnits, which returns
                // KB for zero.
                if (bytes == 0)
                    return string.Format("{0} KB", 0);
                else if (bytes <= MAX_BYTES)
                    return string.Format("{0:n0} {1}",
                        bytes, BYTES);
                else if (bytes >= MIN_KB_DEC && bytes <= MAX_KB_DEC)
                {
                    // 1536 bytes prints "1.50 KB", since n2 always shows two decimals.
                    double dd = (double)bytes / 1024.0;
                    return string.Format("{0:n2} {1}",
                        dd, KB);
                }
                else if (bytes >= MIN_KB && bytes <= MAX_KB)
                {
                    long rem;                   
                    // The ceiling division gives whole KB: 1,023,999 bytes, the top of this range,
                    // is 999.999… and prints as 1,000 KB with the culture's group separator.
                    long val = Math.DivRem((long)bytes, 1024, out rem);
                    if (rem > 0)
                        val++;
                    return string.Format("{0:n0} {1}", val, KB);
                }
                // Every size under 1,024,000 has returned by this point, so the checks move to MB;
                // 1,030,000 bytes prints "0.98 MB".
                if (bytes >= MIN_MB_DEC && bytes <= MAX_MB_DEC)
                {
                    double dd = (double)((double)bytes / 1024 / 1024);
                    return string.Format("{0:n2} {1}",
                        dd, MB);
                }
                else if (bytes >= MIN_MB && bytes <= MAX_MB)
                {
                    long rem;
                    // 102,400,000 bytes, the bottom of this range, is 97.66 MB and prints "98 MB";
                    // the top, 1,023,999,999, prints "977 MB".
                    long val = Math.DivRem((long)bytes, 1024 * 1024, out rem);
                    if (rem > 0)
                        val++;
                    return string.Format("{0:n0} {1}", val, MB);
                }
                // Anything from 1,024,000,000 bytes upward is shown in GB with two decimals,
                // starting at "0.95 GB".
                double dd1 = (double)((double)bytes / 1024 / 1024 / 1024);
                return string.Format("{0:n2} {1}",
                    dd1, GB);
            }
            catch (Exception)
            {
                // A formatting failure falls back to the plain byte count.
                return string.Format("{0:n0} {1}",
 bytes, BYTES);
            }
        }
        

        /// <summary>
        /// Format bytes into desired units.
        /// </summary>
        /// <param name="bytes">Byte count.</param>
        /// <param name="units">Desired units.</param>
        /// <returns>Desired meaningful value.</returns>
        /// <example>Returns 800 Bytes or 1.23 KB</example>
        public static string Format(ulong bytes, string units)
        {
            // The caller forces the unit here instead of the size choosing it; short or long unit
            // names and "%" or "Percent" are accepted.
            try
            {
                if (units == BinarySize.B || units == BinarySize.BYTES)
                    return string.Format("{0:n0} {1}",
                        bytes, BYTES);
                else if (units == BinarySize.KB || units == BinarySize.KILOBYTES)
                {
                    // Outside 1024–10,239 bytes the forced KB value is a whole number rounded up.
                    // So 500 bytes prints "1 KB", 0 prints "0 KB" and 2,000,000 prints "1,954 KB".
                    if (bytes >= MIN_KB_DEC && bytes <= MAX_KB_DEC)
                    {
                        double dd = (double)bytes / 1024.0;
                        return string.Format("{0:n2} {1}",
                            dd, KB);
                    }
                    else
                    {
                        long rem;
                        long val = Math.DivRem((long)bytes, 1024, out rem);
                        if (rem > 0)
                            val++;
                        return string.Format("{0:n0} {1}", val, KB);
                    }
                }
                else if (units == BinarySize.MB || units == BinarySize.MEGABYTES)
                {
                    // MB works the same way: two decimals between 1,024,000 and 102,399,999 bytes,
                    // otherwise whole MB rounded up, so 500,000 bytes prints "1 MB".
                    if (bytes >= MIN_MB_DEC && bytes <= MAX_MB_DEC)
                    {
                        double dd = (double)((double)bytes / 1024 / 1024);
                        return string.Format("{0:n2} {1}",
                            dd, MB);
                    }
                    else
                    {
                        long rem;
                        long val = Math.DivRem((long)bytes, 1024 * 1024, out rem);
                        if (rem > 0)
                            val++;
                        return string.Format("{0:n0} {1}", val, MB);
                    }
                }
                else if (units == BinarySize.GB || units == BinarySize.GIGIABYTES)
                {

                    double dd1 = (double)((double)bytes / 1024 / 1024 / 1024);
                    return string.Format("{0:n2} {1}",
                        dd1, GB);
                }
                else if (units == BinarySize.P || units == BinarySize.PERCENT)
                {
                    // The number is printed as given with a percent sign, with no conversion or
                    // grouping, so 85 gives "85%".
                    return string.Format("{0}%", bytes);
                }
                else
                    return string.Format("{0:n0} {1}",
                        bytes, BYTES);
            }
            catch (Exception)
            {
                // A formatting failure falls back to the plain byte count.
                return string.Format("{0:n0} {1}",
                    bytes, BYTES);
            }
        }

        /// <summary>
        /// Format bytes into readable format.
        /// </summary>
        /// <param name="bytes">Byte count.</param>
        /// <returns>Desired meaningful value.</returns>
        /// <example>Returns 800 Bytes, 1.23 KB, 1.23 MB</example>
        public static string FormatBytes(ulong bytes)
        {
            // The result is always in bytes with group separators whatever the size, so 2048 gives
            // "2,048 Bytes" under a comma-grouping culture.
            return string.Format("{0:n0} {1}",
                bytes, BYTES);
        }

        /// <summary>
        /// Get meaningful units for current size.
        /// </summary>
        /// <param name="val">Value to measure.</param>
        /// <returns>Meaningful units for current value.</returns>
        /// <example>For 2,147,876,122 will return 2.01 GB.</example>
        public static string GetUnits(ulong val)
        {
            try
            {
                // Returns the label Format(ulong) would print for the same size, including KB for
                // zero.
                if (val == 0)
                    return BinarySize.KB;
                else if (val <= MAX_BYTES)
                    return BinarySize.BYTES;
                else if (val >= MIN_KB_DEC && val <= MAX_KB_DEC)
                    return BinarySize.KB;
                else if (val >= MIN_KB && val <= MAX_KB)
                    return BinarySize.KB;
                else if (val >= MIN_MB_DEC && val <= MAX_MB_DEC)
                    return BinarySize.MB;
                else if (val >= MIN_MB && val <= MAX_MB)
                    return BinarySize.MB;
                else
                    return BinarySize.GB;
            }
            catch (Exception) { return BinarySize.BYTES; }
        }

        /// <summary>
        /// Get meaningful units for current unit.
        /// </summary>
        /// <param name="units">Units to measure.</param>
        /// <returns>Meaningful description for GB, MB, KB and B.</returns>
        public static string GetUnitsDescription(string units)
        {
            // Maps short names to long ones, so "bytes" becomes "Bytes". Any other string,
            // including an already long name or "%", comes back unchanged.
            if (units == BinarySize.GB)
                return BinarySize.GIGIABYTES;
            else if (units == BinarySize.MB)
                return BinarySize.MEGABYTES;
            else if (units == BinarySize.KB)
                return BinarySize.KILOBYTES;
            else if (units == BinarySize.B)
                return BinarySize.BYTES;

            return units;
        }

        /// <summary>
        /// Get meaningful units for current size (including division).
        /// </summary>
        /// <param name="val">Value to measure.</param>
        /// <returns>Meaningful units for current value.</returns>
        /// <example>For 2,147,876,122 will return 2.01 GB.</example>
        public static SizeThresholdUnits Format(ref ulong val)
        {
            // Uses the same ranges as Format(ulong), but also replaces val with the amount in the
            // chosen unit. The cast truncates toward zero, so 20,000 becomes 19 (KB) where Format
            // prints 20 KB. Zero and sizes up to 1023 leave val as it is.
            if (val == 0)
                return SizeThresholdUnits.KB;
            else if (val <= MAX_BYTES)
                return SizeThresholdUnits.Bytes;
            else if (val >= MIN_KB_DEC && val <= MAX_KB_DEC)
            {
                val = (ulong)(val / 1024.0M);
                return SizeThresholdUnits.KB;
            }
            else if (val >= MIN_KB && val <= MAX_KB)
            {
                val = (ulong)(val / 1024.0M);
                return SizeThresholdUnits.KB;
            }
            else if (val >= MIN_MB_DEC && val <= MAX_MB_DEC)
            {
                val = (ulong)(val / 1024.0M / 1024.0M);
                return SizeThresholdUnits.MB;
            }
            else if (val >= MIN_MB && val <= MAX_MB)
            {
                val = (ulong)(val / 1024.0M / 1024.0M);
                return SizeThresholdUnits.MB;
            }
            else
            {
                // The division is done in decimal, so the cast truncates only once, at the end;
                // 1,610,612,736 becomes 1 with GB.
                val = (ulong)(val / 1024.0M / 1024.0M / 1024.0M);
                return SizeThresholdUnits.GB;
            }
        }

        /// <summary>
        /// Get meaningful units for current size (including division).
        /// </summary>
        /// <param name="val">Value to measure.</param>
        /// <returns>Meaningful units for current value.</returns>
        /// <example>For 2,147,876,122 will return 2.01 GB.</example>
        public static SizeThresholdUnits Format(ref decimal val)
        {
            // This decimal version keeps the fraction: 1536 becomes 1.5 with KB, and 5,000,000
            // becomes about 4.768 with MB. Zero and any value up to 1023, negatives included, are
            // left unchanged.
            if (val == 0)
                return SizeThresholdUnits.KB;
            else if (val <= BinarySize.MAX_BYTES)
                return SizeThresholdUnits.Bytes;
            else if (val >= BinarySize.MIN_KB_DEC && val <= BinarySize.MAX_KB_DEC)
            {
                val = val / 1024.0M;
                return SizeThresholdUnits.KB;
            }
            else if (val >= BinarySize.MIN_KB && val <= BinarySize.MAX_KB)
            {
                val = val / 1024.0M;
                return SizeThresholdUnits.KB;
            }
            else if (val >= BinarySize.MIN_MB_DEC && val <= BinarySize.MAX_MB_DEC)
            {
                val = val / 1024.0M / 1024.0M;
                return SizeThresholdUnits.MB;
            }
            else if (val >= BinarySize.MIN_MB && val <= BinarySize.MAX_MB)
            {
                val = val / 1024.0M / 1024.0M;
                return SizeThresholdUnits.MB;
            }
            else
            {
                val = val / 1024.0M / 1024.0M / 1024.0M;
                return SizeThresholdUnits.GB;
            }
        }

    }
}
