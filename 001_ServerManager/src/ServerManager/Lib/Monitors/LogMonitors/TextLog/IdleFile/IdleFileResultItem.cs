/*
 * Stores one file's measurement: the idle span, the size, the last write time, and when the
 * monitor first saw the current version. It carries these through copies, binary streams and data
 * rows. The binary reader and SerializeOut keep the same field order after the base data.
 */
using System;
using System.IO;
using System.Data;
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Security;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.IdleFile
{
	/// <summary>
	/// Represents the state of a collection item.  Try to keep everything prepared for XML.
	/// </summary>
	public class IdleFileResultItem : BaseFileResultItem
	{
        /// <summary>
        /// IdleTS is zero when the file changed since the previous run; FirstModifiedDT is when the
        /// monitor first saw the current size and write time, not when the file was created.
        /// </summary>
        public TimeSpan IdleTS;
        public Int64 Size;
        public DateTime LastModifiedDT;
        public DateTime FirstModifiedDT;

        public IdleFileResultItem()
            : base()
        {
        }

        public IdleFileResultItem( String mask )
            : base( mask )
        {
        }

        public IdleFileResultItem( String mask, Exception ex )
            : base( mask, ex )
        {
        }

        public IdleFileResultItem( String mask, MonitorStates monitorState, String message )
            : base( mask, monitorState, message )
        {
        }

        public IdleFileResultItem( String mask, String fileName )
            : base( mask, fileName )
		{
		}

        public IdleFileResultItem( String mask, String fileName, Exception ex )
            : base( mask, fileName, ex )
		{
		}

        public IdleFileResultItem( String mask, String fileName, MonitorStates monitorState, String message )
            : base( mask, fileName, monitorState, message )
        {
        }

        /// <summary>
        /// Reads in the order SerializeOut writes: idle ticks, size, first-seen ticks, then
        /// last-write ticks. Changing one side without the other misreads saved state.
        /// </summary>
        public IdleFileResultItem( BinaryReader br )
            : base( br )
        {
            this.IdleTS = new TimeSpan( br.ReadInt64() );
            this.Size = br.ReadInt64();
            this.FirstModifiedDT = new DateTime( br.ReadInt64() );
            this.LastModifiedDT = new DateTime( br.ReadInt64() );
        }

        /// <summary>
        /// Only the idle span is read, from column 7 after the base columns; size and both times
        /// keep their defaults.
        /// </summary>
        public IdleFileResultItem( DataRow dr )
            : base( dr )
        {
            Int32 i = 7;
            this.IdleTS = new TimeSpan( DBBase.GetLong( dr, i++ ) );
        }
        
        public IdleFileResultItem( IdleFileResultItem itemResult )
            : base( itemResult )
        {
            this.IdleTS = itemResult.IdleTS;
            this.Size = itemResult.Size;
            this.LastModifiedDT = itemResult.LastModifiedDT;
            this.FirstModifiedDT = itemResult.FirstModifiedDT;
        }
        
        public IdleFileResultItem( BaseCollectionMonitorResult result )
            : base( result )
        {
        }
        
        public override MonitorResult CreateCopy()
        {
            return new IdleFileResultItem( this );
        }
        
        public override ResultTypes Type
        {
            get
            {
                return ResultTypes.IdleFileItem;
            }
        }

        public override void SerializeOut( BinaryWriter bw )
        {
            base.SerializeOut( bw );

            bw.Write( this.IdleTS.Ticks );
            bw.Write( this.Size );
            bw.Write( this.FirstModifiedDT.Ticks );
            bw.Write( this.LastModifiedDT.Ticks );
        }

        /// <summary>
        /// OK items report their idle span; other states report the stored message, such as the
        /// threshold or error text.
        /// </summary>
        public override String Message
        {
            get
            {
                if( this.MonitorState == MonitorStates.OK )
                {
                    return String.Format( "Idle Time: {0}", this.IdleTS.ToDetailString() );
                }
                else
                {
                    return this.message;
                }
            }
        }

        public String IdleTimeSpanString
        {
            get
            {
                // Empty when the base marks the data invalid, so reports print nothing in place of
                // a default span.
                if( this.IsDataValid == false )
                {
                    return String.Empty;
                }
                else
                {

                    return this.IdleTS.ToDetailString();
                }
            }
        }
	}
}
