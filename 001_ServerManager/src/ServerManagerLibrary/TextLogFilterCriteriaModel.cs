/*
 * Criteria type for text logs that adds nothing to the base criteria; its three constructors pass
 * straight through to the base.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class TextLogFilterCriteriaModel : BaseFilterCriteriaModel
    {
        #region Constructors

        public TextLogFilterCriteriaModel() : base() { }

        public TextLogFilterCriteriaModel(BinaryReader br) : base(br) { }

        public TextLogFilterCriteriaModel(BaseFilterCriteriaModel model) : base(model) { }

        #endregion
    }
}
