namespace ServerManager.Lib.Registry.Explorer
{
	/// <summary>
	/// One value of a registry key as a row of the explorer's value list.
	/// </summary>
	public class AttributeValueListItem
	{
		private RegistryAttributeValue value;

		public AttributeValueListItem(RegistryAttributeValue value)
		{
			this.value = value;
		}

		public RegistryAttributeValue Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}
}
