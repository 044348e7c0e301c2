/*
 * Turns a CPU monitor result into bindable state for a view. Setting Model finds the CPU result,
 * either as the first item of a collection result or as the result itself, copies its process list
 * into Items, and fills or refreshes the MetaData rows. Value, Color, Architecture and the other
 * read-only properties read from that same cached result, so the setter raises change
 * notifications for Color, Value and Display after swapping it. IsWaitingForResult starts true and
 * is cleared on every Model assignment, even a null one.
 */
using System;

namespace ServerManagerLibrary
{
    public class CpuMonitorContentViewModel : BaseViewModel
    {
        private SResultModel model;
        /// <summary>
        /// The CPU result picked out of model by the Model setter; it is null when model carries
        /// none, and every derived property reads from it.
        /// </summary>
        private CpuMonitorResultModel typeResultModel;

        public System.Collections.ObjectModel.ObservableCollection<CpuMonitorProcessModel> Items { get; set; } = new System.Collections.ObjectModel.ObservableCollection<CpuMonitorProcessModel>();
        public MyObservableCollection<MetaDataRow> MetaData { get; private set; } = new MyObservableCollection<MetaDataRow>();

        public CpuMonitorContentViewModel() : base()
        {
            IsWaitingForResult = true;
        }

        ~CpuMonitorContentViewModel()
        {
        }

        public override void Dispose()
        {
            MetaData?.Clear();
            Items.Clear();
            base.Dispose();
        }

        public SResultModel Model
        {
            get
            {
                return this.model;
            }
            set
            {
                this.model = value;
                // Reset first so a result from a previous Model never survives a new assignment.
                typeResultModel = null;

                if (this.model?.ResultModel is BaseCollectionResultModel r)
                {
                    // Only the first child is examined because the loop breaks after one pass; if
                    // that child is not a CPU result, the fallback below is tried.
                    foreach (var i in r.ResultItems)
                    {
                        typeResultModel = i.ResultModel as CpuMonitorResultModel;
                        break;
                    }
                }

                if(typeResultModel == null)
                {
                    // Fallback for a model whose ResultModel is itself the CPU result rather than
                    // a collection.
                    typeResultModel = this.model?.ResultModel as CpuMonitorResultModel;
                }

                // Items is rebuilt from scratch on each assignment, and a result with null
                // Processes leaves it empty.
                Items.Clear();
                if (typeResultModel != null)
                {
                    if (typeResultModel.Processes != null)
                    {
                        foreach (var i in typeResultModel.Processes)
                        {
                            Items.Add(i);
                        }
                    }
                    this.ProcessModel();
                }
                else
                {
                    // With no CPU result, the metadata rows are dropped so no earlier values stay
                    // on display.
                    MetaData?.Clear();
                }
                NotifyPropertyChanged("Color");
                NotifyPropertyChanged("Value");

                IsWaitingForResult = false;
                NotifyPropertyChanged("Display");
            }
        }

        private void ProcessModel()
        {
            if (this.model == null)
            {
                return;
            }

            if(MetaData == null)
            {
                return;
            }

            if (this.typeResultModel != null)
            {
                // Zero or one row means the rows were never built, so all four are created. With
                // more rows only the first row is updated, and the architecture, clock speed and
                // core rows keep the values from the first build.
                if(MetaData.Count <= 1)
                {
                    MetaData?.ReplaceRange(new MetaDataRow[]
                    {
                        new MetaDataRow(Resources.CPU_MONITOR_LOAD, typeResultModel.ValueString),
                        new MetaDataRow(Resources.ARCHITECTURE, typeResultModel.Architecture),
                        new MetaDataRow(Resources.CLOCK_SPEED, typeResultModel.MaxClockSpeedString),
                        new MetaDataRow(Resources.CORES, typeResultModel.NumberOfCores)
                    });
                }
                else
                {
                    var index = 0;
                    // Index 0 is the load row, which the build branch above places first.
                    MetaData[index++].SetValue(typeResultModel.ValueString);
                }

                
            }
        }

        public int Value
        {
            get
            {
                if (this.typeResultModel == null)
                {
                    return 0;
                }

                return this.typeResultModel.Value;
            }
        }

        public string Color
        {
            get
            {
                // Example: a Value of 60 fails the first two checks and returns "#ff9800", and 80
                // falls through to "#f44336". A negative value takes the <= 50 branch.
                if (Value == 0)
                {
                    return "#D6000000";
                }

                if (Value <= 50)
                {
                    return "#4caf50";
                }

                if (Value <= 75)
                {
                    return "#ff9800";
                }

                return "#f44336";
            }
        }

        public Func<double, string> Formatter
        {
            get
            {
                // Writes the number followed by a percent sign, so 42.5 becomes "42.5%".
                return delegate (double i)
                {
                    return string.Format("{0}%", i);
                };
            }
        }

        public string Title
        {
            get
            {
                return Resources.CPU;
            }
        }

        public string Architecture
        {
            get { return typeResultModel.Architecture; }
        }

        public string ClockSpeed
        {
            get { return typeResultModel.MaxClockSpeedString; }
        }

        public uint Cores
        {
            get { return typeResultModel.NumberOfCores; }
        }

        public string CoresString
        {
            get { return typeResultModel.NumberOfCoresString; }
        }

        public override string ToString()
        {
            if (typeResultModel != null) return string.Format("{0}, {1}, {2}", typeResultModel.Architecture, typeResultModel.MaxClockSpeedString, typeResultModel.NumberOfCores); ;
            return null;
        }
    }
}
