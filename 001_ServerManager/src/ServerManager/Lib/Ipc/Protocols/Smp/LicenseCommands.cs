/*
 * License commands. Each sets a command code and, when it sends data, writes its fields in order
 * in WriteBody; LicenseCommand adds a public License field used by its subclasses.
 */
using System.IO;

using ServerManager.Lib.Licensing;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	public abstract class LicenseCommand : Command
	{
		public License License;

		public LicenseCommand( ushort command ) : base (command)
		{
		}
	}

	public class GetLicensesCommand : Command
	{
		public License[] Licenses;

		public GetLicensesCommand() : base( LicensingConstants.GET_LICENSES )
		{
		}
	}

	public class RegisterLicenseCommand : LicenseCommand
	{
		string key;
		string email;

		public RegisterLicenseCommand( string key, string email ) : base( 53250 )
		{
			this.key = key;
			this.email = email;
		}

		protected override void WriteBody( BinaryWriter bw )
		{
			bw.Write( key );
			bw.Write( email );
		}
	}

	public class ReturnLicenseCommand : LicenseCommand
	{
		private string mac;

		/// <summary>
		/// With this constructor mac stays null, and WriteBody still writes it after the key.
		/// </summary>
		public ReturnLicenseCommand( License license ) :
			base( 53249 )
		{
			License = license;
		}
		public ReturnLicenseCommand( License license, string mac ) :
			this(license)
		{
			this.mac = mac;
		}

		protected override void WriteBody( BinaryWriter bw )
		{
			bw.Write( License.Key );
			bw.WriteString( mac );
		}

		public string Mac
		{
			get
			{
				return mac;
			}
		}
	}

	public class SetMaxNodesLicenseCommand : LicenseCommand
	{
		private string mac;
		private int newNodesCount;

		public SetMaxNodesLicenseCommand( License license, string mac, int newNodesCount ) :
			base( 53256 )
		{
			License = license;
			this.mac = mac;
			this.newNodesCount = newNodesCount;
		}

		protected override void WriteBody( BinaryWriter bw )
		{
			// Key and mac go through BinaryWriter.Write(string), which throws on null, and the
			// count follows as a four-byte int.
			bw.Write( License.Key );
			bw.Write( mac );
			bw.Write( newNodesCount );
		}
	}

	public class ImportLicenseCommand : LicenseCommand
	{
		/// <summary>
		/// The command code comes from the caller, and there is no body override.
		/// </summary>
		public ImportLicenseCommand( ushort command, IFunctionObserver observer )
			: base( command )
		{
			FunctionObserver = observer;
		}
	}

}
