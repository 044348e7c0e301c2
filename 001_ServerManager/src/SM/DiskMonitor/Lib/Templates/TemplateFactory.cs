/*
 * Builds the template settings class that matches a template type; unknown types give null without
 * touching the stream.
 */
using System;
using System.IO;

namespace SM.DiskMonitor.Lib.Templates {
	public static class TemplateFactory {
		
		public static BaseTemplateCfg CreateCfgInstance(UInt32 id, TemplateTypes templateType, Byte version, BinaryReader br) {
			
			Type type = GetTemplateCfgType(templateType);
			
			if(type != null)
				return (BaseTemplateCfg)Activator.CreateInstance(type, id, version, br);
			
			return null;
		}
		
		
		static Type GetTemplateCfgType(TemplateTypes type) {
			
			switch(type) {
				case TemplateTypes.HOST_MONITOR:
					return typeof(Disks.HostCfgTemplate);
				case TemplateTypes.DIRECTORY_MONITOR:
					return typeof(Dirs.DirectoryCfgTemplate);
				default:
					break;
			}
			
			return null;
		}
	}
}
