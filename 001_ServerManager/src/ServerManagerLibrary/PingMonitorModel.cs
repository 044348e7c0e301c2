using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using XPlatformShared;
using XPlatformShared.Control;
using XPlatformShared.Data;
using XPlatformShared.ErrorHandling;
using XPlatformShared.Network;
using XPlatformShared.Util;
using XPlatformShared.LongTask;

namespace ServerManagerLibrary
{
	/// <summary>
	/// Template that pings hosts with a set timeout and packet size and reports round-trip times as
	/// a TimeSpan column.
	/// </summary>
	[Serializable]
	public class PingMonitorModel : BaseTemplateTypeModel
	{
		#region Constants
		private const byte VERSION_0 = (byte)0;
		private const int DEFAULT_TIMEOUT = 1000;
		private const int DEFAULT_BUFFER_LENGTH = 32;
		#endregion

		#region Private Variables
		private int timeout;
		private int bufferLength;
		#endregion


		/// <summary>
		/// Get the type of template
		/// </summary>
		public override TemplateTypes Type
		{
			get { return TemplateTypes.PingMonitor; }
		}

		/// <summary>
		/// Get the sub-type of template
		/// </summary>
		public override TemplateSubTypes SubType
		{
			get { return TemplateSubTypes.PingMonitor; }
		}

		/// <summary>
		/// Gets the type of results this template object has
		/// </summary>
		public override ResultTypes ResultType
		{
			get { return ResultTypes.PingMonitor; }
		}
		
		/// <summary>
		/// Gets the display type name
		/// </summary>
		public override string DisplayParentType
		{
			get { return DisplayType; }
		}

		/// <summary>
		/// Gets the display type name
		/// </summary>
		public override string DisplayType
		{
			get { return Resources.TEMPLATE_PING_MONITOR; }
		}

		/// <summary>
		/// Gets the display type description
		/// </summary>
		public override string Description
		{
			get { return Resources.TEMPLATE_PING_MONITOR_DESC; }
		}

		public override bool SupportsScan
		{
			get { return true; }
		}

		public override bool SupportsRealTime
		{
			get { return false ; }
		}

		public override bool SupportsReportExecution
		{
			get { return true; }
		}

		public override bool SupportsErrorRate
		{
			get { return true; }
		}

		public override bool SupportsWarningTrigger
		{
			get { return true; }
		}

		public override bool SupportsCriticalTrigger
		{
			get { return false; }
		}

        public override bool SupportsTest
        {
            get { return true; }
        }

		public override bool AutoSelectLocalHost
		{
			get { return false; }
		}
        /// <summary>
        /// Gets options that can be selected for a summary report
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<ColumnModel> SummaryReportOptions()
        {
            // This key must match the one GetCells looks up. The tag "{ROUND_TRIP_TIME}" in
            // GetVariableTags names the same value.
            yield return new ColumnModel("ROUND_TRIP_TIME", DataTableDataTypes.TIMESPAN, true);
        }

        /// <summary>
        /// Get the variables the supports percentile trigger options
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<string> GetVariableTags()
        {
            yield return "{ROUND_TRIP_TIME}";
        }

        /// <summary>
        /// Gets the cell values of the result for the table
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="rm"></param>
        public override IEnumerable<object> GetCells(DataTableEx dt, ResultModel rm)
        {
            // pmrm is null when rm is another result type. It is only dereferenced when the data
            // is valid.
            PingMonitorResultModel pmrm = rm as PingMonitorResultModel;

            // If the table has no round-trip column, no cell is yielded at all.
            if (dt.GetColumnFromKey("ROUND_TRIP_TIME") != null)
            {
                // Invalid data still yields a null cell, so the cells stay aligned with the
                // columns. For example, a RoundTripTime of 250 becomes 00:00:00.250.
                if (rm.IsDataValid)
                    yield return TimeSpan.FromMilliseconds(pmrm.RoundTripTime);
                else
                    yield return null;
            }
        }

		#region Constructor
		public PingMonitorModel() { }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parent"></param>
		public PingMonitorModel(TemplateModel parent)
			: base(parent)
		{
			this.SetDefaultValues();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="br"></param>
		public PingMonitorModel(TemplateModel parent, BinaryReader br)
			: base(parent, br) { }

		/// <summary>
		/// Copy Constructor Initializes a new instance of the PingMonitorModel class
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="model"></param>
		public PingMonitorModel(TemplateModel parent, PingMonitorModel model)
			: base(parent, model)
		{
			// Copy assigns the fields directly, so the new copy is not marked dirty.
			this.Copy(model);
		}
		#endregion

		#region Functions
		/// <summary>
		/// Copy from the model
		/// </summary>
		/// <param name="baseModel"></param>
		public override void Copy(BaseModel baseModel)
		{
			base.Copy(baseModel);

			var model = baseModel as PingMonitorModel;
			// A model of another type copies only the base state and leaves timeout and
			// bufferLength unchanged.
			if (model == null)
				return;

			this.timeout = model.timeout;
			this.bufferLength = model.bufferLength;
		}

        /// <summary>
        /// Set the default values for members
        /// </summary>
        private void SetDefaultValues()
        {
            // Uses the setters, so a new instance is marked dirty.
            this.Timeout = DEFAULT_TIMEOUT;
            this.BufferLength = DEFAULT_BUFFER_LENGTH;
        }
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the timeout
		/// </summary>
		public int Timeout
		{
			get { return this.timeout; }
			set
			{
				if (this.timeout != value)
				{
					this.timeout = value;
					this.isDirty = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the buffer length
		/// </summary>
		public int BufferLength
		{
			get { return this.bufferLength; }
			set
			{
				if (this.bufferLength != value)
				{
					this.bufferLength = value;
					this.isDirty = true;
				}
			}
		}
		#endregion

        #region Serialization
        /// <summary>
        /// Serializes in the instance based on the BinaryReader
        /// </summary>
        /// <param name="br"></param>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if (version != VERSION_0)
                throw new VersionException(this, version);

			// Two Int32 values of 4 bytes each, read in the same order SerializeOut writes them:
			// timeout first, then bufferLength.
			this.timeout = br.ReadInt32();
			this.bufferLength = br.ReadInt32();
        }

        /// <summary>
        /// Serializes out the instance based on the BinaryWriter
        /// </summary>
        /// <param name="bw"></param>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            bw.Write(this.timeout);
            bw.Write(this.bufferLength);
        }
        #endregion

		#region Equals
		/// <summary>
		/// Returns a value indicating if the objects are equal
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj))
				return true;

			PingMonitorModel model = obj as PingMonitorModel;
			if (model == null)
				return false;

			// Only these two fields are compared. Base-class state is not part of equality.
			return this.timeout == model.timeout &&
				   this.bufferLength == model.bufferLength;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion
	}
}
