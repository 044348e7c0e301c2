/*
 * Edits an optional before/after date range held in a DateCriteriaModel, with one time-of-day
 * selector for each bound. The selectors are built lazily in InitializationComplete from the
 * model's current dates. Either date setter first calls InitializationComplete if its selector is
 * still missing. Every date written to the model passes through the matching selector's
 * GetDateTimeFromValue, and a change to a selector's Item rewrites the matching date the same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;


namespace ServerManagerLibrary
{
    public class CustomDateRangeViewModel : BaseViewModel, IDataErrorInfo
    {
        private readonly DateCriteriaModel model;

        public SelectTimeOfDayViewModel SelectBeforeTimeVM { get; private set; }

        public SelectTimeOfDayViewModel SelectAfterTimeVM { get; private set; }

        public CustomDateRangeViewModel(DateCriteriaModel model)
        {
            this.model = model;
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();
            // The null checks let this run more than once, as the date setters do, without
            // building a second selector or attaching a second handler.
            if (SelectBeforeTimeVM == null)
            {
                var time = new TimeOfDay(model.Before);
                SelectBeforeTimeVM = new SelectTimeOfDayViewModel(time);
                SelectBeforeTimeVM.PropertyChanged += SelectBeforeTimeOfDayVM_PropertyChanged;
                NotifyPropertyChanged("SelectBeforeTimeVM");
            }
            if (SelectAfterTimeVM == null)
            {
                var time = new TimeOfDay(model.After);
                SelectAfterTimeVM = new SelectTimeOfDayViewModel(time);
                SelectAfterTimeVM.PropertyChanged += SelectAfterTimeOfDayVM_PropertyChanged;
                NotifyPropertyChanged("SelectAfterTimeVM");
            }
        }

        private void SelectBeforeTimeOfDayVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Item")
            {
                if (SelectBeforeTimeVM.Value != null)
                {
                    // Assigning through the Before property rather than the model reruns the
                    // setter, so the result is stored and announced only if it differs from
                    // model.Before.
                    Before = SelectBeforeTimeVM.GetDateTimeFromValue(this.Before);
                }
            }
        }

        private void SelectAfterTimeOfDayVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Item")
            {
                if (SelectAfterTimeVM.Value != null)
                {
                    After = SelectAfterTimeVM.GetDateTimeFromValue(this.After);
                }
            }
        }

        public bool UseAfter 
        {
            get => model.UseAfter;
            set
            {
                if (model.UseAfter != value)
                {
                    model.UseAfter = value;
                    NotifyPropertyChanged("UseAfter");
                }
            }
        }

        public bool UseBefore
        {
            get => model.UseBefore;
            set
            {
                if (model.UseBefore != value)
                {
                    model.UseBefore = value;
                    NotifyPropertyChanged("UseBefore");
                }
            }
        }

        public DateTime After
        { 
            get => model.After;
            set
            {
                if (model.After != value) 
                {
                    if(SelectAfterTimeVM == null) 
                    {
                        this.InitializationComplete();
                    }
                    // The model receives what GetDateTimeFromValue returns for value, not value
                    // itself.
                    model.After = SelectAfterTimeVM.GetDateTimeFromValue(value);
                    NotifyPropertyChanged("After");
                }
            }
        }

        public DateTime Before
        {
            get => model.Before;
            set
            {
                if (model.Before != value) 
                {
                    if(SelectBeforeTimeVM == null) 
                    {
                        this.InitializationComplete();
                    }
                    model.Before = SelectBeforeTimeVM.GetDateTimeFromValue(value);
                    NotifyPropertyChanged("Before");
                }
            }
        }

        /// <summary>
        /// While Initialized is false, every column reports null, meaning no error.
        /// </summary>
        public string this[string columnName] => (Initialized) ? model[columnName] : null;

        public override IEnumerable GetErrors(string propertyName)
        {
            // Always a one-element list; its element is null when the property has no error or the
            // view model is not yet initialized.
            return new List<string> { this[propertyName] };
        }

        public override bool Validate()
        {
            return model.IsValid();
        }
    }
}
