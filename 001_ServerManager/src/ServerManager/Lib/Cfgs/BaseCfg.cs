using System;
using System.IO;

namespace ServerManager.Lib.Cfgs
{
    /// <summary>
    /// Base of every configuration object: tracks whether it is new (never saved) and dirty
    /// (changed since the last SerializeOut), and writes itself with a BinaryWriter.
    /// </summary>
    [Serializable]
    public abstract class BaseCfg
    {
        protected bool isDirty;
        protected bool isNew;

        protected BaseCfg()
        {
        }

        /// <summary>
        /// A copy starts with the source's new and dirty flags.
        /// </summary>
        protected BaseCfg(BaseCfg cfg)
        {
            if (cfg != null)
            {
                isDirty = cfg.isDirty;
                isNew = cfg.isNew;
            }
        }

        public virtual bool IsDirty
        {
            get { return isDirty; }
            set { isDirty = value; }
        }

        public virtual bool IsNew
        {
            get { return isNew; }
            set { isNew = value; }
        }

        public abstract void SerializeOut(BinaryWriter bw);

        /// <summary>
        /// Throws when the settings cannot be used. Nothing to check here.
        /// </summary>
        public virtual void ValidateConfiguration()
        {
        }
    }
}
