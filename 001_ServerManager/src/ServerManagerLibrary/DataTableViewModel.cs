/*
 * Wraps a DataTableEx as a view model and exposes one DataRowViewModel per row in ItemVMs, handing
 * selection and copy to that collection. The table comes either from the constructor or later
 * through the DataTable setter. The setter rebuilds the rows, runs OnComplete, raises change
 * notifications and clears IsWaitingForResult. The title-only constructors start with an empty
 * table named by the title, waiting for a result unless told otherwise.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared.Data;


namespace ServerManagerLibrary
{
	public class DataTableViewModel : BaseViewModel, ICollectionViewModel, INotifyPropertyChangedViewModel
										, IComplete, IDataTable, ICopyOnlyMenuItem
										, IGroupByViewModel, IReportContentViewModel
	{
		public MyObservableCollection<DataRowViewModel> ItemVMs { get; private set; } = new MyObservableCollection<DataRowViewModel>();
		private DataTableEx dt;
		private bool isGroupByToolbarEnabled;
		private string groupByTitle;

		public object ToolViewModels
		{
			get
			{
				return null;
			}
		}

		public bool DisplayGroupBy
		{
			get
			{
				return true;
			}
		}

		public ICommand RefreshCommand
		{
			get
			{
				// Each get builds a new AsyncCommand; RefreshAsync completes at once without doing
				// any work.
				return new AsyncCommand(RefreshAsync);
			}
		}

		public DataTableViewModel(string title)
			: this(title, true)
		{

		}

		public DataTableViewModel(string title, bool isWaitingForResult)
			: base()
		{
			dt = new DataTableEx { TableName = title };
			IsWaitingForResult = isWaitingForResult;
		}

		/// <summary>
		/// Unlike the title constructors, this one does not set IsWaitingForResult.
		/// </summary>
		public DataTableViewModel(DataTableEx dt)
			: base()
		{
			this.dt = dt;
			foreach (DataRowEx row in dt.Rows)
			{
				ItemVMs.Add(new DataRowViewModel(this, 0, dt.Columns, row));
			}
		}
		public string Name
		{
			get
			{
				return dt.TableName;
			}
		}

		public string Title
		{
			get
			{
				return dt.TableName;
			}
		}

		public Action OnComplete { get; set; }
		public bool SyncFromState
		{
			get
			{
				return false;
			}
		}

		public DataTableEx DataTable
		{
			get
			{
				return dt;
			}
			set
			{
				dt = value;
				// Old row view models are dropped and rebuilt from the new table, so none survive
				// a reassignment.
				ItemVMs.Clear();

				foreach (DataRowEx row in dt.Rows)
				{
					ItemVMs.Add(new DataRowViewModel(this, 0, dt.Columns, row));
				}

				// OnComplete runs before notifications and before IsWaitingForResult is cleared,
				// so a handler still sees the earlier waiting state.
				OnComplete?.Invoke();
				OnPropertyChanged("DataTable");
				NotifyPropertyChanged("Name");
				IsWaitingForResult = false;
			}
		}

		public List<object> SelectedItems
		{
			get
			{
				return ItemVMs.SelectedItems;
			}
		}

		public void ClearSelectedItems()
		{
			ItemVMs.ClearSelectedItems();
		}

		public void SelectItem(object vm)
		{
			ItemVMs.SelectItem(vm);
		}

		public string GroupByTitle
		{
			get
			{
				return groupByTitle;
			}
			set
			{
				if (groupByTitle != value)
				{
					groupByTitle = value;
					NotifyPropertyChanged("GroupByTitle");
				}
			}
		}

		public bool IsGroupByToolbarEnabled
		{
			get
			{
				return isGroupByToolbarEnabled;
			}
			set
			{
				if (isGroupByToolbarEnabled != value)
				{
					isGroupByToolbarEnabled = value;
					OnPropertyChanged("IsGroupByToolbarEnabled");
				}
			}
		}

		public string StateKey
		{
			get
			{
				// The key is the table name, so two tables with the same name share a state key.
				return Name;
			}
		}

		public override void Copy(object sender)
		{
			ItemVMs.Copy(sender);
		}

		public Task RefreshAsync()
		{
			return Task.CompletedTask;
		}
	}
}
