/*
 * Two requests that carry a file mask: one sends a host id for a size query, the other an entry
 * pattern configuration for a pattern test, and results go in the public fields.
 */
using System.IO;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates.LogMonitors.TextLog;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	public class GetFileSizeCommand : Command
	{
		HostCfg hostCfg;

		string mask;

		public ulong Size;

		public GetFileSizeCommand( HostCfg hostCfg, string mask )
			: base( FilesConstants.GET_FILE_SIZE )
		{
			this.hostCfg = hostCfg;
			this.mask = mask;
		}

		protected override void WriteBody( BinaryWriter bw )
		{
			bw.Write( hostCfg.Id );
			// Written with BinaryWriter.Write(string), which throws on a null mask.
			bw.Write( mask );
		}
	}

	public class TestTextLogEntryPatternCfgCommand : Command
	{
		string mask;
		EntryPatternCfg cfg;

		public string FileName;
		public string[] Entries;

		public TestTextLogEntryPatternCfgCommand( string mask, EntryPatternCfg cfg ) : base( TestingConstants.TEST_TEXT_LOG_ENTRY_PATTERN )
		{
			this.mask = mask;
			this.cfg = cfg;
		}

		protected override void WriteBody( BinaryWriter bw )
		{
			bw.WriteString( mask );
			cfg.SerializeOut( bw );
		}
	}
}
