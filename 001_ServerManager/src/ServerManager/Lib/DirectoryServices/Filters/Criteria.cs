using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.DirectoryServices;
using ServerManager.Lib.Filters.Complex;

namespace ServerManager.Lib.DirectoryServices.Filters
{
	[Serializable]
	public class Criteria : BaseCriteria
	{
		public const string CONTAINS = "Contains";
		public const string DOES_NOT_CONTAIN = "Does Not Contain";

		/// <summary>
		/// Elements of the Criteria
		/// </summary>
		private string attribute;		// .NET attribute name of attribute to query
		private DataTypes dataType;
		private string operation;
		
		// For string and int
		private string strValue;

		// For bool and datetime
		private bool bValue;
		private long dtValue;		// Reprented as Ticks in .NET's DateTime class

		// String specific comparisons
		private bool matchCase;
		private bool useRegEx;

		// Required so new criterias are not Serialized out until they are saved
		public bool IsNew = false;

		/// <summary>
		/// Constructs a Criteria parsing the data from a binary serialized file
		/// </summary>
		/// <param name="br"></param>
		public Criteria(BaseCriteriaGroup parent, BinaryReader br) : base(parent, br) 
		{
			// Field order here must mirror SerializeOut after its leading type byte; reordering
			// either side corrupts every saved file.
			attribute = br.ReadString();
			dataType = (DataTypes) br.ReadByte();
			operation = br.ReadString();

			matchCase = br.ReadBoolean();
			useRegEx = br.ReadBoolean();

			// Only the value field for the stored data type is present in the stream; the other
			// value fields keep their defaults.
			switch (dataType)
			{
				case DataTypes.Boolean:
					bValue = br.ReadBoolean();
					break;
				case DataTypes.DateTime:
					dtValue = br.ReadInt64();
					break;
				case DataTypes.Integer:
				case DataTypes.String:
					strValue = br.ReadString();
					break;
			}
		}

		/// <summary>
		/// Constructs a new Criteria object with default values
		/// </summary>
		/// <param name="parent"></param>
		public Criteria(BaseCriteriaGroup parent) : base(parent) 
		{
			IsNew = true;
		}

		/// <summary>
		/// Constructs a new criteria object from a .NET Criteria object
		/// </summary>
		/// <param name="cfg"></param>
		public Criteria(BaseCriteriaGroup parent, Criteria cfg) : base(parent, cfg) 
		{
			attribute = cfg.Attribute;
			dataType = cfg.DataType;
			operation = cfg.Operand;

			matchCase = cfg.MatchCase;
			useRegEx = cfg.UseRegEx;

			bValue = cfg.BoolValue;
			dtValue = cfg.DateTimeValue;
			strValue = cfg.StringValue;
		}

		public string Attribute
		{
			get { return attribute; }
			set { attribute = value; }
		}

		public DataTypes DataType
		{
			get { return dataType; }
			set { dataType = value; }
		}

		public string Operand
		{
			get { return operation; }
			set { operation = value; }
		}

		public bool BoolValue
		{
			get { return bValue; }
			set { bValue = value; }
		}

		/// <summary>
		/// Holds the DateTime.Ticks representation of a DateTime
		/// </summary>
		public long DateTimeValue
		{
			get { return dtValue; }
			set { dtValue = value; }
		}

		public string StringValue
		{
			get { return strValue; }
			set { strValue = value; }
		}

		public bool MatchCase
		{
			get { return matchCase; }
			set { matchCase = value; }
		}

		public bool UseRegEx
		{
			get { return useRegEx; }
			set { useRegEx = value; }
		}

		/// <summary>
		/// Creates a (New BaseCriteriaGroup)
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		protected override BaseCriteriaGroup CreateCriteriaGroup(BaseCriteriaGroup p, bool isEndOfGroup)
		{
			return new CriteriaGroup(p, isEndOfGroup);
		}

