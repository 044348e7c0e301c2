/*
 * Holds the settings of a database action, read from a binary stream right after the fields of the
 * base action class, and offers them as read-only values: a data provider id, a table name and a
 * clear flag.
 */
#region Using directives

using System.IO;

using SM.LogManager.Lib.Dat;
using SM.Cfg;
using SM.Schedule;
using SM.Actions;
using SM.IO;

#endregion

namespace SM.LogManager.Lib.Actions.Database
{
	public class DatabaseCfg : BaseActionCfg
	{
		#region Class Members
		private uint dataProviderId;
        private string table;
        private bool clear;
		#endregion
		
		#region Constructors
		public DatabaseCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			// The order must match the writer: provider id, then table, then clear flag. If one is
			// out of place, every later value is read from the wrong bytes.
			dataProviderId = br.ReadUInt32();
            table = br.ReadString();
            clear = br.ReadBoolean();
		}
		#endregion

		#region Public Methods
		public uint DataProviderId
		{
			get
			{
				return dataProviderId;
			}
		}

        public string Table
        {
            get
            {
                return table;
            }
        }

        public bool Clear
        {
            get
            {
                return clear;
            }
        }

		#endregion
		
	}

}
