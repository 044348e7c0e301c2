/*
 * Edits the settings of a SQL Server data provider by reading and writing each one on the type
 * model held by the parent DataProviderViewModel. Static lists give the choices for role, text
 * encoding and authentication. The authentication choice decides which credential fields apply:
 * IntegratedSecurity and IsUserNameAndPasswordEnabled are two views of one model flag, and
 * changing AuthTypeId refreshes both along with the user name and password. Validation asks the
 * model to check host, database, user name and password in turn.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace ServerManagerLibrary
{
	public class SqlServerDataProviderViewModel : BaseViewModel, IDataErrorInfo
	{
		/// <summary>
		/// Each of these static lists is rebuilt on every read; the roles list offers four choices
		/// ending with None.
		/// </summary>
		public static PolymorphicType<DataProviderRoleTypes>[] AvailableRoles {
			get {
				return new PolymorphicType<DataProviderRoleTypes>[]{
					new PolymorphicType<DataProviderRoleTypes>(
						DataProviderRoleTypes.Primary,
						Resources.ROLE_TYPE_LOG_REPOSITORY),
					new PolymorphicType<DataProviderRoleTypes>(
						DataProviderRoleTypes.Archive,
						Resources.ROLE_TYPE_ARCHIVE_LOG_REPOSITORY),
					new PolymorphicType<DataProviderRoleTypes>(
						DataProviderRoleTypes.Auxiliary,
						Resources.ROLE_TYPE_AUX_LOG_REPOSITORY),
					new PolymorphicType<DataProviderRoleTypes>(
						DataProviderRoleTypes.None,
						Resources.ROLE_TYPE_NONE),
				};
			}
		}

		public static PolymorphicType<Data.SqlServerEncodingTypes>[] EncodingTypes {
			get {
				return new PolymorphicType<Data.SqlServerEncodingTypes>[]{
					new PolymorphicType<Data.SqlServerEncodingTypes>(
						Data.SqlServerEncodingTypes.ASCII,
						I18NResources.SQL_SERVER_ENCODING_ASCII),
					new PolymorphicType<Data.SqlServerEncodingTypes>(
						Data.SqlServerEncodingTypes.Unicode,
						I18NResources.SQL_SERVER_ENCODING_UNICODE),
				};
			}
		}

		public static PolymorphicType<Data.SqlServerAuthTypes>[] AuthTypes {
			get {
				return new PolymorphicType<Data.SqlServerAuthTypes>[]{
					new PolymorphicType<Data.SqlServerAuthTypes>(
						Data.SqlServerAuthTypes.Windows,
						Resources.SQL_SERVER_AUTH_WINDOWS),
					new PolymorphicType<Data.SqlServerAuthTypes>(
						Data.SqlServerAuthTypes.SqlServer,
						Resources.SQL_SERVER_AUTH_SQL_SERVER),
				};
			}
		}

		public DataProviderViewModel VM { get; private set; }

		/// <summary>
		/// Because of the as cast, this is null when the parent's type model is not a SQL Server
		/// model.
		/// </summary>
		public SqlServerDataProviderModel Model { get { return VM.Model.TypeModel as SqlServerDataProviderModel; } }

		public SqlServerDataProviderViewModel(DataProviderViewModel vm)
		{
			VM = vm;
		}

		public DataProviderRoleTypes Role{get{return Model.Role;}}

		public int RoleId
		{
			get { return Model.RoleId; }
			set
			{
				if (Model.RoleId != value)
				{
					Model.RoleId = value;
					NotifyPropertyChanged("Role");
					// Database is announced along with Role so bound controls re-read it after a
					// role change, and the provider name is regenerated from this view model.
					NotifyPropertyChanged("Database");
					VM.AutoGenerateNameVM.AutoGenerateName(this);
				}
			}
		}
		public string Host
		{
			get { return Model.Host; }
			set
			{
				if (Model.Host != value)
				{
					Model.Host = value;
					NotifyPropertyChanged("Host");
				}
			}
		}
		public string Database
		{
			get { return Model.Database; }
			set
			{
				if (Model.Database != value)
				{
					Model.Database = value;
					NotifyPropertyChanged("Database");
				}
			}
		}
		public int AuthTypeId
		{
			get { return Model.AuthTypeId; }
			set
			{
				// This setter has no equality check: every assignment writes the model and raises
				// notices for the four credential-related properties, so bindings re-read them.
				Model.AuthTypeId = value;
				NotifyPropertyChanged("IntegratedSecurity");
				NotifyPropertyChanged("IsUserNameAndPasswordEnabled");
				NotifyPropertyChanged("UserName");
				NotifyPropertyChanged("Pswd");
			}
		}
		public bool IntegratedSecurity
		{
			get { return Model.IntegratedSecurity; }
			set
			{
				if (value != Model.IntegratedSecurity)
				{
					Model.IntegratedSecurity = value;
					OnPropertyChanged("IntegratedSecurity");
					NotifyPropertyChanged("IsUserNameAndPasswordEnabled");
				}
			}
		}
		public bool IsUserNameAndPasswordEnabled
		{
			// This is the inverse of IntegratedSecurity, so setting it to true stores
			// IntegratedSecurity as false; each of the two setters notifies the other property so
			// both bindings update.
			get { return !Model.IntegratedSecurity; }
			set
			{
				// Compares against the negated flag, so assigning the value it already reports
				// changes nothing.
				if (value != !Model.IntegratedSecurity)
				{
					Model.IntegratedSecurity = !value;
					NotifyPropertyChanged("IntegratedSecurity");
					OnPropertyChanged("IsUserNameAndPasswordEnabled");
				}
			}
		}
		public string UserName
		{
			get { return Model.UserName; }
			set
			{
				if (Model.UserName != value)
				{
					Model.UserName = value;
					OnPropertyChanged("UserName");
				}
			}
		}
		public string Pswd
		{
			get { return Model.Pswd; }
			set
			{
				if (Model.Pswd != value)
				{
					Model.Pswd = value;
					OnPropertyChanged("Pswd");
				}
			}
		}

		// The initial characters encoding when saving text. Really only determines how many characters you
		// can save at once. A character in non-unicode takes a byte of space. In unicode it takes 2 bytes.
		public int EncodingTypeId
		{
			get { return Model.EncodingTypeId; }
			set
			{
				if (Model.EncodingTypeId != value)
				{
					Model.EncodingTypeId = value;
					OnPropertyChanged("EncodingTypeId");
				}
			}
		}
		public int ConnectionTimeout
		{
			get { return Model.ConnectionTimeout; }
			set
			{
				if (Model.ConnectionTimeout != value)
				{
					Model.ConnectionTimeout = value;
					OnPropertyChanged("ConnectionTimeout");
				}
			}
		}
		public int CommandTimeout
		{
			get { return Model.CommandTimeout; }
			set
			{
				if (Model.CommandTimeout != value)
				{
					Model.CommandTimeout = value;
					OnPropertyChanged("CommandTimeout");
				}
			}
		}
		/// <summary>
		/// Held as a short, so values above 32767 cannot be stored.
		/// </summary>
		public short MaxPoolSize
		{
			get { return Model.MaxPoolSize; }
			set
			{
				if (Model.MaxPoolSize != value)
				{
					Model.MaxPoolSize = value;
					OnPropertyChanged("MaxPoolSize");
				}
			}
		}
		public bool Encrypt
		{
			get { return Model.Encrypt; }
			set
			{
				if (Model.Encrypt != value)
				{
					Model.Encrypt = value;
					OnPropertyChanged("Encrypt");
				}
			}
		}

		#region Encryption
		/// <summary>
		/// The model's flag is written and announced only when it differs.
		/// </summary>
		public bool HashMode
		{
			get { return Model.HashMode; }
			set
			{
				if (Model.HashMode != value)
				{
					Model.HashMode = value;
					OnPropertyChanged("HashMode");
				}
			}
		}
		#endregion

		#region Validation
		public string this[string columnName]
		{
			get
			{
				return Model[columnName];
			}
		}
		/// <summary>
		/// Wraps the model's message for the property in a one-item list, matching the indexer.
		/// </summary>
		public override IEnumerable GetErrors(string propertyName)
		{
			return new List<string> { this[propertyName] };
		}

		public override bool Validate()
		{
			// Returns false at the first failing check, in the order host, database, user name,
			// password, so later fields go unchecked in that call.
			if (!Model.IsHostValid()) { return false; }

			if (!Model.IsDatabaseValid()) { return false; }

			if (!Model.IsUserNameValid()) { return false; }

			if (!Model.IsPasswordValid()) { return false; }

			return true;
		}
		#endregion
	}
}
