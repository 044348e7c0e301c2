/*
 * Starts each subclass's serialized output with a version byte and then the action type.
 */
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Monitors;
using System.IO;

namespace ServerManager.Lib.Actions
{
	public abstract class BaseDesktopActionData
	{
		public const byte VERSION_1 = 1;

		protected abstract ActionTypes ActionType { get; }

		public BaseDesktopActionData(){}

		public virtual void SerializeOut(BinaryWriter bw)
		{
			bw.Write(VERSION_1);
			// The cast to byte requires every ActionTypes value to fit in 0–255.
			bw.Write((byte)ActionType);
		}
	}
}
