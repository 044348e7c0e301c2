/*
 * Stores which columns and result filters a host inventory report uses, as one private boolean per
 * option. Each public property marks the model dirty only when its value actually changes. Copy
 * and the two serialize methods must list the same fields: SerializeOut always writes version 3
 * with every flag, and SerializeIn reads the base data, a version byte from 0 to 3, then the flags
 * in that same order. Locale is read from version 1 on, the MAC and IP flags from version 2, and
 * template count from version 3. HostInventoryReportResultModel.ToRow reads these flags to decide
 * which cells a row gets.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    #region HostInventoryReportModel

    /// <summary>
    /// Constructor and Serialize method
    /// </summary>
    [Serializable]
    public class HostInventoryReportModel : BaseReportTypeModel
    {
        #region Member Variables

        #region Legacy
        // Versions
        private const byte VERSION_0 = 0;
        /// <summary>
        /// Version 1 adds the locale flag, stored right after the OS build number flag.
        /// </summary>
        private const byte VERSION_1 = 1;
        /// <summary>
        /// Version 2 adds the MAC address, local IP and remote IP flags, stored after the message
        /// flag.
        /// </summary>
        private const byte VERSION_2 = 2;
        /// <summary>
        /// SerializeOut always writes this version, so it must stay the highest one SerializeIn
        /// accepts.
        /// </summary>
        private const byte VERSION_3 = 3; // Added Template Count

        // Legacy options
        private bool hideInfoResults;
        private bool hideErrorResults;
        private bool statusImage;
        private bool status;
        private bool host;
        private bool osVersion;
        private bool osBuildNumber;
        /// <summary>
        /// These three flags and the two hide flags are not set by the ReportModel constructor, so
        /// a new report starts with them false; every other column flag starts true there.
        /// </summary>
        private bool macAddress;
        private bool localIp;
        private bool remoteIp;
        private bool locale;
        private bool architecture;
        private bool cores;
        private bool clockSpeed;
        private bool memory;
        private bool clientProduct;
        private bool clientVersion;
        private bool lastConnection;
        private bool lastInventory;
        private bool message;
        private bool templateCount;
        // End Legacy
        #endregion

        #endregion

        #region Enums/Properties
        /// <summary>
        /// The report type
        /// </summary>
        public override ReportTypes Type
        {
            get
            {
                return ReportTypes.HostInventory;
            }
        }

        /// <summary>
        /// The default name.
        /// </summary>
        public override string DefaultName
        {
            get
            {
                return Resources.REPORT_NAME_HOST_INVENTORY;
            }
        }

        /// <summary>
        /// The Report type description.
        /// </summary>
        public override string Description
        {
            get
            {
                return Resources.REPORT_NAME_HOST_INVENTORY_DESC;
            }
        }

        /// <summary>
        /// Get the help topic used for this report model
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                // Unlike DefaultName and Description, this is a fixed literal rather than a
                // resource lookup.
                return "Report Host Inventory";
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The Host Inventory Report Model class
        /// </summary>
        public HostInventoryReportModel()
        {

        }

        /// <summary>
        /// The Host Inventory Report Model class
        /// </summary>
        /// <param name="reportModel">The report model</param>
        public HostInventoryReportModel(ReportModel reportModel)
            : base(reportModel)
        {
            // Gives a new report every column except MAC address, local IP and remote IP, with
            // neither info nor error results hidden, since those fields keep their default false.
            statusImage = true;
            status = true;
            osVersion = true;
            osBuildNumber = true;
            host = true;
            locale = true;
            architecture = true;
            cores = true;
            clockSpeed = true;
            memory = true;
            clientProduct = true;
            clientVersion = true;
            lastConnection = true;
            lastInventory = true;
            message = true;
            templateCount = true;
        }

        /// <summary>
        /// The Host Inventory Report Model class
        /// </summary>
        /// <param name="parent">The report model</param>
        /// <param name="br">The byte buffer</param>
        public HostInventoryReportModel(ReportModel parent, BinaryReader br)
            : base(parent, br)
        {

        }

        /// <summary>
        /// The Host Inventory Report Model class
        /// </summary>
        /// <param name="parent">The report model</param>
        /// <param name="model">The report type model</param>
        public HostInventoryReportModel(ReportModel parent, HostInventoryReportModel model)
            : base(parent)
        {
            // Copy runs after the base constructor, so every flag comes from model; none of the
            // defaults set by the ReportModel-only constructor apply here.
            Copy(model);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Copy another model
        /// </summary>
        /// <param name="baseModel">The model to copy from</param>
        public override void Copy(BaseModel baseModel)
        {
            // The base fields are copied first, whatever the type of baseModel.
            base.Copy(baseModel);
            // The as cast gives null for a model of another type; then only base fields are copied
            // and this model's flags keep their current values.
            HostInventoryReportModel model = baseModel as HostInventoryReportModel;
            if (model != null)
            {
                // All twenty-one flags are copied; a new flag must be added here as well as in
                // both serialize methods.
                hideInfoResults = model.hideInfoResults;
                hideErrorResults = model.hideErrorResults;
                macAddress = model.macAddress;
                localIp = model.localIp;
                remoteIp = model.remoteIp;
                statusImage = model.statusImage;
                status = model.status;
                host = model.host;
                osVersion = model.osVersion;
                osBuildNumber = model.osBuildNumber;
                locale = model.locale;
                architecture = model.architecture;
                cores = model.cores;
                clockSpeed = model.clockSpeed;
                memory = model.memory;
                clientProduct = model.clientProduct;
                clientVersion = model.clientVersion;
                lastConnection = model.lastConnection;
                lastInventory = model.lastInventory;
                message = model.message;
                templateCount = model.templateCount;
            }
        }
        #endregion

        #region Display Properties
        /// <summary>
        /// Display type for report type. Used in the filter dialog.
        /// </summary>
        public override string DisplayType
        {
            get
            {
                // The filter dialog shows the same text as the default report name.
                return this.DefaultName;
            }
        }

        // Specific options
        #region Host Options
        /// <summary>
        /// Should the info results be hidden?
        /// </summary>
        public bool HideInfoResults
        {
            get
            {
                return this.hideInfoResults;
            }
            set
            {
                // Assigning the current value leaves isDirty untouched, so only a real change
                // marks the model for saving; every other option setter below works the same way.
                if (hideInfoResults != value)
                {
                    this.hideInfoResults = value;
                    isDirty = true;
                }
            }
        }
        

        /// <summary>
        /// Should the error results be hidden?
        /// </summary>
        public bool HideErrorResults
        {
            get
            {
                return this.hideErrorResults;
            }
            set
            {
                if (hideErrorResults != value)
                {
                    this.hideErrorResults = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Should the status image be included?
        /// </summary>
        public bool StatusImage
        {
            get
            {
                // In ToRow this column holds the raw result state, while Status adds the same
                // state as a string; ToRow returns an empty row if its type model, host, status or
                // inventory is null.
                return statusImage;
            }
            set
            {
                if (statusImage != value)
                {
                    statusImage = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Should the status string be included?
        /// </summary>
        public bool Status
        {
            get
            {
                return status;
            }
            set
            {
                if (status != value)
                {
                    status = value;
                    isDirty = true;
                }
            }

        }

        /// <summary>
        /// Should the host be included?
        /// </summary>
        public bool Host
        {
            get
            {
                // ToRow fills this column with the host model's ToString text.
                return host;
            }
            set
            {
                if (host != value)
                {
                    host = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Should the OS be included?
        /// </summary>
        public bool OSVersion
        {
            get
            {
                return osVersion;
            }
            set
            {
                if (osVersion != value)
                {
                    osVersion = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Controls the OS build number column, which ToRow fills from the inventory's build
        /// number.
        /// </summary>
        public bool OSBuildNumber
        {
            get
            {
                return osBuildNumber;
            }
            set
            {
                if (osBuildNumber != value)
                {
                    osBuildNumber = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Should the MAC address be included?
        /// </summary>
        public bool MacAddress
        {
            get
            {
                return macAddress;
            }
            set
            {
                if (macAddress != value)
                {
                    macAddress = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Should the local IP be included?
        /// </summary>
        public bool LocalIp
        {
            get
            {
                return localIp;
            }
            set
            {
                if (localIp != value)
                {
                    localIp = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Should the remote IP be included?
        /// </summary>
        public bool RemoteIp
        {
            get
            {
                return remoteIp;
            }
            set
            {
                if (remoteIp != value)
                {
                    remoteIp = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Should the Locale be included?
        /// </summary>
        public bool Locale
        {
            get
            {
                // ToRow adds this column right after the OS build number, matching the order in
                // which the flags are serialized.
                return locale;
            }
            set
            {
                if (locale != value)
                {
                    locale = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Should the Architecture be included?
        /// </summary>
        public bool Architecture
        {
            get
            {
                return architecture;
            }
            set
            {
                if (architecture != value)
                {
                    architecture = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Should the Cores be included?
        /// </summary>
        public bool Cores
        {
            get
            {
                // ToRow puts null in this cell when the inventory reports zero or fewer cores, so
                // an unknown count shows as empty rather than 0.
                return cores;
            }
            set
            {
                if (cores != value)
                {
                    cores = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Should the Clock Speed be included?
        /// </summary>
        public bool ClockSpeed
        {
            get
            {
                // ToRow uses the CPU monitor's maximum clock speed string for this column.
                return clockSpeed;
            }
            set
            {
                if (clockSpeed != value)
                {
                    clockSpeed = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Should the Memory be included?
        /// </summary>
        public bool Memory
        {
            get
            {
                // ToRow uses the memory monitor's total string for this column.
                return memory;
            }
            set
            {
                if (memory != value)
                {
                    memory = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Should the Client Product be included?
        /// </summary>
        public bool ClientProduct
        {
            get
            {
                return clientProduct;
            }
            set
            {
                if (clientProduct != value)
                {
                    clientProduct = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Should the Client Version be included?
        /// </summary>
        public bool ClientVersion
        {
            get
            {
                return clientVersion;
            }
            set
            {
                if (clientVersion != value)
                {
                    clientVersion = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Should the Last Connection be included?
        /// </summary>
        public bool LastConnection
        {
            get
            {
                return lastConnection;
            }
            set
            {
                if (lastConnection != value)
                {
                    lastConnection = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Should the Last Inventory be included?
        /// </summary>
        public bool LastInventory
        {
            get
            {
                return lastInventory;
            }
            set
            {
                if (lastInventory != value)
                {
                    lastInventory = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Should the message be included?
        /// </summary>
        public bool Message
        {
            get
            {
                // ToRow takes the result model's display message for this column, and it is the
                // last cell of the row.
                return message;
            }
            set
            {
                if (message != value)
                {
                    message = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Should the Template Count be included?
        /// </summary>
        public bool TemplateCount
        {
            get
            {
                return templateCount;
            }
            set
            {
                if (templateCount != value)
                {
                    templateCount = value;
                    isDirty = true;
                }
            }
        }

        #endregion
        #endregion
        #region Serialize Methods
        /// <summary>
        /// Serialize the byte buffer into a class.
        /// </summary>
        /// <param name="br">The byte buffer to read the class from.</param>
        public override void SerializeIn(BinaryReader br)
        {
            // Base data comes first, matching the order SerializeOut writes it.
            base.SerializeIn(br);

            byte version = br.ReadByte();
            // Versions 0 to 3 are accepted; a higher version throws VersionException before any
            // flag of this type is read.
            if (version < VERSION_0 || version > VERSION_3)
            {
                throw new VersionException(this, version);
            }

            // Flags are read in exactly the order SerializeOut writes them; a version 3 record is
            // one version byte plus 21 one-byte booleans, 22 bytes after the base data.
            this.hideInfoResults = br.ReadBoolean();
            this.hideErrorResults = br.ReadBoolean();
            statusImage = br.ReadBoolean();
            status = br.ReadBoolean();
            host = br.ReadBoolean();
            osVersion = br.ReadBoolean();
            osBuildNumber = br.ReadBoolean();
            // A version 0 record has 16 flags and no locale byte, so reading one here would shift
            // every later flag by one byte.
            if (version > VERSION_0)
            {
                locale = br.ReadBoolean();
            }
            else
            {
                // Older reports had no locale option, so the column is turned on for them.
                locale = true;
            }
            architecture = br.ReadBoolean();
            cores = br.ReadBoolean();
            clockSpeed = br.ReadBoolean();
            memory = br.ReadBoolean();
            clientProduct = br.ReadBoolean();
            clientVersion = br.ReadBoolean();
            lastConnection = br.ReadBoolean();
            lastInventory = br.ReadBoolean();
            message = br.ReadBoolean();

            // Other Options
            if (version > VERSION_1)
            {
                // Only version 2 and later hold these three flags, 20 flags in all for version 2;
                // for an older record they keep whatever value they had before the read.
                macAddress = br.ReadBoolean();
                localIp = br.ReadBoolean();
                remoteIp = br.ReadBoolean();
            }

            if (version > VERSION_2)
            {
                // Only version 3 holds this flag; for a version 2 record it is not read and keeps
                // its previous value.
                templateCount = br.ReadBoolean();
            }
        }

        /// <summary>
        /// Write this class into a byte buffer
        /// </summary>
        /// <param name="bw">The byte buffer to write into</param>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // The version byte is always 3, so every flag below is written, even those an older
            // reader would not expect.
            bw.Write(VERSION_3);

            bw.Write(hideInfoResults);
            bw.Write(hideErrorResults);
            bw.Write(statusImage);
            bw.Write(status);
            bw.Write(host);
            bw.Write(osVersion);
            bw.Write(osBuildNumber);
            // Locale is written right after the build number, the place SerializeIn reads it from
            // version 1 on.
            bw.Write(locale);
            bw.Write(architecture);
            bw.Write(cores);
            bw.Write(clockSpeed);
            bw.Write(memory);
            bw.Write(clientProduct);
            bw.Write(clientVersion);
            bw.Write(lastConnection);
            bw.Write(lastInventory);
            bw.Write(message);

            // Other Options
            bw.Write(macAddress);
            // The MAC address, local IP and remote IP flags follow message in this order, matching
            // the version 2 read in SerializeIn.
            bw.Write(localIp);
            bw.Write(remoteIp);

            // Version 3
            bw.Write(templateCount);
        }
        #endregion
    }
    #endregion
}
