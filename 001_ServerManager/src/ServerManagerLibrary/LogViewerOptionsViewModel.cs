/*
 * Viewer options for logs with severity levels: the Info, Warning and Critical switches start on
 * and raise a property change only when their value actually changes. The constructor turns on day
 * paging and creates the filter selector for the given log type. BaseMonitorTableDocViewModel
 * copies these switches once, when it is built.
 */
using System;
using System.Windows;
using System.Xml.Serialization;
using XPlatformUILib;
using Newtonsoft.Json;
using SelleTia.Histograph.UI.VML;
using SelleTia.Histograph.UI.VD;
using SelleTia.Histograph.ElementLib;

namespace ServerManagerLibrary
{
    public class LogViewerOptionsViewModel : BaseLogViewerOptionsViewModel
    {
        /// <summary>
        /// Backing fields for Info, Warning and Critical; all three start true, so every severity
        /// is shown by default.
        /// </summary>
        private bool information = true;
        private bool warning = true;
        private bool critical = true;


        public LogViewerOptionsViewModel(LogTypes logType)
        {
            IsDaysPerPage = true;

            // The filter selector gets this options object as its owner, together with the log
            // type passed in.
            SelectFilterVM = new SelectFilterViewModel(this, logType);
        }

        public Boolean Info
        {
            get
            {
                return information;
            }
            set
            {
                if (information != value)
                {
                    information = value;
                    OnPropertyChanged(nameof(Info));
                }
            }
        }

        public Boolean Warning
        {
            get
            {
                return warning;
            }
            set
            {
                if (warning != value)
                {
                    warning = value;
                    OnPropertyChanged(nameof(Warning));
                }
            }
        }


        public Boolean Critical
        {
            get
            {
                return critical;
            }
            set
            {
                if (critical != value)
                {
                    critical = value;
                    OnPropertyChanged(nameof(Critical));
                }
            }
        }
    }
}
