/*
 * Abstract base for each action kind's settings, holding a back-reference to the owning ActionCfg.
 * Subclasses supply the kind, default values, execution, a test run and a default name.
 */
using System;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Actions
{
	[Serializable()]
	public abstract class BaseActionCfg:BaseCfg
	{
		/// <summary>
		/// Marked NonSerialized, so serialization skips it and a deserialized instance has it null.
		/// </summary>
		[NonSerialized()]
		protected ActionCfg actionCfg;

		public BaseActionCfg(ActionCfg actionCfg)
		{
			this.actionCfg = actionCfg;
		}

		public BaseActionCfg(ActionCfg actionCfg, BaseActionCfg cfg)
			:base(cfg)
		{
			this.actionCfg = actionCfg;
		}
		
		public ActionCfg ActionCfg
		{
			get{ return actionCfg; }
		}

		public abstract ActionTypes Type { get; }
		public abstract void SetDefaultValues();
		public abstract void Execute(ActionData actionData, object overrideData, IStatus observer);
		public abstract string Test();
		public abstract string DefaultName { get; }
	}
}
