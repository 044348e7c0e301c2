/*
 * Tree node for the agent server. Expanding it, selecting it, or choosing its single Properties
 * menu item all ask MainViewModel to show its detail view. The expand and select handlers display
 * any exception, while Properties lets exceptions propagate to the command.
 */
using System;
using System.Collections.ObjectModel;

namespace ServerManagerLibrary
{
	/// <summary>
	/// AgentServerViewModel
	/// </summary>
	public class AgentServerViewModel : TreeNodeViewModel
	{
		#region Constructor

		/// <summary>
		/// AgentServerViewModel
		/// </summary>
		public AgentServerViewModel()
			: base(true)
		{
			// Node text uses the same resource as the properties document title.
			ImageStyle = "PushTreeNodeStyle";
			Text = Resources.NODE_PUSH_SERVER_NAME2;
		}

		#endregion

		#region Functions

		/// <summary>
		/// OnIsExpanded
		/// </summary>
		protected override void OnIsExpanded()
		{
			try
			{
				// Exceptions are displayed, not rethrown.
				MainViewModel.Instance.ViewDetail(this);
			}
			catch (Exception ex)
			{
				Commands.DisplayException(ex);
			}
		}

		/// <summary>
		/// OnIsSelected
		/// </summary>
		protected override void OnIsSelected()
		{
			try
			{
				MainViewModel.Instance.ViewDetail(this);
			}
			catch (Exception ex)
			{
				Commands.DisplayException(ex);
			}
		}

		/// <summary>
		/// MenuItemVisibility
		/// </summary>
		public override bool MenuItemVisibility => true;

		/// <summary>
		/// MenuItems
		/// </summary>
		public override ObservableCollection<MenuItemModel> MenuItemVMs =>
			new ObservableCollection<MenuItemModel>()
			{
				new MenuItemModel(Resources.MENU_ITEM_PROPERTIES, "VectorPencilMenuItemStyle", new Command(Properties))
			};

		/// <summary>
		/// Properties
		/// </summary>
		/// <param name="sender"></param>
		public void Properties(object sender)
		{
			// No try/catch here, unlike the expand and select handlers.
			MainViewModel.Instance.ViewDetail(this);
		}

		#endregion
	}
}
