/*
 * Computes how fast a monitored size changes over a set of history records and formats the result
 * as rates and forecasts for display. The first constructor loads records for a key and date
 * range, either from the local history store or through the host's IPC client, and drops
 * informational records. The other two take a ready list. Each constructor then calls Initialize,
 * which fills an hourly and a daily rate from the first and last records. Every public property is
 * derived from those two numbers and the last record, so the rates never change after
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.FileConsolidation;
using ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;
using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.History;

namespace ServerManager.Lib.History
{
    /// <summary>
    /// Provides methods for consumption rate functionality.
    /// </summary>
    public class ConsumptionRateHelper
    {
        /// <summary>
        /// History rows the rates are built from; the first entry is treated as the earliest and
        /// the last as the latest.
        /// </summary>
        private List<BaseCollectionMonitorResultItem> records;

        /// <summary>
        /// Both rates stay zero unless Initialize finds at least two records of a recognised result
        /// type.
        /// </summary>
        private decimal hourlyCR;
        private decimal dailyCR;

        /// <summary>
        /// Read only by DirectoryAttributeValues, which shows it as the date range.
        /// </summary>
        private DateCriteriaCfg dcCfg;

        /// <summary>
        /// Records come from the local history store when the host has no IPC client, and from that
        /// client otherwise.
        /// </summary>
        public ConsumptionRateHelper(HostCfg hostCfg, TemplateCfg templateCfg, string key, DateCriteriaCfg dcCfg)
        {
            this.dcCfg = dcCfg;

            // Get the list of stats
            if (hostCfg.Dats.IpcClient == null)
            {
                // The object HistoryFactory returns must implement ICollectionMonitorHistory, or
                // this cast throws.
                records = ((ICollectionMonitorHistory)HistoryFactory.Create(hostCfg, templateCfg, null)).GetRange(key, dcCfg);
            }
            else
            {
                records = hostCfg.Dats.IpcClient.GetDiskMonitorHistory(hostCfg, templateCfg, key, dcCfg);
            }

            // Exclude informational records
            records = ZedGraphHelper.RemoveInformationalRecords(records);
            // Runs after the informational records are removed, so only the remaining records
            // affect the rates.
            this.Initialize();
        }

        /// <summary>
        /// Takes the date range from the first and last StartTime, so the list must not be empty;
        /// an empty list throws on records[0].
        /// </summary>
        public ConsumptionRateHelper(List<BaseCollectionMonitorResultItem> records)
        {
            this.dcCfg = new DateCriteriaCfg();
            this.dcCfg.After = records[0].StartTime;
            this.dcCfg.Before = records[records.Count - 1].StartTime;

            this.records = records;
            this.Initialize();
        }

        /// <summary>
        /// Keeps the given date range as it is; it is only used for display.
        /// </summary>
        public ConsumptionRateHelper(List<BaseCollectionMonitorResultItem> records, DateCriteriaCfg dcCfg)
        {
            this.dcCfg = dcCfg;

            this.records = records;
            this.Initialize();
        }

        /// <summary>
        /// Picks the calculation from the type of the first record and casts the last record to the
        /// same type, so a list that mixes types throws InvalidCastException. With zero or one
        /// record both rates stay zero.
        /// </summary>
        private void Initialize()
        {
            // Must have more than one record
            if (records.Count <= 1)
                return;

            // Disk Space
            if (records[0] is DiskSpaceResultItem)
            {
                DiskSpaceResultItem minRes = (DiskSpaceResultItem)records[0];
                DiskSpaceResultItem maxRes = (DiskSpaceResultItem)records[records.Count - 1];

                // Free space is subtracted last from first, so the rate is positive while free
                // space shrinks.
                long delta = (long)(minRes.FreeSpace - maxRes.FreeSpace);
                // Elapsed time between the first and last sample; it feeds both the hourly and the
                // daily rate.
                TimeSpan diff = new TimeSpan(maxRes.StartTime.Ticks - minRes.StartTime.Ticks);

                // Calculate the hourly consumption rate
                this.hourlyCR = this.GetConsumptionRate(delta, diff.TotalHours);

                // Calculate the daily consumption rate
                if (diff.TotalDays >= 1)
                {
                    // With a span of at least a day, the daily rate is computed directly from the
                    // elapsed days.
                    this.dailyCR = this.GetConsumptionRate(delta, diff.TotalDays);
                }
                else
                {
                    // With a span under a day, the hourly rate is scaled instead: 300 per hour
                    // gives 7,200 per day.
                    this.dailyCR = this.hourlyCR * 24;
                }
            }
            else if (records[0] is DirectorySizeResultItem) // Directory Size
            {
                DirectorySizeResultItem minRes = (DirectorySizeResultItem)records[0];
                DirectorySizeResultItem maxRes = (DirectorySizeResultItem)records[records.Count - 1];

                // Directory size is subtracted first from last, so the rate is positive while the
                // directory grows.
                long delta = (long)(maxRes.DirectorySize - minRes.DirectorySize);
                TimeSpan diff = new TimeSpan(maxRes.StartTime.Ticks - minRes.StartTime.Ticks);

                // Calculate the hourly consumption rate
                this.hourlyCR = this.GetConsumptionRate(delta, diff.TotalHours);

                // Calculate the daily consumption rate
                if (diff.TotalDays >= 1)
                {
                    this.dailyCR = this.GetConsumptionRate(delta, diff.TotalDays);
                }
                else
                {
                    this.dailyCR = this.hourlyCR * 24;
                }
            }
            else if (records[0] is DirectoryCleanerResultItem) // Directory Cleaner
            {
                DirectoryCleanerResultItem minRes = (DirectoryCleanerResultItem)records[0];
                DirectoryCleanerResultItem maxRes = (DirectoryCleanerResultItem)records[records.Count - 1];

                // Uses the size left after cleaning, so growth between cleanups counts as
                // consumption.
                long delta = (long)(maxRes.SizeAfter - minRes.SizeAfter);
                TimeSpan diff = new TimeSpan( maxRes.StartTime.Ticks - minRes.StartTime.Ticks);

                // Calculate the hourly consumption rate
                this.hourlyCR = this.GetConsumptionRate(delta, diff.TotalHours);

                // Calculate the daily consumption rate
                if (diff.TotalDays >= 1)
                {
                    this.dailyCR = this.GetConsumptionRate(delta, diff.TotalDays);
                }
                else
                {
                    this.dailyCR = this.hourlyCR * 24;
                }
            }
            else if (records[0] is FileConsolidationResultItem) // File Consolidation
            {
                FileConsolidationResultItem minRes = (FileConsolidationResultItem)records[0];
                FileConsolidationResultItem maxRes = (FileConsolidationResultItem)records[records.Count - 1];

                // Growth of the consolidated size from the first to the last record.
                long delta = (long)(maxRes.Size - minRes.Size);
                TimeSpan diff = new TimeSpan(maxRes.StartTime.Ticks - minRes.StartTime.Ticks);

                // Calculate the hourly consumption rate
                this.hourlyCR = this.GetConsumptionRate(delta, diff.TotalHours);

                // Calculate the daily consumption rate
                if (diff.TotalDays >= 1)
                {
                    this.dailyCR = this.GetConsumptionRate(delta, diff.TotalDays);
                }
                else
                {
                    this.dailyCR = this.hourlyCR * 24;
                }
            }
        }

        /// <summary>
        /// Returns the list the rates were computed from, the same instance this object holds.
        /// </summary>
        public List<BaseCollectionMonitorResultItem> Records
        {
            get { return records; }
        }

        public string HourlyCR
        {
            get { return this.GetConsumptionValueString(this.hourlyCR); }
        }

        public string DailyCR
        {
            get { return this.GetConsumptionValueString(this.dailyCR); }
        }

        /// <summary>
        /// Weekly, monthly, quarterly and yearly values all scale the daily rate by a day count.
        /// </summary>
        public string WeeklyCR
        {
            get { return this.GetConsumptionValueString(this.dailyCR * 7); }
        }

        public string MonthlyCR
        {
            get { return this.GetConsumptionValueString(this.dailyCR * 30.42M); } //avg num days in a month
        }

        public string QuarterlyCR
        {
            get { return this.GetConsumptionValueString(this.dailyCR * 91.25M); } //avg num days in a quarter
        }

        public string YearlyCR
        {
            get { return this.GetConsumptionValueString(this.dailyCR * 365); }
        }

        /// <summary>
        /// Divides the last record's free space by the daily rate and rounds up. For example, 1,000
        /// free at 300 per day gives 3 remainder 100, so 4 days. Only disk space records provide
        /// free space; for other types it stays 0, and a positive rate gives "0 days". A rate of
        /// zero or less gives "Infinite", and no records gives "N/A".
        /// </summary>
        public string NumberOfDaysRemaining
        {
            get
            {
                long numDays = 0;

                if (records != null && records.Count > 0)
                {
                    BaseCollectionMonitorResultItem resItem = records[records.Count - 1];
                    ulong freeSpace = 0;

                    if (resItem is DiskSpaceResultItem)
                    {
                        freeSpace = ((DiskSpaceResultItem)resItem).FreeSpace;
                    }

                    if (this.dailyCR > 0)
                    {
                        long remainder;
                        // Convert.ToInt64 rounds the decimal rate, and Math.Max keeps the divisor
                        // at 1 or more, so a rate below 0.5 cannot cause a division by zero.
                        numDays = Math.DivRem((long)freeSpace, Math.Max(1L, Convert.ToInt64(this.dailyCR)), out remainder);

                        // Round up to the next day
                        if (remainder > 0)
                        {
                            numDays++;
                        }
                        return String.Format("{0} days", numDays.ToString("N0"));
                    }
                    else
                    {
                        return "Infinite";
                    }
                }
                return "N/A";
            }
        }

        /// <summary>
        /// Uses the same rounded-up day count as NumberOfDaysRemaining, but also reads free space
        /// from directory size records. It adds the day count to the current local date, caps the
        /// answer at 7,300 days, and returns "Never" when the rate is zero or less.
        /// </summary>
        public string EstimatedFullDate
        {
            get
            {
                long numDays = 0;

                if (records != null && records.Count > 0)
                {
                    BaseCollectionMonitorResultItem resItem = records[records.Count - 1];
                    ulong freeSpace = 0;

                    if (resItem is DiskSpaceResultItem)
                    {
                        freeSpace = ((DiskSpaceResultItem)resItem).FreeSpace;
                    }
                    else if (resItem is DirectorySizeResultItem)
                    {
                        freeSpace = ((DirectorySizeResultItem)resItem).FreeSpace;
                    }

                    if (this.dailyCR > 0)
                    {
                        long remainder;
                        numDays = Math.DivRem((long)freeSpace, Math.Max(1L, Convert.ToInt64(this.dailyCR)), out remainder);

                        // Round up to the next day
                        if (remainder > 0)
                        {
                            numDays++;
                        }

                        if(numDays > 7300) // More than 20 years away isn't useful.
                            return "20+ years";

                        DateTime estDate = DateTime.Now;
                        estDate = estDate.AddDays(numDays);
                        return estDate.ToShortDateString();
                    }
                    else
                    {
                        return "Never";
                    }
                }
                return "N/A";
            }
        }

        /// <summary>
        /// Divides the change by the elapsed amount plus one: 1,200 over 3 hours gives 1,200 / 4 =
        /// 300 per hour. When there is no change it returns zero.
        /// </summary>
        private decimal GetConsumptionRate(long delta, double x)
        {
            // Don't attempt to calculate the consumption rate if there's been no change
            if (delta == 0)
                return 0;

            return ((decimal)delta / ((decimal)x + 1));
        }

        /// <summary>
        /// BinarySize.Format gets the rounded absolute value as a ulong, and a minus sign is added
        /// for negative rates, so a shrinking size shows as a negative rate.
        /// </summary>
        private string GetConsumptionValueString(decimal cr)
        {
            string computed;
            if (cr == 0)
            {
                computed = BinarySize.Format(0);
            }
            else
            {
                computed = BinarySize.Format(Convert.ToUInt64(Math.Abs(cr)));
                if (cr < 0)
                {
                    computed = "-" + computed;
                }
            }

            return computed;
        }

        /// <summary>
        /// Label and value pairs for disk style displays. Each value is recomputed from the stored
        /// rates each time this property is read.
        /// </summary>
        public List<string[]> AttributeValues
        {
            get
            {
                List<string[]> values = new List<string[]>();

                values.Add(new string[] { "# of days until full", NumberOfDaysRemaining });
                values.Add(new string[] { "Estimated full date", EstimatedFullDate });
                values.Add(new string[] { "Hourly", HourlyCR });
                values.Add(new string[] { "Daily", DailyCR });
                values.Add(new string[] { "Weekly", WeeklyCR });
                values.Add(new string[] { "Monthly", MonthlyCR });
                values.Add(new string[] { "Quarterly", QuarterlyCR });
                values.Add(new string[] { "Yearly", YearlyCR });

                return values;
            }
        }

        /// <summary>
        /// Same rates as AttributeValues, without the days-until-full and full-date rows, plus the
        /// date range text from dcCfg.
        /// </summary>
        public List<string[]> DirectoryAttributeValues
        {
            get
            {
                List<string[]> values = new List<string[]>();

                values.Add(new string[] { "Hourly", HourlyCR });
                values.Add(new string[] { "Daily", DailyCR });
                values.Add(new string[] { "Weekly", WeeklyCR });
                values.Add(new string[] { "Monthly", MonthlyCR });
                values.Add(new string[] { "Quarterly", QuarterlyCR });
                values.Add(new string[] { "Yearly", YearlyCR });
                values.Add(new string[] { "Date range", this.dcCfg.ToString() });

                return values;
            }
        }
    }
}
