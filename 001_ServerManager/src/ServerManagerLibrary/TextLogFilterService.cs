/*
 * Tests one filter criterion against any entry type derived from BaseEntry. Host and column value
 * criteria are handled here and all others go to the base class, with the result inverted when Not
 * is set.
 */
using XPlatformShared;

namespace ServerManagerLibrary
{
	public class TextLogFilterService<T> : BaseFilterService<TextLogFilterCriteriaModel, T> where T : BaseEntry
	{
		public TextLogFilterService(FilterModel model) : base(model)
		{
		}

		public override bool IsMatch(Criteria c, T e)
		{
			bool result = IsMatchEx(c, e);
			return c.Not ? !result : result;
		}

		protected bool IsMatchEx(Criteria c, T e)
		{
			switch (c.CriteriaType)
			{
				case CriteriaType.Host:
					return MatchString(c, e.Host);

				case CriteriaType.Kvps:
					return MatchKvps(c, e.ColumnValueModels);

				default:
					return base.IsMatchEx(c, e);
			}
		}
	}
}
