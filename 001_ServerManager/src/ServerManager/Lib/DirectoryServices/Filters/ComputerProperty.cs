/*
 * Pairs a directory attribute name with its data type; both are fixed at construction, and
 * ToString returns the name for display.
 */
using ServerManager.Lib.Filters.Complex;

namespace ServerManager.Lib.DirectoryServices.Filters
{
	public class ComputerProperty
	{
		private string name;
		private DataTypes dataType;

		public ComputerProperty(string name, DataTypes dataType)
		{
			this.name = name;
			this.dataType = dataType;
		}

		public string Name { get { return name; } }
		public DataTypes DataType { get { return dataType; } }
		public override string ToString() { return name; }
	}
}
