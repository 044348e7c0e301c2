/*
 * Base class for host property tabs that edit one host or several at once through a shared list of
 * HostModel objects. Derived tabs read combined values with Common and write each setting to every
 * host in the list, while validation text comes from the first host that reports an error.
 * TestAsync runs a connection test for a single host only, guarded by the parent's
 * IsWaitingForResult flag, and streams progress into VerboseVM, which InitializationComplete
 * creates before any test can run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
	public abstract class BaseHostTabViewModel
		: TabItemViewModel, System.ComponentModel.IDataErrorInfo, IHelpTopic
	{
		protected List<HostModel> models;
		protected IIsWaitingForResultViewModel parentVM;

		/// <summary>
		/// The shared value of all edited hosts, or the default when they differ.
		/// </summary>
		protected T Common<T>(Func<HostModel, T> selector)
		{
			var values = models.Select(selector).Distinct().ToList();
			return values.Count == 1 ? values[0] : default(T);
		}

		#region IHelpTopic Overrides

		public abstract string HelpTopic
		{
			get;
		}

		#endregion

		public ICommand TestCommand
		{
			get { return new AsyncCommand(TestAsync); }
		}

		public BaseVerboseViewModel VerboseVM
		{
			get;
			private set;
		}
		
		public BaseHostTabViewModel(string tabText,
			IIsWaitingForResultViewModel parentVM, HostModel model)
			: base(tabText)
		{
			this.models = new List<HostModel> { model };
			this.parentVM = parentVM;
		}

		public BaseHostTabViewModel(string tabText,
			IIsWaitingForResultViewModel parentVM, List<HostModel> models)
			: base(tabText)
		{
			this.models = models;
			this.parentVM = parentVM;
		}

		#region Overrides

		public override void InitializationComplete()
		{
			base.InitializationComplete();

			InitializeVerboseVM();
		}

		protected void InitializeVerboseVM()
		{
			// The null check lets a derived class call this before base initialization without a
			// second instance being created later.
			if (VerboseVM == null)
			{
				VerboseVM = new BaseVerboseViewModel();

				NotifyPropertyChanged("VerboseVM");
			}
		}

		public override void Dispose()
		{
			base.Dispose();

			VerboseVM?.Dispose();
		}
		#endregion

		#region Validation

		public virtual string this[string columnName]
		{
			get
			{
				// Hosts are checked in list order and the first non-empty message wins, so errors
				// on later hosts stay hidden until earlier ones are fixed.
				foreach (var m in models)
				{
					string column = m[columnName];

					if (!string.IsNullOrEmpty(column))
					{
						return column;
					}
				}

				return null;
			}
		}

		public override IEnumerable GetErrors(string propertyName)
		{
			return new List<string> { this[propertyName] };
		}

		#endregion

		public async Task TestAsync()
		{
			// Several hosts are rejected before the busy check, so this throws even while another
			// test is running.
			if (models.Count > 1)
			{
				throw new Exception(Resources.TEST_ERROR_SINGLE_HOST);
			}

			var m = models[0];

			// Returning while the parent is busy stops a second test from starting; the finally
			// block clears the flag even when validation or the test throws.
			if (parentVM.IsWaitingForResult)
			{
				return;
			}

			parentVM.IsWaitingForResult = true;

			try
			{
				if (!Validate())
				{
					throw new Exception(Resources.VALIDATION_ERRORS);
				}

				VerboseVM.Clear(this);

				await TestAsync(m, VerboseVM.OnProgress);
			}
			finally
			{
				parentVM.IsWaitingForResult = false;
			}
		}

		/// <summary>
		/// Completes at once here; tabs that support testing override it, and TestAsync() above
		/// calls it with the single host.
		/// </summary>
		public async virtual Task TestAsync(HostModel model,
			OnProgressDelegate progressCallback)
		{

			await Task.CompletedTask;
		}
	}
}
