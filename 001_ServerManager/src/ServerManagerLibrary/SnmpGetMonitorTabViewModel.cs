/*
 * Options tab that edits one or more SNMP get monitor models at once. Almost every property is
 * write-only: its setter copies the value into each model and raises a change. Nullable setters
 * ignore null, so a blank field in a multi-edit leaves the models untouched. Setting DataTypeId or
 * OperandTypeId re-raises the dependent AvailableOperandTypes, OperandTypeId, DisplayMatchCase and
 * DisplayRegEx properties. The view can then refresh which operators and options it shows. On the
 * first initialization the first host is preselected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using XPlatformShared.Common;
using EvriVio;

namespace ServerManagerLibrary
{
    public class SnmpGetMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<SnmpGetMonitorModel>, ITemplateTestPropertiesViewModel
    {
        public override string HelpTopic
        {
            get
            {
                return "Template SNMP Get Monitor";
            }
        }
        /// <summary>
        /// A new array on each read, one entry per supported SNMP type, with resource labels.
        /// </summary>
        public PolymorphicType<SnmpDataTypes>[] AvailableDataTypes
        {
            get
            {
                return new PolymorphicType<SnmpDataTypes>[]
                {
                    new PolymorphicType<SnmpDataTypes>(SnmpDataTypes.ObjectIdentifier, Resources.DATA_TYPE_OID, null),
                    new PolymorphicType<SnmpDataTypes>(SnmpDataTypes.String, Resources.DATA_TYPE_STRING, null),
                    new PolymorphicType<SnmpDataTypes>(SnmpDataTypes.Address, Resources.DATA_TYPE_IP, null),
                    new PolymorphicType<SnmpDataTypes>(SnmpDataTypes.Int32, Resources.DATA_TYPE_INT32, null),
                    new PolymorphicType<SnmpDataTypes>(SnmpDataTypes.UInt32, Resources.DATA_TYPE_UINT32, null),
                    new PolymorphicType<SnmpDataTypes>(SnmpDataTypes.UInt64, Resources.DATA_TYPE_UINT64, null),
                    new PolymorphicType<SnmpDataTypes>(SnmpDataTypes.TimeTicks, Resources.DATA_TYPE_TIMESPAN, null),
                };
            }
        }
        public SnmpGetMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, SnmpGetMonitorModel model)
            : base(Resources.OPTIONS, parentVM, templateModel, model)
        {
            // Set in both constructors before any initialization.
            UseSelectedHost = true;
        }
        public SnmpGetMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<SnmpGetMonitorModel> models)
            : base(Resources.OPTIONS, parentVM, templateModels, models)
        {
            UseSelectedHost = true;
        }
        /// <summary>
        /// Only the first call does the base setup and the first-host preselection; later calls do
        /// nothing.
        /// </summary>
        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();
                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0)
                {
                    SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs.First().Id;
                }
            }
        }

        public override bool DisplayHost
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// No null check: assigning null writes null into every model's Oid.
        /// </summary>
        public string Oid
        {
            set
            {
                foreach (var model in Models)
                {
                    model.Oid = value;
                }
                OnPropertyChanged("Oid");
            }
        }
        public string DisplayName
        {
            set
            {
                foreach (var model in Models)
                {
                    model.Name = value;
                }
                OnPropertyChanged("DisplayName");
            }
        }
        /// <summary>
        /// The getter reports a type only when all models agree. For example, two Int32 models give
        /// Int32's numeric value, while one Int32 and one String give null.
        /// </summary>
        public int? DataTypeId
        {
            get
            {
                var dataTypes = Models.Select(m => m.DataType).Distinct().ToList();
                return dataTypes.Count == 1 ? (int?)dataTypes[0] : null;
            }
            set
            {
                if (value.HasValue)
                {
                    foreach (var model in Models)
                    {
                        model.DataType = (SnmpDataTypes)value.Value;
                    }
                    OnPropertyChanged("DataTypeId");
                    // The allowed operators depend on the data type, so the operator list and the
                    // match-case and regex visibility are re-raised as well.
                    NotifyPropertyChanged("AvailableOperandTypes");
                    NotifyPropertyChanged("OperandTypeId");
                    NotifyPropertyChanged("DisplayMatchCase");
                    NotifyPropertyChanged("DisplayRegEx");
                }
            }
        }

        public bool? Trigger
        {
            set
            {
                if (value.HasValue)
                {
                    foreach (var model in Models)
                    {
                        model.Trigger = value.Value;
                    }
                    OnPropertyChanged("Trigger");
                }
            }
        }
        /// <summary>
        /// With no common data type (mixed models), all eight operators are offered; otherwise the
        /// list follows the shared type.
        /// </summary>
        public PolymorphicType<OperandTypes>[] AvailableOperandTypes
        {
            get
            {
                if (DataTypeId == null)
                {
                    return new PolymorphicType<OperandTypes>[]
                    {
                        new PolymorphicType<OperandTypes>(OperandTypes.Equal, "=", null),
                        new PolymorphicType<OperandTypes>(OperandTypes.NotEqual, "!=", null),
                        new PolymorphicType<OperandTypes>(OperandTypes.LessThan, "<", null),
                        new PolymorphicType<OperandTypes>(OperandTypes.GreaterThan, ">", null),
                        new PolymorphicType<OperandTypes>(OperandTypes.LessOrEqualThan, "<=", null),
                        new PolymorphicType<OperandTypes>(OperandTypes.GreaterOrEqualThan, ">=", null),
                        new PolymorphicType<OperandTypes>(OperandTypes.Contains, Resources.FILTER_CONTAINS, null),
                        new PolymorphicType<OperandTypes>(OperandTypes.DoesNotContain, Resources.FILTER_DOES_NOT_CONTAIN, null),
                    };
                }
                return GetOperandTypes((SnmpDataTypes)DataTypeId.Value);
            }
        }
        /// <summary>
        /// Text-like types (ObjectIdentifier, String, Address) get equality and
        /// Contains/DoesNotContain. Numeric types and TimeTicks get equality and ordering. Any
        /// other value returns null.
        /// </summary>
        PolymorphicType<OperandTypes>[] GetOperandTypes(SnmpDataTypes dataType)
        {
            switch (dataType)
            {
                case SnmpDataTypes.ObjectIdentifier:
                case SnmpDataTypes.String:
                case SnmpDataTypes.Address:
                    return new PolymorphicType<OperandTypes>[]
                    {
                        new PolymorphicType<OperandTypes>(OperandTypes.Equal, "=", null),
                        new PolymorphicType<OperandTypes>(OperandTypes.NotEqual, "!=", null),
                        new PolymorphicType<OperandTypes>(OperandTypes.Contains, Resources.FILTER_CONTAINS, null),
                        new PolymorphicType<OperandTypes>(OperandTypes.DoesNotContain, Resources.FILTER_DOES_NOT_CONTAIN, null),
                    };
                case SnmpDataTypes.Int32:
                case SnmpDataTypes.UInt32:
                case SnmpDataTypes.UInt64:
                case SnmpDataTypes.TimeTicks:
                    return new PolymorphicType<OperandTypes>[]
                    {
                        new PolymorphicType<OperandTypes>(OperandTypes.Equal, "=", null),
                        new PolymorphicType<OperandTypes>(OperandTypes.NotEqual, "!=", null),
                        new PolymorphicType<OperandTypes>(OperandTypes.LessThan, "<", null),
                        new PolymorphicType<OperandTypes>(OperandTypes.GreaterThan, ">", null),
                        new PolymorphicType<OperandTypes>(OperandTypes.LessOrEqualThan, "<=", null),
                        new PolymorphicType<OperandTypes>(OperandTypes.GreaterOrEqualThan, ">=", null),
                    };
            }
            return null;
        }
        public int? OperandTypeId
        {
            // Write-only; nothing is raised for AvailableOperandTypes, because the operator choice
            // does not change the list.
            set
            {
                if (value.HasValue)
                {
                    foreach (var model in Models)
                    {
                        model.Operand = (OperandTypes)value.Value;
                    }
                    OnPropertyChanged("OperandTypeId");
                    // DisplayRegEx depends on the operand, so it and DisplayMatchCase are
                    // re-raised.
                    NotifyPropertyChanged("DisplayMatchCase");
                    NotifyPropertyChanged("DisplayRegEx");
                }
            }
        }
        /// <summary>
        /// Every typed value setter below writes the same value into every model, whatever each
        /// model's DataType is.
        /// </summary>
        public int? Int32Value
        {
            set
            {
                if (value.HasValue)
                {
                    foreach (var model in Models)
                    {
                        model.Int32Value = value.Value;
                    }
                    OnPropertyChanged("Int32Value");
                }
            }
        }
        public uint? UInt32Value
        {
            set
            {
                if (value.HasValue)
                {
                    foreach (var model in Models)
                    {
                        model.UInt32Value = value.Value;
                    }
                    OnPropertyChanged("UInt32Value");
                }
            }
        }
        public ulong? UInt64Value
        {
            set
            {
                if (value.HasValue)
                {
                    foreach (var model in Models)
                    {
                        model.UInt64Value = value.Value;
                    }
                    OnPropertyChanged("UInt64Value");
                }
            }
        }
        /// <summary>
        /// No null check: null is written into every model's StrValue.
        /// </summary>
        public string StrValue
        {
            set
            {
                foreach (var model in Models)
                {
                    model.StrValue = value;
                }
                OnPropertyChanged("StrValue");
            }
        }
        public TimeSpan? TimeSpanValue
        {
            set
            {
                if (value.HasValue)
                {
                    foreach (var model in Models)
                    {
                        model.TimeSpanValue = value.Value;
                    }
                    OnPropertyChanged("TimeSpanValue");
                }
            }
        }
        /// <summary>
        /// True if any one model has a text-like type, not only when all do. Empty Models gives
        /// false.
        /// </summary>
        public bool DisplayMatchCase
        {
            get
            {
                foreach (var model in Models)
                {
                    switch (model.DataType)
                    {
                        case SnmpDataTypes.String:
                        case SnmpDataTypes.ObjectIdentifier:
                        case SnmpDataTypes.Address:
                            return true;
                    }
                }
                return false;
            }
        }

        public bool? MatchCase
        {
            set
            {
                if (value.HasValue)
                {
                    foreach (var model in Models)
                    {
                        model.MatchCase = value.Value;
                    }
                    OnPropertyChanged("MatchCase");
                }
            }
        }
        /// <summary>
        /// Both conditions are "any model" checks, so different models can satisfy them. For
        /// example, model A with String and Equal plus model B with Int32 and Contains gives true.
        /// </summary>
        public bool DisplayRegEx
        {
            get
            {
                if (!DisplayMatchCase)
                {
                    return false;
                }
                foreach (var model in Models)
                {
                    switch (model.Operand)
                    {
                        case OperandTypes.Contains:
                        case OperandTypes.DoesNotContain:
                            return true;
                    }
                }
                return false;
            }
        }
        public bool? UseRegEx
        {
            set
            {
                if (value.HasValue)
                {
                    foreach (var model in Models)
                    {
                        model.UseRegEx = value.Value;
                    }
                    OnPropertyChanged("UseRegEx");
                }
            }
        }
    }
}
