/*
 * Converts and formats transfer rates that are kept in kbit/s. Bands of powers of 1000 choose the
 * unit for display, and fixed factors of 1000 convert between kbit/s and each
 * TransferRateUnitTypes value. GetKbpsFromLength turns a byte count and an elapsed time into
 * kbit/s. DisplayString, ConvertToUnits(double), GetUnits and GetUnitType share the same band
 * edges, so a number and its unit agree.
 */
using System;

namespace ServerManagerLibrary
{
    public class TransferRateUnitsHelper
    {
        public static readonly string BIT_S = "bit/s";
        public static readonly string KBIT_S = "kbit/s";
        public static readonly string MBIT_S = "Mbit/s";
        public static readonly string GBIT_S = "Gbit/s";
        public static readonly string TBIT_S = "Tbit/s";

        /// <summary>
        /// Maps each of the five unit types to its label. Any other value returns null.
        /// </summary>
        public static string GetDescription(TransferRateUnitTypes val)
        {
            switch (val)
            {
                case TransferRateUnitTypes.bps:
                    return BIT_S;

                case TransferRateUnitTypes.kbps:
                    return KBIT_S;

                case TransferRateUnitTypes.Mbps:
                    return MBIT_S;

                case TransferRateUnitTypes.Gbps:
                    return GBIT_S;

                case TransferRateUnitTypes.Tbps:
                    return TBIT_S;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Each access builds a new array of the five units, from bit/s up to Tbit/s, in ascending
        /// order.
        /// </summary>
        public static PolymorphicType<TransferRateUnitTypes>[] Types
        {
            get
            {
                return new PolymorphicType<TransferRateUnitTypes>[]
                {
                    new PolymorphicType<TransferRateUnitTypes>((byte)TransferRateUnitTypes.bps, BIT_S),
                    new PolymorphicType<TransferRateUnitTypes>((byte)TransferRateUnitTypes.kbps, KBIT_S),
                    new PolymorphicType<TransferRateUnitTypes>((byte)TransferRateUnitTypes.Mbps, MBIT_S),
                    new PolymorphicType<TransferRateUnitTypes>((byte)TransferRateUnitTypes.Gbps, GBIT_S),
                    new PolymorphicType<TransferRateUnitTypes>((byte)TransferRateUnitTypes.Tbps, TBIT_S),
                };
            }
        }

        /// <summary>
        /// Bytes are turned into KB by dividing by 1024, then into KB/s, then into kbit/s. For
        /// example, 1048576 bytes over 1000 ms gives 1024 KB/s, which is 8192 kbit/s. A zero span
        /// divides by zero and gives Infinity, or NaN when length is also zero.
        /// </summary>
        public static double GetKbpsFromLength(long length, TimeSpan ts)
        {
            var v = length / 1024.0; //KB
            var k = 1000.0 * v / ts.TotalMilliseconds; //KB/s
            var kbps = 8.0 * k;
            return kbps;

        }

        /// <summary>
        /// For example, 2500 kbit/s prints as "2.5 Mbit/s". The number is printed unrounded, unlike
        /// DisplayString.
        /// </summary>
        public static string Format(double value)
        {
            return String.Format("{0} {1}",
                                 TransferRateUnitsHelper.ConvertToUnits(value),
                                 TransferRateUnitsHelper.GetUnits(value));
        }

        public static string DisplayString(double? value)
        {
            if (!value.HasValue)
                return null;

            // Values up to 1 kbit/s are shown in bit/s, so 0.5 gives "500 bit/s". Each result
            // keeps at most two decimals.
            if (value <= 1)
            {
                return ((double?)(value * 1000)).Value.ToString("0.##") + " " + BIT_S;
            }
            else if (value < 1000)
            {
                return (value.Value).ToString("0.##") + " " + KBIT_S;
            }
            else if (value < 1000000)
            {
                return ((double)(value / 1000.0)).ToString("0.##") + " " + MBIT_S;
            }
            else
            {
                // Every value of 1000000 kbit/s or more is shown in Gbit/s, so 2500000 gives "2.5
                // Gbit/s". No Tbit/s band exists here.
                return ((double)(value / 1000.0 / 1000.0)).ToString("0.##") + " " + GBIT_S;
            }
        }

        /// <summary>
        /// Scales a kbit/s value into the unit that GetUnits picks for the same value. The two
        /// methods must keep identical band edges.
        /// </summary>
        public static double ConvertToUnits(double value)
        {
            if (value <= 1)
            {
                return value * 1000;
            }
            else if (value < 1000)
            {
                return value;
            }
            else if (value < 1000000)
            {
                return value / 1000;
            }
            else if(value < 1000000000)
            {
                return value / 1000 / 1000;
            }
            else
            {
                return value / 1000 / 1000 / 1000;
            }
        }

        public static string GetUnits(double value)
        {
            if (value <= 1)
            {
                return BIT_S;
            }
            else if (value < 1000)
            {
                return KBIT_S;
            }
            else if (value < 1000000)
            {
                return MBIT_S;
            }
            else if (value < 1000000000)
            {
                return GBIT_S;
            }
            else
            {
                return TBIT_S;
            }
        }

        /// <summary>
        /// Uses the same bands as GetUnits but returns the enum, so 5000 gives Mbps.
        /// </summary>
        public static TransferRateUnitTypes GetUnitType(double value)
        {
            if (value <= 1)
            {
                return TransferRateUnitTypes.bps;
            }
            else if (value < 1000)
            {
                return TransferRateUnitTypes.kbps;
            }
            else if (value < 1000000)
            {
                return TransferRateUnitTypes.Mbps;
            }
            else if (value < 1000000000)
            {
                return TransferRateUnitTypes.Gbps;
            }
            else
            {
                return TransferRateUnitTypes.Tbps;
            }
        }

        /// <summary>
        /// This is the inverse of ConvertToKbps. For example, 20000 kbit/s in Mbps is 20. An
        /// unknown type returns the input unchanged.
        /// </summary>
        public static double ConvertToUnits(double kbps, TransferRateUnitTypes type)
        {
            switch (type)
            {
                case TransferRateUnitTypes.bps:
                    return kbps * 1000;

                case TransferRateUnitTypes.kbps:
                    return kbps;

                case TransferRateUnitTypes.Mbps:
                    return kbps / 1000;

                case TransferRateUnitTypes.Gbps:
                    return kbps / 1000 / 1000;

                case TransferRateUnitTypes.Tbps:
                    return kbps / 1000 / 1000 / 1000;

                default:
                    return kbps;
            }
        }

        /// <summary>
        /// Turns a value in the given unit into kbit/s. For example, 20 Mbps gives 20000. An
        /// unknown type passes the value through as if it were already kbit/s.
        /// </summary>
        public static double ConvertToKbps(double value, TransferRateUnitTypes type)
        {
            switch (type)
            {
                case TransferRateUnitTypes.bps:
                    return value /1000;

                case TransferRateUnitTypes.kbps:
                    return value;

                case TransferRateUnitTypes.Mbps:
                    return value * 1000;

                case TransferRateUnitTypes.Gbps:
                    return value * 1000 *1000;

                case TransferRateUnitTypes.Tbps:
                    return value * 1000 *1000 *1000;

                default:
                    return value;
            }
        }
    }
}
