/*
 * Monitor result holding a download and an upload rate in bits per second. It is built from a data
 * row, a binary stream or another result, and written back with SerializeOut. It turns the rates
 * into Mbit/s values and text for the gauges, tables and messages. When the state is OK, the
 * message is built from the rates instead of the stored message text.
 */
#region Using Directives

using System;
using System.IO;
using System.Data;
using System.Text;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Ipc.Protocols.Smp;

#endregion

namespace ServerManager.Lib.Monitors.ServerMonitors.Throughput
{
	public class ThroughputResult : MonitorResult
	{
		#region Construction

		public ThroughputResult()
		{
		}

		public ThroughputResult( DateTime startTime ) : base( startTime )
		{
			
		}

		public ThroughputResult( DataRow dr ) : base( dr )
		{
			// The two rates follow the base class's columns, at indexes 5 and 6. A DBNull in
			// either column makes Convert.ToUInt64 throw.
			int i = 5;
			this.DownloadBitsPerSecond = Convert.ToUInt64( dr[ i++ ] );
			this.UploadBitsPerSecond = Convert.ToUInt64( dr[ i++ ] );
		}

		/// <summary>
		/// Must match SerializeOut: base fields first, then download, then upload.
		/// </summary>
		public ThroughputResult( BinaryReader br ) : base( br )
		{
			DownloadBitsPerSecond = br.ReadUInt64();
			UploadBitsPerSecond = br.ReadUInt64();
		}

		/// <summary>
		/// A non-throughput source leaves both rates at zero.
		/// </summary>
		public ThroughputResult( BaseResult result ) : base( result )
		{
			ThroughputResult ioResult = result as ThroughputResult;

			if( ioResult != null )
			{
				DownloadBitsPerSecond = ioResult.DownloadBitsPerSecond;
				UploadBitsPerSecond = ioResult.UploadBitsPerSecond;
			}
		}

		#endregion

		#region Public Methods

		public override MonitorResult CreateCopy()
		{
			return new ThroughputResult( this );
		}

		#endregion

		#region Public Properties

		public override ResultTypes Type
		{
			get { return ResultTypes.Throughput; }
		}

		#endregion

		#region Public Members

		public ulong DownloadBitsPerSecond = 0;
		public ulong UploadBitsPerSecond = 0;

		#endregion

		#region Public Methods

		/// <summary>
		/// Appends the two rates as 8-byte unsigned values after the base fields, in the order the
		/// BinaryReader constructor reads them.
		/// </summary>
		public override void SerializeOut( BinaryWriter bw )
		{
			base.SerializeOut( bw );
			
			bw.Write( DownloadBitsPerSecond );
			bw.Write( UploadBitsPerSecond );
		}

		/// <summary>
		/// Adds six cells: state, host, download, upload, trigger message and start time.
		/// </summary>
		public override void ToTxt( HostCfg hostCfg, AsciiTable tbl )
		{
			tbl.AddRow( new string[] { this.MonitorState.ToString(), hostCfg.LongDisplay, DownloadThroughputString, UploadThroughputString, this.TriggerMessage, this.StartTimeString } );
		}

		/// <summary>
		/// OK, Warning and Error list both rates; any other state lists the state and stored
		/// message instead. Time is the moment of formatting, not the result's start time.
		/// </summary>
		public string LongMessage( HostTemplateContainer container )
		{
			StringBuilder sb = new StringBuilder( 4096 );

			switch( MonitorState )
			{
				case MonitorStates.OK:
				{
					sb.Append( "----------------------------------------\r\n" );
					sb.Append( "Throughput Monitor Results\r\n" );
					sb.Append( "----------------------------------------\r\n" );
					sb.AppendFormat( "Time:      {0}\r\n", DateTime.Now.ToString() );
					sb.AppendFormat( "Host:      {0}\r\n", container.HostCfg.LongDisplay );
					sb.AppendFormat( "Template:  {0}\r\n", container.TemplateCfg.Name );
					sb.AppendFormat( "Download Throughput:   {0}\r\n", this.DownloadThroughputString );
					sb.AppendFormat( "Upload Throughput:     {0}\r\n", this.UploadThroughputString );
					break;
				}

				case MonitorStates.Warning:
				case MonitorStates.Error:
				{
					sb.Append( "----------------------------------------\r\n" );
					sb.Append( "{0} Throughput Alert\r\n" );
					sb.Append( "----------------------------------------\r\n" );
					sb.AppendFormat( "Time:      {0}\r\n", DateTime.Now.ToString() );
					sb.AppendFormat( "Host:      {0}\r\n", container.HostCfg.LongDisplay );
					sb.AppendFormat( "Template:  {0}\r\n", container.TemplateCfg.Name );
					sb.AppendFormat( "Download Throughput:   {0}\r\n", this.DownloadThroughputString );
					sb.AppendFormat( "Upload Throughput:     {0}\r\n", this.UploadThroughputString );
					break;
				}

				default:
				{
					sb.Append( "----------------------------------------\r\n" );
					sb.Append( "{0} Throughput Alert\r\n" );
					sb.Append( "----------------------------------------\r\n" );
					sb.AppendFormat( "Time:      {0}\r\n", DateTime.Now.ToString() );
					sb.AppendFormat( "Host:      {0}\r\n", container.HostCfg.LongDisplay );
					sb.AppendFormat( "Template:  {0}\r\n", container.TemplateCfg.Name );
					sb.AppendFormat( "Status:    {0}\r\n", MonitorState );
					sb.AppendFormat( "Message:   {0}\r\n", message );
					break;
				}
			}

			return sb.ToString();
		}

		public override string Message
		{
			get
			{
				// For OK the text is rebuilt from the rates, so any stored message is not shown.
				if( MonitorState == MonitorStates.OK )
				{
					return string.Format( "Download throughput: {0}\r\nUpload throughput: {1}", this.DownloadThroughputString, this.UploadThroughputString );
				}
				else
				{
					return this.message;
				}
			}
		}

		#endregion

		#region Public Properties

		public decimal DownloadThroughput
		{
			get
			{
				// Uses decimal units of 1,000,000; for example, 12,345,678 bits per second gives
				// 12.345678.
				return decimal.Divide( DownloadBitsPerSecond, 1000000 );
			}
		}

		public string DownloadThroughputString
		{
			get
			{
				// A zero rate gives an empty string, so labels show only their prefix. Otherwise
				// "0.##" keeps two decimals, for example 12.345678 becomes "12.35 Mbit/s".
				if( DownloadBitsPerSecond > 0 )
				{
					return string.Format( "{0} Mbit/s", DownloadThroughput.ToString( "0.##" ) );
				}

				return string.Empty;
			}
		}
		
		public decimal UploadThroughput
		{
			get
			{
				return decimal.Divide( UploadBitsPerSecond, 1000000 );
			}
		}

		public string UploadThroughputString
		{
			get
			{
				if( UploadBitsPerSecond > 0 )
				{
					return string.Format( "{0} Mbit/s", UploadThroughput.ToString( "0.##" ) );
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Same value as DownloadThroughput, exposed under a unit-named property.
		/// </summary>
		public decimal DownloadMbitPerSecond
		{
			get { return decimal.Divide( DownloadBitsPerSecond, 1000000 ); }
		}

		public decimal UploadMbitPerSecond
		{
			get { return decimal.Divide( UploadBitsPerSecond, 1000000 ); }
		}

		#endregion
	}
}
