/*
 * Turns monitor readings and their configured thresholds into bar-gauge bitmaps by calling
 * UtilizationBar.GetBitmap with a fill percent, a warning-marker percent and an error-marker
 * percent. Each Generate method maps one kind of result onto that shared 0–100 scale, passing 0
 * for a marker it does not set. When a value measured in absolute units exceeds its largest
 * enabled threshold, the fill is set to 100 and the markers are placed at the thresholds' share of
 * the value, so the overshoot stays visible. Otherwise the largest threshold becomes the 100 mark.
 * All of this scaling goes through GetPercentOf.
 */
using System;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;
using ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;
using ServerManager.Lib.Monitors.DiskMonitors.FileCount;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize;
using ServerManager.Lib.Monitors.ServerMonitors.Cpu;
using ServerManager.Lib.Monitors.ServerMonitors.Memory;
using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;
using ServerManager.Lib.Templates.DiskMonitors.FileCount;
using ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize;
using ServerManager.Lib.Templates.ServerMonitors.Cpu;
using ServerManager.Lib.Templates.ServerMonitors.Memory;

namespace ServerManager.Lib.Monitors
{
	public static class BarGaugeHelper
	{   
		#region test host template methods
	
		public static Bitmap GenerateDiskSpaceBitmap(Graphics g, Rectangle rect, DiskSpaceTemplateCfg cfg, DiskSpaceResultItem ri)
		{
			NetNameCfg netNameCfg = cfg.GetNetName(ri.Key);

			// Without a per-name config, or with the maximum check disabled, the markers fall back
			// to fixed positions of 80 and 90.
			int warningPercent = (netNameCfg != null && netNameCfg.WarningSizeCfg.MaxEnabled) ? netNameCfg.WarningSizeCfg.GetMaxThresholdPercent(ri.Size) : 80;
			int criticalPercent = (netNameCfg != null && netNameCfg.CriticalSizeCfg.MaxEnabled) ? netNameCfg.CriticalSizeCfg.GetMaxThresholdPercent(ri.Size) : 90;
			return UtilizationBar.GetBitmap(g, rect, ri.PercentUsed, warningPercent, criticalPercent);
		}

		public static Bitmap GenerateDirectorySizeBitmap(Graphics g, Rectangle rect, DirectorySizeTemplateCfg cfg, DirectorySizeResultItem ri)
		{
			int percent = 0;
			int warningIndicator = 0;
			int errorIndicator = 0;
			// The branch is chosen by which maximum thresholds are enabled. With neither enabled,
			// the result's own percent is used and both markers stay 0.
			if (cfg.WarningSizeCfg.MaxEnabled && cfg.CriticalSizeCfg.MaxEnabled == false)
			{
				// A percent threshold is already on the bar's scale, so the measured percent and
				// the threshold are passed as they are.
				if (cfg.WarningSizeCfg.MaxUnits == IO.SizeThresholdUnits.Percent)
				{
					percent = ri.DirectorySizePercent;
					warningIndicator = (int)cfg.WarningSizeCfg.MaxThreshold;
				}
				else
				{
					ulong maxThresholdBytes = cfg.WarningSizeCfg.GetMaxThresholdBytes();
					// Example: a threshold of 800 bytes and a size of 1000 bytes give fill 100
					// with the warning marker at 80. A size of 400 gives fill 50 with the marker
					// at 100.
					if (ri.DirectorySize > maxThresholdBytes)
					{
						percent = 100;
						warningIndicator = GetPercentOf(maxThresholdBytes, ri.DirectorySize);
					}
					else
					{
						percent = GetPercentOf(ri.DirectorySize, maxThresholdBytes);
						warningIndicator = 100;
					}
				}
			}
			else if (cfg.CriticalSizeCfg.MaxEnabled && cfg.WarningSizeCfg.MaxEnabled == false)
			{
				if (cfg.CriticalSizeCfg.MaxUnits == IO.SizeThresholdUnits.Percent)
				{
					percent = ri.DirectorySizePercent;
					errorIndicator = (int)cfg.CriticalSizeCfg.MaxThreshold;
				}
				else
				{
					ulong maxThresholdBytes = cfg.CriticalSizeCfg.GetMaxThresholdBytes();
					if (ri.DirectorySize > maxThresholdBytes)
					{
						percent = 100;
						errorIndicator = GetPercentOf(maxThresholdBytes, ri.DirectorySize);
					}
					else
					{
						percent = GetPercentOf(ri.DirectorySize, maxThresholdBytes);
						errorIndicator = 100;
					}
				}
			}
			else if (cfg.WarningSizeCfg.MaxEnabled && cfg.CriticalSizeCfg.MaxEnabled)
			{
				if (cfg.WarningSizeCfg.MaxUnits == IO.SizeThresholdUnits.Percent && cfg.CriticalSizeCfg.MaxUnits == IO.SizeThresholdUnits.Percent)
				{
					percent = ri.DirectorySizePercent;
					warningIndicator = (int)cfg.WarningSizeCfg.MaxThreshold;
					errorIndicator = (int)cfg.CriticalSizeCfg.MaxThreshold;
				}
				else if (cfg.WarningSizeCfg.MaxUnits != IO.SizeThresholdUnits.Percent && cfg.CriticalSizeCfg.MaxUnits != IO.SizeThresholdUnits.Percent)
				{
					ulong maxThresholdBytesWarning = cfg.WarningSizeCfg.GetMaxThresholdBytes();
					ulong maxThresholdBytesCritical = cfg.CriticalSizeCfg.GetMaxThresholdBytes();
					// With two byte thresholds, the critical one sets the scale and the warning
					// marker sits at its share of it. Example: warning 600, critical 800 and size
					// 400 give fill 50 with markers at 75 and 100.
					if (ri.DirectorySize > maxThresholdBytesCritical)
					{
						percent = 100;
						warningIndicator = GetPercentOf(maxThresholdBytesWarning, ri.DirectorySize);
						errorIndicator = GetPercentOf(maxThresholdBytesCritical, ri.DirectorySize);
					}
					else
					{
						percent = GetPercentOf(ri.DirectorySize, maxThresholdBytesCritical);
						warningIndicator = GetPercentOf(maxThresholdBytesWarning, maxThresholdBytesCritical);
						errorIndicator = 100;
					}
				}
			}
			else
			{
				percent = ri.DirectorySizePercent;
			}

			return UtilizationBar.GetBitmap(g, rect, percent, warningIndicator, errorIndicator);
		}

