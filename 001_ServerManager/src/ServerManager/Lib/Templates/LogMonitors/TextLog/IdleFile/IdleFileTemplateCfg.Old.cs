/*
 * Holds the idle-file template settings: the masks with their thresholds, the critical and error
 * action settings, and two switches for missing files and history. The binary constructor and
 * SerializeOut must keep one layout after the base data: mask count, each mask, critical actions,
 * error actions, IgnoreFileNotFoundErrors, then RetainHistory.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using ServerManager.Lib.Db;
using ServerManager.Lib.Daps;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Dap;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Security;
using ServerManager.Lib.IO;
using ServerManager.Lib.Config.File;
using ServerManager.Lib.OperatingSystems.Mac;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile
{
	/// <summary>
	/// Summary description for IdleFileTemplateCfg.
	/// </summary>
	public class IdleFileTemplateCfg : BaseTemplateCfg
	{
        /// <summary>
        /// The monitor scans the masks in array order; each mask carries its own idle threshold in
        /// ticks.
        /// </summary>
        public MaskCfg[] MaskCfgs;
        /// <summary>
        /// When set, missing files and unmatched masks don't raise errors during a run.
        /// </summary>
        public Boolean IgnoreFileNotFoundErrors;
        public Boolean RetainHistory;

		public IdleFileTemplateCfg()
            : base()
		{
		}

        public IdleFileTemplateCfg( BinaryReader br, Byte version )
            : base( br )
        {
            // The count comes first so the array can be sized before each mask is read.
            Int32 c = br.ReadInt32();
            this.MaskCfgs = new MaskCfg[ c ];
            for( Int32 i = 0; i < c; ++i )
            {
                this.MaskCfgs[ i ] = new MaskCfg( br, version );
            }

            this.CriticalActionsCfg = new IdleFileActionsCfg( br, version );
            this.ErrorActionsCfg = new IdleFileActionsCfg( br, version );
            this.IgnoreFileNotFoundErrors = br.ReadBoolean();
            this.RetainHistory = br.ReadBoolean();
        }
        
        public override void SerializeOut( BinaryWriter bw, Byte version )
        {
            base.SerializeOut( bw, version );

            bw.Write( this.MaskCfgs.Length );

            foreach( MaskCfg temp in this.MaskCfgs )
            {
                temp.SerializeOut( bw, version );
            }

            ((IdleFileActionsCfg)this.CriticalActionsCfg).SerializeOut( bw, version );
            ((IdleFileActionsCfg)this.ErrorActionsCfg).SerializeOut( bw, version );

            bw.Write( this.IgnoreFileNotFoundErrors );
            bw.Write( this.RetainHistory );
        }
 
        public override TemplateTypes Type
        {
            get
            {
                return TemplateTypes.IdleFile;
            }
        }

        public override Boolean IsEditable
        {
            get
            {
                return true;
            }
        }
    }
}
