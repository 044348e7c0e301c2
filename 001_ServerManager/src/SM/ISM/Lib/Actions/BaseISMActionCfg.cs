using System;
using System.IO;
using SM.Actions;

namespace SM.ISM.Lib.Actions
{
	/// <summary>
	/// An action of Internet Server Monitor. Each one holds what to do when a monitor fails and,
	/// when FireOnOk is set, what to do when it is OK again. After the name comes the FireOnOk
	/// flag, then the error settings, then the OK settings.
	/// </summary>
	public abstract class BaseISMActionCfg : BaseActionCfg
	{
		protected bool fireOnOk;

		protected BaseISMActionCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			fireOnOk = br.ReadBoolean();
		}

		public bool FireOnOk { get { return fireOnOk; } }
	}
}
