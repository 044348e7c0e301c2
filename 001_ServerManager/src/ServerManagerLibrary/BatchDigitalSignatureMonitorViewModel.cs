/*
 * Gives a file-masks tab over template models one extra behaviour: a write-only Days value that is
 * pushed into each DigitalSignatureMonitorModel in Models. Both view model factories return null,
 * so this class builds no per-item or all-selected view models. TypeModels walks Models lazily and
 * casts each entry as it goes. No state is held beyond what the base class keeps.
 */
#region Using Directives

using Shared;
using System.Collections.Generic;

#endregion

namespace ServerManagerLibrary
{
    public class BatchDigitalSignatureMonitorViewModel : BaseFileSystemMasksViewModel<TemplateModel, NameItemModel, ISelectedItemViewModel>
    {
        #region Constructors

        public BatchDigitalSignatureMonitorViewModel(TemplatePropertiesDocViewModel vm, List<IFileSystemBaseModel<NameItemModel>> models)
            : base(Resources.TAB_FILES, vm, models, LogTypes.AllKnown)
        {
        }

        #endregion

        #region Public Properties

        public override string HelpTopic
        {
            get { return "Assign Files"; }
        }

        #endregion

        // ***

        #region Overrides

        protected override ISelectedItemViewModel CreateAllSelectedItemViewmodel()
        {
            return null;
        }

        protected override ISelectedItemViewModel CreateItemViewModel(BaseViewModel sender, NameItemModel itemModel)
        {
            return null;
        }

        #endregion

        // ***

        #region Properties

        private IEnumerable<DigitalSignatureMonitorModel> TypeModels
        {
            get
            {
                // The foreach with an explicit element type casts each entry, so every entry of
                // Models must be a DigitalSignatureMonitorModel or enumeration throws
                // InvalidCastException.
                foreach (DigitalSignatureMonitorModel model in Models)
                {
                    yield return model;
                }
            }
        }

        /// <summary>
        /// Write-only, so the binding only pushes a value down. A null value is ignored, so the
        /// models keep their own.
        /// </summary>
        public ushort? Days
        {
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var model in TypeModels)
                {
                    // The comparison is lifted to the nullable type, so a model already holding
                    // the value is not assigned again.
                    if (model.Days != value)
                    {
                        model.Days = value.Value;
                    }
                }

                // Raised whenever a non-null value arrives, even if no model was changed.
                OnPropertyChanged("Days");
            }
        }

        #endregion
    }
}
