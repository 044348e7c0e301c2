/*
 * Pairs one host config with one template config as a single serializable monitor identity. Keys
 * and names come from the two ids (a 64-bit hash, a document view key, an output folder name) and
 * display text from the configs. SynchronizePointerObject swaps in the current config objects from
 * the dats by id, for copies that came through serialization.
 */
using System;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors
{
    [Serializable]
    public class HostTemplateContainer
    {
        protected HostCfg hostCfg;
        protected TemplateCfg templateCfg;

        public HostTemplateContainer(
            HostCfg hostCfg, 
            TemplateCfg templateCfg)
        {
            this.hostCfg = hostCfg;
            this.templateCfg = templateCfg;
        }

        public Dats Dats
        {
            get { return hostCfg.Dats; }
        }

        public UInt64 HashCode
        {
            // Host id fills the upper 32 bits and template id the lower, e.g. host 2 and template
            // 5 give 8589934597.
            get { return ((UInt64)hostCfg.Id << 32) | templateCfg.Id; }
        }

        public HostCfg HostCfg
        {
            get 
            {
                return hostCfg;                
            }
            set
            {
                hostCfg = value;
            }
        }

        public TemplateCfg TemplateCfg
        {
            get 
            {
                return templateCfg;                
            }
            set
            {
                templateCfg = value;
            }
        }

        public TemplateTypes Type
        {
            get { return templateCfg.BaseCfg.Type; }
        }

        public string DocumentViewKey
        {
            // Adds the runtime type name and the IPC server config id, so subclasses and servers
            // get separate keys: host 2, template 5, server 3 gives
            // "X8589934597HostTemplateContainer3".
            get { return String.Format("X{0}{1}{2}", HashCode, GetType().Name, hostCfg.IpcServerCfgId); }
        }

        public string DocumentViewText
        {
            get
            {
                return ToString();
            }
        }

        /* This method is necessary to update the host and template descriptions after 
         * they have been edited on the other side of serialization.
         */
        public void SynchronizePointerObject()
        {
            HostCfg tmpHostCfg = Dats.HostsDat.GetItem(hostCfg.Id);
            TemplateCfg tmpTemplateCfg = Dats.TemplatesDat.GetItem(templateCfg.Id);

            // A lookup that returns null keeps the old object, so a host or template that is no
            // longer found still has a config to display.
            if (tmpHostCfg != null)
                hostCfg = tmpHostCfg;

            if (tmpTemplateCfg != null)
                templateCfg = tmpTemplateCfg;
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", hostCfg, templateCfg.Name);
        }

        public string HtmlOutputSubDirectoryName
        {
            get { return string.Format("{0}_{1}", hostCfg.Id, templateCfg.Id); }
        }
    }
}
