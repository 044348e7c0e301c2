using System.IO;
using System.Threading;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Threading;

namespace ServerManager.Lib.Monitors
{
    /// <summary>
    /// Collection state whose monitor run and timer rules must not overlap: both take the lock,
    /// a named mutex per host and template.
    /// </summary>
    public abstract class BaseLockStateDat : BaseCollectionMonitorStateDat
    {
        protected Mutex m;
        protected bool isLocked;

        protected BaseLockStateDat(HostCfg hostCfg, TemplateCfg templateCfg)
            : base(hostCfg, templateCfg)
        {
        }

        protected BaseLockStateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br)
            : base(hostCfg, templateCfg, version, br)
        {
        }

        /// <summary>
        /// With block false, the call returns false while the lock is held. With block true it
        /// waits on the mutex.
        /// </summary>
        public bool Lock(bool block)
        {
            if (m == null)
            {
                m = CBThread.CreateMutex("SELTANIAMntr_", string.Format("{0}_{1}", hostCfg.Id, templateCfg.Id));
            }

            if (isLocked && !block) return false;

            m.WaitOne();
            isLocked = true;
            return true;
        }

        public void UnLock()
        {
            isLocked = false;
            if (m != null) m.ReleaseMutex();
        }
    }
}
