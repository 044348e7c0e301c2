/*
 * Options tab for one or several digital signature monitor models, depending on which constructor
 * is used. Both constructors turn on UseSelectedHost. InitializationComplete runs its body once
 * and preselects the first listed host. Days fans a single value out to every model, and the tab
 * hides its host display.
 */
#region Using Directives

using System.Collections.Generic;

#endregion

namespace ServerManagerLibrary
{
    public class DigitalSignatureMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<DigitalSignatureMonitorModel>, ITemplateTestPropertiesViewModel
    {
        public override string HelpTopic
        {
            get { return "Template Digital Signature Monitor"; }
        }

        #region Constructors

        public DigitalSignatureMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, DigitalSignatureMonitorModel model)
            : base(Resources.OPTIONS, parentVM, templateModel, model)
        {
            UseSelectedHost = true;
        }

        public DigitalSignatureMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<DigitalSignatureMonitorModel> models)
            : base(Resources.OPTIONS, parentVM, templateModels, models)
        {
            UseSelectedHost = true;
        }

        #endregion

        #region Overrides

        public override void InitializationComplete()
        {
            // The Initialized guard keeps repeated calls from re-running base setup or resetting
            // the host selection.
            if (!Initialized)
            {
                base.InitializationComplete();

                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0)
                {
                    // Picks the first host so one is selected without user action. With an empty
                    // host list, nothing is selected.
                    SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id;
                }
            }
        }

        #endregion

        public override bool DisplayHost
        {
            get { return false; }
        }

        #region Properties

        /// <summary>
        /// Null is ignored, as on the SSL tab; only models whose value differs are written.
        /// </summary>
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
                    // Only models whose Days differ are written. A null value never reaches this
                    // point.
                    if (model.Days != value)
                    {
                        model.Days = value.Value;
                    }
                }

                // Raised whenever a non-null value arrives, even if every model already held it.
                OnPropertyChanged("Days");
            }
        }

        #endregion
    }
}
