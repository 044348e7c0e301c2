/*
 * Edits the settings of a file-system data provider by reading and writing them on the type model
 * held by the parent DataProviderViewModel. InitializationComplete creates a folder picker seeded
 * with the current path and listens to it, so a folder chosen there flows back into Path. Changing
 * the role resets the model's defaults, pushes the resulting path to the picker and regenerates
 * the provider name. InitializationComplete must run before RoleId is changed, because that setter
 * uses the picker.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.IO;

namespace ServerManagerLibrary
{
	public class FileSystemDataProviderViewModel : BaseViewModel, IDataErrorInfo
	{
		/// <summary>
		/// Provides roles for:
		/// Log Repository, 
		/// Archive Log Repository, 
		/// Aux Log Repository
		/// </summary>
		public static PolymorphicType<DataProviderRoleTypes>[] AvailableRoles
		{
			// Builds a new array on every read, listing six roles in display order with None last.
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
						DataProviderRoleTypes.Audit,
						Resources.ROLE_TYPE_AUDIT),
					new PolymorphicType<DataProviderRoleTypes>(
						DataProviderRoleTypes.Auxiliary,
						Resources.ROLE_TYPE_AUX_LOG_REPOSITORY),
					new PolymorphicType<DataProviderRoleTypes>(
						DataProviderRoleTypes.History,
						Resources.ROLE_TYPE_HISTORY),
					new PolymorphicType<DataProviderRoleTypes>(
						DataProviderRoleTypes.None,
						Resources.ROLE_TYPE_NONE),
				};
			}
		}

		public DataProviderViewModel VM { get; private set; }

		public SelectFolderViewModel SelectFolderVM { get; private set; }

		/// <summary>
		/// Because of the as cast, this is null when the parent's type model is not a file-system
		/// model.
		/// </summary>
		public FileSystemDataProviderModel Model { get { return VM.Model.TypeModel as FileSystemDataProviderModel; } }


		public FileSystemDataProviderViewModel(DataProviderViewModel vm)
		{
			VM = vm;
		}

		public override void InitializationComplete()
		{
			base.InitializationComplete();

			SelectFolderVM = new SelectFolderViewModel(null)
			{
				Path = this.Path,
			};
			SelectFolderVM.PropertyChanged += SelectFolderVM_PropertyChanged;
			NotifyPropertyChanged("SelectFolderVM");
		}

		// Needed to prevent memory leaks
		public override void Dispose()
		{
			// The picker is null if InitializationComplete never ran; otherwise the handler is
			// detached before the picker is disposed.
			if (SelectFolderVM != null)
			{
				SelectFolderVM.PropertyChanged -= SelectFolderVM_PropertyChanged;
				SelectFolderVM.Dispose();
			}

			base.Dispose();
		}

		private void SelectFolderVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Path")
			{
				Path = SelectFolderVM.Path;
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
					// Defaults are reset before the notices and the picker update, so both see the
					// values SetDefaultValues leaves in the model.
					Model.SetDefaultValues();

					NotifyPropertyChanged("Role");
					SelectFolderVM.Path = this.Path;
					VM.AutoGenerateNameVM.AutoGenerateName(this);
				}
			}
		}

		public string DirectoryTitle { get { return Resources.SELECT_LOG_REPOSITORY_DIRECTORY; } }
		public string Path
		{
			get { return Model.Path; }
			set
			{
				if (Model.Path != value)
				{
					Model.Path = value;
					OnPropertyChanged("Path"); // Derived by SelectFolderVM_PropertyChanged
				}
			}
		}
		public int EncodingTypeId
		{
			get { return Model.EncodingTypeId; }
			set
			{
				if (Model.EncodingTypeId != value)
				{
					Model.EncodingTypeId = value;
					NotifyPropertyChanged("EncodingTypeId");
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
			// Wraps the model's message for the property in a one-item list, so this and the
			// indexer report the same text.
			return new List<string> { this[propertyName] };
		}

		public override bool Validate()
		{
			if (!base.Validate()) { return false; }

			// The model's path check runs only after the base validation passes.
			if (!Model.IsPathValid()) { return false; }

			return true;
		}
		#endregion
	}
}
