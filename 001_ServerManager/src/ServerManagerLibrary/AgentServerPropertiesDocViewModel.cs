/*
 * Presents the agent server settings as a tabbed properties document. InitializationComplete adds
 * an options tab and a host-assignments tab, then starts an unawaited load that fetches the
 * AgentServerModel from MainViewModel and hands it, and its HostAssignmentsModel, to those tabs by
 * index. IsWaitingForResult stays true from construction until that load ends, so Save does
 * nothing before then. Save validates, sends the same model back through MainViewModel and clears
 * the busy flag whether or not it succeeds. IsDirty is read from the shared model, so edits made
 * in either tab count.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
	/// <summary>
	/// AgentServerPropertiesDocViewModel
	/// </summary>
	public class AgentServerPropertiesDocViewModel : PropertiesTabsDocViewModel
	{
		#region Private Properties

		/// <summary>
		/// model
		/// </summary>
		private AgentServerModel model;

		#endregion

		#region Read-Only Properties 

		/// <summary>
		/// SaveCommand
		/// </summary>
		public override ICommand SaveCommand => new AsyncCommand(Save);

		/// <summary>
		/// ImageStyle
		/// </summary>
		public string ImageLargeStyle => "PushDocStyle";

		/// <summary>
		/// Title
		/// </summary>
		public string DetailTitle => Resources.AGENT_SERVER_DETAIL_TITLE;

		/// <summary>
		/// DetailSubTitle
		/// </summary>
		public string DetailSubTitle => Resources.AGENT_SERVER_DETAIL_SUB_TITLE;

		#endregion

		#region Constructor & Destructor

		/// <summary>
		/// AgentServerPropertiesDocViewModel
		/// </summary>
		public AgentServerPropertiesDocViewModel()
		{
			Title = Resources.NODE_PUSH_SERVER_NAME2;

			// Busy from the start, so a Save issued before InitializeAsync finishes returns at the
			// guard instead of saving a null model.
			IsWaitingForResult = true;
		}

		/// <summary>
		/// InitializationComplete
		/// </summary>
		public override void InitializationComplete()
		{
			// Guard against repeat calls, which would otherwise add a second pair of tabs and load
			// again.
			if (!Initialized)
			{
				base.InitializationComplete();

				// InitializeAsync casts TabItemViewModels[0] and [1] to these two types, so their
				// order must stay as added here.
				TabItemViewModels.Add(new AgentServerPropertiesTabViewModel());
				TabItemViewModels.Add(new AutoConfigHostAssignmentsTabViewModel());
				NotifyPropertyChanged("TabItemViewModels");

				// Not awaited; InitializeAsync catches and displays its own exceptions.
				InitializeAsync().FireAndForget();
			}
		}

		/// <summary>
		/// InitializeAsync
		/// </summary>
		private async Task InitializeAsync()
		{
			IsWaitingForResult = true;

			try
			{
				model = await MainViewModel.Instance.GetAgentServerModel();
				((AgentServerPropertiesTabViewModel)TabItemViewModels[0]).SetModel(model);
				((AutoConfigHostAssignmentsTabViewModel)TabItemViewModels[1]).SetModel(model.HostAssignmentsModel);
			}
			catch (Exception ex)
			{
				// After a failed fetch, model stays null, so IsDirty reports false and the tabs
				// receive no model.
				Commands.DisplayException(ex);
			}
			finally
			{
				IsWaitingForResult = false;
			}
		}

		#endregion

		#region Override Functions

		/// <summary>
		/// IsDirty
		/// </summary>
		public override bool IsDirty => model?.IsDirty ?? false;

		/// <summary>
		/// Save settings
		/// </summary>
		/// <returns></returns>
		public override async Task Save()
		{
			// Returns silently while loading or while an earlier save is still running.
			if (IsWaitingForResult) return;

			try
			{
				// Validation failure throws before the flag is set; the exception is not caught
				// here and goes to the caller, and the finally still clears the flag.
				if (!Validate()) throw new Exception(Resources.VALIDATION_ERRORS);

				IsWaitingForResult = true;

				await MainViewModel.Instance.SetAgentServerModel(model);
			}
			finally
			{
				IsWaitingForResult = false;
			}
		}

		#endregion
	}
}
