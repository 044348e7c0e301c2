using System.IO;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Registry;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	public class CreateRegistryKeyCommand : HostQueryCommand
	{
		public CreateRegistryKeyCommand(HostCfg hostCfg, string key) : base(WmiConstants.CREATE_REGISTRY_KEY, hostCfg, key)
		{
		}
	}

	public class DeleteRegistryKeyCommand : HostQueryCommand
	{
		public DeleteRegistryKeyCommand(HostCfg hostCfg, string key) : base(WmiConstants.DELETE_REGISTRY_KEY, hostCfg, key)
		{
		}
	}

	/// <summary>
	/// Sets one value of a key: host id, key path, then the value with its attribute.
	/// </summary>
	public class SetRegistryValueCommand : HostQueryCommand
	{
		readonly RegistryAttributeValue value;

		public SetRegistryValueCommand(HostCfg hostCfg, string key, RegistryAttributeValue value)
			: base(WmiConstants.SET_REGISTRY_VALUE, hostCfg, key)
		{
			this.value = value;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			base.WriteBody(bw);
			value.SerializeOut(bw);
		}
	}

	public class DeleteRegistryValuesCommand : HostQueryCommand
	{
		readonly string[] values;

		public DeleteRegistryValuesCommand(HostCfg hostCfg, string key, string[] values)
			: base(WmiConstants.DELETE_REGISTRY_VALUES, hostCfg, key)
		{
			this.values = values;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			base.WriteBody(bw);
			bw.WriteStrings(values);
		}
	}

	public class GetRegistryKeysCommand : HostQueryCommand
	{
		public string[] Items;

		public GetRegistryKeysCommand(HostCfg hostCfg, string key) : base(WmiConstants.GET_REGISTRY_KEYS, hostCfg, key)
		{
		}
	}

	public class GetRegistryKeyAttributesCommand : HostQueryCommand
	{
		public RegistryAttribute[] Items;

		public GetRegistryKeyAttributesCommand(HostCfg hostCfg, string key)
			: base(WmiConstants.GET_REGISTRY_KEY_ATTRIBUTES, hostCfg, key)
		{
		}
	}

	public class GetRegistryValueCommand : HostQueryCommand
	{
		readonly RegistryAttribute attribute;
		public RegistryAttributeValue Value;

		public GetRegistryValueCommand(HostCfg hostCfg, string key, RegistryAttribute attribute)
			: base(WmiConstants.GET_REGISTRY_VALUE, hostCfg, key)
		{
			this.attribute = attribute;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			base.WriteBody(bw);
			attribute.SerializeOut(bw);
		}
	}

	public class GetRegistryValuesCommand : HostQueryCommand
	{
		public RegistryAttributeValue[] Values;

		public GetRegistryValuesCommand(HostCfg hostCfg, string key) : base(WmiConstants.GET_REGISTRY_VALUES, hostCfg, key)
		{
		}
	}

	public class GetRegistryTreeCommand : HostQueryCommand
	{
		public RegistryTree Value;

		public GetRegistryTreeCommand(HostCfg hostCfg, string key) : base(WmiConstants.GET_REGISTRY_TREE, hostCfg, key)
		{
		}
	}

	/// <summary>
	/// Searches the registry of a host from a key down: host id, start path, then the criteria.
	/// Each match comes back as Tree, KeyPath and AttributeName; progress goes to the observer.
	/// </summary>
	public class SearchRegistryCommand : HostQueryCommand
	{
		readonly RegistrySearchCriteria criteria;
		public RegistryTree Tree;
		public string KeyPath;
		public string AttributeName;

		public SearchRegistryCommand(HostCfg hostCfg, string searchFromKeyPath, RegistrySearchCriteria criteria, IFunctionObserver observer)
			: base(WmiConstants.SEARCH_REGISTRY, hostCfg, searchFromKeyPath)
		{
			this.criteria = criteria;
			FunctionObserver = observer;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			base.WriteBody(bw);
			criteria.SerailizeOut(bw);
		}
	}
}
