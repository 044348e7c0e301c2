/*
 * Wraps one audit comment inside a comment collection. Editing Comment writes it to the model and
 * starts an unawaited save through MainViewModel. The returned model is copied into the instance
 * that was sent, and the four audit fields are re-notified. Delete forwards to the parent's delete
 * prompt only when the parent is an AuditCommentsViewModel. The menu holds copy and delete entries
 * with a null entry between them.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

namespace ServerManagerLibrary
{
	/// <summary>
	/// AuditCommentViewModel
	/// </summary>
	public class AuditCommentViewModel : BaseViewModel<AuditCommentModel>
	{
		#region Constructor 

		/// <summary>
		/// AuditCommentViewModel
		/// </summary>
		/// <param name="parentVM"></param>
		/// <param name="model"></param>
		public AuditCommentViewModel(ICollectionViewModel parentVM, AuditCommentModel model)
			: base(model)
		{
			// The parent is used only by Delete.
			this.parentVM = parentVM;
		}


		/// <summary>
		/// parentVM
		/// </summary>
		private ICollectionViewModel parentVM;




		#endregion



		#region Read-Only Delegated Properties

		/// <summary>
		/// CreatedAt
		/// </summary>
		public DateTime CreatedAt
		{
			get
			{
				return Model.CreatedAt;
			}
		}

		/// <summary>
		/// CreatedBy
		/// </summary>
		public string CreatedBy
		{
			get
			{
				return Model.CreatedBy;
			}
		}

		/// <summary>
		/// UpdatedAt
		/// </summary>
		public DateTime UpdatedAt
		{
			get
			{
				return Model.UpdatedAt;
			}
		}

		/// <summary>
		/// UpdatedBy
		/// </summary>
		public string UpdatedBy
		{
			get
			{
				return Model.UpdatedBy;
			}
		}

		#endregion

		#region Read-Write Delegated Properties 

		/// <summary>
		/// Comment
		/// </summary>
		public string Comment
		{
			get
			{
				return Model.Comment;
			}

			set
			{
				// Unchanged text skips the save, so rebinding the same value makes no server call.
				if (Model.Comment != value)
				{
					Model.Comment = value;
					OnPropertyChanged();

					// The setter returns before the save completes, so the audit fields show their
					// old values until UpdateAsync finishes.
					UpdateAsync().FireAndForget();
				}
			}
		}

		#endregion

		#region Functions

		/// <summary>
		/// UpdateAsync
		/// </summary>
		/// <returns></returns>
		private async Task UpdateAsync()
		{
			// The reference is captured before the await, so the result lands in the object that
			// was sent even if Model is replaced meanwhile.
			var tempModel = Model;
			var newModel = await MainViewModel.Instance.SetAuditCommentAsync(Model);
			// Copies into the existing object instead of replacing it, so every holder of that
			// reference sees the returned values.
			tempModel.Copy(newModel);

			// Comment is not re-notified; only the fields the server may change.
			NotifyPropertyChanged("CreatedAt");
			NotifyPropertyChanged("CreatedBy");
			NotifyPropertyChanged("UpdatedAt");
			NotifyPropertyChanged("UpdatedBy");
		}

		/// <summary>
		/// MenuItems
		/// </summary>
		public override ObservableCollection<MenuItemModel> MenuItemVMs =>
			new ObservableCollection<MenuItemModel>()
			{
				new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", new Command(Copy), Resources.MENU_ITEM_COPY_SHORTCUT),
				null,				
				new MenuItemModel(Resources.MENU_ITEM_DELETE, "VectorDeleteMenuItemStyle", new Command(Delete), Resources.MENU_ITEM_DELETE_SHORTCUT)
			};

		/// <summary>
		/// Add function
		/// </summary>
		/// <param name="sender"></param>
		public void Add(object sender)
		{
			// Add saves the current model the same way an edit does.
			UpdateAsync().FireAndForget();
		}

		/// <summary>
		/// Delete function
		/// </summary>
		/// <param name="sender"></param>
		public void Delete(object sender)
		{
			// For any other parent type, Delete does nothing.
			if (parentVM is AuditCommentsViewModel)
			{
				((AuditCommentsViewModel)parentVM).DeletePromptAsync().FireAndForget();
			}
		}
		#endregion

		#region Override Functions

		/// <summary>
		/// ToString
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Joins the five fields with commas; the dates use the current culture's default
			// format.
			return string.Format("{0}, {1}, {2}, {3}, {4}", 
				Comment,
				CreatedAt, 
				CreatedBy, 
				UpdatedAt, 
				UpdatedBy
				);
		}

		#endregion
	}
}
