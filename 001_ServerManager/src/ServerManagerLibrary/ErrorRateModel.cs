/*
 * Holds an error-rate setting made of an on/off flag, a threshold count and a period length in a
 * chosen unit, and turns the period into a TimeSpan. Each property setter raises the shared
 * isDirty flag only when the value really changes. Copy and the copy constructor duplicate the
 * four fields, and SerializeOut and SerializeIn write and read them in one fixed, versioned order
 * after the base class data.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
	/// <summary>Summary description for ErrorRateModel.</summary>
	[Serializable]
	public class ErrorRateModel : BaseModel
	{
		#region Constructors

		/// <summary>
		/// New instances start disabled with a threshold of 3 over a period of 5 minutes, so
		/// TimeSpan is five minutes until changed.
		/// </summary>
		public ErrorRateModel()
		{
			enabled = false;
			thresholdValue = DEFAULT_ERROR_RATE_THRESHOLD_VALUE;
			periodValue = DEFAULT_ERROR_RATE_PERIOD_VALUE;
			units = ThrottlePeriodTypes.Minutes;
		}

		public ErrorRateModel(BinaryReader br) : base(br)
		{
		}

		public ErrorRateModel(ErrorRateModel model)
		{
			Copy(model);
		}

		/// <summary>
		/// Copies the base data first, then the four fields only when the source is also an
		/// ErrorRateModel; any other BaseModel leaves them unchanged.
		/// </summary>
		public override void Copy(BaseModel baseModel)
		{
			base.Copy(baseModel);

			ErrorRateModel model = baseModel as ErrorRateModel;
			if (model != null)
			{
				this.enabled = model.enabled;
				this.thresholdValue = model.thresholdValue;
				this.periodValue = model.periodValue;
				this.units = model.units;
			}
		}

		#endregion Constructors

		#region Private data

		protected bool enabled;

		protected ThrottlePeriodTypes units;
		protected ushort periodValue;

		protected ushort thresholdValue;

		#endregion Private data

		#region Public Properties

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				if (enabled != value)
				{
					enabled = value;
					isDirty = true;
				}
			}
		}

		public ThrottlePeriodTypes Units
		{
			get { return units; }
			set
			{
				if (units != value)
				{
					units = value;
					isDirty = true;
				}
			}
		}

		public ushort ThresholdValue
		{
			get { return thresholdValue; }
			set
			{
				if (thresholdValue != value)
				{
					thresholdValue = value;
					isDirty = true;
				}
			}
		}

		public ushort PeriodValue
		{
			get { return periodValue; }
			set
			{
				if (periodValue != value)
				{
					periodValue = value;
					isDirty = true;
				}
			}
		}

		/// <summary>
		/// Ticks in one unit of the current units; a unit outside the four cases leaves it 0, which
		/// makes TimeSpan zero.
		/// </summary>
		private long Multiplier
		{
			get
			{
				long multiplier = 0;

				switch (units)
				{
					case ThrottlePeriodTypes.Seconds:
						multiplier = TimeSpan.TicksPerSecond;
						break;

					case ThrottlePeriodTypes.Minutes:
						multiplier = TimeSpan.TicksPerMinute;
						break;

					case ThrottlePeriodTypes.Hours:
						multiplier = TimeSpan.TicksPerHour;
						break;

					case ThrottlePeriodTypes.Days:
						multiplier = TimeSpan.TicksPerDay;
						break;
				}

				return multiplier;
			}
		}

		public TimeSpan TimeSpan
		{
			// Period times ticks per unit, e.g. periodValue 5 with Minutes gives 5 * 600,000,000 =
			// 3,000,000,000 ticks, or five minutes; even the largest ushort in Days still fits a
			// long.
			get { return new TimeSpan(periodValue*Multiplier); }
		}

		#endregion Public Properties

		#region Public Methods

		#region Abstract serialization methods

		private const byte VERSION_0 = 0;

		public override void SerializeIn(BinaryReader br)
		{
			base.SerializeIn(br);

			// Layout after the base data is a version byte, enabled, threshold, period, then units
			// as one byte; any version but 0 throws.
			int version = br.ReadByte();
			if (version != VERSION_0) throw new VersionException(this, version);

			enabled = br.ReadBoolean();

			thresholdValue = br.ReadUInt16();
			periodValue = br.ReadUInt16();

			units = (ThrottlePeriodTypes) br.ReadByte();
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(VERSION_0);

			bw.Write(enabled);

			bw.Write(thresholdValue);
			bw.Write(periodValue);

			bw.Write((byte) units);
		}

		/// <summary>
		/// Compares the four settings fields directly, after the reference-equality shortcut.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (Object.ReferenceEquals(this, obj)) return true;

			ErrorRateModel erm = obj as ErrorRateModel;
			if (erm == null) return false;

			if (enabled != erm.enabled) return false;

			if (thresholdValue != erm.thresholdValue) return false;
			if (periodValue != erm.periodValue) return false;

			if (units != erm.units) return false;

			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion

		#region Constants

		private const byte DEFAULT_ERROR_RATE_THRESHOLD_VALUE = 3;
		private const byte DEFAULT_ERROR_RATE_PERIOD_VALUE = 5;

		#endregion Constants

		#endregion
	}
}
