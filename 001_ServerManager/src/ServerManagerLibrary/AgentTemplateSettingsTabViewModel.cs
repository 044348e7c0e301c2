/*
 * Agent-template tab that edits one or several TemplateModels at once. InitializationComplete
 * collects each model's idle-rule model and on-idle action ids into parallel lists. It then builds
 * an IdleRulesViewModel and a SelectActionsViewModel over those lists before the base completion
 * runs. Dispose releases both children. IsAgentTemplate is write-only and pushes a non-null value
 * to every model.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
	/// <summary>
	/// AgentTemplateSettingsTabViewModel
	/// </summary>
	public class AgentTemplateSettingsTabViewModel : TabItemViewModel,
		IHelpTopic
	{
		#region Properties 

		/// <summary>
		/// Models
		/// </summary>
		private List<TemplateModel> Models { get; set; }

		public string HelpTopic => "Agent Server";

		/// <summary>
		/// IdleRules
		/// </summary>
		public IdleRulesViewModel IdleRulesVM { get; private set; }

		/// <summary>
		/// Select OnIdle Actions
		/// </summary>
		public SelectActionsViewModel OnIdleVM { get; private set; }

		#endregion

		#region Constructor & Destructor

		/// <summary>
		/// AgentTemplateSettingsTabViewModel
		/// </summary>
		/// <param name="models"></param>
		public AgentTemplateSettingsTabViewModel(List<TemplateModel> models) :
			base(Resources.TEMPLATE_TAB_AGENT_TEMPLATE, null)
		{
			// Keeps the caller's list reference; InitializationComplete reads whatever it holds at
			// that time.
			Models = models;
		}

		/// <summary>
		/// AgentTemplateSettingsTabViewModel
		/// </summary>
		/// <param name="model"></param>
		public AgentTemplateSettingsTabViewModel(TemplateModel model) :
			base(Resources.TEMPLATE_TAB_AGENT_TEMPLATE, null)
		{
			// Wraps the single model, so the rest of the class handles only the list form.
			Models = new List<TemplateModel>();
			Models.Add(model);
		}

		/// <summary>
		/// Dispose
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();

			// Null-conditional because both children exist only after InitializationComplete.
			IdleRulesVM?.Dispose();
			OnIdleVM?.Dispose();
		}

		/// <summary>
		/// Initializes
		/// </summary>
		public override void InitializationComplete()
		{
			// Lists stay index-aligned with Models. For example, three templates give three
			// idle-rule models and three action-id models, in the same order.
			var idleRulesModels = new List<IdleRulesModel>();
			var onIdleActionIdsModels = new List<FkIdsModel>();

			foreach (var model in Models)
			{
				idleRulesModels.Add(model.IdleRulesModel);
				onIdleActionIdsModels.Add(model.OnIdleActionIdsModel);
			}

			IdleRulesVM = new IdleRulesViewModel(idleRulesModels, false);
			NotifyPropertyChanged("IdleRulesVM");

			OnIdleVM = new SelectActionsViewModel(onIdleActionIdsModels, Resources.ACTIONS_ON_IDLE);
			NotifyPropertyChanged("OnIdleVM");


			// Base completion runs last, after both children are built and announced.
			base.InitializationComplete();
		}

		#endregion

		#region Delegated, Bound Properties

		/// <summary>
		/// IsAgentTemplate
		/// </summary>
		public bool? IsAgentTemplate
		{
			set
			{
				// A null value is ignored, so models keep their differing settings.
				if (value != null)
				{
					foreach (var model in Models)
					{
						if (model.IsAgentTemplate != value)
						{
							model.IsAgentTemplate = value.Value;
							// Raised once for each model that changed. With three models where two
							// differ, it is raised twice; if all already match, it is not raised.
							OnPropertyChanged();
						}
					}
				}
			}

		}
		#endregion
	}
}
