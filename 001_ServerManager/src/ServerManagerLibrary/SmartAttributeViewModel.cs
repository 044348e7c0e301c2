/*
 * Wraps one attribute model for display in a collection, deriving a pass or fail state from Value
 * against Threshold and rendering the row as a line of localized label and value pairs.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public partial class SmartAttributeViewModel : BaseViewModel
    {
        private ICollectionViewModel parentVM;
        private SmartAttributeModel model;

        public SmartAttributeViewModel(ICollectionViewModel parentVM, SmartAttributeModel model)
        {
            this.parentVM = parentVM;
            this.model = model;
        }

        /// <summary>
        /// A value equal to the threshold still passes: e.g. Value 36 with Threshold 36 gives the
        /// check style, while 35 gives the critical style.
        /// </summary>
        public string ImageStyle
        {
            get
            {
                if (model.Value >= model.Threshold)
                {
                    return "CheckTreeNodeStyle";
                }
                else
                {
                    return "CriticalTreeNodeStyle";
                }
            }
        }
        /// <summary>
        /// 0 for passing and 1 for failing, so an ascending sort puts passing rows first; ToString
        /// uses the same 0 test for its level.
        /// </summary>
        public int SortedState
        {
            get
            {
                if (model.Value >= model.Threshold)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
        }
        public int Status => model.Status;
        public int Value => model.Value;
        public int Worst => model.Worst;
        public int RawValue => model.RawValue;
        public int Threshold => model.Threshold;

        /// <summary>
        /// The keys are resource strings, so they must be distinct or the dictionary initializer
        /// throws ArgumentException.
        /// </summary>
        public override string ToString()
        {
            return new Dictionary<string, object>
            {
                {Resources.LEVEL, SortedState == 0 ? Resources.OK : Resources.CRITICAL },
                {Resources.ATTRIBUTE, Attribute },
                {Resources.VALUE, model.Value },
                {Resources.SMART_WORST, model.Worst },
                {Resources.THRESHOLD, model.Threshold },
                {Resources.SMART_RAW_VALUE, model.RawValue },
                {Resources.STATUS, model.Status }
            }.ToLine();
        }

        /// <summary>
        /// Copying is handed to the parent collection rather than done by this row.
        /// </summary>
        public override void Copy(object sender)
        {
            parentVM.Copy(sender);
        }
    }
}
