/*
 * Reports one monitored file's result together with an optional certificate model, and measures
 * how much of that certificate's validity period has passed. Binary serialization writes the base
 * data, then a version byte, then a presence flag followed by the certificate. SerializeIn must
 * read these in the same order. History output writes the flag as false, so the certificate is
 * never stored there.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
	public class DigitalSignatureMonitorItemResultModel : BaseFileResultModel, IX509Certificate2Model
	{
		/// <summary>
		/// SerializeIn throws VersionException for any version byte other than this one.
		/// </summary>
		const byte VERSION_0 = 0;
		public override ResultTypes ResultType => ResultTypes.DigitalSignatureMonitorItem;
		public X509Certificate2Model Model { get; set; }

		public DigitalSignatureMonitorItemResultModel() : base()
		{
		}

		public DigitalSignatureMonitorItemResultModel(string mask) : base(mask) 
		{
		}

		public DigitalSignatureMonitorItemResultModel(string mask, Exception ex) : base(mask, ex)
		{
		}

		public DigitalSignatureMonitorItemResultModel(string mask, ResultState monitorState, string message) : base(mask, monitorState, message)
		{
		}

		public DigitalSignatureMonitorItemResultModel(string mask, string fileName) : base(mask, fileName)
		{
		}

		public DigitalSignatureMonitorItemResultModel(string mask, string fileName, Exception ex) : base(mask, fileName, ex)
		{
		}

		public DigitalSignatureMonitorItemResultModel(string mask, string fileName, ResultState monitorState, string message) : base(mask, fileName, monitorState, message)
		{
		}

		public DigitalSignatureMonitorItemResultModel(BinaryReader br) : base(br)
		{
		}

		public DigitalSignatureMonitorItemResultModel(DigitalSignatureMonitorItemResultModel model) : base(model)
		{
		}

		public override ResultModel CreateCopy()
		{
			return new DigitalSignatureMonitorItemResultModel(this);
		}

		public override void Copy(BaseModel model)
		{
			base.Copy(model);
			if (model is DigitalSignatureMonitorItemResultModel res)
			{
				// This assigns the same Model instance to both objects instead of cloning it.
				Model = res.Model;
			}
		}

		public override bool IsDataValid => Model != null;

		public override void SerializeIn(BinaryReader br)
		{
			base.SerializeIn(br);

			var version = br.ReadByte();
			if (version != VERSION_0)
			{
				throw new VersionException(this, version);
			}

			// The flag records whether a certificate follows, so a null Model survives a round
			// trip.
			if (br.ReadBoolean())
			{
				Model = new X509Certificate2Model(br);
			}
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(VERSION_0);

			if (Model == null)
			{
				bw.Write(false);
			}
			else
			{
				bw.Write(true);
				Model.SerializeOut(bw);
			}
		}

		public override void SerializeOutToHistory(BinaryWriter bw)
		{
			base.SerializeOutToHistory(bw);

			bw.Write(VERSION_0);

			// Reading a history record back leaves Model null, which makes IsDataValid false.
			bw.Write(false);
		}


		public int IntPercent => (int)(100 * DoublePercent);

		/// <summary>
		/// For example, a 100-day validity period with 25 days elapsed gives 0.25, and IntPercent
		/// gives 25.
		/// </summary>
		public double DoublePercent
		{
			get
			{
				// The check avoids dividing by zero when there is no certificate or the validity
				// period is empty.
				if (Max > 0)
				{
					return (double)Value / (double)Max;
				}
				return 0;
			}
		}

		public long Max
		{
			get
			{
				if (Model != null)
				{
					return Model.Certificate.NotAfter.Ticks - Model.Certificate.NotBefore.Ticks;
				}
				return 0;
			}
		}

		public long Value
		{
			get
			{
				if (Model != null)
				{
					// This is negative before NotBefore and exceeds Max after NotAfter, so the
					// percentages can fall outside 0 to 100.
					return DateTime.Now.Ticks - Model.Certificate.NotBefore.Ticks;
				}
				return 0;
			}
		}
	}
}
