/*
 * Maps one split row to values by role using the configuration's position map. Fields at unmapped
 * positions are dropped, a missing role reads as an empty string, and two positions sharing a role
 * make Add throw.
 */
using System.Collections.Generic;

namespace ServerManager.Lib.SvImporter
{
	public class RowValue
	{
		public Dictionary<ColumnTypes, string> Columns = new Dictionary<ColumnTypes, string>();
		public RowValue(BaseImporterCfg cfg, string[] columnValues)
		{
			for (int i = 0; i < columnValues.Length; i++)
			{
				if (cfg.Columns.ContainsKey(i))
				{
					Columns.Add(cfg.Columns[i].ColumnType, columnValues[i]);
				}
			}
		}

		public string GetColumnValue(ColumnTypes columnType)
		{
			if (Columns.ContainsKey(columnType)) return Columns[columnType];
			else return string.Empty;
		}
	}
}