		/// <summary>
		/// Serializes the object out to a (Binary Writer)
		/// </summary>
		/// <param name="bw"></param>
		public override void SerializeOut(BinaryWriter bw) 
		{
			// Leading marker byte 1 is written before the base data, but this class's reading
			// constructor does not read it, so the caller must consume it first.
			bw.Write((byte) 1);
			base.SerializeOut(bw);

			bw.Write(attribute);
			bw.Write((byte) dataType);
			bw.Write(operation);

			bw.Write(matchCase);
			bw.Write(useRegEx);

			// Integer values are stored as their original text so lists and ranges like "1,5-9"
			// survive a round trip.
			switch (dataType)
			{
				case DataTypes.Boolean:
					bw.Write(bValue);
					break;
				case DataTypes.DateTime:
					bw.Write(dtValue);
					break;
				case DataTypes.Integer:
				case DataTypes.String:
					bw.Write(strValue);
					break;
			}

		}

		/// <summary>
		/// Performs the query on a .NET DirectoryEntry
		/// </summary>
		/// <param name="de"></param>
		/// <returns></returns>
		public override bool IsMatch(DirectoryEntry de)
		{
			// The negation is applied after the typed comparison, so a missing attribute (false)
			// becomes true under NOT.
			bool result = isMatch(de);
			// Need to check if we need to invert the result
			return ((not)?(!result):(result));
		}

		private bool isMatch(DirectoryEntry de) 
		{
			// Get the attribute value
			if (!de.Properties.Contains(attribute))
				return false;

			// Only the first value of a multi-valued property is compared.
			object compObj = de.Properties[attribute].Value;
			switch (dataType)
			{
				case DataTypes.Boolean:
					// A value whose runtime type differs from the declared data type never
					// matches, even with "!=".
					return (compObj is Boolean) && (IsMatch((Boolean) compObj));
				case DataTypes.DateTime:
					return (compObj is DateTime) && (IsMatch((DateTime) compObj));
				case DataTypes.Integer:
					return (compObj is Int32) && (IsMatch((Int32) compObj));
				case DataTypes.String:
					return (compObj is String) && (IsMatch((String) compObj));
			}
		
			// The Name of the criteria was matched but the data type was not handled
			return false;
		}

		private bool IsMatch(bool actualValue) 
		{
			if (operation == "=") 
			{
				return (actualValue == bValue);
			} 
			if (operation == "!=") 
			{
				return !(actualValue == bValue);
			} 
			else 
			{
				throw (new Exception("Invalid operation specified."));
			}
		}
		
		private bool IsMatch(DateTime actualValue) 
		{
			long actualTicks = actualValue.Ticks;
			
			if (operation == "=") 
			{
				return (actualTicks == dtValue);
			} 
			if (operation == "!=") 
			{
				return !(actualTicks == dtValue);
			}
			if (operation == "<=") 
			{
				return (actualTicks <= dtValue);
			} 
			if (operation == ">=") 
			{
				return (actualTicks >= dtValue);
			} 
			if (operation == "<") 
			{
				return (actualTicks < dtValue);
			} 
			if (operation == ">") 
			{
				return (actualTicks > dtValue);
			} 
			else 
			{
				throw (new Exception("Invalid operation specified."));
			}
		}

