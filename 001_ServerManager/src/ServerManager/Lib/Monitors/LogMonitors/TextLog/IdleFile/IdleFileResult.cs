/*
 * Holds one idle-file run as a collection of per-file items and turns it into text: status
 * messages, table rows, and a long alert or recovery report. It also copies, reads and compares
 * collections for the state and history code, creating IdleFileResultItem instances through the
 * factory overrides the base collection calls. Most text members return an explicitly set message
 * first and only then build text from the items, prefixing each with the quoted file name.
 */
using System;
using System.IO;
using System.Text;
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.History;
using ServerManager.Lib.Security;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile;

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.IdleFile
{
	public class IdleFileResult : BaseCollectionMonitorResult
	{
        public IdleFileResult()
            : base()
        {
        }

        public IdleFileResult( DateTime startTime )
            : base( startTime )
		{

		}

        public IdleFileResult( BinaryReader br )
            : base( br )
		{
		}

        /// <summary>
        /// Copies the base data, then copies each item when the source is an IdleFileResult; any
        /// other result type yields the base data with no items added here.
        /// </summary>
        public IdleFileResult( BaseResult result )
            : base( result )
		{
			IdleFileResult temp = result as IdleFileResult;

			if( temp != null )
			{
                foreach( IdleFileResultItem tempItem in temp.Items )
                {
                    items.Add( new IdleFileResultItem( tempItem ) );
                }
            }
		}
        
        public override MonitorResult CreateCopy()
        {
            return new IdleFileResultItem( this );
        }
        
        public override ResultTypes Type
        {
            get
            {
                return ResultTypes.IdleFile;
            }
        }

        /// <summary>
        /// The base collection calls these to create items of the idle-file type, for example when
        /// recording an exception against a key.
        /// </summary>
        protected override BaseCollectionMonitorResultItem CreateResultItem( String key, Exception ex )
        {
            return new IdleFileResultItem( key, ex  );
        }

        protected override BaseCollectionMonitorResultItem CreateResultItem( String key, MonitorStates monitorState, String message )
        {
            return new IdleFileResultItem( key, monitorState, message );
        }

        public override BaseCollectionMonitorResultItem ReadResultItem( BinaryReader br )
        {
            return new IdleFileResultItem( br );
        }

        /// <summary>
        /// Both overloads read the same layout; the packet flag changes nothing for idle-file
        /// items.
        /// </summary>
        public override BaseCollectionMonitorResultItem ReadResultItem( BinaryReader br, Boolean readFromPacket )
        {
            return new IdleFileResultItem( br );
        }

        /// <summary>
        /// With no items, the base message is returned only in the Initialized state and "File not
        /// found." otherwise, since a run that matched no files has nothing else to report. Items
        /// whose message is null are skipped.
        /// </summary>
        public override String Message
        {
            get
            {
                if( String.IsNullOrEmpty( this.message ) == false )
                {
                    return this.message;
                }

                if( this.items == null || this.items.Count == 0 )
                {
                    if( MonitorState == MonitorStates.Initialized )
                    {
                        return base.Message;
                    }
                    else
                    {
                        return "File not found.";
                    }
                }
                else
                {
                    StringBuilder sb = new StringBuilder();

                    for( Int32 i = 0; i < this.items.Count; ++i )
                    {
                        IdleFileResultItem item = (IdleFileResultItem)this.items[ i ];

                        if( sb.Length > 0 )
                        {
                            sb.AppendLine();
                        }

                        String imsg = item.Message;

                        if( imsg != null )
                        {
                            // The file prefix is added only when the item's message doesn't
                            // already start with it, so a message that begins with the quoted file
                            // name and a colon isn't prefixed twice.
                            if( imsg.StartsWith( String.Format( "'{0}':", item.FileName ) ) == true )
                            {
                                sb.Append( imsg );
                            }
                            else
                            {
                                sb.Append( String.Format( "'{0}': {1}", item.FileName, imsg ) );
                            }
                        }
                    }

                    return sb.ToString();
                }
            }
        }

        /// <summary>
        /// Gives the same kind of lines as Message, but capped. Example: with five items, items 0
        /// to 2 are written, then a line holding "...", and the loop stops. Three or fewer items
        /// are all written.
        /// </summary>
        public override String ShortMessage
        {
            get
            {
                if( String.IsNullOrEmpty( this.message ) == false )
                {
                    return this.message;
                }

                if( this.items == null || this.items.Count == 0 )
                {
                    return this.message;
                }
                else
                {
                    StringBuilder sb = new StringBuilder();

                    for( Int32 i = 0; i < this.items.Count; ++i )
                    {
                        IdleFileResultItem item = (IdleFileResultItem)this.items[ i ];

                        if( sb.Length > 0 )
                        {
                            sb.AppendLine();
                        }

                        sb.Append( String.Format( "'{0}': {1}", item.FileName, item.Message ) );

                        if( i == 2 && this.items.Count > 3 )
                        {
                            sb.AppendLine( "\r\n..." );
                            break;
                        }
                    }

                    return sb.ToString();
                }
            }
        }

        /// <summary>
        /// Lists only items whose state is above OK by enum order, so healthy files stay out of
        /// alert text.
        /// </summary>
        public override String TriggerMessage
        {
            get
            {
                if( String.IsNullOrEmpty( this.message ) == false )
                {
                    return this.message;
                }

                if( this.items == null || this.items.Count == 0 )
                {
                    return this.message;
                }
                else
                {
                    StringBuilder sb = new StringBuilder();

                    for( Int32 i = 0; i < this.items.Count; ++i )
                    {
                        IdleFileResultItem item = (IdleFileResultItem)this.items[ i ];
                        if( item.MonitorState > MonitorStates.OK )
                        {
                            if( sb.Length > 0 )
                            {
                                sb.AppendLine();
                            }

                            String imsg = item.Message;

                            // A message that already contains the mask key is used as it is;
                            // otherwise the quoted file name is prefixed.
                            if( imsg.Contains( item.Key ) )
                            {
                                sb.Append( imsg );
                            }
                            else
                            {
                                sb.Append( String.Format( "'{0}': {1}", item.FileName, imsg ) );
                            }
                        }
                    }

                    return sb.ToString();
                }
            }
        }

        /// <summary>
        /// Writes four columns per row: state, template name, message and start time. Only the
        /// first item's row carries the template name and start time; later rows leave them empty
        /// so the items read as one group. With no items, one row shows the result's own state and
        /// message.
        /// </summary>
        public override void ToTxt( TemplateCfg templateCfg, AsciiTable tbl )
        {
            if( this.items == null || this.items.Count == 0 )
            {
                tbl.AddRow( new String[]
                {
                    this.MonitorState.ToString(),
                    templateCfg.Name,
                    this.message,
                    this.StartTimeString
                } );
            }
            else
            {
                for( Int32 i = 0; i < this.items.Count; ++i )
                {
                    IdleFileResultItem item = (IdleFileResultItem)this.items[ i ];
                    if( i == 0 )
                    {
                        tbl.AddRow( new String[]
                        {
                            item.MonitorState.ToString(),
                            templateCfg.Name,
                            String.Format( "'{0}': {1}", item.FileName, item.Message ),
                            this.StartTimeString
                        } );
                    }
                    else
                    {

                        tbl.AddRow( new String[]
                        {
                            item.MonitorState.ToString(),
                            String.Empty,
                            String.Format( "'{0}': {1}", item.FileName, item.Message ),
                            String.Empty
                        } );
                    }
                }
            }
        }
        
        /// <summary>
        /// Writes five columns (state, host, file, message, start time), with one row per item and
        /// the host repeated on each row.
        /// </summary>
        public override void ToTxt( HostCfg hostCfg, AsciiTable tbl )
        {
            if( this.items.Count == 0 )
            {
                tbl.AddRow( new String[] 
                {
                    this.MonitorState.ToString(),
                    hostCfg.LongDisplay,
                    String.Empty,
                    this.message,
                    this.StartTimeString
                } );
            }
            else
            {
                foreach( IdleFileResultItem fileResult in this.items )
                {
                    tbl.AddRow( new String[] 
                    {
                        fileResult.MonitorState.ToString(),
                        hostCfg.LongDisplay,
                        fileResult.FileName,
                        fileResult.Message,
                        this.StartTimeString
                    } );
                }
            }
        }

		/// <summary>
		/// Builds the long notification text in one of three layouts. With no items, a header lists
		/// the configured masks joined by commas; an OK state gives a recovery report per file; any
		/// other state gives an alert report per file. The no-item layout requires the container's
		/// template to hold an IdleFileTemplateCfg.
		/// </summary>
		public String LongMessage( HostTemplateContainer container )
		{
			StringBuilder msgBuf = new StringBuilder( 4096 );

			if( this.items.Count == 0 )
			{
				msgBuf.Append( "----------------------------------------\r\n" );
                msgBuf.AppendFormat( "{0} Alert\r\n", this.MonitorState.ToString() );
				msgBuf.Append( "----------------------------------------\r\n" );
				msgBuf.AppendFormat( "Time:      {0}\r\n", DateTime.Now.ToString() );
				msgBuf.AppendFormat( "Host:      {0}\r\n", container.HostCfg.LongDisplay );
				msgBuf.AppendFormat( "Template:  {0}\r\n", container.TemplateCfg.Name );
                // Joins the mask keys. Example: keys A and B give "A, B"; with no masks the value
                // stays null and the line prints empty.
                String tempMasks = null;
                MaskCfg[] maskCfgs = ((IdleFileTemplateCfg)( container.TemplateCfg.BaseCfg )).MaskCfgs;
                foreach( MaskCfg maskCfg in maskCfgs )
                {
                    if( tempMasks == null )
                        tempMasks = maskCfg.Key;
                    else
                    {
                        tempMasks += ", " + maskCfg.Key;
                    }
                }

                msgBuf.AppendFormat( "Masks:     {0}\r\n", tempMasks );
				msgBuf.AppendFormat( "Message:   {0}", this.Message );
			}
			else if( this.MonitorState == MonitorStates.OK )
			{
				msgBuf.Append( "----------------------------------------\r\n" );
                msgBuf.Append( "Idle File Recovered\r\n" );
				msgBuf.Append( "----------------------------------------\r\n" );
				msgBuf.AppendFormat( "Time:      {0}\r\n", DateTime.Now.ToString() );
				msgBuf.AppendFormat( "Host:      {0}\r\n", container.HostCfg.LongDisplay );
				msgBuf.AppendFormat( "Template:  {0}\r\n", container.TemplateCfg.Name );
				msgBuf.Append( "----------------------------------------\r\n" );

				foreach( IdleFileResultItem rslt in this.items )
				{
					AsciiTable tempTbl = new AsciiTable();
					tempTbl.ShowHeader = false;
					tempTbl.ShowBoarders = false;
					tempTbl.AddColumn( String.Empty, Alignment.LEFT );
					tempTbl.AddColumn( String.Empty, Alignment.LEFT );

                    tempTbl.AddRow( new String[] { "Status:", rslt.MonitorState.ToString() } );
                    tempTbl.AddRow( new String[] { "File:", rslt.FileName } );
                    tempTbl.AddRow( new String[] { "Idle Time:", rslt.IdleTimeSpanString } );

					if( rslt.Key != FileSystemHelper.GetGenericUncPath( rslt.FileName ) )
					{
						tempTbl.AddRow( new String[] { "Mask:", rslt.Key } );
					}

					msgBuf.AppendLine( tempTbl.Generate() );
					msgBuf.AppendLine( "----------------------------------------" );
				}
			}
			else
			{
				msgBuf.Append( "----------------------------------------\r\n" );
                msgBuf.AppendFormat( "{0} Idle File Alert\r\n", this.MonitorState );
				msgBuf.Append( "----------------------------------------\r\n" );
				msgBuf.AppendFormat( "Time:      {0}\r\n", DateTime.Now.ToString() );
				msgBuf.AppendFormat( "Host:      {0}\r\n", container.HostCfg.LongDisplay );
				msgBuf.AppendFormat( "Template:  {0}\r\n", container.TemplateCfg.Name );
				msgBuf.Append( "----------------------------------------\r\n" );

				foreach( IdleFileResultItem rslt in this.items )
				{
					AsciiTable tempTbl = new AsciiTable();
					tempTbl.ShowHeader = false;
					tempTbl.ShowBoarders = false;
					tempTbl.AddColumn( String.Empty, Alignment.LEFT );
					tempTbl.AddColumn( String.Empty, Alignment.LEFT );

                    tempTbl.AddRow( new String[] { "Status:", rslt.MonitorState.ToString() } );
                    tempTbl.AddRow( new String[] { "File:", rslt.FileName } );
                    // Error items show their error text in place of the idle time, because the run
                    // may have failed before measuring it.
                    if( rslt.MonitorState == MonitorStates.Error )
                    {
                        tempTbl.AddRow( new String[] { "Error:", rslt.Message } );
                    }
                    else
                    {
                        tempTbl.AddRow( new String[] { "Idle Time:", rslt.IdleTimeSpanString } );
                    }

                    if( rslt.Key != FileSystemHelper.GetGenericUncPath( rslt.FileName ) )
					{
						tempTbl.AddRow( new String[] { "Mask:", rslt.Key } );
					}

					msgBuf.AppendLine( tempTbl.Generate() );
					msgBuf.AppendLine( "----------------------------------------" );
				}
			}

			return msgBuf.ToString();
		}

        /// <summary>
        /// Compares items position by position, so the same items in another order count as
        /// unequal. A pair differs when neither key nor file name match, or when their states
        /// differ.
        /// </summary>
        public override bool ItemStatesEqual( BaseCollectionMonitorResult result )
        {
            if( this.items.Count != result.Items.Count )
            {
                return false;
            }

            for( Int32 i = 0; i < this.items.Count; ++i )
            {
                if( this.items[ i ].Key != result.Items[ i ].Key && ((IdleFileResultItem)this.items[ i ] ).FileName != ((IdleFileResultItem)result.Items[ i ]).FileName )
                {
                    return false;
                }

                if( this.items[ i ].MonitorState != result.Items[ i ].MonitorState )
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Removes the first item matching both key and file name. Returning right after Remove
        /// stops the enumeration over the changed list; if nothing matches, the items stay
        /// unchanged.
        /// </summary>
        public void RemoveItem( String key, String fileName )
		{
			// Find and remove the key.
            foreach( IdleFileResultItem tempItem in items )
			{
				if( tempItem.Key == key && tempItem.FileName == fileName )
				{
                    items.Remove( tempItem );
					return;
				}
			}
		}
    }
}
