/*
 * Drives an import from a source folder: ExecuteAsync packs that folder's .dat files into a
 * temporary zip and hands it to the main view model's import, reporting progress through
 * VerboseVM. One CancellationTokenSource serves the object's whole lifetime, and both Cancel and
 * Dispose signal it to stop the running import.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using XPlatformShared;
using XPlatformShared.IO;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
	public class ServerManager2018ImportDocViewModel : DocumentViewModel
	{
		public string ImageLargeStyle => "ImportLegacyDocStyle";

		public string DetailTitle => Resources.LEGACY_DOC_TITLE;
		public string DetailSubTitle => Resources.LEGACY_DOC_SUB_TITLE;

		public BaseVerboseViewModel VerboseVM { get; protected set; }

		private readonly CancellationTokenSource cts = new CancellationTokenSource();

		public ServerManager2018ImportDocViewModel()
		{
			Text = Resources.LEGACY_DOC_TITLE;
			VerboseVM = new BaseVerboseViewModel();
		}

		public override void Cancel(object sender)
		{
			cts.Cancel();
			base.Cancel(sender);
		}

		public string CloseButtonText { get; private set; } = Resources.BUTTON_NO_THANKS;

		public override void Dispose()
		{
			// This will cause background processing to be canceled.

			cts.Cancel();
			VerboseVM?.Dispose();

			base.Dispose();
		}

		public async Task ExecuteAsync(string source)
		{
			// A second call while one is running returns at once instead of starting a parallel
			// import.
			if (IsWaitingForResult)
				return;

			IsWaitingForResult = true;

			try
			{
				VerboseVM.Clear(this);
				string tempZipFileName = XFile.GetTempFileName(".zip");

				try
				{
					DirectoryInfo di = new DirectoryInfo(source);
					// Only .dat files directly in the folder are taken, not those in subfolders.
					FileInfo[] datFiles = di.GetFiles("*.dat");

					XFile.Compress(tempZipFileName, datFiles);

					await MainViewModel.Instance.ImportServerManager2018ConfigurationAsync(tempZipFileName, VerboseVM.OnProgress, cts);
					CloseButtonText = Resources.BUTTON_CLOSE;
					NotifyPropertyChanged(nameof(CloseButtonText));
				}
				finally
				{
					// The temporary zip is removed whether the import succeeds, fails or is
					// canceled.
					File.Delete(tempZipFileName);
				}
			}
			finally
			{
				IsWaitingForResult = false;
			}
		}
	}
}
