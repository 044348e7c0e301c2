/*
 * Options tab for one or several SSL certificate monitor models. Write-only setters push Days,
 * Port, protocol and chain-validation choices into every model. InitializationComplete runs once
 * and preselects the first listed host. ProtocolTypes supplies the protocol choices, whose ids are
 * the integer values of SslProtocols, so ProtocolTypeId can cast a chosen id straight back.
 */
#region Using Directives

using PortableXPlatform;
using System.Collections.Generic;
using System.Security.Authentication;

#endregion

namespace ServerManagerLibrary
{
    public class SSLCertificateMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<SSLCertificateMonitorModel>, ITemplateTestPropertiesViewModel
    {
        public override string HelpTopic
        {
            get { return "Template SSL Certificate Monitor"; }
        }

        #region Constructors

        public SSLCertificateMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, SSLCertificateMonitorModel model)
            : base(Resources.OPTIONS, parentVM, templateModel, model)
        {
            UseSelectedHost = true;
        }

        public SSLCertificateMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<SSLCertificateMonitorModel> models)
            : base(Resources.OPTIONS, parentVM, templateModels, models)
        {
            UseSelectedHost = true;
        }

        #endregion

        #region Overrides

        public override void InitializationComplete()
        {
            // Guarded so base setup and the host preselection run only once. With an empty host
            // list, no host is selected.
            if (!Initialized)
            {
                base.InitializationComplete();

                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0)
                {
                    SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id;
                }
            }
        }

        #endregion

        public override bool DisplayHost
        {
            get { return false; }
        }

        #region Models Binded Properties

        public ushort? Days
        {
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var model in Models)
                {
                    // Every model is assigned without comparing first, unlike the other
                    // certificate tabs.
                    model.Days = value.Value;
                }

                OnPropertyChanged("Days");
            }
        }

        public ushort? Port
        {
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var model in Models)
                {
                    // A null port is ignored above. Any non-null ushort is written as is, with no
                    // range check here.
                    model.Port = value.Value;
                }

                OnPropertyChanged("Port");
            }
        }

        public int? ProtocolTypeId
        {
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var model in Models)
                {
                    // The id is cast straight back to the enum. Selecting the Tls12 entry, whose
                    // id is (int)SslProtocols.Tls12, yields SslProtocols.Tls12.
                    model.ProtocolType = (SslProtocols)value.Value;
                }

                OnPropertyChanged("ProtocolTypeId");
            }
        }

        public bool? ValidateChain
        {
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var model in Models)
                {
                    // Written to every model, whatever it held before.
                    model.ValidateChain = value.Value;
                }

                // Raised whenever a non-null value arrives.
                OnPropertyChanged("ValidateChain");
            }
        }

        #endregion

        #region Availables

        public PolymorphicType<SslProtocols>[] ProtocolTypes
        {
            get
            {
                // A new array is built on every read, and the entry order here is the order of the
                // choices. Each id is the enum's integer value, matching the cast in
                // ProtocolTypeId.
                return new PolymorphicType<SslProtocols>[]
                {
                    new PolymorphicType<SslProtocols>((int)SslProtocols.None,    "None",    null),
                    new PolymorphicType<SslProtocols>((int)SslProtocols.Default, "Default", null),
                    new PolymorphicType<SslProtocols>((int)SslProtocols.Ssl2,    "Ssl2",    null),
                    new PolymorphicType<SslProtocols>((int)SslProtocols.Ssl3,    "Ssl3",    null),
                    new PolymorphicType<SslProtocols>((int)SslProtocols.Tls,     "Tls",     null),
                    new PolymorphicType<SslProtocols>((int)SslProtocols.Tls11,   "Tls11",   null),
                    new PolymorphicType<SslProtocols>((int)SslProtocols.Tls12,   "Tls12",   null),
                };
            }
        }

        #endregion
    }
}
