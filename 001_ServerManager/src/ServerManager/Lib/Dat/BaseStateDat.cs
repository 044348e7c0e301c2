using System;
using System.Text;
using System.IO;
using ServerManager.Lib.IO;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;

namespace ServerManager.Lib.Dat
{
	/// <summary>
	/// 상태값을 저장하는 파일을 다루기 위한 자료
	/// </summary>
	public abstract class BaseStateDat : BaseHeaderDat
	{
		private FileStream fs;
		
		/// <summary>
		/// 기본 생성자
		/// </summary>
		protected BaseStateDat()
		{
		}

		/// <summary>
		/// 현재 버퍼의 값들로 DAT 파일을 갱신한다.
		/// </summary>
		public void Save()
		{
			// Nothing is loaded, so the current buffer overwrites the file. Nothing is saved when
			// the file is missing or its header fails.
			if (Open(false))
			{
				Close(false);
			}
		}

		/// <summary>
		/// 파일을 연다.
		/// </summary>
		/// <param name="load">파일로부터 읽어올 것인가의 여부</param>
		/// <returns>
		/// 성공/실패 여부
		/// </returns>
		protected bool Open(bool load)
		{
			if (File.Exists(fileName))
			{
				if (fs != null)
				{
					fs.Close();
					fs = null;
				}

				// FileShare.None keeps other openers out until Close. An error opening the file
				// escapes the try below.
				fs = CBFile.Open(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
				
				try
				{
					BinaryReader reader = ReadHeader(fs);

					//  해당 사항이 있는 클래스만 로드한다.
					if (load)
					{
						SerializeIn(reader);
						// Rewind to offset 2 so the SerializeOut in Close overwrites the stored
						// values in place rather than appending after them.
						reader.BaseStream.Seek(2, SeekOrigin.Begin);
					}
				
					return true;
				}
				catch (Exception)
				{
					fs.Close();
					fs = null;
					
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// 파일을 쓰기용으로 연다.
		/// </summary>
		/// <returns>
		/// 성공/실패 여부
	    /// </returns>
		protected bool OpenForWrite()
		{
			return Open(true);
		}

		/// <summary>
		/// 쓰기를 위해 새로운 파일을 생성한다.
		/// </summary>
		/// <returns>
		/// 입력 성공 여부
		/// </returns>
		protected bool CreateForWrite()
		{
			if (fs != null)
			{
				fs.Close();
				fs = null;
			}

			if (File.Exists(fileName))
			{
				fs = CBFile.Open(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
				
				try
				{
					BinaryReader reader = ReadHeader(fs);
					
					SerializeIn(reader);
					reader.BaseStream.Seek(2, SeekOrigin.Begin);

					return true;
				}
				catch (Exception)
				{
					fs.Close();
					fs = null;
					
					return false;
				}
			}
			else
			{
				fs = CBFile.Open(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
				
				try
				{
					BinaryWriter writer = new BinaryWriter(fs);

					WriteHeader(writer);

					return true;
				}
				catch (Exception)
				{
					fs.Close();
					fs = null;
					
					return false;
				}
			}
		}

		/// <summary>
		/// 파일로 저장하고 파일을 닫는다.
		/// </summary>
		/// <param name="updateSystemStatus">시스템 상태를 갱신할 것인가의 여부</param>
		protected void Close(bool updateSystemStatus)
		{
			if (fs != null)
			{
				try
				{
					BinaryWriter writer = new BinaryWriter(fs, System.Text.Encoding.UTF8);
					
					if (version < Version)
					{
						version = Version;

						// The header is rewritten only on a version upgrade, and SerializeOut then
						// continues right after it.
						writer.BaseStream.Seek(0, SeekOrigin.Begin);
						WriteHeader(writer);
					}

					SerializeOut(writer);
					
					//  시스템 상태 갱신
					if (updateSystemStatus)
					{
						SystemStatus.SetState(this);
					}
				}
				finally
				{
					// The stream is closed even if writing throws, and the exception still reaches
					// the caller.
					fs.Close();
					fs = null;
				}
			}
		}
		
		/// <summary>
		/// 변경된 자료를 쓰고 파일을 닫는다.
		/// </summary>
		protected void Close()
		{
			Close(true);
		}

		/// <summary>
		/// 인스턴스를 생성하고 설정값들로 초기화한 다음 이것을 DAT 파일에 저장한다.
		/// </summary>
		protected void CreateInstance()
		{
			FileInfo fi = new FileInfo(fileName);

			if (!fi.Directory.Exists)
			{
				fi.Directory.Create();
			}
			// FileMode.Create truncates any existing file before the header and values are
			// written.
			using (FileStream fss = CBFile.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				BinaryWriter writer = new BinaryWriter(fss, System.Text.Encoding.UTF8);
				WriteHeader(writer);
				SerializeOut(writer);
			}
		}
	}
}
