using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Logs.TextLogs.Filters;

namespace SM.LogManager.Lib.Filters.TextLog
{
	/// <summary>
	/// A filter of delimited (table) text logs: the criteria group, the column delimiter and the
	/// columns (a one-byte count, then each column).
	/// </summary>
	public class TableFilterCfg : BaseGroupFilterCfg
	{
		readonly string delimiter;
		readonly List<ColumnFilterCfg> columnFilterCfgs = new List<ColumnFilterCfg>();

		public TableFilterCfg(uint id, BinaryReader br) : base(id, br)
		{
			delimiter = br.ReadString();
			int count = br.ReadByte();
			for (int i = 0; i < count; i++)
				columnFilterCfgs.Add(new ColumnFilterCfg(br));
		}

		public string Delimiter { get { return delimiter; } }
		public List<ColumnFilterCfg> ColumnFilterCfgs { get { return columnFilterCfgs; } }

		public override FilterType Type { get { return FilterType.TEXT_LOG_TABLE; } }
	}
}