		private bool IsMatch(int actualIntValue) 
		{
			String[] strValues = strValue.Split(new Char[]{','});
			bool match;

			// Operation is comparative, we calculate min and max of entire FCfg
			if (operation == "<" || operation == "<=" || operation == ">" || operation == ">=") 
			{
				// A flag records whether min and max have been set yet, so 0 is a usable bound.
				int min=0, max=0;
				bool seen = false;
				foreach (String value in strValues)
				{
					// An entry with a leading minus sign splits into more or fewer than two parts,
					// so it is parsed as a single value, and if that fails it is skipped silently.
					String[] range = value.Split(new Char[]{'-'});
					if (range.Length == 2) 
					{
						try 
						{
							int low = Convert.ToInt32(range[0].Trim());
							int high = Convert.ToInt32(range[1].Trim());
							// Reversed ranges are accepted; "9-3" is treated as 3 to 9.
							if (low > high) // Swap variables
							{
								int temp = high;
								high = low;
								low = temp;
							}
							if (!seen) 
							{
								min = low;
							} 
							else 
							{
								min = Math.Min(low, min);
							}
							if (!seen) 
							{
								max = high;
								seen = true;
							} 
							else 
							{
								max = Math.Max(high, max);
							}
						} 
						catch (Exception) { }
					} 
					else // Check that we have a legit value
					{
						try 
						{
							int intValue = Convert.ToInt32(value);
							if (!seen) 
							{
								min = intValue;
							} 
							else 
							{
								min = Math.Min(intValue, min);
							}
							if (!seen) 
							{
								max = intValue;
								seen = true;
							} 
							else 
							{
								max = Math.Max(intValue, max);
							}
						} 
						catch (Exception) { }
					}
				}

				// We're either checking greater than or less than so that will one of these methods or both will match
				if (min==max) 
				{
					return IsMatch(min, actualIntValue);
				} 
				else 
				{
					if (operation == "<" || operation == "<=")
					{
						return IsMatch(min, actualIntValue);
					}
					if (operation == ">" || operation == ">=")
					{
						return IsMatch(max, actualIntValue);
					}
				}
			}

			// Operation is equality, we evaluate the expression replicating filter builder

			match = false;
			// "=" and "!=" fall through to here; the other integer operations always return above.
			foreach (String value in strValues)
			{
				String[] range = value.Split(new Char[]{'-'});
				if (range.Length == 2) 
				{
					try 
					{
						int low = Convert.ToInt32(range[0].Trim());
						int high = Convert.ToInt32(range[1].Trim());
						if (actualIntValue >= low && actualIntValue <= high) 
						{
							match = true;
							break;
						}
					} 
					catch (Exception) { }
				} 
				else // Check that we have a legit value
				{
					// Single values are compared as text after trimming, so "05" never matches 5.
					if (String.Compare(value.Trim(), actualIntValue.ToString()) == 0) 
					{
						match = true;
						break;
					}
				}
			}

			// In order to get consistent behavior where 1,2,3 is the opposite of <>1,2,Not 3
			// We must check the equality operator here
			if (operation == "!=") 
			{
				return !match;
			} 
			else 
			{
				return match;
			}
		}


		private bool IsMatch(int value, int actualValue) 
		{
			if (operation == "=") 
			{
				return (actualValue == value);
			} 
			if (operation == "!=") 
			{
				return !(actualValue == value);
			}
			if (operation == "<=") 
			{
				return (actualValue <= value);
			} 
			if (operation == ">=") 
			{
				return (actualValue >= value);
			} 
			if (operation == "<") 
			{
				return (actualValue < value);
			} 
			if (operation == ">") 
			{
				return (actualValue > value);
			} 
			else 
			{
				throw (new Exception("Invalid operand specified."));
			}
		}