		public static Bitmap GenerateFileCountBitmap(Graphics g, Rectangle rect, FileCountTemplateCfg cfg, FileCountResultItem ri)
		{
			int percent = 0;
			int warningIndicator = 0;
			int errorIndicator = 0;
			// Uses the same scaling as the directory-size byte thresholds, applied to file counts.
			// Example: a warning at 50 files with 75 present gives fill 100 and the warning marker
			// at 67.
			if (cfg.WarningCountCfg.Enabled && cfg.CriticalCountCfg.Enabled == false)
			{
				if (ri.FileCount > cfg.WarningCountCfg.Count)
				{
					percent = 100;
					warningIndicator = GetPercentOf(cfg.WarningCountCfg.Count, ri.FileCount);
				}
				else
				{
					percent = GetPercentOf(ri.FileCount, cfg.WarningCountCfg.Count);
					warningIndicator = 100;
				}
			}
			else if (cfg.CriticalCountCfg.Enabled && cfg.WarningCountCfg.Enabled == false)
			{
				if (ri.FileCount > cfg.CriticalCountCfg.Count)
				{
					percent = 100;
					errorIndicator = GetPercentOf(cfg.CriticalCountCfg.Count, ri.FileCount);
				}
				else
				{
					percent = GetPercentOf(ri.FileCount, cfg.CriticalCountCfg.Count);
					errorIndicator = 100;
				}
			}
			else if (cfg.WarningCountCfg.Enabled && cfg.CriticalCountCfg.Enabled)
			{
				if (ri.FileCount > cfg.CriticalCountCfg.Count)
				{
					percent = 100;
					warningIndicator = GetPercentOf(cfg.WarningCountCfg.Count, ri.FileCount);
					errorIndicator = GetPercentOf(cfg.CriticalCountCfg.Count, ri.FileCount);
				}
				else
				{
					percent = GetPercentOf(ri.FileCount, cfg.CriticalCountCfg.Count);
					warningIndicator = GetPercentOf(cfg.WarningCountCfg.Count, cfg.CriticalCountCfg.Count);
					errorIndicator = 100;
				}
			}
			else
			{
				// With neither count threshold enabled no bitmap is produced, and the caller gets
				// null.
				return null;
			}

			return UtilizationBar.GetBitmap(g, rect, percent, warningIndicator, errorIndicator);
		}  

