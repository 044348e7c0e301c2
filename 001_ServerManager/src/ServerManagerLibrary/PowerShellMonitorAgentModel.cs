using System;
using System.IO;
using XPlatformShared.Util;
using XPlatformShared;
using XPlatformShared.Data;
using XPlatformShared.ErrorHandling;
using XPlatformShared.Agent;
using XPlatformShared.IO;

namespace ServerManagerLibrary
{
	/// <summary>
	/// Description of PowerShellMonitorAgentModel.
	/// </summary>
	[Serializable]
	public class PowerShellMonitorAgentModel : PowerShellMonitorModel
	{
		#region Constants
		private const byte VERSION_0 = (byte)0;
		#endregion
		
		#region Public Properties
		public bool IsContentsValid { get; private set; }
		public string Contents { get; private set; }
		#endregion
		
		#region Constructors
		public PowerShellMonitorAgentModel()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parent"></param>
		public PowerShellMonitorAgentModel(TemplateModel parent)
			: base(parent) { }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="br"></param>
		public PowerShellMonitorAgentModel(TemplateModel parent, BinaryReader br)
			: base(parent, br) { }

		/// <summary>
		/// Copy Constructor Initializes a new instance of the PowerShellMonitorAgentModel class
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="model"></param>
		public PowerShellMonitorAgentModel(TemplateModel parent, PowerShellMonitorModel model)
			: base(parent, model) { }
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
            // Same as version != 0. Only version 0 is accepted.
            if (version < VERSION_0 || version > VERSION_0)
                throw new VersionException(this, version);

            // The flag comes before the text. A reader must check it, because Contents may hold an
            // error message instead of the script.
            this.IsContentsValid = br.ReadBoolean();
            this.Contents = br.ReadString();
        }

        /// <summary>
        /// Serializes out the instance based on the BinaryWriter
        /// </summary>
        /// <param name="bw"></param>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            // Each write re-reads the file at FileName and overwrites Contents, so the stored text
            // follows the file at save time.
            try
            {
                this.Contents = XPlatformShared.IO.XFile.FileToString(this.FileName);
                bw.Write(true);
            }
            catch (Exception ex)
            {
                // When the read fails, the flag is false and the exception message is written in
                // place of the script text.
                bw.Write(false);
                this.Contents = ex.Message;
            }

            bw.WriteString(this.Contents);
        }
        #endregion
	}
}
