/*
 * Holds an existing object view model VM and exposes it as a properties document. The document
 * title comes from VM.Text. Id, IsDirty, TypeId and TypeVM read from or write to VM. Save and
 * delete run through VM and MainViewModel.Instance. Validation messages come from the model's
 * string indexer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
	public abstract class BaseObjectDocumentViewModel<TVM, TM> : PropertiesDocViewModel, System.ComponentModel.IDataErrorInfo where TVM : BaseObjectViewModel<TM> where TM : BaseGroupAssignmentModel
	{
		public TVM VM { get; private set; }

		public abstract string DetailTitle { get; }

		public abstract string DetailSubTitle { get; }

		public override ICommand SaveCommand => new AsyncCommand(Save);
		public override bool DisplayDelete
		{
			get
			{
				// Delete is hidden when there is no VM. Otherwise it is shown only for a nonzero
				// Id, so an unsaved object with Id 0 hides it.
				BaseViewModel baseVM = VM;
				if (baseVM == null)
				{
					return false;
				}
				return baseVM.Id != 0;
			}
		}
		public override ICommand DeleteCommand => new AsyncCommand(DeletePrompt);
		public BaseObjectDocumentViewModel(TVM vm)
		{
			VM = vm;
			Title = vm.Text;
			// VM reports its waiting-for-result state through this document.
			VM.IIsWaitingForResultVM = this;
		}
		public override void Dispose()
		{
			(VM as BaseViewModel)?.Dispose();
			TypeVM?.Dispose();

			base.Dispose();
		}

		public override void InitializationComplete()
		{
			base.InitializationComplete();
			(VM as BaseViewModel).InitializationComplete();
		}
		public override uint Id => (VM as BaseViewModel).Id;
		public override bool IsDirty
		{
			get { return (VM as BaseViewModel).IsDirty; }
			set { (VM as BaseViewModel).IsDirty = value; }
		}

		public int TypeId
		{
			get { return VM.TypeId; }
			// The detail titles and TypeVM are re-announced here because they are read from VM and
			// can change with the type.
			set
			{
				VM.TypeId = value;
				NotifyPropertyChanged("DetailTitle");
				NotifyPropertyChanged("DetailSubTitle");
				NotifyPropertyChanged("TypeVM");
			}
		}

		public BaseViewModel TypeVM
		{
			get { return VM.TypeVM; }
		}

		public override async Task Save()
		{
			// The title and the dependent properties are refreshed only after VM.Save completes.
			// DisplayDelete is re-announced because it depends on Id.
			await VM.Save();
			Title = VM.Text;
			NotifyPropertyChanged("Text");
			NotifyPropertyChanged("DetailTitle");
			NotifyPropertyChanged("DisplayDelete");
		}
		async Task DeletePrompt()
		{
			await MainViewModel.Instance.DeletePrompt(VM);
		}
		public string this[string columnName]
		{
			get
			{
				return ((BaseModel)VM.Model)[columnName];
			}
		}

		public override IEnumerable GetErrors(string propertyName)
		{
			// The single indexer message is wrapped in a one-element list. That list holds null
			// when the indexer returns null.
			return new List<string>() { this[propertyName] };
		}
	}
}
