/*
 * Static helpers that resolve the data, install and HTML folders, pick folders through dialogs,
 * copy .dat configuration files to and from a backup folder, rewrite paths into UNC or caption
 * form, expand <format> date tags, and size or delete directory trees. Initialize has to run
 * before any data-path property is read, because the four fields it fills feed many of the derived
 * paths. RemoveTags trims a trailing {…} tag before a path reaches a folder dialog, a size scan or
 * Explorer.
 */
#region Using Directives
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Security;
using Ookii.Dialogs;
#endregion

namespace ServerManager.Lib.IO
{
	public static class FileSystemHelper
	{
		/// <summary>
		/// The files (not directories) of an SFTP directory whose names match a mask of * and ?
		/// wildcards, compared without regard to case.
		/// </summary>
		public static Renci.SshNet.Sftp.SftpFile[] GetFiles(this Renci.SshNet.SftpClient sftpClient, string directory, string fileMask)
		{
			// A mask such as *.log escapes to \*\.log, then \* becomes .* and \? becomes a single
			// dot, giving ^.*\.log$; the anchors require the whole name to match, so app.log.old
			// is rejected.
			string pattern = "^" + System.Text.RegularExpressions.Regex.Escape(fileMask).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
			System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			System.Collections.Generic.List<Renci.SshNet.Sftp.SftpFile> files = new System.Collections.Generic.List<Renci.SshNet.Sftp.SftpFile>();
			foreach (Renci.SshNet.Sftp.SftpFile file in sftpClient.ListDirectory(directory))
			{
				if (!file.IsDirectory && regex.IsMatch(file.Name))
					files.Add(file);
			}
			return files.ToArray();
		}

		/// <summary>
		/// These are null until Initialize runs, and concatenation treats null as empty, so before
		/// that call StatePath yields just \State.
		/// </summary>
		private static string commonApplicationDataPath;
		private static string userApplicationDataPath;
		private static string legacyCommonApplicationDataPath;
		private static string legacyUserApplicationDataPath;

		/// <summary>
		/// Fills the four folder fields from the machine-wide and per-user application data
		/// folders; it must be called before any path property below is used.
		/// </summary>
		public static void Initialize()
		{
			commonApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\EvriVio\Server Manager";
			userApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\EvriVio\Server Manager";
			legacyCommonApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\EvriVio\Server Manager";
			legacyUserApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\EvriVio\Server Manager";
		}

		public static string CommonApplicationDataPath
		{
			get { return commonApplicationDataPath; }
		}

		public static string LegacyCommonApplicationDataPath
		{
			get { return legacyCommonApplicationDataPath; }
		}

		public static string UserApplicationDataPath
		{
			get { return userApplicationDataPath; }
		}

		public static string MyDocumentsPath
		{
			get { return Environment.GetFolderPath(Environment.SpecialFolder.Personal); }
		}

		/// <summary>
		/// This is the folder of the entry executable, not of this library; where the host has none
		/// (a test runner), its application folder. It is resolved on every read.
		/// </summary>
		public static string InstallDirectory
		{
			get
			{
				Assembly entry = Assembly.GetEntryAssembly();
				if (entry == null)
					return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
				FileInfo fi = new FileInfo(entry.Location);
				return fi.DirectoryName;
			}
		}

		public static string ServiceLogFile
		{
			get { return CommonApplicationDataPath + @"\cbsmsrv.log"; }
		}

		public static string HtmlTemplatePath
		{
			get { return InstallDirectory + @"\HtmlTemplates"; }
		}

		public static string CustomHtmlTemplatePath
		{
			get { return CommonApplicationDataPath + @"\HtmlTemplates"; }
		}

		public static string HtmlImagePath
		{
			get { return InstallDirectory + @"\HtmlImages"; }
		}

		public static string HtmlStylesPath
		{
			get { return InstallDirectory + @"\HtmlStyles"; }
		}

		public static string RecentDomainsFileName
		{
			get { return UserApplicationDataPath + @"\Domains.xml"; }
		}

