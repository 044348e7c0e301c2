/*
 * Gathers size, free space, volume label, file system and read-only state for one Share, and
 * carries them between processes. Scan asks for disk space at Share.ToString, derives Used and the
 * two percentages, then reads volume information, and sets dataIsValid only after every step
 * succeeds. A failure clears dataIsValid, stores the error in Exception and rethrows it, except a
 * device that is not ready, which returns quietly with IsDeviceNotReady set. SerializeToPacket and
 * the BinaryReader constructor must match field for field: share text, four flags, an optional
 * message, then the size block only when data is valid.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Security.Principal;

using Formatting =	ServerManager.Lib.Formatting;
using Logging =	ServerManager.Lib.Logging;
using Net = ServerManager.Lib.Net;

using ServerManager.Lib.Dat;

namespace ServerManager.Lib.IO
{
	/// <summary>
	/// This class is use to store and accumulate data
	/// MyDriveInfo stores an error from Scan in its Exception
	/// member var before passing it on.
	/// </summary>
	public class MyDriveInfo : IKeyCaptionPair
	{
		/// <summary>
		/// Bit in the file-system flags returned by the volume query that marks a read-only volume;
		/// Scan tests it to set IsReadOnly.
		/// </summary>
		const uint	FILE_READ_ONLY_VOLUME	= 0x00080000u;
		/// <summary>
		/// Win32 error codes checked after the disk-space call fails: Scan turns 5 into
		/// UnauthorizedAccessException and 21 into the not-ready state.
		/// </summary>
		const int	DEVICE_NOT_READY		= 21;
		const int	ACCESS_DENIED			= 5;
		public string	Name;
		public string	Description;
		public string	FileSystem;
		public ulong	Capacity;
		public ulong	Used;
		public ulong	Free;
		public int		PercentFree;
		public int		PercentUsed;
		public bool		IsReadOnly;
		public bool		IsDeviceNotReady;
		/// <summary>
		/// Cleared at the start of Scan, so it only holds the outcome of the latest scan.
		/// </summary>
		public Exception Exception;
		Share share;
		/// <summary>
		/// Guards the size fields, both on the wire and through IsDataValid.
		/// </summary>
		bool	dataIsValid;
		bool	isScanned;			// True means Scan has been called
		/// <summary>
		/// Zero until ScanBlockSize runs; BlockSize only returns this cached value.
		/// </summary>
		ulong	blockSize;
		
		[DllImport("kernel32.dll", EntryPoint = "GetDiskFreeSpaceExA", SetLastError = true)]
		static extern int GetDiskFreeSpaceExA(string lpDirectoryName
			, out ulong lpFreeBytesAvailableToCaller
			, out ulong lpTotalNumberOfBytes
			, out ulong lpTotalNumberOfFreeBytes);

		/// <summary>
		/// Stand-in where kernel32 is missing (Mono off Windows): the volume that holds the path
		/// answers through DriveInfo, and the volume name and flags stay empty. A disk of this machine
		/// named by its rooted path (Share.ToString gives "/data") that is not there fails, as it
		/// does in kernel32.
		/// </summary>
		static int GetDiskFreeSpaceEx(string path, out ulong available, out ulong total, out ulong free) {
			try {
				return GetDiskFreeSpaceExA(path, out available, out total, out free);
			} catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException) {
				// Out parameters must be assigned before the early return, so all three start at
				// zero.
				available = total = free = 0;
				// A rooted path that does not exist returns 0, which sends Scan and IsAccessable
				// down their failure branch.
				if (path.StartsWith("/") && !Directory.Exists(path)) return 0;
				// DriveInfo resolves the volume that holds the full path, so "/var/log" reports
				// the sizes of the disk mounted at or above it.
				DriveInfo drive = new DriveInfo(Path.GetFullPath(path));
				available = (ulong)drive.AvailableFreeSpace;
				total = (ulong)drive.TotalSize;
				free = (ulong)drive.TotalFreeSpace;
				return 1;
			}
		}

		/// <summary>
		/// Returns 0 when the native entry is missing and leaves the buffers empty and the flags at
		/// zero, so Scan ends up with an empty Description and FileSystem and with IsReadOnly
		/// false.
		/// </summary>
		static long GetVolumeInformation(string PathName, StringBuilder VolumeNameBuffer, uint VolumeNameSize,
			ref uint VolumeSerialNumber, ref uint MaximumComponentLength, ref uint FileSystemFlags,
			StringBuilder FileSystemNameBuffer, uint FileSystemNameSize) {
			try {
				return GetVolumeInformationA(PathName, VolumeNameBuffer, VolumeNameSize, ref VolumeSerialNumber,
					ref MaximumComponentLength, ref FileSystemFlags, FileSystemNameBuffer, FileSystemNameSize);
			} catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException) {
				return 0;
			}
		}

		[DllImport("kernel32.dll", EntryPoint = "GetVolumeInformation")]
		static extern long GetVolumeInformationA(string PathName, StringBuilder VolumeNameBuffer, uint VolumeNameSize,
			ref uint VolumeSerialNumber, ref uint MaximumComponentLength, ref uint FileSystemFlags,
			StringBuilder FileSystemNameBuffer, uint FileSystemNameSize);

        [DllImport("kernel32.dll", EntryPoint = "GetLastError")]
        public static extern int GetLastError();

		public MyDriveInfo(Share share) {
			this.share = share;
		}

        /// <summary>
        /// Reads in the exact order SerializeToPacket writes. When dataIsValid is false, the size
        /// fields keep their default values.
        /// </summary>
        public MyDriveInfo(BinaryReader br) {
            share = new Share(br.ReadString());
            isScanned = br.ReadBoolean();
            dataIsValid = br.ReadBoolean();
            IsReadOnly = br.ReadBoolean();
            IsDeviceNotReady = br.ReadBoolean();
            bool hasException = br.ReadBoolean();
            if (hasException) {
                // Only the message crosses the wire, so the original exception type and stack
                // trace are lost.
                Exception = new Exception(br.ReadString());
            }
            if (dataIsValid) {
                Name = br.ReadString();
                Description = br.ReadString();
                FileSystem = br.ReadString();
                Capacity = br.ReadUInt64();
                Used = br.ReadUInt64();
                Free = br.ReadUInt64();
                PercentFree = br.ReadInt32();
                PercentUsed = br.ReadInt32();
            }
        }

        public void SerializeToPacket(BinaryWriter bw) {
            bw.Write(share.ToString());
            bw.Write(isScanned);
            bw.Write(dataIsValid);
            bw.Write(IsReadOnly);
            bw.Write(IsDeviceNotReady);

            bool hasException = (null != Exception);
            bw.Write(hasException);
            if (hasException) {
                bw.Write(Exception.Message);
            }

            if (dataIsValid) {
                // BinaryWriter.Write(string) throws on null, so each null string is replaced with
                // "" on the object itself before it is written.
                if (null == Name) {
                    Name = "";
                }
                bw.Write(Name);
                if (null == Description) {
                    Description = "";
                }
                bw.Write(Description);
                if (null == FileSystem) {
                    FileSystem = "";
                }
                bw.Write(FileSystem);
                bw.Write(Capacity);
                bw.Write(Used);
                bw.Write(Free);
                bw.Write(PercentFree);
                bw.Write(PercentUsed);
            }
        }

		public void Scan() {
			Exception = null;
			isScanned = true;
			IsDeviceNotReady = false;
			try {
				// Available seems to indicate the amount available by the caller.
				// TotalNumber is the disk size, and Free is how much free space is left.
				ulong available;
				// Capacity and Free are written straight into the public fields, even when the
				// call fails.
				if (0 == GetDiskFreeSpaceEx(share.ToString(), out available, out Capacity, out Free)) {
					int lastError = Marshal.GetLastWin32Error();
					if (ACCESS_DENIED == lastError) {
						throw new UnauthorizedAccessException(GetMessageWithException(lastError));
					}
					// A drive that is not ready sets the flag and Exception instead of throwing here.
					if (DEVICE_NOT_READY == lastError) {
						IsDeviceNotReady = true;
						dataIsValid = false;
						Exception = new Exception(GetMessageWithException(lastError));
						return;
					} else {
						string error = GetMessageWithException(lastError);
						throw new Exception(string.Format("Unable to get free disk space.  Share: {0}  Username: {1}  Error: {2}"
							, share.ToString(), WindowsIdentity.GetCurrent().Name, error));
					}
				}
			
				// Treating zero as an error avoids a divide by zero below, which makes the
				// Capacity > 0 test that follows always true.
				if (0 == Capacity) {
					throw new Exception(string.Format("Get disk size returned 0 bytes available.  Share: {0}  Username: {1}"
							, share.ToString(), WindowsIdentity.GetCurrent().Name));
				}

				// Free is clamped to the space the caller may use: 50 bytes free on the volume but
				// 40 available to the caller gives Free = 40.
				if (available < Free) {
					Free = available;
				}

				if (Capacity > 0) {
					try {
						// Cast first to decimal so result is correct.
						PercentFree = Convert.ToInt32(100m * decimal.Divide(Free, Capacity));
						PercentUsed = 100 - PercentFree;
						Used = Capacity - Free;
					} catch(Exception) {
						// Logs the raw figures before rethrowing; the outer catch then marks the
						// data invalid.
						Logging.Logger.Log(Logging.Priority.Critical, 
							string.Format("GetDiskFreeSpaceEx({0}):  Available: {1}  Capacity: {2}  Free: {3}"
							, share
							, available, Capacity, Free));
						throw;
					}
				}
				
				// Get the disk name and file system info.
				uint	volumeSerialNumber			= 0u;
				uint	maxComponentLen				= 0u;
				uint	fileSystemFlags				= 0u;
				string	label = share.ToString();
				// A remote Share.ToString has no trailing backslash, so "\\srv\data" becomes
				// "\\srv\data\"; local roots such as "C:\" already end in one.
				if ((label.StartsWith(@"\\")) && !label.EndsWith(@"\")) {
					label = label + @"\";
				}
				StringBuilder result = new StringBuilder(261);
				StringBuilder FileSystemBuffer = new StringBuilder(261);
				// The return value is ignored, so a failed call simply leaves Description and
				// FileSystem empty.
				GetVolumeInformation(
					label, result, (uint)result.Capacity, ref volumeSerialNumber, ref maxComponentLen
					, ref fileSystemFlags, FileSystemBuffer, (uint)FileSystemBuffer.Capacity);
				Description = result.ToString();
				// Name comes from the kind of share, not from the volume itself.
				if (share.IsLocalDisk) {
					Name = "Local Disk";
				}
				else if (share.IsDiskShare) {
					Name = "Network Drive";
				}
				else {
					Name = "";
				}
				FileSystem = FileSystemBuffer.ToString();
				IsReadOnly = ((fileSystemFlags & FILE_READ_ONLY_VOLUME) == FILE_READ_ONLY_VOLUME);
				dataIsValid = true;
			}
			catch(Exception error) {
				// Records the failure for the caller and the wire, then rethrows it.
				dataIsValid = false;
				Exception = error;
				throw;			// Do not handle.
			}
		}

		/// <summary>
		/// Share.GetBlockSize logs any WMI failure and falls back to 4096, so this only throws if
		/// the host lookup itself throws.
		/// </summary>
		public ulong ScanBlockSize(Dats dats) {
			blockSize = share.GetBlockSize(dats);
			return blockSize;
		}
		
		public ulong BlockSize {
			get {
				return blockSize;
			}
		}

		/// <summary>
		/// Throws exception on error.
		/// </summary>
		public void IsAccessable() {
			// Resolves the server name first. Unlike Scan, every disk-space failure throws here,
			// including a device that is not ready. Capacity and Free are updated, but dataIsValid
			// and the flags are left unchanged.
			Net.DnsHelper.ResolveHost(share.Server);
			
			ulong available;
			if (0 == GetDiskFreeSpaceEx(share.ToString(), out available, out Capacity, out Free)) {
				int lastError = Marshal.GetLastWin32Error();
				string error = GetMessageWithException(lastError);
				throw new Exception(string.Format("Unable to get free disk space.  Share: {0}  Username: {1}  Error: {2}"
					, share.ToString(), WindowsIdentity.GetCurrent().Name, error));
			}
			
			if (0 == Capacity) {
				throw new Exception(string.Format("Get disk size returned 0 bytes available.  Share: {0}  Username: {1}"
					, share.ToString(), WindowsIdentity.GetCurrent().Name));
			}
		}

		/// <summary>
		/// True means contents are safe to show.
		/// </summary>
		public bool IsDataValid {
			get {
				return dataIsValid;
			}
		}

		public bool IsScanned {
			get {
				return isScanned;
			}
		}

		public string FreeSpaceString {
			get {
				return Formatting.BinarySize.Format(Free);
			}
		}
		
		public string PercentFreeString {
			get {
				return PercentFree + " %";
			}
		}

		public string PercentUsedString {
			get {
				return PercentUsed + " %";
			}
		}
		
		public string SizeString {
			get {
				return Formatting.BinarySize.Format(Capacity);
			}
		}

		#region IKeyCaptionPair Members

		/// <summary>
		/// Keyed on the share name alone, for example "C$" or "/home", without the server.
		/// </summary>
		public string Key {
			get {
				return this.Share.NetName;
			}
		}

		/// <summary>
		/// A disk share "D$" with Description "Data" gives "(D:) Data". Without a description it
		/// falls back to Name, and any other share shows its NetName.
		/// </summary>
		public string Caption {
			get {
				if (share.IsDiskShare) {
					if (!string.IsNullOrEmpty(this.Description)) {
						return string.Format("({0}:) {1}", share.DiskLetter, this.Description);
					} else if (!string.IsNullOrEmpty(this.Name)) {
						return string.Format("({0}:) {1}", share.DiskLetter, this.Name);
					} else {
						return string.Format("({0}:)", share.DiskLetter);
					}
				} else {
					return share.NetName;
				}
			}
		}

		#endregion

		public string UsedSpaceString {
			get {
				return Formatting.BinarySize.Format(Used);
			}
		}

		public Share Share {
			get {
				return share;
			}
		}

		public override string ToString() {
			return Share.ToString();
		}

		/// <summary>
		/// Puts the Win32 code into an HRESULT with facility 7, so 5 becomes 0x80070005, and lets
		/// ThrowExceptionForHR build the matching exception so its message can be taken.
		/// </summary>
		private string GetMessageWithException(int lastError) {
			try {
				Marshal.ThrowExceptionForHR(unchecked((int) 0x80070000) | lastError);
			} catch(Exception error) {
				if (!string.IsNullOrEmpty(error.Message)) {
					return error.Message;
				}
			}
			// If no exception was thrown or its message was empty, the plain decimal code is
			// returned, for example "21".
			return lastError.ToString();
		}
	}
}
