/*
 * Wraps a model whose name can be generated from its other values, and exposes that name for
 * binding and for validation. The model constructor fills in the name of a new, unnamed model
 * straight away. The command regenerates the name on demand, and every change made through Name
 * raises a change notice.
 */
using System;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class AutoGenerateNameViewModel : BaseViewModel<BasePkNameModel>
    {
        public ICommand AutoGenerateNameCommand
        {
            get
            {
                // Each read builds a new Command bound to AutoGenerateName.
                return new Command(AutoGenerateName);
            }
        }
        public bool NameEnabled { get; set; } = true;
        public AutoGenerateNameViewModel() : base()
        {
            // The parameterless form turns the name field off; the model form leaves it on.
            NameEnabled = false;
        }
        public AutoGenerateNameViewModel(BasePkNameModel model) : base(model)
        {
            if (model.IsNew && string.IsNullOrEmpty(model.Name))
            {
                AutoGenerateName(this);
            }
        }
        public void AutoGenerateName(object sender)
        {
            try
            {
                if (Model != null)
                {
                    // Going through the Name setter rather than the model raises the change notice
                    // for the bound field.
                    this.Name = Model.GenerateNameFromValues();
                }
            }
            catch (Exception ex)
            {
                Commands.DisplayException.Invoke(ex);
            }
        }
        public string Name
        {
            get
            {
                return Model?.Name;
            }
            set
            {
                if (Model != null)
                {
                    Model.Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }
        public bool IsValueSetByUser { get; set; }
        public override bool Validate()
        {
            if (!base.Validate())
            {
                return false;
            }
            if (Model == null)
            {
                return true;
            }
            // An invalid name raises an error notice for the field and fails validation.
            if (!Model.IsNameValid())
            {
                HasErrors = true;
                RaiseErrorsChanged(this, "Name");
                return false;
            }
            if (HasErrors)
            {
                HasErrors = false;
            }
            return true;
        }
    }
}
