/*
 * Wraps one SyslogEntry for display in the syslog table. It exposes the model's priority,
 * facility, parsed host and message, and the structured syslog fields, plus display, sort and icon
 * forms of the priority. It also carries an optional Duplicates list whose size drives
 * DuplicateCount and ToString.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    /// <summary>
    /// View model for one syslog row; the model is kept in a field for the property getters.
    /// </summary>
    public class SyslogEntryViewModel : BaseEntryViewModel<SyslogEntry>
    {
        /// <summary>
        /// Null unless the row stands for a group of repeated entries; when set, the list includes
        /// this entry itself.
        /// </summary>
        public List<SyslogEntryViewModel> Duplicates;
        private readonly SyslogEntry model;

        public SyslogEntryViewModel(IBaseLogEntryCollectionDetailViewModel parentVM, SyslogEntry model) : base(parentVM, model)
        {
            this.model = model;
        }

        public EvriVio.Priority Priority
        {
            get
            {
                return model.Priority;
            }
        }

        public string DisplayPriority
        {
            get
            {
                return model.Priority.ToString();
            }
        }

        public EvriVio.Facility Facility
        {
            get
            {
                return model.Facility;
            }
        }

        public string DisplayFacility
        {
            get
            {
                return model.Facility.ToString();
            }
        }

        public int SortedPriority
        {
            get
            {
                // Casting to byte gives a numeric value, so rows can be sorted by priority as a
                // number rather than by its name.
                return (byte)model.Priority;
            }
        }

        public string ImageStyle
        {
            get
            {
                return model.Priority.ImageStyle();
            }
        }

        /// <summary>
        /// A null list counts as 0; a grouped row counts itself too, so a repeated entry reports at
        /// least 2.
        /// </summary>
        public int DuplicateCount
        {
            get
            {
                if (Duplicates == null)
                {
                    return 0;
                }
                return Duplicates.Count;
            }
        }

        public override string Host
        {
            get
            {
                // Uses the host parsed from the message instead of any raw value.
                return model.ParsedHost;
            }
        }

        public override string PreviewMessage
        {
            get
            {
                return GetPreviewMessage(model.ParsedMessage);
            }
        }

        public override string Message
        {
            get
            {
                return model.ParsedMessage;
            }
        }

        public string Application
        {
            get
            {
                return model.Application;
            }
        }

        public string ProcessId
        {
            get
            {
                return model.ProcessId;
            }
        }

        public string MessageId
        {
            get
            {
                return model.MessageId;
            }
        }

        public string Data
        {
            get
            {
                return model.Data;
            }
        }

        public override string ToString()
        {
            // The count is prefixed only for real groups, so a group of one prints like a plain
            // entry. For example, a row with three duplicates prints "3, " and then the model
            // text.
            if (DuplicateCount > 1)
            {
                return $"{DuplicateCount}, " + Model.ToString();
            }
            return Model.ToString();
        }
    }
}
