/*
 * Creates idle-file templates from three sources: a binary stream, database records read through
 * SqlAdapter, and the editing control. It also copies a template back into the control for
 * editing. Saving deletes the stored template for the host before writing it again.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Security.Principal;
using ServerManager.Lib.OperatingSystems.Unix;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors;
using ServerManager.Lib.Db;
using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;
using ServerManager.Lib.Data;
using ServerManager.Lib.Security;
using ServerManager.Lib.Src.Lib.Net.Sockets.IpList;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile
{
	public class IdleFileTemplateFactory : BaseTemplateWithActionRulesFactory
	{
        public IdleFileTemplateFactory()
            : base()
        {
        }

        public override TemplateTypes Type
        {
            get
            {
                return TemplateTypes.IdleFile;
            }
        }
      
        public override String DefaultName
        {
            get
            {
                return Resources.STR_IDLE_FILE_TEMPLATE_DEFAULT_NAME;
            }
        }

        public override Object CreateControl()
        {
            return new IdleFileCtrl();
        }

        public override TemplateCfg CreateTemplateCfg( BinaryReader br, Byte version )
        {
            // Delegates to IdleFileTemplateCfg's binary constructor, which passes the stored
            // version on to each mask and action setting.
            return new IdleFileTemplateCfg( br, version );
        }

        public override TemplateCfg CreateTemplateCfg( SqlAdapter adapter )
        {
            IdleFileTemplateCfg template = new IdleFileTemplateCfg();

            template.Name = adapter.name.ToString();
            template.Description = adapter.description.ToString();
            template.StartDT = adapter.getDateTime( "start_date_time" );
            template.LastModifiedDT = adapter.getDateTime( "last_modified_dt" );
            template.IntervalType = (IntervalTypes)adapter.getByte( "interval_type" );
            template.IntervalValue = adapter.getByte( "interval_value" );

            List<MaskCfg> masks = new List<MaskCfg>();

            // Masks come from a separate recordset named after the template recordset plus "Mask";
            // each row gives a key and a threshold in minutes, so a value of 15 becomes a
            // 15-minute TimeSpan.
            adapter.read( IdleFileTemplateDat.recordsetName() + "Mask" );

            while( adapter.next() == true )
            {
                masks.Add( new MaskCfg(
                    adapter.getString( "mask_key" ),
                    adapter.getTimeSpanFromMinutes( "threshold" ) ) );
            }
            template.MaskCfgs = masks.ToArray();

            template.CriticalActionsCfg = new IdleFileActionsCfg();
            template.CriticalActionsCfg.ActionRulesCfg = createActionRulesCfg( TemplateDat.IdleFile, adapter );
            template.CriticalActionsCfg.SetActionsCfgXml( TemplateDat.IdleFile, adapter );

            // The error settings come from the same calls on the same adapter as the critical
            // settings, so both start from the same rules and actions data.
            template.ErrorActionsCfg = new IdleFileActionsCfg();
            template.ErrorActionsCfg.ActionRulesCfg = createActionRulesCfg( TemplateDat.IdleFile, adapter );
            template.ErrorActionsCfg.SetActionsCfgXml( TemplateDat.IdleFile, adapter );

            template.IgnoreFileNotFoundErrors = adapter.getBoolean( "ignore_file_not_found_errors" );
            template.RetainHistory = adapter.getBoolean( "retain_history" );

            return template;
        }

        /// <summary>
        /// The action settings are copied, so later edits in the control don't change the new
        /// template; the mask array is assigned directly and is shared with the control.
        /// </summary>
        public override TemplateCfg CreateTemplateCfg( BaseCtrl ctrl )
        {
            TemplateCfg template = new IdleFileTemplateCfg();

            SetBaseProperties( ctrl, template );

            IdleFileCtrl templateCtrl = (IdleFileCtrl)ctrl;

            ((IdleFileTemplateCfg)template).MaskCfgs = templateCtrl.MaskCfgs;
            ((IdleFileTemplateCfg)template).CriticalActionsCfg = (IdleFileActionsCfg)templateCtrl.CriticalActionsCfg.Copy();
            ((IdleFileTemplateCfg)template).ErrorActionsCfg = (IdleFileActionsCfg)templateCtrl.ErrorActionsCfg.Copy();
            ((IdleFileTemplateCfg)template).IgnoreFileNotFoundErrors = templateCtrl.IgnoreFileNotFoundErrors;
            ((IdleFileTemplateCfg)template).RetainHistory = templateCtrl.RetainHistory;

            return template;
        }

		public override void SetControlInfo( BaseCtrl ctrl, TemplateCfg templateCfg )
		{
			IdleFileCtrl templateCtrl = (IdleFileCtrl)ctrl;
			IdleFileTemplateCfg templateInfo = (IdleFileTemplateCfg)templateCfg;
		
			SetBaseControlInfo( ctrl, templateCfg );
			
            // The control gets the template's mask array itself but copies of the action settings.
            templateCtrl.MaskCfgs = templateInfo.MaskCfgs;
            templateCtrl.CriticalActionsCfg = (IdleFileActionsCfg)templateInfo.CriticalActionsCfg.Copy();
            templateCtrl.ErrorActionsCfg = (IdleFileActionsCfg)templateInfo.ErrorActionsCfg.Copy();
            templateCtrl.IgnoreFileNotFoundErrors = templateInfo.IgnoreFileNotFoundErrors;
            templateCtrl.RetainHistory = templateInfo.RetainHistory;
        }

		/// <summary>
		/// Deletes the stored records for this host and template, then saves the current ones, so a
		/// save replaces what was stored instead of adding to it.
		/// </summary>
		public override void SaveTemplateCfg( HostCfg hostCfg, TemplateCfg templateCfg )
		{
			IdleFileTemplateDat dat = new IdleFileTemplateDat();

            dat.Delete( hostCfg, templateCfg );
			dat.Save( hostCfg, templateCfg );
		}
	}
}
