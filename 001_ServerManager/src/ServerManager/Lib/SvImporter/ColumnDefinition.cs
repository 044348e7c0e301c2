/*
 * Pairs a zero-based position in a split row with the role that column plays in the import.
 */
using System;

namespace ServerManager.Lib.SvImporter
{
	public class ColumnDefinition
	{
		public int Index;
		public ColumnTypes ColumnType;
		#region constructors/destructor
		public ColumnDefinition()
		{
		}
		public ColumnDefinition(int index, ColumnTypes columnType): this()
		{
			this.Index = index;
			this.ColumnType = columnType;
		}
		#endregion
	}
}
