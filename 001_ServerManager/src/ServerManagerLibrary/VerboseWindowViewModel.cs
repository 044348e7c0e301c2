/*
 * Wraps a verbose output view model in a tool window that is docked at the bottom and open on
 * creation.
 */
using System;

namespace ServerManagerLibrary
{
    public class VerboseWindowViewModel : ToolItemViewModel
    {
        #region Constructors/Destructors

        public VerboseWindowViewModel(BaseVerboseViewModel vm)
        {
            DefaultDockSide = ToolItemDockSide.Bottom;

			VerboseVM = vm;

			Title = Resources.VERBOSE_OUTPUT_TITLE;
			IsOpen = true;
        }
        #endregion  // Constructors/Destructors

		#region Object overrides

		public override void Dispose()
		{
			// Disposes the wrapped view model and clears the reference, so a repeated Dispose
			// skips it.
			VerboseVM?.Dispose();
			VerboseVM = null;

			base.Dispose();
		}
        #endregion  // Object overrides

		#region Displayed properties

		public BaseVerboseViewModel VerboseVM { get; private set; }
        #endregion  // Displayed properties
    }
}
