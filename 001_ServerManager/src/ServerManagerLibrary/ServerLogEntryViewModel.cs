/*
 * Holds one server log message with its level, creation time and a sequential id for display and
 * sorting.
 */
using System;
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class ServerLogEntryViewModel : BaseLevelRowViewMModel
    {
        /// <summary>
        /// Shared by all instances; the pre-increment in the constructor makes the first id 1 and
        /// each later one one higher.
        /// </summary>
        static uint globalId;
        uint id;

        public DateTime DateTime { get; private set; }

        public override Level Level { get; }

        public ServerLogEntryViewModel(Level level, string message)
        {
            // Captured once at construction, in local time.
            DateTime = DateTime.Now;
            Level = level;
            ImageStyle = LevelExtensions.ImageStyle(Level);
            Message = message;
            id = ++globalId;
        }

        public override uint Id => id;

        public string Message { get; private set; }

        // Properties for display
        public string DisplayLevel => Level.ToString();

        public string DisplayTime => DateTime.ToDisplayString();

        public DateTime Time => DateTime;

        public int SortedLevel => (int)Level;

        public override string ToString() =>
            DisplayLevel + ", " + DisplayTime + ", " + Message;
    }
}
