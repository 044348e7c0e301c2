using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.IO;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Report Result Model
    /// </summary>
    public class HostInventoryReportResultModel : BaseModel
    {
        #region Member Variables
        private const byte VERSION_0 = 0;
        #endregion

        #region Report Related
        /// <summary>
        /// The host id
        /// </summary>
        public uint HostId
        {
            get
            {
                // Returns 0 when no inventory is attached.
                return Inventory?.Id ?? 0;
            }
        }
        #endregion

        #region Result Related
        /// <summary>
        /// The monitor status
        /// </summary>
        public MonitorStatusModel Status { get; set; }

        /// <summary>
        /// The host inventory
        /// </summary>
        public HostInventoryModel Inventory { get; set; }

        /// <summary>
        /// The result model
        /// </summary>
        public ResultModel ResultModel
        {
            get
            {
                // Status has no null check here, so Status must be set before this property or any
                // ToRow column that uses it is read.
                return Status.SResultModel.ResultModel;
            }
        }
        #endregion

        #region Template Related
        /// <summary>
        /// The report template
        /// </summary>
        public HostInventoryReportModel TypeModel { get; set; }

        /// <summary>
        /// The host model.
        /// </summary>
        public HostModel Host { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Construct a host inventory object
        /// </summary>
        public HostInventoryReportResultModel()
        {
        }

        /// <summary>
        /// Builds a result that is ready for ToRow. TypeModel and Host are not serialized, so a
        /// deserialized instance holds only Status and Inventory.
        /// </summary>
        public HostInventoryReportResultModel(HostInventoryReportModel typeModel, HostModel hostModel, MonitorStatusModel status, HostInventoryModel inventory)
        {
            this.TypeModel = typeModel;
            this.Host = hostModel;
            this.Status = status;
            this.Inventory = inventory;
        }

        /// <summary>
        /// Construct a host inventory object
        /// </summary>
        /// <param name="br">The buffer used to deserialize the object</param>
        public HostInventoryReportResultModel(BinaryReader br)
            : base(br)
        {

        }
        #endregion

        #region Serialize Methods
        /// <summary>
        /// Serialize the byte buffer into a class.
        /// </summary>
        /// <param name="br">The byte buffer to read the class from.</param>
        public override void SerializeIn(System.IO.BinaryReader br)
        {
            base.SerializeIn(br);

            byte version = br.ReadByte();
            // Only version 0 is accepted.
            if (version < VERSION_0 || version > VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // Status is read before Inventory to match the order used by SerializeOut.
            Status = new MonitorStatusModel(br);
            Inventory = new HostInventoryModel(br);
        }

        /// <summary>
        /// Write this class into a byte buffer
        /// </summary>
        /// <param name="bw">The byte buffer to write into</param>
        public override void SerializeOut(System.IO.BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            // Both Status and Inventory must be non-null before writing.
            Status.SerializeOut(bw);
            Inventory.SerializeOut(bw);
        }

        /// <summary>
        /// Convert the data of this model to a row.
        /// </summary>
        /// <returns>The row values for the selected columns</returns>
        public List<object> ToRow()
        {
            List<object> row = new List<object>();

            // Returns an empty row when any input is missing, so the caller gets zero cells
            // instead of an exception.
            if (TypeModel == null || Host == null || Status == null || Inventory == null)
            {
                return row;
            }

            // The order of these checks sets the column order, and each enabled switch adds
            // exactly one cell. The image column holds the state value itself, while the status
            // column holds its string.
            if (TypeModel.StatusImage)
            {
                // Status Image
                row.Add(ResultModel.State);
            }
            if (TypeModel.Status)
            {
                // Status
                row.Add(ResultModel.State.ToString());
            }
            if (TypeModel.Host)
            {
                row.Add(Host.ToString());
            }

            if (TypeModel.OSVersion)
            {
                row.Add(Inventory.OSVersion);
            }
            if (TypeModel.OSBuildNumber)
            {
                row.Add(Inventory.OSBulidNumber);
            }
            if (TypeModel.Locale)
            {
                row.Add(Inventory.Locale);
            }
            if (TypeModel.Architecture)
            {
                row.Add(Inventory.CpuMonitorRM.Architecture);
            }
            if (TypeModel.Cores)
            {
                // A core count of zero or less gives a null cell instead of 0, so the column stays
                // in place but shows nothing.
                if (Inventory.CpuMonitorRM.NumberOfCores > 0)
                {
                    row.Add(Inventory.CpuMonitorRM.NumberOfCores);
                }
                else
                {
                    row.Add(null);
                }
            }
            if (TypeModel.ClockSpeed)
            {

                row.Add(Inventory.CpuMonitorRM.MaxClockSpeedString);
            }
            if (TypeModel.Memory)
            {
                row.Add(Inventory.MemoryMonitorRM.TotalString);
            }
            if (TypeModel.ClientProduct)
            {
                row.Add(Inventory.ClientProduct);
            }
            if (TypeModel.ClientVersion)
            {
                row.Add(Inventory.ClientVersion);
            }
            if (TypeModel.LastConnection)
            {
                row.Add(Inventory.LastConnection);
            }
            if (TypeModel.LastInventory)
            {
                row.Add(Inventory.LastInventory);
            }
            if (TypeModel.Message)
            {
                row.Add(ResultModel.DisplayMessage);
            }

            return row;
        }
        #endregion
    }
}
