/*
 * Describes a menu entry with text, icon name, command, shortcut text and nested child entries,
 * and shows as its text.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace ServerManagerLibrary {
	/// <summary>
	/// Menu item with text, icon, command and child items
	/// </summary>
	public class MenuItemModel:BaseViewModel {
		public string Text { get; set; }
		public List<MenuItemModel> Children { get; private set; }
		public ICommand Command { get; set; }
		public string Icon { get; set; }
		public string InputGestureText { get; set; }

		/// <summary>
		/// Constructor without parameters
		/// </summary>
		protected MenuItemModel() {
		}

		/// <summary>
		/// Every public overload chains here, so each starts with an empty Children list; the
		/// parameterless constructor leaves it null.
		/// </summary>
		public MenuItemModel(string text) {
			this.Text = text;
			this.Children = new List<MenuItemModel>();
		}

		public MenuItemModel(string text, string icon):this(text) {
			this.Icon = icon;
		}

		public MenuItemModel(string text, string icon, ICommand command):this(text, icon) {
			this.Command = command;
		}

		public MenuItemModel(string text, string icon, ICommand command, string inputGestureText):this(text, icon, command) {
			this.InputGestureText = inputGestureText;
		}

		public override string ToString() => this.Text;
	}
}
