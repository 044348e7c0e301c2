/*
 * Holds SFTP connection settings: an enabled flag, port, user, password and key file name. It adds
 * change tracking, binary serialization and validation of single fields. Each property setter sets
 * the dirty flag only when the value really changes. User and password are required only while the
 * client is enabled.
 */
#region Using Directives

using System;
using System.IO;

#endregion

namespace ServerManagerLibrary
{
	#region SftpClientModel Class Definition

	[Serializable]
	public class SftpClientModel : BaseModel
	{
		private const byte VERSION_0 = 0;
		public const UInt16 DEFAULT_PORT = 22;

		// Variables
		private bool enabled;
		private UInt16 port;
		private string user;
		private string pswd;
		private string keyFileName;

		#region Constructors

		public SftpClientModel()
		{
			// New instances start on port 22; the other constructors do not set the port here.
			port = DEFAULT_PORT;
		}

		public SftpClientModel(BinaryReader br) : base(br) { }

		public SftpClientModel(SftpClientModel model)
		{
			Copy(model);
		}

		#endregion
		/// <summary>
		/// Assigns the backing fields directly and skips the setters, so this override does not set
		/// the dirty flag itself.
		/// </summary>
		public override void Copy(BaseModel baseModel)
		{
			base.Copy(baseModel);
			if (baseModel is SftpClientModel srcModel)
			{
				enabled = srcModel.enabled;
				port = srcModel.port;
				user = srcModel.user;
				pswd = srcModel.pswd;
				keyFileName = srcModel.keyFileName;
			}
		}

		#region Properties

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				// The comparison keeps an assignment of the same value from setting the dirty
				// flag.
				if (enabled != value)
				{
					enabled = value;
					isDirty = true;
				}
			}
		}
		public UInt16 Port
		{
			get { return port; }
			set
			{
				if (port != value)
				{
					port = value;
					isDirty = true;
				}
			}
		}
		public string User
		{
			get { return user; }
			set
			{
				// String inequality compares contents, so assigning an equal string leaves the
				// dirty flag unset.
				if (user != value)
				{
					user = value;
					isDirty = true;
				}
			}
		}
		public string Pswd
		{
			get { return pswd; }
			set
			{
				if (pswd != value)
				{
					pswd = value;
					isDirty = true;
				}
			}
		}
		public string KeyFileName
		{
			get { return keyFileName; }
			set
			{
				if (keyFileName != value)
				{
					keyFileName = value;
					isDirty = true;
				}
			}
		}

		#endregion

		#region Serialization

		public override void SerializeIn(BinaryReader br)
		{
			base.SerializeIn(br);

			// Only version 0 exists; a newer byte throws instead of being misread.
			int version = br.ReadByte();
			if (version > VERSION_0)
			{
				throw new VersionException(this, version);
			}

			enabled = br.ReadBoolean();
			port = br.ReadUInt16();
			user = br.ReadString();
			pswd = br.ReadString();
			keyFileName = br.ReadString();
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(VERSION_0);
			bw.Write(enabled);
			bw.Write(port);
			bw.WriteString(user);
			bw.WriteString(pswd);
			bw.WriteString(keyFileName);
		}

		#endregion

		#region Validation

		/// <summary>
		/// Returns an error message for the named property, or null when it is valid. Only User and
		/// Pswd are checked; every other name returns null.
		/// </summary>
		public override string this[string columnName]
		{
			get
			{
				if (columnName == nameof(User))
				{
					return ValidateUser();
				}
				if (columnName == nameof(Pswd))
				{
					return ValidatePswd();
				}
				return null;
			}
		}

		public string ValidateUser()
		{
			if (!IsUserValid())
			{
				return Resources.VALIDATION_ERROR_USERNAME;
			}
			return null;
		}

		/// <summary>
		/// A disabled client is always valid. An enabled one needs a non-empty user: enabled with
		/// user "" gives false.
		/// </summary>
		public bool IsUserValid()
		{
			if (enabled && string.IsNullOrEmpty(user))
			{
				return false;
			}
			return true;
		}

		public string ValidatePswd()
		{
			if (!IsPswdValid())
			{
				return Resources.VALIDATION_ERROR_PSWD;
			}
			return null;
		}

		/// <summary>
		/// Uses the same rule as the user check; the key file name is never validated.
		/// </summary>
		public bool IsPswdValid()
		{
			if (enabled && string.IsNullOrEmpty(pswd))
			{
				return false;
			}
			return true;
		}

		#endregion
	}
	#endregion
}
