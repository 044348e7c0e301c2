/*
 * Edits the ping options of one or more ping monitor models together. On first initialization it
 * selects the first available host as the default. BufferLength and Timeout are set-only
 * properties: a non-null value is written to every model whose current value differs, and a change
 * is then raised.
 */
using EvriVio;
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class PingMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<PingMonitorModel>, ITemplateTestPropertiesViewModel
    {
        #region Properties

        public override string HelpTopic
        {
            get { return ("Template Ping Monitor"); }
        }

        #endregion

        #region Constructors

        public PingMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, PingMonitorModel model) :
            base(Resources.OPTIONS, parentVM, templateModel, model)
        {
            UseSelectedHost = true;
        }

        public PingMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<PingMonitorModel> models)
            : base(Resources.OPTIONS, parentVM, templateModels, models)
        {
            UseSelectedHost = true;
        }

        #endregion

        public override bool DisplayHost
        {
            get
            {
                return (false);
            }
        }

        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();

                // Configure HostId
                // Configure a default Host

                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0)
                {
                    SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id;
                }
            }
        }

        /// <summary>
        /// Set-only; null is ignored. Models that already hold the value are skipped, but the
        /// change notification is raised either way.
        /// </summary>
        public int? BufferLength
        {
            set
            {
                if (!value.HasValue)
                    return;

                foreach (PingMonitorModel model in Models)
                {
                    if (model.BufferLength != value)
                    {
                        model.BufferLength = value.Value;
                    }
                }

                OnPropertyChanged("BufferLength");
            }
        }

        /// <summary>
        /// Set-only, with the same rules as BufferLength: null is ignored and only differing models
        /// are assigned.
        /// </summary>
        public int? Timeout
        {
            set
            {
                if (!value.HasValue)
                    return;

                foreach (PingMonitorModel model in Models)
                {
                    if (model.Timeout != value)
                    {
                        model.Timeout = value.Value;
                    }
                }

                OnPropertyChanged("Timeout");
            }
        }
    }
}
