/*
 * Offers half-hour times of day as strings and writes the chosen time into one or more TimeOfDay
 * models at once. Value reads back the first model's time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ServerManagerLibrary
{
    public class SelectTimeOfDayViewModel : BaseViewModel
    {
        public List<TimeOfDay> Models { get; private set; }
        public SelectTimeOfDayViewModel(TimeOfDay model)
        {
            Models = new List<TimeOfDay>();
            Models.Add(model);
        }
        public SelectTimeOfDayViewModel(List<TimeOfDay> models)
        {
            // The caller's list itself is kept, so later changes to it are seen here.
            Models = models;
        }
        public ObservableCollection<string> AvailableItems
        {
            get
            {
                DateTime now = DateTime.Now;
                DateTime dt = new DateTime(now.Year, now.Month, now.Day);
                int day = dt.DayOfYear;
                List<string> stringList = new List<string>();
                // Starting at midnight and adding 30 minutes until the day changes yields 48
                // entries, from 00:00 to 23:30, in the current culture's short time format.
                while (dt.DayOfYear == day)
                {
                    stringList.Add(dt.ToShortTimeString());
                    dt = dt.AddMinutes(30.0);
                }
                return new ObservableCollection<string>(stringList);
            }
        }
        public string Item
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                DateTime dt;
                // A time-only string parses to that time on the current date. Text that does not
                // parse leaves the models unchanged and raises no notice.
                if (DateTime.TryParse(value, out dt))
                {
                    foreach (TimeOfDay tod in Models)
                    {
                        tod.dt = dt;
                    }
                    OnPropertyChanged("Item");
                }
            }
        }
        public DateTime? Value
        {
            get
            {
                foreach (TimeOfDay tod in Models)
                {
                    return tod.dt;
                }
                return null;
            }
        }
        public DateTime GetDateTimeFromValue(DateTime dest)
        {
            DateTime val;
            if (Value.HasValue)
            {
                val = Value.Value;
                // Only hour and minute are taken, with seconds set to 0. A Value of 14:30 applied
                // to any day gives that day at 14:30:00.
                return new DateTime(dest.Year, dest.Month, dest.Day, val.Hour, val.Minute, 0);
            }
            return dest;
        }
    }
}
