/*
 * A monitor result that adds one string Value to the base result fields. It can be built empty,
 * from column 5 of a data row, from a binary stream, or as a copy of another result.
 */
using System;
using System.Data;
using System.IO;
using ServerManager.Lib.Data;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors.ServerMonitors.Registry
{
	/// <summary>
	/// Summary description for RegistryResult.
	/// </summary>
	public class RegistryResult : MonitorResult
	{
		public String Value;

		public RegistryResult() : base()
		{
			this.Value = String.Empty;
		}

		public RegistryResult(DateTime startTime) : base(startTime)
		{
			this.Value = String.Empty;
		}

		public RegistryResult(DataRow dr) : base(dr) 
		{
			this.Value = DBBase.GetString(dr, 5);
		}

		public RegistryResult(BinaryReader br) : base(br) 
		{
			// Reads Value after the base fields, the same order SerializeOut writes them.
			this.Value = br.ReadString();
		}

		public RegistryResult(BaseResult result) : base(result)
		{
			RegistryResult t = result as RegistryResult;
			// A source that is not a RegistryResult gives an empty Value.
			if (t != null)
				this.Value = t.Value;
			else
				this.Value = String.Empty;
		}

		public override MonitorResult CreateCopy()
		{
			return new RegistryResult(this);
		}

		public override ResultTypes Type
		{
			get
			{ 
				return ResultTypes.Registry; 
			}
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(this.Value);
		}

		public override String Message
		{
			get
			{
				// Prefers the base message when it is non-empty, otherwise falls back to Value.
				if (String.IsNullOrEmpty(this.message) == false)
						return this.message;

				return this.Value;
			}
		}

		public override String SaveMessage
		{
			get
			{
				// An OK result saves no message; any other state saves the message field, never
				// Value.
				if (this.MonitorState == MonitorStates.OK)
					return null;

				return this.message;
			}
		}
	}
}
