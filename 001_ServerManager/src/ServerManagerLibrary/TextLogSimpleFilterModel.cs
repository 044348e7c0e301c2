/*
 * Simple filter whose criteria are text log criteria. Every constructor passes straight to the
 * generic base, and the generated name is always the NEW_TEXT_LOG_FILTER resource text, whatever
 * values the criteria hold.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class TextLogSimpleFilterModel : BaseSimpleFilterModel<TextLogFilterCriteriaModel>
    {
        #region Constructors

        public TextLogSimpleFilterModel() : base() { }

        public TextLogSimpleFilterModel(FilterModel parent) : base(parent) { }

        public TextLogSimpleFilterModel(FilterModel parent, BinaryReader br) : base(parent, br) { }

        public TextLogSimpleFilterModel(FilterModel parent, TextLogSimpleFilterModel model) : base(parent, model) { }

        #endregion

        #region Methods

        public override string GenerateNameFromValues()
        {
            return Resources.NEW_TEXT_LOG_FILTER;
        }

        #endregion
    }
}
