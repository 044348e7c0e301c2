/*
 * Lets one editor change the execution-enabled settings of many items at once.
 * BatchAllEnabledPropertiesViewModel wraps a list of view models, and each nullable property it
 * exposes pushes an assigned value into every wrapped item's ExecutionEnabledVM. Its dirty state
 * is read back from the wrapped items rather than kept here. The
 * Batch*ExecutionEnabledDocViewModel classes each build a new model from every selected source
 * model, wrap it in a fresh view model, add it to VMs, and only then set SelectedLabel and call
 * Initialize.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using XPlatformShared.Data;


namespace ServerManagerLibrary
{
    /// <summary>
    /// Fan-out editor: the readable members are IsDirty, Label, Name and the unit list, while each
    /// nullable settings property below has only a setter that copies a non-null value into every
    /// wrapped item.
    /// </summary>
    public class BatchAllEnabledPropertiesViewModel
        : BaseViewModel,
        IExecutableViewModel,
        IExecutionEnabledViewModel,
        INotifyPropertyChanged
    {
        /// <summary>
        /// Delegates to the shared list on ExecutionEnabledViewModel, so the batch editor offers
        /// the same units as a single item does.
        /// </summary>
        public PolymorphicType<ClearFrequencyUnits>[] AvailableAutoReEnableUnits
        {
            get => ExecutionEnabledViewModel.AvailableAutoReEnableUnits;
        }

        public IExecutionEnabledViewModel ExecutionEnabledVM
        {
            get;
            protected set;
        }

        /// <summary>
        /// The constructor replaces this empty list with the caller's list itself, so items later
        /// added to or removed from that list are also reached by the setters.
        /// </summary>
        private List<IExecutableViewModel> vms { get; set; } = new List<IExecutableViewModel>();

        public BatchAllEnabledPropertiesViewModel(List<IExecutableViewModel> vms)
        {
            this.vms = vms;
            // Pointing ExecutionEnabledVM at this object means code that edits through
            // ExecutionEnabledVM reaches the fan-out setters below instead of one item's settings.
            ExecutionEnabledVM = this;
        }

        public string Label => Resources.PARENTHESIS_ALL;

        public override string ToString()
        {
            return Resources.PARENTHESIS_ALL;
        }

        public Task Save(bool validate = true)
        {
            throw new System.NotImplementedException();
        }

        public Task Delete(BaseViewModel baseVM)
        {
            throw new System.NotImplementedException();
        }

        public override bool IsDirty
        {
            get
            {
                // True as soon as any wrapped item reports dirty; an empty list yields false.
                foreach (var currentVM in vms)
                {
                    if (currentVM.IsDirty)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public string Name
        {
            get
            {
                return Resources.PARENTHESIS_ALL;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// Represents the ExecutionEnabled.Enabled property.
        /// Implements a rather consistent state change responder.
        /// </summary>
        public bool? Enabled
        {
            set
            {
                // A null value is ignored and raises no notification, leaving every item's own
                // value in place.
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var currentVM in vms)
                {
                    currentVM.ExecutionEnabledVM.Enabled = value.Value;
                }

                // Enabled and Disabled are two views of one flag, so both change notifications are
                // raised.
                OnPropertyChanged("Enabled");
                this.NotifyPropertyChanged("Disabled");
            }
        }
        /// <summary>
        /// Represents the ExecutionEnabled.Disabled property.
        /// Implements a rather consistent state change responder.
        /// </summary>

        public bool? Disabled
        {
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var currentVM in vms)
                {
                    // The items have no separate Disabled flag: the inverse is written into
                    // Enabled, e.g. Disabled = true sets every item's Enabled to false.
                    currentVM.ExecutionEnabledVM.Enabled = !value.Value;
                }

                OnPropertyChanged("Disabled");
                this.NotifyPropertyChanged("Enabled");
            }
        }
        /// <summary>
        /// Represents the ExecutionEnabled.AutoReEnable property.
        /// Implements a rather consistent state change responder.
        /// </summary>
        public bool? AutoReEnable
        {
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var currentVM in vms)
                {
                    currentVM.ExecutionEnabledVM.AutoReEnable = value.Value;
                }

                OnPropertyChanged("AutoReEnable");
            }
        }

        /// <summary>
        /// As with the other setters, the value is written to every item unchanged and no copy is
        /// kept here, so there is no getter to read it back.
        /// </summary>
        public ushort? AutoReEnableValue
        {
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var currentVM in vms)
                {
                    currentVM.ExecutionEnabledVM.AutoReEnableValue = value.Value;
                }

                OnPropertyChanged("AutoReEnableValue");
            }
        }

        public int? AutoReEnableUnitId
        {
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var currentVM in vms)
                {
                    currentVM.ExecutionEnabledVM.AutoReEnableUnitId = value.Value;
                }

                OnPropertyChanged("AutoReEnableUnitId");
            }
        }

        public bool? Restart
        {
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var currentVM in vms)
                {
                    currentVM.ExecutionEnabledVM.Restart = value.Value;
                }

                OnPropertyChanged("Restart");
            }
        }
    }


    /// <summary>
    /// Represents a class that:
    /// Implements all kinds of methods
    /// required when viewing multiple
    /// ExecutionEnabledModel's and
    /// HostModel's.
    /// </summary>
    public class BatchHostExecutionEnabledDocViewModel
        : BatchEnabledPropertiesDocViewModel
    {
        public override string ImageLargeStyle => "HostsDocumentStyle";

        /// <summary>
        /// Each host is edited through a new HostViewModel over a new HostModel built from the
        /// source model, so edits go to those new instances rather than to the passed-in view
        /// models' models.
        /// </summary>
        public BatchHostExecutionEnabledDocViewModel(IEnumerable<HostViewModel> hostVMs)
        {
            foreach (var currentVM in hostVMs)
            {
                // foreach collection model referenced in the model being copied, clone it
                var model = new HostModel(currentVM.Model);

                // user must explicitly select Enabled/Auto-re-enable
                if (hostVMs.Count() == 1)
                {
                    // Only when exactly one item is passed are these two flags cleared; with two
                    // or more, each new model keeps the values it was built with. Count()
                    // enumerates hostVMs again on every pass, so the sequence must yield the same
                    // items each time it is read.
                    model.Enabled = false;
                    model.ExecutionEnabledModel.AutoReEnable = false;
                }

                var hostVM = new HostViewModel(null, model, false);
                VMs.Add(hostVM);
            }

            SelectedLabel = Resources.SELECTED_HOSTS;
            // Initialize runs only after VMs holds every item and SelectedLabel is set.
            Initialize();
        }
    }


    /// <summary>
    /// Represents a class that:
    /// Implements all kinds of methods
    /// required when viewing multiple
    /// ExecutionEnabledModel's and
    /// TemplateModel's.
    /// </summary>
    public class BatchTemplateExecutionEnabledDocViewModel
        : BatchEnabledPropertiesDocViewModel
    {
        public override string ImageLargeStyle => "TemplateDocumentStyle";

        public BatchTemplateExecutionEnabledDocViewModel(IEnumerable<TemplateViewModel> templateVMs)
        {
            foreach (var currentVM in templateVMs)
            {
                var model = new TemplateModel(currentVM.Model);

                // user must explicitly select Enabled/Auto-re-enable
                if (templateVMs.Count() == 1)
                {
                    model.Enabled = false;
                    model.ExecutionEnabledModel.AutoReEnable = false;
                }

                var templateVM = new TemplateViewModel(null, model, false);
                // Unlike the host case, each template view model gets InitializationComplete
                // before it is added to VMs.
                templateVM.InitializationComplete();
                VMs.Add(templateVM);
            }

            SelectedLabel = Resources.TEMPLATES;
            Initialize();
        }
    }


    /// <summary>
    /// Represents a class that:
    /// Implements all kinds of methods
    /// required when viewing multiple
    /// ExecutionEnabledModel's and
    /// ReportModel's.
    /// </summary>
    public class BatchReportExecutionEnabledDocViewModel
        : BatchEnabledPropertiesDocViewModel
    {
        public override string ImageLargeStyle => "ReportDocumentStyle";

        public BatchReportExecutionEnabledDocViewModel(IEnumerable<ReportViewModel> reportVMs)
        {
            foreach (var currentVM in reportVMs)
            {
                var model = new ReportModel(currentVM.Model);

                // user must explicitly select Enabled/Auto-re-enable
                if (reportVMs.Count() == 1)
                {
                    // Same single-item rule as for hosts and templates: with one report, its new
                    // model starts disabled and without auto re-enable.
                    model.Enabled = false;
                    model.ExecutionEnabledModel.AutoReEnable = false;
                }

                var reportVM = new ReportViewModel(null, model, false);
                reportVM.InitializationComplete();
                VMs.Add(reportVM);
            }

            SelectedLabel = Resources.REPORTS;
            // As in the other batch classes, Initialize follows the filled VMs list and the label.
            Initialize();
        }
    }

    /// <summary>
    /// Represents a class that:
    /// Implements all kinds of methods
    /// required when viewing multiple
    /// ExecutionEnabledModel's and
    /// AutoConfigModel's.
    /// </summary>
    public class BatchAutoConfigExecutionEnabledDocViewModel
        : BatchEnabledPropertiesDocViewModel
    {
        public override string ImageLargeStyle => "AutoConfigDocumentStyle";

        public BatchAutoConfigExecutionEnabledDocViewModel(IEnumerable<AutoConfigViewModel> autoConfigVMs)
        {
            foreach (var currentVM in autoConfigVMs)
            {
                var model = new AutoConfigModel(currentVM.Model);

                // user must explicitly select Enabled/Auto-re-enable
                if (autoConfigVMs.Count() == 1)
                {
                    model.Enabled = false;
                    model.ExecutionEnabledModel.AutoReEnable = false;
                }

                var autoConfigVM = new AutoConfigViewModel(null, model, true);
                // Each auto-config view model is completed before it joins VMs, as for templates
                // and reports.
                autoConfigVM.InitializationComplete();
                VMs.Add(autoConfigVM);
            }

            SelectedLabel = Resources.AUTO_CONFIG_EX;
            Initialize();
        }
    }
}
