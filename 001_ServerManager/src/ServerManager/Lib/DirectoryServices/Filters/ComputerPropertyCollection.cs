/*
 * Lists the computer-object attributes offered for filtering, each paired with a DataTypes value.
 * The Items getter builds a new list on every read. Callers may therefore sort or change what they
 * get without affecting later reads, but each access allocates every entry again.
 */
using System.Collections.Generic;
using ServerManager.Lib.Filters.Complex;

namespace ServerManager.Lib.DirectoryServices.Filters
{
	public static class ComputerPropertyCollection
	{
		public static List<ComputerProperty> Items
		{
			get
			{
				// Callers receive the entries in this order. Names are kept exactly as written,
				// including mixed case and the hyphen in msDS-SupportedEncryptionTypes, and that
				// text is what each entry's ToString returns. To add an attribute, add one entry
				// here with its DataTypes value.
				return new List<ComputerProperty>()
				{
					new ComputerProperty("cn", DataTypes.String), 

					new ComputerProperty("distinguishedName", DataTypes.String), 
					new ComputerProperty("instanceType", DataTypes.Integer), 
					new ComputerProperty("whenCreated", DataTypes.DateTime), 
					new ComputerProperty("whenChanged", DataTypes.DateTime), 
					new ComputerProperty("name", DataTypes.String), 
					new ComputerProperty("userAccountControl", DataTypes.Integer), 
					new ComputerProperty("badPwdCount", DataTypes.Integer), 
					new ComputerProperty("codePage", DataTypes.Integer), 
					new ComputerProperty("countryCode", DataTypes.Integer), 
					new ComputerProperty("localPolicyFlags", DataTypes.Integer), 
					new ComputerProperty("primaryGroupID", DataTypes.Integer), 
					new ComputerProperty("logonCount", DataTypes.Integer), 
					new ComputerProperty("sAMAccountName", DataTypes.String), 
					new ComputerProperty("sAMAccountType", DataTypes.Integer), 
					new ComputerProperty("operatingSystem", DataTypes.String), 
					new ComputerProperty("operatingSystemVersion", DataTypes.String), 
					new ComputerProperty("operatingSystemServicePack", DataTypes.String), 
					new ComputerProperty("serverReferenceBL", DataTypes.String), 
					new ComputerProperty("dNSHostName", DataTypes.String), 
					new ComputerProperty("rIDSetReferences", DataTypes.String), 
					new ComputerProperty("objectCategory", DataTypes.String), 
					new ComputerProperty("isCriticalSystemObject", DataTypes.Boolean), 
					new ComputerProperty("frsComputerReferenceBL", DataTypes.String), 
					new ComputerProperty("msDS-SupportedEncryptionTypes", DataTypes.Integer)
				};
			}
		}
	}
}
