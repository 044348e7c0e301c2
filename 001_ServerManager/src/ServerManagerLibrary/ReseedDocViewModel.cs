/*
 * Reseeds one repository log as soon as the document is shown: InitializationComplete starts
 * ExecuteAsync without awaiting it, and progress goes to VerboseVM. One CancellationTokenSource is
 * shared by the run, Cancel and Dispose, so closing or cancelling the document cancels a reseed in
 * progress.
 */
using System.Threading;
using System.Threading.Tasks;
using XPlatformShared;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
    public class ReseedDocViewModel : DocumentViewModel
    {
        public LogRepositoryLogModel Model { get; private set; }
        public BaseVerboseViewModel VerboseVM { get; private set; }

        public string ImageLargeStyle { get { return "SeedDocStyle"; } }
        public string DetailTitle => Resources.RESEEDING;

        /// <summary>
        /// Prefixes the model with its data provider's name when the provider id is found, and
        /// otherwise shows the model alone.
        /// </summary>
        public string DetailSubTitle
        {
            get
            {
                var dp = MainViewModel.Instance.DataProviderVMs.GetObjectModel(Model.DataProviderId);
                if(dp != null)
                {
                    return string.Format("{0} | {1}", dp.Name, Model);
                }
                return Model.ToString();
            }
        }

        readonly CancellationTokenSource cts = new CancellationTokenSource();

        public ReseedDocViewModel(LogRepositoryLogModel model)
        {
            this.Model = model;
            Text = $"{Resources.RESEEDING}  {model}";
            VerboseVM = new BaseVerboseViewModel();
        }

        public override void Dispose()
        {
            cts.Cancel();
            VerboseVM?.Dispose();
            base.Dispose();
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();
            ExecuteAsync().FireAndForget();
        }

        /// <summary>
        /// IsWaitingForResult blocks a second run while one is in progress and is cleared in
        /// finally, even when ReseedAsync throws. The completion message appears only after
        /// ReseedAsync returns.
        /// </summary>
        async Task ExecuteAsync()
        {
            if (IsWaitingForResult)
            {
                return;
            }
            IsWaitingForResult = true;

            try
            {
                VerboseVM.Clear(this);
                await MainViewModel.Instance.ReseedAsync(Model, VerboseVM.OnProgress, cts);
                Commands.DisplayInformation(Resources.EXECUTABLE_COMPLETE);
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }

        public override void Cancel(object sender)
        {
            cts.Cancel();
            base.Cancel(sender);
        }
    }
}
