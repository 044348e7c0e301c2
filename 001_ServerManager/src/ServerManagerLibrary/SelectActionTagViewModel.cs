/*
 * Lists the replacement tags available for a chosen kind of action object, so a user can pick tags
 * to insert. AvailableFilterTypes offers the kinds to filter by. Setting SelectedFilterId, or
 * passing a type to the constructor, runs LoadAvailableItems, which rebuilds ItemVMs from that
 * kind's tag sources and raises its change. Selection lives on each ActionTagListItem, and
 * SelectedItem, SelectedItems, ClearSelectedItems and SelectItem read or change those flags.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ServerManagerLibrary
{
	public class SelectActionTagViewModel : BaseViewModel, ICollectionViewModel
	{
		#region Fields

		private int selectedFilterId;

		#endregion

		#region Properties

		#region Collections

		/// <summary>
		/// Each read builds a new collection. One model of each action kind is created only to read
		/// its PolymorphicActionType, and those entries are sorted by Name before the fixed entries
		/// are inserted ahead of them.
		/// </summary>
		public ObservableCollection<object> AvailableFilterTypes
		{
			get
			{
				var items = new List<object>(
					new PolymorphicType<ActionObjectTypes>[] {new LogConsolidationModel().PolymorphicActionType, new LogRetentionModel().PolymorphicActionType, new LogBackupModel().PolymorphicActionType, 
														 new LogMonitorModel().PolymorphicActionType, new AccountLockoutMonitorModel().PolymorphicActionType, new LogonMonitorModel().PolymorphicActionType, 
														 new CpuMonitorModel().PolymorphicActionType, new MemoryMonitorModel().PolymorphicActionType, new DiskSpaceMonitorModel().PolymorphicActionType,
														 new SmartMonitorModel().PolymorphicActionType, new DefragMonitorModel().PolymorphicActionType,
														 new DirectorySizeMonitorModel().PolymorphicActionType,
														 new DirectoryWatcherMonitorModel().PolymorphicActionType,
														 new DirectoryCleanerModel().PolymorphicActionType, new FileConsolidationModel().PolymorphicActionType,
														 new FileIntegrityMonitorModel().PolymorphicActionType, new FileMonitorModel().PolymorphicActionType,
														 new DeleteTempFilesModel().PolymorphicActionType,
														 new DatabaseMonitorModel().PolymorphicActionType, 
														 new DnsMonitorModel().PolymorphicActionType,
														 new DNSBLMonitorModel().PolymorphicActionType, new DomainExpirationMonitorModel().PolymorphicActionType,
														 new LdapMonitorModel().PolymorphicActionType, new PingMonitorModel().PolymorphicActionType, 
														 new NtpFunctionModel().PolymorphicActionType, new TcpPortMonitorModel().PolymorphicActionType,
														 new TRMonitorModel().PolymorphicActionType, new PerformanceCounterMonitorModel().PolymorphicActionType,
														 new HttpMonitorModel().PolymorphicActionType, new RegistryMonitorModel().PolymorphicActionType,
														 new DigitalSignatureMonitorModel().PolymorphicActionType,
														 new SSLCertificateMonitorModel().PolymorphicActionType,
														 new WindowsSSLCertificateMonitorModel().PolymorphicActionType,
														 new SnmpGetMonitorModel().PolymorphicActionType, new SnmpTrapMonitorModel().PolymorphicActionType, new SnmpTrapConsolidationModel().PolymorphicActionType,
														 new ProcessMonitorModel().PolymorphicActionType, new ServiceMonitorModel().PolymorphicActionType,
														 new ImapMonitorModel().PolymorphicActionType, new Pop3MonitorModel().PolymorphicActionType,
														 new SmtpMonitorModel().PolymorphicActionType, new EmailMonitorModel().PolymorphicActionType,
														 new ADUserMonitorModel().PolymorphicActionType, new ADUserIntegrityMonitorModel().PolymorphicActionType}
					.OrderBy(i => i.Name).ToList());
				items.Insert(0, new PolymorphicType<ActionObjectTypes>((byte)ActionObjectTypes.All, Resources.PARENTHESIS_ALL));
				items.Insert(1, new PolymorphicType<ActionObjectTypes>((byte)ActionObjectTypes.Path, Resources.PATH));
				items.Insert(2, new PolymorphicType<ActionObjectTypes>((byte)ActionObjectTypes.Host, Resources.HOST));
				// Each insert shifts earlier entries. Template lands at 3, Report at 3 pushes it
				// to 4, AutoConfig at 4 pushes it to 5, and the separator at 5 pushes it to 6. The
				// result is All, Path, Host, Report, AutoConfig, separator, Template, then the
				// sorted kinds.
				items.Insert(3, new PolymorphicType<ActionObjectTypes>((byte)ActionObjectTypes.Template, Resources.TEMPLATE));
				items.Insert(3, new PolymorphicType<ActionObjectTypes>((byte)ActionObjectTypes.Report, Resources.REPORT));
				items.Insert(4, new PolymorphicType<ActionObjectTypes>((byte)ActionObjectTypes.AutoConfig, Resources.AUTO_CONFIG_EX));
				items.Insert(5, new PolymorphicType<ActionObjectTypes>(-1, Resources.TEMPLATES) {IsSeparator=true});
				return new ObservableCollection<object>(items);
			}
		}

		/// <summary>
		/// LoadAvailableItems replaces this collection rather than clearing it, so code holding the
		/// old reference does not see the new tags.
		/// </summary>
		public MyObservableCollection<ActionTagListItem> ItemVMs { get; set; } = new MyObservableCollection<ActionTagListItem>();

		#endregion

		#endregion

		#region Constructors

		/// <summary>
		/// With no type given, selectedFilterId is still 0, so the tags for the ActionObjectTypes
		/// value 0 are loaded.
		/// </summary>
		public SelectActionTagViewModel()
		{
			LoadAvailableItems((ActionObjectTypes)(byte)this.selectedFilterId);
		}

		public SelectActionTagViewModel(ActionObjectTypes type)
		{
			this.selectedFilterId = (int)(byte)type;
			LoadAvailableItems(type);
		}

		#endregion

		#region Methods

		#endregion

		#region Helpers

		#region Actions

		/// <summary>
		/// Only a real change raises the notification and reloads the tags. The int is narrowed to
		/// byte, so 256 wraps to 0 and the separator's -1 becomes 255.
		/// </summary>
		public int SelectedFilterId
		{
			get { return selectedFilterId; }
			set
			{
				if (this.selectedFilterId != value)
				{
					selectedFilterId = value;
					OnPropertyChanged("SelectedFilterId");
					LoadAvailableItems(((ActionObjectTypes)(byte)this.selectedFilterId));
				}
			}
		}

		#endregion

		/// <summary>
		/// Fills a list from the tag sources for the given kind, removes duplicates and publishes
		/// the result as a new ItemVMs. Every kind but Path starts with ReplacementTag.BaseItems. A
		/// kind without its own case uses the variable tags of its template type, sorted
		/// alphabetically.
		/// </summary>
		private void LoadAvailableItems(ActionObjectTypes type)
		{
			List<string> list = new List<string>();
			switch (type)
			{
				case ActionObjectTypes.Host:
					list.AddRange(ReplacementTag.BaseItems);
					list.AddRange(new HostReplacementTag().Items);
					break;
				case ActionObjectTypes.Path:
					list.AddRange(new FileNameReplacementTag().Items);
					break;
				case ActionObjectTypes.Report:
					list.AddRange(ReplacementTag.BaseItems);
					list.AddRange(new ReportModel().GetVariableTags());
					break;
				case ActionObjectTypes.AutoConfig:
					list.AddRange(ReplacementTag.BaseItems);
					list.AddRange(new AutoConfigModel().GetVariableTags());
					break;
				case ActionObjectTypes.Template:
					list.AddRange(ReplacementTag.BaseItems);
					list.AddRange(new TemplateModel().GetVariableTags());
					break;
				case ActionObjectTypes.All:
					list.AddRange(ReplacementTag.BaseItems);
					list.AddRange(new FileNameReplacementTag().Items);
					break;
				default:
					list.AddRange(ReplacementTag.BaseItems);
					var orderedList = new TemplateModel(type.GetTemplateType()).GetVariableTags().ToArray()
						.OrderBy(i => i);
					list.AddRange(orderedList);
					break;
			}
			// add distinct...
			list = list.Distinct().ToList();
			// Distinct keeps first occurrences, so base tags stay ahead of a repeated type tag. A
			// fresh collection is then filled and its change raised so bindings pick it up.
			ItemVMs = new MyObservableCollection<ActionTagListItem>();
			foreach (var item in list)
			{
				ItemVMs.Add(new ActionTagListItem(item));
			}
			NotifyPropertyChanged("ItemVMs");
		}


		/// <summary>
		/// Returns the first selected item in list order, or null when nothing is selected.
		/// </summary>
		public ActionTagListItem SelectedItem
		{
			get
			{
				foreach (var item in this.ItemVMs)
				{
					if (item.IsSelected)
					{
						return item;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Collects every selected item as object for multi-selection callers; the list is empty
		/// when nothing is selected.
		/// </summary>
		public List<object> SelectedItems
		{
			get
			{
				var res = new List<object>();
				foreach (var item in this.ItemVMs)
				{
					if (item.IsSelected)
					{
						res.Add(item);
					}
				}
				return res;
			}
		}

		public void ClearSelectedItems()
		{
			foreach (var item in this.ItemVMs)
			{
				item.IsSelected = false;
			}
		}

		/// <summary>
		/// Marks the sender selected without clearing others; senders that are not
		/// ActionTagListItem are ignored.
		/// </summary>
		public void SelectItem(object sender)
		{
			var item = sender as ActionTagListItem;
			if (item != null)
			{
				item.IsSelected = true;
			}
		}

		#endregion
	}
}
