/*
 * Holds the optional times of the last enable and the last disable.
 */
using System;

namespace ServerManagerLibrary {
    public class DayTimeXState {
        public DateTime? LastEnabledAt { get; set; }
        public DateTime? LastDisabledAt { get; set; }
    }
}
