/*
 * Abstract base for filter models that keeps a link to the owning FilterModel outside
 * serialization. The stream constructor sets Parent before reading, so SerializeIn overrides can
 * already use it.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public abstract class BaseFilterModel : BaseModel
    {
        #region Data vars
		[NonSerialized]
		public FilterModel Parent;
        #endregion

		#region Reference
        protected BaseFilterModel()
        {
        }

        protected BaseFilterModel(FilterModel parent)
        {
            Parent = parent;
        }

        protected BaseFilterModel(FilterModel parent, BinaryReader br)
        {
            Parent = parent;
            SerializeIn(br);
        }
        #endregion

        public override string GenerateNameFromValues() => Resources.NEW_FILTER;
    }
}
