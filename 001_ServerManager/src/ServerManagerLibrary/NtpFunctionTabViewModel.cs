/*
 * Edits the NTP server setting of one or several templates. Initialization runs base setup once
 * and selects the first available host. The NtpServer setter skips null and writes the name into
 * each model that differs. Validate passes only when every model reports a valid server.
 */
using System.Collections.Generic;
using XPlatformShared.Models;

namespace ServerManagerLibrary
{   
    public class NtpFunctionTabViewModel : BaseTemplateProperitesTabItemViewModel<NtpFunctionModel>, ITemplateTestPropertiesViewModel
    {
        public override string HelpTopic => "Template NTP Monitor";

        public NtpFunctionTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, NtpFunctionModel model) : base(Resources.OPTIONS, parentVM, templateModel, model)
        {
            UseSelectedHost = true;
        }

        public NtpFunctionTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<NtpFunctionModel> models) : base(Resources.OPTIONS, parentVM, templateModels, models)
        {
            UseSelectedHost = true;
        }

        public override bool DisplayHost => false;

        public override void InitializationComplete()
        {
            // Guarded by Initialized, so a second call neither repeats base setup nor resets the
            // chosen host.
            if (Initialized == false)
            {
                base.InitializationComplete();

                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0)
                    SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id;
            }
        }

        /// <summary>
        /// Builds a new collection from the model's list of available servers on each read.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> AvailableItems => new System.Collections.ObjectModel.ObservableCollection<string>(NtpFunctionModel.AVAILABLE_NTPSERVERS);

        public string NtpServer
        {
            set
            {
                // Only null is skipped; an empty string is still written to the models.
                if (value == null)
                    return;

                foreach (var model in Models)
                {
                    if (model.NtpServer != value)
                        model.NtpServer = value;
                }

                OnPropertyChanged(nameof(NtpServer));
            }
        }

        /// <summary>
        /// Static check on a candidate string, delegated to NetworkUtil's host-name-or-IP
        /// validation; Validate uses each model's own check instead.
        /// </summary>
        public static bool IsNtpServerValid(string value)
        {
            return XPlatformShared.NetworkUtil.ValidateHostNameOrIpAddress(value);
        }

        #region Override Functions

        /// <summary>
        /// Stops at the first invalid model; with no models it returns true.
        /// </summary>
        public override bool Validate()
        {
            foreach (var model in Models)
            {
                if (model.IsNtpServerValid() == false)
                    return false;
            }

            return true;
        }

        #endregion
    }
}
