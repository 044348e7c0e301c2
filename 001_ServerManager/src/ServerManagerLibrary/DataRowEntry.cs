/*
 * Holds one stored record read from a database row, made of an id, a timestamp, a flag and notes,
 * and turns it into a report row. The DataRow and DbDataReader constructors read the same four
 * columns by position. The auxiliary overloads chain to them and then store the extra text. ToRow
 * fills the time and flag columns itself and hands every other column to AppendCell.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using XPlatformShared;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
	public class DataRowEntry : BaseEntry, IToRow
	{
		DateTime dt;

		public override string Log { get {return null;} }

		public override string Message { get {return null;} }

		public override string SummaryMessage { get {return null;} }

		public override DateTime DateTime { get {return dt;} }

		/// <summary>
		/// An entry built without a row is stamped with the current local time.
		/// </summary>
		public DataRowEntry()
		{
			dt = DateTime.Now;
		}

		public DataRowEntry(DataRow dr)
		{
			int i = 0;

			// Columns are read by position, so the source must supply id, time, flag byte and
			// notes as its first four columns, in that order.
			Id = DBBase.GetInt(dr, i++);
			dt = DBBase.GetDateTime(dr, i++);
			Flag = (FlagTypes) DBBase.GetByte(dr, i++);
			Notes = DBBase.GetString(dr, i++);
		}

		public DataRowEntry(DbDataReader dr)
		{
			int i = 0;

			Id = DBBase.GetInt(dr, i++);
			dt = DBBase.GetDateTime(dr, i++);
			Flag = (FlagTypes) DBBase.GetByte(dr, i++);
			Notes = DBBase.GetString(dr, i++);
		}

		public DataRowEntry(string auxiliary, DataRow dr) : this(dr)
		{
			this.auxiliary = auxiliary;
		}

		public DataRowEntry(string auxiliary, DbDataReader dr) : this(dr)
		{
			this.auxiliary = auxiliary;
		}

		/// <summary>
		/// Returns the LEVEL_IMAGE cell value when it holds a Level and falls back to Warning
		/// otherwise, including when ColumnValueModels is null.
		/// </summary>
		public Level Level
		{
			get
			{
				if (ColumnValueModels != null && ColumnValueModels.ContainsKey("LEVEL_IMAGE"))
				{
					if (ColumnValueModels["LEVEL_IMAGE"].Value is Level res)
					{
						return res;
					}
				}

				return Level.Warning;
			}
		}

		public override object[] ToRow(DataTableEx dt)
		{
			List<object> row = new List<object>();

			foreach (DataColumnEx column in dt.Columns)
			{
				if (column.Key == "TIME")
				{
					row.Add(DateTime);
				}
				else if (column.Key == "FLAG")
				{
					row.Add(Flag);
				}
				else
				{
					AppendCell(column, row);
				}
			}

			return row.ToArray();
		}
	}
}