		public static Bitmap GenerateFileSizeBitmap(Graphics g, Rectangle rect, FileSizeTemplateCfg cfg, FileSizeResultItem ri)
		{
			int percent = 0;
			int errorIndicator = 0;  
			// The mask returned for the result key is cast to MaskCfg, so it must be of that type
			// or the cast throws.
			MaskCfg sizeCfg = (MaskCfg)cfg.GetMask(ri.Key);
			if (sizeCfg.CriticalSizeCfg.MaxEnabled)
			{
				// Percent units are not handled for file sizes; only byte thresholds reach the
				// scaling below.
				if (sizeCfg.CriticalSizeCfg.MaxUnits == IO.SizeThresholdUnits.Percent)
					throw new System.NotImplementedException();

				ulong maxThresholdBytes = sizeCfg.CriticalSizeCfg.GetMaxThresholdBytes();
				if (ri.Size > maxThresholdBytes)
				{
					percent = 100;
					errorIndicator = GetPercentOf(maxThresholdBytes, ri.Size);
				}
				else
				{
					percent = GetPercentOf(ri.Size, maxThresholdBytes);
					errorIndicator = 100;
				}
			}
			else
			{
				// Without a critical maximum the fill is 100 and the error marker stays 0.
				percent = 100;
			}

			// The warning marker is always 0 here; only the critical size is shown.
			return UtilizationBar.GetBitmap(g, rect, percent, 0, errorIndicator);
		}

		public static Bitmap GenerateCpuBitmap(Graphics g, Rectangle rect, CpuTemplateCfg cfg, CpuResult result)
		{
			// The configured maximum load is already a percent, so it becomes the error marker and
			// the measured load becomes the fill.
			return UtilizationBar.GetBitmap(g, rect, result.MaxLoad, 0, cfg.MaximumLoadPercentage);
		}

		public static Bitmap GenerateMemoryBitmap(Graphics g, Rectangle rect, MemoryTemplateCfg cfg, MemoryResult result)
		{
			return UtilizationBar.GetBitmap(g, rect, result.Load, 0, cfg.MaximumLoadPercentage);
		}

		/// <summary>
		/// Shows how far the certificate is through its validity period. The warning marker sits
		/// `days` before NotAfter and the error marker at NotAfter. A null certificate leaves the
		/// fill and both markers at 0.
		/// </summary>
		public static Bitmap GenerateExpirationBitmap(Graphics g, Rectangle rect, ushort days, X509Certificate2 cert)
		{
			DateTime now = DateTime.Now;
			int percent = 0;
			int warningIndicator = 0;
			int errorIndicator = 0;
			if (cert != null)
			{
				TimeSpan span = new TimeSpan(cert.NotAfter.Ticks - cert.NotBefore.Ticks);
				if (now >= cert.NotBefore && now <= cert.NotAfter)
				{
					// Example: for a 365-day certificate with days = 30, the warning marker is 335
					// of 365, which GetPercentOf turns into 92.
					percent = GetPercentOf((ulong)(now.Ticks - cert.NotBefore.Ticks), (ulong)span.Ticks);
					warningIndicator = GetPercentOf((ulong)span.Ticks - (days * (ulong)TimeSpan.TicksPerDay), (ulong)span.Ticks);
					errorIndicator = 100;
				}
				else if (now < cert.NotBefore)
				{
					// Before NotBefore the fill is 0, but the markers keep the same positions as
					// during the validity period.
					percent = 0;
					warningIndicator = GetPercentOf((ulong)span.Ticks - (days * (ulong)TimeSpan.TicksPerDay), (ulong)span.Ticks);
					errorIndicator = 100;
				}
				else if (now > cert.NotAfter)
				{
					// After expiry the scale stretches to the time elapsed since NotBefore, so
					// fill 100 represents now and the markers move left. Example: a 365-day
					// certificate checked 730 days after NotBefore puts the error marker at 50.
					TimeSpan span2 = new TimeSpan(now.Ticks - cert.NotBefore.Ticks);
					percent = 100;
					warningIndicator = GetPercentOf((ulong)span.Ticks - (days * (ulong)TimeSpan.TicksPerDay), (ulong)span2.Ticks);
					errorIndicator = GetPercentOf((ulong)span.Ticks, (ulong)span2.Ticks);
				}
			}
			return UtilizationBar.GetBitmap(g, rect, percent, warningIndicator, errorIndicator);
		}

		#endregion //test host template methods

		#region utility methods

		/// <summary>
		/// Returns n as a percent of d, or 0 when d is 0. The decimal fraction is truncated on the
		/// complementary side, so partial percents round up: n = 1 and d = 3 give 100 - (int)66.67
		/// = 34. When n exceeds d the result exceeds 100; for example, n = 3 and d = 2 give 150.
		/// </summary>
		static int GetPercentOf(ulong n, ulong d)
		{
			if (d == 0)
				return 0;
			return 100 - (int)(100 * (1 - ((decimal)n / d)));
		}

		#endregion //utility methods
	}
}
