/*
 * Holds one idle-file mask setting: a file mask plus how long a matching file may stay idle, kept
 * as a count and a time unit. It is built from a binary stream, a copy, or one of four older log
 * or directory configurations, and SerializeOut writes it back in a fixed order. The setters raise
 * the dirty flag only on a real change. ThresholdTicks turns the count and unit into ticks so they
 * can be compared with elapsed time.
 */
using System;
using System.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile
{
	[Serializable]
	public class MaskCfg : BaseMaskCfg
	{
		private ushort threshold = 0;
		private ClearFrequencyUnits units;

		private const byte VERSION_1 = 1;
		
		public MaskCfg(Dats dats, string mask) : base(dats, mask)
		{}

		public MaskCfg(MaskCfg cfg)
			: base(cfg)
		{
			this.threshold = cfg.threshold;
			this.units = cfg.units;
		}

		public MaskCfg(Dats dats, BinaryReader br)
			: base(dats, br)
		{
			// Only version 1 is accepted; a zero or higher version byte stops loading with an
			// exception.
			byte version = br.ReadByte();

			if (version > VERSION_1 || version == 0)
			{
				throw new Exception("TextLogCfg: Invalid version");
			}

			// SerializeIn runs before the local fields. These are then read as a UInt16 threshold
			// followed by one byte for the unit, the same order SerializeOut writes them.
			SerializeIn(br);
			threshold = br.ReadUInt16();
			units = (ClearFrequencyUnits)br.ReadByte();
		}

		public MaskCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogs.LogCfg legacyCfg)
			: base(templateCfg.Dats, IO.FileSystemHelper.GetGenericUncPath(legacyCfg.FullName))
        {
			this.FriendlyName = legacyCfg.FriendlyName;
			this.threshold = legacyCfg.IdleFileCfg.Threshold;
			this.units = legacyCfg.IdleFileCfg.Units;
        }

		public MaskCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogs.Templates.LogTemplateCfg legacyCfg)
			: base(templateCfg.Dats, IO.FileSystemHelper.GetGenericUncPath(legacyCfg.FullName))
		{
			this.FriendlyName = legacyCfg.FriendlyName;
			this.threshold = legacyCfg.IdleFileCfg.Threshold;
			this.units = legacyCfg.IdleFileCfg.Units;
		}

		/// <summary>
		/// The legacy directory and mask are joined with a backslash before the generic UNC path is
		/// made; for example, directory Logs and mask *.txt become Logs\*.txt.
		/// </summary>
		public MaskCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogDirectories.DirectoryCfg legacyDirCfg, SM.LogManager.Lib.Logs.TextLogDirectories.MaskCfg legacyCfg)
			: base(templateCfg.Dats, IO.FileSystemHelper.GetGenericUncPath(legacyDirCfg.Directory + @"\" + legacyCfg.Mask))
		{
			this.FriendlyName = legacyDirCfg.FriendlyName;
			this.threshold = legacyCfg.IdleFileCfg.Threshold;
			this.units = legacyCfg.IdleFileCfg.Units;
		}

		public MaskCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogDirectories.Templates.DirectoryTemplateCfg legacyDirCfg, SM.LogManager.Lib.Logs.TextLogDirectories.Templates.MaskTemplateCfg legacyCfg)
			: base(templateCfg.Dats, IO.FileSystemHelper.GetGenericUncPath(legacyDirCfg.Directory + @"\" + legacyCfg.Mask))
		{
			this.FriendlyName = legacyDirCfg.FriendlyName;
			this.threshold = legacyCfg.IdleFileCfg.Threshold;
			this.units = legacyCfg.IdleFileCfg.Units;
		}

        public ushort Threshold
        {
            get { return threshold; }
            set
            {
                if (this.threshold != value)
                {
                    this.threshold = value;
                    this.isDirty = true;
                }
            }
        }

        public ClearFrequencyUnits Units
        {
            get { return units; }
            set
            {
                if (this.units != value)
                {
                    this.units = value;
                    this.isDirty = true;
                }
            }
        }

		/// <summary>
		/// Multiplies the threshold by the ticks in one unit, with the ushort widened to long, so
		/// even 65535 weeks fits. For example, 10 Minutes gives 10 × 600,000,000 = 6,000,000,000
		/// ticks, and an unlisted unit yields 0.
		/// </summary>
		public long ThresholdTicks
		{
			get
			{
				long unitsConversion;

				// Store the units as a multiple of ticks for comparison
				switch (this.units)
				{
					case ClearFrequencyUnits.Minutes:
						unitsConversion = TimeSpan.TicksPerMinute;
						break;
					case ClearFrequencyUnits.Hours:
						unitsConversion = TimeSpan.TicksPerHour;
						break;
					case ClearFrequencyUnits.Days:
						unitsConversion = TimeSpan.TicksPerDay;
						break;
					case ClearFrequencyUnits.Weeks:
						unitsConversion = TimeSpan.TicksPerDay * 7;
						break;
					default:
						unitsConversion = 0;
						break;
				}

				return this.threshold * unitsConversion;
			}
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			bw.Write(VERSION_1);

			base.SerializeOut(bw);

			bw.Write(threshold);
			bw.Write((byte)units);

			// Writing marks the object as saved, so it is no longer new or dirty.
			this.isNew = false;
			this.isDirty = false;
		}

		public override void SetDefaultValues()
		{
			base.SetDefaultValues();

			// Defaults of 10 minutes go through the setters, so the object becomes dirty only
			// where they differ from the current values.
			this.Units = ClearFrequencyUnits.Minutes;
			this.Threshold = 10;
		}

		public override bool Equals(object obj)
		{
			// The base comparison runs first, and obj must then also be this MaskCfg type before
			// threshold and units are compared.
			if (!base.Equals(obj)) return false;

			MaskCfg that = obj as MaskCfg;

			if (that == null) return false;

			if (this.threshold != that.threshold) return false;
			if (this.units != that.units) return false;

			return true;
		}

		/// <summary>
		/// Only base state feeds the hash; threshold and units affect Equals but not the hash.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
