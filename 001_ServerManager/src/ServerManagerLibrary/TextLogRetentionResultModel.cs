/*
 * Result item for text log retention, which adds only its own ResultType to BaseFileResultModel.
 */
using System.IO;

namespace ServerManagerLibrary
{
	public class TextLogRetentionResultModel : BaseFileResultModel
	{
		public override ResultTypes ResultType
		{
			get
			{
				return ResultTypes.TextLogRetentionItem;
			}
		}

		public TextLogRetentionResultModel() : base()
		{ }

		public TextLogRetentionResultModel(string mask) : base(mask)
		{ }

		public TextLogRetentionResultModel(string mask, string log) : base(mask, log)
		{ }

		public TextLogRetentionResultModel(BinaryReader br) : base(br)
		{ }

		public TextLogRetentionResultModel(TextLogRetentionResultModel model) : base(model)
		{ }

		/// <summary>
		/// Uses the copy constructor, so the copy keeps this concrete type and not the base type.
		/// </summary>
		public override ResultModel CreateCopy()
		{
			return new TextLogRetentionResultModel(this);
		}
	}
}
