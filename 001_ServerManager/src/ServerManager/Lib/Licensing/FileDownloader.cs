/*
 * Checks an update server for a newer build and downloads it in the background.
 * GetCurrentVersionInfo reads versions.xml from the configured updates address and takes the
 * attributes of the first element named by the constructor's key. It returns a CurrentVersionInfo
 * only when that version is higher than the running product's. Download then fetches cvi.FileName
 * on a worker thread into the common application data folder, raising OnPacketReceived with
 * running byte totals and OnDownloadComplete with the saved path, or null on failure. Close
 * cancels from another thread by setting the cancel flag, detaching both events and closing the
 * shared response stream, all under lock(this).
 */
using System;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Licensing
{
	public class CurrentVersionInfo
	{
		public string Number;
		public int Size;
		public string X86FileName;
		public string X64FileName;

		/// <summary>
		/// Picks the build for the running process. With no x64 name the x86 name is always used;
		/// otherwise a 4-byte IntPtr (a 32-bit process) selects X86FileName and any other size
		/// selects X64FileName.
		/// </summary>
		public string FileName
		{
			get
			{
				if(string.IsNullOrEmpty(X64FileName)) return X86FileName;
                return IntPtr.Size == 4 ? X86FileName : X64FileName;
			}
		}
	}

	public class FileDownloader
	{
		public delegate void DownloadComplete(string filename);
		public delegate void PacketReceived(int bytes_received);

		private bool cancel;
		private System.IO.Stream responseStream;
		private string key;

		private const string NUMBER_VALUE = "number";
		private const string SIZE_VALUE = "size";
		private const string FILE_VALUE = "file";
		private const string FILEX64_VALUE = "filex64";
		
		public event PacketReceived OnPacketReceived;
		public event DownloadComplete OnDownloadComplete;
		private CurrentVersionInfo cvi;
			
		public FileDownloader(string key)
		{
			this.key = key;
		}

		public FileDownloader(CurrentVersionInfo cvi)
		{
			this.cvi = cvi;
		}

		public CurrentVersionInfo GetCurrentVersionInfo()
		{
			try
			{
				// Cleared first so that a version that is not newer, or a version string without
				// four parts, returns null.
				cvi = null;
				
				WebRequest wr = WebRequest.Create(Properties.Settings.Default.UpdatesAddress + "versions.xml");
				WebResponse resp = wr.GetResponse();
				responseStream = resp.GetResponseStream();

				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				doc.XmlResolver = null;
				doc.Load(responseStream);
				responseStream.Close();
				System.Xml.XmlNodeList nodes = doc.GetElementsByTagName(key);
				if(nodes.Count < 1) throw new Exception("Element '" + key + "' not found.");

				System.Collections.Hashtable h = new System.Collections.Hashtable();
				for(int i = 0; i < nodes[0].Attributes.Count; i++)
				{
					h.Add(nodes[0].Attributes[i].Name, nodes[0].Attributes[i].Value);
				}

				// A missing number attribute leaves newVer null, so Split throws and the exception
				// is rethrown below. A missing size attribute converts to 0.
				string newVer = (string)h[NUMBER_VALUE];
				string[] newVerParts = newVer.Split('.');
				string[] curVerParts = Application.ProductVersion.Split('.');
				if(newVerParts.Length == 4 && curVerParts.Length == 4)
				{
					for(int i = 0; i < 4; i++)
					{
						if(Convert.ToInt32(curVerParts[i]) > Convert.ToInt32(newVerParts[i])) break;
                        if (Convert.ToInt32(newVerParts[i]) > Convert.ToInt32(curVerParts[i]))
						{
							cvi = new CurrentVersionInfo();
							cvi.Number = newVer;
							cvi.Size = Convert.ToInt32(h[SIZE_VALUE]);
							cvi.X86FileName = (string)h[FILE_VALUE];
							if(!h.ContainsKey(FILEX64_VALUE)) break;
							cvi.X64FileName = (string)h[FILEX64_VALUE];
							break;
						}
					}
				}
			}
			catch(Exception)
			{
				// UpdateService tells the user when a check they asked for could not be made.
				throw;
			}

			return cvi;
		}

		public void Close()
		{
			Thread t = new Thread(new ThreadStart(CloseThread));
			t.Start();
		}

		/// <summary>
		/// Handlers are set to null before the stream is closed, so a read that fails in
		/// DownloadThread after Close finds no handler to report null to.
		/// </summary>
		private void CloseThread()
		{
			try
			{
				lock(this)
				{
					cancel = true;
					OnPacketReceived = null;
					OnDownloadComplete = null;
					if(responseStream != null)
					{
						responseStream.Close();
					}
				}
			}
			catch(Exception ex)
			{
				Logger.LogUnhandledException(ex);
			}
		}

		public void Download()
		{
			lock(this)
			{
				// Must be cleared before the thread starts, or an earlier Close would end the new
				// download on its first loop pass.
				this.cancel = false;
			}
			Thread t = new Thread(new ThreadStart(DownloadThread));
			t.Start();
		}

		private void DownloadThread()
		{
			try
			{
				byte[] retVal;
				try
				{
					System.IO.MemoryStream ms;
					byte[] readBuffer = new byte[8092];
					int totalBytesRead = 0;

					// Requires cvi to be set, either through the second constructor or by
					// GetCurrentVersionInfo. If it is null, the exception lands in the catch below
					// and OnDownloadComplete receives null. Names that resolve outside the data
					// folder, such as ones climbing with "..", are refused before any request is
					// made.
					string filename = FileSystemHelper.CommonApplicationDataPath + "\\" + cvi.FileName;
					string baseDir = System.IO.Path.GetFullPath(FileSystemHelper.CommonApplicationDataPath + "\\");
					if(!System.IO.Path.GetFullPath(filename).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
						throw new Exception("Invalid file name '" + cvi.FileName + "'.");

					WebRequest wr = WebRequest.Create(Properties.Settings.Default.UpdatesAddress + cvi.FileName);
					WebResponse resp = wr.GetResponse();
					lock(this) { responseStream = resp.GetResponseStream(); }

					using(ms = new System.IO.MemoryStream(cvi.Size))
					{
						int count = 0;
						do
						{
							// A cancelled download returns without raising OnDownloadComplete.
							if(cancel) return;

							// Read returns 0 at end of stream. That last pass writes nothing but
							// still raises the progress event once more with the unchanged total.
							count = responseStream.Read(readBuffer, 0, readBuffer.Length);
							ms.Write(readBuffer, 0, count);
							totalBytesRead += count;
							try 
							{
								lock(this)
								{
									// Handlers run on this worker thread while the lock is held,
									// so CloseThread waits for them to return. Their exceptions
									// are swallowed, so progress reporting never stops the
									// download.
									if(OnPacketReceived != null) OnPacketReceived(totalBytesRead);
								}
							} 
							catch(Exception) 
							{
							}
						} while(count != 0);
						retVal = ms.ToArray();
					}

					// An existing file is deleted first because FileMode.CreateNew throws when the
					// file already exists.
					System.IO.FileInfo fi = new System.IO.FileInfo(filename);
					if(fi.Exists) fi.Delete();
				
					using(System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.CreateNew))
					{
						fs.Write(retVal, 0, retVal.Length);
					}
				
					lock(this)
					{
						if(OnDownloadComplete != null) OnDownloadComplete(filename);
					}
				}
				catch
				{
					// Any failure while fetching or saving is reported as a null file name.
					lock(this)
					{
						if(OnDownloadComplete != null) OnDownloadComplete(null);
					}
				}
			}
			catch(Exception ex)
			{
				// Reached only when the handler called from the catch above throws. An exception
				// from the success handler is instead caught there and followed by a null
				// callback.
				Logger.LogUnhandledException(ex);
			}
		}
	}
}
