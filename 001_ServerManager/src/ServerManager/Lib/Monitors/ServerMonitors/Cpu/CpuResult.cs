/*
 * Result of a CPU monitor check: a list of per-processor loads plus an optional CpuDetail, with
 * average and maximum load derived from them and text for messages and tables. Items come from a
 * database row, a binary stream or another result. CalculateAverageAndMaximum must run before
 * AverageLoad, MaxLoad and their string forms reflect Items. The binary form is the base result, a
 * one-byte item count and each item, and the detail serializers add the CpuDetail after it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Management;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors.ServerMonitors.Cpu;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.Monitors.ServerMonitors.Cpu
{	
	public class CpuResult : MonitorResult
	{
        /// <summary>
        /// Cached value, filled only by CalculateAverageAndMaximum or copied from another
        /// CpuResult.
        /// </summary>
        private byte averageLoad;
        private byte maxLoad;
        public CpuDetail Detail = null;
        public List<CpuItemResult> Items = new List<CpuItemResult> ();
        public Dictionary<uint, ProcessItem> Processes = new Dictionary<uint, ProcessItem> ();

		#region Constructors

        /// <summary>
        /// When the source is a CpuResult, Items and Detail are copied as references, so both
        /// results share the same list and detail object; any other source gives only the base
        /// fields and an empty item list.
        /// </summary>
        public CpuResult( BaseResult result )
            : base( result )
        {
            CpuResult r2 = result as CpuResult;
            if ( r2 != null )
            {
                averageLoad = r2.averageLoad;
                maxLoad = r2.maxLoad;
                Items = r2.Items;
                Detail = r2.Detail;
            }
        }

        public CpuResult()
            : base()
        {
        }

        public CpuResult( DateTime startTime )
            : base( startTime )
        {
        }

        public CpuResult( System.Data.DataRow dr )
			: base( dr )
		{
			// Device ids and load percentages are read from two consecutive columns starting at
			// index 5.
			int j = 5;

            string[] deviceIds = Lib.Data.DBBase.GetStringArray( dr, j++ );
            byte[] loadPercentages = Lib.Data.DBBase.GetByteArray( dr, j++ );

            // Pairs run to the shorter array; for example 3 ids and 2 loads give 2 items.
            for ( int i = 0; i < deviceIds.Length && i < loadPercentages.Length; i++ )
                Items.Add( new CpuItemResult( deviceIds[i], loadPercentages[i] ) );
        }

        public CpuResult( BinaryReader br )
            : base( br )
        {
            // The count is a single byte, matching the cast in SerializeOut.
            byte count = br.ReadByte();
            for ( int i = 0; i < count; i++ )
                Items.Add( new CpuItemResult( br ) );
        }

        /// <summary>
        /// The copy is shallow because the copy constructor shares Items and Detail.
        /// </summary>
        public override MonitorResult CreateCopy()
        {
            return new CpuResult( this );
        }

		#endregion

        public override ResultTypes Type
		{
			get { return ResultTypes.Cpu; }
		}

		/// <summary>
		/// OK, Warning and Critical always count as valid; Clear is valid only with a named detail;
		/// every other state is invalid.
		/// </summary>
		public override bool IsDataValid
		{
			get
			{
				switch ( MonitorState )
				{
					case MonitorStates.OK:
					case MonitorStates.Warning:
					case MonitorStates.Critical:
						return true;
				
					case MonitorStates.Clear:
						return Detail != null && Detail.IsValid;
						
				}
				return false;

			}
		}

        public override void SerializeOut( BinaryWriter bw )
        {
            base.SerializeOut( bw );

            // The cast keeps only the low byte, so more than 255 items would not round-trip
            // through the stream constructor.
            bw.Write( (byte)Items.Count );

            foreach ( CpuItemResult ir in Items )
                ir.SerializeOut( bw );
        }

        public override void SerializeOutRuntimeVariables(BinaryWriter bw)
        {
            base.SerializeOutRuntimeVariables(bw);

            // Detail must be non-null here or this throws.
            Detail.SerializeOut(bw);
        }

        public override void LoadDetailVariables( BaseMonitorStateDat state, HostTemplateContainer container )
        {
            // Assumes the state is the CPU StateDat; any other state type fails the cast.
            Detail = ((StateDat)state).Detail;
        }

        /// <summary>
        /// Reads only the detail, so the reader must already have consumed the result body written
        /// first by SerializeOutDetailVariables.
        /// </summary>
        public void SerializeInDetailVariables( BinaryReader br )
        {
            Detail = new CpuDetail( br );
        }

        public override void SerializeOutDetailVariables( BinaryWriter bw )
        {
            SerializeOut( bw );
            Detail.SerializeOut( bw );
        }

        #region Message

        public override string Message
        {
            get
            {
                // A stored message takes precedence over the text built from Items.
                if ( !String.IsNullOrEmpty( message ) )
                    return message;

                StringBuilder sb = new StringBuilder ();
                
                // If there's only one item, don't bother showing the device id...
                if ( Items.Count == 1 )
                    return String.Format( "Load: {0}%  ", Items[0].LoadPercentage );

                // ...otherwise, show the device id for each item...
                foreach ( CpuItemResult item in Items )
                {
                    if ( sb.Length > 0 )
                        sb.AppendLine();

                    // For example, items CPU0 at 40 and CPU1 at 60 give two lines, "CPU0 Load:
                    // 40%" and "CPU1 Load: 60%", each with two trailing spaces; no items give an
                    // empty string.
                    sb.Append( String.Format( "{0} Load: {1}%  ", item.DeviceId, item.LoadPercentage ) );
                }

                return sb.ToString();
            }
        }

        public override string SaveMessage
        {
            get
            {
                // We don't want to save a message if the state is OK
                // Since a full result is stored for monitors initializing or recovering
                if ( MonitorState == MonitorStates.OK )
                    return null;

                // Otherwise, save the original result message
                return message;
            }
        }

        #endregion

        #region ToText

        /// <summary>
        /// Reads Detail.Name and Detail.Architecture directly, so Detail must be non-null; the
        /// column order here is the table's column order.
        /// </summary>
        public override void ToTxt( HostCfg hostCfg, AsciiTable tbl )
		{
            tbl.AddRow( new string[] { MonitorState.ToString (), hostCfg.LongDisplay,
                Detail.Name, Detail.Architecture, MaxClockSpeedString, NumberOfCoresString, AverageLoadString,
                MaxLoadString, TriggerMessage, StartTimeString } );
		}

        #endregion

        #region CalculateAverageAndMaximum & Properties

        /// <summary>
        /// Loads 30, 80 and 50 give a maximum of 80, the 80 item as highest, and an average of 160
        /// / 3 = 53 by integer division. The strict comparison keeps the first item on ties and
        /// returns null when there are no items or every load is 0.
        /// </summary>
        public CpuItemResult CalculateAverageAndMaximum()
        {
            maxLoad = 0;
            averageLoad = 0;
            int totalLoad = 0;
            CpuItemResult highestCpu = null;

            foreach ( CpuItemResult item in Items )
            {
                if ( item.LoadPercentage > maxLoad )
                {
                    highestCpu = item;
                }

                maxLoad = Math.Max( maxLoad, item.LoadPercentage );
                totalLoad += item.LoadPercentage;
            }
            if ( Items.Count > 0 )
            {
                averageLoad = (byte)( totalLoad / Items.Count );
            }

            return highestCpu;
        }

        public byte AverageLoad
        {
            get { return averageLoad; }
        }

        /// <summary>
        /// An average of 53 gives 47.
        /// </summary>
        public byte FreeAverageLoad
        {
            get { return (byte) (100 - averageLoad); }
        }

        public byte MaxLoad
        {
            get { return maxLoad; }
        }

        /// <summary>
        /// Each string property returns empty text when IsDataValid is false.
        /// </summary>
        public string MaxClockSpeedString
        {
            get
            {
                if ( !IsDataValid )
                    return String.Empty;
                return this.Detail.MaxClockSpeed.ToString ();
            }
        }

        public string NumberOfCoresString
        {
            get
            {
                if (!IsDataValid)
                    return String.Empty;
                return this.Detail.NumberOfCores.ToString ();
            }
        }

        public string AverageLoadString
        {
            get
            {
                if (!IsDataValid)
                    return String.Empty;
                return AverageLoad.ToString() + "%";
            }
        }

        public string FreeAverageLoadString
        {
            get
            {
                if (!IsDataValid)
                    return String.Empty;
                return ( 100 - AverageLoad ).ToString() + "%";
            }
        }

        public string MaxLoadString
        {
            get
            {
                if (!IsDataValid)
                    return String.Empty;
                return MaxLoad.ToString() + "%";
            }
        }

        #endregion
	}    
}
