/*
 * Edits a group-assignment model M directly in a properties document. AutoGenerateNameVM is built
 * once in InitializationComplete. TypeVM is rebuilt by the abstract CreateTypeViewModel each time
 * TypeId is set, and VerboseVM is created on demand. Save checks Validate and throws on failure
 * before passing Model to MainViewModel.Instance.UpdateModel. Delete and export also pass Model to
 * shared services, and per-property errors come from Model's indexer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
	public abstract class BaseObjectPropertiesDocumentViewModel<M> : PropertiesDocViewModel, IObjectExViewModel, INotifyPropertyChanged, IDataErrorInfo, IDeletable where M : BaseGroupAssignmentModel
	{
		public IIsWaitingForResultViewModel IIsWaitingForResultVM { get; set; }
		public BaseVerboseViewModel VerboseVM { get; set; }
		public M Model { get; protected set; }

		public abstract string DetailTitle { get; }

		public abstract string DetailSubTitle { get; }

		public override ICommand SaveCommand => new AsyncCommand(Save);

		public override bool DisplayDelete
		{
			get
			{
				// The null-conditional turns a model that is not a BasePkIdModel into null, which
				// fails the comparison. As a result, only a positive Id shows Delete.
				if ((Model as BasePkIdModel)?.Id > 0)
				{
					return true;
				}
				return false;
			}
		}

		public override ICommand DeleteCommand => new AsyncCommand(DeletePrompt);

		public override ICommand ExportCommand => new Command(Export);

		public BaseObjectPropertiesDocumentViewModel(M model)
		{
			Model = model;
		}
		public AutoGenerateNameViewModel AutoGenerateNameVM { get; private set; }

		public BaseViewModel TypeVM { get; protected set; }

		public override void Dispose()
		{
			AutoGenerateNameVM?.Dispose();
			AutoGenerateNameVM = null;

			TypeVM?.Dispose();
			TypeVM = null;

			VerboseVM?.Dispose();
			VerboseVM = null;

			base.Dispose();
		}
		public override void InitializationComplete()
		{
			base.InitializationComplete();

			// Repeat calls keep the first AutoGenerateNameVM instead of building a new one.
			if (AutoGenerateNameVM == null)
			{
				AutoGenerateNameVM = new AutoGenerateNameViewModel((Model as BasePkNameModel));
				NotifyPropertyChanged("AutoGenerateNameVM");
			}
		}

		public void InitializeVerboseVM()
		{
			// The first call creates and announces the verbose view model; later calls clear the
			// existing one instead.
			if (VerboseVM == null)
			{
				VerboseVM = new BaseVerboseViewModel();
				NotifyPropertyChanged("VerboseVM");
			}
			else
			{
				VerboseVM.Clear(this);
			}
		}

		public override uint Id
		{
			get { return Model.Id; }
		}
		public override bool IsDirty
		{
			get { return Model.IsDirty; }
			set { Model.IsDirty = value; }
		}

		public int TypeId
		{
			get { return Model.TypeId; }
			set
			{
				Model.TypeId = value;
				// TypeVM is rebuilt on every assignment, even one that repeats the current value.
				TypeVM = CreateTypeViewModel();
				NotifyPropertyChanged("TypeVM");
			}
		}

		/// <summary>
		/// Derived classes build the type-specific view model for the current Model.TypeId.
		/// </summary>
		protected abstract BaseViewModel CreateTypeViewModel();

		public override async Task Save()
		{
			// An invalid model throws before anything is sent, so the title and notifications
			// below stay unchanged.
			if (!Validate())
			{
				throw new Exception(Resources.VALIDATION_ERRORS);
			}

			await MainViewModel.Instance.UpdateModel<M>(Model);
			// The title is rebuilt from Model.ToString after the update. DisplayDelete is
			// re-announced because a saved model can now have a positive Id.
			Title = Model.ToString();
			NotifyPropertyChanged("Text");
			NotifyPropertyChanged("DetailTitle");
			NotifyPropertyChanged("DisplayDelete");
		}

		public void Export(object sender)
		{
			Commands.Export(Model as BasePkNameModel);
		}

		public Task Delete(BaseViewModel vm)
		{
			return MainViewModel.Instance.DeleteModel<M>(Model);
		}

		public abstract Task DeletePrompt();

		public override bool Validate()
		{
			// The checks stop at the first failure. A null TypeVM counts as invalid, so TypeId
			// must be set, which builds TypeVM, before Save can pass.
			if (!base.Validate())
			{
				return false;
			}

			if (!Model.IsNameValid())
			{
				return false;
			}

			if (!Model.IsTypeValid())
			{
				return false;
			}

			if (TypeVM == null)
			{
				return false;
			}

			if (!TypeVM.Validate())
			{
				return false;
			}

			return true;
		}

		public string this[string columnName]
		{
			get
			{
				return Model[columnName];
			}
		}

		public override IEnumerable GetErrors(string propertyName)
		{
			return new List<string>() { this[propertyName] };
		}
	}
}
