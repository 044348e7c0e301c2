/*
 * Turns a memory-monitor result into bindable state for a view. Assigning Model picks out a
 * MemoryMonitorResultModel, either from the first entry of a collection result or from the result
 * itself. It then refills Items with that result's processes and updates the four MetaData rows
 * through ProcessModel. Value, Color, Total and the string properties all read that selected
 * result, so they reflect whatever Model was last set. IsWaitingForResult stays true until the
 * first assignment.
 */
using System;
using System.Collections.ObjectModel;
using Callavo.Models;

namespace ServerManagerLibrary
{
    public class MemoryMonitorContentViewModel : BaseViewModel
    {
        private SResultModel model;
        /// <summary>
        /// The memory result chosen from model. It is null when model holds no such result, which
        /// makes Value and Total fall back to 0.
        /// </summary>
        private MemoryMonitorResultModel typeResultModel;

        public ObservableCollection<MemoryMonitorProcessModel> Items { get; set; } = 
            new ObservableCollection<MemoryMonitorProcessModel>();

        public MyObservableCollection<MetaDataRow> MetaData { get; private set; } = 
            new MyObservableCollection<MetaDataRow>();

        public MemoryMonitorContentViewModel()
        {
            IsWaitingForResult = true;
        }

        ~MemoryMonitorContentViewModel()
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
                typeResultModel = null;
                
                // For a collection result only the first item is examined. If that item is not a
                // memory result, the direct cast below is tried instead.
                if(this.model?.ResultModel is BaseCollectionResultModel result)
                {
                    foreach (var item in result.ResultItems)
                    {
                        typeResultModel = (item.ResultModel as MemoryMonitorResultModel);
                        break;
                    }
                }
                
                if(typeResultModel == null)
                    typeResultModel = (this.model?.ResultModel as MemoryMonitorResultModel);

                // Items is cleared even when no memory result is found, so assigning null empties
                // the process list.
                Items.Clear();

                if (typeResultModel != null)
                {
                    if(typeResultModel.Processes != null)
                        foreach (var item in typeResultModel.Processes)
                        {
                            Items.Add(item);
                        }
                    
                    ProcessModel();
                }
                else
                    MetaData?.Clear();

                // Value and Color are computed from typeResultModel, so they are announced after
                // it has been replaced.
                NotifyPropertyChanged(nameof(Color));
                NotifyPropertyChanged(nameof(Value));
                
                IsWaitingForResult = false;
                NotifyPropertyChanged("Display");
            }
        }

        void ProcessModel()
        {
            if (this.model == null)
                return;
            
            if (this.MetaData == null)
                return;


            if (typeResultModel != null)
            {
                // An empty or single-row list is rebuilt as four rows: load, free, consumed,
                // total. With more rows present, positions 0 to 3 are assumed to hold those four
                // in that order, and only their values are updated.
                if (MetaData.Count <= 1)
                {
                    MetaData.ReplaceRange(new MetaDataRow[]
                    {
                        new MetaDataRow(Resources.MEMORY_LOAD, typeResultModel.ValueString),
                        new MetaDataRow(Resources.MEMORY_FREE, typeResultModel.FreeString),
                        new MetaDataRow(Resources.MEMORY_CONSUMED, typeResultModel.ConsumedString),
                        new MetaDataRow(Resources.TOTAL, typeResultModel.TotalString),
                    });
                    return;
                }

                var i = 0;
                
                MetaData[i++].SetValue(typeResultModel.ValueString);
                MetaData[i++].SetValue(typeResultModel.FreeString);
                MetaData[i++].SetValue(typeResultModel.ConsumedString);
                MetaData[i++].SetValue(typeResultModel.TotalString);
            }
        }
        
        public int Value 
        {
            get 
            {
                if (typeResultModel == null)
                    return 0;
                
                return typeResultModel.Load;
            }
        }

        public string Color
        {
            get
            {
                // Value 0 gives the default grey. Otherwise a load of 40 gives green, 60 gives
                // orange and 80 gives red. A negative load also falls into the green branch.
                if (this.Value == 0) return "#D6000000";
                if (this.Value <= 50) return "#4caf50";
                if (this.Value <= 75) return "#ff9800";

                return "#f44336";
            }
        }
        
        public Func<double, string> Formatter
        {
            get
            {
                return (i) =>
                {
                    // A point value of 42.5 is shown as "42.5%".
                    return string.Format("{0}%", i);
                };
            }
        }

        public string Title
        {
            get
            {
                return Resources.MEMORY;
            }
        }
        
        public string MemoryLabel
        {
            get
            {
                return Resources.MEMORY;
            }
        }
        
        public UInt64 Total
        {
            get {
                return typeResultModel?.Total ?? 0; 
            }
        }

        public string TotalString
        {
            get {
                return typeResultModel?.TotalString; 
            }
        }
        
        public string MemoryString
        {
            get {
                return this.typeResultModel?.TotalString;
            }
        }

        public override string ToString()
        {
            // Returns an empty string when a result exists without a total text, and null when
            // there is no result.
            if (this.typeResultModel != null)
                return this.typeResultModel.TotalString ?? "";

            return null;
        }
    }

}
