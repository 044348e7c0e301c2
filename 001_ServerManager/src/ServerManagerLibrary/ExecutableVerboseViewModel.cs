/*
 * Shows the server log for the parent object as a live list. Connect subscribes through
 * MainViewModel.Instance. Each log event is posted to the main context and added as a
 * ServerLogEntryViewModel. Dispose starts an unsubscribe without awaiting it.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
	public class ExecutableVerboseViewModel : BaseVerboseViewModel
	{
		public override ICommand ExecuteCommand { get { return new AsyncCommand(() => Execute()); } }

		private IKeyParameters ParentVM { get; set; }
		private uint subscriptionId;

		public ExecutableVerboseViewModel(IKeyParameters parentVM)
		{
			ParentVM = parentVM;
		}

		public override void Dispose()
		{
			Disconnect().FireAndForget();
			ParentVM = null;
			base.Dispose();
		}

		public async Task Connect()
		{
			subscriptionId = await MainViewModel.Instance.SubscribeToServerLogEvents(ParentVM, OnEventTriggered);
		}

		private async Task Disconnect()
		{
			// A subscriptionId of zero means there is no subscription. The field is cleared before
			// the await, so a second Disconnect will not unsubscribe the same id again.
			if (subscriptionId > 0)
			{
				var subId = subscriptionId;
				subscriptionId = 0;
				await MainViewModel.Instance.UnSubscribe(ParentVM, subId);
			}
		}

		public async Task Execute()
		{
			await MainViewModel.Instance.Execute(ParentVM);
		}

		private void OnEventTriggered(ObjectInterfaceDefinition oid, Event e, object[] parameters)
		{
			MainViewModel.Instance.Context.Post((x) =>
			{
				try
				{
					Add(new ServerLogEntryViewModel((Level)parameters[0], (string)parameters[1]));
				}
				catch (Exception ex)
				{
					Logger.Instance.Log(ex);
				}
			}, null);
		}
	}
}
