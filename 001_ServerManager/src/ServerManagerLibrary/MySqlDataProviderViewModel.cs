/*
 * Edits the settings of a MySQL data provider by reading and writing them on the type model held
 * by the parent DataProviderViewModel. Each setter raises a change notice only when the value
 * differs. Changing the role also refreshes Database and regenerates the provider name. Validation
 * asks the model to check host, database, user name and password in turn.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace ServerManagerLibrary
{
	public class MySqlDataProviderViewModel : BaseViewModel, IDataErrorInfo
	{
		/// <summary>
		/// Provides roles for:
		/// Log Repository, 
		/// Archive Log Repository, 
		/// Aux Log Repository
		/// </summary>
		public static PolymorphicType<DataProviderRoleTypes>[] AvailableRoles {
			// Returns a fresh array of four roles on each read.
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

		public DataProviderViewModel VM { get; private set; }

		/// <summary>
		/// Because of the as cast, this is null when the parent's type model is not a MySQL model.
		/// </summary>
		public MySqlDataProviderModel Model { get { return VM.Model.TypeModel as MySqlDataProviderModel; } }

		public MySqlDataProviderViewModel(DataProviderViewModel vm)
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
					// role change, and the name is then regenerated from this view model.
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
		public string UserName
		{
			get { return Model.UserName; }
			set
			{
				if (Model.UserName != value)
				{
					Model.UserName = value;
					NotifyPropertyChanged("UserName");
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
					NotifyPropertyChanged("Pswd");
				}
			}
		}
		/// <summary>
		/// The timeouts are compared with the model before writing, so rebinding the same value
		/// raises nothing.
		/// </summary>
		public int ConnectionTimeout
		{
			get { return Model.ConnectionTimeout; }
			set
			{
				if (value != Model.ConnectionTimeout)
				{
					Model.ConnectionTimeout = value;
					NotifyPropertyChanged("ConnectionTimeout");
				}
			}
		}
		public int CommandTimeout
		{
			get { return Model.CommandTimeout; }
			set
			{
				if (value != Model.CommandTimeout)
				{
					Model.CommandTimeout = value;
					NotifyPropertyChanged("CommandTimeout");
				}
			}
		}

		#region Encryption
		public bool HashMode
		{
			get { return Model.HashMode; }
			set
			{
				if (value != Model.HashMode)
				{
					Model.HashMode = value;
					NotifyPropertyChanged("HashMode");
				}
			}
		}
		#endregion

		#region Validation
		public string this[string columnName]
		{
			get { return Model[columnName]; }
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
			// Returns false at the first failing check, so later fields are not tested in that
			// call.
			if (!Model.IsHostValid()) { return false; }

			if (!Model.IsDatabaseValid()) { return false; }

			if (!Model.IsUserNameValid()) { return false; }

			if (!Model.IsPasswordValid()) { return false; }

			return true;
		}
		#endregion
	}
}
