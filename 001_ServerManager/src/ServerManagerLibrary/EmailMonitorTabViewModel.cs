/*
 * Edits the email round-trip monitor options for one template or for many by combining an SMTP tab
 * with POP3 and IMAP tabs, each wrapping the matching sub-model of every EmailMonitorModel. The
 * first InitializationComplete call builds and initializes the three tabs. Each tab then gets the
 * host named by SmtpHost, Pop3Host or ImapHost selected, when that name resolves to a known host.
 * Setting ClientTypeId writes the protocol to all models and refreshes DisplayPop3 and
 * DisplayImap, which decide which receive tab is shown and validated. Validate writes each tab's
 * selected host name back into the models before checking them.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class EmailMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<EmailMonitorModel>, ITemplateTestPropertiesViewModel
    {
        public override string HelpTopic
        {
            get { return "Template Email Monitor"; }
        }

        /// <summary>
        /// Two choices, IMAP and POP3, each with its enum value cast to uint as the id.
        /// </summary>
        public PolymorphicType<ClientEmailProtocolTypes>[] ClientTypes
        {
            get
            {
                return new PolymorphicType<ClientEmailProtocolTypes>[]
                {
                    new PolymorphicType<ClientEmailProtocolTypes>((uint)ClientEmailProtocolTypes.IMAP, ClientEmailProtocolTypes.IMAP.ToString()),
                    new PolymorphicType<ClientEmailProtocolTypes>((uint)ClientEmailProtocolTypes.POP3, ClientEmailProtocolTypes.POP3.ToString()),
                };
            }
        }
        public SmtpMonitorTabViewModel SmtpVM { get; private set; }
        public Pop3MonitorTabViewModel Pop3VM { get; private set; }
        public ImapMonitorTabViewModel ImapVM { get; private set; }
        public TimeSpanThresholdViewModel WarningThresholdVM { get; private set; }
        public TimeSpanThresholdViewModel CriticalThresholdVM { get; private set; }

        public EmailMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, EmailMonitorModel model)
            : base(Resources.OPTIONS, parentVM, templateModel, model)
        {
        }

        public EmailMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<EmailMonitorModel> models)
            : base(Resources.OPTIONS, parentVM, templateModels, models)
        {
        }

        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();
                var smtpModels = new List<SmtpMonitorModel>();
                foreach (EmailMonitorModel model in Models)
                    smtpModels.Add(model.SmtpMonitorModel);

                var pop3Models = new List<Pop3MonitorModel>();
                foreach (EmailMonitorModel model in Models)
                    pop3Models.Add(model.Pop3MonitorModel);

                var imapModels = new List<ImapMonitorModel>();
                foreach (EmailMonitorModel model in Models)
                    imapModels.Add(model.ImapMonitorModel);

                // Only the SMTP tab gets AutoAssign set to true; the POP3 and IMAP tabs set it to
                // false.
                SmtpVM = new SmtpMonitorTabViewModel(IParentVM, TemplateModels, smtpModels) { AutoAssign = true };
                SmtpVM.InitializationComplete();
                // Runs after the child's InitializationComplete, so the stored host name is
                // applied last.
                SetSmtpHost(SmtpHost);

                Pop3VM = new Pop3MonitorTabViewModel(IParentVM, TemplateModels, pop3Models) { AutoAssign = false };
                Pop3VM.InitializationComplete();
                SetPop3Host(Pop3Host);

                ImapVM = new ImapMonitorTabViewModel(IParentVM, TemplateModels, imapModels) { AutoAssign = false };
                ImapVM.InitializationComplete();
                SetImapHost(ImapHost);

                // Raised once all three tabs exist, so bindings see the complete set.
                NotifyPropertyChanged("SmtpVM");
                NotifyPropertyChanged("Pop3VM");
                NotifyPropertyChanged("ImapVM");
                NotifyPropertyChanged("DisplayPop3");
                NotifyPropertyChanged("DisplayImap");
            }

            // The thresholds are built once each; false marks warning and true marks critical.
            if (WarningThresholdVM == null)
            {
                var models = new List<TimeSpanThresholdModel>();
                foreach (EmailMonitorModel model in Models)
                    models.Add(model.WarningThresholdModel);
                WarningThresholdVM = new TimeSpanThresholdViewModel(models, false);
                NotifyPropertyChanged("WarningThresholdVM");
            }

            if (CriticalThresholdVM == null)
            {
                var models = new List<TimeSpanThresholdModel>();
                foreach (EmailMonitorModel model in Models)
                    models.Add(model.CriticalThresholdModel);
                CriticalThresholdVM = new TimeSpanThresholdViewModel(models, true);
                NotifyPropertyChanged("CriticalThresholdVM");
            }
        }

        void SetSmtpHost(string value)
        {
            if (value == null) return;
            // Looks the host up by name. A null name or an unknown host leaves the child's
            // selection unchanged.
            var m = MainViewModel.Instance.HostVMs.GetObjectModel(value);
            if (m == null) return;
            SmtpVM.SelectHostVM.SelectedId = m.Id;
        }

        void SetPop3Host(string value)
        {
            if (value == null) return;
            var m = MainViewModel.Instance.HostVMs.GetObjectModel(value);
            if (m == null) return;
            Pop3VM.SelectHostVM.SelectedId = m.Id;
        }

        void SetImapHost(string value)
        {
            if (value == null) return;
            var m = MainViewModel.Instance.HostVMs.GetObjectModel(value);
            if (m == null) return;
            ImapVM.SelectHostVM.SelectedId = m.Id;
        }

        /// <summary>
        /// Write-only. A null value is ignored, and the int is cast to ClientEmailProtocolTypes for
        /// every model.
        /// </summary>
        public int? ClientTypeId
        {
            set
            {
                if (value == null) return;
                foreach (EmailMonitorModel model in Models)
                {
                    if (model.ClientType != (ClientEmailProtocolTypes)value)
                        model.ClientType = (ClientEmailProtocolTypes) value;
                }
                // The display flags depend on ClientType, so they are raised again after each
                // write.
                NotifyPropertyChanged("DisplayPop3");
                NotifyPropertyChanged("DisplayImap");
            }
        }

        public bool DisplayPop3 {
            get
            {
                // True if any model uses POP3. Example: one POP3 model and one IMAP model make
                // both DisplayPop3 and DisplayImap true.
                foreach (EmailMonitorModel model in Models)
                {
                    if (model.ClientType == ClientEmailProtocolTypes.POP3) return true;
                }
                return false;
            }
        }

        public bool DisplayImap
        {
            get
            {
                foreach (EmailMonitorModel model in Models)
                {
                    if (model.ClientType == ClientEmailProtocolTypes.IMAP) return true;
                }
                return false;
            }
        }

        public override bool DisplayHost
        {
            get { return false; }
        }

        public override bool Validate()
        {
            foreach (EmailMonitorModel model in Models)
            {
                // Stores the selected host name in the model before its check; with no tab or no
                // selection, null is stored.
                model.SmtpHost = SmtpVM?.SelectHostVM?.SelectedModel?.Name ?? null;
                if (!model.IsSmtpHostValid()) return false;
                model.Pop3Host = Pop3VM?.SelectHostVM?.SelectedModel?.Name ?? null;
                if (!model.IsPop3HostValid()) return false;
                model.ImapHost = ImapVM?.SelectHostVM?.SelectedModel?.Name ?? null;
                if (!model.IsImapHostValid()) return false;

                // The child tabs are checked inside the per-model loop. POP3 and IMAP are checked
                // only when their tab is shown, although their host names were checked above.
                if (!SmtpVM.Validate()) return false;
                if (DisplayPop3 && !Pop3VM.Validate()) return false;
                if (DisplayImap && !ImapVM.Validate()) return false;
            }
            return true;
        }

    }
}