		public static string StatePath
		{
			get { return CommonApplicationDataPath + @"\State"; }
		}

		public static string LegacyStatePath
		{
			get { return legacyCommonApplicationDataPath + @"\State"; }
		}

		public static string LicensePath
		{
			get { return CommonApplicationDataPath + @"\Licenses"; }
		}

		public static string LegacyLicensePath
		{
			get { return legacyCommonApplicationDataPath + @"\Licenses"; }
		}

		public static string DefaultBackupDirectory
		{
			get { return string.Format("{0}\\Backup", CommonApplicationDataPath); }
		}

		public static string DefaultFileConsolidationDirectory
		{
			get { return string.Format("{0}\\File Repository", CommonApplicationDataPath); }
		}

		/// <summary>
		/// Seeds the dialog with the box's text minus any {…} tag and writes the chosen folder back
		/// only on OK; on cancel the box keeps its text, tag included, and false is returned.
		/// </summary>
		public static bool SelectFolder(TextBox txt)
		{
			VistaFolderBrowserDialog fbd = new VistaFolderBrowserDialog();
			string path = RemoveTags(txt.Text);
			fbd.SelectedPath = path;
			if (DialogResult.OK == fbd.ShowDialog(txt))
			{
				txt.Text = fbd.SelectedPath;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Cuts from the character before the first '{' to the end: C:\Backup\{name} has '{' at
		/// index 10, so removal starts at 9 and leaves C:\Backup. A '{' at index 0, or none, leaves
		/// the path unchanged.
		/// </summary>
		public static string RemoveTags(string path)
		{
			int i = path.IndexOf('{');
			if (i > 0)
			{
				//assume the next char will be a slash... 
				--i;
				path = path.Remove(i, path.Length - i);
			}

			return path;
		}

		/// <summary>
		/// Copies the top-level *.dat files of the machine-wide data folder into a picked folder,
		/// overwriting same-named files, then remembers that folder. The remembered folder is
		/// created first so the dialog can open on it, and it stays even if the user cancels.
		/// </summary>
		public static void BackupDatFiles(IWin32Window owner)
		{
			DirectoryInfo di = new DirectoryInfo(UserPreferencesDat.ConfigBakPath);
			if (!di.Exists)
				di.Create();

			FolderBrowserDialog fbd = new FolderBrowserDialog();
			fbd.RootFolder = Environment.SpecialFolder.MyComputer;
			fbd.SelectedPath = di.FullName;
			fbd.Description = "Select the folder to backup the configuration files to.";
			if (DialogResult.OK == fbd.ShowDialog(owner))
			{
				DirectoryInfo diHome = new DirectoryInfo(FileSystemHelper.CommonApplicationDataPath);
				FileInfo[] fis = diHome.GetFiles("*.dat");
				int count = 0;
				foreach (FileInfo fi in fis)
				{
					File.Copy(fi.FullName, string.Format("{0}\\{1}", fbd.SelectedPath, fi.Name), true);
					++count;
				}
				UserPreferencesDat.ConfigBakPath = fbd.SelectedPath;
				CBMessageBox.ShowInformation(string.Format("Successfully backed up '{0}' configuration files to '{1}'.", count, fbd.SelectedPath));
			}
		}

		/// <summary>
		/// Confirms before any dialog, then copies the picked folder's top-level *.dat files over
		/// those in the machine-wide data folder and returns true; the method itself restarts
		/// nothing.
		/// </summary>
		public static bool RestoreDatFiles(IWin32Window owner)
		{
			if (DialogResult.Yes != CBMessageBox.AskQuestion("Restoring backed up files will replace all of your current configurations with those in the backed up files.\r\n\r\nAre you sure you want to continue?"))
				return false;

			DirectoryInfo di = new DirectoryInfo(UserPreferencesDat.ConfigBakPath);
			if (!di.Exists)
				di.Create();

			FolderBrowserDialog fbd = new FolderBrowserDialog();
			fbd.RootFolder = Environment.SpecialFolder.MyComputer;
			fbd.SelectedPath = di.FullName;
			fbd.Description = "Select the folder to restore the configuration files from.";
			if (DialogResult.OK == fbd.ShowDialog(owner))
			{
				DirectoryInfo diSelected = new DirectoryInfo(fbd.SelectedPath);
				FileInfo[] fis = diSelected.GetFiles("*.dat");
				// Throwing here means nothing is overwritten and the caller gets an exception
				// rather than a false return.
				if (fis.Length == 0)
					throw new Exception(string.Format("No configuration files found in '{0}'.", fbd.SelectedPath));

				int count = 0;
				foreach (FileInfo fi in fis)
				{
					File.Copy(fi.FullName, string.Format("{0}\\{1}", CommonApplicationDataPath, fi.Name), true);
					++count;
				}
				UserPreferencesDat.ConfigBakPath = fbd.SelectedPath;
				CBMessageBox.ShowInformation(string.Format("Successfully restored '{0}' configuration files from '{1}'.  Restarting service...", count, fbd.SelectedPath));
				return true;
			}

			return false;
		}

		/// <summary>
		/// Builds a UNC path whose host segment is the literal HOSTNAME; for a local disk the colon
		/// becomes $, so NetName C: with Remainder \Data gives \\HOSTNAME\C$\Data.
		/// </summary>
		public static string GetGenericUncPath(string path)
		{
			Share share = new Share(path);
			string result;
			if (share.IsLocalDisk)
				result = string.Format(@"\\{0}\{1}{2}", "HOSTNAME", share.NetName.Replace(':', '$'), share.Remainder);
			else
				result = string.Format(@"\\{0}\{1}{2}", "HOSTNAME", share.NetName, share.Remainder);
			return result;
		}

		/// <summary>
		/// With SFTP enabled the directory is appended unchanged to the host's Name; otherwise it
		/// goes through Share with the host address, a local drive such as D: becoming D$.
		/// </summary>
		public static string GetUncPathFromGenericPath(HostCfg hostCfg, string directory)
		{
			if (hostCfg.SftpClientCfg.Enabled)
				return string.Format(@"\\{0}\{1}", hostCfg.Name, directory);

			Share share = new Share(directory);
			if (share.IsLocalDisk)
				return string.Format(@"\\{0}\{1}{2}", hostCfg.Host, share.NetName.Replace(':', '$'), share.Remainder);

			return string.Format(@"\\{0}\{1}{2}", hostCfg.Host, share.NetName, share.Remainder);
		}
		
		public static string GetCaptionPathFromGenericPath(string directory)
		{
			Share share = new Share(directory);
			if (share.IsLocalDisk)
				return string.Format(@"{0}{1}", share.NetName.Replace(':', '$'), share.Remainder);

			return string.Format(@"{0}{1}", share.NetName, share.Remainder);
		}

		/// <summary>
		/// Escapes &lt;xxx&gt; Tags.
		/// </summary>
		public static string EscapePath(string path)
		{
			// Each pass formats the current time with the first <…> tag's text as a DateTime
			// format and replaces every copy of that tag, so Backup_<yyyyMMdd> becomes Backup_
			// plus today's date in eight digits. A lone < or > is left in place.
			while (path.Contains("<") && path.Contains(">"))
			{
				int start = path.IndexOf('<');
				int end = path.IndexOf('>');
				// Rejects text like a>b<c, where the substring length would be negative.
				if (end < start)
					throw new Exception("Invalid directory mask.");

				string formatTag = path.Substring(start + 1, end - start - 1);
				
				string now = DateTime.Now.ToString(formatTag);
				path = path.Replace("<" + formatTag + ">", now);
			}
			return path;
		}

		public static DirectorySizeInfo GetDirectorySize(string path)
		{
			return GetDirectorySize(new DirectoryInfo(path));
		}

		/// <summary>
		/// A root that is itself a reparse point yields zero size and zero files; other roots are
		/// scanned with isHead set so the check is not repeated.
		/// </summary>
		public static DirectorySizeInfo GetDirectorySize(DirectoryInfo di)
		{			
			DirectorySizeInfo dsi = new DirectorySizeInfo();
			
			//if the path passed in is a reparse point, then return zero...
			if ((di.Attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint)
				return dsi;
			Recurse(di, dsi, true);  //pass flag to indicate the head of the recursive call...
			return dsi;
		}

		public static DirectorySizeInfo GetDirectorySize(string path, bool escapeFileNameTags)
		{
			if (escapeFileNameTags)
				path = RemoveTags(path);
			return GetDirectorySize(path);
		}

		/// <summary>
		/// Errors on a single file or subdirectory are swallowed, but a failure listing the root's
		/// own entries reaches the caller of GetDirectorySize.
		/// </summary>
		private static void Recurse(DirectoryInfo di, DirectorySizeInfo dsi, bool isHead)
		{
			//if the directory is a reparse point (junction), then don't process it because:
			//  1.) the Size member refers to the actual size of the file on disk and not the file size
			//  2.) if the "link" is a symbolic link of a folder that contains the parent, then we'll end up recursing an eternal loop ("Application Data" for example)
			if (!isHead && (di.Attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint)
				return;

			foreach (FileInfo fi in di.GetFiles())
			{
				try
				{
					if (fi.Exists)
					{
						dsi.Size += (ulong) fi.Length;
						++dsi.FileCount;
					}
				}
				catch (Exception) { }
			}
			foreach (DirectoryInfo sub in di.GetDirectories())
			{
				try
				{
					if (!sub.Exists)
						continue;

					// Each subtree fills its own accumulator and is added only after it finishes,
					// so a subtree that throws partway adds nothing rather than a partial count.
					DirectorySizeInfo sizeInfo = new DirectorySizeInfo();
					Recurse(sub, sizeInfo, false);
					dsi.Size += sizeInfo.Size;
					dsi.FileCount += sizeInfo.FileCount;
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// True when either bracket is present, whereas EscapePath only expands text that holds
		/// both.
		/// </summary>
		public static bool IsDateTimeMask(string val)
		{
			if (val.Contains("<") || val.Contains(">"))
				return true;
			return false;
		}

		public static void Explore(string path)
		{
			path = RemoveTags(path);
			if (!Directory.Exists(path))
				throw new DirectoryNotFoundException();

			System.Diagnostics.Process.Start("explorer.exe", path);
		}

		/// <summary>
		/// A null or empty path does nothing, and any error is swallowed, so a failure can leave
		/// the tree partly deleted without the caller knowing.
		/// </summary>
		public static void Delete(string path)
		{
			try
			{
				if (!string.IsNullOrEmpty(path))
					Delete(new DirectoryInfo(path));
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Subdirectories go first, then files, then the directory itself, because
		/// DirectoryInfo.Delete without the recursive flag only removes an empty directory.
		/// </summary>
		private static void Delete(DirectoryInfo path)
		{
			if (path.Exists)
			{
				foreach (DirectoryInfo di in path.GetDirectories())
				{
					Delete(di);
				}
				foreach (FileInfo fi in path.GetFiles())
				{
					fi.Delete();
				}
				path.Delete();
			}
		}

		/// <summary>
		/// Compares names without extensions, ignoring case, so report.dat and REPORT.xml count as
		/// the same; a name with no extension is compared whole.
		/// </summary>
		public static bool Contains(FileInfo[] fis, FileInfo fiTest)
		{
			string baseNameTest = fiTest.Name.Remove((fiTest.Name.Length - fiTest.Extension.Length));
			foreach (FileInfo testFi in fis)
			{
				string baseName = testFi.Name.Remove((testFi.Name.Length - testFi.Extension.Length));
				if (string.Compare(baseName, baseNameTest, true) == 0)
					return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Running totals for GetDirectorySize: Size sums file lengths in bytes, FileCount counts the
	/// files added.
	/// </summary>
	public class DirectorySizeInfo
	{
		public int FileCount = 0;
		public ulong Size = 0;
	}
}
