using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;
using ITAGlobal;
using EvriVio;
using XPlatformShared.Data;

#if __ANDROID__
using Android.Util;
#elif WINDOWS_UWP || NETFX_CORE
using Debug = System.Diagnostics.Trace;
#elif __IOS__
using Foundation;
#else
using System.Diagnostics;
#endif

namespace ServerManagerLibrary
{
	public abstract class CriteriaViewModel : BaseCriteriaViewModel
	{
		public static PolymorphicType<CriteriaFlag>[] AvailableFlagTypes => new[]
		{
			new PolymorphicType<CriteriaFlag>((byte)CriteriaFlag.IsNotEmptyString, Resources.Resources.FLAG, null),
			new PolymorphicType<CriteriaFlag>((byte)CriteriaFlag.IsEmptyString, Resources.Resources.FLAG_NOT, null),
			new PolymorphicType<CriteriaFlag>((byte)CriteriaFlag.IsNonZero, Resources.Resources.FLAG_COMPLETE, null)
		};

		public PolymorphicTypeViewModel[] AvailableDataTypes => new [] 
		{
			new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((byte)DataTableDataTypes.String, "String", null)),
			new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((byte)DataTableDataTypes.Bool, "Bool", null)),
			new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((byte)DataTableDataTypes.Byte, "Byte", null)),
			new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((byte)DataTableDataTypes.Int16, "Int16", null)),
			new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((byte)DataTableDataTypes.Int32, "Int32", null)),
			new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((byte)DataTableDataTypes.Int64, "Int64", null)),
			new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((byte)DataTableDataTypes.UInt16, "UInt16", null)),
			new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((byte)DataTableDataTypes.UInt32, "UInt32", null)),
			new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((byte)DataTableDataTypes.UInt64, "UInt64", null)),
			new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((byte)DataTableDataTypes.DateTime, "DateTime", null)),
			new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((byte)DataTableDataTypes.TimeSpan, "TimeSpan", null)),
			new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((byte)DataTableDataTypes.Float, "Float", null)),
			new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((byte)DataTableDataTypes.Double, "Double", null)),
			new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((byte)DataTableDataTypes.Decimal, "Decimal", null)),
			new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((byte)DataTableDataTypes.Level, "Level", null)),
			new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((byte)DataTableDataTypes.FileSystemSize, "FileSystemSize", null)),
			new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((byte)DataTableDataTypes.Percent, "Percent", null)),
			new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((byte)DataTableDataTypes.Gauge, "Gauge", null))
		}.OrderBy(i => i.Name).ToArray();
		
		public static string[] AvailableBoolTypes => new[]
		{
			Resources.Resources.TRUE,
			Resources.Resources.FALSE
		};

		public Criteria Criteria { get; private set; }
		public SelectTimeOfDayViewModel SelectTimeVM { get; private set; }

		public PolymorphicType<TimeSpanUnitTypes>[] AvailableDateTimeUnitTypes { get; set; } = TimeSpanUnitsHelper.Types;

		protected CriteriaViewModel(BaseComplexFilterViewModel filterVM, Criteria criteria) : base(filterVM, criteria)
		{
			Criteria = criteria;
			InitializationComplete();
		}

		public override void Dispose()
		{
			if (SelectTimeVM != null)
			{
				SelectTimeVM.PropertyChanged -= SelectTimeVM_PropertyChanged;
			}

			base.Dispose();
		}

		public override void InitializationComplete()
		{
			base.InitializationComplete();

			InitializeEnumValues();

			if (SelectTimeVM == null)
			{
				SelectTimeVM = new SelectTimeOfDayViewModel(new TimeOfDay(DateTime));
				SelectTimeVM.PropertyChanged += SelectTimeVM_PropertyChanged;
				NotifyPropertyChanged(nameof(SelectTimeVM));
			}
		}

		private void SelectTimeVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Item")
			{
				if (SelectTimeVM.Value != null)
				{
					DateTime = SelectTimeVM.Value.Value;
				}
			}
		}

		public ObservableCollection<ListItemViewModel> EnumValues { get; private set; } = new ObservableCollection<ListItemViewModel>();

		private void InitializeEnumValues()
		{
			switch (Criteria.CriteriaType)
			{
				case CriteriaType.Facility:
					Criteria.IntValue = 0;

					if (Criteria.ByteValues == null)
					{
						Criteria.ByteValues = new List<byte>();
					}

					EnumValues.Clear();
					foreach (EvriVio.Facility value in Enum.GetValues(typeof(EvriVio.Facility)))
					{
						EnumValues.Add(new ListItemViewModel((byte)value, value.ToString()));
					}
					CheckEnums(typeof(EvriVio.Facility), Criteria.ByteValues);
					break;
				case CriteriaType.Priority:
					Criteria.IntValue = 0;

					if (Criteria.ByteValues == null)
					{
						Criteria.ByteValues = new List<byte>();
					}

					EnumValues.Clear();
					foreach (Priority value in Enum.GetValues(typeof(EvriVio.Priority)))
					{
						EnumValues.Add(new ListItemViewModel((byte)value, value.ToString()));
					}
					CheckEnums(typeof(EvriVio.Priority), Criteria.ByteValues);
					break;
				case CriteriaType.Level:
					Criteria.ByteValues = null;

					EnumValues.Clear();
					foreach (EvriVio.EventLogEntryType value in Enum.GetValues(typeof(EvriVio.EventLogEntryType)))
					{
						EnumValues.Add(new ListItemViewModel((uint)value, value.ToString()));
					}
					CheckEnums(typeof(EvriVio.EventLogEntryType), Criteria.IntValue);
					break;
				case CriteriaType.SnmpDataType:
					Criteria.IntValue = 0;

					if (Criteria.ByteValues == null)
					{
						Criteria.ByteValues = new List<byte>();
					}

					EnumValues.Clear();
					foreach (SnmpDataTypes value in Enum.GetValues(typeof(EvriVio.SnmpDataTypes)))
					{
						EnumValues.Add(new ListItemViewModel((byte)value, value.ToString()));
					}
					CheckEnums(typeof(EvriVio.SnmpDataTypes), Criteria.ByteValues);
					break;
				case CriteriaType.DayOfWeek:
					Criteria.ByteValues = null;

					EnumValues.Clear();
					foreach (DayOfWeek value in Enum.GetValues(typeof(DayOfWeek)))
					{
						EnumValues.Add(new ListItemViewModel((uint)value, DayOfWeekHelper.GetLocalizedDayOfWeek(value)));
					}
					CheckDaysOfWeek((DaysOfWeek)(byte)Criteria.IntValue);
					break;
				case CriteriaType.Flag:
					Criteria.ByteValues = null;

					EnumValues.Clear();

					if (Criteria.IntValue == 0)
					{
						Criteria.IntValue = (int)CriteriaFlag.IsNotEmptyString;
					}
					break;
				default:
					Criteria.ByteValues = null;
					Criteria.IntValue = 0;

					EnumValues.Clear();
					break;
			}

			foreach (var enumValue in EnumValues)
			{
				enumValue.PropertyChanged += EnumValue_PropertyChanged;
			}
		}

		public override BaseCriteriaGroup CriteriaGroup => Criteria.Parent;

		public bool IsGroupKvp => Criteria.CriteriaType == CriteriaType.GroupKvps;
		
		public bool IsKvp
		{
			get
			{
				if (Criteria.CriteriaType == CriteriaType.Kvps)
				{
					return true;
				}

				return false;
			}
		}

		public int CriteriaTypeId
		{
			get => (byte)Criteria.CriteriaType;
			set
			{
				if ((byte)Criteria.CriteriaType != value)
				{
					Criteria.CriteriaType = (CriteriaType)(byte)value;
					Criteria.ByteValues = null;
					Criteria.IntValue = 0;

					InitializeEnumValues();

					Operand = "=";
					NotifyPropertyChanged(nameof(AvailableOperandTypes));
					NotifyPropertyChanged(nameof(DisplayTextBox));
					NotifyPropertyChanged(nameof(DisplayMatchCase));
					NotifyPropertyChanged(nameof(DisplayRegEx));
					NotifyPropertyChanged(nameof(DisplayDateTime));
					NotifyPropertyChanged(nameof(DisplayTimeOfDay));
					NotifyPropertyChanged(nameof(DisplayList));
					NotifyPropertyChanged(nameof(DisplayValueTypes));
					NotifyPropertyChanged(nameof(DisplayBool));
					NotifyPropertyChanged(nameof(FlagTypeId));
					NotifyPropertyChanged(nameof(IsGroupKvp));
					NotifyPropertyChanged(nameof(IsKvp));
					NotifyPropertyChanged(nameof(AvailableGroupsKvpNames));
					NotifyPropertyChanged(nameof(GroupKvpName));
					NotifyPropertyChanged(nameof(AvailableGroupKvpKeys));
					NotifyPropertyChanged(nameof(GroupKvpKey));
					NotifyPropertyChanged(nameof(AvailableDataTypes));
					NotifyPropertyChanged(nameof(DataTypeId));
				}
			}
		}

		private void EnumValue_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(ListItemViewModel.IsChecked))
			{
				switch (Criteria.CriteriaType)
				{
					case CriteriaType.Level:
						Criteria.IntValue = GetLevels();
						break;
					case CriteriaType.Facility:
					case CriteriaType.Priority:
					case CriteriaType.SnmpDataType:
						Criteria.ByteValues = GetEnumValues();
						break;
					case CriteriaType.DayOfWeek:
						Criteria.IntValue = GetDaysOfWeek();
						break;
					default:
						break;
				}
			}
		}

		IEnumerable<ListItemViewModel> GetCheckedEnumValues()
		{
			return EnumValues.Where(x => x.IsChecked.Value);
		}

		int GetLevels()
		{
			var enumInt = 0;

			foreach (var item in GetCheckedEnumValues())
			{
				enumInt += (int)item.Id;
			}

			return enumInt;
		}

		List<byte> GetEnumValues()
		{
			var enumInt = new List<byte>();

			foreach (var item in GetCheckedEnumValues())
			{
				enumInt.Add((byte)item.Id);
			}

			return enumInt;
		}

		private int GetDaysOfWeek()
		{
			var daysOfWeekValue = DaysOfWeek.None;

			foreach (var item in GetCheckedEnumValues())
			{
				switch ((DayOfWeek)EnumValues.IndexOf(item))
				{
					case DayOfWeek.Sunday:
						daysOfWeekValue = daysOfWeekValue | DaysOfWeek.Sunday;
						break;
					case DayOfWeek.Monday:
						daysOfWeekValue = daysOfWeekValue | DaysOfWeek.Monday;
						break;
					case DayOfWeek.Tuesday:
						daysOfWeekValue = daysOfWeekValue | DaysOfWeek.Tuesday;
						break;
					case DayOfWeek.Wednesday:
						daysOfWeekValue = daysOfWeekValue | DaysOfWeek.Wednesday;
						break;
					case DayOfWeek.Thursday:
						daysOfWeekValue = daysOfWeekValue | DaysOfWeek.Thursday;
						break;
					case DayOfWeek.Friday:
						daysOfWeekValue = daysOfWeekValue | DaysOfWeek.Friday;
						break;
					case DayOfWeek.Saturday:
						daysOfWeekValue = daysOfWeekValue | DaysOfWeek.Saturday;
						break;
				}
			}

			return (byte)daysOfWeekValue;
		}

		private bool IsDayOfWeekSet(DaysOfWeek daysOfWeekValue, DayOfWeek dayOfWeek)
		{
			if ((byte)daysOfWeekValue == 0)
			{
				return false;
			}

			DaysOfWeek currentValue = DaysOfWeek.None;
			switch (dayOfWeek)
			{
				case DayOfWeek.Saturday:
					currentValue = DaysOfWeek.Saturday;
					break;
				case DayOfWeek.Sunday:
					currentValue = DaysOfWeek.Sunday;
					break;
				case DayOfWeek.Monday:
					currentValue = DaysOfWeek.Monday;
					break;
				case DayOfWeek.Tuesday:
					currentValue = DaysOfWeek.Tuesday;
					break;
				case DayOfWeek.Wednesday:
					currentValue = DaysOfWeek.Wednesday;
					break;
				case DayOfWeek.Thursday:
					currentValue = DaysOfWeek.Thursday;
					break;
				case DayOfWeek.Friday:
					currentValue = DaysOfWeek.Friday;
					break;
			}

			return (daysOfWeekValue & currentValue) == currentValue;
		}

		void CheckEnums(Type type, int valueSet)
		{
			foreach (var e in Enum.GetValues(type))
			{
				if ((int)e == (valueSet & (int)e))
				{
					for (int i = 0; i < EnumValues.Count; i++)
					{
						if ((int)EnumValues[i].Id == (int)e)
						{
							EnumValues[i].IsChecked = true;
						}
					}
				}
			}
		}

		void CheckEnums(Type type, List<byte> valueSet)
		{
			foreach (object e in Enum.GetValues(type))
			{
				if (valueSet.Contains((byte)e))
				{
					var item = GetListItemViewModel(e.ToString());
					if (item != null)
					{
						item.IsChecked = true;
					}
				}
			}
		}

		private void CheckDaysOfWeek(DaysOfWeek daysOfWeekValue)
		{
			for (int i = 0; i < EnumValues.Count; i++)
			{
				if (IsDayOfWeekSet(daysOfWeekValue, (DayOfWeek)i))
				{
					EnumValues[i].IsChecked = true;
				}
			}
		}

		private ListItemViewModel GetListItemViewModel(string name)
		{
			foreach (var item in EnumValues)
			{
				if (item.Name == name)
				{
					return item;
				}
			}

			return null;
		}

		public string Operand
		{
			get => Criteria.Operand;
			set
			{
				if (Criteria.Operand != value)
				{
					Criteria.Operand = value;

					NotifyPropertyChanged(nameof(Operand));
				}
			}
		}

		public bool DisplayTextBox
		{
			get
			{
				switch (Criteria.CriteriaType)
				{
					case CriteriaType.GroupKvps:
					case CriteriaType.Kvps:
						switch (Criteria.GenericPropertyModel.DataType)
						{
							case DataTableDataTypes.Bool:
							case DataTableDataTypes.DateTime:
								return false;
							case DataTableDataTypes.String:
							case DataTableDataTypes.Byte:
							case DataTableDataTypes.Int16:
							case DataTableDataTypes.Int32:
							case DataTableDataTypes.Int64:
							case DataTableDataTypes.UInt16:
							case DataTableDataTypes.UInt32:
							case DataTableDataTypes.UInt64:
							case DataTableDataTypes.TimeSpan:
							case DataTableDataTypes.Float:
							case DataTableDataTypes.Double:
							case DataTableDataTypes.Decimal:
							case DataTableDataTypes.Level:
							case DataTableDataTypes.FileSystemSize:
							case DataTableDataTypes.Percent:
							case DataTableDataTypes.Gauge:
								return true;
							default:
								return false;
						}
					case CriteriaType.Host:
					case CriteriaType.Log:
					case CriteriaType.Message:
					case CriteriaType.Notes:
					case CriteriaType.Source:
					case CriteriaType.Category:
					case CriteriaType.Event:
					case CriteriaType.User:
					case CriteriaType.Application:
					case CriteriaType.ProcessId:
					case CriteriaType.MessageId:
					case CriteriaType.Data:
					case CriteriaType.Status:
					case CriteriaType.CorrelationId:
					case CriteriaType.Json:
                    case CriteriaType.TrapOid:
                    case CriteriaType.Oid:
					case CriteriaType.SnmpObjectIdentifierValue:
					case CriteriaType.SnmpStringValue:
					case CriteriaType.SnmpIPAddressValue:
					case CriteriaType.SnmpIntValue:
					case CriteriaType.SnmpUIntValue:
					case CriteriaType.SnmpULongValue:
					case CriteriaType.SnmpTimeSpanValue:
						return true;
					default:
						return false;
				}
			}
		}

		public bool DisplayMatchCase
		{
			get
			{
				if (Criteria.CriteriaType == CriteriaType.Event)
				{
					return false;
				}

				return DisplayRegEx;
			}
		}

		public bool DisplayRegEx
		{
			get
			{
				switch (Criteria.CriteriaType)
				{
					case CriteriaType.Host:
					case CriteriaType.Log:
					case CriteriaType.Message:
					case CriteriaType.Notes:
					case CriteriaType.Source:
					case CriteriaType.Category:
					case CriteriaType.Event:
					case CriteriaType.User:
					case CriteriaType.Application:
					case CriteriaType.ProcessId:
					case CriteriaType.MessageId:
					case CriteriaType.Data:
					case CriteriaType.Status:
					case CriteriaType.CorrelationId:
					case CriteriaType.Json:
					case CriteriaType.TrapOid:
                    case CriteriaType.Oid:
					case CriteriaType.SnmpObjectIdentifierValue:
					case CriteriaType.SnmpStringValue:
					case CriteriaType.SnmpIPAddressValue:
					case CriteriaType.SnmpIntValue:
					case CriteriaType.SnmpUIntValue:
					case CriteriaType.SnmpULongValue:
					case CriteriaType.SnmpTimeSpanValue:
						return true;
					case CriteriaType.GroupKvps:
					case CriteriaType.Kvps:
						if (Criteria.GenericPropertyModel.DataType == DataTableDataTypes.String)
						{
							return true;
						}

						return false;
					default:
						return false;
				}
			}
		}

		public string TextValue
		{
			get
			{
				switch (Criteria.CriteriaType)
				{
					case CriteriaType.GroupKvps:
					case CriteriaType.Kvps:
						return Criteria.GenericPropertyModel.Value?.ToString();
					default:
						return Criteria.Value;
				}
			}
			set
			{
				switch (Criteria.CriteriaType)
				{
					case CriteriaType.GroupKvps:
					case CriteriaType.Kvps:
						{
							switch (Criteria.GenericPropertyModel.DataType)
							{
								case DataTableDataTypes.Bool:
									break;
								case DataTableDataTypes.String:
									Criteria.GenericPropertyModel.Value = value;
									OnPropertyChanged(nameof(TextValue));
									break;
								case DataTableDataTypes.Byte:
								case DataTableDataTypes.Level:
									if (byte.TryParse(value, out byte byteValue))
									{
										Criteria.GenericPropertyModel.Value = byteValue;
										OnPropertyChanged(nameof(TextValue));
									}
									break;
								case DataTableDataTypes.Int16:
									if (short.TryParse(value, out short int16Value))
									{
										Criteria.GenericPropertyModel.Value = int16Value;
										OnPropertyChanged(nameof(TextValue));
									}
									break;
								case DataTableDataTypes.Int32:
								case DataTableDataTypes.Percent:
								case DataTableDataTypes.Gauge:
									if (int.TryParse(value, out int int32Value))
									{
										Criteria.GenericPropertyModel.Value = int32Value;
										OnPropertyChanged(nameof(TextValue));
									}
									break;
								case DataTableDataTypes.Int64:
									if (long.TryParse(value, out long int64Value))
									{
										Criteria.GenericPropertyModel.Value = int64Value;
										OnPropertyChanged(nameof(TextValue));
									}
									break;
								case DataTableDataTypes.UInt16:
									if (ushort.TryParse(value, out ushort uint16Value))
									{
										Criteria.GenericPropertyModel.Value = uint16Value;
										OnPropertyChanged(nameof(TextValue));
									}
									break;
								case DataTableDataTypes.UInt32:
									if (uint.TryParse(value, out uint uint32Value))
									{
										Criteria.GenericPropertyModel.Value = uint32Value;
										OnPropertyChanged(nameof(TextValue));
									}
									break;
								case DataTableDataTypes.UInt64:
								case DataTableDataTypes.FileSystemSize:
									if (ulong.TryParse(value, out ulong uint64Value))
									{
										Criteria.GenericPropertyModel.Value = uint64Value;
										OnPropertyChanged(nameof(TextValue));
									}
									break;
								case DataTableDataTypes.DateTime:
									break;
								case DataTableDataTypes.TimeSpan:
									if (TimeSpan.TryParse(value, out TimeSpan timeSpanValue))
									{
										Criteria.GenericPropertyModel.Value = timeSpanValue;
										OnPropertyChanged(nameof(TextValue));
									}
									break;
								case DataTableDataTypes.Float:
									if (float.TryParse(value, out float floatValue))
									{
										Criteria.GenericPropertyModel.Value = floatValue;
										OnPropertyChanged(nameof(TextValue));
									}
									break;
								case DataTableDataTypes.Double:
									if (double.TryParse(value, out double doubleValue))
									{ 
										Criteria.GenericPropertyModel.Value = doubleValue;
										OnPropertyChanged(nameof(TextValue));
									}
									break;
								case DataTableDataTypes.Decimal:
									if (decimal.TryParse(value, out decimal decimalValue))
									{
										Criteria.GenericPropertyModel.Value = decimalValue;
										OnPropertyChanged(nameof(TextValue));
									}
									break;
							}
						}
						break;
					default:
						Criteria.Value = value;
						NotifyPropertyChanged(nameof(TextValue));
						break;
				}
			}
		}

		public bool MatchCase
		{
			get => Criteria.MatchCase;
			set => Criteria.MatchCase = value;
		}

		public bool UseRegEx
		{
			get => Criteria.UseRegEx;
			set => Criteria.UseRegEx = value;
		}

		public bool DisplayDateTime
		{
			get
			{
				if (Criteria.CriteriaType == CriteriaType.Kvps || Criteria.CriteriaType == CriteriaType.GroupKvps)
				{
					if (Criteria.GenericPropertyModel.DataType == DataTableDataTypes.DateTime)
					{
						return true;
					}

					return false;
				}

				return false;
			}
		}

		public DateTime DateTime
		{
			get
			{
				switch (Criteria.CriteriaType)
				{
					case CriteriaType.TimeOfDay:
						DateTime now = DateTime.Now;
						if (Criteria.Value == null)
						{
							return now;
						}
						else if (Criteria.Value.Length != 8)
						{
							return now;
						}

						return new DateTime(now.Year, now.Month, now.Day, System.Convert.ToInt32(Criteria.Value.Substring(0, 2)), System.Convert.ToInt32(Criteria.Value.Substring(3, 2)), System.Convert.ToInt32(Criteria.Value.Substring(6, 2)));
					case CriteriaType.GroupKvps:
					case CriteriaType.Kvps:
						if (Criteria.GenericPropertyModel.DataType == DataTableDataTypes.DateTime)
						{
							var obj = Criteria.GenericPropertyModel.Value;
							if (obj is DateTime)
							{
								DateTime dateTime = (DateTime)obj;
								return dateTime;
							}
						}
						break;
				}
				return default(DateTime);
			}
			set
			{
				Criteria.Value = $"{value.Hour:00}:{value.Minute:00}:{value.Second:00}";

				if (Criteria.CriteriaType == CriteriaType.Kvps || Criteria.CriteriaType == CriteriaType.GroupKvps)
				{
					if (Criteria.GenericPropertyModel.DataType == DataTableDataTypes.DateTime)
					{
						Criteria.GenericPropertyModel.Value = value;
					}
				}
			}
		}

		public bool DisplayTimeOfDay
		{
			get
			{
				if (Criteria.CriteriaType == CriteriaType.TimeOfDay)
				{
					return true;
				}

				return false;
			}
		}

		public bool DisplayList
		{
			get
			{
				switch (Criteria.CriteriaType)
				{
					case CriteriaType.DayOfWeek:
					case CriteriaType.Level:
					case CriteriaType.Facility:
					case CriteriaType.Priority:
					case CriteriaType.SnmpDataType:
						return true;
					default:
						return false;
				}
			}
		}

		public bool DisplayValueTypes
		{
			get
			{
				if (Criteria.CriteriaType == CriteriaType.Flag)
				{
					return true;
				}

				return false;
			}
		}

		public string[] AvailableOperandTypes
		{
			get
			{
				switch (Criteria.CriteriaType)
				{
					case CriteriaType.Host:
					case CriteriaType.Log:
					case CriteriaType.Message:
					case CriteriaType.Notes:
					case CriteriaType.Source:
					case CriteriaType.Category:                    
					case CriteriaType.User:
					case CriteriaType.Application:
					case CriteriaType.ProcessId:
					case CriteriaType.MessageId:
					case CriteriaType.Data:
					case CriteriaType.Status:
					case CriteriaType.CorrelationId:
					case CriteriaType.Json:
                    case CriteriaType.TrapOid:
                    case CriteriaType.Oid:
					case CriteriaType.SnmpObjectIdentifierValue:
					case CriteriaType.SnmpStringValue:
					case CriteriaType.SnmpIPAddressValue:
						return new[] { "=", "!=", global::ServerManagerLibrary.BaseCriteria.CONTAINS, global::ServerManagerLibrary.BaseCriteria.DOES_NOT_CONTAIN };
					case CriteriaType.GroupKvps:
					case CriteriaType.Kvps:
						switch (Criteria.GenericPropertyModel.DataType)
						{
							case DataTableDataTypes.Bool:
								return new[] { "=", "!=" };
							case DataTableDataTypes.String:
								return new[] { "=", "!=", global::ServerManagerLibrary.BaseCriteria.CONTAINS, global::ServerManagerLibrary.BaseCriteria.DOES_NOT_CONTAIN };
							case DataTableDataTypes.Byte:
							case DataTableDataTypes.Int16:
							case DataTableDataTypes.Int32:
							case DataTableDataTypes.Int64:
							case DataTableDataTypes.UInt16:
							case DataTableDataTypes.UInt32:
							case DataTableDataTypes.UInt64:
							case DataTableDataTypes.DateTime:
							case DataTableDataTypes.TimeSpan:
							case DataTableDataTypes.Float:
							case DataTableDataTypes.Double:
							case DataTableDataTypes.Decimal:
							case DataTableDataTypes.FileSystemSize:
							case DataTableDataTypes.Percent:
							case DataTableDataTypes.Gauge:						
							return new[] { "=", "!=", "<", ">", "<=", ">=" };
						}
						break;
					case CriteriaType.TimeOfDay:
					case CriteriaType.Event:
					case CriteriaType.SnmpIntValue:
					case CriteriaType.SnmpUIntValue:
					case CriteriaType.SnmpULongValue:
					case CriteriaType.SnmpTimeSpanValue:
						return new[] { "=", "!=", "<", ">", "<=", ">=" };
					case CriteriaType.Flag:
					case CriteriaType.DayOfWeek:
					case CriteriaType.Level:
					case CriteriaType.Facility:
					case CriteriaType.Priority:
					case CriteriaType.SnmpDataType:
						return new[] { "=", "!=" };
					default:
						break;
				}

				return new string[] { };
			}
		}

		public int FlagTypeId
		{
			get => Criteria.IntValue;
			set
			{
				Criteria.IntValue = value;
			}
		}

		public string[] AvailableGroupsKvpNames => filterVM.AvailableGroupsKvpNames;

		public string GroupKvpName
		{
			get => Criteria.GenericPropertyModel?.Group;
			set
			{
				if (Criteria.GenericPropertyModel != null)
				{
					Criteria.GenericPropertyModel.Group = value;
					NotifyPropertyChanged(nameof(GroupKvpName));
					NotifyPropertyChanged(nameof(AvailableGroupKvpKeys));
				}
			}
		}

		public string[] AvailableGroupKvpKeys => filterVM.GetAvailableGroupKvpKeys(GroupKvpName);

		public string GroupKvpKey
		{
			get => Criteria.GenericPropertyModel?.Name;
			set
			{
				if (Criteria.GenericPropertyModel != null)
				{
					Criteria.GenericPropertyModel.Name = value;
					NotifyPropertyChanged(nameof(GroupKvpKey));
					TextValue = filterVM.GetGroupKvpValue(GroupKvpName, GroupKvpKey);
				}
			}
		}

		public int DataTypeId
		{
			get
			{
				if (Criteria.GenericPropertyModel == null)
				{
					return -1;
				}
				return (int)Criteria.GenericPropertyModel.DataType;
			}
			set
			{
				if (Criteria.GenericPropertyModel != null)
				{
					Criteria.GenericPropertyModel.DataType = (DataTableDataTypes)(byte)value;

					switch (Criteria.GenericPropertyModel.DataType)
					{
						case DataTableDataTypes.Bool:
							Operand = "=";
							break;
						case DataTableDataTypes.DateTime:
							Operand = ">";
							break;
						case DataTableDataTypes.Int32:
						case DataTableDataTypes.UInt16:
						case DataTableDataTypes.UInt32:
						case DataTableDataTypes.UInt64:
							Operand = "=";
							break;
						case DataTableDataTypes.String:
							Operand = global::ServerManagerLibrary.BaseCriteria.CONTAINS;
							break;
					}

					NotifyPropertiesChanged();
				}

				OnPropertyChanged(nameof(DataTypeId));
			}
		}
		
		public bool DisplayBool
		{
			get
			{
				switch (Criteria.CriteriaType)
				{
					case CriteriaType.GroupKvps:
					case CriteriaType.Kvps:
						if (Criteria.GenericPropertyModel.DataType == DataTableDataTypes.Bool)
						{
							return true;
						}
						return false;
				}

				return false;
			}
		}

		public string BoolValue
		{
			get
			{
				if (DisplayBool)
				{
					var obj = Criteria.GenericPropertyModel.Value;
					if (obj is bool)
					{
						bool value = (bool)obj;
						if (!value)
						{
							return Resources.Resources.FALSE;
						}

						return Resources.Resources.TRUE;
					}
				}
				return null;
			}
			set
			{
				if (Criteria.GenericPropertyModel == null)
				{
					return;
				}

				if (value == Resources.Resources.FALSE)
				{
					Criteria.GenericPropertyModel.Value = false;
				}
				else
				{
					Criteria.GenericPropertyModel.Value = true;
				}
			}
		}

		private void NotifyPropertiesChanged()
		{
			NotifyPropertyChanged(nameof(DataTypeId));
			NotifyPropertyChanged(nameof(AvailableOperandTypes));
			NotifyPropertyChanged(nameof(Operand));
			NotifyPropertyChanged(nameof(DisplayTextBox));
			NotifyPropertyChanged(nameof(DisplayMatchCase));
			NotifyPropertyChanged(nameof(DisplayRegEx));
			NotifyPropertyChanged(nameof(DisplayDateTime));
			NotifyPropertyChanged(nameof(DisplayTimeOfDay));
			NotifyPropertyChanged(nameof(DisplayBool));
		}

		public override string ToString()
		{
			string not = DisplayNot ? Resources.Resources.FILTER_NOT : Resources.Resources.FILTER_IS;

			switch (Criteria.CriteriaType)
			{
				case CriteriaType.Kvps:
				case CriteriaType.GroupKvps:
				case CriteriaType.Source:
				case CriteriaType.Category:
				case CriteriaType.Log:
				case CriteriaType.Host:
				case CriteriaType.Message:
				case CriteriaType.Notes:
				case CriteriaType.Event:
				case CriteriaType.User:
				case CriteriaType.Application:
				case CriteriaType.MessageId:
				case CriteriaType.ProcessId:
				case CriteriaType.Data:
				case CriteriaType.StringColumn:
				case CriteriaType.DecimalColumn:
				case CriteriaType.Status:
				case CriteriaType.CorrelationId:
				case CriteriaType.Json:
				case CriteriaType.SnmpObjectIdentifierValue:
				case CriteriaType.SnmpStringValue:
				case CriteriaType.SnmpIPAddressValue:
				case CriteriaType.SnmpIntValue:
				case CriteriaType.SnmpUIntValue:
				case CriteriaType.SnmpULongValue:
				case CriteriaType.SnmpTimeSpanValue:
					return $"{LogicalType} {not} {Criteria.CriteriaType} {Operand} {TextValue}";
				case CriteriaType.DayOfWeek:
					return $"{LogicalType} {not} {Criteria.CriteriaType} {Operand} {Criteria.ByteValues}";
				case CriteriaType.TimeOfDay:
					return $"{LogicalType} {not} {Criteria.CriteriaType} {Operand} {DateTime}";
				case CriteriaType.Flag:
					return $"{LogicalType} {not} {Criteria.CriteriaType} {Operand} {(CriteriaFlag)(byte)Criteria.IntValue}";
				case CriteriaType.Facility:
					return $"{LogicalType} {not} {Criteria.CriteriaType} {Operand} {Criteria.ByteValues}";
				case CriteriaType.Priority:
					return $"{LogicalType} {not} {Criteria.CriteriaType} {Operand} {Criteria.ByteValues}";
				case CriteriaType.SnmpDataType:
					return $"{LogicalType} {not} {Criteria.CriteriaType} {Operand} {Criteria.ByteValues}";
				case CriteriaType.Level:
					return $"{LogicalType} {not} {Criteria.CriteriaType} {Operand} {Criteria.IntValue}";
				default:
					return base.ToString();
			}
		}
	}
}
