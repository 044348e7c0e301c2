/*
 * Backs a save-as dialog: it holds the chosen path, whether to open the file afterwards, and which
 * of the overwrite, backup or append modes applies. The mode is exposed as three radio-style
 * booleans over one SaveOptions value.
 */
using System.IO;

namespace ServerManagerLibrary
{
	public class SaveAsOptionsViewModel : BaseViewModel, ISelectLocalFileNameViewModel
	{
		public string Path { get; set; }

		public string Name
		{
			get
			{
				if (string.IsNullOrEmpty(Path))
					return null;

				return new FileInfo(Path).Name;
			}
		}

		public bool Open { get; set; }

		public SaveOptions SaveOptions { get; set; }

		public bool Overwrite
		{
			get => SaveOptions == SaveOptions.Overwrite;

			// Assigning true selects this mode, while assigning false to the selected mode leaves
			// it selected; only choosing another mode clears it. Either change raises
			// notifications for all three flags so every bound radio refreshes.
			set
			{
				if (value != Overwrite)
				{
					SaveOptions = SaveOptions.Overwrite;
					OnRadioChanged();
				}
			}
		}

		public bool Backup
		{
			get => SaveOptions == SaveOptions.Backup;

			set
			{
				if (value != Backup)
				{
					SaveOptions = SaveOptions.Backup;
					OnRadioChanged();
				}
			}
		}

		public bool Append
		{
			get => SaveOptions == SaveOptions.Append;
			set
			{
				if (value != Append)
				{
					SaveOptions = SaveOptions.Append;
					OnRadioChanged();
				}
			}
		}

		private void OnRadioChanged()
		{
			OnPropertyChanged(nameof(Overwrite));
			OnPropertyChanged(nameof(Backup));
			OnPropertyChanged(nameof(Append));
		}

		public bool IsAppendAvailable { get; set; }

		public string Title => Resources.SAVE_AS_TITLE;

		// Using I18NResources so that it doesn't show up in the generated Resources.en-us.xx, and since it is only used for saving.
		public string Filter => I18NResources.SELECT_FILENAME_FILTER_OUTPUT;
	}
}
