using System;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Actions
{
    /// <summary>
    /// A stored action: name, description and group assignments (base class), plus the settings of
    /// its type (BaseCfg, built by ActionFactory). Written after the base fields as a version byte,
    /// the type byte and the type's settings.
    /// </summary>
    [Serializable]
    public class ActionCfg : BaseGroupAssignmentCfg
    {
        private const byte VERSION_1 = 1;

        private BaseActionCfg baseCfg;

        public ActionCfg(Dats dats)
            : this(dats, ActionTypes.Email, 0)
        {
        }

        /// <summary>
        /// A new action of the given type in the given group, with the type's default name and
        /// settings.
        /// </summary>
        public ActionCfg(Dats dats, ActionTypes type, uint groupId)
            : base(dats, dats.ActionGroupsDat, groupId)
        {
            baseCfg = ActionFactory.CreateCfg(this, type);
            name = baseCfg.DefaultName;
            isNew = true;
            isDirty = true;
        }

        public ActionCfg(Dats dats, ActionCfg cfg)
            : this(dats, cfg, false)
        {
        }

        /// <summary>
        /// The type's settings are rebuilt from the source, so editing one never changes the
        /// other. A copy takes the next free name when its name is already used.
        /// </summary>
        public ActionCfg(Dats dats, ActionCfg cfg, bool copy)
            : base(dats, dats.ActionGroupsDat, cfg, copy)
        {
            if (copy && dats.ActionsDat != null && dats.ActionsDat.Contains(name))
            {
                name = dats.ActionsDat.GetNextAvailableName(name);
            }
            baseCfg = ActionFactory.CreateCfg(this, cfg, copy);
        }

        public ActionCfg(Dats dats, BinaryReader br)
            : base(dats, dats.ActionGroupsDat, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("ActionCfg: Invalid version");
            }

            ActionTypes type = (ActionTypes)br.ReadByte();
            baseCfg = ActionFactory.CreateCfg(this, type, br);
        }

        /// <summary>
        /// Imports an action of the older products into the given action group.
        /// </summary>
        public ActionCfg(Dats dats, HostsDat hostsDat, HostGroupCfg hostGroupCfg, ActionGroupCfg actionGroupCfg,
            SM.Actions.BaseActionCfg legacyCfg, bool createRecoveryActionCfg)
            : base(dats, dats.ActionGroupsDat, actionGroupCfg == null ? 0 : actionGroupCfg.Id)
        {
            name = legacyCfg.Name;
            baseCfg = ActionFactory.CreateCfg(hostsDat, hostGroupCfg, this, legacyCfg);
            if (baseCfg == null)
            {
                throw new Exception(String.Format("The action '{0}' is of a type that cannot be imported.", legacyCfg.Name));
            }
            isNew = true;
            isDirty = true;
        }

        public ActionCfg(Dats dats, HostsDat hostsDat, HostGroupCfg hostGroupCfg, ActionGroupCfg actionGroupCfg,
            SM.ISM.Lib.Actions.BaseISMActionCfg legacyCfg, bool createRecoveryActionCfg)
            : base(dats, dats.ActionGroupsDat, actionGroupCfg == null ? 0 : actionGroupCfg.Id)
        {
            name = legacyCfg.Name;
            baseCfg = ActionFactory.CreateCfg(hostsDat, hostGroupCfg, this, legacyCfg, createRecoveryActionCfg);
            if (baseCfg == null)
            {
                throw new Exception(String.Format("The action '{0}' is of a type that cannot be imported.", legacyCfg.Name));
            }
            isNew = true;
            isDirty = true;
        }

        public ActionTypes Type
        {
            get { return baseCfg.Type; }
        }

        /// <summary>
        /// Two actions are equivalent when they are of the same type with the same settings,
        /// whatever their names.
        /// </summary>
        public bool IsEquivelent(ActionCfg cfg)
        {
            return cfg != null && cfg.Type == Type && baseCfg.Equals(cfg.BaseCfg);
        }

        public BaseActionCfg BaseCfg
        {
            get { return baseCfg; }
            set { if (baseCfg != value) { baseCfg = value; isDirty = true; } }
        }

        public override bool IsDirty
        {
            get { return base.IsDirty || baseCfg.IsDirty; }
            set { base.IsDirty = value; }
        }

        public void Execute(ActionData actionData, object overrideData, IStatus observer)
        {
            baseCfg.Execute(actionData, overrideData, observer);
        }

        public string Test()
        {
            return baseCfg.Test();
        }

        public override void ValidateConfiguration()
        {
            baseCfg.ValidateConfiguration();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_1);
            bw.Write((byte)Type);
            baseCfg.SerializeOut(bw);
            isNew = false;
            isDirty = false;
        }

        public override string ToString()
        {
            return name;
        }
    
        /// <summary>
        /// Shows the action's properties in a document view, reusing the open one.
        /// </summary>
        public void ViewProperties()
        {
            string key = PropertiesDocumentViewKey;
            var view = MainFormHelper.IMainForm.GetDocumentView(key, true) as ActionPropertiesDocumentViewCtrl;
            if (view == null)
            {
                view = new ActionPropertiesDocumentViewCtrl();
                MainFormHelper.IMainForm.AddDocumentView(key, name, Properties.Resources.action, view);
                view.Initialize(dats, this);
            }
        }
    }
}
