using System;
using System.Linq;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ServerManagerLibrary
{
    #region Serializable Model

    /// <summary>
    /// POP3 check model. It adds no fields of its own, so its stored form is the base data followed
    /// by one version byte.
    /// </summary>
    [System.Serializable]
    public class Pop3MonitorModel : BaseTcpServerMonitorModel
    {
        #region PUBLIC CONSTANTS
        /// <summary>
        /// Only this version is accepted when reading. Any other byte stops the load with a
        /// VersionException.
        /// </summary>
        private const Byte VERSION_0 = 0;    // initial version
        #endregion

        #region DEFAULT PORT VALUES

        /// <summary>
        /// 110 is the standard plain POP3 port, and 995 is POP3 with TLS from the start of the
        /// connection.
        /// </summary>
        public override UInt16 DEFAULT_PORT { get { return 110; } }
        public override UInt16 DEFAULT_SSL_PORT { get { return 995; } }
        #endregion

        #region IModel Methods

        public override Templates.TemplateTypes Type
        {
            get { return Templates.TemplateTypes.Pop3Monitor; }
        }

        public override Templates.TemplateSubTypes SubType
        {
            get { return Templates.TemplateSubTypes.Pop3Monitor; }
        }

        public override Templates.ResultTypes ResultType
        {
            get { return Templates.ResultTypes.Monitor; }
        }

        /// <summary>
        /// Display name for parent template type.
        /// </summary>
        public override string DisplayParentType
        {
            // This template has no separate parent name, so the parent display name is the same
            // text as its own.
            get { return DisplayType; }
        }

        /// <summary>
        /// Display name for this template type/subtype.
        /// </summary>
        public override string DisplayType
        {
            get
            {
                return Resources.TEMPLATE_POP3_MONITOR;
            }
        }

        /// <summary>
        /// A brief description of this template.
        /// </summary>
        public override string Description
        {
            get { return Resources.TEMPLATE_POP3_MONITOR_DESC; }
        }

        /// <summary>
        /// Indicates whether instances of this template support the Scan action.
        /// </summary>
        public override bool SupportsScan
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates whether instances of this template support RealTime mode.
        /// </summary>
        public override bool SupportsRealTime
        {
            get { return false; }
        }

        /// <summary>
        /// Indicates whether instances of this template support the Report action.
        /// </summary>
        public override bool SupportsReportExecution
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates whether instances of this template support the ErrorRate feature.
        /// </summary>
        public override bool SupportsErrorRate
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates whether instances of this template support the Warning criteria.
        /// </summary>
        public override bool SupportsWarningTrigger
        {
            // Only the critical trigger is offered. Warning criteria stay off for this check.
            get { return false; }
        }

        /// <summary>
        /// Indicates whether instances of this template support the Critical criteria.
        /// </summary>
        public override bool SupportsCriticalTrigger
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates whether the server supports the Test feature.
        /// </summary>
        public override bool SupportsTest
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates whether instances of the server should auto-select "localhost" as 
        /// the AutoSelectHost value for new instances added from a host node.
        /// </summary>
        public override bool AutoSelectLocalHost
        {
            get { return false; }
        }
        #endregion

        #region CLASS BEGINS
         public Pop3MonitorModel()
        {
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// Create a new instance as a child of the specified template.
        /// </summary>
        /// <param name="parent">The template that owns this instance.</param>
        public Pop3MonitorModel(TemplateModel parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Initialize a new instance by deserializing a BinaryReader.
        /// </summary>
        public Pop3MonitorModel(TemplateModel parent, BinaryReader br)
            : base(parent, br)
        {
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// Initialize a new instance from an existing instance.
        /// </summary>
        public Pop3MonitorModel(TemplateModel parent, Pop3MonitorModel model)
            : base(parent, model)
        {
        }
        #endregion

        #region ISerializeModel Methods

        public override void SerializeIn(BinaryReader br)
        {
            // Base fields come first in the stream, so they must be read before the version byte,
            // in the order SerializeOut writes them.
            base.SerializeIn(br);

            // ReadByte takes one byte, so the version is 0 to 255 before it is widened to Int32.
            Int32 v = br.ReadByte();
            if (v != VERSION_0)
                throw new VersionException(this, v);
        }

        //---------------------------------------------------------------------

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // VERSION_0 is a Byte constant, so this writes exactly one byte, which SerializeIn
            // reads back.
            bw.Write(VERSION_0);
        }
        #endregion

     
        #region GetHashCode

        public override bool Equals(object obj)
        {
            // The same reference counts as equal with no further checks.
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            else if (!(obj is Pop3MonitorModel))
            {
                return false;
            }
            else
            {
                // Null and other types fail the type check, but a derived type passes it. With no
                // fields of its own, the base comparison decides.
                return base.Equals(obj);
            }
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// Override base implementation in order to eliminate a warning message.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash comes from the base, in line with Equals deferring to the base.
            return base.GetHashCode();
        }
        #endregion
    }
    #endregion
}
