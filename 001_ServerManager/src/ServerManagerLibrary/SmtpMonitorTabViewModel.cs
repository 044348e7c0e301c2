/*
 * View model for the SMTP monitor tab of one or several templates, with the user name not
 * required. Choosing a security type through SecurityTypeId writes it to every model and also sets
 * UseSsl and Port to match, while FromName and TestEmail copy non-null values into each model.
 * Validate adds a per-model test email check on top of the base validation.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class SmtpMonitorTabViewModel : BaseTcpServerTemplateProperitesTabItemViewModel<SmtpMonitorModel>
    {
        public override string HelpTopic
        {
            get { return "Template SMTP Monitor"; }
        }

        public SmtpMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, SmtpMonitorModel model)
            : base(parentVM, templateModel, model)
        {
            this.RequireUserName = false;
        }

        public SmtpMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<SmtpMonitorModel> models)
            : base(parentVM, templateModels, models)
        {
            this.RequireUserName = false;
        }

        /// <summary>
        /// Instance property that builds a new array on every read, ordered Default, SSL, TLS, each
        /// entry pairing the enum's integer value with its localized label for use with
        /// SecurityTypeId.
        /// </summary>
        public PolymorphicType<EmailSecurityTypes>[] SecurityTypes { 
            get 
            {
                PolymorphicType<EmailSecurityTypes>[] types = new PolymorphicType<EmailSecurityTypes>[3];
                types[0] = new PolymorphicType<EmailSecurityTypes>((int)EmailSecurityTypes.Default, Resources.EMAIL_SECURITY_TYPE_DEFAULT);
                types[1] = new PolymorphicType<EmailSecurityTypes>((int)EmailSecurityTypes.SSL, Resources.EMAIL_SECURITY_TYPE_SSL);
                types[2] = new PolymorphicType<EmailSecurityTypes>((int)EmailSecurityTypes.TLS, Resources.EMAIL_SECURITY_TYPE_TLS);
                return types;
            } 
        }  

        public int? SecurityTypeId
        {
            set
            {
                if (value != null)
                {
                    foreach (SmtpMonitorModel model in Models)
                    {
                        model.SecurityType = (EmailSecurityTypes)value.Value;
                    }

                    // Models are updated first, then the tab's own UseSsl and Port follow the
                    // chosen type: selecting the TLS entry sets UseSsl to true and Port to
                    // SmtpMonitorModel.TLS_PORT. A number matching no case still reaches the
                    // models and the notification but leaves UseSsl and Port as they were.
                    switch ((EmailSecurityTypes)value.Value)
                    {
                        case EmailSecurityTypes.Default:
                            this.UseSsl = false;
                            this.Port = SmtpMonitorModel.PLAIN_TEXT_PORT;
                            break;
                        case EmailSecurityTypes.TLS:
                            this.UseSsl = true;
                            this.Port = SmtpMonitorModel.TLS_PORT;
                            break;
                        case EmailSecurityTypes.SSL:
                            this.UseSsl = true;
                            this.Port = SmtpMonitorModel.SSL_PORT;
                            break;
                    }
                    OnPropertyChanged("SecurityTypeId");
                }
            }
        }

        public string FromName
        {
            set
            {
                // Null is ignored, so neither the models nor the notification are touched; an
                // empty string is applied.
                if (value != null)
                {
                    foreach (SmtpMonitorModel model in Models)
                    {
                        model.FromName = value;
                    }
                    OnPropertyChanged("FromName");
                }
            }
        }

        public string TestEmail
        {
            set
            {
                if (value != null)
                {
                    foreach (SmtpMonitorModel model in Models)
                    {
                        model.TestEmail = value;
                    }
                    OnPropertyChanged("TestEmail");
                }
            }
        }

        public override bool Validate()
        {
            // Base validation runs first, and its failure ends the check before any model is
            // examined.
            if (!base.Validate())
                return false;

            // Returns false at the first model whose test email is invalid; with no models the
            // result is the base result alone.
            foreach (SmtpMonitorModel model in Models)
            {
                if (!model.IsTestEmailValid())
                    return false;
            }

            return true;
        }
    }
}
