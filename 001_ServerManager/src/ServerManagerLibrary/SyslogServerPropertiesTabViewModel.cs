using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    /// <summary>
    /// View model for the syslog listener options tab. Each bound property reads and writes the
    /// shared Model directly, so replacing Model through SetModel changes every property at once.
    /// </summary>
    public class SyslogServerPropertiesTabViewModel : TabItemViewModel, IHelpTopic, ISelectTemplateViewModel, System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        /// The help topic for this view.
        /// </summary>
        public string HelpTopic => "Options Syslog";

        #region Public Properties

        /// <summary>
        /// The SelectTemplateViewModel for the consolidation templates.
        /// </summary>
        public SelectTemplateViewModel SelectTemplateVM { get; set; }

        /// <summary>
        /// Populates and returns an AsyncCommand for clearing the cache.
        /// </summary>
        public ICommand ClearCacheCommand => new AsyncCommand(ClearCache);

        /// <summary>
        /// Gets an array of host identification methods for the main UI Combobox.
        /// </summary>
        public PolymorphicType<HostIdMethodTypes>[] IdMethodsTypes => new[]
        {
            new PolymorphicType<HostIdMethodTypes>(HostIdMethodTypes.DNS, Resources.HOST_ID_METHOD_DNS),
            new PolymorphicType<HostIdMethodTypes>(HostIdMethodTypes.DNSFQDN, Resources.HOST_ID_METHOD_DNSFQDN),
            new PolymorphicType<HostIdMethodTypes>(HostIdMethodTypes.IP, Resources.HOST_ID_METHOD_IP)
        };

        #endregion Public Properties

        /// <summary>
        /// The Syslog server options model for this view model.
        /// </summary>
        public SyslogServerModel Model = new SyslogServerModel();
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public SyslogServerPropertiesTabViewModel() : base(Resources.OPTIONS)
        {
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Disposes of this object. 
        /// </summary>
        public override void Dispose()
        {
            // The selector is disposed before the base class so that it releases its hold on this
            // view model first.
            SelectTemplateVM?.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Set things that depends on other things being fully loaded.
        /// </summary>
        public override void InitializationComplete()
        {
            base.InitializationComplete();

            // Recreate the SelectTemplateVM.
            InitializeSelectTemplateVM();
        }

        /// <summary>
        /// Instantiates the report template selector control.
        /// </summary>
        private void InitializeSelectTemplateVM()
        {
            // InitializationComplete can run more than once (SetModel calls it again), so the
            // previous selector is disposed before it is replaced.
            SelectTemplateVM?.Dispose();
            SelectTemplateVM = new SelectTemplateViewModel(this, TemplateTypes.LogConsolidation, TemplateSubTypes.SyslogConsolidation);
            NotifyPropertyChanged(nameof(SelectTemplateVM));
        }

        /// <summary>
        /// Sets the Syslog server options model.
        /// </summary>
        /// <param name="model"></param>
        public void SetModel(SyslogServerModel model)
        {
            // The model is replaced by reference, so edits made through this view model change the
            // caller's object.
            Model = model;

            // Some settings depend on others being populated. Call initialization again.
            InitializationComplete();
            // Every bound property is raised again, because all of their getters now read from the
            // new model.
            NotifyPropertiesChanged();
        }

        /// <summary>
        /// Calls MainViewModel.ClearSyslogServerCache() on the client view model reference
        /// </summary>
        /// <returns></returns>
        private async Task ClearCache()
        {
            await MainViewModel.Instance.ClearSyslogServerCache();
        }

        #endregion Public Methods

        /// <summary>
        /// The setting determining whether to apply our settings to all registered hosts.
        /// </summary>
        public bool SaveAll
        {
            get => Model.SaveAll;
            set
            {
                if (Model.SaveAll != value)
                {
                    Model.SaveAll = value;
                    NotifyPropertyChanged(nameof(SaveAll));
                    // SelectTemplateVM is raised again so that its validation in the indexer
                    // re-runs, because the template becomes required only while SaveAll is true.
                    NotifyPropertyChanged(nameof(SelectTemplateVM));
                }
            }
        }

        /// <summary>
        /// The configured consolidation report template ID, if any; otherwise null.
        /// </summary>
        public uint? TemplateId
        {
            get
            {
                // Only the first assigned template that is a syslog log consolidation template
                // counts. Ids that TemplateVMs cannot resolve are skipped.
                foreach (var id in Model.HostAssignmentsModel.TemplatesModel.Ids)
                {
                    var templateModel = MainViewModel.Instance.TemplateVMs.GetObjectModel(id);

                    if (!(templateModel is null)
                        && templateModel.TypeModel is LogConsolidationModel logConsolidationModel
                        && logConsolidationModel.TypeModel is SyslogConsolidationModel)
                    {
                        return templateModel.Id;
                    }
                }

                return null;
            }

            set
            {
                // A null value is ignored rather than clearing the assignment, so this setter can
                // never remove the current template.
                if (!value.HasValue)
                {
                    return;
                }

                // The existing syslog consolidation template is removed first, which keeps at most
                // one of them in the assignment list.
                var templateId = TemplateId;

                if (templateId.HasValue)
                {
                    Model.HostAssignmentsModel.TemplatesModel.RemoveId(templateId.Value);
                }

                // Verification and publishing of error message are handled by ValidateSaveAll().
                Model.HostAssignmentsModel.TemplatesModel.AddId(value.Value);

                OnPropertyChanged(nameof(TemplateId));
                // SelectTemplateVM is raised again so that the SaveAll validation message is
                // re-checked against the new id.
                NotifyPropertyChanged(nameof(SelectTemplateVM));
            }
        }

        public bool UdpEnabled
        {
            get => Model.UdpEnabled;
            set
            {
                if (Model.UdpEnabled != value)
                {
                    Model.UdpEnabled = value;
                    OnPropertyChanged(nameof(UdpEnabled));
                }
            }
        }

        public string UdpBindAddress
        {
            get => Model.UdpBindAddress;
            set
            {
                if (Model.UdpBindAddress != value)
                {
                    Model.UdpBindAddress = value;
                    OnPropertyChanged(nameof(UdpBindAddress));
                }
            }
        }

        public ushort UdpPort
        {
            get => Model.UdpPort;
            set
            {
                if (Model.UdpPort != value)
                {
                    Model.UdpPort = value;
                    OnPropertyChanged(nameof(UdpPort));
                }
            }
        }

        public int QueueSize
        {
            get => Model.QueueSize;
            set
            {
                if (Model.QueueSize != value)
                {
                    Model.QueueSize = value;
                    OnPropertyChanged(nameof(QueueSize));
                }
            }
        }

        public int BatchSize
        {
            get => Model.BatchSize;
            set
            {
                if (Model.BatchSize != value)
                {
                    Model.BatchSize = value;
                    OnPropertyChanged(nameof(BatchSize));
                }
            }
        }
        /// <summary>
        /// Whether the TCP syslog listener is enabled.
        /// </summary>
        public bool TcpEnabled
        {
            get => Model.TcpEnabled;
            set
            {
                if (Model.TcpEnabled != value)
                {
                    Model.TcpEnabled = value;
                    OnPropertyChanged(nameof(TcpEnabled));
                }
            }
        }
        /// <summary>
        /// The IP Address to bind the TCP sockets to.
        /// </summary>
        public string TcpBindAddress
        {
            get => Model.TcpBindAddress;
            set
            {
                if (Model.TcpBindAddress != value)
                {
                    Model.TcpBindAddress = value;
                    OnPropertyChanged(nameof(TcpBindAddress));
                }
            }
        }
        /// <summary>
        /// The port to open for the syslog server.
        /// </summary>
        public ushort TcpPort
        {
            get => Model.TcpPort;
            set
            {
                if (Model.TcpPort != value)
                {
                    Model.TcpPort = value;
                    OnPropertyChanged(nameof(TcpPort));
                }
            }
        }
        /// <summary>
        /// The maximum idle time before the TCP socket closed. Set to 0 to disable.
        /// </summary>
        public ushort TcpIdleTimeout
        {
            // A value of 0 disables the idle timeout, per the model's option.
            get =>Model.TcpIdleTimeout;
            set
            {
                if (Model.TcpIdleTimeout != value)
                {
                    Model.TcpIdleTimeout = value;
                    OnPropertyChanged(nameof(TcpIdleTimeout));
                }
            }
        }
        /// <summary>
        /// Whether the client must request encryption.
        /// </summary>
        public bool Encrypt
        {
            get => Model.Encrypt;

            set
            {
                if (Model.Encrypt != value)
                {
                    Model.Encrypt = value;
                    OnPropertyChanged(nameof(Encrypt));
                }
            }
        }
        /// <summary>
        /// The server certificate public key file path.
        /// </summary>
        public string Certificate
        {
            get => Model.Certificate;
            set
            {
                if (Model.Certificate != value)
                {
                    Model.Certificate = value;
                    OnPropertyChanged(nameof(Certificate));
                }
            }
        }
        /// <summary>
        /// If enabled during initiation, kick the previous owner of the session out.
        /// </summary>
        public bool CloseDuplicateSessions
        {
            get => Model.CloseDuplicateSessions;
            set
            {
                if (Model.CloseDuplicateSessions != value)
                {
                    Model.CloseDuplicateSessions = value;
                    OnPropertyChanged(nameof(CloseDuplicateSessions));
                }
            }
        }

        /// <summary>
        /// The TCP messages delimiter used to split the incoming syslog messages.
        /// </summary>
        public bool TCPDelimiterCrlf
        {
            // Delimiters form a flags set, so any combination of CRLF, CR, LF and Null may be
            // active together.
            get => Model.TcpMessageDelimiter.HasFlag(TcpSyslogMessageDelimiters.CRLF);
            set
            {
                if (value)
                {
                    Model.TcpMessageDelimiter |= TcpSyslogMessageDelimiters.CRLF;
                }
                else
                {
                    // XOR toggles the flag instead of clearing it. This is correct only when the
                    // flag is already set, which holds when the checkbox shows it checked. A false
                    // written while the flag is clear would set it.
                    Model.TcpMessageDelimiter ^= TcpSyslogMessageDelimiters.CRLF;
                }
                OnPropertyChanged(nameof(TCPDelimiterCrlf));
            }
        }
        /// <summary>
        /// The TCP messages delimiter used to split the incoming syslog messages.
        /// </summary>
        public bool TCPDelimiterCr
        {
            get => Model.TcpMessageDelimiter.HasFlag(TcpSyslogMessageDelimiters.CR);
            set
            {
                if (value)
                {
                    Model.TcpMessageDelimiter |= TcpSyslogMessageDelimiters.CR;
                }
                else
                {
                     // XOR toggles the flag here too; it clears it only when it was set.
                     Model.TcpMessageDelimiter ^= TcpSyslogMessageDelimiters.CR;
                }
                OnPropertyChanged(nameof(TCPDelimiterCr));
            }
        }
        /// <summary>
        /// The TCP messages delimiter used to split the incoming syslog messages.
        /// </summary>
        public bool TCPDelimiterLf
        {
            get => Model.TcpMessageDelimiter.HasFlag(TcpSyslogMessageDelimiters.LF);
            set
            {
                if (value)
                {
                    Model.TcpMessageDelimiter |= TcpSyslogMessageDelimiters.LF;
                }
                else
                {
                     // XOR toggles the flag here too; it clears it only when it was set.
                     Model.TcpMessageDelimiter ^= TcpSyslogMessageDelimiters.LF;
                }
                OnPropertyChanged(nameof(TCPDelimiterLf));
            }
        }
        /// <summary>
        /// The TCP messages delimiter used to split the incoming syslog messages.
        /// </summary>
        public bool TCPDelimiterNull
        {            

            get => Model.TcpMessageDelimiter.HasFlag(TcpSyslogMessageDelimiters.Null);
            set
            {
                if (value)
                {
                    Model.TcpMessageDelimiter |= TcpSyslogMessageDelimiters.Null;
                }
                else
                {
                     // XOR toggles the flag here too; it clears it only when it was set.
                     Model.TcpMessageDelimiter ^= TcpSyslogMessageDelimiters.Null;
                }
                OnPropertyChanged(nameof(TCPDelimiterNull));
            }
        }

        /// <summary>
        /// Whether to handle RFC 5424 syslog messages.
        /// </summary>
        public bool Rfc5424Enabled
        {
            get => Model.Rfc5424Enabled;
            set
            {
                if (Model.Rfc5424Enabled != value)
                {
                    Model.Rfc5424Enabled = value;
                    OnPropertyChanged(nameof(Rfc5424Enabled));
                }
            }
        }
        /// <summary>
        /// Whether to handle RFC 3164 (BSD) syslog messages.
        /// </summary>
        public bool Rfc3164Enabled
        {
            get => Model.Rfc3164Enabled;
            set
            {
                if (Model.Rfc3164Enabled != value)
                {
                    Model.Rfc3164Enabled = value;
                    OnPropertyChanged(nameof(Rfc3164Enabled));
                }
            }
        }
        /// <summary>
        /// Whether to log detailed messages
        /// </summary>
        public bool Verbose
        {
            get => Model.Verbose;
            set
            {
                if (Model.Verbose != value)
                {
                    Model.Verbose = value;
                    OnPropertyChanged(nameof(Verbose));
                }
            }
        }

        /// <summary>
        /// Gets or sets the Machine ID generation method.
        /// </summary>
        public int IdMethodTypeId
        {
            get
            {
                if (Model == null)
                {
                    // Fallback used while no model is set.
                    return 3;
                }

                // The enum is narrowed through byte so that the combobox value matches the numeric
                // enum value.
                return (byte)Model.IdMethodType;
            }
            set
            {
                // The value is truncated to a byte before the cast, so inputs above 255 wrap
                // around, for example 259 becomes 3.
                Model.IdMethodType = (HostIdMethodTypes)(byte)value;
                OnPropertyChanged(nameof(IdMethodTypeId));
            }
        }

        /// <summary>
        /// Flag indicating whether the data in Model has been modified.
        /// </summary>
        public override bool IsDirty
        {
            get => Model.IsDirty;
            set => Model.IsDirty = value;
        }
        
        #region Private Methods

        /// <summary>
        /// Helper method to notify client the view that all object attributes have changed.
        /// </summary>
        private void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(SaveAll));
            NotifyPropertyChanged(nameof(SelectTemplateVM));
            NotifyPropertyChanged(nameof(UdpEnabled));
            NotifyPropertyChanged(nameof(UdpBindAddress));
            NotifyPropertyChanged(nameof(UdpPort));
            NotifyPropertyChanged(nameof(QueueSize));
            NotifyPropertyChanged(nameof(BatchSize));
            NotifyPropertyChanged(nameof(IdMethodTypeId));
            NotifyPropertyChanged(nameof(TcpEnabled));
            NotifyPropertyChanged(nameof(TcpBindAddress));
            NotifyPropertyChanged(nameof(TcpPort));
            NotifyPropertyChanged(nameof(TcpIdleTimeout));
            NotifyPropertyChanged(nameof(CloseDuplicateSessions));
            NotifyPropertyChanged(nameof(TCPDelimiterCrlf));
            NotifyPropertyChanged(nameof(TCPDelimiterCr));
            NotifyPropertyChanged(nameof(TCPDelimiterLf));
            NotifyPropertyChanged(nameof(TCPDelimiterNull));
            NotifyPropertyChanged(nameof(Rfc5424Enabled));
            NotifyPropertyChanged(nameof(Rfc3164Enabled));
            NotifyPropertyChanged(nameof(Verbose));
            NotifyPropertyChanged(nameof(Encrypt));
            NotifyPropertyChanged(nameof(Certificate));
        }

        /// <summary>
        /// Validates attributes other than the primitive types in SyslogServerModel, for example, to ensure
        /// that correct data is provided when SaveAll is configured.
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public new string this[string columnName]
        {
            get
            {
                // SelectTemplateVM has no counterpart in the model, so its error comes from the
                // SaveAll rule. All other columns defer to the model's own validation.
                if (columnName == nameof(SelectTemplateVM) && !IsSaveAllValid())
                {
                    return ValidateSaveAll();
                }

                return Model[columnName];
            }
        }

        /// <summary>
        /// Return a list of validation error strings, identified by the given property name.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public override System.Collections.IEnumerable GetErrors(string propertyName)
        {
            // The list always holds exactly one entry, and that entry is null when the column has
            // no error.
            return new System.Collections.Generic.List<string> { this[propertyName] };
        }

        /// <summary>
        /// Validates model for error conditions.
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            // The checks run in order and stop at the first failure. None of them publishes a
            // message; messages come from the indexer.
            if (!Model.IsUdpBindAddressValid())
            {
                return false;
            }

            if (!Model.IsTcpBindAddressValid())
            {
                return false;
            }            
            if (!Model.IsCertificateValid())
            {
                return false;
            }
            if (!IsSaveAllValid())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the error message if the configuration is invalid for SaveAll == true; otherwise null.
        /// </summary>
        /// <returns></returns>
        private string ValidateSaveAll()
        {
            if (!IsSaveAllValid())
            {
                return Resources.VALIDATION_ERROR_CONSOLIDATION_TEMPLATE;
            }

            return null;
        }

        /// <summary>
        /// Validates the selected report template, which is only required if SaveAll is enabled.
        /// </summary>
        /// <returns></returns>
        public bool IsSaveAllValid()
        {
            if (SaveAll)
            {
                var templateId = TemplateId;
                // A template id of 0 is treated as no template. Comparing null with > 0 already
                // yields false, so the null check is redundant.
                return templateId > 0 && templateId != null;
            }

            return true;
        }
        
        #endregion Private Methods
    }
}
