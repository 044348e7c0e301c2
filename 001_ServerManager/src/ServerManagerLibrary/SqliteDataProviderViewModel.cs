/*
 * Edits the settings of a SQLite data provider on the type model held by the parent
 * DataProviderViewModel. InitializationComplete creates a file picker seeded with the current path
 * and with SQLite and all-files filters, then listens to it. A chosen path is copied into Path,
 * and when it does not end in ".db" a default file name for the Primary or Archive role is
 * appended. Path, RoleId and the picker handler all use SelectFileVM, so InitializationComplete
 * must run before any of them is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using XPlatformShared;

namespace ServerManagerLibrary
{
	public class SqliteDataProviderViewModel : BaseViewModel, IDataErrorInfo
	{
		/// <summary>
		/// Provides roles for:
		/// Log Repository, 
		/// Archive Log Repository, 
		/// Aux Log Repository
		/// </summary>
		public static PolymorphicType<DataProviderRoleTypes>[] AvailableRoles
		{
			get
			{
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

		public SelectFileViewModel SelectFileVM { get; private set; }

		public SqliteDataProviderModel Model { get { return VM.Model.TypeModel as SqliteDataProviderModel; } }


		public SqliteDataProviderViewModel(DataProviderViewModel vm)
		{
			VM = vm;
		}

		public override void InitializationComplete()
		{
			base.InitializationComplete();

			SelectFileVM = new SelectFileViewModel(null)
			{
				Path = this.Path,
				AvailableFilters = new System.Collections.ObjectModel.ObservableCollection<string>
				{
					// These are the filters for the select filename UI.
					I18NResources.SELECT_FILENAME_FILTER_SQLITE,
					I18NResources.SELECT_FILENAME_FILTER_ALL,
				}
			};
			SelectFileVM.PropertyChanged += SelectFolderVM_PropertyChanged;
			NotifyPropertyChanged("SelectFileVM");
		}

		private void SelectFolderVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Path")
			{
				Path = SelectFileVM.Path;
				// A path without the .db ending is joined with a file name: for Primary, a folder
				// such as logs becomes logs plus cbsm.db with the platform separator. Archive gets
				// cbsm_archive.db instead, and for any other role the path is kept as chosen.
				if (!SelectFileVM.Path.EndsWith(".db"))
				{
					switch (Model.Role)
					{
						case DataProviderRoleTypes.Primary:
							Path = System.IO.Path.Combine(Path, "cbsm.db");
							break;
						case DataProviderRoleTypes.Archive:
							Path = System.IO.Path.Combine(Path, "cbsm_archive.db");
							break;
					}
				}
			}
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
					// Defaults are reset before the picker is updated, so the picker shows the
					// path SetDefaultValues leaves in the model.
					Model.SetDefaultValues();

					NotifyPropertyChanged("Role");
					SelectFileVM.Path = this.Path;
					VM.AutoGenerateNameVM.AutoGenerateName(this);
				}
			}
		}

		public string Title { get { return Resources.SELECT_FILENAME_TITLE; } }
		/// <summary>
		/// Always the SQLite filter text, whatever the picker's own filter list holds.
		/// </summary>
		public string Filter
		{
			get
			{
				return I18NResources.SELECT_FILENAME_FILTER_SQLITE;
			}
		}
		public string Path
		{
			get { return Model.Path; }
			set
			{
				if (Model.Path != value)
				{
					Model.Path = value;
					OnPropertyChanged("Path");
					// Keeps the picker in step with edits made here; because the setter acts only
					// when the value differs, an unchanged path is not pushed back.
					SelectFileVM.Path = value;
				}
			}
		}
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


		#region Validation
		public string this[string columnName]
		{
			get { return Model[columnName]; }
		}
		public override IEnumerable GetErrors(string propertyName)
		{
			return new List<string> { this[propertyName] };
		}

		public override bool Validate()
		{
			// The model's path check runs only after the base validation passes.
			if (!base.Validate()) { return false; }

			if (!Model.IsPathValid()) { return false; }

			return true;
		}
		#endregion
	}
}
