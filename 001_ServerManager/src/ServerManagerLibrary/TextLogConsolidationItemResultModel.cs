/*
 * Extends the text log monitor result with a count of entries written. It adds that count to the
 * download message summary and stores it after the base data in the binary form. Both normal and
 * history output write a version byte then the count, and reading requires the same order with
 * version 0.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
	public class TextLogConsolidationItemResultModel : TextLogMonitorItemResultModel
	{
		/// <summary>
		/// Count of log entries saved; Copy and both serialization paths carry it.
		/// </summary>
		public uint NumberOfEntriesWritten;

		const byte VERSION_0 = 0;

		public override ResultTypes ResultType
		{
			get
			{
				return ResultTypes.TextLogConsolidationItem;
			}
		}

		public TextLogConsolidationItemResultModel()
		{

		}

		public TextLogConsolidationItemResultModel(string mask) : base(mask)
		{

		}

		public TextLogConsolidationItemResultModel(string mask, Exception ex) : base(mask, ex)
		{

		}

		public TextLogConsolidationItemResultModel(string mask, ResultState monitorState, string message) : base(mask, monitorState, message)
		{

		}

		public TextLogConsolidationItemResultModel(string mask, string fileName) : base(mask, fileName)
		{

		}

		public TextLogConsolidationItemResultModel(string mask, string fileName, Exception ex) : base(mask, fileName, ex)
		{

		}

		public TextLogConsolidationItemResultModel(string mask, string fileName, ResultState monitorState, string message) : base(mask, fileName, monitorState, message)
		{

		}

		public TextLogConsolidationItemResultModel(BinaryReader br) : base(br)
		{

		}

		public TextLogConsolidationItemResultModel(TextLogConsolidationItemResultModel model) : base(model)
		{

		}

		public override ResultModel CreateCopy()
		{
			return new TextLogConsolidationItemResultModel(this);
		}

		public override void Copy(BaseModel baseModel)
		{
			base.Copy(baseModel);
			// When the source is another type, only base fields are copied and the written count
			// keeps its current value.
			TextLogConsolidationItemResultModel item = baseModel as TextLogConsolidationItemResultModel;
			if (item != null)
			{
				NumberOfEntriesWritten = item.NumberOfEntriesWritten;
			}
		}


		public override string DownloadMessage
		{
			get
			{	Dictionary<string, object> d = new Dictionary<string, object>();
				d.Add(Resources.DOWNLOADED, NumberOfEntriesDownloadedString);
				// Filtered and saved counts are listed only when nonzero; downloaded, from and to
				// always appear, in that order.
				if (NumberOfEntriesFiltered > 0)
				{
					d.Add(Resources.FILTERED, NumberOfEntriesFilteredString);
				}
				if (NumberOfEntriesWritten > 0)
				{
					d.Add(Resources.SAVED, NumberOfEntriesWrittenString);
				}
				d.Add(Resources.FROM, FromString);
				d.Add(Resources.TO, LastKnownLengthString);

				return d.ToLine();
			}
		}
		public string NumberOfEntriesWrittenString
		{
			get
			{
				// The n0 format groups thousands with no decimals under the current culture, so
				// 1234 becomes 1,234 in an English culture.
				return String.Format("{0:n0}", NumberOfEntriesWritten);
			}
		}


		#region Serialization/Deserialization

		public override void SerializeIn(BinaryReader br)
		{
			base.SerializeIn(br);

			// The version byte follows all base data, so the base reader must consume exactly what
			// the base writer produced.
			int version = br.ReadByte();

			if (version != VERSION_0)
			{
				throw new VersionException(this, version);
			}


			NumberOfEntriesWritten = br.ReadUInt32();

		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			SerializeOutCommon(bw);
		}

		public override void SerializeOutToHistory(BinaryWriter bw)
		{
			base.SerializeOutToHistory(bw);

			SerializeOutCommon(bw);
		}

		/// <summary>
		/// Shared tail of both output paths: a version byte, then the count as four bytes, matching
		/// the read order in SerializeIn.
		/// </summary>
		private void SerializeOutCommon(BinaryWriter bw)
		{
			bw.Write(VERSION_0);

			bw.Write(NumberOfEntriesWritten);

		}

		#endregion
	}
}
