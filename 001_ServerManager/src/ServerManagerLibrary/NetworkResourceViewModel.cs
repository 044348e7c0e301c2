/*
 * Tree node for a browsed network resource. Its children load on demand through
 * MainViewModel.BrowseNetwork. Its icon and child-checking mode depend on whether the resource is
 * a server, and they are set again on each expansion so that folder icons switch between open and
 * closed.
 */
using System.Threading.Tasks;
using XPlatformShared;

namespace ServerManagerLibrary
{
	public class NetworkResourceViewModel : TreeNodeViewModel
	{
		#region interface

		public NetworkResourceModel Model;

		public NetworkResourceViewModel()
			: base(null)
		{
			Model = new NetworkResourceModel();

			Initialize();
		}

		public NetworkResourceViewModel(TreeNodeViewModel parent, NetworkResourceModel model)
			: base(parent)
		{
			Model = model;

			Initialize();

			this.Text = model.Name;
		}

		#endregion

		#region Overrides

		public override uint Id
		{
			get
			{
				// Derived from the hash codes of the resource type and the displayed text,
				// combined with XOR; the setter discards any assigned value.
				return (uint)(Model.Type.GetHashCode() ^ Text.GetHashCode());
			}
			set
			{
			}
		}

		protected override async Task LoadChildren()
		{
			await MainViewModel.Instance.BrowseNetwork(this);
		}

		#endregion

		public bool IsServer
		{
			get
			{
				return Model.DisplayType == WNetRscDisplay.Server;
			}
		}

		#region Initialization

		protected override void OnIsExpanded()
		{
			Initialize();
		}

		private void Initialize()
		{
			// Server nodes turn CheckChildren off and use the host icon; all other nodes turn it
			// on and pick the open or closed folder style from IsExpanded.
			if (Model.DisplayType == WNetRscDisplay.Server)
			{
				CheckChildren = false;
				ImageStyle = "HostTreeNodeStyle";
			}
			else
			{
				CheckChildren = true;
				ImageStyle = IsExpanded ?
					"FolderTreeNodeStyleOpen" :
					"FolderTreeNodeStyle";
			}
		}

		#endregion

	}
}
