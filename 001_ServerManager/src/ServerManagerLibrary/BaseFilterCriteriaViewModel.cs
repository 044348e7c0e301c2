/*
 * Exposes a filter criteria model to the UI. Every editable property reads from Model and writes
 * straight through to it, so the model is the only store of state. Text, MatchCase, UseRegEx,
 * Hosts and Logs raise a change notification only when the value differs. Visibility is picked
 * through a SelectPolymorphicTypeViewModel built over the avts list. When its SelectedId changes,
 * the handler writes the id into VisibilityTypeId, which casts it to FilterVisibiliyTypes on the
 * model.
 */
using System;
using System.ComponentModel;

namespace ServerManagerLibrary
{
    public abstract class BaseFilterCriteriaViewModel<T> : BaseViewModel where T : BaseFilterCriteriaModel
    {
        public abstract string PropertiesTitle { get; }

        /// <summary>
        /// Builds a new array on every read, so callers get fresh PolymorphicType instances each
        /// time; the visibility selector uses its own avts list instead.
        /// </summary>
        public PolymorphicType<FilterVisibiliyTypes>[] AvailableVisibilityTypes
        {
            get
            {
                return new PolymorphicType<FilterVisibiliyTypes>[]
                {
                    new PolymorphicType<FilterVisibiliyTypes>(FilterVisibiliyTypes.Include, Resources.FILTER_VISIBILITY_INCLUDE),
                    new PolymorphicType<FilterVisibiliyTypes>(FilterVisibiliyTypes.Exclude, Resources.FILTER_VISIBILITY_EXCLUDE)
                };
            }
        }

        public SelectPolymorphicTypeViewModel SelectVisibilityTypeVM { get; private set; }

        public T Model { get; private set; }

        #region Fields - visibility types

        /// <summary>
        /// Include and Exclude entries handed to SelectVisibilityTypeVM; this is the list that
        /// selector offers.
        /// </summary>
        private PolymorphicTypeViewModel[] avts = new PolymorphicTypeViewModel[] {
            new PolymorphicTypeViewModel(new PolymorphicType<FilterVisibiliyTypes>(FilterVisibiliyTypes.Include, Resources.FILTER_VISIBILITY_INCLUDE)),
            new PolymorphicTypeViewModel(new PolymorphicType<FilterVisibiliyTypes>(FilterVisibiliyTypes.Exclude, Resources.FILTER_VISIBILITY_EXCLUDE))
        };

        #endregion Fields - visibility types

        public BaseFilterCriteriaViewModel(T model)
        {
            // Model must be set first because VisibilityTypeId, read on the next line as the
            // selector's initial id, reads Model.Visibility.
            Model = model;

            SelectVisibilityTypeVM = new SelectPolymorphicTypeViewModel(avts, VisibilityTypeId);
            SelectVisibilityTypeVM.PropertyChanged += SelectVisibilityTypeVM_PropertyChanged;
        }

        #region Various Properties
        
        /// <summary>
        /// Exposes the enum as an int for the selector and casts it back on set; the setter
        /// notifies even when the value is unchanged.
        /// </summary>
        public int VisibilityTypeId
        {
            get
            {
                return (int)Model.Visibility;
            }
            set
            {
                Model.Visibility = (FilterVisibiliyTypes)value;
                OnPropertyChanged("VisibilityTypeId");
            }
        }

        private void SelectVisibilityTypeVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only SelectedId changes are forwarded; SelectedId is nullable, and .Value throws
            // InvalidOperationException if it is null.
            if (e.PropertyName == "SelectedId")
                VisibilityTypeId = SelectVisibilityTypeVM.SelectedId.Value;
        }

        public string Text
        {
            get { return Model.Text; }
            set
            {
                if (Model.Text != value)
                {
                    Model.Text = value;
                    OnPropertyChanged("Text");
                }
            }
        }

        public bool MatchCase
        {
            get { return Model.MatchCase; }
            set
            {
                if (Model.MatchCase != value)
                {
                    Model.MatchCase = value;
                    OnPropertyChanged("MatchCase");
                }
            }
        }

        public bool UseRegEx
        {
            get { return Model.UseRegEx; }
            set
            {
                if (Model.UseRegEx != value)
                {
                    Model.UseRegEx = value;
                    OnPropertyChanged("UseRegEx");
                }
            }
        }

        public string Hosts
        {
            get { return Model.Hosts; }
            set
            {
                if (Model.Hosts != value)
                {
                    Model.Hosts = value;
                    OnPropertyChanged("Hosts");
                }
            }
        }

        public string Logs
        {
            get { return Model.Logs; }
            set
            {
                if (Model.Logs != value)
                {
                    Model.Logs = value;
                    OnPropertyChanged("Logs");
                }
            }
        }

        #endregion Various Properties

        public void Copy(BaseFilterCriteriaViewModel<T> vm)
        {
            // Hands the other view model's model to Model.Copy; no property notifications are
            // raised here.
            Model.Copy(vm.Model);
        }

        public void Save()
        {
            throw new Exception();
        }
    }
}