		/// <summary>
		/// Each branch returns false on a mismatch and otherwise falls through to the final true.
		/// </summary>
		private bool IsMatch(string value) 
		{
			#region if MatchCase
			if (matchCase) 
			{
				if (operation == CONTAINS || operation == DOES_NOT_CONTAIN)
				{
					// Case 1: UseRegEx and IsMatch == True
					// Case 2: UseRegEx and IsMatch == False
					// Case 3: !useRegEx and IndexOf == -1
					// Case 4: !useRegEx and IndexOf != -1
					if (useRegEx)
					{
						// In regex mode strValue is a pattern, so "=" also succeeds on a partial
						// match unless the pattern is anchored.
						if (Regex.IsMatch(value, strValue))
						{
							if (operation != CONTAINS) 
							{
								return false;
							}
						} 
						else 
						{
							if (operation == CONTAINS) 
							{
								return false;
							}
						}
					}
					else 
					{
						// This substring test is case-sensitive and culture-sensitive.
						if (value.IndexOf(strValue)==-1)
						{
							if (operation == CONTAINS)
							{
								return false;
							}
						} 
						else 
						{
							if (operation == DOES_NOT_CONTAIN) 
							{
								return false;
							}
						}
					}
				}
				else
				{
					// equals or !=
					if (UseRegEx) 
					{
						if (Regex.IsMatch(value, strValue)) 
						{
							if (operation != "=") 
							{
								return false;
							}
						} 
						else 
						{
							if (operation == "=") 
							{
								return false;
							}
						}
					} 
					else 
					{
						if (operation == "=") 
						{
							return (value == strValue);
						} 
						else 
						{
							return !(value == strValue);
						}
					}
				}
			} 
				#endregion // MatchCase
			else 
			{
				if (operation == CONTAINS || operation == DOES_NOT_CONTAIN)
				{
					// Case 1: UseRegEx and IsMatch == True
					// Case 2: UseRegEx and IsMatch == False
					// Case 3: !useRegEx and IndexOf == -1
					// Case 4: !useRegEx and IndexOf != -1
					if (UseRegEx)
					{
						if (Regex.IsMatch(value, strValue, RegexOptions.IgnoreCase))
						{
							if (operation != CONTAINS) 
							{
								return false;
							}
						} 
						else 
						{
							if (operation == CONTAINS) 
							{
								return false;
							}
						}
					}
					else 
					{
						// Lowercasing both sides uses the current culture.
						if (value.ToLower().IndexOf(strValue.ToLower(), 0)==-1)
						{
							if (operation == CONTAINS)
							{
								return false;
							}
						} 
						else 
						{
							if (operation == DOES_NOT_CONTAIN) 
							{
								return false;
							}
						}
					}
				}
				else
				{
					// equals or !=
					if (UseRegEx) 
					{
						if (Regex.IsMatch(value, strValue, RegexOptions.IgnoreCase)) 
						{
							if (operation != "=") 
							{
								return false;
							}
						} 
						else 
						{
							if (operation == "=") 
							{
								return false;
							}
						}
					} 
					else 
					{
						if (operation == "=") 
						{
							return (value.ToLower() == strValue.ToLower());
						} 
						else 
						{
							return !(value.ToLower() == strValue.ToLower());
						}
					}
				}
			}
			
			return true;
		}

		/// <summary>
		/// Converts the Criteria into a user friendly String for viewing
		/// </summary>
		/// <returns></returns>
		public override string ToString() 
		{
			StringBuilder sb = new StringBuilder();

			if (logical != null && logical.Length > 0) 
			{
				sb.Append(logical);
				sb.Append(" ");
			}
			if (not) 
			{
				sb.Append("NOT ");
			}
			sb.Append(attribute);
			sb.Append(" ");
			sb.Append(operation);
			sb.Append(" ");

			switch (dataType)
			{
				case DataTypes.Boolean:
					sb.Append(bValue?"True":"False");
					break;
				case DataTypes.DateTime:
					// Only the date part is shown, so criteria that differ by time of day display
					// the same.
					sb.Append(new DateTime(dtValue).ToShortDateString());
					break;
				case DataTypes.Integer:
				case DataTypes.String:
					sb.Append(strValue);
					break;
			}
			return sb.ToString();
		}

		public override bool Equals(object obj)
		{
			// The base comparison runs first and must pass for any match, including self.
			if (!base.Equals(obj))
				return false;

			// Check same objects
			if (obj == this)
				return true;

			Criteria other = obj as Criteria;

			if (other == null)
				return false;

			if (attribute != other.Attribute)
				return false;

			if (dataType != other.DataType)
				return false;

			if (operation != other.operation)
				return false;

			if (bValue != other.BoolValue)
				return false;

			if (dtValue != other.DateTimeValue)
				return false;

			if (String.Compare(strValue, other.StringValue) != 0)
				return false;

			if (matchCase != other.matchCase)
				return false;

			if (useRegEx != other.useRegEx)
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			// The hash comes from the base only; this stays consistent with Equals only if the
			// base's Equals and hash agree.
			return base.GetHashCode ();
		}
	}
}
