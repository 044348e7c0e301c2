/*
 * Holds the settings for an LDAP directory connection: host, path, credentials, domain and two
 * flags. It builds the connection string and the domain-qualified user name from those settings.
 * Property setters mark the model dirty only when a value changes, while Copy and SerializeIn
 * assign the fields directly. SerializeOut writes a version byte after the base data and then the
 * fields, encrypting user and password. SerializeIn reads them back in the same order, branching
 * on the version to handle older layouts.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
	[Serializable]
	public class DirectoryServiceModel : BaseGroupAssignmentModel
	{


		/// <summary>
		/// Format versions of the serialized layout; SerializeOut always writes VERSION_2, and
		/// SerializeIn accepts 0 through 2.
		/// </summary>
		private const byte VERSION_0 = 0;
		private const byte VERSION_1 = 1;
		private const byte VERSION_2 = 2; //added encrypt boolean

		public string host;
		public string path;
		public bool authenticate;
		public string user;
		public string pswd;
		public string domain;
		public bool encrypt;

		public static readonly string LDAP = "LDAP://";

		/// <summary>
		/// String fields start empty rather than null, while authenticate and encrypt keep their
		/// default of false.
		/// </summary>
		public DirectoryServiceModel()
			 : base()
		{
			host = string.Empty;
			path = string.Empty;
            user = string.Empty;
            pswd = string.Empty;
            domain = string.Empty;
        }

        /// <summary>
        /// Chaining to the default constructor leaves the other strings empty before path is
        /// assigned.
        /// </summary>
        public DirectoryServiceModel(String path)
            : this()
		{
			this.path = path;
		}

		public DirectoryServiceModel(BinaryReader br)
			 : base(br)
		{


		}

		public DirectoryServiceModel(DirectoryServiceModel model)
			: base(model, false)
		{
			
		}

        public DirectoryServiceModel(DirectoryServiceModel model, bool copy = false)
            : base(model, copy)
        {

        }

        public override void Copy(BaseModel baseModel)
		{
			// Copying a model onto itself does nothing.
			if (this == baseModel)
				return;

			base.Copy(baseModel);
			// If baseModel is another model type, only the base state is copied and these fields
			// keep their values.
			DirectoryServiceModel model = baseModel as DirectoryServiceModel;
			if (model != null)
			{
				host = model.host;
				path = model.path;
				user = model.user;
				pswd = model.pswd;
				domain = model.domain;
				authenticate = model.authenticate;
				encrypt = model.encrypt;
			}
		}


		public String Host
		{
			get { return host; }
			set
			{
				// Assigning the current value leaves isDirty untouched, so only real changes mark
				// the model dirty.
				if (host != value)
				{
					host = value;
					isDirty = true;
				}
			}
		}

		public String Path
		{
			get { return path; }
			set
			{
				if (path != value)
				{
					path = value;
					isDirty = true;
				}
			}
		}

		public bool Authenticate
		{
			get { return authenticate; }
			set
			{
				if (authenticate != value)
				{
					authenticate = value;
					isDirty = true;
				}
			}
		}

		public bool Encrypt
		{
			get { return encrypt; }
			set
			{
				if (encrypt != value)
				{
					encrypt = value;
					isDirty = true;
				}
			}
		}

		public String UserName
		{
			get { return user; }
			set
			{
				if (user != value)
				{
					user = value;
					isDirty = true;
				}
			}
		}

		public String Pswd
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

		public String Domain
		{
			get { return domain; }
			set
			{
				if (domain != value)
				{
					domain = value;
					isDirty = true;
				}
			}
		}

		public string ConnectionString
		{
			get
			{
				if (string.IsNullOrEmpty(host))
					return LDAP + path;
				else
					return LDAP + host + "/" + path;
			}
		}

		public string FQUserName
		{
			get
			{
				// With domain "CORP" and user "admin" this gives "CORP\admin"; with an empty
				// domain it gives just "admin".
				if (!string.IsNullOrEmpty(domain))
					return domain + "\\" + user;
				else
					return user;
			}
		}

		/// <summary>
		/// The generated name is the connection string.
		/// </summary>
		public override string GenerateNameFromValues()
		{
			return ConnectionString;
		}

		public override void SerializeIn(BinaryReader br)
		{
			base.SerializeIn(br);

			// The version byte follows the base data, and an out-of-range version throws
			// VersionException before any field of this class is read.
			int version = br.ReadByte();

			if (version < VERSION_0 || version > VERSION_2)
				throw new VersionException(this, version);


			host = br.ReadString();
			path = br.ReadString();

			// Only version 2 streams carry the encrypt flag, so older streams leave the field as
			// it was.
			if (version > VERSION_1)
			{
				encrypt = br.ReadBoolean();

			}

			authenticate = br.ReadBoolean();

			// Version 0 credentials go through LegacyDecrypt and later versions through Decrypt.
			// SerializeOut always uses Encrypt, so saving a loaded model again writes it as
			// version 2.
			if (version <= VERSION_0)
			{
				user = CryptographyCommands.LegacyDecrypt(br.ReadString());
				pswd = CryptographyCommands.LegacyDecrypt(br.ReadString());
			}
			else
			{
				user = CryptographyCommands.Decrypt(br.ReadString());
				pswd = CryptographyCommands.Decrypt(br.ReadString());
			}
			domain = br.ReadString();
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			// This order must match the version 2 path of SerializeIn: host, path, encrypt,
			// authenticate, user, password, domain.
			bw.Write(VERSION_2);
			bw.WriteString(host);
			bw.WriteString(path);
			bw.Write(encrypt);
			bw.Write(authenticate);
			bw.WriteString(CryptographyCommands.Encrypt(user));
			bw.WriteString(CryptographyCommands.Encrypt(pswd));
			bw.WriteString(domain);
		}

		#region Validation methods

		public override string this[string columnName]
		{
			get
			{
				string retVal = null;
				// An unrecognized column name returns null, meaning no error.
				switch (columnName)
				{
					case "Name":
						retVal = ValidateName();
						break;
					case "Path":
						retVal = ValidatePath();
						break;
					case "UserName":
						retVal = ValidateUser();
						break;
					case "Pswd":
						retVal = ValidatePswd();
						break;

				}
				return retVal;
			}
		}
		public String ValidateName()
		{
			if (!IsNameValid())
				return Resources.VALIDATION_ERROR_NAME;

			return null;
		}

		/// <summary>
		/// An empty string means the path is valid; otherwise the resource message is returned.
		/// </summary>
		public String ValidatePath()
		{
			if (IsPathValid())
				return string.Empty;
			else
				return Resources.VALIDATION_DS_PATH;
		}

		public bool IsPathValid()
		{
			if (string.IsNullOrEmpty(path))
				return false;

			return true;
		}

		public String ValidateUser()
		{
			if (IsUserValid())
				return string.Empty;
			else
				return Resources.VALIDATION_ERROR_USERNAME;
		}

		/// <summary>
		/// When authenticate is off, any user value, even an empty one, is accepted.
		/// </summary>
		public bool IsUserValid()
		{
			bool retVal = false;

			// Do not allow empty user if authentication is selected
			if (!authenticate)
				retVal = true;
			else if ((authenticate) && (!string.IsNullOrEmpty(user)))
				retVal = true;

			return retVal;
		}

		public String ValidatePswd()
		{
			if (IsPswdValid())
				return string.Empty;
			else
				return Resources.VALIDATION_ERROR_PSWD;
		}

		public bool IsPswdValid()
		{
			bool retVal = false;

			// Do not allow empty password if authentication is selected
			if (!authenticate)
				retVal = true;
			else if ((authenticate) && (!string.IsNullOrEmpty(pswd)))
				retVal = true;

			return retVal;
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Standard Equals. Also checks DirectoryServiceModel field equivalence.
		/// </summary>
		/// <param name="obj">Object to compare to.</param>
		/// <returns>Return true if the two objects are deemed 'equal' by base and host, path, authenticate, user, pswd and domain or are exactly the same object, otherwise false.</returns>
		public override bool Equals(object obj)
		{
			// Both the base equality and the field comparison in IsEquivalent must hold.
			return base.Equals(obj) && IsEquivalent(obj);
		}

		public override bool IsEquivalent(object obj)
		{
			if (this == obj)
				return true;

			DirectoryServiceModel other = obj as DirectoryServiceModel;
			if (other != null)
			{
				if (host != other.host)
					return false;
				if (path != other.path)
					return false;
				if (authenticate != other.authenticate)
					return false;
				if (user != other.user)
					return false;
				if (pswd != other.pswd)
					return false;
				if (domain != other.domain)
					return false;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Standard GetHashCode.
		/// </summary>
		/// <returns>Standard (int) hash code of the type.</returns>
		public override int GetHashCode()
		{
			// The hash comes only from the base, so models that are equal by Equals share a hash
			// code.
			return base.GetHashCode();
		}
		#endregion
	}
}
